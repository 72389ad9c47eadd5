using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Security.Policy;

namespace SYMETRO.Plugins
{
    /// <summary>
    /// Abstract Class all Plugin Managers can derive from
    /// </summary>
    public abstract class AbstractPluginManager
    {
        private string pathtoplugins;

        /// <summary>
        /// Constructor expects to receive the path to all available plugins
        /// </summary>
        /// <param name="pathtoplugins"></param>
        public AbstractPluginManager(String pathtoplugins)
        {
            this.pathtoplugins = pathtoplugins;
        }
        /// <summary>
        /// Reveals which plugins are available, as defined by interface type. Creates temporary Appdomain and assemblies are not loaded fully.
        /// </summary>
        /// <param name="implementinginterface"></param>
        /// <returns></returns>
        public List<PluginInfo> EnumeratePlugins(Type implementinginterface)
        {
            // Setup empty AppDomain
            AppDomainSetup domsetup = new AppDomainSetup();

            // Set application base (folder that contains your plugin enumerator and therefore all  
            // assemblies required to run your plugin enumerator)
            domsetup.ApplicationBase = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            domsetup.DisallowApplicationBaseProbing = false; // As defined by default
            // Probing also covers the plugin folder so the temporary domain can resolve plugin
            // dependencies.
            domsetup.PrivateBinPath = Path.GetFullPath(this.pathtoplugins); // path to plugins

            // The temporary domain is given the same evidence as the current one.
            Evidence evid = new Evidence(AppDomain.CurrentDomain.Evidence);
            AppDomain appdomain = AppDomain.CreateDomain("tmpdomain", evid, domsetup);

            // List to hold plugins found
            List<PluginInfo> plugins = new List<PluginInfo>();

            // A load failure while scanning returns an empty list instead of throwing. Other
            // exception types skip the unload below and leave the domain alive.
            try
            {
                // ObjectHandle is a proxied PluginEnumerator object. Cast ObjectHandle to this type
                // by unwrapping it, PluginEnumerator will be executed in AppDomain tmpdomain.
                ObjectHandle objectHandle;
                // The enumerator's assembly is found in its own folder, the ApplicationBase set above.
                objectHandle = Activator.CreateInstance(appdomain,
                                         Assembly.GetExecutingAssembly().FullName,
                                         typeof(PluginEnumerator).FullName);

                // Unwrap yields a proxy; EnumerateAssemblies runs in the temporary domain and only
                // the serializable PluginInfo list comes back.
                PluginEnumerator enumerator = (PluginEnumerator)objectHandle.Unwrap();
                plugins = enumerator.EnumerateAssemblies(pathtoplugins, implementinginterface);
            }
            catch (FileNotFoundException)
            {
                // Grabbing a specific exception as I don't know how to declare
                // the access to unwind the security stack inside the PluginEnumerator.
            }
            catch (FileLoadException)
            {
                // Grabbing a specific exception as I don't know how to declare
                // the access to unwind the security stack inside the PluginEnumerator.
            }
            catch (BadImageFormatException)
            {
                // Grabbing a specific exception as I don't know how to declare
                // the access to unwind the security stack inside the PluginEnumerator.
            }
            catch (TargetInvocationException)
            {
                // Grabbing a specific exception as I don't know how to declare
                // the access to unwind the security stack inside the PluginEnumerator.
            }

            // Dispose of this AppDomain again!
            AppDomain.Unload(appdomain);
            // Unload removes every assembly that the scan loaded, so plugin files are not kept
            // loaded by the host domain.
            appdomain = null;

            return plugins;
        }

        /// <summary>
        /// Instanciate one plugin from a plugin assembly AppDomain is required
        /// </summary>
        /// <param name="assemblyname"></param>
        /// <param name="requestedtype"></param>
        /// <param name="persister"></param>
        /// <returns></returns>
        public object createInstanceOf(string assemblyname, string requestedtype, object persister)
        {

            // Create AssemblyName from string
            AssemblyName an = new AssemblyName(assemblyname);

            // Construct path to assembly file with extension '.dll'

            string pluginPath = Path.Combine(pathtoplugins, an.Name + ".dll");
            // Only the short assembly name is used, so the file must be named after it with a
            // ".dll" extension in the plugin folder; version and key are ignored.
            try
            {
                // Load assembly from explicitly defined path
                Assembly assembly = Assembly.LoadFrom(pluginPath);

                System.Type pluginType = assembly.GetType(requestedtype);
                if (pluginType == null)
                    return null;
                // A missing matching constructor throws MissingMethodException, which is not
                // caught here.
                return assembly.CreateInstance(pluginType.ToString(), false, System.Reflection.BindingFlags.Default, null, new object[] { persister }, null, null);
            }
            catch (FileNotFoundException)
            {
                return null;
            }
            catch (FileLoadException)
            {
                return null;
            }
            catch (BadImageFormatException)
            {
                return null;
            }
            catch (ReflectionTypeLoadException)
            {
                return null;
            }
        }
    }
}
