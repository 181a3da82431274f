using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Components.Annotations.Contexts
{
    /// <summary>
    /// Context describing a menu request on an annotation.
    /// </summary>
    public class ContextMenuAnnotationSource : ContextMenuSource
    {
        #region Members
        /// <summary>
        /// The value is set once in the constructor and never replaced. A null annotation is stored
        /// as given.
        /// </summary>
        private PathedObject mAnnotation;
        #endregion

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="annotation">Annotation on which the request exists.</param>
        public ContextMenuAnnotationSource(PathedObject annotation)
        {
            mAnnotation = annotation;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Annotation that the request relates to.
        /// </summary>
        public PathedObject Annotation
        {
            get { return mAnnotation; }
        }

        #endregion
    }
}
