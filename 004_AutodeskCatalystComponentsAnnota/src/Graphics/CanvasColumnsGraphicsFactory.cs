/*
 * Builds and maintains the display group for a CanvasColumns object through one shared factory
 * instance. Create makes a Group that carries the columns object as UserData and attaches one
 * child per column. On a display-mode update, it forwards a new update request to each column's
 * own graphics factory. Attach, detach and dirty requests go to the base-class processing, and
 * other update flags are ignored.
 */
using System;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Annotations.Objects;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Core.Utility;


namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    public class CanvasColumnsGraphicsFactory : BaseGraphicsFactory
    {
        #region Fields
        //new for singleton design pattern
        private static CanvasColumnsGraphicsFactory mInstance;
        #endregion

        #region Properties
        /// <summary>
        /// The instance is created on first read and then reused. The protected constructor
        /// prevents code outside subclasses from creating further instances.
        /// </summary>
        public static CanvasColumnsGraphicsFactory Instance
        {
            get
            {
                if(mInstance == null)
                    mInstance = new CanvasColumnsGraphicsFactory();
                return mInstance;
            }
        }
        #endregion

        #region Methods
        protected CanvasColumnsGraphicsFactory()
        {
        }

        protected override void OnAttach(Interfaces.Display.DisplayNodeGraphicsFactoryAttachRequest request)
        {
            base.ProcessAttach(request);
        }

        protected override void OnCreate(Interfaces.Display.DisplayNodeGraphicsFactoryCreateRequest request)
        {
            //Check the type object
            CanvasColumns canvasColumns = request.DisplayNode.Object as CanvasColumns;
            // Nodes whose object is not a CanvasColumns leave request.Result unset.
            if(canvasColumns == null)
                return;
            
            //Create group node where we will be attached the node associated to the column type object
            Group columnGroups = new Group(canvasColumns._StorageProvider);
            // Columns are attached under the group in the order of the Children collection.
            foreach (CanvasColumn column in canvasColumns.Children)
            {
                AttachChild(columnGroups, column);
            }
            columnGroups.UserData = canvasColumns;

            request.Result = columnGroups;
        }

        protected override void OnUpdate(Interfaces.Display.DisplayNodeGraphicsFactoryUpdateRequest request)
        {

            NodePath path;

            Group columnGroups = GetNodeAndPathFromRequest(request, out path) as Group;

            //Check the type object
            CanvasColumns canvasColumns = request.DisplayNode.Object as CanvasColumns;

            // The update does nothing unless both the scene group and the columns object are
            // found.
            if (columnGroups == null || canvasColumns == null)
                return;

            switch (request.Flags)
            {
                case UpdateFlags.DISPLAY_MODE_UPDATE:
                    foreach (CanvasColumn column in canvasColumns.Children)
                    {
                        // Each column is wrapped as its own node path, so the column's graphics
                        // factory, not this one, refreshes the column's graphics.
                        TypedPathedObject<IDisplayNode, IDisplayNode> nodePath = new TypedPathedObject<IDisplayNode, IDisplayNode>(column);
                        DisplayNodeGraphicsFactoryUpdateRequest update = new DisplayNodeGraphicsFactoryUpdateRequest(nodePath, UpdateFlags.DISPLAY_MODE_UPDATE);
                        nodePath.Object.GraphicsFactory.Update(update);
                    }
                    break;
                default:
                    break;
            }
        }

        protected override void OnDelete(Interfaces.Display.DisplayNodeGraphicsFactoryDeleteRequest request)
        {

        }

        protected override void OnDetach(Interfaces.Display.DisplayNodeGraphicsFactoryDetachRequest request)
        {
            this.ProcessDetach(request);
        }

        protected override void OnDirty(Interfaces.Display.DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            base.ProcessDirty(request);
        }
        #endregion
    }
}
