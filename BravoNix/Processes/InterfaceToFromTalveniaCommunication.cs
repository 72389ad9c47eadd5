namespace BravoNix.Processes
{
    /// <summary>
    /// What the plug-in learns from the Talvenia program on this machine.
    /// </summary>
    public class InterfaceToFromTalveniaCommunication
    {
        /// <summary>
        /// The user Talvenia was last signed in as ("User" in its settings in the user's profile), in lower case;
        /// empty when nobody has signed in.
        /// </summary>
        public string ReadRunTimeSettingsFromTalvenia()
        {
            return new UserVariables().appConfigFile.GetValue("User").ToLower().Trim();
        }
    }
}
