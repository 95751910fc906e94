using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.Utility.CommandLine
{
	/// <summary>
	/// An option of the command line, given as <c>--name</c> or <c>--name value</c>.
	/// </summary>
	public interface IOptionDefinition
	{
		string Name { get; }
		string Description { get; }
		bool TakesValue { get; }
		bool IsHidden { get; }
	}

	public class Options
	{
		internal readonly Dictionary<Type, string> Values = new Dictionary<Type, string>();

		/// <summary>The arguments that are no option, such as an app's path.</summary>
		public IList<string> Extra { get; } = new List<string>();

		public bool IsOptionSpecified<T>() where T : IOptionDefinition => Values.ContainsKey(typeof(T));

		public string GetOptionValue<T>() where T : IOptionDefinition => Values.TryGetValue(typeof(T), out var value) ? value : null;
	}

	public interface IOptionProvider
	{
		Options Options { get; }

		/// <summary>Why the command line could not be parsed, or null.</summary>
		Exception Exception { get; }

		string GetOptionsDescription();
	}

	/// <summary>
	/// Parses the program's command line by the registered option definitions.
	/// </summary>
	[Service]
	class OptionProvider : IOptionProvider
	{
		readonly List<IOptionDefinition> definitions;

		public OptionProvider(IEnumerable<IOptionDefinition> definitions) : this(definitions, Environment.GetCommandLineArgs().Skip(1).ToArray())
		{
		}

		internal OptionProvider(IEnumerable<IOptionDefinition> definitions, string[] args)
		{
			this.definitions = definitions.ToList();
			try
			{
				Parse(args);
			}
			catch (ArgumentException e)
			{
				Exception = e;
			}
		}

		public Options Options { get; } = new Options();
		public Exception Exception { get; }

		public string GetOptionsDescription() =>
			string.Join(Environment.NewLine, definitions.Where(d => !d.IsHidden).Select(d => $"  --{d.Name}{(d.TakesValue ? " VALUE" : "")}    {d.Description}"));

		void Parse(string[] args)
		{
			for (var i = 0; i < args.Length; i++)
			{
				if (!args[i].StartsWith("--"))
				{
					Options.Extra.Add(args[i]);
					continue;
				}
				var definition = definitions.FirstOrDefault(d => "--" + d.Name == args[i]) ?? throw new ArgumentException($"Unknown option {args[i]}.");
				if (definition.TakesValue && i + 1 == args.Length) throw new ArgumentException($"The option {args[i]} needs a value.");
				Options.Values[definition.GetType()] = definition.TakesValue ? args[++i] : "";
			}
		}
	}
}
