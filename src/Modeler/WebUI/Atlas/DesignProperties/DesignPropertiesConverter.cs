using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility.Undo;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;

namespace Zenranix.Modeler.WebUI.Atlas.DesignProperties
{
	/// <summary>
	/// Replaces the style classes of widgets that stand for an option of a theme design property by that design property.
	/// </summary>
	public class DesignPropertiesConverter
	{
		const string Description = "Convert classes to design properties";

		readonly IThemeSettingsManager themeSettingsManager;

		public DesignPropertiesConverter(IThemeSettingsManager themeSettingsManager)
		{
			this.themeSettingsManager = themeSettingsManager;
		}

		public DesignPropertiesConversionStats Stats { get; } = new DesignPropertiesConversionStats();

		/// <summary>Converts every page and layout, each as an undoable change (one step per document inside a global transaction).</summary>
		public void Convert(IProject project)
		{
			foreach (var form in project.GetModules().SelectMany(m => m.GetDocuments()).OfType<FormBase>().ToList())
				UndoManager.Do(form, Description, () => Convert(form));
		}

		/// <summary>Converts the form's widgets; the caller makes it undoable.</summary>
		public void Convert(FormBase form)
		{
			var options = new Dictionary<string, (string property, string option)>();
			foreach (var property in themeSettingsManager.DesignProperties)
				foreach (var option in property.Options)
					options[option.Value] = (property.Name, option.Key);
			var affected = false;
			foreach (var widget in form.Widgets)
			{
				var classes = (widget.Class ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				var converted = classes.Where(options.ContainsKey).ToList();
				if (converted.Count == 0) continue;
				foreach (var name in converted) widget.DesignProperties[options[name].property] = options[name].option;
				widget.Class = string.Join(" ", classes.Where(c => !options.ContainsKey(c)));
				Stats.AffectedWidgets++;
				Stats.AddedProperties += converted.Select(c => options[c].property).Distinct().Count();
				Stats.RemovedClasses += converted.Count;
				affected = true;
			}
			if (affected) Stats.AffectedDocuments++;
		}
	}

	/// <summary>What a conversion changed.</summary>
	public class DesignPropertiesConversionStats
	{
		public int AffectedDocuments { get; internal set; }
		public int AffectedWidgets { get; internal set; }
		public int AddedProperties { get; internal set; }
		public int RemovedClasses { get; internal set; }
	}
}
