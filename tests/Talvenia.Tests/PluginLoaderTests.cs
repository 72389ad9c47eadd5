using System;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;
using SYMETRO.Plugins;
using Xunit;

namespace Talvenia.Tests
{
    // SYMETRO.Plugins: plug-in enumeration and creation through a subclass of AbstractPluginManager.
    public class PluginLoaderTests
    {
        /// <summary>
        /// The abstract manager used as it stands, with nothing added.
        /// </summary>
        class PluginManager : AbstractPluginManager
        {
            public PluginManager(string pathtoplugins) : base(pathtoplugins) { }
        }

        /// <summary>
        /// Only Greeter should be found. NotAPlugin does not implement IDisposable, and
        /// HiddenGreeter is not public.
        /// </summary>
        const string PluginSource = @"
namespace SamplePlugins
{
    public class Greeter : System.IDisposable
    {
        public readonly object Persister;
        public Greeter(object persister) { Persister = persister; }
        public void Dispose() { }
    }
    public class NotAPlugin { }
    class HiddenGreeter : System.IDisposable { public void Dispose() { } }
}";

        [Fact]
        public void FindsAndCreatesThePluginInAFolder()
        {
            // A folder under the working directory, so it can be named both absolutely and relatively.
            string folder = "plugins-" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(folder);
            try
            {
                var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(
                    new CompilerParameters { OutputAssembly = Path.Combine(folder, "SamplePlugins.dll") }, PluginSource);
                Assert.Empty(compiled.Errors);
                // A .dll file that is not an assembly must be skipped without stopping the
                // enumeration.
                File.WriteAllText(Path.Combine(folder, "notes.dll"), "not an assembly");

                // The same checks run with the folder given as an absolute path and as a relative
                // one.
                foreach (string path in new[] { Path.GetFullPath(folder), folder })
                {
                    var manager = new PluginManager(path);
                    PluginInfo found = Assert.Single(manager.EnumeratePlugins(typeof(IDisposable)));
                    Assert.Equal("SamplePlugins.Greeter", found.PluginType);
                    Assert.Equal("System.IDisposable", found.PluginiType);

                    var persister = new object();
                    object plugin = manager.createInstanceOf(found.ContainingAssembly, found.PluginType, persister);
                    // The persister passed to createInstanceOf must reach the plug-in's
                    // constructor.
                    Assert.Same(persister, plugin.GetType().GetField("Persister").GetValue(plugin));
                    // An unknown assembly gives null rather than an exception.
                    Assert.Null(manager.createInstanceOf("Missing", "SamplePlugins.Greeter", persister));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
