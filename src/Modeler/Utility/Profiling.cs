using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Zenranix.Modeler.Utility
{
	/// <summary>
	/// Times methods while enabled: <c>using (Profiling.Start())</c> records how long the calling method's scope took.
	/// </summary>
	public static class Profiling
	{
		static readonly List<string> timings = new List<string>();

		public static bool Enabled { get; set; }

		public static void Reset()
		{
			lock (timings) timings.Clear();
		}

		/// <summary>A scope that, when disposed, records its time under the name of the method that started it.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IDisposable Start() => Enabled ? new Scope(new StackFrame(1).GetMethod().Name) : new Scope(null);

		/// <summary>One line per recorded scope, "Name: N ms".</summary>
		public static string Report()
		{
			lock (timings) return timings.Count == 0 ? "No profiling data." : string.Join(Environment.NewLine, timings);
		}

		/// <summary>The recorded scopes, one per line; empty when nothing was recorded.</summary>
		public static string ReportTimings()
		{
			lock (timings) return string.Join(Environment.NewLine, timings);
		}

		class Scope : IDisposable
		{
			readonly string name;
			readonly Stopwatch stopwatch = Stopwatch.StartNew();

			public Scope(string name)
			{
				this.name = name;
			}

			public void Dispose()
			{
				if (name != null) lock (timings) timings.Add($"{name}: {stopwatch.ElapsedMilliseconds} ms");
			}
		}
	}
}
