/*
 * Shows a shape preview as a display node under the annotations node of a 3D model sheet. When the
 * constructor receives a non-empty guid, it builds the profile through the application's shape
 * service. AddVisualization attaches the node and subscribes to the model window's draw-image
 * event, and RemoveVisualization undoes both steps in reverse order. UpdateVisualization sends an
 * update request to the shared preview graphics factory. While an image of the sheet's document is
 * being drawn, the preview hides itself and shows again afterwards.
 */
using System;
using System.Drawing;

using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Presentation;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Events;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public class ShapePreview : IDisplayNode
    {
        /// <summary>
        /// CreateProfile builds this whenever ShapeGuid changes to a new value; it stays null if
        /// the guid never moves away from Guid.Empty.
        /// </summary>
        private Profile mProfile;
        private IStorageObject mGraphicsCache = null;
        private Point2d mPosition = Point2d.kOrigin;
        private Guid mShapeGuid = Guid.Empty;

        #region Constructor

        public ShapePreview(ModelSheet3D modelSheet3D, Size circumscribeBoundingBox, Guid shapeGuid, Point2d position)
        {
            CircumscribeBoundingBox = circumscribeBoundingBox;
            mPosition = position;
            Visible = true;
            ModelSheet3D = modelSheet3D;
            // Must come after ModelSheet3D and CircumscribeBoundingBox are set, because the setter
            // calls CreateProfile, which reads the box and reaches the shape service through
            // ModelSheet3D. Passing Guid.Empty matches the field's initial value, so no profile is
            // created.
            ShapeGuid = shapeGuid;
        }

        #endregion

        #region Methods

        public void AddVisualization()
        {
            // The parent is the model's annotation collection, and the attach request goes to that
            // parent's factory. The event subscription is made only after the attach.
            TypedPathedObject<IDisplayNode, IDisplayNode> parent = new TypedPathedObject<IDisplayNode, IDisplayNode>(ModelSheet3D.Model.ComponentDefinition.Annotations);
            TypedPathedObject<IDisplayNode, IDisplayNode> child = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            DisplayNodeGraphicsFactoryAttachRequest request = new DisplayNodeGraphicsFactoryAttachRequest(parent, child);
            parent.Object.GraphicsFactory.Attach(request);
            Advise();
        }

        public void RemoveVisualization()
        {
            // Unsubscribes before detaching, the reverse of AddVisualization, so no draw-image
            // callback sends an update after the node is detached.
            UnAdvise();
            TypedPathedObject<IDisplayNode, IDisplayNode> parent = new TypedPathedObject<IDisplayNode, IDisplayNode>(ModelSheet3D.Model.ComponentDefinition.Annotations);
            TypedPathedObject<IDisplayNode, IDisplayNode> child = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            DisplayNodeGraphicsFactoryDetachRequest request = new DisplayNodeGraphicsFactoryDetachRequest(parent, child);
            parent.Object.GraphicsFactory.Detach(request);
        }

        public void UpdateVisualization(UpdateFlags flag)
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(path, flag);
            path.Object.GraphicsFactory.Update(request);
        }

        #endregion

        private void Advise()
        {
            ModelWindowEvents modelWindowEvents = Application.EventManager["Catalyst-Events-ModelWindow"] as ModelWindowEvents;
            // Each call adds one more handler, so repeated AddVisualization calls without matching
            // RemoveVisualization calls make the handler run once per subscription.
            modelWindowEvents.OnDrawImage += this.modelWindowEvents_OnDrawImage;
        }

        private void UnAdvise()
        {
            ModelWindowEvents modelWindowEvents = Application.EventManager["Catalyst-Events-ModelWindow"] as ModelWindowEvents;
            modelWindowEvents.OnDrawImage -= this.modelWindowEvents_OnDrawImage;
        }

        private void modelWindowEvents_OnDrawImage(DrawImageEventContext context)
        {
            // Only draws of this sheet's own document are handled. Before timing hides the preview
            // and After timing shows it, keeping it hidden while the draw runs. Any other timing
            // leaves Visible as it is but still sends a Visibility update.
            if (context.Document == ModelSheet3D.ModelDocument)
            {
                if (context.Timing == EventContextTiming.Before)
                {
                    Visible = false;
                }
                else if (context.Timing == EventContextTiming.After)
                {
                    Visible = true;
                }
                UpdateVisualization(UpdateFlags.Visibility);
            }
        }

        #region Private Methods

        private void CreateProfile(Size circumscribeBoundingBox, Guid shapeGuid)
        {
            ShapeService shapeService = Application.ApplicationInstance.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;
            Size newCircumscribeBoundingBox;
            mProfile = shapeService.CreateShape(circumscribeBoundingBox, out newCircumscribeBoundingBox, shapeGuid, true, GlobalStorageProvider.Instance);
        }

        #endregion

        #region Properties

        public Profile Profile { get { return mProfile; } }

        /// <summary>
        /// Setting Position only stores the value; no update request is sent.
        /// </summary>
        public Point2d Position { get { return mPosition; } set { mPosition = value; } }

        public bool Visible { get; set; }

        public Guid ShapeGuid
        {
            get { return mShapeGuid; }
            set
            {
                if (mShapeGuid != value)
                {
                    mShapeGuid = value;
                    CreateProfile(CircumscribeBoundingBox, mShapeGuid);
                }
            }
        }

        public Size CircumscribeBoundingBox { get; set; }

        private ModelSheet3D ModelSheet3D { get; set; }

        /// <summary>
        /// Reached through ModelSheet3D, so the sheet must be set before any shape service or event
        /// lookup.
        /// </summary>
        private Application Application { get { return ModelSheet3D.Application; } }

        #endregion

        #region IDisplayNode Members

        /// <summary>
        /// Every preview returns the same shared factory.
        /// </summary>
        public virtual IDisplayNodeGraphicsFactory GraphicsFactory { get { return ShapePreviewGraphicsFactory.Instance; } }

        /// <summary>
        /// Read and written only through this property; this class never assigns it itself.
        /// </summary>
        public virtual IStorageObject GraphicsCache
        {
            get { return mGraphicsCache; }
            set { mGraphicsCache = value; }
        }
        #endregion
    }
}
