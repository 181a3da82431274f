using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Freeway.Components.FIAssemblyUtil
{
    public partial class FIVCSSystem
    {
        /// <summary>
        /// Allocates the native VCS system.
        /// </summary>
        private unsafe VCSSystem* AllocateVCSSystem()
        {
            VCSSystem* pVCS = (VCSSystem*)Marshal.AllocHGlobal(sizeof(VCSSystem));
            *pVCS = new VCSSystem();
            return pVCS;
        }

        /// <summary>
        /// Releases the native VCS system, once.
        /// </summary>
        private unsafe void ReleaseVCSSystem()
        {
            if (m_pVCS != null)
            {
                Marshal.FreeHGlobal((System.IntPtr)m_pVCS);
                m_pVCS = null;
            }
        }
    }
}
