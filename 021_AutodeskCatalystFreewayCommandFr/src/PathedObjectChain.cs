using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FIUtility;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Which neighbours a chain selection follows from the picked edge, as flags.
    /// </summary>
    [Flags]
    public enum ChainConnectiveBehavior
    {
        kTangentConnected = 0x1,
        kCurvatureConnected = 0x2,
        kFreeEdgeConnected = 0x4,
        kPlaneConnected = 0x8
    }

    /// <summary>
    /// One picked curve of a chain: the path to the picked edge or sketch curve, and its curve
    /// oriented along the chain.
    /// </summary>
    public class PathedTrack
    {
        private PathedObject mInputParentCurve;
        private Curve3d mOutputCurve;

        public PathedTrack(PathedObject inputParentCurve, Curve3d outputCurve)
        {
            mInputParentCurve = inputParentCurve;
            mOutputCurve = outputCurve;
        }

        public PathedObject InputParentCurve
        {
            get { return mInputParentCurve; }
        }

        public Curve3d OutputCurve
        {
            get { return mOutputCurve; }
            set { mOutputCurve = value; }
        }
    }

    /// <summary>
    /// Curves joined end to start, in the order the chain runs.
    /// </summary>
    public class PathedObjectChain
    {
        private List<PathedTrack> mTracks = new List<PathedTrack>();
        private bool mIsChainClosed;

        /// <summary>
        /// Adds the track after the last one, or before the first.
        /// </summary>
        public void AddTrack(PathedTrack track, bool addAtEnd)
        {
            if (addAtEnd)
                mTracks.Add(track);
            else
                mTracks.Insert(0, track);
        }

        public int TrackCount()
        {
            return mTracks.Count;
        }

        public bool IsChainClosed
        {
            get { return mIsChainClosed; }
            set { mIsChainClosed = value; }
        }

        /// <summary>
        /// The start of the first curve.
        /// </summary>
        public Point3d ChainStartPoint
        {
            get
            {
                Point3d start = new Point3d();
                if (mTracks.Count > 0)
                    mTracks[0].OutputCurve.hasStartPoint(ref start);
                return start;
            }
        }

        /// <summary>
        /// The end of the last curve.
        /// </summary>
        public Point3d ChainEndPoint
        {
            get
            {
                Point3d end = new Point3d();
                if (mTracks.Count > 0)
                    mTracks[mTracks.Count - 1].OutputCurve.hasEndPoint(ref end);
                return end;
            }
        }

        public List<PathedObject> GetInputParentCurves()
        {
            return mTracks.ConvertAll(track => track.InputParentCurve);
        }

        public List<Curve3d> GetOutputCurves()
        {
            return mTracks.ConvertAll(track => track.OutputCurve);
        }

        /// <summary>
        /// Runs the chain the other way: the tracks in reverse order, each curve reversed.
        /// </summary>
        public void ReverseChain()
        {
            mTracks.Reverse();
            foreach (PathedTrack track in mTracks)
                track.OutputCurve = FICurveUtil.GetReversedCurve(track.OutputCurve);
        }

        public void ClearChain()
        {
            mTracks.Clear();
            mIsChainClosed = false;
        }
    }

    /// <summary>
    /// The chains of a chain selection, joined end to start in the order they run; the collector
    /// runs from the start of its first chain to the end of its last.
    /// </summary>
    public class ChainCollector
    {
        private List<PathedObjectChain> mChains = new List<PathedObjectChain>();
        private Point3d mCollectorStartPoint;
        private Point3d mCollectorEndPoint;

        public List<PathedObjectChain> AllChains()
        {
            return mChains;
        }

        public int ChainCount()
        {
            return mChains.Count;
        }

        public void AddChain(PathedObjectChain chain, bool addAtEnd)
        {
            if (addAtEnd)
                mChains.Add(chain);
            else
                mChains.Insert(0, chain);
            UpdateCollectorStartAndEnd();
        }

        public Point3d CollectorStartPoint()
        {
            return mCollectorStartPoint;
        }

        public Point3d CollectorEndPoint()
        {
            return mCollectorEndPoint;
        }

        public void UpdateCollectorStartAndEnd()
        {
            if (mChains.Count == 0)
            {
                mCollectorStartPoint = new Point3d();
                mCollectorEndPoint = new Point3d();
                return;
            }
            mCollectorStartPoint = mChains[0].ChainStartPoint;
            mCollectorEndPoint = mChains[mChains.Count - 1].ChainEndPoint;
        }
    }

    /// <summary>
    /// Raised by a chain selection state: a chain preselected, selected or unselected, or the
    /// interactor asked to filter a candidate.
    /// </summary>
    public class ChainSelectionCommandStateEventArgs : CommandStateEventArgs
    {
        public enum ChainSelectionStateContext
        {
            ChainPreselected,
            ChainFilteringQuery,
            ChainSelected,
            ChainUnSelected
        }

        public ChainSelectionStateContext mChainSelectionStateContext;
        public ChainCollector mChainCollector;
        public PathedObjectChain mChain;
        public SelectionEventContext mSelectionEventContext;
        public Selection mLastSelection;
        public SelectionSet mSelectionSet;

        public ChainSelectionCommandStateEventArgs(ChainSelectionStateContext context, ChainCollector collector, PathedObjectChain chain)
        {
            mChainSelectionStateContext = context;
            mChainCollector = collector;
            mChain = chain;
        }

        public ChainSelectionCommandStateEventArgs(ChainSelectionStateContext context, ChainCollector collector,
            SelectionEventContext selectionEventContext, Selection lastSelection, SelectionSet selectionSet)
        {
            mChainSelectionStateContext = context;
            mChainCollector = collector;
            mSelectionEventContext = selectionEventContext;
            mLastSelection = lastSelection;
            mSelectionSet = selectionSet;
        }
    }

    /// <summary>
    /// The instances of one component definition reached through one path, with the instance
    /// the user chose among them.
    /// </summary>
    public class UniqueCDReferencedCIsStruct
    {
        private ComponentDefinition mComponentDefinition;
        private List<FreewayOccurrencePath> mComponentInstances;

        /// <summary>
        /// The index of the chosen instance in ComponentInstances.
        /// </summary>
        public int mSelectedComponentIndex;

        public UniqueCDReferencedCIsStruct(ComponentDefinition componentDefinition, List<FreewayOccurrencePath> componentInstances)
        {
            mComponentDefinition = componentDefinition;
            mComponentInstances = componentInstances;
        }

        public ComponentDefinition ComponentDefinition
        {
            get { return mComponentDefinition; }
        }

        public List<FreewayOccurrencePath> ComponentInstances
        {
            get { return mComponentInstances; }
        }

        public FreewayOccurrencePath DefaultSelectedInstance { get; set; }
    }
}
