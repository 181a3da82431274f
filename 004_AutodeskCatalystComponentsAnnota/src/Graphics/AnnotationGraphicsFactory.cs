using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Presentation;
using Autodesk.Catalyst.Components.Model.Graphics;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    /// <summary>
    /// Base of the annotation graphics factories; its update keeps the annotation's group as visible
    /// as the annotation.
    /// </summary>
    internal class AnnotationGraphicsFactory : BaseGraphicsFactory
    {
        #region Instance Singleton

        private static AnnotationGraphicsFactory mInstance;

        public static AnnotationGraphicsFactory Instance
        {
            get
            {
                if (mInstance == null) { mInstance = new AnnotationGraphicsFactory(); }
                return mInstance;
            }
        }
        protected AnnotationGraphicsFactory() { }

        #endregion

        /// <summary>
        /// On a visibility update the group takes the annotation's visibility in all views.
        /// </summary>
        /// <param name="request">An update request.</param>
        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath nodePath;
            var groupNode = GetNodeAndPathFromRequest(request, out nodePath) as Group;
            var annotation = request.DisplayNode.Object as Annotation;
            if ((groupNode == null) || (annotation == null)) return;

            if ((request.Flags & UpdateFlags.Visibility) == UpdateFlags.Visibility)
            {
                groupNode.Attributes.SetVisibility(annotation.Visibility, VisibilityLayers.ALLVIEWS);
            }
        }
    }
}
