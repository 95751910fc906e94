/*
 * Loads and writes an app kept as one JSON file, and keeps track of which state of each document
 * counts as saved. Load deserializes the whole app and then attaches every document. Attaching
 * sets the document's module, records a JSON snapshot as its saved state, and forwards the
 * document's undo changes as DocumentContentsChanged. Each write serializes the current app but
 * swaps every domain model, document and the settings for its snapshot. So Save updates only the
 * snapshots of the documents it is given, and unsaved edits to other documents stay out of the
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Utility.Help;
using Zenranix.Modeler.WebUI.Forms.Widgets;
using Zenranix.Modeler.WebUI.Native.Navigation;
using Zenranix.Modeler.WebUI.Navigation;
using Zenranix.Modeler.Utility.Undo;

namespace Zenranix.Modeler.Projects
{
	/// <summary>
	/// An app: the <c>.mpr</c> file, one JSON document with its modules and their documents, settings, navigation and security.
	/// Each document is written as it was last saved until it is saved itself.
	/// </summary>
	public class Project : IProject
	{
		/// <summary>
		/// Auto writes $type only where an object's type differs from the declared one, such as a
		/// Page in a List&lt;Document&gt; or a custom widget among widgets; the binder reduces that
		/// to the short class name.
		/// </summary>
		static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
		{
			TypeNameHandling = TypeNameHandling.Auto,
			SerializationBinder = new DocumentKindBinder(),
			Formatting = Formatting.Indented
		});

		/// <summary>
		/// Maps a document ID to the JSON of its last saved state; filled by Attach and Save, and
		/// read by Write.
		/// </summary>
		readonly Dictionary<Guid, JObject> savedDocuments = new Dictionary<Guid, JObject>();

		[JsonIgnore] public string FilePath { get; private set; }
		/// <summary>
		/// For a FilePath of C:\Apps\Shop\Shop.mpr this is C:\Apps\Shop, and DeploymentDir is
		/// C:\Apps\Shop\deployment.
		/// </summary>
		[JsonIgnore] public string ProjectDir => Path.GetDirectoryName(FilePath);
		[JsonIgnore] public string DeploymentDir => Path.Combine(ProjectDir, "deployment");
		public string Name { get; set; }
		/// <summary>The Team Server app this app belongs to, if any.</summary>
		public string SprintrProjectId { get; set; }
		public List<Module> Modules { get; set; } = new List<Module>();
		public ProjectSettings Settings { get; set; } = new ProjectSettings();
		public Navigation Navigation { get; set; } = new Navigation();
		public ProjectSecurity Security { get; set; } = new ProjectSecurity();

		public event Action<IDocument, bool> DocumentContentsChanged;
		public event Action StructureChanged;

		public IEnumerable<IModule> GetModules() => Modules;

		public Navigation GetNavigation() => Navigation;

		/// <summary>
		/// Holds the modules, every document including each domain model, and the settings, keyed
		/// by ID; ToDictionary throws if two share an ID.
		/// </summary>
		public IDictionary<Guid, IStorageUnit> BuildUnitDictionary() =>
			Modules.Cast<IStorageUnit>().Concat(Modules.SelectMany(m => m.GetDocuments())).Append(Settings).ToDictionary(u => u.ID);

		public void RaiseStructureChanged() => StructureChanged?.Invoke();

		public static Project Load(string filePath)
		{
			Project project;
			using (var reader = new JsonTextReader(File.OpenText(filePath)))
				project = serializer.Deserialize<Project>(reader) ?? throw new InvalidDataException(filePath + " holds no app.");
			project.FilePath = Path.GetFullPath(filePath);
			foreach (var module in project.Modules)
				foreach (var document in module.GetDocuments())
					project.Attach(module, (Document)document);
			// The settings are a document without a module, so they get a null module but still a
			// snapshot and change forwarding.
			project.Attach(null, project.Settings);
			project.Settings.ConfigurationSettings.Configurations.ForEach(c => c.Project = project);
			// Each configuration gets a back reference to the app. The first one becomes active,
			// or none when the list is empty.
			project.Settings.ConfigurationSettings.ActiveConfiguration = project.Settings.ConfigurationSettings.Configurations.FirstOrDefault();
			return project;
		}

		/// <summary>
		/// The module and document must be this file's Module and Document types, or the casts
		/// throw. The new document's current state becomes its saved state, and the file is
		/// rewritten at once.
		/// </summary>
		public void AddDocument(IModule module, IDocument document)
		{
			((Module)module).Documents.Add((Document)document);
			Attach((Module)module, (Document)document);
			Write();
			RaiseStructureChanged();
		}

		public void Save(IEnumerable<IDocument> documents)
		{
			// Made into a list so the documents are enumerated twice: once for the snapshots, and
			// once for MarkSaved, which runs only after the file is written.
			var saved = documents.ToList();
			foreach (var document in saved) savedDocuments[document.ID] = Snapshot(document);
			Write();
			foreach (var document in saved) document.UndoManager.MarkSaved();
		}

		void Attach(Module module, Document document)
		{
			document.Module = module;
			savedDocuments[document.ID] = Snapshot(document);
			document.UndoManager.Changed += () => DocumentContentsChanged?.Invoke(document, false);
		}

		static JObject Snapshot(IDocument document)
		{
			var snapshot = JObject.FromObject(document, serializer);
			// A document serialized on its own gets no $type, so its short class name is added. It
			// goes first, where Json.NET looks for it, so the document reads back as its own kind
			// where it replaces an entry of a document list.
			snapshot.AddFirst(new JProperty("$type", document.GetType().Name));
			return snapshot;
		}

		void Write()
		{
			var json = JObject.FromObject(this, serializer);
			// The matches are collected into a list before any is replaced, so the tree is not
			// changed while the query walks it. A token whose ID has no snapshot is written in its
			// current state.
			foreach (var token in json.SelectTokens("Modules[*].DomainModel").Concat(json.SelectTokens("Modules[*].Documents[*]")).Append(json["Settings"]).ToList())
				if (savedDocuments.TryGetValue(token.Value<Guid>("ID"), out var saved)) token.Replace(saved);
			File.WriteAllText(FilePath, json.ToString());
		}

		/// <summary>
		/// Writes the kinds of documents, widgets and attribute types by their short names.
		/// </summary>
		class DocumentKindBinder : ISerializationBinder
		{
			/// <summary>
			/// Looks only in the assembly holding Document, among Document, Widget and
			/// AttributeType kinds. Single throws when no type or more than one has the name. No
			/// assembly name is written, only the short class name.
			/// </summary>
			public Type BindToType(string assemblyName, string typeName) =>
				typeof(Document).Assembly.GetTypes().Single(t => t.Name == typeName && (typeof(Document).IsAssignableFrom(t) || typeof(Widget).IsAssignableFrom(t) || typeof(AttributeType).IsAssignableFrom(t)));

			public void BindToName(Type serializedType, out string assemblyName, out string typeName)
			{
				assemblyName = null;
				typeName = serializedType.Name;
			}
		}
	}

	public class Module : IModule
	{
		public Guid ID { get; set; } = Guid.NewGuid();
		public string Name { get; set; }
		public DomainModel DomainModel { get; set; } = new DomainModel { Name = "DomainModel" };
		public List<Document> Documents { get; set; } = new List<Document>();

		public IEnumerable<IDocument> GetDocuments() => new Document[] { DomainModel }.Concat(Documents);
	}

	/// <summary>
	/// A document of a module; its changes go through its undo manager.
	/// </summary>
	public abstract class Document : IDocument, IDocumentObject, IIdentifiable, IHelpPageNameProvider
	{
		public Guid ID { get; set; } = Guid.NewGuid();
		public string Name { get; set; }
		public string Documentation { get; set; } = "";
		[JsonIgnore] public IModule Module { get; internal set; }
		[JsonIgnore, System.ComponentModel.Browsable(false)] public UndoManager UndoManager { get; } = new UndoManager();

		/// <summary>Each kind of document has its page in the documentation.</summary>
		public string GetHelpPageName() => GetType().Name.ToLowerInvariant();
	}

	/// <summary>The app's settings, a document of the app itself rather than of a module.</summary>
	public class ProjectSettings : Document, IProjectSettings
	{
		public ProjectSettings() => Name = "Settings";

		public LanguageSettings LanguageSettings { get; set; } = new LanguageSettings();
		public ConfigurationSettings ConfigurationSettings { get; set; } = new ConfigurationSettings();
	}

	public class LanguageSettings
	{
		public string DefaultLanguageCode { get; set; }
		public List<Language> Languages { get; set; } = new List<Language>();

		/// <summary>The language the user edits texts in (from the user's settings), else the default one.</summary>
		[JsonIgnore] public string ActiveLanguageCode { get; set; }

		/// <summary>
		/// With ActiveLanguageCode "nl" and languages "en" (the default) and "de", no "nl" is
		/// found, so "en" is used; the result is null if the default is missing too.
		/// </summary>
		[JsonIgnore]
		public Language ActiveLanguage => Languages.FirstOrDefault(l => l.Code == ActiveLanguageCode) ?? Languages.FirstOrDefault(l => l.Code == DefaultLanguageCode);

		/// <summary>
		/// Gives each loaded language its owner, which DescriptionAndDefault needs to mark the
		/// default.
		/// </summary>
		[OnDeserialized]
		void OnDeserialized(StreamingContext context) => Languages.ForEach(l => l.Owner = this);
	}

	public class Language
	{
		public string Code { get; set; }
		public string Description { get; set; }
		[JsonIgnore] public LanguageSettings Owner { get; set; }
		/// <summary>
		/// For example "English (default)" when this language's code is the default one; a language
		/// without an owner gets no suffix.
		/// </summary>
		[JsonIgnore] public string DescriptionAndDefault => Description + (Owner?.DefaultLanguageCode == Code ? " (default)" : "");
	}

	public class ConfigurationSettings
	{
		public List<Configuration> Configurations { get; set; } = new List<Configuration>();
		[JsonIgnore] public IEnumerable<Configuration> ConfigurationsSorted => Configurations.OrderBy(c => c.Name);

		/// <summary>The configuration the app runs with; chosen per app in the user's settings.</summary>
		[JsonIgnore] public IConfiguration ActiveConfiguration { get; set; }
	}

	public class ProjectSecurity
	{
		public bool Enabled { get; set; }
		public bool IsSsoEnabled { get; set; }
	}
}
