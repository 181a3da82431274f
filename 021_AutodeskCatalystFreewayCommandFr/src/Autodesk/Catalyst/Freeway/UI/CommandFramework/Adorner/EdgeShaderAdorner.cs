/*
 * Abstract shader adorner that prepares an adorned object's attribute group for edge highlighting.
 * Subclasses supply the group id through GetGUID. InitializeAttributeGroup adds one visibility
 * attribute directly to the group and three disabled attributes through AddAttribute. AddAttribute
 * raises each attribute's priority by one unless it is 255, and fills any shader attribute with
 * highlight settings from _ConfigureHighlight before passing it to the base class.
 */
using System;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Shaders.Highlight;


namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.Adorner
{
    public abstract class EdgeShaderAdorner : Autodesk.Catalyst.Components.Adorners.Adorners.ShaderAdorner
    {
        private Autodesk.Catalyst.Components.Display.Scene.Group mTempHighlightGroup;
        private Autodesk.Catalyst.Components.Core.Utility.PathedObject mOriginalObject;
        /// <summary>
        /// Supplies the id that AttributeGroupId returns, so each subclass decides which attribute
        /// group it fills.
        /// </summary>
        protected abstract Guid GetGUID();
        /// <summary>
        /// The base receives ShaderFactory.kUniqueIdentifier along with the adorned object.
        /// </summary>
        public EdgeShaderAdorner(Autodesk.Catalyst.Components.Core.Utility.PathedObject adornedObject) : base(adornedObject, ShaderFactory.kUniqueIdentifier) { }

        protected override Guid AttributeGroupId
        {
            get { return this.GetGUID(); }
        }
        protected override void InitializeAttributeGroup(Autodesk.Catalyst.Components.Display.Scene.AttributeGroup g)
        {
            base.InitializeAttributeGroup(g);

            //Set the visibility of the node
            var visConditionAttrib = new VisibilityAttribute(true);
            // This attribute is added straight to g.Attributes, not through AddAttribute, so it
            // keeps priority 20 with no increment.
            visConditionAttrib.Priority = 20;
            visConditionAttrib.QualifiedNodes = (ushort)8;
            g.Attributes.Add(visConditionAttrib);

            //Disable all nodes that are under this graph
            var disabledAttrib = new DisabledAttribute(Autodesk.Catalyst.Components.Display.Attributes.Attribute.AttributeTypes.Interactable, 0xA4);
            // Each disabled attribute goes through the overridden AddAttribute, so its priority is
            // raised by one unless it is 255.
            AddAttribute(disabledAttrib);
            disabledAttrib = new DisabledAttribute(0xA8);
            AddAttribute(disabledAttrib);
            disabledAttrib = new DisabledAttribute(Autodesk.Catalyst.Components.Display.Attributes.Attribute.AttributeTypes.Face);
            AddAttribute(disabledAttrib);

        }

        /// <summary>
        /// Called from AddAttribute for every shader attribute; override it to change the highlight
        /// colours, widths and switches.
        /// </summary>
        protected virtual void _ConfigureHighlight(Autodesk.Catalyst.Components.Display.Attributes.ShaderAttribute shaderAtt)
        {

            //Active Highlight Colors
            shaderAtt.Properties.Add("Highlight.BaseColor", System.Drawing.Color.FromArgb(26, System.Drawing.Color.White));
            shaderAtt.Properties.Add("Highlight.BackFaceColor", System.Drawing.Color.FromArgb(2, System.Drawing.Color.White));

            //Line color and width for highlights
            shaderAtt.Properties.Add("Highlight.LineColor", System.Drawing.Color.Yellow);
            shaderAtt.Properties.Add("Highlight.LineWidth", 2);

            //Halo width around the lines
            shaderAtt.Properties.Add("Highlight.HaloWidth", 3);

            //Draw Lines
            shaderAtt.Properties.Add("Highlight.UseLines", true);

            //Enable Models to Glow
            shaderAtt.Properties.Add("Highlight.UseGlow", true);

            //Enable Model line behind
            shaderAtt.Properties.Add("Highlight.BurnVisibleLines", true);
        }
        /// <summary>
        /// For example, priority 20 becomes 21, while 255 is left at 255.
        /// </summary>
        protected override void AddAttribute(Autodesk.Catalyst.Components.Display.Attributes.Attribute attribute)
        {
            // Increment the Priority unless it is 255, since the priority is explicitly added to the attribute group
            if (attribute.Priority != 255)
                attribute.Priority += 1;

            // The cast gives null for attributes that are not shader attributes, so those skip the
            // highlight setup.
            Autodesk.Catalyst.Components.Display.Attributes.ShaderAttribute shaderAtt = attribute as Autodesk.Catalyst.Components.Display.Attributes.ShaderAttribute;
            if (shaderAtt != null)
            {
                this._ConfigureHighlight(shaderAtt);
            }

            // The base call comes last so that it receives the attribute with its adjusted
            // priority and filled shader properties.
            base.AddAttribute(attribute);
        }
        /// <summary>
        /// To ensure it does not compose the highlight adorner shaders on top of it.
        /// </summary>
        public override Autodesk.Catalyst.Components.Framework.Objects.AdornerFlags Flags
        {
            get { return Autodesk.Catalyst.Components.Framework.Objects.AdornerFlags.ExcludeFromComposeFlag; }
        }
        protected virtual Guid ObjectIdClass
        {
            // Subclasses can override this to name a different object class.
            get { return Autodesk.Catalyst.Components.Interfaces.Names.ObjectIdClass.Bodies ; }
        }
    }
}
