using System.Reflection;
using System.Threading;

namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.CommandUtil
{
    /// <summary>
    /// Loads the assemblies the command framework refers to on a background thread, so the first
    /// command does not wait for them.
    /// </summary>
    public static class AssemblyPreloaderUtil
    {
        public static void PreloadAssemblies()
        {
            Thread loader = new Thread(LoadReferencedAssemblies);
            loader.IsBackground = true;
            loader.Start();
        }

        private static void LoadReferencedAssemblies()
        {
            foreach (AssemblyName name in typeof(AssemblyPreloaderUtil).Assembly.GetReferencedAssemblies())
            {
                try
                {
                    Assembly.Load(name);
                }
                catch (System.Exception)
                {
                }
            }
        }
    }
}
