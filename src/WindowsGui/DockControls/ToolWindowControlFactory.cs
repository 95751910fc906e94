/*
 * Builds the docked controls that host tool windows. ModelerDockHostControl finds the provider
 * with the requested ID, links the provider's view model back to itself, and embeds the provider's
 * Eto content as WPF inside a Windows Forms ElementHost. The generic Create can instead construct
 * a plain Windows Forms dock control type. Both paths then get the same fill docking, origin
 * location, margin and tab index.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Eto.Forms;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Utility;
using DockStyle = System.Windows.Forms.DockStyle;
using WpfStyle = System.Windows.Style;

namespace Zenranix.Modeler.WindowsGui.DockControls
{
	[Service]
	internal class ToolWindowControlFactory : IToolWindowControlFactory
	{
		private readonly IEnumerable<IToolWindowProvider> toolWindowProviders;

		public ToolWindowControlFactory(IEnumerable<IToolWindowProvider> toolWindowProviders)
		{
			this.toolWindowProviders = toolWindowProviders;
		}

		public ModelerDockControl Create(string toolWindowId)
		{
			var toolWindowControl = new ModelerDockHostControl(toolWindowProviders, toolWindowId);
			SetProperties(toolWindowControl);

			return toolWindowControl;
		}

		public ModelerDockControl Create<TWinFormsControl>(bool createEtoControl, string toolWindowId) where TWinFormsControl : ModelerDockControl, new()
		{
			// When createEtoControl is true, the type argument is ignored and provider content is
			// hosted; when it is false, the parameterless constructor is used and toolWindowId is
			// ignored.
			var toolWindowControl = createEtoControl
				? new ModelerDockHostControl(toolWindowProviders, toolWindowId)
				: (ModelerDockControl)new TWinFormsControl();

			SetProperties(toolWindowControl);

			return toolWindowControl;
		}

		private static void SetProperties(ModelerDockControl toolWindowControl)
		{
			toolWindowControl.Dock = DockStyle.Fill;
			toolWindowControl.Location = new System.Drawing.Point(0, 0);
			toolWindowControl.Margin = new Padding(4);
			toolWindowControl.TabIndex = 0;
		}
	}

	public class ModelerDockHostControl : ModelerDockControl
	{
		public ToolWindowControl ContentControl { get; }

		/// <summary>The id of the tool window a subclass hosts.</summary>
		protected virtual string ProviderId => null;

		protected ModelerDockHostControl(IEnumerable<IToolWindowProvider> toolWindowProviders) : this(toolWindowProviders, null)
		{
		}

		public ModelerDockHostControl(IEnumerable<IToolWindowProvider> toolWindowProviders, string toolWindowId)
		{
			// Single throws when no provider, or more than one provider, has this ID, so IDs must
			// be unique among the injected providers.
			var contentViewModel = toolWindowProviders.Single(p => p.Id == (toolWindowId ?? ProviderId)).ContentViewModel;
			contentViewModel.LegacyModelerDockControl = this;
			ContentControl = (ToolWindowControl)contentViewModel.Content;

			var content = ContentControl.ToNative(true);
			// Gives the native WPF content the system message font family through a style; other
			// font properties are left as they are.
			content.Style = new WpfStyle {Setters = { new Setter(System.Windows.Controls.Control.FontFamilyProperty, System.Windows.SystemFonts.MessageFontFamily)}};
			var host = new ElementHost
			{
				Dock = DockStyle.Fill,
				Child = content
			};

			Controls.Add(host);
		}
	}
}
