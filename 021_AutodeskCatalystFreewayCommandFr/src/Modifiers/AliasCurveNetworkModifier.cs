using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// How a curve handle of the network is shown: held locked or unlocked, or selected.
    /// </summary>
    public enum AliasCurveHandleStatus
    {
        Locked,
        Unlocked,
        Selected
    }

    /// <summary>
    /// Data for the curve network: the body whose edges get handles, whether they are built when
    /// the modifier is, whether the handles can be picked, and the controller of the network.
    /// </summary>
    public class DataForAliasCurveNetworkModifier : DataForModifier
    {
        public bool mSelectable = true;
        public Body Body { get; set; }
        public bool BuildScaffoldOnCreateModifier { get; set; }
        public FICurveNetController CurveNetController { get; set; }
    }

    /// <summary>
    /// A curve handle of the network reported a change of its edge.
    /// </summary>
    public class AliasCurveNetworkModifierEventArgs : ModifierEventArgs
    {
        public AliasCurveNetworkModifierEventArgs(TagIdType edgeId)
        {
            EdgeId = edgeId;
        }

        public TagIdType EdgeId { get; private set; }
    }

    /// <summary>
    /// The curve handles of a freeform body's edges, one per chain of G2-continuous edges, with
    /// the display styles the handles take by their state.
    /// </summary>
    public class AliasCurveNetworkModifier : FreewayModifier
    {
        private List<AliasCurveHandle> mHandles = new List<AliasCurveHandle>();
        private bool mbSelectable;
        private FICurveNetController mCurveNetController;
        private Matrix3d mXformMatrix = Matrix3d.Identity;

        public AliasCurveNetworkModifier(FreewayDocument document, Body body, bool buildScaffold, bool selectable)
            : base(document)
        {
            mbSelectable = selectable;
            DefaultColor = Color.Black;
            LineWeight = 2.0f;
            HighlightColor = Color.Orange;
            HighlightWeight = 3.0f;
            LockedColor = Color.Red;
            UnlockedColor = Color.Green;
            HoldedWeight = 3.0f;
            SelectedColor = Color.Blue;
            SelectedWeight = 3.0f;
            if (buildScaffold && body != null)
                CreateCurveNetwork(document, body);
        }

        public Color DefaultColor { get; set; }
        public float LineWeight { get; set; }
        public Color HighlightColor { get; set; }
        public float HighlightWeight { get; set; }
        public Color LockedColor { get; set; }
        public Color UnlockedColor { get; set; }
        public float HoldedWeight { get; set; }
        public Color SelectedColor { get; set; }
        public float SelectedWeight { get; set; }
        public bool InPreSelectMode { get; set; }

        public Matrix3d XformMatrix
        {
            get { return mXformMatrix; }
            set { mXformMatrix = value; }
        }

        public FICurveNetController CurveNetController
        {
            get { return mCurveNetController; }
            set { mCurveNetController = value; }
        }

        public int NumPointManipulators
        {
            get { return mHandles.Count; }
        }

        public AliasCurveHandle GetManipulatorFromTag(TagIdType edgeId)
        {
            return mHandles.Find(handle => handle.Contains(edgeId));
        }

        /// <summary>
        /// A handle for the edges, unless one has them already.
        /// </summary>
        public void AddCurveHandle(List<TagIdType> edgeIds)
        {
            if (edgeIds.Count == 0 || mHandles.Exists(handle => handle.IsEqualTo(edgeIds)))
                return;
            AliasCurveHandle curveHandle = new AliasCurveHandle(this, edgeIds, mbSelectable);
            mHandles.Add(curveHandle);
            AddModifierComponent(curveHandle);
        }

        public void RemoveHandle(TagIdType edgeId)
        {
            AliasCurveHandle curveHandle = GetManipulatorFromTag(edgeId);
            if (curveHandle == null)
                return;
            mHandles.Remove(curveHandle);
            RemoveModifierComponent(curveHandle);
        }

        public void RemoveAllHandles()
        {
            foreach (AliasCurveHandle curveHandle in mHandles)
                RemoveModifierComponent(curveHandle);
            mHandles.Clear();
        }

        /// <summary>
        /// A handle for each chain of G2-continuous edges of the body.
        /// </summary>
        public void CreateCurveNetwork(FreewayDocument document, Body body)
        {
            foreach (Edge edge in body.Edges)
            {
                FreewayProviderInformationForEdge edgeInfo = edge.ProviderInformation as FreewayProviderInformationForEdge;
                if (edgeInfo == null || GetManipulatorFromTag(edgeInfo.mEdgeID) != null)
                    continue;
                List<TagIdType> edgeIds = new List<TagIdType>();
                FIAliasUtility.GetG2ContinuousEdges(edgeInfo.mEdgeID, ref edgeIds);
                if (edgeIds.Count == 0)
                    edgeIds.Add(edgeInfo.mEdgeID);
                AddCurveHandle(edgeIds);
            }
        }

        /// <summary>
        /// Whether the handle of the edge was already changed; it is marked changed from now on.
        /// False when no handle has the edge.
        /// </summary>
        public bool Modified(TagIdType edgeId)
        {
            AliasCurveHandle curveHandle = GetManipulatorFromTag(edgeId);
            if (curveHandle == null)
                return false;
            bool wasDirty = curveHandle.Dirty;
            curveHandle.Dirty = true;
            return wasDirty;
        }

        public void ResetDirtyState()
        {
            foreach (AliasCurveHandle curveHandle in mHandles)
                curveHandle.Dirty = false;
        }

        public void ResetLockStatus()
        {
            foreach (AliasCurveHandle curveHandle in mHandles)
            {
                curveHandle.Holded = false;
                curveHandle.Locked = false;
            }
        }

        /// <summary>
        /// The handle of the edge becomes the selected one.
        /// </summary>
        public void UpdateSelectedItem(TagIdType edgeId)
        {
            foreach (AliasCurveHandle curveHandle in mHandles)
                curveHandle.Selected = curveHandle.Contains(edgeId);
        }

        internal override void SetModiferData(DataForModifier dataForModifier)
        {
            DataForAliasCurveNetworkModifier networkData = dataForModifier as DataForAliasCurveNetworkModifier;
            if (networkData == null)
                return;
            mbSelectable = networkData.mSelectable;
            if (networkData.CurveNetController != null)
                mCurveNetController = networkData.CurveNetController;
            if (networkData.Body != null && networkData.BuildScaffoldOnCreateModifier)
                CreateCurveNetwork(Document as FreewayDocument, networkData.Body);
        }

        /// <summary>
        /// A handle's drag ended: its edge changed.
        /// </summary>
        internal override void ModifierComponentEventSink(object sender, ModifierComponentEventArgs modifierEventArgs)
        {
            AliasCurveHandle curveHandle = sender as AliasCurveHandle;
            if (curveHandle != null && modifierEventArgs.mArgContext == ModifierComponentEventArgs.ArgContext.End)
                FireModifierEvent(new AliasCurveNetworkModifierEventArgs(curveHandle.EdgeId));
        }
    }
}
