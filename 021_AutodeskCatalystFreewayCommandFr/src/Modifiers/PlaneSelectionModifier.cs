using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
	/// <summary>
	/// Event data for events raised from the <see cref="SelectablePlane"/>.
	/// </summary>
	public class PlaneSelectionModifierEventArgs : ModifierEventArgs
	{
		//-------------------------------------------------------------------
		// members
		//-------------------------------------------------------------------

		/// <summary>
		/// The index of the plane raising the event.
		/// </summary>
		int mIndex = -1;

        /// <summary>
        /// The origin of the object which the selectable planes are based upon.
        /// </summary>
        Point3d mOrigin;

        /// <summary>
        /// The normal of the object which the selectable planes are based upon.
        /// </summary>
        Vector3d mNormal;

		/// <summary>
		/// Index of the <see cref="SelectablePlane"/>.
		/// </summary>
		public int Index
		{
			get { return mIndex; }
		}

        /// <summary>
        /// Gets or sets the origin of the object which the selectable planes are based upon.
        /// </summary>
        public Point3d Origin
        {
            get { return mOrigin; }
            set { mOrigin = value; }
        }

        /// <summary>
        /// Gets or sets the normal of the object which the selectable planes are based upon.
        /// </summary>
        public Vector3d Normal
        {
            get { return mNormal; }
            set { mNormal = value; }
        }

        /// <summary>
		/// Constructor for PlaneSelectionModifierEventArgs.
		/// </summary>
		public PlaneSelectionModifierEventArgs(Point3d origin, Vector3d normal)
		{
            mOrigin = origin;
            mNormal = normal;
		}

        /// <summary>
        /// Constructor for the event of the plane with the given index.
        /// </summary>
        public PlaneSelectionModifierEventArgs(int index, Point3d origin, Vector3d normal)
            : this(origin, normal)
        {
            mIndex = index;
        }
	}

    /// <summary>
    /// Shows one SelectablePlane for each entry of the DataForPlaneSelectionModifier passed to
    /// SetModiferData. A plane's Index is its position in those lists.
    /// </summary>
    public class PlaneSelectionModifier : FreewayModifier, IDisplaysTemporaryModifierGraphics
	{
		//-------------------------------------------------------------------
		// Constructors
		//-------------------------------------------------------------------

		public PlaneSelectionModifier(FreewayDocument doc, DataForModifier dataForModifier ) :
            base(doc)
		{
		}

    	/// <summary>
		/// Creates a selectable plane with the given origin, normal and corner points.
		/// </summary>
		internal void AddSelectablePlane(int index, Point3d origin, Vector3d normal, Point3d[] pts)
		{
            SelectablePlane plane = new SelectablePlane(this, index, origin, normal, pts);
            // If the modifier is not enabled yet, the plane is only registered here and no
            // graphics are built for it.
            this.AddModifierComponent(plane);

            if( this.Enabled == true )
			{
                plane.OnModifierEnabled();
				this.UpdateGraphics();
			}
		}

		/// <summary>
		/// Gets the number of <see cref="SelectablePlane"/>s added to the modifier.
		/// </summary>
		internal int NumPointManipulators
		{
			get { return mModifierComponents.Count; }
		}

        /// <summary>
        /// Sets the xform matrix for the Plane selection modifier.
        /// </summary>
        internal Matrix3d XformMatrix
        {
            get { return mXformMatrix; }
            set { mXformMatrix = value; }
        }

        /// <summary>
        /// Returns the first plane whose Index matches, or null if none does. Every component must
        /// be a SelectablePlane, because the foreach cast throws InvalidCastException for any other
        /// type.
        /// </summary>
        internal SelectablePlane GetManipulatorFromTag(int id)
        {
            foreach (SelectablePlane mod in mModifierComponents)
            {
                if (mod.Index == id)
                    return mod;
            }

            return null;
        }

        /// <summary>
        /// Exactly the planes with a matching Index end up selected. An id that matches nothing
        /// clears the selection on every plane.
        /// </summary>
        internal void UpdateSelectedItem(int id)
        {
            foreach (SelectablePlane mod in mModifierComponents)
            {
                if (mod.Index == id)
                    mod.Selected = true;
                else
                    mod.Selected = false;
            }
        }
        /// <summary>
        /// Showing appends a full new set of planes from the stored data and does not remove the
        /// ones already there. Hiding removes all of them.
        /// </summary>
        internal void SetVisible(bool visible)
        {
            if (visible == true)
            {
                BuildPlanes();

                this.UpdateGraphics();
            }
            else
            {
                RemoveAllHandles();
            }
        }

        internal void RemoveAllHandles()
        {
            // Each plane's node is taken out of the graphics cache while the plane is still in the
            // list. Components that are not SelectablePlane are dropped from the list without
            // being cleared.
            foreach (FreewayModifierComponent modComp in mModifierComponents)
            {
                SelectablePlane plane = modComp as SelectablePlane;
                if (plane != null)
                    plane.Clear(GraphicsCache as Group);
            }

            mModifierComponents.Clear();

            UpdateGraphics();
        }

        internal void RemoveHandle(int id)
        {
            foreach (SelectablePlane modComp in mModifierComponents)
            {
                if (modComp.Index == id)
                {
                    modComp.Clear(GraphicsCache as Group);
                    // The break right after Remove is required. Continuing the foreach over a list
                    // changed during enumeration throws InvalidOperationException.
                    mModifierComponents.Remove(modComp);
                    UpdateGraphics();
                    break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the weight of the line used to render the toggle plane handles.
        /// </summary>
        public float LineWeight
        {
            get { return mLineWeight; }
            set { mLineWeight = value; }
        }
        /// <summary>
        /// Gets or sets the weight of the line used to render the toggle plane handles
        /// when a handle is hot tracked.
        /// </summary>
        public float HighlightLineWeight
        {
            get { return mHighlightLineWeight; }
            set { mHighlightLineWeight = value; }
        }
        /// <summary>
        /// Gets or sets the color of the line used to render the toggle plane handles.
        /// </summary>
        public Color LineColor
        {
            get { return mLineColor; }
            set { mLineColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the line used to render the toggle plane handles 
        /// when a handle is hot tracked.
        /// </summary>
        public Color HighlightLineColor
        {
            get { return mHighlightLineColor; }
            set { mHighlightLineColor = value; }
        }

        /// <summary>
        /// Gets or sets the color used to render the toggle plane handle.
        /// </summary>
        public Color PlaneColor
        {
            get { return mPlaneColor; }
            set { mPlaneColor = value; }
        }

        /// <summary>
        /// Gets or sets the color used to render the toggle plane handle when hot tracked.
        /// </summary>
        public Color HighlightPlaneColor
        {
            get { return mHighlightPlaneColor; }
            set { mHighlightPlaneColor = value; }
        }

        //-------------------------------------------------------------------
        // modifier events sink
        //-------------------------------------------------------------------

        internal override void ModifierComponentEventSink(object sender, ModifierComponentEventArgs modifierEventArgs)
		{
            SelectablePlane plane = sender as SelectablePlane;
            // A finished pick of a plane tells the listeners which plane it was.
            if (plane != null && modifierEventArgs.mArgContext == ModifierComponentEventArgs.ArgContext.End)
            {
                FireModifierEvent(new PlaneSelectionModifierEventArgs(plane.Index, plane.Origin, plane.Normal));
            }
		}


        /// <summary>
        /// Implements the interface for FreewayModifier; this is called by the 
        /// framework when the modifier is activated. 
        /// </summary>
        internal override void SetModiferData(DataForModifier dataForModifier)
        {
            // Data of any other type leaves mModifierData null, and BuildPlanes then adds nothing.
            // Each call appends planes to any already present.
            mModifierData = dataForModifier as DataForPlaneSelectionModifier;

            this.BuildPlanes();
        }

        private void BuildPlanes()
        {
            if (mModifierData == null)
                return;

            // The loop count comes from Origins only. A shorter Normals or Boundaries list throws
            // ArgumentOutOfRangeException part-way through, leaving the planes added so far in
            // place.
            for (int index = 0; index < mModifierData.Origins.Count; index++)
                {
                    this.AddSelectablePlane(index, mModifierData.Origins[index], mModifierData.Normals[index], mModifierData.Boundaries[index]);
                }
        }


        public void AddModifierTemporaryDisplay(Group topNode)
        {
            // there isnt one right now because this handle does not move
            if (mPreviewManipulator == null)
                return;

            NonModifierTemporaryDisplayNodes.Add(mPreviewManipulator);
        }

		#region Private Members

        // members
        DataForPlaneSelectionModifier mModifierData;

		/// <summary>
		/// Visibility state of the modifier's graphics.
		/// </summary>
		bool mIsHidden = false;

        /// <summary>
        /// Color used to render the glowing line around the handle.
        /// </summary>
        System.Drawing.Color mLineColor = Color.Gray;

        /// <summary>
        /// Weight of the line around the glowing line around the handle.
        /// </summary>
        float mLineWeight = 1.0f;

        /// <summary>
        /// Color used to render the highlighted glowing line around the handle.
        /// </summary>
        System.Drawing.Color mHighlightLineColor = Color.Black;

        /// <summary>
        /// Weight of the highlighted line around the glowing line around the handle.
        /// </summary>
        float mHighlightLineWeight = 3.0f;

        /// <summary>
        /// Color used to render the interior of the handle.
        /// </summary>
        System.Drawing.Color mPlaneColor = Color.Yellow;

        /// <summary>
        /// Color used to render the highlighted interior of the handle.
        /// </summary>
        System.Drawing.Color mHighlightPlaneColor = Color.GreenYellow;

        /// <summary>
        /// Highlight plane node
        /// </summary>
        Node mPreviewManipulator;

        /// <summary>
        /// Identity by default, so corner points are drawn as given until XformMatrix is set. The
        /// matrix is read each time a plane node is built.
        /// </summary>
        Matrix3d mXformMatrix = Matrix3d.Identity;
		#endregion Private Members

    }
}
