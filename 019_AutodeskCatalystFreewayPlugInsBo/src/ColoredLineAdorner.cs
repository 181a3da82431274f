/*
 * Draws highlighted lines in a per-kind color and sends each highlight to its own attribute group.
 * The abstract base fills in the shader properties for the highlight and maps a style to a group
 * key. Four subclasses each supply a fixed group id, an object id class and a color. The base
 * reads these values through the abstract members whenever the framework configures the shader or
 * maps a style, so a new kind of line needs only those three overrides.
 */
using System;
using Autodesk.Catalyst.Components.Display.Attributes;
using Color = System.Drawing.Color;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Adorners.Adorners;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Subclasses must override GetGroupId, GetColor and ObjectIdClass, since the base reads all
    /// three during highlight setup and group mapping.
    /// </summary>
    public abstract class ColoredLineAdorner : Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Adorners.FreewayLineHighlightAdorner
    {
        /// <summary>
        /// Supplies the group key for the Fill style; returning Guid.Empty makes
        /// MapToAttributeGroup return Guid.Empty with no scene lookup.
        /// </summary>
        protected abstract Guid GetGroupId();
        protected abstract System.Drawing.Color GetColor ();
        public ColoredLineAdorner(PathedObject adornedObject, HighlightAdornerStyles style)
            : base(adornedObject, style)
        {

        }

        /// <summary>
        /// Adds shader properties only when the old highlight mode is off; in old mode the
        /// attribute is left untouched. The Fill style gets a faint white base (alpha 26 of 255),
        /// even fainter back faces (alpha 2), a line of width 1 in the subclass color, no halo or
        /// glow, burned-in visible lines and dynamic compositing.
        /// </summary>
        protected override void _ConfigureHighlight(ShaderAttribute shaderAtt)
        {
            if (false == ApplicationService.OldHighlight)
            {
                if (HighlightStyle == HighlightAdornerStyles.Fill)
                {
                	shaderAtt.Properties.Add(@"Highlight.BaseColor", System.Drawing.Color.FromArgb(26,Color.White));
                	shaderAtt.Properties.Add(@"Highlight.BackFaceColor", System.Drawing.Color.FromArgb(2,Color.White));
                	shaderAtt.Properties.Add(@"Highlight.LineColor", GetColor());
                	shaderAtt.Properties.Add(@"Highlight.LineWidth", (float)1);
                	shaderAtt.Properties.Add(@"Highlight.HaloWidth", (Object)0);
                	shaderAtt.Properties.Add(@"Highlight.UseLines", true);
                	shaderAtt.Properties.Add(@"Highlight.UseGlow", false);
                	shaderAtt.Properties.Add(@"Highlight.BurnVisibleLines", true);
                	shaderAtt.DynamicComposite = true;
                }
                	// This runs for every style in the new highlight mode, so each kind of line is
                	// tagged with its own class id even when it is not filled.
                	shaderAtt.Properties.Add(@"Highlight.ObjectIdClass", this.ObjectIdClass);
            }

        }
        /// <summary>
        /// Fill resolves to the subclass group id and other styles go to the base mapping. For
        /// Fill, when the adorned object's first element is a Node attached to a Scene, the scene
        /// combines the group id with ObjectIdClass. For example, a TwinSymmetryLineAdorner whose
        /// node has no scene gets its raw group id back, and a null AdornedObject does the same.
        /// </summary>
        protected override Guid MapToAttributeGroup(HighlightAdornerStyles style)
        {
            Guid key = Guid.Empty;
            
            switch (style)
            {
                case HighlightAdornerStyles.Fill:
                    key = GetGroupId();
                    break;
                default:
                    return base.MapToAttributeGroup(style);
            }
            Guid result = key;
            if (Guid.Empty != key && null != AdornedObject)
            {

                Autodesk.Catalyst.Components.Display.Scene.Node node = AdornedObject.First as Autodesk.Catalyst.Components.Display.Scene.Node;
                if (node != null)
                {
                    Autodesk.Catalyst.Components.Display.Scene.Scene scene = node.Scene;
                    if (scene != null)
                    {
                        result = scene.GetAttributeGroupKey(key, ObjectIdClass);
                    }
                }

            }
            return result;

        }
    }
    /// <summary>
    /// Each subclass below differs only in its two static ids and its line color; this one draws
    /// Navy lines.
    /// </summary>
    public class TwinSymmetryLineAdorner : ColoredLineAdorner
    {
        static Guid _kHighlightGroupId = new Guid("3884F24C-715A-431C-8415-CCDFB45FC149");
        static Guid OBJECTIDCLASS = new Guid("0654CD6A-788E-451E-825B-6C7E3DF3E1A7");


        public TwinSymmetryLineAdorner(PathedObject adornedObject, HighlightAdornerStyles style)
            : base(adornedObject, style)
        {

        }
        protected override Guid GetGroupId()
        {
            return _kHighlightGroupId;
        }
        protected override Guid ObjectIdClass
        {
            get
            {
                return OBJECTIDCLASS;
            }
        }
        protected override Color GetColor()
        {
            return Color.Navy;   
        }
    }
    public class SelfSymmetryLineAdorner : ColoredLineAdorner
    {
        static Guid _kHighlightGroupId = new Guid("572ED924-A997-44F5-AB19-D68F86C403B9");
        static Guid OBJECTIDCLASS = new Guid("BA4B0CD5-8B41-41ED-AEEF-5F9DC915BE33");
        
        public SelfSymmetryLineAdorner(PathedObject adornedObject, HighlightAdornerStyles style)
            : base(adornedObject, style)
        {

        }

        protected override Guid ObjectIdClass
        {
            get
            {
                return OBJECTIDCLASS;
            }
        }

        protected override Guid GetGroupId()
        {
            return _kHighlightGroupId;
        }

        protected override Color GetColor()
        {
            // The three-argument FromArgb gives a fully opaque color (alpha 255).
            return Color.FromArgb(0, 128, 255);
        }
    }
    
    public class OnPlaneLineAdorner : ColoredLineAdorner
    {
        static Guid _kHighlightGroupId = new Guid("5489BB08-340E-45A8-A648-03A8995B16D9");
        static Guid OBJECTIDCLASS = new Guid("BA0E3CF9-C3A6-4FB1-B5A2-87AD94C2FFCD");
        
        public OnPlaneLineAdorner(PathedObject adornedObject, HighlightAdornerStyles style)
            : base(adornedObject, style)
        {

        }
        protected override Guid ObjectIdClass
        {
            get
            {
                return OBJECTIDCLASS;
            }
        }
        protected override Guid GetGroupId()
        {
            return _kHighlightGroupId;
        }
        protected override Color GetColor()
        {
            return Color.Teal;
        }
    }
    public class NoSymmetryLineAdorner : ColoredLineAdorner
    {
        static Guid _kHighlightGroupId = new Guid("F705F01B-C6A3-43EC-9C7A-0B763CEEED78");
        static Guid OBJECTIDCLASS = new Guid("B6E1C940-67E6-4F8E-A1ED-CFA50B2AEC1B");
        
        public NoSymmetryLineAdorner(PathedObject adornedObject, HighlightAdornerStyles style)
            : base(adornedObject, style)
        {

        }

        protected override Guid ObjectIdClass
        {
            get
            {
                return OBJECTIDCLASS;
            }
        }

        protected override Guid GetGroupId()
        {
            return _kHighlightGroupId;
        }

        protected override Color GetColor()
        {
            return Color.Magenta;
        }
    }

}
