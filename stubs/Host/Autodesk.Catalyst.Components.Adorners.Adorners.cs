// Stand-in for the platform's adorners (Autodesk.Catalyst.Components.Adorners.Adorners): a highlight adorner
// of an object in a style, and the base of adorners that draw their object through a shader, with the
// attribute group they fill. The group is built by the host when it draws; not the real API.
using System;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Adorners.Adorners
{
    public enum HighlightAdornerStyles
    {
        Default,
        Preselection,
        Selection,
        PartSelectHighlight,
        EditedEdge,
        eSilhouette,
        Fill,
        Highlight,
        PreSelectHighlight,
        SelectHighlight,
    }

    public partial class HighlightAdorner : Adorner
    {
        public HighlightAdorner(PathedObject adornedObject, HighlightAdornerStyles style)
        {
            AdornedObject = adornedObject;
            Style = style;
        }

        public HighlightAdornerStyles Style { get; private set; }
    }

    public abstract partial class ShaderAdorner : Adorner
    {
        private AttributeGroup mAttributeGroup;

        protected ShaderAdorner(PathedObject adornedObject, Guid shaderIdentifier)
        {
            AdornedObject = adornedObject;
            ShaderIdentifier = shaderIdentifier;
        }

        public Guid ShaderIdentifier { get; private set; }

        protected abstract Guid AttributeGroupId { get; }

        /// <summary>Fills the group the adorned object is drawn under.</summary>
        protected virtual void InitializeAttributeGroup(AttributeGroup group)
        {
            mAttributeGroup = group;
        }

        protected virtual void AddAttribute(Attribute attribute)
        {
            if (mAttributeGroup != null)
                mAttributeGroup.Attributes.Add(attribute);
        }
    }
}
