/*
 * Draws a detail-view mask as a group holding a translucent white rectangle that covers the
 * document's client window, with the mask's DetailViewVisibleWindow attached as a child. Create
 * builds a new group through CreateMaskGroup. Update either only toggles visibility, or resets the
 * group and rebuilds it, first pushing a full update to the visible window's factory before
 * reattaching it. The rectangle's occlusion attribute uses the visible window's MaskOcclusionGUID,
 * the same key that window's own factory puts on its fill and outlines. Delete removes every child
 * of the group; attach, detach and dirty go to the base class.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.Objects;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
	public class DetailViewMaskGraphicsFactory : BaseGraphicsFactory
	{
		protected DetailViewMaskGraphicsFactory()
    {
		}

		private static DetailViewMaskGraphicsFactory mInstance = null;
		public static DetailViewMaskGraphicsFactory Instance
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = new DetailViewMaskGraphicsFactory();
				}

				return mInstance;
			}
		}

		protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
    {
			this.ProcessAttach(request);
		}

		protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
    {      
			DetailViewMask mask = request.DisplayNode.Object as DetailViewMask;
			if (mask == null)
			{
				return;
			}

			// The mask group is stored with the global storage provider, not a per-object one.
			Group maskGroup = new Group(GlobalStorageProvider.Instance);

			CreateMaskGroup(maskGroup, mask);

			request.Result = maskGroup;
		}

		protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
    {
			NodePath path;
			Group maskGroup = GetNodeAndPathFromRequest(request, out path) as Group;
			DetailViewMask mask = request.DisplayNode.Object as DetailViewMask;
			if (maskGroup == null || mask == null)
			{
				return;
			}

			// A visibility-only update returns here without rebuilding any geometry.
			if (request.Flags == UpdateFlags.Visibility)
			{
				maskGroup.Attributes.SetVisibility(mask.Visible);
				return;
			}

			// After the reset, the steps of CreateMaskGroup run again, so the background is
			// rebuilt from the current window rectangle.
			this.ResetNode(maskGroup);
			maskGroup.UserData = mask;

			maskGroup.Attributes.SetDepthLayer(136);
			maskGroup.Attributes.SetLongevity(LongevityAttribute.Durations.REGENERATED);

			this.CreateMaskBackground(maskGroup, mask);

			// Before it is reattached, the visible window's factory gets an update with
			// UpdateFlags.All, which rebuilds its geometry.
			TypedPathedObject<IDisplayNode, IDisplayNode> maskBoxPathed = new TypedPathedObject<IDisplayNode, IDisplayNode>(mask.DetailViewVisibleWindow);
			DisplayNodeGraphicsFactoryUpdateRequest maskBoxUpdate = new DisplayNodeGraphicsFactoryUpdateRequest(maskBoxPathed, UpdateFlags.All);
			maskBoxPathed.Object.GraphicsFactory.Update(maskBoxUpdate);

			this.AttachChild(maskGroup, mask.DetailViewVisibleWindow);
		}

		protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
    {
			NodePath path;
			Group maskGroup = this.GetNodeAndPathFromRequest(request, out path) as Group;
			DetailViewMask mask = request.DisplayNode.Object as DetailViewMask;
			if (maskGroup == null || mask == null)
			{
				return;
			}
					
			// The children are copied into a separate list first, so the group is not changed
			// while its own child list is being enumerated.
			List<Node> children = new List<Node>();
			foreach(Node child in maskGroup.GetChildrenList())
			{
				children.Add(child);
			}

			foreach(Node child in children)
			{
				maskGroup.RemoveNode(child, true);
			}

		}

		protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
    {
			this.ProcessDetach(request);
    }

		protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
    {
			this.ProcessDirty(request);
    }
    /// <summary>
    /// Creates the Detail View Mask Window
    /// </summary>
    /// <param name="maskGroup">The parent group for the collection of Detail View Mask parts</param>
    /// <param name="detailViewMask">The Detail View Mask Object</param>
    private void CreateMaskGroup(Group maskGroup, DetailViewMask detailViewMask)
    {
              
      // UserData links the group back to the mask object, and the depth layer and longevity are
      // set before any children are added.
      maskGroup.UserData = detailViewMask;
      maskGroup.Attributes.SetDepthLayer(136);
      maskGroup.Attributes.SetLongevity(LongevityAttribute.Durations.REGENERATED);
      this.CreateMaskBackground(maskGroup, detailViewMask);
      // The background instance is added before the visible window child, so it comes first in the
      // group.
      AttachChild(maskGroup, detailViewMask.DetailViewVisibleWindow);

    }
    /// <summary>
    /// Creates an equal Sized Sheet that represents the background of the Mask Node
    /// </summary>
    /// <param name="maskGroup">Collection of Scene Nodes that make up the Mask Window</param>
    /// <param name="detailViewMask">The Detail View Mask Object</param>
    private Instance CreateMaskBackground(Group maskGroup, DetailViewMask detailViewMask)
    {
      // The size is read from the MDI child's client window rectangle on every build, so a rebuild
      // picks up the current window size.
      int sheetWidth = detailViewMask.Document.MDIChild.ClientWindowRectangle.Width;
      int sheetHeight = detailViewMask.Document.MDIChild.ClientWindowRectangle.Height;

      Point2d origin = new Point2d(detailViewMask.Document.MDIChild.ClientWindowRectangle.X,
                                  detailViewMask.Document.MDIChild.ClientWindowRectangle.Y);

      // Corners go in the order origin, right, far, top. For example, X=10, Y=20, W=800 and H=600
      // give (10,20), (810,20), (810,620) and (10,620), each with z set to 0 in the positions
      // array.
      Point2d point2 = origin +
        new Vector2d(sheetWidth, 0);

      Point2d point3 = origin +
        new Vector2d(sheetWidth, sheetHeight);

      Point2d point4 = origin +
        new Vector2d(0, sheetHeight);


      /// <summary>
      /// Creates the Collections of Points that represent the 4 corners of the Rectangle
      /// </summary>
      float[] maskWindowPositions = new float[]
            {
                (float)origin.x,
                (float)origin.y,
                0.0f,

                (float)point2.x,
                (float)point2.y,
                0.0f,
                (float)point3.x,
                (float)point3.y,
                0.0f,
                (float)point4.x,
                (float)point4.y,
                0.0f,
            };

      /// <summary>
      /// Creation of the Indices list for the Rectangle Mask
      /// </summary>
      int[] maskWindowIndices = new int[] { 
        0, 3, 2, 1
      };

      /// <summary>
      /// Create a Triangle Mesh for the Rectangle Mask based on the Above indices list and positions
      /// </summary>
      Triangles maskWindowTriangle = new Triangles(GlobalStorageProvider.Instance, TriangleFormat.PosVec, 2, maskWindowPositions, maskWindowIndices);

      /// <summary>
      /// Create an instance of the Mesh for the Mask Window
      /// </summary>
      Instance maskWindowInstance = new Instance(maskWindowTriangle, detailViewMask);
      // The instance added here uses the PosVec triangle mesh built above from the four corners,
      // with index order 0, 3, 2, 1 and primitive count 2.
      maskGroup.AddNode(maskWindowInstance);

      /// <summary>
      /// Add fill to the Rectangle
      /// </summary>
      OcclusionGroupAttribute maskOcclusion = new OcclusionGroupAttribute(4, detailViewMask.DetailViewVisibleWindow.MaskOcclusionGUID);

      // A white diffuse material combined with 0.3 opacity makes the background a faint white wash
      // over the window.
      StdMaterial material = new StdMaterial(GlobalStorageProvider.Instance);
      material.DiffuseColor = System.Drawing.Color.White;
      AppearanceAttribute nhdAppearance = new AppearanceAttribute(material);

      OpacityAttribute opacityAttribute = new OpacityAttribute(0.3f);

      // This occlusion attribute uses the same MaskOcclusionGUID that the visible window puts on
      // its own nodes.
      maskWindowInstance.Attributes.Add(maskOcclusion);
      maskWindowInstance.Attributes.Add(nhdAppearance);
      maskWindowInstance.Attributes.Add(opacityAttribute);

      // Selection is disallowed at priority 100, so clicks do not pick the mask background.
      SelectabilityAttribute selectAttrib = new SelectabilityAttribute(Selectability.SELECT_DISALLOW);
      selectAttrib.Priority = 100;
      maskWindowInstance.Attributes.Add(selectAttrib);
      // The identity transform leaves the corner positions unchanged, in the client-window
      // coordinates they were taken from.
      maskWindowInstance.Attributes.Add(new TransformAttribute(Matrix3d.Identity));
      maskWindowInstance.Attributes.SetViewPlacement();
      return maskWindowInstance;
    }
	}
}
