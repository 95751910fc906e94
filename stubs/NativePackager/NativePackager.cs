// Stand-in for the native packager (the bundler in Studio Pro's native-packager folder) that Bundle Native App runs:
// it bundles the files of a native app source folder into one JavaScript bundle.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Zenranix.Stubs.NativePackager
{
    /// <summary>
    /// Arguments: the source folder and the bundle file. The bundle registers each source file, by its path in the folder, as a module.
    /// </summary>
    public static class NativePackagerProgram
    {
        static int Main(string[] args)
        {
            if (args.Length != 2 || !Directory.Exists(args[0]))
            {
                Console.Error.WriteLine("Usage: ZenranixNativePackager <source folder> <bundle file>");
                return 1;
            }
            var source = Path.GetFullPath(args[0]).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var modules = Directory.GetFiles(source, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => $"__d({JsonConvert.ToString(f.Substring(source.Length).Replace('\\', '/'))}, {JsonConvert.ToString(File.ReadAllText(f))});");
            File.WriteAllLines(args[1], new[] { "var __modules = {}; function __d(name, text) { __modules[name] = text; }" }.Concat(modules));
            return 0;
        }
    }
}
