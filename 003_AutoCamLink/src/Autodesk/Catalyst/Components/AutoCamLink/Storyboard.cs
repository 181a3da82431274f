namespace Autodesk.Catalyst.Components.AutoCamLink
{
    /// <summary>
    /// Wraps the native storyboard that plays stories, sequences and shots. The native storyboard
    /// belongs to the toolkit; the parent keeps its owner reachable while this wrapper lives.
    /// </summary>
    public class Storyboard
    {
        /// <summary>
        /// Storyboard modes; cast by value from the native mode.
        /// </summary>
        public enum eMode_t
        {
        }

        private object _mpParent;
        private unsafe AutoCam.Storyboard* _pStoryboard;

        internal unsafe Storyboard(object parent, AutoCam.Storyboard* pStoryboard)
        {
            _mpParent = parent;
            _pStoryboard = pStoryboard;
        }

        public unsafe static implicit operator AutoCam.Storyboard*(Storyboard storyboard)
        {
            return storyboard._pStoryboard;
        }
    }
}
