/*
 * Tests the App menu tools against a fresh blank app: converting theme classes into design
 * properties, replacing one button icon with another across the project, and checking custom
 * widgets against packages in the widgets folder. Each test adds widgets to the single Home form,
 * runs a tool, then inspects widget state, the form's undo history or the messages recorded by the
 * dialogs.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.MainWindow;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WebUI.Atlas;
using Zenranix.Modeler.WebUI.Atlas.DesignProperties;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;
using Zenranix.Modeler.WebUI.Forms.Icons;
using Zenranix.Modeler.WebUI.Forms.Widgets;
using Zenranix.Modeler.WebUI.Tools;
using Button = Zenranix.Modeler.WebUI.Forms.Widgets.Button;

namespace Zenranix.Modeler.Tests.WebUITools
{
	/// <summary>
	/// The Tools of the App menu: design properties conversion, batch button icons and the widget package checks.
	/// </summary>
	public class ToolsTests : AppTest
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test works on its own blank app.
		/// </summary>
		readonly IProject project;

		public ToolsTests() => project = OpenNewBlankApp();

		/// <summary>
		/// Single throws unless there is exactly one module and exactly one document named Home in
		/// it.
		/// </summary>
		FormBase Home => (FormBase)project.GetModules().Single().GetDocuments().Single(d => d.Name == "Home");

		DesignPropertiesConverter ConvertProject()
		{
			var converter = new DesignPropertiesConverter(Get<IThemeSettingsManager>());
			// The conversion runs inside one global transaction, which is what lets a single Undo
			// revert all of it.
			ModelerCore.GlobalTransactionManager.Do("Convert classes to design properties", () => converter.Convert(project));
			return converter;
		}

		[Fact]
		public void ConversionMovesThemeClassesToDesignPropertiesAndUndoesInOneStep()
		{
			Directory.CreateDirectory(Path.Combine(project.ProjectDir, "theme"));
			// Maps each design property's option name to a class: Spacing has two options and
			// Align has one.
			File.WriteAllText(Path.Combine(project.ProjectDir, "theme", "settings.json"),
				@"{""designProperties"": [{""name"": ""Spacing"", ""options"": {""Large"": ""spacing-large"", ""Small"": ""spacing-small""}}, {""name"": ""Align"", ""options"": {""Left"": ""align-left""}}]}");
			Home.Widgets.Add(new Widget { Name = "a", Class = "card spacing-large align-left" });
			Home.Widgets.Add(new Widget { Name = "b", Class = "spacing-small" });
			Home.Widgets.Add(new Widget { Name = "c", Class = "card" });

			var stats = ConvertProject().Stats;

			// Only Home changes, so 1 document. Widgets a and b change but c has no mapped class,
			// so 2 widgets. a gains Spacing and Align and b gains Spacing, so 3 properties are
			// added and 3 classes removed, while the unmapped "card" class stays.
			Assert.Equal((1, 2, 3, 3), (stats.AffectedDocuments, stats.AffectedWidgets, stats.AddedProperties, stats.RemovedClasses));
			Assert.Equal("card", Home.Widgets[0].Class);
			Assert.Equal("Large", Home.Widgets[0].DesignProperties["Spacing"]);
			Assert.Equal("Left", Home.Widgets[0].DesignProperties["Align"]);
			Assert.Equal("Small", Home.Widgets[1].DesignProperties["Spacing"]);
			Home.UndoManager.Undo();
			Assert.Equal(new[] { "card spacing-large align-left", "spacing-small", "card" }, Home.Widgets.Select(w => w.Class));
			Assert.All(Home.Widgets, w => Assert.Empty(w.DesignProperties));
			// Nothing is left to undo after one Undo, so the whole conversion was a single step.
			Assert.False(Home.UndoManager.CanUndo);
		}

		[Fact]
		public void WithoutThemeSettingsNothingIsConverted()
		{
			Home.Widgets.Add(new Widget { Name = "a", Class = "spacing-large" });

			var stats = ConvertProject().Stats;

			// Without the settings file there is no class mapping, so nothing changes and no undo
			// entry is recorded.
			Assert.Equal((0, 0, 0, 0), (stats.AffectedDocuments, stats.AffectedWidgets, stats.AddedProperties, stats.RemovedClasses));
			Assert.Equal("spacing-large", Home.Widgets[0].Class);
			Assert.False(Home.UndoManager.CanUndo);
		}

		[Fact]
		public void BatchIconUpdateChangesTheButtonsWithTheIconAndUndoes()
		{
			Home.Widgets.Add(new Button { Name = "save", Icon = "star" });
			Home.Widgets.Add(new Button { Name = "like", Icon = "star" });
			Home.Widgets.Add(new Button { Name = "home", Icon = "home" });

			// Replace returns the number of buttons changed: the two with "star", not the "home"
			// button.
			Assert.Equal(2, new BatchButtonIconUpdater(project, Get<IUpdaterFactory>()).Replace("star", "heart"));

			Assert.Equal(new[] { "heart", "heart", "home" }, Home.Widgets.OfType<Button>().Select(b => b.Icon));
			Assert.Equal("Batch update button icons", Home.UndoManager.UndoDescription);
			Home.UndoManager.Undo();
			Assert.Equal(new[] { "star", "star", "home" }, Home.Widgets.OfType<Button>().Select(b => b.Icon));
		}

		[Fact]
		public void CheckWidgetsReportsMissingPackagesAndUpdateWidgetsHasNothingToUpdateWithoutPackages()
		{
			var reader = Get<WidgetPackageReader>();
			var dialogs = new RecordingDialogs();
			Home.Widgets.Add(new CustomWidget { Name = "chart", WidgetId = "Charts" });
			Home.Widgets.Add(new CustomWidget { Name = "map", WidgetId = "Maps" });

			// Runs before any package file exists, giving the first info message.
			new WidgetUpdaterUI(reader, dialogs).Update(project);
			Directory.CreateDirectory(Path.Combine(project.ProjectDir, "widgets"));
			// Writes a minimal Maps.mpk archive holding only a package.json with an id and a
			// version.
			using (var zip = ZipFile.Open(Path.Combine(project.ProjectDir, "widgets", "Maps.mpk"), ZipArchiveMode.Create))
			using (var writer = new StreamWriter(zip.CreateEntry("package.json").Open()))
				writer.Write(@"{""id"": ""Maps"", ""version"": ""1.2.0""}");
			// Synchronizes the project so the check can see the new package file.
			Get<Main.FileSystems.IFileSystemPluginRegistry>().LaunchSynchronizeProcess(project);
			new CheckWidgeterUI(reader, dialogs).Update(project);

			// Infos[0] comes from the update tool and Infos[1] from the check, which lists chart
			// as "form: name (id)" because no package exists for it, while Maps now has one and is
			// left out.
			Assert.Contains("no widget needs updating", dialogs.Infos[0]);
			Assert.Contains("Home: chart (Charts)", dialogs.Infos[1]);
			Assert.DoesNotContain("Maps", dialogs.Infos[1]);
		}
	}
}
