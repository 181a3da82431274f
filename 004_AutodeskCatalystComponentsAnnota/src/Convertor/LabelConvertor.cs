/*
 * Turns a label annotation into a single drawable container in window coordinates. Convert(Label)
 * reuses the inherited shape conversion for the outline, moves the container to the label's screen
 * position, and then adds either image or text details along with fill and line styling. The view
 * is read from the application's active model document, so a model sheet with a scene must be
 * active when this is called.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Convertor;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using static Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Profiles.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Convertor
{
    /// <summary>
    /// Label convertor
    /// </summary>
    class LabelConvertor : ShapeConvertor
    {
        /// <summary>
        /// Convert label
        /// </summary>
        /// <param name="label">Label</param>
        /// <returns>Information</returns>
        internal IList<EntityContainer> Convert(Label label)
        {
            List<EntityContainer> mEntities = new List<EntityContainer>();
            //Retrieve view
            Autodesk.Catalyst.Components.Interfaces.Display.IView view = ((ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View);

            //Compute entities
            EntityContainer mEntityContainer = this.Convert(label.Shape);
            // WorldToWindow maps the label's anchor into window pixels. The container's matrix is
            // a pure translation to that point, so the outline entities keep their own coordinates
            // relative to it.
            Point2d mPosition = view.WorldToWindow(label.Position);
            Matrix2d mMatrix = Matrix2d.Identity;
            mMatrix.setTranslation(mPosition);
            mEntityContainer.Matrix = mMatrix;

            //Setting if text or image
            if (label.Shape.ImageBlock != null)
            {
                // An image block takes precedence over a text block. A shape with neither gets
                // geometry and styling but no content.
                this.UpdateImageInformation(label.Shape.ImageBlock, mEntityContainer);
            }
            else if (label.Shape.TextBlock != null)
            {
                this.UpdateTextInformation(label.Shape.TextBlock, mEntityContainer);
            }
            
            //Setting fill
            mEntityContainer.FillColor = label.FillColor;

            //Setting line options
            mEntityContainer.LineWidth = (int)label.LineWeight;
            // The int cast above truncates, so a LineWeight of 1.5 gives a LineWidth of 1. A
            // borderless label gets Color.Empty instead of its own line color.
            if (label.NoBorder)
            {
                mEntityContainer.LineColor = System.Drawing.Color.Empty;
            }
            else
            {
                mEntityContainer.LineColor = label.LineColor;
            }
            // The returned list holds exactly one container.
            mEntities.Add(mEntityContainer);
            return mEntities;
        }
    }
}
