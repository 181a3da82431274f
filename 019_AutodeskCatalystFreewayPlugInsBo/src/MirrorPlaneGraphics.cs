/*
 * Builds, and later removes, a translucent display of a body's mirror plane. The constructor
 * stores the parent group, view, body id, plane origin and normal, and a transform. ShowGraphics
 * asks a utility for the plane's four boundary corners, transforms them, builds face and outline
 * geometry in a new group and attaches it under the parent. ClearGraphics detaches that group
 * again, so ShowGraphics must succeed first.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Components.Display.Scene;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    public class MirrorPlaneGraphics
    {
        private Group mTopNode;
        /// <summary>
        /// Set by the latest successful ShowGraphics call. A second call replaces it, so
        /// ClearGraphics can remove only the newest group.
        /// </summary>
        private Node mPlaneGraphics;
        TagIdType mBody;
        Point3d mCenter;
        Vector3d mNormal;
        Autodesk.Catalyst.Components.Display.Scene.View mView;
        Matrix3d mMat = Matrix3d.Identity;

        public MirrorPlaneGraphics(Group top, Autodesk.Catalyst.Components.Display.Scene.View view, TagIdType id, Point3d origin, Vector3d normal, Matrix3d mat)
        {
            this.mTopNode = top;
            this.mView = view;
            this.mBody = id;
            this.mCenter = origin;
            this.mNormal = normal;
            this.mMat = mat;

        }
        public void ClearGraphics()
        { 
            mTopNode.RemoveNode(mPlaneGraphics);
        }
        public void ShowGraphics()
        {
            Autodesk.Catalyst.Components.Core.Math.Point3d p, q, r, s;
            p = new Autodesk.Catalyst.Components.Core.Math.Point3d();
            q = new Autodesk.Catalyst.Components.Core.Math.Point3d();
            r = new Autodesk.Catalyst.Components.Core.Math.Point3d();
            s = new Autodesk.Catalyst.Components.Core.Math.Point3d();
            Autodesk.Catalyst.Components.Display.Scene.Group group = null;
            // When the utility reports no boundary, nothing is built and mPlaneGraphics keeps its
            // earlier value.
            if (Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel.FIAliasUtility.GetMirrorPlaneBoundary(mBody, mCenter, mNormal, ref p, ref q, ref r, ref s))
            {
                // Every corner goes through the stored matrix first, so both faces and the outline
                // are built from the same transformed points.
                p = this.mMat * p;
                q = this.mMat * q;
                r = this.mMat * r;
                s = this.mMat * s;
                group = new Autodesk.Catalyst.Components.Display.Scene.Group(mTopNode._StorageProvider);
                group.UserData = this;
                Vector3d vec = mView.Direction;
                // The same four corners and the view direction build two face geometries, one with
                // the last argument false and one with it true, and then a line geometry for the
                // sides.
                Autodesk.Catalyst.Components.Display.Geometry.Geometry face = SelectablePlane.CreateGeometry(group._StorageProvider, 0.0, p, q, r, s, vec, false);
                Autodesk.Catalyst.Components.Display.Scene.Instance ins = new Autodesk.Catalyst.Components.Display.Scene.Instance(face);
                group.AddNode(ins);

                face = SelectablePlane.CreateGeometry(group._StorageProvider, 0.0, p, q, r, s, vec, true);
                ins = new Autodesk.Catalyst.Components.Display.Scene.Instance(face);
                group.AddNode(ins);

                Autodesk.Catalyst.Components.Display.Geometry.Geometry sides = SelectablePlane.CreateLinesGeometry(group._StorageProvider, p, q, r, s);
                ins = new Autodesk.Catalyst.Components.Display.Scene.Instance(sides);
                group.AddNode(ins);
                System.Drawing.Color innerColor = System.Drawing.Color.Pink;

                // disable selection
                group.Attributes.SetSelectability(false, (byte)Autodesk.Catalyst.Components.Display.Scene.SelectionResult.Transient | (byte)Autodesk.Catalyst.Components.Display.Scene.SelectionResult.NotCometSelectable);

                // Yellow at 0.25 opacity makes the plane translucent. The line attribute below
                // gives the edges gray lines weighted in pixels, and both attributes use priority
                // 255.
                Autodesk.Catalyst.Components.Display.Common.StdMaterial mat = new Autodesk.Catalyst.Components.Display.Common.StdMaterial(group._StorageProvider);
                Autodesk.Catalyst.Components.Display.Attributes.AppearanceAttribute appearance = new Autodesk.Catalyst.Components.Display.Attributes.AppearanceAttribute(mat);
                mat.AmbientColor = System.Drawing.Color.Yellow;
                mat.DiffuseColor = System.Drawing.Color.Yellow;
                mat.Opacity = 0.25f;

                // always draw the face with an appearance
                appearance.Priority = 255;

                group.Attributes.Add(appearance);

                Autodesk.Catalyst.Components.Display.Attributes.LineAppearanceAttribute lineatt = new Autodesk.Catalyst.Components.Display.Attributes.LineAppearanceAttribute(
                    new Autodesk.Catalyst.Components.Display.Common.LineAppearance(group._StorageProvider)
                    {
                        Space = Autodesk.Catalyst.Components.Display.Common.LineAppearance.WeightSpace.Pixel,
                        Color = System.Drawing.Color.Gray
                    });
                lineatt.Priority = 255;
                group.Attributes.Add(lineatt);


                // Stored before attaching so that ClearGraphics can find and remove this group
                // later.
                mPlaneGraphics = group;

                mTopNode.AddNode(group);
            }
        }
    }
}
