using System.Configuration;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Talvenia.Tests
{
    /// <summary>
    /// Under Mono the first SoapHttpClientProtocol made starts System.Web's configuration, which takes over
    /// ConfigurationManager; in the test AppDomain that one reads testhost's settings instead of this assembly's
    /// App.config. Before any test runs, this makes that first proxy and gives ConfigurationManager its own back.
    /// </summary>
    internal static class MonoWebConfiguration
    {
        [ModuleInitializer]
        internal static void KeepTestSettings()
        {
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            if (configSystem == null) return;
            string unused = ConfigurationManager.AppSettings[""];
            object own = configSystem.GetValue(null);
            new LorleNo.WebServices.wsSystemSecurity("http://127.0.0.1/").Dispose();
            configSystem.SetValue(null, own);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
