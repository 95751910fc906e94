/*
 * Covers the app life cycle through the main window services. It creates and opens a blank app,
 * saves and reopens it with its editors restored, and saves either the active document or all of
 * them. It also checks the recent apps menu, adding documents, exporting and importing packages,
 * creating from disk, refusing missing or broken apps, the Go To form and page images. Many checks
 * read the .mpr back with Project.Load, so they test what was written to disk, not only the model
 * in memory. Work on editors or forms runs through TestEnvironment.OnUi.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MainWindow;
using Zenranix.Modeler.MainWindow.Menus.FileMenu;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Projects
{
	public class AppTests : AppTest
	{
		/// <summary>
		/// Searches every module and expects exactly one document with that name.
		/// </summary>
		static IDocument Document(IProject project, string name) => project.GetModules().SelectMany(m => m.GetDocuments()).Single(d => d.Name == name);

		static void ChangeDocumentation(IDocument document, string text)
		{
			var old = document.Documentation;
			// Captures the old text so that undo restores it. The change goes through the
			// document's undo manager, as an editor edit would.
			document.UndoManager.Do("Change documentation", () => document.Documentation = text, () => document.Documentation = old);
		}

		IMenuItemViewModel FileMenuItem(string text) =>
			Get<IEnumerable<IMenuItemsProvider>>().SelectMany(p => p.GetMenuItems()).Single(i => i.Text == text);

		[Fact]
		public void NewAppFromBlankIsOpenedWithTitleAndRecentEntry()
		{
			var project = OpenNewBlankApp();

			// With no name given, OpenNewBlankApp is expected to create Shop at
			// folder/Shop/Shop.mpr. The app has one module holding DomainModel and Home, one
			// Default configuration and three navigation profiles.
			Assert.Equal("Shop", project.Name);
			Assert.Equal(Path.Combine(folder, "Shop", "Shop.mpr"), project.FilePath);
			Assert.Equal(new[] { "DomainModel", "Home" }, project.GetModules().Single().GetDocuments().Select(d => d.Name));
			Assert.Equal("Default", project.Settings.ConfigurationSettings.Configurations.Single().Name);
			Assert.Equal(new[] { "Responsive", "Tablet", "Phone" }, project.GetNavigation().Profiles.Select(p => p.Name));
			Assert.Equal("Shop", Get<IMainWindowManager>().Title);
			// The newly opened app is first in the recent list.
			Assert.Equal(project.FilePath, Get<IModelerSettingsManager>().Settings.GetRecentProjects().First());
		}

		[Fact]
		public void SavedDocumentAndOpenEditorsSurviveClosingAndReopening()
		{
			var project = OpenNewBlankApp();
			var home = Document(project, "Home");
			// Two editors are opened, settings first, so that reopening can be checked to restore
			// both.
			TestEnvironment.OnUi(() => Get<ITabbedEditorManager>().EditDocument(project.Settings));
			TestEnvironment.OnUi(() => Get<ITabbedEditorManager>().EditDocument(home));
			ChangeDocumentation(home, "The start page");
			var save = FileMenuItem("&Save");
			Assert.True(save.IsEnabled);

			save.Execute();
			// Closing must succeed because the change is already saved. Afterwards no project is
			// open, the title falls back to the application name, and Close App is disabled.
			Assert.True(Get<IProjectCloser>().CloseProject(false));
			Assert.Null(Get<IProjectManager>().Project);
			Assert.Equal("Zenranix Studio Pro", Get<IMainWindowManager>().Title);
			Assert.False(FileMenuItem("Close A&pp").IsEnabled);
			TestEnvironment.OnUi(() => Get<IProjectOpenerUI>().OpenProject(project.FilePath, false));

			var reopened = Get<IProjectManager>().Project;
			Assert.Equal("The start page", Document(reopened, "Home").Documentation);
			// Sorted by name, so the order in which editors are restored does not matter.
			Assert.Equal(new[] { "Home", "Settings" }, Get<ITabbedEditorManager>().GetAllEditors().Select(e => e.Document.Name).OrderBy(n => n));
		}

		[Fact]
		public void SaveWritesOnlyTheActiveDocumentAndNothingWhenNothingIsModified()
		{
			var project = OpenNewBlankApp();
			var home = Document(project, "Home");
			var domainModel = Document(project, "DomainModel");
			TestEnvironment.OnUi(() => Get<ITabbedEditorManager>().EditDocument(home));
			// With nothing modified, saving the active document must leave the file's write time
			// unchanged.
			var written = File.GetLastWriteTimeUtc(project.FilePath);
			Get<IDocumentManager>().SaveActiveDocument();
			Assert.Equal(written, File.GetLastWriteTimeUtc(project.FilePath));

			ChangeDocumentation(home, "saved");
			// Both documents change, but only Home's editor is active. So only Home's text reaches
			// the file, and the domain model stays modified in memory.
			ChangeDocumentation(domainModel, "not saved");
			Get<IDocumentManager>().SaveActiveDocument();

			var onDisk = Modeler.Projects.Project.Load(project.FilePath);
			Assert.Equal("saved", Document(onDisk, "Home").Documentation);
			Assert.Equal("", Document(onDisk, "DomainModel").Documentation);
			Assert.True(Get<IDocumentManager>().IsAnyDocumentModified());

			// Makes Settings the active editor and changes it. Save All then writes that change as
			// well.
			TestEnvironment.OnUi(() => Get<ITabbedEditorManager>().EditDocument(project.Settings));
			ChangeDocumentation(project.Settings, "The app's settings");
			var saveAll = FileMenuItem("Save &All");
			Assert.True(saveAll.IsEnabled);
			saveAll.Execute();
			Assert.Equal("The app's settings", Modeler.Projects.Project.Load(project.FilePath).Settings.Documentation);
		}

		[Fact]
		public void RecentAppsMenuListsAppsAndClears()
		{
			var project = OpenNewBlankApp("Crm");
			var recent = FileMenuItem("&Recent Apps");
			// One entry per recent app, followed by a separator and Clear menu.
			Assert.Equal(new[] { "Crm", "-", "Clear menu" }, recent.ChildMenuItems.Select(i => i.Text));

			recent.ChildMenuItems.Last().Execute();

			Assert.Empty(Get<IModelerSettingsManager>().Settings.GetRecentProjects());
			// After clearing, the submenu holds a single child, and it is disabled.
			Assert.False(recent.ChildMenuItems.Single().IsEnabled);
		}

		[Fact]
		public void NewDocumentIsWrittenAndOpened()
		{
			var project = OpenNewBlankApp();
			var operations = (ExplorerOperations)Get<IExplorerOperations>();

			var document = TestEnvironment.OnUi(() => operations.AddDocument(project.GetModules().Single(), "Microflow", "ACT_Order"));

			Assert.Same(document, Get<ITabbedEditorManager>().ActiveEditor.Document);
			// Reloading from disk shows that the new microflow was written immediately, without an
			// explicit save.
			Assert.IsType<Microflows.Microflow>(Document(Modeler.Projects.Project.Load(project.FilePath), "ACT_Order"));
		}

		[Fact]
		public void ExportedPackageImportsAsNewAppWithoutDeployment()
		{
			var project = OpenNewBlankApp();
			// A deployment folder with content is created before export, and the imported copy
			// must not contain it.
			Directory.CreateDirectory(Path.Combine(project.ProjectDir, "deployment"));
			File.WriteAllText(Path.Combine(project.ProjectDir, "deployment", "built.txt"), "x");
			var package = Path.Combine(folder, "Shop.mpk");

			ProjectPackager.Export(project.ProjectDir, package);
			var imported = ProjectPackager.Import(package, Path.Combine(folder, "Copy"));

			Assert.True(Get<IProjectOpenerUI>().OpenProject(imported, true));
			Assert.Equal("Shop", Get<IProjectManager>().Project.Name);
			Assert.False(Directory.Exists(Path.Combine(folder, "Copy", "deployment")));
		}

		[Fact]
		public void PackageWithoutAppAndNewAppFromSuchPackageAreRefused()
		{
			var package = Path.Combine(folder, "Empty.mpk");
			// A valid zip that holds only a readme and no app file.
			using (var zip = ZipFile.Open(package, ZipArchiveMode.Create))
				zip.CreateEntry("readme.txt");

			Assert.Throws<InvalidDataException>(() => ProjectPackager.Import(package, Path.Combine(folder, "Empty")));
			Assert.Throws<InvalidDataException>(() => ProjectCreator.CreateFromDisk(package, "Other", folder));
			// A name containing a path separator is rejected with ArgumentException.
			Assert.Throws<ArgumentException>(() => ProjectCreator.CreateFromBlank("a/b", folder));
		}

		[Fact]
		public void NewAppFromDiskCopiesTheAppUnderItsNewName()
		{
			var project = OpenNewBlankApp();
			Directory.CreateDirectory(Path.Combine(project.ProjectDir, "deployment"));

			// Copies the app to folder/Shop2, renaming both the .mpr and the app to Shop2 and
			// leaving out the deployment folder.
			var path = ProjectCreator.CreateFromDisk(project.ProjectDir, "Shop2", folder);

			Assert.Equal(Path.Combine(folder, "Shop2", "Shop2.mpr"), path);
			Assert.Equal("Shop2", Modeler.Projects.Project.Load(path).Name);
			Assert.False(Directory.Exists(Path.Combine(folder, "Shop2", "deployment")));
		}

		[Fact]
		public void OpeningMissingOrBrokenAppReportsAndOpensNothing()
		{
			var dialogs = new RecordingDialogs();
			// Built by hand with recording dialogs and a lazy package importer that yields null,
			// so each failure is captured as an error message.
			var opener = new ProjectOpenerUI(Get<IProjectManager>(), Get<IProjectCloser>(), Get<IModelerSettingsManager>(), Get<ITabbedEditorManager>(),
				new Lazy<ProjectHandling.Packages.IProjectPackageImporterUI>(() => null), dialogs, Get<SprintrConnector.ISprintrConnector>());
			var broken = Path.Combine(folder, "Broken.mpr");
			File.WriteAllText(broken, "{ not json");

			// One file does not exist and the other is not valid content. Each open returns false
			// and records one error, and neither file is added to recent apps.
			Assert.False(opener.OpenProject(Path.Combine(folder, "Missing.mpr"), false));
			Assert.False(opener.OpenProject(broken, false));

			Assert.Null(Get<IProjectManager>().Project);
			Assert.Equal(2, dialogs.Errors.Count);
			Assert.Empty(Get<IModelerSettingsManager>().Settings.GetRecentProjects());
		}

		[Fact]
		public void GoToListsMatchingDocuments()
		{
			var project = OpenNewBlankApp();

			var names = TestEnvironment.OnUi(() =>
			{
				using (var form = new GotoDocumentForm(project, Get<IGuiThreadExecutor>()))
				{
					// Typing hom filters the list down to the one matching qualified name, written
					// as module.document.
					form.Children.OfType<Eto.Forms.TextBox>().Single().Text = "hom";
					return form.Children.OfType<Eto.Forms.ListBox>().Single().Items.Select(i => i.Text).ToList();
				}
			});

			Assert.Equal(new[] { "MyFirstModule.Home" }, names);
		}

		[Fact]
		public void EditorExportsAsPng()
		{
			var project = OpenNewBlankApp();
			var editor = TestEnvironment.OnUi(() => Get<ITabbedEditorManager>().EditDocument(Document(project, "Home")));

			var png = TestEnvironment.OnUi(() =>
			{
				using (var image = ((ICreateImage)editor).CreateImage())
				using (var stream = new MemoryStream())
				{
					image.Save(stream, Eto.Drawing.ImageFormat.Png);
					return stream.ToArray();
				}
			});

			// Checks only the first four bytes of the PNG signature.
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
		}

		[Fact]
		public void PageImageShowsTitleAndWidgets()
		{
			var project = OpenNewBlankApp();
			var home = (WebUI.Forms.Documents.Bases.Page)Document(project, "Home");
			var editor = (ICreateImage)TestEnvironment.OnUi(() => Get<ITabbedEditorManager>().EditDocument(home));
			// Each call renders the editor's current image to PNG bytes on the UI thread.
			Func<byte[]> png = () => TestEnvironment.OnUi(() =>
			{
				using (var image = editor.CreateImage())
				using (var stream = new MemoryStream())
				{
					image.Save(stream, Eto.Drawing.ImageFormat.Png);
					return stream.ToArray();
				}
			});
			var before = png();

			// The title is set for the app's active language. Each model change must alter the
			// rendered bytes, first the title and then the added widget.
			home.Title.Translations[project.Settings.LanguageSettings.ActiveLanguage.Code] = "Welcome";
			var titled = png();
			home.Widgets.Add(new WebUI.Forms.Widgets.Widget { Name = "greeting" });

			Assert.NotEqual(before, titled);
			Assert.NotEqual(titled, png());
		}
	}
}
