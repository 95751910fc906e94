using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core
{
	/// <summary>The kinds of module: those of the platform's realm and the app's own; every module of an app here is the app's own.</summary>
	[Flags]
	public enum ModuleCategory { Realm = 1, User = 2 }

	/// <summary>
	/// Finding the modules, documents and app of a model.
	/// </summary>
	public static class ModelExtensions
	{
		public static IEnumerable<IModule> GetModules(this IProject project, ModuleCategory categories) =>
			categories.HasFlag(ModuleCategory.User) ? project.GetModules() : Enumerable.Empty<IModule>();

		public static IEnumerable<T> GetDocuments<T>(this IModule module) where T : IDocument => module.GetDocuments().OfType<T>();

		/// <summary>The module of a document; null for other objects and for the app's own documents.</summary>
		public static IModule GetModule(this IDocumentObject documentObject) => (documentObject as IDocument)?.Module;

		/// <summary>The open app, when the document is one of its documents; else null.</summary>
		public static IProject GetProject(this IDocument document)
		{
			var project = ServiceLocator.Resolve<IProjectManager>().Project;
			return project != null && project.GetModules().Contains(document.Module) ? project : null;
		}
	}
}
