using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Adorner;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// A class to show highlighted objects for a reference selection in a command.
    /// </summary>
    public class ReferenceHighlightAdorner : EdgeShaderAdorner
    {
        //------------------------------------------------------------------------------------------------------------------------
        #region Constructor
        //------------------------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Initalizes a new class instance.
        /// </summary>
        public ReferenceHighlightAdorner(PathedObject adornedObject)
            : base(adornedObject)
        {
        }


        #endregion

        //------------------------------------------------------------------------------------------------------------------------
        #region Inherited Class Overrides and Implementations

        /// <summary>
        /// Configures the highlight for the reference ojbect.
        /// </summary>
        protected override void _ConfigureHighlight(ShaderAttribute shaderAtt)
        {
            // Alpha 26 of 255 gives a faint fill of about 10%. Back faces use alpha 2 and are
            // almost invisible.
            shaderAtt.Properties.Add("Highlight.BaseColor", Color.FromArgb(26, Color.White));
            shaderAtt.Properties.Add("Highlight.BackFaceColor", Color.FromArgb(2, Color.White));
            shaderAtt.Properties.Add("Highlight.LineColor", Color.Yellow);
            shaderAtt.Properties.Add("Highlight.LineWidth", 2);
            shaderAtt.Properties.Add("Highlight.HaloWidth", 3);
            shaderAtt.Properties.Add("Highlight.UseLines", true);
            shaderAtt.Properties.Add("Highlight.UseGlow", true);
            shaderAtt.Properties.Add("Highlight.BurnVisibleLines", true);
            // Tags the highlight with this adorner's object class.
            shaderAtt.Properties.Add("Highlight.ObjectIdClass", ObjectIdClass);

            //  We require an updated shader geometry to inject this attribute into the rendering composite each frame.
            shaderAtt.DynamicComposite = true;
        }

        /// <summary>
        /// Gettings the unique ID for the reference adorner.
        /// </summary>
        protected override System.Guid GetGUID()
        {
            // Every instance returns the same GUID, so all reference highlights share one group;
            // changing it separates them from any code that looks up that group.
            return _kReferenceGroupId;
        }

        #endregion

        //------------------------------------------------------------------------------------------------------------------------
        #region Instance Data
        //------------------------------------------------------------------------------------------------------------------------

        /// <summary>
        /// The reference objects group ID.
        /// </summary>
        static System.Guid _kReferenceGroupId = new System.Guid("C5ECA9E1-FCFA-4A8F-A12E-656082DBA3B0");

        #endregion
    }
}
