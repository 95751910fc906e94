// Stand-in for the Nustache.Core library (not served here): the template, encoder and render behaviour the documentation exporter uses; Stubble.Core renders.
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Stubble.Core.Builders;
using Stubble.Core.Interfaces;

namespace Nustache.Core
{
	/// <summary>
	/// Finds a partial template by its name.
	/// </summary>
	public delegate Template TemplateLocator(string name);

	/// <summary>
	/// A Mustache template: loaded from its text, rendered with data, its partials found by a locator.
	/// </summary>
	public class Template
	{
		string text = "";

		public Template(string name)
		{
			Name = name;
		}

		public string Name { get; }

		public void Load(TextReader reader)
		{
			text = reader.ReadToEnd();
		}

		public void Render(object data, TextWriter writer, TemplateLocator templateLocator, RenderContextBehaviour renderContextBehaviour)
		{
			var encoder = renderContextBehaviour?.HtmlEncoder ?? Encoders.HtmlEncode;
			var renderer = new StubbleBuilder()
				.Configure(settings => settings
					.SetPartialTemplateLoader(new LocatorLoader(templateLocator))
					.SetEncodingFunction(value => encoder(value)))
				.Build();
			writer.Write(renderer.Render(text, data));
		}

		/// <summary>
		/// Hands Stubble the text of the partials the locator finds.
		/// </summary>
		class LocatorLoader : IStubbleLoader
		{
			readonly TemplateLocator locator;

			public LocatorLoader(TemplateLocator locator)
			{
				this.locator = locator;
			}

			public IStubbleLoader Clone() => new LocatorLoader(locator);

			public string Load(string name) => locator?.Invoke(name)?.text;

			public ValueTask<string> LoadAsync(string name) => new ValueTask<string>(Load(name));
		}
	}

	/// <summary>
	/// How a template renders: the encoder of the values it writes.
	/// </summary>
	public class RenderContextBehaviour
	{
		public Encoders.HtmlEncoder HtmlEncoder { get; set; }
	}

	/// <summary>
	/// The HTML encoding of the values a template writes.
	/// </summary>
	public static class Encoders
	{
		public delegate string HtmlEncoder(string text);

		public static HtmlEncoder HtmlEncode = WebUtility.HtmlEncode;
	}
}
