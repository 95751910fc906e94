using System;
using System.Collections.Generic;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility.Undo;

namespace Zenranix.Modeler.Core
{
	public interface IProject
	{
		string FilePath { get; }
		string ProjectDir { get; }
		string DeploymentDir { get; }
		string Name { get; }
		ProjectSettings Settings { get; }
		ProjectSecurity Security { get; }
		IEnumerable<IModule> GetModules();
		WebUI.Navigation.Navigation GetNavigation();
		IDictionary<Guid, IStorageUnit> BuildUnitDictionary();
		/// <summary>The document, and whether only its looks changed.</summary>
		event Action<IDocument, bool> DocumentContentsChanged;
		event Action StructureChanged;
		void RaiseStructureChanged();
		/// <summary>Adds the document to the module and writes it to the app at once.</summary>
		void AddDocument(IModule module, IDocument document);
		/// <summary>Writes the given documents' changes to the app file; the others stay as last saved.</summary>
		void Save(IEnumerable<IDocument> documents);
	}

	public interface IModule : IStorageUnit
	{
		string Name { get; }
		DomainModels.DomainModel DomainModel { get; }
		IEnumerable<IDocument> GetDocuments();
	}

	public interface IDocument : IStorageUnit
	{
		string Name { get; set; }
		string Documentation { get; set; }
		IModule Module { get; }
		UndoManager UndoManager { get; }
	}

	public interface IProjectManager
	{
		IProject Project { get; }
		/// <summary>The project, and whether it is new.</summary>
		event Action<IProject, bool> ProjectOpened;
		/// <summary>The project, and whether the application is closing.</summary>
		event Action<IProject, bool> ProjectClosed;
		event Action ProjectStructureChanged;
		event Action<IDocument, bool> ProjectDocumentContentsChanged;
		/// <summary>Opens the app file; throws when it cannot be read.</summary>
		void OpenProject(string filePath, bool isNewProject);
		void CloseProject(bool applicationIsClosing);
	}
}
