using System;
using System.IO;
using System.Xml;
using Talvenia.Security;
using Talvenia.SYMETROLinking;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>
    /// FileSharing on a temporary folder laid out like a SYMETRO install, found through %windir%\SYMETRO.ini.
    /// FileSharing keeps the SYMETRO path for the process: the other test that reads it (SymetroLinkTests) clears it
    /// before and after, and shares this collection so they never run at once.
    /// </summary>
    [Collection("SYMETRO")]
    public class LibrarySymetroTests
    {
        [Fact]
        public void FileSharingFindsSymetroCopiesThePluginAndBindsItInTheHostConfig()
        {
            // A unique folder keeps runs apart. It is deleted in finally.
            string root = Path.Combine(Path.GetTempPath(), "talvenia-symetro-" + Guid.NewGuid().ToString("N"));
            string windows = Directory.CreateDirectory(Path.Combine(root, "Windows")).FullName;
            string symetro = Directory.CreateDirectory(Path.Combine(root, "SYMETRO")).FullName;
            string shared = Directory.CreateDirectory(Path.Combine(root, "Shared")).FullName;
            string application = Directory.CreateDirectory(Path.Combine(root, "Talvenia")).FullName;
            Directory.CreateDirectory(Path.Combine(symetro, "Plugins"));
            Directory.CreateDirectory(Path.Combine(application, "SYMETROPlugin"));
            // windir points here, so this SYMETRO.ini is the one read and gives the SYMETRO
            // folder.
            File.WriteAllText(Path.Combine(windows, "SYMETRO.ini"), "[Setup]\r\nSYMETRODotNetDirectory=" + symetro + "\r\n");
            // This connect.ini only redirects. The one in Shared is the one read (341).
            File.WriteAllText(Path.Combine(symetro, "connect.ini"), "[SYMETROConnection]\r\nRedirect=" + shared + "\r\n");
            // A comment line comes before the section and must not stop the read.
            File.WriteAllText(Path.Combine(shared, "connect.ini"), "; the school's server\r\n[SYMETROConnection]\r\nConnectionType=TrustedAuto\r\n");
            File.WriteAllText(Path.Combine(application, "SYMETROPlugin", "iTalveniaSymetroPlugin.dll"), "plug-in");
            // A real assembly under the name the binding refers to; deleting it at 367 stops the
            // write.
            File.Copy(typeof(BravoNix.Entities.LoginCredential).Assembly.Location, Path.Combine(application, "BravoNix.Processes.dll"));
            File.WriteAllText(Path.Combine(symetro, "Pulsar.Exe.Config"), "<configuration><appSettings><add key=\"Server\" value=\"local\" /></appSettings></configuration>");
            // windir is process-wide, so it is saved here and put back in finally.
            string savedWindir = Environment.GetEnvironmentVariable("windir");
            Environment.SetEnvironmentVariable("windir", windows);
            try
            {
                Assert.Equal(symetro, FileSharing.SYMETROPath);
                Assert.Equal(Path.Combine(shared, "connect.ini"), FileSharing.ConnectIniPath);
                Assert.Equal(SYMETROConnectionTypeEnum.TrustedAuto, FileSharing.ReadConnectionType());
                // TrustedAuto signs in as the Windows user, so no password is needed; a user name still is.
                ValidationErrors errors = new ValidationErrors();
                Assert.True(Validate.ValidateSYMETROCredentials(new SYMETROCredentials { Username = "admin" }, ref errors));
                Assert.False(Validate.ValidateSYMETROCredentials(new SYMETROCredentials(), ref errors));

                Assert.True(FileSharing.DoesTalveniaPluginNeedToBeCopied(application));
                // A folder without the plug-in gives false rather than throwing.
                Assert.False(FileSharing.CopyTalveniaPluginToSymeTroFolder(Path.Combine(root, "NoPlugin")));
                Assert.True(FileSharing.CopyTalveniaPluginToSymeTroFolder(application));
                Assert.Equal("plug-in", File.ReadAllText(Path.Combine(symetro, "Plugins", "PartnerLinks", "iTalveniaSymetroPlugin.dll")));
                // Once copied, the plug-in counts as up to date.
                Assert.False(FileSharing.DoesTalveniaPluginNeedToBeCopied(application));

                Assert.True(FileSharing.IsWritingOfPulsarConfigDllBindingsRequired(application));
                Assert.True(FileSharing.WritePulsarConfigDllBindings(application));
                // After the write, the binding is found and no second write is needed.
                Assert.False(FileSharing.IsWritingOfPulsarConfigDllBindingsRequired(application));
                XmlDocument config = new XmlDocument();
                config.Load(Path.Combine(symetro, "Pulsar.Exe.Config"));
                XmlNamespaceManager ns = new XmlNamespaceManager(config.NameTable);
                ns.AddNamespace("b", "urn:schemas-microsoft-com:asm.v1");
                XmlElement codeBase = (XmlElement)config.SelectSingleNode("/configuration/runtime/b:assemblyBinding/b:dependentAssembly/b:codeBase", ns);
                // href is the file URI of the assembly in the application folder.
                Assert.Equal(new Uri(Path.Combine(application, "BravoNix.Processes.dll")).AbsoluteUri, codeBase.GetAttribute("href"));
                // Existing settings in the file are kept.
                Assert.NotNull(config.SelectSingleNode("/configuration/appSettings/add[@key='Server']"));

                // Without the plug-in assembly no binding can be made, and nothing is written.
                File.Delete(Path.Combine(application, "BravoNix.Processes.dll"));
                Assert.False(FileSharing.WritePulsarConfigDllBindings(application));
                // Nothing was written, so the binding is still reported as needed.
                Assert.True(FileSharing.IsWritingOfPulsarConfigDllBindingsRequired(application));

                // A redirect loop is cut off: no connect.ini is found and the connection counts as SQL, which needs a password.
                File.WriteAllText(Path.Combine(shared, "connect.ini"), "[SYMETROConnection]\r\nRedirect=" + symetro + "\r\n");
                // Shared now redirects back to SYMETRO, which redirects to Shared again.
                Assert.Equal("", FileSharing.ConnectIniPath);
                Assert.Equal(SYMETROConnectionTypeEnum.SQL, FileSharing.ReadConnectionType());
                errors = new ValidationErrors();
                Assert.False(Validate.ValidateSYMETROCredentials(new SYMETROCredentials { Username = "admin" }, ref errors));
            }
            finally
            {
                Environment.SetEnvironmentVariable("windir", savedWindir);
                Directory.Delete(root, true);
            }
        }
    }
}
