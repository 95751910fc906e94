/*
 * Renders a project's modules into one document through Nustache templates and writes it to a
 * given path. Export builds a tree of anonymous objects from the project: modules first, then for
 * each module its domain model, enumerations, flows, code actions and workflows. It renders the
 * main template against that tree, resolving named partials from a dictionary, and writes the text
 * through the injected file system. The write runs inside a callback that allows the target path
 * for that call. Most lists are sorted by name; modules, attributes and enumeration values keep
 * the order the model returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using Zenranix.Common.Util;
using Zenranix.Modeler.CodeActions;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Documentation;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.JavaScriptActions;
using Zenranix.Modeler.Microflows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Nustache.Core;

namespace Zenranix.Modeler.MainWindow.Documentation
{
	[Service]
	public class DocumentationExporter: IDocumentationExporter
	{
		/// <summary>
		/// Export casts this to IHasWhitelist, so an implementation without that interface makes
		/// Export throw InvalidCastException.
		/// </summary>
		private readonly IFileSystem fileSystem;

		public DocumentationExporter(IFileSystem fileSystem)
		{
			this.fileSystem = fileSystem;
		}

		public void Export(IProject project, string filePath)
		{
			// Partials that the templates refer to by name; a name missing here makes the lookup
			// passed to Render throw KeyNotFoundException.
			var templates = new Dictionary<string, Template>
			{
				{ "DomainModel", CreateTemplate("DomainModel", Templates.DomainModel) },
				{ "Enumerations", CreateTemplate("Enumerations", Templates.Enumerations) },
				{ "Flow", CreateTemplate("Flow", Templates.Flow) },
				{ "Flows", CreateTemplate("Flows", Templates.Flows) },
				{ "CodeActions", CreateTemplate("CodeActions", Templates.CodeActions) },
				{ "CodeAction", CreateTemplate("CodeAction", Templates.CodeAction) },
				{ "Workflows", CreateTemplate("Workflows", Templates.Workflows) }
			};

			var hasWhitelist = (IHasWhitelist)fileSystem;

			// The final write must stay inside this callback so that the path is allowed while it
			// runs.
			hasWhitelist.WithAllowedPath(filePath, () =>
			{
				// The whole output is built in memory and written in one call, so if rendering
				// throws, WriteAllText is never reached.
				var result = new StringBuilder();

				using (var stringWriter = new StringWriter(result))
				{
					var mainTemplate = CreateTemplate("Main", Templates.Main);
					var projectData = BuildProjectData(project);

					var renderContextBehaviour = new RenderContextBehaviour
					{
						// Workaround for Nustache issue with regex on large files.
						// https://github.com/jdiamond/Nustache/issues/117
						HtmlEncoder = new Encoders.HtmlEncoder(HtmlEncode)
					};

					// Each partial the main template names is looked up in the templates
					// dictionary, and every encoded value goes through HtmlEncode below.
					mainTemplate.Render(projectData, stringWriter, name => templates[name], renderContextBehaviour);
				}

				fileSystem.WriteAllText(filePath, result.ToString());
			});
		}

		/// <summary>
		/// Splits on CRLF or LF, encodes each line on its own and joins the results with Separated
		/// and "&lt;br/&gt;". Because StringSplitOptions.None keeps empty entries, "a\n\nb" gives
		/// the encoded "a", "&lt;br/&gt;", an empty line, "&lt;br/&gt;" and the encoded "b".
		/// </summary>
		private string HtmlEncode(string text)
		{
			return text.Split(new[] {"\r\n", "\n"}, StringSplitOptions.None).Select(line => Encoders.HtmlEncode.Invoke(line)).Separated("<br/>");
		}

		/// <summary>
		/// The name identifies the template to Nustache, and the text is parsed at once through a
		/// StringReader.
		/// </summary>
		private static Template CreateTemplate(string name, string templateText)
		{
			var template = new Template(name);

			template.Load(new StringReader(templateText));

			return template;
		}

		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
		private object BuildProjectData(IProject project)
		{
			return new
			{
				ProjectName = project.Name,
				Modules = project.GetModules(ModuleCategory.Realm|ModuleCategory.User).Select(BuildModuleData)
			};
		}

		[SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
		private static object BuildModuleData(IModule module)
		{
			var enumerations = module.GetDocuments<Enumeration>().OrderBy(m => m.Name).ToList();
			var microflows = module.GetDocuments<Microflow>().OrderBy(m => m.Name).ToList();
			var rules = module.GetDocuments<Rule>().OrderBy(r => r.Name).ToList();
			var nanoflows = module.GetDocuments<Nanoflow>().OrderBy(r => r.Name).ToList();
			var javaActions = module.GetDocuments<JavaAction>().OrderBy(m => m.Name).ToList();
			var javaScriptActions = module.GetDocuments<JavaScriptAction>().OrderBy(m => m.Name).ToList();
			var workflows = module.GetDocuments<Modeler.Workflows.Model.Workflow>().OrderBy(m => m.Name).ToList();

			return new
			{
				Id = module.ID,
				Name = module.Name,
				DomainModel = BuildDomainModelData(module.DomainModel),
				HasEnumerations = enumerations.Any(),
				Enumerations =
					new
					{
						Id = GuidUtil.Create(module.ID, "Enumerations"),
						Items = enumerations.Select(BuildEnumerationData)
					},
				HasMicroflows = microflows.Any(),
				Microflows =
					new
					{
						Id = GuidUtil.Create(module.ID, "Microflows"),
						Type = Description.Type(typeof(Microflow)),
						Items = microflows.Select(BuildFlowData)
					},
				HasRules = rules.Any(),
				Rules =
					new
					{
						Id = GuidUtil.Create(module.ID, "Rules"),
						Type = Description.Type(typeof(Rule)),
						Items = rules.Select(BuildFlowData)
					},
				HasNanoflows = nanoflows.Any(),
				Nanoflows =
					new
					{
						Id = GuidUtil.Create(module.ID, "Nanoflows"),
						Type = Description.Type(typeof(Nanoflow)),
						Items = nanoflows.Select(BuildFlowData)
					},
				HasJavaActions = javaActions.Any(),
				JavaActions =
					new
					{
						Id = GuidUtil.Create(module.ID, "JavaActions"),
						Type = Description.Type(typeof(JavaAction)),
						Items = javaActions.Select(BuildCodeActionData)
					},
				HasJavaScriptActions = javaScriptActions.Any(),
				JavaScriptActions =
					new
					{
						Id = GuidUtil.Create(module.ID, "JavaScriptActions"),
						Type = Description.Type(typeof(JavaScriptAction)),
						Items = javaScriptActions.Select(BuildCodeActionData)
					},
				HasWorkflows = workflows.Any(),
				Workflows =
					new
					{
						Id = GuidUtil.Create(module.ID, "Workflows"),
						Type = Description.Type(typeof(Modeler.Workflows.Model.Workflow)),
						Items = workflows.Select(BuildWorkflowData)
					}
			};
		}

		/// <summary>
		/// Entities is enumerated twice, once for HasEntities and once sorted by name for the
		/// entity list.
		/// </summary>
		private static object BuildDomainModelData(IDomainModel domainModel)
		{
			return new
			{
				Id = domainModel.ID,
				Description = domainModel.Documentation,
				HasEntities = domainModel.Entities.Any(),
				Entities = domainModel.Entities.OrderBy(e => e.Name).Select(BuildEntityData),
			};
		}

		private static object BuildEntityData(IEntity e)
		{
			var attributes = e.Attributes.ToList();
			// Associations in both directions with reference or aggregated types are collected;
			// they are later sorted by name for output.
			var associations = e.GetAssociations(false, AssociationDirection.Both, AllowedAssociationType.Reference | AllowedAssociationType.Aggregated);

			return new
			{
				Id = e.ID,
				Name = e.Name,
				Base = e.GeneralizationBase.GeneralizationId?.ToString() ?? "",
				Description = e.Documentation,

				HasAttributes = attributes.Any(),
				Attributes = attributes
					.Select(a => new
					{
						Name = a.Name,
						Type = (a.Type as EnumerationAttributeType)?.EnumerationId?.Resolve(e)?.Name ?? a.Type.ToString(),
						EnumerationId = (a.Type as EnumerationAttributeType)?.EnumerationId?.Resolve(e)?.ID.ToString() ?? "",
						DefaultValue = (a.Value as StoredValue).Apply(sv => sv.DefaultValue),
						Description = a.Documentation,
					}),

				HasAssociations = associations.Any(),
				Associations = associations
					.OrderBy(a => a.Name)
					.Select(a => new
					{
						Name = a.Name,
						OtherEntityId = a.OtherSideIdentifier(e),
						Multiplicity = GetMultiplicity(a),
						Description = a.Documentation
					})
			};
		}

		private static string GetMultiplicity(IAssociation association)
		{
			// Many-to-many is checked first; otherwise a Default owner means one-to-many, and any
			// other owner means one-to-one.
			if (association.Type == AssociationType.ManyToMany)
				return "Many-to-many";
			if (association.Owner == AssociationOwner.Default)
				return "One-to-many";

			return "One-to-one";
		}

		private static object BuildEnumerationData(Enumeration enumeration)
		{
			// Captions are taken in the project's default language; a value with no caption item
			// in that language shows "(no caption)".
			var languageCode = enumeration.GetProject().Settings.LanguageSettings.DefaultLanguageCode;

			return new
			{
				Id = enumeration.ID,
				Name = enumeration.Name,
				HasValues = enumeration.Values.Any(),
				Values = enumeration.Values.Select(v => new { Name = v.Name, Caption = v.CaptionText.Items.FirstOrDefault(i => i.LanguageCode == languageCode)?.Text ?? "(no caption)"})
			};
		}

		private static object BuildFlowData(MicroflowBase flow)
		{
			// Parameters are sorted by name and listed once, so HasParameters and Parameters
			// describe the same set.
			var parameters = flow.GetParameters().OrderBy(p => p.Name).ToList();

			return new
			{
				Id = flow.ID,
				Name = flow.Name,
				MicroflowType = Description.Type(flow, false),
				RuleType = Description.Type(flow, true),
				Description = flow.Documentation,
				HasParameters = parameters.Any(),
				Parameters = parameters.Select(p => new { Name = p.Name, Type = p.Type, Description = p.Documentation}),
				ReturnType = flow.ReturnType
			};
		}

		private static object BuildCodeActionData(ICodeAction codeAction)
		{
			// Type parameters and parameters are each sorted by name; a type parameter exposes
			// only its Name.
			var parameters = codeAction.Parameters.OrderBy(p => p.Name).ToList();
			var typeParameters = codeAction.TypeParameters.OrderBy(p => p.Name).ToList();

			return new
			{
				Id = codeAction.ID,
				Name = codeAction.Name,
				MicroflowType = Description.Type(codeAction, false),
				RuleType = Description.Type(codeAction, true),
				Description = codeAction.Documentation,
				HasTypeParameters = typeParameters.Any(),
				TypeParameters = typeParameters.Select(p => new {Name = p.Name}),
				HasParameters = parameters.Any(),
				Parameters = parameters.Select(p => new { Name = p.Name, Type = p.Type.ToString(), Description = p.Description }),
				ReturnType = codeAction.ReturnType
			};
		}

		private static object BuildWorkflowData(Modeler.Workflows.Model.Workflow wf)
		{
			return new
			{
				Id = wf.ID,
				Name = wf.Name,
				EntityId = wf.ContextEntity?.ID,
				EntityName = wf.ContextEntity?.Name,
				Description = wf.Documentation
			};
		}
	}
}
