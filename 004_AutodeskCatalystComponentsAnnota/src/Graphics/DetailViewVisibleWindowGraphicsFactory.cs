/*
 * Draws the visible window of a detail view from its profile. The profile is discretized into 2D
 * points, outline index lists and triangle indices. One position buffer feeds a two-sided filled
 * triangle instance and a group of black, weight 2, solid, paper-space polylines, one per outline.
 * The whole group is then placed at the window's Position. Create builds into a new group, Update
 * resets the existing group and rebuilds it, and detach, delete and dirty do nothing here. The
 * fill and the outlines both carry occlusion attributes keyed by the window's MaskOcclusionGUID.
 */
using System.Linq;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Graphics;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
  public class DetailViewVisibleWindowGraphicsFactory : BaseGraphicsFactory
  {
    protected DetailViewVisibleWindowGraphicsFactory()
    {
    }

    private static DetailViewVisibleWindowGraphicsFactory mInstance = null;
    public static DetailViewVisibleWindowGraphicsFactory Instance
    {
      get
      {
        if (mInstance == null)
        {
          mInstance = new DetailViewVisibleWindowGraphicsFactory();
        }

        return mInstance;
      }
    }

    protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
    {
      DetailViewVisibleWindow maskWindow = request.DisplayNode.Object as DetailViewVisibleWindow;
      if (maskWindow == null)
      {
        return;
      }

      Group maskWindowGroup = new Group(GlobalStorageProvider.Instance);

      this.CreateVisibleWindowGroup(maskWindowGroup, maskWindow);

      request.Result = maskWindowGroup;
    }

    protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
    {
      this.ProcessAttach(request);
    }

    protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
    {
      NodePath path;
      Group maskGroup = this.GetNodeAndPathFromRequest(request, out path) as Group;
      DetailViewVisibleWindow maskWindow = request.DisplayNode.Object as DetailViewVisibleWindow;
      if (maskGroup == null || maskWindow == null)
      {
        return;
      }

      /// Reset the Node for an update
      this.ResetNode(maskGroup);
      // The same builder as creation runs on the reset group, so create and update produce the
      // same structure.
      this.CreateVisibleWindowGroup(maskGroup, maskWindow);      
    }

    protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
    {
    }

    protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
    {
    }

    protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
    {
		}

		/// <summary>
    /// Create the Detail mask Geometry that is used to close out the mask
    /// </summary>
    private Group CreateVisibleWindowGroup(Group maskWindowGroup, DetailViewVisibleWindow maskWindow)
    {
      Group lineGroup = new Group(GlobalStorageProvider.Instance);
      
      List<Point2d> ptList;
      List<List<int>> indices;

      List<int> triIndices;
      // The outputs are the points, one index list per outline, and a flat list of triangle
      // indices, all indexing into ptList.
      maskWindow.Profile.GetDiscretization(out ptList, out indices, out triIndices);

      // The points are flattened to x,y,z triples with z = 0; for example, 4 points give 12
      // floats.
      float[] ptValues = new float[ptList.Count * 3];
      for (int i = 0; i < ptList.Count; i++)
      {
        ptValues[3 * i] = (float)ptList[i].x;
        ptValues[3 * i + 1] = (float)ptList[i].y;
        ptValues[3 * i + 2] = 0;
      }

      // Every Lines object shares the same ptValues array and differs only in its index list.
      for (int i = 0; i < indices.Count; i++)
      {
        Lines lineGeometry = new Lines(lineGroup._StorageProvider, LineFormat.Pos);
        int[] indexList = indices[i].ToArray();

        lineGeometry.Positions = ptValues;
        lineGeometry.Indices = indexList;
        // A polyline with n indices has n-1 segments, so 5 indices that close a square give 4.
        lineGeometry.PrimitiveCount = indexList.Count() - 1;

        Instance lineInstance = new Instance(lineGeometry);

        lineInstance.UserData = maskWindow;
        lineGroup.AddNode(lineInstance);
      }

      Triangles maskTriangles = new Triangles(lineGroup._StorageProvider, TriangleFormat.Pos);
      maskTriangles.Positions = ptValues;
      maskTriangles.Indices = triIndices.ToArray();
      // Integer division gives the triangle count; for example, 6 indices make 2 triangles.
      maskTriangles.PrimitiveCount = triIndices.Count / 3;
      maskTriangles.TwoSided = true;

      Instance triInstance = new Instance(maskTriangles);
      triInstance.UserData = maskWindow;

      maskWindowGroup.AddNode(triInstance);

      maskWindowGroup.AddNode(lineGroup);

      LineAppearance lines = new LineAppearance(GlobalStorageProvider.Instance);
      lines.Color = System.Drawing.Color.Black;
      lines.Weight = 2;
      lines.Style = LineAppearance.LineStyle.SOLID;
      lines.Space = LineAppearance.WeightSpace.Paper;
      LineAppearanceAttribute linesApp = new LineAppearanceAttribute(lines);

      lineGroup.Attributes.Add(linesApp);

      // Both occlusion attributes share the window's MaskOcclusionGUID, which is also used on the
      // mask background.
      OcclusionGroupAttribute occLineAttrib = new OcclusionGroupAttribute(2, maskWindow.MaskOcclusionGUID);
      OcclusionGroupAttribute occTriAttrib = new OcclusionGroupAttribute(0, maskWindow.MaskOcclusionGUID);
      triInstance.Attributes.Add(occLineAttrib);
      triInstance.Attributes.Add(new SelectabilityAttribute(Selectability.SELECT_DISALLOW));

      lineGroup.Attributes.Add(occTriAttrib);

      // Profile points are local coordinates, and this transform moves the whole group to the
      // window's Position.
      maskWindowGroup.Attributes.SetTransform(new Matrix3d(maskWindow.Position));
      maskWindowGroup.Attributes.Add(new DisabledAttribute(169));

     maskWindowGroup.Attributes.SetViewPlacement();

      return maskWindowGroup;
    }
  }
}
