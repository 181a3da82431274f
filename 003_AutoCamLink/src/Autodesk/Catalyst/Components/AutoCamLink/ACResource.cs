using System.Windows.Forms;

namespace Autodesk.Catalyst.Components.AutoCamLink
{
    /// <summary>
    /// The cursors the toolkit asks for by ID, shared by every renderer.
    /// </summary>
    public class ACResource
    {
        private static ACResource mInstance;

        public static ACResource GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new ACResource();
            }
            return mInstance;
        }

        /// <summary>
        /// The toolkit's cursor art is not part of this assembly, so every ID gives the default
        /// cursor.
        /// </summary>
        public Cursor GetCursor(int id)
        {
            return Cursors.Default;
        }
    }
}
