/*
 * Drives a curvature display for chosen curve edges through one CurveEvaluationModifier, which is
 * created only when it is first needed. Scale, density, display mode, curve-net controller, radius
 * labels and transform are cached in fields. Values set before the modifier exists, or after it
 * has been torn down, therefore seed the next one. While the modifier exists, getters read from it
 * and setters forward to it. AddCurvatureComponents or SetDataForModifier create and register the
 * modifier, and a permanent Deactivate ends it. Edge events raised by the modifier are re-raised
 * as command state events carrying the edge id.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;

using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Components.Core.Math;

using Autodesk.Catalyst.Freeway.Components.FITag;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Payload for the command state event raised when the modifier reports an edge; it only wraps
    /// the edge id.
    /// </summary>
    public class CurveEvaluationCommandStateEventArgs : CommandStateEventArgs
    {
        #region Constructor

        public CurveEvaluationCommandStateEventArgs(TagIdType edgeId)
        {
            EdgeId = edgeId;
        }

        #endregion

        #region public properties

        public TagIdType EdgeId
        {
            get { return mEdgeId; }
            set { mEdgeId = value; }
        }
        #endregion

        #region private data

        TagIdType mEdgeId;

        #endregion
    }

    public class CurveEvaluationCommandState : FreewayCommandState, IInvokesModifier
    {
        /// <summary>
        /// Records whether the state was active when it was last deactivated temporarily;
        /// Activate(true) returns early when this is false.
        /// </summary>
        private bool mIsActiveSnapShot;
        #region Constructor and Destructor

        public CurveEvaluationCommandState(Autodesk.Catalyst.Components.Framework.Objects.Application app,
                                          FreewayCmdInteractor interactor)
            : base(app, interactor)
        { }

        #endregion

        #region pubic properties
        /// <summary>
        /// The getter prefers the live modifier's value over the cached one. The setter always
        /// updates the cache but touches the modifier only when the value differs, so setting the
        /// current mode again causes no redraw.
        /// </summary>
        public Autodesk.Catalyst.Freeway.CommandFramework.Modifiers.CurvatureDisplayMode DisplayMode
        {
            get
            {
                if (mModifier != null)
                    return mModifier.DisplayMode;
                else
                    return mDisplayMode;
            }

            set
            {
                mDisplayMode = value;
                if (mModifier != null && mModifier.DisplayMode != value)
                {
                    mModifier.DisplayMode = value;
                    mModifier.UpdateGraphics();
                }
            }
        }

        /// <summary>
        /// Write-only. The controller is cached for the next modifier and, if a modifier exists,
        /// handed to it with an immediate redraw, even when the same controller is set again.
        /// </summary>
        public FICurveNetController CurveNetController
        {
            set
            {
                mCurveNetController = value;
                if (mModifier != null)
                {
                    mModifier.CurveNetController = value;
                    mModifier.UpdateGraphics();
                }
            }
        }

        /// <summary>
        /// Same pattern as DisplayMode, with a cached default of 10.0; an exact double comparison
        /// decides whether the modifier is updated and redrawn.
        /// </summary>
        public double Scale 
        { 
            get
            {
                if (mModifier != null)
                    return mModifier.Scale;
                else
                    return mScale;
            }

            set
            {
                mScale = value;
                if (mModifier != null && mModifier.Scale != value)
                {
                    mModifier.Scale = value;
                    mModifier.UpdateGraphics();
                }
            }
        }

        /// <summary>
        /// Cached default is 21. A changed value reaches an existing modifier and triggers a
        /// redraw; an equal value only updates the cache.
        /// </summary>
        public int Density
        {
            get
            {
                if (mModifier != null)
                    return mModifier.Density;
                else
                    return mDensity;
            }

            set
            {
                mDensity = value;
                if (mModifier != null && mModifier.Density != value)
                {
                    mModifier.Density = value;
                    mModifier.UpdateGraphics();
                }
            }
        }

        /// <summary>
        /// Only stored here. It reaches the modifier at the next AddCurvatureComponents or
        /// SetDataForModifier call, so changing it alone does not move existing graphics.
        /// </summary>
        public Autodesk.Catalyst.Components.Core.Math.Matrix3d XformMatrix
        {
            get
            {
                return mXformMat;
            }
            set
            {
                mXformMat = value;
            }
        }

        /// <summary>
        /// The label text is forwarded without a redraw, so it appears at the modifier's next
        /// UpdateGraphics.
        /// </summary>
        public string MinRadiusText
        {
            set
            {
                mMinRadiusText = value;
                if (mModifier != null)
                {
                    mModifier.MinRadiusText = value;
                }
            }
        }
        public string MaxRadiusText
        {
            set
            {
                mMaxRadiusText = value;
                if (mModifier != null)
                {
                    mModifier.MaxRadiusText = value;
                }
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// On first use, builds the modifier from the cached settings, subscribes to its events,
        /// adds it to the document's modifier list and activates this state if it is not yet
        /// active. Every call then pushes the current transform, adds the edge together with its
        /// G2-connected edges and redraws.
        /// </summary>
        public void AddCurvatureComponents(TagIdType edgeId, List<TagIdType> allG2ConnectedEdgeIds)
        {
            if (mModifier == null)
            {
                FreewayDocument docFD = mFwInteractor.Document as FreewayDocument;
                mModifier = new CurveEvaluationModifier(docFD);
                mModifier.Scale = mScale;
                mModifier.Density = mDensity;
                mModifier.DisplayMode = mDisplayMode;
                mModifier.CurveNetController = mCurveNetController;
                mModifier.MinRadiusText = mMinRadiusText;
                mModifier.MaxRadiusText = mMaxRadiusText;
                mModifier.OnModifierEvent += OnModifierEvent;
                mFwInteractor.Document.Modifiers.Add(mModifier);

                if (!mActive)
                    Activate(false);
            }

            mModifier.XformMatrix = mXformMat;
            mModifier.AddCurvatureComponents(edgeId, allG2ConnectedEdgeIds);
            mModifier.UpdateGraphics();
        }

        /// <summary>
        /// Does nothing when no modifier exists; otherwise removes that edge's components and
        /// redraws.
        /// </summary>
        public void RemoveCurvatureComponents(TagIdType edgeId)
        {
            if (mModifier != null)
            {
                mModifier.RemoveCurvatureComponents(edgeId);
                mModifier.UpdateGraphics();
            }
        }

        public void RemoveAllComponents()
        {
            if (mModifier != null)
            {
                mModifier.RemoveAllComponents();
                mModifier.UpdateGraphics();
            }
        }
        #endregion

        #region protected methods

        /// <summary>
        /// Reverses the setup in AddCurvatureComponents. It deactivates and disables the modifier,
        /// removes it from the document, unsubscribes and drops the reference, so the next add
        /// builds a fresh modifier from the cached settings. It then redraws the document.
        /// </summary>
        private void EndModifier()
        {
            if (mModifier != null)
            {
                mModifier.Active = false;
                mModifier.Enabled = false;
                mFwInteractor.Document.Modifiers.Remove(mModifier);
                mModifier.OnModifierEvent -= OnModifierEvent;
                mModifier = null;
                CmdInteractor.Document.Draw(true);
            }
        }

        /// <summary>
        /// Recomputes component geometry only when the body changed; otherwise it just redraws the
        /// existing components.
        /// </summary>
        public void Update(bool bodyChanged)
        {
            if (mModifier == null)
                return;

            if(bodyChanged)
                mModifier.UpdateComponentsGeometry();

            mModifier.UpdateGraphics();
        }
        #endregion

        #region private methods

        /// <summary>
        /// Removes the modifier's visualization but keeps the modifier and its components, so
        /// ResumeModifier can show them again.
        /// </summary>
        private void SuspendModifier()
        {
            if (mModifier == null)
                return;

            mModifier.RemoveVisualization();
        }

        private void ResumeModifier()
        {
            if (mModifier == null)
                return;
            mModifier.AddVisualization();

            mModifier.UpdateGraphics();
        }
        #endregion

        #region  overrides

        /// <summary>
        /// On resume, returns without calling base.Activate when the state was not active at the
        /// temporary deactivation, so an idle state stays idle. Otherwise it refreshes the
        /// modifier's graphics before activating.
        /// </summary>
        internal override void Activate(bool resuming)
        {
            if (resuming)
            {
                if (mIsActiveSnapShot == false)
                    return;

                if (mModifier != null)
                    mModifier.UpdateGraphics();
            }

            base.Activate(resuming);
        }

        /// <summary>
        /// A temporary deactivation of an already inactive state only clears the snapshot. Any
        /// other call deactivates the base, then either records that the state was active
        /// (temporary) or ends the modifier (permanent).
        /// </summary>
        internal override void Deactivate(bool temporary)
        {
            if (mActive == false && temporary == true)
            {
                mIsActiveSnapShot = false;
                return;
            }

            base.Deactivate(temporary);

            if (temporary == true)
            {
                mIsActiveSnapShot = true;
            }
            else
            {
                EndModifier();
            }
        }
        #endregion

        #region handlers

        /// <summary>
        /// Only events carrying an edge id are forwarded; all other modifier events are dropped.
        /// </summary>
        public void OnModifierEvent(object sender, ModifierEventArgs modifierEventArgs)
        {
            CurveEvaluationModifierEventArgs curvatureEventArgs = modifierEventArgs as CurveEvaluationModifierEventArgs;
            if (curvatureEventArgs != null)
            {
                FireCommandStateEvent(new CurveEvaluationCommandStateEventArgs(curvatureEventArgs.EdgeId));
            }
        }

        #endregion

        /// <summary>
        /// When this path creates the modifier, it configures it from dataForModifier alone; the
        /// cached scale, density, mode, controller and labels are not applied here. Each call then
        /// pushes the transform, redraws and activates the state if it is inactive.
        /// </summary>
        public void SetDataForModifier(DataForModifier dataForModifier)
        {
            if (mModifier == null)
            {
                FreewayDocument docFD = mFwInteractor.Document as FreewayDocument;

                mModifier = new CurveEvaluationModifier(docFD);
                mModifier.SetModiferData(dataForModifier);
                mModifier.OnModifierEvent += OnModifierEvent;
                mFwInteractor.Document.Modifiers.Add(mModifier);
            }
            else
                mModifier.SetModiferData(dataForModifier);

            mModifier.XformMatrix = mXformMat;
            mModifier.UpdateGraphics();
            
            if (!mActive)
                Activate(false);
        }

        #region IInvokesModifier implementation

        /// <summary>
        /// Always reports true; assignments are ignored.
        /// </summary>
        public bool RetainSelectionOnModifierDragEnd { get { return true; } set { } }

        /// <summary>
        /// Forwards the component id to the modifier; ignored when there is no modifier.
        /// </summary>
        public void ActivateModifierComponent(string modCompId)
        {
            if (mModifier != null)
                mModifier.ActivateModifierComponentByID(modCompId);
        }
        #endregion

        #region private data

        private Autodesk.Catalyst.Freeway.CommandFramework.Modifiers.CurveEvaluationModifier mModifier;
        private FICurveNetController mCurveNetController;
        private double mScale = 10.0;
        private int mDensity = 21;
        private Autodesk.Catalyst.Freeway.CommandFramework.Modifiers.CurvatureDisplayMode mDisplayMode = CurvatureDisplayMode.Default;
        private Matrix3d mXformMat = Matrix3d.Identity;
        private string mMinRadiusText = "min";
        private string mMaxRadiusText = "max";

        #endregion
    }
}
