using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.DomainModels
{
	/// <summary>The data of a module: its entities and the associations between them.</summary>
	public interface IDomainModel : IDocument
	{
		IEnumerable<IEntity> Entities { get; }
	}

	public class DomainModel : Document, IDomainModel
	{
		public List<Entity> Entities { get; set; } = new List<Entity>();
		public List<Association> Associations { get; set; } = new List<Association>();

		IEnumerable<IEntity> IDomainModel.Entities => Entities;

		public Entity AddEntity(Entity entity)
		{
			entity.DomainModel = this;
			Entities.Add(entity);
			return entity;
		}

		[OnDeserialized]
		void OnDeserialized(StreamingContext context) => Entities.ForEach(e => e.DomainModel = this);
	}

	/// <summary>A kind of object of the app's data: its attributes, the entity it specializes and its associations.</summary>
	public interface IEntity : IIdentifiable, IDocumentObject
	{
		string Documentation { get; }
		IEnumerable<Attribute> Attributes { get; }
		Generalization GeneralizationBase { get; }
		/// <summary>The associations the entity (and, when asked, the entities it specializes) is on the given sides of, of the given types.</summary>
		IEnumerable<IAssociation> GetAssociations(bool includeInherited, AssociationDirection direction, AllowedAssociationType types);
	}

	public class Entity : IEntity
	{
		public Guid ID { get; set; } = Guid.NewGuid();
		public string Name { get; set; }
		public string Documentation { get; set; } = "";
		public List<Attribute> Attributes { get; set; } = new List<Attribute>();
		public Generalization GeneralizationBase { get; set; } = new Generalization();
		[JsonIgnore] public DomainModel DomainModel { get; internal set; }

		IEnumerable<Attribute> IEntity.Attributes => Attributes;

		Entity Base => DomainModel.Entities.FirstOrDefault(e => e.ID == GeneralizationBase.GeneralizationId);

		public IEnumerable<IAssociation> GetAssociations(bool includeInherited, AssociationDirection direction, AllowedAssociationType types)
		{
			var entityIds = new List<Guid> { ID };
			for (var entity = Base; includeInherited && entity != null && !entityIds.Contains(entity.ID); entity = entity.Base)
				entityIds.Add(entity.ID);
			return DomainModel.Associations
				.Where(a => types.HasFlag(a.Type == AssociationType.ManyToMany ? AllowedAssociationType.Aggregated : AllowedAssociationType.Reference))
				.Where(a => direction.HasFlag(AssociationDirection.Parent) && entityIds.Contains(a.ParentId) || direction.HasFlag(AssociationDirection.Child) && entityIds.Contains(a.ChildId))
				.ToList();
		}
	}

	/// <summary>The entity an entity specializes, if any.</summary>
	public class Generalization
	{
		public Guid? GeneralizationId { get; set; }
	}

	/// <summary>A value of an entity's objects: its type and default value.</summary>
	public class Attribute : IDocumentObject
	{
		public string Name { get; set; }
		public string Documentation { get; set; } = "";
		public AttributeType Type { get; set; } = new AttributeType();
		public StoredValue Value { get; set; } = new StoredValue();
	}

	/// <summary>An attribute value kept in the database, with the value new objects start with.</summary>
	public class StoredValue
	{
		public string DefaultValue { get; set; } = "";
	}

	public enum AttributeKind { String, Integer, Long, Decimal, Boolean, DateTime, AutoNumber, Binary, HashString, Enumeration }

	/// <summary>The type of an attribute's values; shown by its kind.</summary>
	public class AttributeType
	{
		public AttributeKind Kind { get; set; }

		public override string ToString() => Kind.ToString();
	}

	/// <summary>The values of an enumeration, named by its ID.</summary>
	public class EnumerationAttributeType : AttributeType
	{
		public EnumerationAttributeType()
		{
			Kind = AttributeKind.Enumeration;
		}

		public Guid? EnumerationId { get; set; }
	}

	/// <summary>
	/// A relation between two entities: the parent refers to the child. A reference is one-to-many,
	/// or one-to-one when both sides own it; many-to-many is a reference set.
	/// </summary>
	public interface IAssociation : IDocumentObject
	{
		AssociationType Type { get; }
		AssociationOwner Owner { get; }
		string Documentation { get; }
		/// <summary>The ID of the entity on the other side from the given one.</summary>
		Guid OtherSideIdentifier(IEntity entity);
	}

	public class Association : IAssociation, IIdentifiable
	{
		public Guid ID { get; set; } = Guid.NewGuid();
		public string Name { get; set; }
		public string Documentation { get; set; } = "";
		public Guid ParentId { get; set; }
		public Guid ChildId { get; set; }
		public AssociationType Type { get; set; }
		public AssociationOwner Owner { get; set; }

		public Guid OtherSideIdentifier(IEntity entity) => entity.ID == ParentId ? ChildId : ParentId;
	}

	public enum AssociationType { Reference, ManyToMany }

	public enum AssociationOwner { Default, Both }

	/// <summary>The sides of an association an entity is on: the parent's, the child's, or either.</summary>
	[Flags]
	public enum AssociationDirection { Parent = 1, Child = 2, Both = Parent | Child }

	/// <summary>Kinds of association: references (one-to-many, one-to-one) and aggregated reference sets (many-to-many).</summary>
	[Flags]
	public enum AllowedAssociationType { Reference = 1, Aggregated = 2 }
}

namespace Zenranix.Modeler.WebUI.Forms.Documents.Bases
{
	/// <summary>A page or a layout: its title and its widgets.</summary>
	public abstract class FormBase : Document
	{
		public Texts.Text Title { get; set; } = new Texts.Text();
		public List<Widgets.Widget> Widgets { get; set; } = new List<Widgets.Widget>();
	}

	public class Page : FormBase
	{
		/// <summary>The layout the page is shown in.</summary>
		public Guid? LayoutId { get; set; }
	}

	public class Layout : FormBase { }
}

namespace Zenranix.Modeler.Microflows
{
	/// <summary>A microflow, nanoflow or rule: its parameters and the type it returns.</summary>
	public abstract class MicroflowBase : Document
	{
		public List<MicroflowParameter> Parameters { get; set; } = new List<MicroflowParameter>();
		public string ReturnType { get; set; } = "Nothing";

		public IEnumerable<MicroflowParameter> GetParameters() => Parameters;
	}

	/// <summary>A value a flow is called with: its name and type ("String", "MyModule.Customer", "List of MyModule.Customer").</summary>
	public class MicroflowParameter : IMicroflowObject, IDocumentObject
	{
		public string Name { get; set; }
		public string Type { get; set; }
		public string Documentation { get; set; } = "";
	}

	public class Microflow : MicroflowBase { }

	public class Nanoflow : MicroflowBase { }

	public class Rule : MicroflowBase { }
}

namespace Zenranix.Modeler.CodeActions
{
	/// <summary>A Java or JavaScript action: code the app's flows call, with its type parameters, parameters and return type.</summary>
	public interface ICodeAction : IDocument
	{
		List<TypeParameter> TypeParameters { get; }
		List<CodeActionParameter> Parameters { get; }
		string ReturnType { get; }
	}

	public abstract class CodeAction : Document, ICodeAction
	{
		public List<TypeParameter> TypeParameters { get; set; } = new List<TypeParameter>();
		public List<CodeActionParameter> Parameters { get; set; } = new List<CodeActionParameter>();
		public string ReturnType { get; set; } = "Nothing";
	}

	/// <summary>A name for an entity that the caller chooses, which parameters may have as their type.</summary>
	public class TypeParameter : IDocumentObject
	{
		public string Name { get; set; }
	}

	/// <summary>A value a code action is called with.</summary>
	public class CodeActionParameter : IDocumentObject
	{
		public string Name { get; set; }
		public string Type { get; set; }
		public string Description { get; set; } = "";
	}
}

namespace Zenranix.Modeler.JavaActions
{
	public class JavaAction : CodeActions.CodeAction { }
}

namespace Zenranix.Modeler.JavaScriptActions
{
	public class JavaScriptAction : CodeActions.CodeAction { }
}

namespace Zenranix.Modeler.Enumerations
{
	/// <summary>A fixed list of values, each with a caption per language.</summary>
	public class Enumeration : Document
	{
		public List<EnumerationValue> Values { get; set; } = new List<EnumerationValue>();
	}

	public class EnumerationValue : IDocumentObject
	{
		public string Name { get; set; }
		public CaptionText CaptionText { get; set; } = new CaptionText();
	}

	/// <summary>A caption with its text per language.</summary>
	public class CaptionText
	{
		public List<Translation> Items { get; set; } = new List<Translation>();
	}

	public class Translation
	{
		public string LanguageCode { get; set; }
		public string Text { get; set; }
	}

	/// <summary>Finds the enumeration an ID names, among the documents of the entity's app.</summary>
	public static class EnumerationResolver
	{
		public static Enumeration Resolve(this Guid enumerationId, IEntity context) =>
			((Entity)context).DomainModel.GetProject()?.GetModules().SelectMany(m => m.GetDocuments<Enumeration>()).FirstOrDefault(e => e.ID == enumerationId);
	}
}

namespace Zenranix.Modeler.Workflows.Model
{
	/// <summary>A workflow: a process run on an object of its context entity.</summary>
	public class Workflow : Document
	{
		public Guid? ContextEntityId { get; set; }

		[JsonIgnore]
		public IEntity ContextEntity => this.GetProject()?.GetModules().SelectMany(m => m.DomainModel.Entities).FirstOrDefault(e => e.ID == ContextEntityId);
	}
}

namespace Zenranix.Modeler.WebUI.Forms.Widgets
{
	/// <summary>An element of a page: its name, its style classes, its design properties (name to value) and its caption.</summary>
	public class Widget : IDocumentObject, IIdentifiable
	{
		public Guid ID { get; set; } = Guid.NewGuid();
		public string Name { get; set; }
		public string Class { get; set; } = "";
		public Dictionary<string, string> DesignProperties { get; set; } = new Dictionary<string, string>();
		public Texts.Text Caption { get; set; } = new Texts.Text();
	}

	/// <summary>A widget from a widget package in the app's widgets folder.</summary>
	public class CustomWidget : Widget
	{
		public string WidgetId { get; set; }
	}

	/// <summary>A button: its icon, and the document (page or microflow) it opens or calls.</summary>
	public class Button : Widget
	{
		public string Icon { get; set; }
		public Guid? Action { get; set; }
	}
}
