using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Annotations.Convertor
{
    /// <summary>
    /// The 2D entities of a converted shape, the matrix placing them, their fill and line, and the
    /// text or image the shape holds.
    /// </summary>
    class EntityContainer
    {
        private List<Entity2d> mEntities;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entities">Entities of the shape's paths</param>
        internal EntityContainer(List<Entity2d> entities)
        {
            mEntities = entities;
            Matrix = Matrix2d.Identity;
        }

        internal IList<Entity2d> Entities { get { return mEntities; } }

        internal Matrix2d Matrix { get; set; }

        internal Color FillColor { get; set; }

        internal int LineWidth { get; set; }

        internal Color LineColor { get; set; }

        internal TextInfomation TextInformation { get; set; }

        internal ImageInformation ImageInformation { get; set; }
    }

    /// <summary>
    /// The lines of a text block, where the first starts and how far apart they are, and the font
    /// they are written in.
    /// </summary>
    class TextInfomation
    {
        private List<TextFrame> mTexts = new List<TextFrame>();

        internal Point2d Position { get; set; }

        internal int LineHeight { get; set; }

        internal float FontSize { get; set; }

        internal string Font { get; set; }

        internal Color TextColor { get; set; }

        internal bool Bold { get; set; }

        internal bool Italic { get; set; }

        internal bool Underline { get; set; }

        /// <summary>
        /// Add the next line
        /// </summary>
        /// <param name="textFrame">Line</param>
        internal void AddText(TextFrame textFrame)
        {
            mTexts.Add(textFrame);
        }
    }

    /// <summary>
    /// One line of text
    /// </summary>
    class TextFrame
    {
        internal string Text { get; set; }
    }

    /// <summary>
    /// The image of an image block, its size, where its top left corner goes, and the outline it is
    /// clipped to.
    /// </summary>
    class ImageInformation
    {
        private List<Entity2d> mPathGeometry = new List<Entity2d>();

        internal Bitmap Image { get; set; }

        internal Size Size { get; set; }

        internal Point2d Position { get; set; }

        internal IList<Entity2d> PathGeometry { get { return mPathGeometry; } }

        /// <summary>
        /// Add an entity of the outline
        /// </summary>
        /// <param name="entity">Entity</param>
        internal void AddPathGeometry(Entity2d entity)
        {
            mPathGeometry.Add(entity);
        }
    }
}
