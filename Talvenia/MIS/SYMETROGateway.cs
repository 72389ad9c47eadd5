/*
 * Gives process-wide access to one SYMETRO data interface and loads SYMETRO assemblies from a
 * configured folder. Initialise must run first: it stores the folder in the shared
 * SymetroIntegrationDetails singleton and hooks assembly resolution. Until then, DataInterface
 * throws. The interface is created on first access, and Reset logs it out and drops it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Talvenia.MIS
{
    public static class SymetroGateway
    {
        private static GetData.SYMETRODataInterface dataInterface;

        public static GetData.SYMETRODataInterface DataInterface
        {
            get
            {
                if (!IsInitialised)
                {
                    throw new InvalidOperationException("Initialise first by calling Initialise()");
                }

                // Reset leaves IsInitialised set, so an access after Reset creates a fresh
                // interface instead of throwing.
                return dataInterface ?? (dataInterface = new GetData.SYMETRODataInterface());
            }
        }

        private static bool IsInitialised { get; set; }

        public static void Reset()
        {
            if (dataInterface != null)
            {
                dataInterface.LogOut();
            }

            dataInterface = null;
        }

        public static void Initialise(string path)
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // The handler reads the path at resolve time, so it uses the value stored on the next
            // line.
            currentDomain.AssemblyResolve += currentDomain_AssemblyResolve;

            SymetroIntegrationDetails.Current.SymetroAssemblyPath = path;

            IsInitialised = true;
        }

        private static Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var potentialAssemblyToResolve = Path.Combine(SymetroIntegrationDetails.Current.SymetroAssemblyPath, args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll");
            if (File.Exists(potentialAssemblyToResolve))
            {
                Trace.WriteLine("SYMETROGateway - currentDomain_AssemblyResolve manage to resolve: " + potentialAssemblyToResolve);
                return Assembly.LoadFrom(potentialAssemblyToResolve);
            }

            Trace.WriteLine("SYMETROGateway - currentDomain_AssemblyResolve did not manage to resolve: " + potentialAssemblyToResolve);
            // Returning null leaves the failed load to the runtime.
            return null;
        }
    }

    internal class SymetroIntegrationDetails
    {
        private static readonly SymetroIntegrationDetails Instance = new SymetroIntegrationDetails();

        private SymetroIntegrationDetails()
        {
        }

        internal static SymetroIntegrationDetails Current
        {
            get { return Instance; }
        }

        internal string SymetroAssemblyPath { get; set; }

        internal string Username { get; set; }
        internal string Password { get; set; }
    }
}
