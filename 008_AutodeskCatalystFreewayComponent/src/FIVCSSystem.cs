using System;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Framework;

using Catalyst = Autodesk.Catalyst.Components;
using Autodesk.Catalyst.Freeway.Components.FITag;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Freeway.Components.FIAssemblyUtil
{
    /// <summary>
    /// Freeway interface to the Catalyst Components VCSSystem class
    /// </summary>
    public partial class FIVCSSystem: IDisposable
    {
        private unsafe VCSSystem* m_pVCS;

        public unsafe FIVCSSystem(  ) 
        {
            m_pVCS = null;

            // The field is cleared just above, so this branch always runs and the constructor
            // always stores what AllocateVCSSystem() returns.
            if ( m_pVCS == null )
            {
                m_pVCS = AllocateVCSSystem();
            }
        }
        public void InitExtCollDetector(  )
        {
        }
        /// <summary>
        /// Hands back the stored pointer unchecked; disposal does not reset the field.
        /// </summary>
        unsafe public VCSSystem* GetVCSSystem(  )
        {
            return m_pVCS;
        }

        // IDispose implementation
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            // The public Dispose() passes true; a false argument does nothing here.
            if (b)
            {
                ReleaseVCSSystem();
            }
        }
        public void Dispose()
        {
            Dispose(  true );
            // Reached only if Dispose(true) returned without throwing.
            GC.SuppressFinalize( this );
        }
    }
}
