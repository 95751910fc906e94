/*
 * Loads the user's settings from a JSON file in the roaming application-data folder when
 * constructed, or starts from defaults if the file is absent, and writes them back indented on
 * Save.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;

namespace Zenranix.Modeler.Main
{
	public interface IModelerSettingsManager
	{
		ModelerSettings Settings { get; }
		void Save();
	}

	[Service]
	public class ModelerSettingsManager : IModelerSettingsManager
	{
		public static string SettingsDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zenranix", "StudioPro");

		static string SettingsFile => Path.Combine(SettingsDirectory, "settings.json");

		/// <summary>The application manager saves the settings when the program closes.</summary>
		public ModelerSettingsManager()
		{
			Settings = File.Exists(SettingsFile) ? JsonConvert.DeserializeObject<ModelerSettings>(File.ReadAllText(SettingsFile)) : new ModelerSettings();
			// Every change to the recent apps list writes the file at once, besides the save when
			// the program closes.
			Settings.RecentProjectsChanged += Save;
		}

		public ModelerSettings Settings { get; }

		public void Save()
		{
			Directory.CreateDirectory(SettingsDirectory);
			File.WriteAllText(SettingsFile, JsonConvert.SerializeObject(Settings, Formatting.Indented));
		}
	}
}
