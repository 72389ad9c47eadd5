using System;

namespace SYMETRO.Plugins
{
    /// <summary>
    /// Contains all the data of a plugin
    /// </summary>
    [Serializable]
    public class PluginInfo
    {
        private string plugintype;
        /// <summary>
        /// Get/set Plugin Name
        /// </summary>
        public string PluginType { get => plugintype; set => plugintype = value; }

        private string pluginitype;
        /// <summary>
        /// Get/set Base Interface the Plugin implements
        /// </summary>
        public string PluginiType { get => pluginitype; set => pluginitype = value; }

        private string containingassembly;
        /// <summary>
        /// Get/set the assembly the plugin is a part of (as defined by ToString())
        /// </summary>
        public string ContainingAssembly { get => containingassembly; set => containingassembly = value; }

        public override string ToString()
        {
            string[] ca_split = containingassembly.Split(new char[] { ',' });
            // Split never yields null entries, so the fallbacks never apply; a name without a
            // comma or '=' throws IndexOutOfRangeException.
            string assemblyname = ca_split[0] ?? "unknown";
            string classname = plugintype.Substring(plugintype.LastIndexOf('.') + 1);
            string version = ca_split[1] ?? "unknown";
            version = version.Split(new char[] { '=' })[1] ?? "unknown";
            return String.Format(" {0} (V {1})", classname, version);
        }
    }
}
