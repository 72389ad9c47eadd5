using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace SYMETRO.Plugins
{
    /// <summary>
    /// Derives from MarshalByRefObject so the host holds a proxy and the scanning runs inside the
    /// domain that created it.
    /// </summary>
    [Serializable]
    public class PluginEnumerator : MarshalByRefObject
    {

        /// <summary>
        /// Constructor should make sure to only apply the filter (see below) on the eventhandler.
        /// </summary>
        public PluginEnumerator()
        {
            // Wire in custom ReflectionOnlyAssemblyResolve filter
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve
                    += new ResolveEventHandler(CurrentDomain_ReflectionOnlyAssemblyResolve);
        }

        /// <summary>
        /// Also remove filter once enumerator is destroyed.
        /// </summary>
        ~PluginEnumerator()
        {
            // The finalizer runs on the finalizer thread, and the detach matches on the same
            // instance and method.
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve
                -= new ResolveEventHandler(CurrentDomain_ReflectionOnlyAssemblyResolve);
        }

        /// <summary>
        /// Resolves dependencies of reflection-only loads by full name; an unresolved name throws
        /// from ReflectionOnlyLoad instead of returning null.
        /// </summary>
        private Assembly CurrentDomain_ReflectionOnlyAssemblyResolve(object sender, ResolveEventArgs args)
        {
            return Assembly.ReflectionOnlyLoad(args.Name);
        }

        /// <summary>
        /// Returns list of PluginInfo that represent plugins meeting interface requirements.
        /// </summary>
        /// <param name="pathtoplugins"></param>
        /// <param name="implementinginterface"></param>
        /// <returns></returns>
        public List<PluginInfo> EnumerateAssemblies(string pathtoplugins, Type implementinginterface)
        {
            List<PluginInfo> plugins = new List<PluginInfo>();

            // Examine Assemblies
            string[] dllFileNames = Directory.GetFiles(pathtoplugins, "*.dll");

            for (int i = 0; i < dllFileNames.Length; i++)
            {
                Assembly assembly = null;
                Type[] types;
                try
                {
                    // Directory.GetFiles already returns each file with the folder in front.
                    assembly = Assembly.LoadFrom(dllFileNames[i]);
                    types = assembly.GetTypes();
                }
                catch (FileNotFoundException)
                {
                    continue;
                }
                catch (FileLoadException)
                {
                    // The assembly has already been loaded, so the file is skipped.
                    continue; // The assembly has already been loaded.
                }
                catch (BadImageFormatException)
                {
                    continue; // If a BadImageFormatException exception is
                              // thrown, the file is not an assembly.
                }
                catch (ReflectionTypeLoadException)
                {
                    // Any type that fails to load discards the whole file, including its loadable
                    // types.
                    continue;
                }
                //Enumerate all found types
                foreach (Type type in types)
                {
                    // Make sure the found implementation is declared as public
                    System.Diagnostics.Debug.WriteLine("Checking Type: " + type.ToString());
                    // Only public types are kept, because the host creates them by name from
                    // another assembly.
                    if (type.IsPublic)
                    {
                        // Make sure that the found type declares the interface we're  
                        // looking for (this is not done automatically by the above check).
                        Type theInterface = type.GetInterface(implementinginterface.ToString());

                        // GetInterface matches by name, so an interface with the same full name
                        // from another assembly also counts.
                        if (theInterface != null)
                        {
                            PluginInfo info = new PluginInfo();
                            // Only strings are stored, so results cross the domain boundary
                            // without loading plugin types in the host.
                            info.ContainingAssembly = assembly.FullName;
                            info.PluginType = type.FullName;
                            info.PluginiType = theInterface.FullName;
                            plugins.Add(info);
                        }
                    }
                }
            }
            return plugins;
        }
    }
}
