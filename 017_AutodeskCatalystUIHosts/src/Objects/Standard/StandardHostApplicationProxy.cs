using System;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Hosts.Objects.Standard
{
    /// <summary>
    /// Managed side of the native standard host application: creates the platform application the
    /// whole host hands on to, and starts and stops it for the native application.
    /// </summary>
    internal class StandardHostApplicationProxy : IDisposable
    {
        private MemoryInspector mMemoryInspector;

        internal StandardHostApplicationProxy()
        {
            Application = new Application();
            mMemoryInspector = new MemoryInspector();
        }

        /// <summary>
        /// The platform application of the running host; null once the proxy is disposed.
        /// </summary>
        internal static Application Application { get; private set; }

        internal bool Initialize()
        {
            Application.Initialize();
            return true;
        }

        internal void Deinitialize()
        {
            Application.Terminate();
        }

        internal MemoryInspector GetMemoryInspector()
        {
            return mMemoryInspector;
        }

        public void Dispose()
        {
            mMemoryInspector = null;
            Application = null;
        }
    }
}
