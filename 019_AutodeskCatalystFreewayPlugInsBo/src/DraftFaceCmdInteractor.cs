/*
 * Runs an interactive draft (taper) command. The user picks a neutral plane, then faces on one
 * occurrence, which can be extended along tangent edges, and sets the pull direction, the draft
 * type and one or two angles; the command turns these into a draft request that is previewed and
 * then committed. The command states built in CreateCommandStates report back through
 * CommandStateEventSink, which sends selection queries to FilterInputSelection, selections to the
 * neutral-plane and face handlers, and option and angle changes to their own handlers. The
 * handlers share the neutral plane, the first face's plane and pick point, and the list of seed
 * faces with their tangent chains; after changing these they rebuild the angle and pull-direction
 * modifiers. mbSelfSelecting marks selection edits the code makes itself so the sink ignores them.
 * ExecuteRequest builds the request once and later only updates its angles, until
 * PreRollbackPreviewForSelectionChange discards it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Adorners;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands.Properties;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.BodyModificationCommands.PlugIn;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
using Autodesk.Catalyst.Freeway.UI.Controls.Common;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Freeway.UI.Controls.SelectOther;
using Autodesk.Catalyst.Freeway.Properties;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Command class for creating draft
    /// </summary>
    internal partial class DraftFaceCmdInteractor : FreewayHUDCmdInteractor, IContextPageDisplayer, IDisplaysTemporaryGraphics
    {
        #region Identifier-Strings

        /// <summary>
        /// UniqueIdentifier values given to the command states in CreateCommandStates.
        /// GetCommandState finds states by these strings, and the event sink compares the sender's
        /// identifier with them to decide which handler runs, so a state and its constant must stay
        /// in step.
        /// </summary>
        private const string IDS_DRAFT_NEUTRAL_PLANE_SEL_STATE = "NeutralPlaneSelCmdState";
        private const string IDS_DRAFT_FACES_SEL_STATE = "DraftFacesSelCmdState";
        private const string IDS_DRAFT_PULL_DIRECTION_STATE = "DraftPullDirectionCmdState";
        private const string IDS_DRAFT_ANGLE1_STATE = "DraftAngleCmdState";
        private const string IDS_DRAFT_ANGLE2_STATE = "DraftAngleCmd2State";
        private const string IDS_DRAFT_TYPE_STATE = "DraftTypeCmdState";
        private const string IDS_DRAFT_TANGENT_PROPAGATION_STATE = "DraftTgtPropagationCmdState";

        /// <summary>
        /// Option keys of the tangent-propagation toggle. OnTangentPropagationChanged turns
        /// propagation on only when the active option equals the ON key; any other option value
        /// turns it off.
        /// </summary>
        private const string IDS_DRAFT_TOGGLE_TGT_PROP_ON = "ToggleCmdStateON";
        private const string IDS_DRAFT_TOGGLE_TGT_PROP_OFF = "ToggleCmdStateOFF";
        #endregion Identifier-Strings

        #region Member-Variables

        /// <summary>
        /// True when the first seed face is planar. CreateGraphicalRepresentation draws the line
        /// where the neutral plane meets this face only when the flag is set.
        /// </summary>
        private bool mbActiveFirstFaceIsPlane = false;
        /// <summary>
        /// Neutral plane in world coordinates, taken from the neutral-plane selection. Null while
        /// nothing is picked; the angle modifiers and the pull-direction arrow are then removed,
        /// and FilterInputSelection applies no parallel or axis checks.
        /// </summary>
        private BoundedPlane mNeutralWorldPlane = null;
        /// <summary>
        /// World-space plane of the first seed face: the face's own plane when it is planar,
        /// otherwise the tangent plane at the pick point. Its intersection with the neutral plane
        /// is the rotation axis of the angle handles.
        /// </summary>
        private BoundedPlane mActiveFirstFacePlane = null;
        /// <summary>
        /// World point where the neutral plane was picked. It anchors the pull-direction arrow and
        /// both glyphs. Before any neutral plane exists, OnPostCommandStatesActivation sets it from
        /// a point on the screen.
        /// </summary>
        private Point3d mNeutralPlanePickPoint = new Point3d();
        /// <summary>
        /// World pick point on the first seed face. It sets the side of the neutral plane used for
        /// the split direction, and it seeds the grab point of the angle handles.
        /// </summary>
        private Point3d mFirstPlaneFacePickPoint = new Point3d();

        /// <summary>
        /// Faces the user picked directly (seeds), each with its selection path and its tangent
        /// chain. Faces added by chaining are stored only inside their seed's TangentFaces and
        /// never as entries of their own.
        /// </summary>
        private PickDraftFaceList mUserPickFaces = new PickDraftFaceList();

        /// <summary>
        /// Becomes true the first time a non-zero angle arrives, and ValidateInputsForRequest
        /// returns it, so no preview runs before an angle has been entered. RebuildAngleModifiers
        /// clears it only when one of the two planes is missing.
        /// </summary>
        private bool mbAngleModified = false;
        /// <summary>
        /// Draft angles in the units the angle states report. The second angle matters only for
        /// two-way drafts in ValidAngleForDraft and in the modifiers, but ExecuteRequest always
        /// passes both.
        /// </summary>
        private double mDraftAngle1 = 0.0;
        private double mDraftAngle2 = 0.0;

        private DraftType mDraftType = DraftType.OneWay;
        private PullDirection mPullDirection = PullDirection.Dir1;

        private bool mTangentPropagation = true;
        /// <summary>
        /// Request built on demand by ExecuteRequest and reused by later previews, which only
        /// update its angles. PreRollbackPreviewForSelectionChange cleans it up and sets it to null
        /// so the next run rebuilds it.
        /// </summary>
        private FIDraftFaceRequest mDraftRequest = null;

        /// <summary>
        /// True while this class adds or removes selection entries itself. CommandStateEventSink
        /// ignores selection events while it is set, so chained faces added to the set do not
        /// re-enter the select and unselect handlers.
        /// </summary>
        private bool mbSelfSelecting;
        /// <summary>
        /// Set when an option click or pre-option change begins and cleared when the change
        /// completes. While set, ValidateInputsForRequest refuses to run a request.
        /// </summary>
        private bool mbForceRollbackForSelectionChange;
        #endregion Member-Variables

        #region Internal-Helper Classes

        /// <summary>
        /// One seed face: its tag, its full selection path, and the faces chained to it.
        /// TangentFaces is null until SelectChain builds it and again after
        /// UnselectChainedTangentFaces clears it.
        /// </summary>
        private class PickDraftFaceData
        {
            public TagIdType PickFaceId;
            public PathedObject PathedObject;
            public List<TagIdType> TangentFaces;
        }

        /// <summary>
        /// List of seeds with lookups by face tag. Every lookup scans the list in order and
        /// compares tags with TagIdTypeComparer, so the first match wins.
        /// </summary>
        private class PickDraftFaceList : List<PickDraftFaceData>
        {
            /// <summary>
            /// Tag-keyed indexer that hides the base integer indexer on this type. It returns the
            /// first seed whose tag matches, or null when none does.
            /// </summary>
            public new PickDraftFaceData this[TagIdType face]
            {
                get
                {
                    TagIdTypeComparer tc = new TagIdTypeComparer();
                    foreach (PickDraftFaceData pd in this)
                    {
                        if (tc.Equals(pd.PickFaceId, face))
                        {
                            return pd;
                        }
                    }

                    return null;
                }
            }

            /// <summary>
            /// Returns true and sets pData when the face is a seed. When there is no match it
            /// returns false and leaves pData as the caller passed it.
            /// </summary>
            public bool IsSeedFace(TagIdType face, ref PickDraftFaceData pData)
            {
                TagIdTypeComparer tc = new TagIdTypeComparer();
                foreach (PickDraftFaceData pd in this)
                {
                    if (tc.Equals(pd.PickFaceId, face))
                    {
                        pData = pd;
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Returns true and sets pData to the first seed whose tangent chain holds the face.
            /// Seeds whose chain is null are skipped, and pData is left untouched when nothing
            /// matches.
            /// </summary>
            public bool IsChainedFace(TagIdType face, ref PickDraftFaceData pData)
            {
                TagIdTypeComparer tc = new TagIdTypeComparer();
                foreach (PickDraftFaceData pd in this)
                {
                    if (pd.TangentFaces != null)
                    {
                        foreach (TagIdType tagId in pd.TangentFaces)
                        {
                            if (tc.Equals(tagId, face))
                            {
                                pData = pd;
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }

        #endregion Internal-Helper Classes

        #region Constructor-Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="app"></param>
        /// <param name="doc"></param>
        /// <param name="cmd"></param>
        public DraftFaceCmdInteractor(Autodesk.Catalyst.Components.Framework.Objects.Application app, FreewayDocument doc, Command cmd)
            : base(app, doc, cmd)
        {
            // Both flags are inherited from the base interactor; previews are set to be recorded
            // with undo.
            this.IncrementPreviewWithUndo = true;
            mbStopSketchAtBegin = true;
        }

        #endregion Constructor-Destructor

        #region Static-Helper-Methods

        /// <summary>
        /// Selection criteria used when the command is started from a context pick: one state that
        /// accepts faces on a single part, built with true as its second argument.
        /// </summary>
        internal static List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            var aListOfSelectionStates = new List<SelectionStateInfo>();

            SelectionCommandState.SelectionCmdStateFilter filter = SelectionCommandState.SelectionCmdStateFilter.OnSinglePart |
                                                                   SelectionCommandState.SelectionCmdStateFilter.Face;

            aListOfSelectionStates.Add(new SelectionStateInfo(filter, true));

            return aListOfSelectionStates;
        }

        #endregion Static-Helper-Methods

        #region Member-Methods

        /// <summary>
        /// Linear search of the registered states by UniqueIdentifier, returning null when none
        /// matches. Most callers cast and use the result without a null check, so every identifier
        /// they pass must belong to a state made in CreateCommandStates.
        /// </summary>
        private FreewayCommandState GetCommandState(string identifier)
        {
            foreach (FreewayCommandState state in this.mCommandStates)
            {
                if (state.UniqueIdentifier == identifier)
                {
                    return state;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a plane for a picked face or work plane, or null for a null object. A planar
        /// face gives its own plane. A curved face gives a plane through the pick point with the
        /// face normal there, worked out in the occurrence's local coordinates. A work plane gives
        /// its location. When applyPathTransform is set, the plane is mapped back to world by the
        /// occurrence's net transformation.
        /// </summary>
        private static BoundedPlane GetPlane(PathedObject pObj, PickItem pickItem, bool applyPathTransform)
        {
            if (pObj != null)
            {
                var fo = new FreewayOccurrencePath(pObj);
                var face = pObj.Object as Face;

                BoundedPlane plane = null;
                if (face != null)
                {
                    var provInfo = face.ProviderInformation as FreewayProviderInformationForFace;

                    if (FIBodyUtility.IsFacePlanar(provInfo.mFaceID))
                    {
                        plane = FIBodyUtility.GetPlaneInfo(provInfo.mFaceID);
                    }
                    else
                    {
                        // The pick point is in world space but face queries run in local space, so
                        // the inverse net transformation maps it there. For example, an occurrence
                        // moved by (10,0,0) and picked at (12,3,0) gives the local point (2,3,0).
                        var cxformInv = fo.NetTransformation;
                        cxformInv.invert();
                        var pt = cxformInv * pickItem.PointWorld;

                        var normal = FIBodyUtility.GetFaceNormalVector(provInfo.mFaceID, pt);
                        normal.normalize();

                        plane = new BoundedPlane(pt, normal);
                    }
                }

                var workGeom = (pObj.Object as WorkPlane);
                if (workGeom != null)
                {
                    plane = workGeom.Location;
                }

                return applyPathTransform ? (plane.transformBy(fo.NetTransformation) as BoundedPlane) : plane;
            }

            return null;
        }

        /// <summary>
        /// Tells whether the first face's pick point lies on the side of the neutral plane its
        /// normal points to. A point on the line where the two planes meet counts as above.
        /// Otherwise the point is projected onto the neutral plane and the offset is compared with
        /// the normal: with a neutral plane z=0 and normal +Z, a pick at z=5 gives offset (0,0,5)
        /// and returns true, and a pick at z=-5 returns false. Both planes must be set.
        /// </summary>
        private bool IsPickPointAboveNeutralPlane()
        {
            var neutralPlane = new Plane(mNeutralWorldPlane.pointOnPlane, mNeutralWorldPlane.normal);
            var firstFacePlane = new Plane(mActiveFirstFacePlane.pointOnPlane, mActiveFirstFacePlane.normal);
            var li = neutralPlane.Intersection(firstFacePlane);

            var li3d = new Line3d(li.pointOnLine, li.direction);
            var closePt3d = li3d.closestPointTo(mFirstPlaneFacePickPoint);

            var vecToPoint = mFirstPlaneFacePickPoint - closePt3d;
            if (vecToPoint.isZero(Tol.defaultTol))
            {
                return true;
            }

            var cpeToNeutralPlane = neutralPlane.closestPointTo(mFirstPlaneFacePickPoint, Tol.defaultTol);
            var vecToNeutralPlane = mFirstPlaneFacePickPoint - cpeToNeutralPlane;

            if (vecToNeutralPlane.isCodirectionalTo(neutralPlane.normal, Tol.defaultTol))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Works out the rotation handle for an angle state. The axis point is the point on the
        /// intersection line of the neutral and first-face planes that is nearest the pick point.
        /// The grab point starts at the pick point and is then held to a screen-sized distance from
        /// the axis. The axis vector's sign follows the side and pull direction, and the second
        /// angle is mirrored.
        /// </summary>
        private void GetGrabPointAndAxis(string forRotationState, ref Point3d axisPoint, ref Point3d grabPoint, ref Vector3d axisVector)
        {
            var neutralPlane = new Plane(mNeutralWorldPlane.pointOnPlane, mNeutralWorldPlane.normal);
            var firstFacePlane = new Plane(mActiveFirstFacePlane.pointOnPlane, mActiveFirstFacePlane.normal);
            var li = neutralPlane.Intersection(firstFacePlane);

            var li3d = new Line3d(li.pointOnLine, li.direction);
            axisPoint = li3d.closestPointTo(mFirstPlaneFacePickPoint);
            grabPoint = mFirstPlaneFacePickPoint;

            // A pick point lying on the axis gives no direction, so the grab point falls back to
            // the world origin and the offset is measured from there.
            var vecToPoint = grabPoint - axisPoint;
            if (vecToPoint.isZero(Tol.defaultTol))
            {
                grabPoint = new Point3d();
                vecToPoint = grabPoint - axisPoint;
            }

            var occurrenceScene = Document as ModelDocument;
            var sheetScene = occurrenceScene.ActiveModelSheet.Scene;
            // Pixel size is measured at the world origin, the translation part of the identity
            // matrix, and turns the triad's ball-centre distance into world units.
            var pixelSize = sheetScene.View.GetPixelSize(Matrix3d.Identity.getTranslation());

            // With pixel size p and ball-centre constant k, an offset between 0.5pk and 2pk is
            // kept. A shorter or longer offset is rescaled along its own direction to exactly pk,
            // so the handle stays usable at any zoom.
            if (vecToPoint.length() < (0.5 * pixelSize * FreewayTriadModifier.TRIAD_ROTATION_BALL_CENTER) ||
                vecToPoint.length() > (2.0 * pixelSize * FreewayTriadModifier.TRIAD_ROTATION_BALL_CENTER))
            {
                vecToPoint.normalize();
                vecToPoint = vecToPoint * pixelSize * FreewayTriadModifier.TRIAD_ROTATION_BALL_CENTER;
                grabPoint = vecToPoint + axisPoint;
            }

            // The grab offset lies in the face plane at right angles to the intersection line, so
            // crossing it with the face normal normally gives a vector along that line, which
            // serves as the rotation axis.
            var secondAxis = vecToPoint.crossProduct(firstFacePlane.normal);

            // The axis is kept as computed when the pick lies above the plane with Dir1 or below
            // it with Dir2, and negated otherwise, so the positive rotation sense follows the
            // chosen pull direction.
            if (IsPickPointAboveNeutralPlane())
            {
                if (mPullDirection == PullDirection.Dir1)
                {
                    axisVector = secondAxis;
                }
                else
                {
                    axisVector = secondAxis * -1;
                }
            }
            else
            {
                if (mPullDirection == PullDirection.Dir2)
                {
                    axisVector = secondAxis;
                }
                else
                {
                    axisVector = secondAxis * -1;
                }
            }

            // For the second angle of a two-way draft, the grab point is mirrored through the axis
            // point to the other side and the axis is reversed, so the two handles sit on opposite
            // sides and turn in opposite senses.
            if (forRotationState == IDS_DRAFT_ANGLE2_STATE)
            {
                grabPoint = axisPoint + ((-1.0)*vecToPoint);
                axisVector = axisVector*-1;
            }
        }

        /// <summary>
        /// Places the pull direction's flipping arrow at the neutral plane's pick point, along the
        /// plane's normal. Without a neutral plane the arrow is taken away.
        /// </summary>
        private void RebuildPullDirectionModifier()
        {
            // The cast must name exactly the generic type created in CreateCommandStates; when it
            // does not match, the method returns without doing anything.
            var pullDirState = this.GetCommandState(IDS_DRAFT_PULL_DIRECTION_STATE) as GenericOptionCommandState<RibbonCircularToggleBehavior, OptionNoGlyphBehavior, FlippingArrowModifierBehavior>;
            if (pullDirState == null)
            {
                return;
            }

            if (mNeutralWorldPlane == null)
            {
                if (pullDirState.Active)
                {
                    pullDirState.DeactivateCommandState(true);
                }
                return;
            }

            // The arrow is placed at the neutral-plane pick point and points along the world
            // neutral normal.
            pullDirState.SetDataForModifier(new DataForModifier(mNeutralPlanePickPoint, mNeutralWorldPlane.normal));
        }

        /// <summary>
        /// Brings the angle handles in line with the current planes and draft type. With either
        /// plane missing, both angles and the modified flag are reset and both states are
        /// deactivated. Outside two-way mode the second state is deactivated. Parallel planes have
        /// no intersection axis, so the method returns and leaves the first handle as it was.
        /// Otherwise it fills modifier data for the first angle, and for the second one in two-way
        /// mode, and activates the first handle.
        /// </summary>
        private void RebuildAngleModifiers()
        {
            if (mNeutralWorldPlane == null || mActiveFirstFacePlane == null)
            {
                mDraftAngle1 = 0.0;
                mDraftAngle2 = 0.0;
                mbAngleModified = false;

                if (this.GetCommandState(IDS_DRAFT_ANGLE1_STATE).Active)
                {
                    this.GetCommandState(IDS_DRAFT_ANGLE1_STATE).DeactivateCommandState(true);
                }

                if (this.GetCommandState(IDS_DRAFT_ANGLE2_STATE).Active)
                {
                    this.GetCommandState(IDS_DRAFT_ANGLE2_STATE).DeactivateCommandState(true);
                }

                return;
            }

            if (mDraftType != DraftType.TwoWay)
            {
                if (this.GetCommandState(IDS_DRAFT_ANGLE2_STATE).Active)
                {
                    this.GetCommandState(IDS_DRAFT_ANGLE2_STATE).DeactivateCommandState(true);
                }
            }

            if (mNeutralWorldPlane.isParallelTo(mActiveFirstFacePlane, Tol.defaultTol))
            {
                return;
            }

            // axisData and angularData refer to one and the same object under two names.
            var axisData = new AngularModifierData(null, true);
            var angularData = axisData as AngularModifierData;
            angularData.mGrabHandleType = AngularModifierData.eGrabHandleType.GrabOnLine;
            axisData.mEnableDimensions = true;
            axisData.mEnableInferencing = true;

            // Rotation is limited to -90 to +90 degrees, stored in radians as -π/2 to π/2.
            angularData.mLowerRotationLimit = -90.0 * System.Math.PI / 180.0;
            angularData.mUpperRotationLimit = 90.0 * System.Math.PI / 180.0;

            axisData.mModifierComponentInferenceType[ModifierIdentification.RotationalGrabHandleId] =
                InferenceType.Inference_Spatial;
            axisData.mToolTipIdentifier = ModifierIdentification.DraftAngleToolTip;

            {
                Point3d axisPoint = new Point3d();
                Point3d grabPoint = new Point3d();
                Vector3d axisVector = new Vector3d();

                this.GetGrabPointAndAxis(IDS_DRAFT_ANGLE1_STATE, ref axisPoint, ref grabPoint, ref axisVector);

                // The axis from GetGrabPointAndAxis is negated once more before it is handed to
                // the modifier.
                angularData.mAxisVector = -axisVector;
                angularData.mAxisPoint = axisPoint;
                angularData.mGrabPoint = grabPoint;
                // The handle starts at the stored angle, so rebuilding keeps an angle the user has
                // already entered.
                angularData.mDistance = mDraftAngle1;

                AngularValueCommandState angleState = this.GetCommandState(IDS_DRAFT_ANGLE1_STATE) as AngularValueCommandState;
                angleState.SetDataForModifier(axisData);
            }

            if (mDraftType == DraftType.TwoWay)
            {
                Point3d axisPoint = new Point3d();
                Point3d grabPoint = new Point3d();
                Vector3d axisVector = new Vector3d();

                this.GetGrabPointAndAxis(IDS_DRAFT_ANGLE2_STATE, ref axisPoint, ref grabPoint, ref axisVector);

                // The same data object is filled again with the second angle's axis, grab point
                // and value before it is handed to the second state.
                angularData.mAxisVector = -axisVector;
                angularData.mAxisPoint = axisPoint;
                angularData.mGrabPoint = grabPoint;
                angularData.mDistance = mDraftAngle2;

                AngularValueCommandState angleState = this.GetCommandState(IDS_DRAFT_ANGLE2_STATE) as AngularValueCommandState;
                angleState.SetDataForModifier(axisData);
            }

            // The first angle's rotational grab handle is always the one activated, even in
            // two-way mode.
            var state = this.GetCommandState(IDS_DRAFT_ANGLE1_STATE) as AngularValueCommandState;
            state.ActivateModifierComponent(ModifierIdentification.RotationalGrabHandleId);
        }

        /// <summary>
        /// Appends, without clearing smoothFaces, every face on the far side of each tangent edge
        /// of the face, leaving out the face itself. A face reached through two tangent edges is
        /// appended twice.
        /// </summary>
        private void GetSurroundingSmoothFaces(TagIdType faceId, ref List<TagIdType> smoothFaces)
        {
            var edges = new List<TagIdType>();
            FIBodyUtility.GetAllEdges(faceId, ref edges, false);

            foreach (TagIdType edge in edges)
            {
                if (FIBodyUtility.IsEdgeTangent(edge))
                {
                    var facesTemp = new List<TagIdType>();
                    FIBodyUtility.GetFacesFromEdge(edge, ref facesTemp);
                    facesTemp.Remove(faceId);
                    smoothFaces.AddRange(facesTemp);
                }
            }
        }

        /// <summary>
        /// Decides whether a tangent neighbour may join the seed's chain. Planar faces always may;
        /// a conical face, or a cylindrical fillet face, may only if its axis passes the test.
        /// Without a neutral plane, a planar seed needs the axis within 5° of perpendicular to the
        /// seed normal, so 87° passes as |90−87|=3&lt;5, and a conical seed needs the axes
        /// parallel. With a neutral plane, the axis must lie within 5° of the neutral normal,
        /// pointing either way. Every other face fails.
        /// </summary>
        private bool DoesSatisfyPullDirectionCriteria(TagIdType seedFace, TagIdType tgtFace)
        {
            if (FIBodyUtility.IsFacePlanar(tgtFace))
            {
                return true;
            }

            if (FIBodyUtility.IsFaceConical(tgtFace))
            {
                var coneAxis = FIBodyUtility.GetConeAxis(tgtFace);

                if (mNeutralWorldPlane == null)
                {
                    if (FIBodyUtility.IsFacePlanar(seedFace))
                    {
                        var boundedPlane = FIBodyUtility.GetPlaneInfo(seedFace);
                        var seedFaceNormal = boundedPlane.normal;
                        var angle = coneAxis.angleTo(seedFaceNormal);
                        if (System.Math.Abs(System.Math.PI / 2.0 - angle) < (5.0 * System.Math.PI / 180.0))
                        {
                            return true;
                        }
                    }
                    else if (FIBodyUtility.IsFaceConical(seedFace))
                    {
                        var coneAxis2 = FIBodyUtility.GetConeAxis(seedFace);
                        return coneAxis.isParallelTo(coneAxis2, Tol.defaultTol);
                    }
                }
                else
                {
                    // The neutral normal is in world space while the cone axis is local to the
                    // seed's occurrence, so the normal is mapped through the inverse of that
                    // occurrence's transformation first.
                    var seedNormal = mNeutralWorldPlane.normal;
                    var fo = new FreewayOccurrencePath(mUserPickFaces[seedFace].PathedObject);
                    var cxformInv = fo.NetTransformation;
                    cxformInv.invert();
                    var seedNormalInOcc = cxformInv * seedNormal;

                    var angle = coneAxis.angleTo(seedNormalInOcc);

                    // Within 5° counts as parallel and within 5° of 180° as antiparallel, so an
                    // axis pointing either way along the pull passes.
                    if (angle < (5.0 * System.Math.PI / 180.0))
                    {
                        return true;
                    }

                    if (System.Math.Abs(System.Math.PI - angle) < (5.0 * System.Math.PI / 180.0))
                    {
                        return true;
                    }
                }
            }

            // A conical face that fails the checks above also reaches this point, but it is tested
            // again only if it is a cylindrical fillet.
            if (FIBodyUtility.IsFilletFace(tgtFace) && FIBodyUtility.IsFaceCylindrical(tgtFace))
            {
                var rad = 0.0;
                var axisPt = new Point3d();
                var axisVec = new Vector3d();
                bool flipped = false;
                if (FIBodyUtility.GetCylinderInfo(tgtFace, ref rad, ref axisPt, ref axisVec, ref flipped))
                {
                    if (mNeutralWorldPlane == null)
                    {
                        if (FIBodyUtility.IsFacePlanar(seedFace))
                        {
                            var boundedPlane = FIBodyUtility.GetPlaneInfo(seedFace);
                            var seedFaceNormal = boundedPlane.normal;
                            var angle = axisVec.angleTo(seedFaceNormal);
                            if (System.Math.Abs(System.Math.PI / 2.0 - angle) < (5.0 * System.Math.PI / 180.0))
                            {
                                return true;
                            }
                        }
                        else if (FIBodyUtility.IsFaceConical(seedFace))
                        {
                            var coneAxis2 = FIBodyUtility.GetConeAxis(seedFace);
                            return axisVec.isParallelTo(coneAxis2, Tol.defaultTol);
                        }
                    }
                    else
                    {
                        var seedNormal = mNeutralWorldPlane.normal;
                        // The seed's path is found through the tag indexer, so seedFace must be a
                        // recorded seed when a neutral plane exists.
                        var fo = new FreewayOccurrencePath(mUserPickFaces[seedFace].PathedObject);
                        var cxformInv = fo.NetTransformation;
                        cxformInv.invert();
                        var seedNormalInOcc = cxformInv * seedNormal;

                        var angle = axisVec.angleTo(seedNormalInOcc);

                        if (angle < (5.0 * System.Math.PI / 180.0))
                        {
                            return true;
                        }

                        if (System.Math.Abs(System.Math.PI - angle) < (5.0 * System.Math.PI / 180.0))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the chain for faceId. Direct tangent neighbours come first, and those failing the
        /// criteria are dropped. The chain then grows outward: each face in the list contributes
        /// its own tangent neighbours, skipping the seed and faces already present, as long as each
        /// new face passes the criteria. The test is always made against the seed, not against the
        /// neighbour that led to the face.
        /// </summary>
        private void GetTangentFaces(TagIdType faceId, ref List<TagIdType> tangentFaces)
        {
            GetSurroundingSmoothFaces(faceId, ref tangentFaces);

            // Failing faces are collected first and removed afterwards, because a list cannot
            // change while foreach is walking it.
            var toBeRemoved = new List<TagIdType>();
            foreach (TagIdType tgtFace in tangentFaces)
            {
                if (!DoesSatisfyPullDirectionCriteria(faceId, tgtFace))
                {
                    toBeRemoved.Add(tgtFace);
                }
            }

            foreach (TagIdType tgtFace in toBeRemoved)
            {
                tangentFaces.Remove(tgtFace);
            }

            // An index loop is used because faces are appended while the loop runs; re-reading
            // Count each pass makes newly added faces visited in turn, giving a breadth-first walk
            // over the tangent region.
            for (int index = 0; index < tangentFaces.Count; index++)
            {
                TagIdType tgtFace = tangentFaces[index];
                var surroundingFaces = new List<TagIdType>();
                GetSurroundingSmoothFaces(tgtFace, ref surroundingFaces);

                var tcomparer = new TagIdTypeComparer();
                foreach (var tagId in surroundingFaces)
                {
                    if (!tcomparer.Equals(tagId, faceId) && !tangentFaces.Contains(tagId, tcomparer))
                    {
                        if (DoesSatisfyPullDirectionCriteria(faceId, tagId))
                        {
                            tangentFaces.Add(tagId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds tangent chains and adds their faces to the face selection set. With pObj null
        /// every seed is rebuilt; otherwise only seeds whose path equals pObj under == are rebuilt.
        /// When propagation is off nothing is done, so only the seeds stay selected. A seed found
        /// inside another seed's chain is absorbed and removed from the seed list.
        /// </summary>
        private void SelectChain(PathedObject pObj)
        {
            if(!this.mTangentPropagation)
            {
                return;
            }

            // The faces state is looked up and cast without a null check, so it must exist.
            var sSet = ((this.GetCommandState(IDS_DRAFT_FACES_SEL_STATE) as SelectionCommandState).GetSelectionSet() as SelectionSet);

            List<PickDraftFaceData> userPickFacesToRemove = new List<PickDraftFaceData>();
            // Build tangent chain for faces
            foreach (PickDraftFaceData pdFace in this.mUserPickFaces)
            {
                // Seeds already marked as absorbed are skipped, so their chains are not rebuilt or
                // selected a second time.
                if(!userPickFacesToRemove.Contains(pdFace))
                {
                    TagIdType tagId = pdFace.PickFaceId;

                    if (pObj == null || pdFace.PathedObject == pObj)
                    {
                        pdFace.TangentFaces = new List<TagIdType>();
                        GetTangentFaces(tagId, ref pdFace.TangentFaces);

                        TagIdTypeComparer tcomparer = new TagIdTypeComparer();

                        foreach (var t in pdFace.TangentFaces)
                        {
                            PickDraftFaceData seedPDFace = null;

                            // A chained face that is also a seed is not added again; its seed
                            // record is marked for removal so the face is then owned only by the
                            // current chain.
                            if (this.mUserPickFaces.IsSeedFace(t, ref seedPDFace))
                            {
                                userPickFacesToRemove.Add(seedPDFace);
                                continue;
                            }

                            // The chained face's path is the seed's path with its last element
                            // replaced by that face, so it is selected in the same occurrence as
                            // the seed.
                            var face = (this.Document as FreewayDocument).GetEntityFromTag(t) as Face;
                            var nextPath = new PathedObject(pdFace.PathedObject);
                            nextPath.Pop();
                            nextPath.Push(face);

                            // The flag is raised around the Add so the resulting selection event
                            // is ignored by CommandStateEventSink and does not turn the chained
                            // face into a new seed.
                            this.mbSelfSelecting = true;
                            if (!sSet.Contains(nextPath))
                            {
                                sSet.Add(nextPath);
                            }
                            this.mbSelfSelecting = false;
                        }
                    }
                }
            }

            // Absorbed seeds are removed only after the loop, since the seed list is being
            // enumerated above.
            foreach (var p in userPickFacesToRemove)
            {
                this.mUserPickFaces.Remove(p);
            }
        }

        /// <summary>
        /// Callback Snippet Companion.
        /// Triggered when the draft state receives selection from the user, either due to a pick action by the user,
        /// which clears all previous existing faces already selected; or by cntl+pick which modifies the previously
        /// selected set of faces.
        /// </summary>
        /// <param name="selCmdState"></param>
        /// <param name="args"></param>
        /// <param name="bUseLastSelectionFromSetOnly"></param>
        private void OnDraftFaceSelected(SelectionCommandState selCmdState, SelectionCommandStateEventArgs args, bool bUseLastSelectionFromSetOnly)
        {
            // Only the event sink calls this, and it passes true, so only the newest pick is added
            // as a seed and only that seed is chained. The other branch rebuilds from the whole
            // set: faces in a different occurrence than the first seed are removed from the set,
            // the rest are appended as seeds, and then every seed is chained.
            if (bUseLastSelectionFromSetOnly)
            {
                var lastSelection = args.mLastSelection;

                var sInfoStd = selCmdState.GetSelectedEntityInfo(lastSelection.PathedObject) as SelectedFaceInformation;
                var pickFaceData = new PickDraftFaceData();
                pickFaceData.PickFaceId = sInfoStd.mFaceId;
                pickFaceData.PathedObject = lastSelection.PathedObject;
                this.mUserPickFaces.Add(pickFaceData);

                SelectChain(lastSelection.PathedObject);
            }
            else
            {
                var selSet = (selCmdState.GetSelectionSet() as SelectionSet);
                var newlyAddedPathObjects = new List<PathedObject>();

                foreach (PathedObject pObj in selSet)
                {
                    var sInfoStd = selCmdState.GetSelectedEntityInfo(pObj) as SelectedFaceInformation;

                    // The first seed's occurrence is the only one allowed; while the list is
                    // empty, the face being added sets that occurrence.
                    if (this.mUserPickFaces.Count > 0)
                    {
                        var fo1 = new FreewayOccurrencePath(pObj);
                        var fo2 = new FreewayOccurrencePath(this.mUserPickFaces[0].PathedObject);
                        if (fo1 != fo2)
                        {
                            newlyAddedPathObjects.Add(pObj);
                            continue;
                        }
                    }

                    var pickFaceData = new PickDraftFaceData();
                    pickFaceData.PickFaceId = sInfoStd.mFaceId;
                    pickFaceData.PathedObject = pObj;
                    this.mUserPickFaces.Add(pickFaceData);
                }

                // The removals are flagged as self-made so the sink does not treat them as user
                // deselections.
                this.mbSelfSelecting = true;
                foreach (PathedObject pObj in newlyAddedPathObjects)
                {
                    if (selSet.Contains(pObj))
                    {
                        selSet.Remove(pObj);
                    }
                }
                this.mbSelfSelecting = false;

                SelectChain(null);
            }

            // After the seeds change, the first face's plane and pick point are refreshed before
            // the angle handles are rebuilt, because those handles depend on them.
            this.ExtractFirstDraftFacePlane();

            this.RebuildAngleModifiers();
        }

        /// <summary>
        /// Refreshes the first-face plane, pick point and planarity flag from the first seed. When
        /// the selection set has no pick item for that path, a random point on the face is used
        /// instead. With no seeds, the plane becomes null and the flag stays false.
        /// </summary>
        private void ExtractFirstDraftFacePlane()
        {
            mbActiveFirstFaceIsPlane = false;
            if (this.mUserPickFaces.Count > 0)
            {
                var selSet = (this.GetCommandState(IDS_DRAFT_FACES_SEL_STATE) as SelectionCommandState).GetSelectionSet() as FreewaySelectionSet;
                var pat = this.mUserPickFaces[0].PathedObject;
                var pickItem = selSet.GetPickItem(pat);

                if (pickItem == null)
                {
                    pickItem = FreewaySelectionSet.GenerateRandomPickItemOnEntity(pat);
                }

                this.mActiveFirstFacePlane = GetPlane(pat, pickItem, true);
                mFirstPlaneFacePickPoint = pickItem.PointWorld;

                var face = pat.Object as Face;
                var provInfo = face.ProviderInformation as FreewayProviderInformationForFace;
                this.mbActiveFirstFaceIsPlane = FIBodyUtility.IsFacePlanar(provInfo.mFaceID);
            }
            else
            {
                this.mActiveFirstFacePlane = null;
            }
        }

        /// <summary>
        /// Removes every chained face that is not itself a seed from the face selection, then
        /// clears every chain. Callers run SelectChain(null) afterwards, so chains are rebuilt from
        /// scratch under the new neutral plane or options.
        /// </summary>
        private void UnselectChainedTangentFaces()
        {
            var sSet = ((this.GetCommandState(IDS_DRAFT_FACES_SEL_STATE) as SelectionCommandState).GetSelectionSet() as SelectionSet);

            foreach (PickDraftFaceData pdFace in this.mUserPickFaces)
            {
                if (pdFace.TangentFaces != null)
                {
                    var pObj = pdFace.PathedObject;

                    foreach (TagIdType t in pdFace.TangentFaces)
                    {
                        PickDraftFaceData seedPDFace = null;

                        if (this.mUserPickFaces.IsSeedFace(t, ref seedPDFace))
                        {
                            continue;
                        }

                        var face = (this.Document as FreewayDocument).GetEntityFromTag(t) as Face;
                        var nextPath = new PathedObject(pObj);
                        nextPath.Pop();
                        nextPath.Push(face);

                        this.mbSelfSelecting = true;
                        if (sSet.Contains(nextPath))
                        {
                            sSet.Remove(nextPath);
                        }
                        this.mbSelfSelecting = false;
                    }
                }

                pdFace.TangentFaces = null;
            }
        }

        /// <summary>
        /// Handles the user deselecting one face, which drops the whole pick it belongs to.
        /// IsChainedFace finds the seed whose chain holds the face, and IsSeedFace then overrides
        /// that result when the face is itself a seed. The other faces of that chain are removed
        /// from the selection, the chain is cleared, and the seed record is dropped.
        /// </summary>
        private void UnselectSingleChain(PathedObject pObj)
        {
            var sSet = ((this.GetCommandState(IDS_DRAFT_FACES_SEL_STATE) as SelectionCommandState).GetSelectionSet() as SelectionSet);

            var face = pObj.Object as Face;
            var provInfo = face.ProviderInformation as FreewayProviderInformationForFace;

            PickDraftFaceData pdFace = null;

            bool bIsChained = this.mUserPickFaces.IsChainedFace(provInfo.mFaceID, ref pdFace);

            this.mUserPickFaces.IsSeedFace(provInfo.mFaceID, ref pdFace);

            {
                if (pdFace.TangentFaces != null)
                {
                    // When a chained face was clicked, it is swapped for the seed in the chain
                    // list, so the loop below also removes the seed from the selection while
                    // skipping the clicked face, which the selection state has already removed.
                    if (bIsChained)
                    {
                        pdFace.TangentFaces.Remove(provInfo.mFaceID);
                        pdFace.TangentFaces.Add(pdFace.PickFaceId);
                    }

                    TagIdTypeComparer tcomparer = new TagIdTypeComparer();

                    foreach (TagIdType t in pdFace.TangentFaces)
                    {
                        if (!tcomparer.Equals(provInfo.mFaceID, t))
                        {
                            var f = (this.Document as FreewayDocument).GetEntityFromTag(t) as Face;
                            var nextPath = new PathedObject(pObj);
                            nextPath.Pop();
                            nextPath.Push(f);

                            this.mbSelfSelecting = true;
                            if (sSet.Contains(nextPath))
                            {
                                sSet.Remove(nextPath);
                            }
                            this.mbSelfSelecting = false;
                        }
                    }

                    // The whole pick is dropped, so clicking any face of a chain clears that chain
                    // entirely.
                    pdFace.TangentFaces = null;
                }

                this.mUserPickFaces.Remove(pdFace);
            }
        }

        /// <summary>
        /// Callback Snippet Companion.
        /// Triggered when the draft state receives deselection from the user, due to a pick action or cntl+pick
        /// over an entity for which a face was seleted in this command. 
        /// </summary>
        /// <param name="selCmdState"></param>
        /// <param name="args"></param>
        private void OnDraftFaceUnSelected(SelectionCommandState selCmdState, SelectionCommandStateEventArgs args)
        {
            var lastDeselection = args.mLastSelection;

            // The selected-entity info is read here but not used further; the deselection is
            // handled by face tag in UnselectSingleChain.
            var sInfoStd = selCmdState.GetSelectedEntityInfo(lastDeselection.PathedObject) as SelectedFaceInformation;
            this.UnselectSingleChain(lastDeselection.PathedObject);

            // After the seed list shrinks, the first face may now be another seed or none, so the
            // plane and handles are refreshed.
            this.ExtractFirstDraftFacePlane();

            this.RebuildAngleModifiers();
        }

        /// <summary>
        /// Decides at query time whether a pick is allowed on the face state. A face already owned
        /// by a seed or chain in the same occurrence passes at once, so clicks that deselect it get
        /// through. Any other face outside the first seed's occurrence is rejected. With a neutral
        /// plane set, planar faces parallel to it are rejected; cylindrical and conical faces pass
        /// only with the axis within 5° of the neutral normal, either way; remaining fillet faces
        /// are rejected; and every other face passes.
        /// </summary>
        private void FilterInputSelection(SelectionCommandState selCmdState, SelectionCommandStateEventArgs selStateEventArgs)
        {
            var selContext = selStateEventArgs.mSelectionEventContext as SelectionEventQueryContext;
            var lastSelection = selStateEventArgs.mLastSelection;

            //Basic check
            if (lastSelection.PathedObject == null)
            {
                return;
            }

            var pObj = lastSelection.PathedObject;
            var fo3d = new FreewayOccurrencePath(pObj);

            if ((selCmdState as FreewayCommandState).UniqueIdentifier == IDS_DRAFT_NEUTRAL_PLANE_SEL_STATE)
            {
                if (this.mUserPickFaces.Count > 0)
                {
                    return;
                }
            }
            else if ((selCmdState as FreewayCommandState).UniqueIdentifier == IDS_DRAFT_FACES_SEL_STATE)
            {
                var face = pObj.Object as Face;
                var provInfo = face.ProviderInformation as FreewayProviderInformationForFace;

                if (this.mUserPickFaces.Count > 0)
                {
                    {
                        PickDraftFaceData pdFace = null;
                        // Chains are searched before seeds; for this test only the owning seed's
                        // occurrence matters.
                        bool faceSelectedAlready = this.mUserPickFaces.IsChainedFace(provInfo.mFaceID, ref pdFace);

                        if (!faceSelectedAlready)
                        {
                            faceSelectedAlready = this.mUserPickFaces.IsSeedFace(provInfo.mFaceID, ref pdFace);
                        }

                        if (pdFace != null)
                        {
                            var fo1 = new FreewayOccurrencePath(pdFace.PathedObject);
                            if (fo3d == fo1)
                            {
                                return;
                            }
                        }
                    }

                    // A new face must lie in the same occurrence as the first seed; the draft
                    // request takes all its faces from one occurrence.
                    var fo2 = new FreewayOccurrencePath(this.mUserPickFaces[0].PathedObject);
                    if (fo3d != fo2)
                    {
                        selContext.IsPermitted = false;
                        return;
                    }
                }
                // At this point we are in a state where the graphical representation of the neutral plane is displayed
                // it is imperative that the graphical reference neutral plane is not parallel to the face being selected
                // we dont want the below logic to kick in if mNeutralWorldPlane is null (this will be the case when no 
                // neutral plane geometry is selected, this is a valid workflow)
                if (this.mNeutralWorldPlane != null)
                {
                    if (FIBodyUtility.IsFacePlanar(provInfo.mFaceID))
                    {
                        var boundedPlane = FIBodyUtility.GetPlaneInfo(provInfo.mFaceID);
                        // The face plane is mapped to world before it is compared with the neutral
                        // plane, which is kept in world space.
                        boundedPlane = boundedPlane.transformBy(fo3d.NetTransformation) as BoundedPlane;

                        if (mNeutralWorldPlane.isParallelTo(boundedPlane, Tol.defaultTol))
                        {
                            selContext.IsPermitted = false;
                            return;
                        }
                    }

                    if (FIBodyUtility.IsFaceCylindrical(provInfo.mFaceID))
                    {
                        var rad = 0.0;
                        var axisPt = new Point3d();
                        var axisVec = new Vector3d();
                        bool flipped = false;
                        bool bValid = false;
                        // When the cylinder data cannot be read, bValid stays false and the face
                        // is rejected.
                        if (FIBodyUtility.GetCylinderInfo(provInfo.mFaceID, ref rad, ref axisPt, ref axisVec, ref flipped))
                        {
                            var seedNormal = mNeutralWorldPlane.normal;
                            var cxformInv = fo3d.NetTransformation;
                            cxformInv.invert();
                            var seedNormalInOcc = cxformInv * seedNormal;
                            var angle = axisVec.angleTo(seedNormalInOcc);
                            if (angle < (5.0 * System.Math.PI / 180.0))
                            {
                                bValid = true;
                            }

                            if (System.Math.Abs(System.Math.PI - angle) < (5.0 * System.Math.PI / 180.0))
                            {
                                bValid = true;
                            }
                        }
                        // A cylindrical fillet face is decided here by its axis, before the fillet
                        // rejection below is reached.
                        selContext.IsPermitted = bValid;
                        return;
                    }

                    if (FIBodyUtility.IsFaceConical(provInfo.mFaceID))
                    {
                        var coneAxis = FIBodyUtility.GetConeAxis(provInfo.mFaceID);

                        var bValid = false;

                        var seedNormal = mNeutralWorldPlane.normal;
                        var cxformInv = fo3d.NetTransformation;
                        cxformInv.invert();
                        var seedNormalInOcc = cxformInv * seedNormal;

                        var angle = coneAxis.angleTo(seedNormalInOcc);

                        if (angle < (5.0 * System.Math.PI / 180.0))
                        {
                            bValid = true;
                        }

                        if (System.Math.Abs(System.Math.PI - angle) < (5.0 * System.Math.PI / 180.0))
                        {
                            bValid = true;
                        }

                        selContext.IsPermitted = bValid;
                        return;
                    }
                    
                    // reject filleted faces, since a filleted face normal vector changes at every point
                    if (FIBodyUtility.IsFilletFace(provInfo.mFaceID))
                    {
                        selContext.IsPermitted = false;
                    }
                }
            }
        }

        /// <summary>
        /// Callback Snippet Companion.
        /// Triggered when the selection of the neutral plane changes; updates the neutral plane, the glyph positions
        /// and the chained faces
        /// </summary>
        /// <param name="selCmdState"></param>
        /// <param name="args"></param>
        private void OnNeutralPlaneSelectionChanged(SelectionCommandState selCmdState, SelectionCommandStateEventArgs args)
        {
            // The neutral-plane state allows one selection, so only the first entry is used. A
            // non-empty set sets the plane and pick point, moves both glyphs to the pick point,
            // and rebuilds all chains, because the chaining criteria depend on the neutral plane.
            // An empty set clears the plane. Either way the arrow and angle handles are rebuilt
            // afterwards.
            var sSet = (selCmdState.GetSelectionSet() as FreewaySelectionSet);

            if (sSet.Count > 0)
            {
                var pickItem = sSet.GetPickItem(sSet[0]);
                // When the set holds no pick item for the entry, a random point on it is used, so
                // a pick point always exists.
                if (pickItem == null)
                {
                    pickItem = FreewaySelectionSet.GenerateRandomPickItemOnEntity(sSet[0]);
                }
                this.mNeutralWorldPlane = GetPlane(sSet[0], pickItem, true);
                this.mNeutralPlanePickPoint = pickItem.PointWorld;

                {
                    var plOpt = (this.GetCommandState(IDS_DRAFT_PULL_DIRECTION_STATE) as GenericOptionCommandState<RibbonCircularToggleBehavior, OptionNoGlyphBehavior, FlippingArrowModifierBehavior>);
                    
                    HUDPlaceManager.Instance(this.Document).SetGlyphPosition(plOpt, this.mNeutralPlanePickPoint);

                    var nSel = (this.GetCommandState(IDS_DRAFT_NEUTRAL_PLANE_SEL_STATE) as GlyphableSelectionCommandStateRbC);
                    HUDPlaceManager.Instance(this.Document).SetGlyphPosition(nSel, this.mNeutralPlanePickPoint);
                }

                var facesSelState = this.GetCommandState(IDS_DRAFT_FACES_SEL_STATE) as SelectionCommandState;
                // Chains are rebuilt only when the face state already has a selection set to work
                // on.
                if (facesSelState.GetSelectionSet() != null)
                {
                    this.UnselectChainedTangentFaces();
                    this.SelectChain(null);
                }
            }
            else
            {
                this.mNeutralWorldPlane = null;
            }

            this.RebuildPullDirectionModifier();

            this.RebuildAngleModifiers();
        }

        /// <summary>
        /// When the option for draft type gets changed the angular values eneterd for two way string get invalidated,
        /// hence rebuilding of the modifiers is requested
        /// </summary>
        /// <param name="optCmdState"></param>
        private void OnDraftTypeChanged(OptionsCommandState optCmdState)
        {
            // The selected option text is matched against the three resource strings; text
            // matching none of them leaves the draft type unchanged. The cached request is then
            // discarded and the handles rebuilt, so the second angle handle appears or disappears
            // with two-way mode.
            var activeOptionText = optCmdState.SelectedOption;
            if (activeOptionText == BodyModificationCommandsRes.DRAFT_TYPE_ONE_WAY)
            {
                this.mDraftType = DraftType.OneWay;
            }

            if (activeOptionText == BodyModificationCommandsRes.DRAFT_TYPE_TWO_WAY)
            {
                this.mDraftType = DraftType.TwoWay;
            }

            if (activeOptionText == BodyModificationCommandsRes.DRAFT_TYPE_SYMMETRIC)
            {
                this.mDraftType = DraftType.Symmetric;
            }
            this.PreRollbackPreviewForSelectionChange();

            this.RebuildAngleModifiers();
        }

        /// <summary>
        /// Switch tangency propagation on or off and rebuild the chained faces
        /// </summary>
        /// <param name="toggleCmdState"></param>
        /// <param name="newOption"></param>
        private void OnTangentPropagationChanged(GenericOptionCommandState<RibbonOnOffToggleBehavior, OptionNoGlyphBehavior, OptionNoModifierBehavior> toggleCmdState, string newOption)
        {
            // Any option other than the ON key turns propagation off.
            this.mTangentPropagation = newOption == IDS_DRAFT_TOGGLE_TGT_PROP_ON;

            // The preview is discarded because the set of drafted faces changes. The chains are
            // removed and then rebuilt, but when propagation is off SelectChain returns at once,
            // so only the seeds stay selected.
            this.PreRollbackPreviewForSelectionChange();

            this.UnselectChainedTangentFaces();
            this.SelectChain(null);
        }

        /// <summary>
        /// Flip the direction of the pull
        /// </summary>
        /// <param name="toggleCmdState"></param>
        /// <param name="newOption"></param>
        private void OnPullDirectionFlipped(GenericOptionCommandState<RibbonCircularToggleBehavior, OptionNoGlyphBehavior, FlippingArrowModifierBehavior> toggleCmdState, string newOption)
        {
            // The option text is matched against Dir2 and then Dir1; unmatched text keeps the
            // current direction.
            var optNoMod = BodyModificationCommandsRes.DRAFT_PULL_DIR_OPTION_DIR_2;
            if (newOption == optNoMod)
            {
                mPullDirection = PullDirection.Dir2;
            }

            optNoMod = BodyModificationCommandsRes.DRAFT_PULL_DIR_OPTION_DIR_1;
            if (newOption == optNoMod)
            {
                mPullDirection = PullDirection.Dir1;
            }

            // The cached request holds the old pull direction, so it is discarded before the
            // chains and handles are rebuilt for the new direction.
            this.PreRollbackPreviewForSelectionChange();
            {
                this.UnselectChainedTangentFaces();
                this.SelectChain(null);

                this.RebuildAngleModifiers();
            }
        }

        /// <summary>
        /// Called when the Angle values for the draft change, stores the new value of the changed angle
        /// </summary>
        /// <param name="angleCmdState"></param>
        /// <param name="angleArgs"></param>
        private void OnAngleValueModified(AngularValueCommandState angleCmdState, DistanceCommandStateEventArgs angleArgs)
        {
            // The value is stored in the angle matching the sender's identifier; senders with
            // other identifiers are ignored.
            if (angleCmdState.UniqueIdentifier == IDS_DRAFT_ANGLE1_STATE)
            {
                this.mDraftAngle1 = angleArgs.mValue;
            }

            if (angleCmdState.UniqueIdentifier == IDS_DRAFT_ANGLE2_STATE)
            {
                this.mDraftAngle2 = angleArgs.mValue;
            }
        }

        /// <summary>
        /// Routes every state event. A next-selection query after the neutral plane moves on to the
        /// faces state and returns. Selection events are dropped while self-selecting; otherwise
        /// queries go to the filter, and select, unselect and deselect-all go to the handler for
        /// the sender's state. Option events set the rollback block on pre-change or click start,
        /// and clear it when the change completes. Angle events store the value and may mark an
        /// angle as entered.
        /// </summary>
        public override void CommandStateEventSink(System.Object sender, CommandStateEventArgs cmdEventArgs)
        {
            if (cmdEventArgs is QueryNextSelectionStateOnCompletionArgs)
            {
                var selState = sender as SelectionCommandState;
                // Only completion of the neutral-plane state redirects; other states keep their
                // default next state.
                if (selState.UniqueIdentifier == IDS_DRAFT_NEUTRAL_PLANE_SEL_STATE)
                {
                    (cmdEventArgs as QueryNextSelectionStateOnCompletionArgs).mNextSelStateToActivate =
                        this.GetCommandState(IDS_DRAFT_FACES_SEL_STATE) as SelectionCommandState;
                }

                return;
            }

            var selEventArgs = cmdEventArgs as SelectionCommandStateEventArgs;

            if (selEventArgs != null)
            {
                if (!this.mbSelfSelecting)
                {
                    var selState = sender as SelectionCommandState;

                    switch (selEventArgs.mSelectionStateContext)
                    {
                        case SelectionCommandStateEventArgs.SelectionStateContext.Query:
                            this.FilterInputSelection(selState, selEventArgs);
                            break;
                        case SelectionCommandStateEventArgs.SelectionStateContext.Selected:
                            {
                                if (selState.UniqueIdentifier == IDS_DRAFT_NEUTRAL_PLANE_SEL_STATE)
                                {
                                    this.OnNeutralPlaneSelectionChanged(selState, selEventArgs);
                                }
                                else if (selState.UniqueIdentifier == IDS_DRAFT_FACES_SEL_STATE)
                                {
                                    this.OnDraftFaceSelected(selState, selEventArgs, true);
                                }
                            }
                            break;
                        case SelectionCommandStateEventArgs.SelectionStateContext.SelectionGraphicsQuery:
                            // The translucent plane is built for whichever selection state asks;
                            // the neutral-plane state is the one set here to create selection
                            // graphics.
                            selEventArgs.mSelectionGraphicsNode = this.GetNeutralPlaneGraphicsSceneNode(selEventArgs.mLastSelection);
                            break;
                        case SelectionCommandStateEventArgs.SelectionStateContext.UnSelected:
                        case SelectionCommandStateEventArgs.SelectionStateContext.OnDeselectAll:
                            {
                                if (selState.UniqueIdentifier == IDS_DRAFT_NEUTRAL_PLANE_SEL_STATE)
                                {
                                    this.OnNeutralPlaneSelectionChanged(selState, selEventArgs);
                                }
                                else if (selState.UniqueIdentifier == IDS_DRAFT_FACES_SEL_STATE)
                                {
                                    this.OnDraftFaceUnSelected(selState, selEventArgs);
                                }
                            }
                            break;
                    }

                }
            }

            var optEventArgs = cmdEventArgs as OptionCommandStateEventArgs;

            if (optEventArgs != null)
            {
                if (optEventArgs.mContextArg == OptionCommandStateEventArgs.ContextArgs.PreOptionChange)
                {
                    this.mbForceRollbackForSelectionChange = true;
                    // Setting eventTriggersPreview here while requests are blocked makes the
                    // preview roll back before the option changes.
                    cmdEventArgs.eventTriggersPreview = true;
                }
                else if (optEventArgs.mContextArg == OptionCommandStateEventArgs.ContextArgs.OptionChanged)
                {
                    this.mbForceRollbackForSelectionChange = false;

                    // The sender is cast to OptionsCommandState and treated as a draft-type
                    // change.
                    this.OnDraftTypeChanged( sender as OptionsCommandState);
                }
            }

            var genericOptCmd = cmdEventArgs as GenericOptionCommandStateEventArgs;

            if (genericOptCmd != null)
            {
                if (genericOptCmd.mContextArg == GenericOptionCommandStateEventArgs.ContextArgs.OptionClickBeginning)
                {
                    this.mbForceRollbackForSelectionChange = true;
                    cmdEventArgs.eventTriggersPreview = true;
                }
                else
                {
                    this.mbForceRollbackForSelectionChange = false;

                    var state = sender as FreewayCommandState;

                    if (genericOptCmd.mContextArg == GenericOptionCommandStateEventArgs.ContextArgs.OptionChanged)
                    {
                        if (state.UniqueIdentifier == IDS_DRAFT_TANGENT_PROPAGATION_STATE)
                        {
                            this.OnTangentPropagationChanged(sender as GenericOptionCommandState
                                                                         <RibbonOnOffToggleBehavior,
                                                                             OptionNoGlyphBehavior,
                                                                             OptionNoModifierBehavior>,
                                                             genericOptCmd.mActiveOption);
                        }
                        else if (state.UniqueIdentifier == IDS_DRAFT_PULL_DIRECTION_STATE)
                        {
                            OnPullDirectionFlipped(sender as GenericOptionCommandState
                                                                         <RibbonCircularToggleBehavior,
                                                                             OptionNoGlyphBehavior,
                                                                             FlippingArrowModifierBehavior>,
                                                             genericOptCmd.mActiveOption);
                        }
                    }
                }
            }

            var angularCmd = cmdEventArgs as DistanceCommandStateEventArgs;

            if (angularCmd != null)
            {
                this.OnAngleValueModified(sender as AngularValueCommandState, angularCmd);

                // The flag is OR-ed, so once a valid angle has been seen it stays true even if the
                // angle is set back to zero later.
                mbAngleModified |= this.ValidAngleForDraft();
            }
        }

        /// <summary>
        /// Creates and registers every state in order: the neutral-plane selection, the face
        /// selection, the pull-direction toggle with its flipping arrow, the tangency toggle, two
        /// angle inputs and the draft-type options. Their UniqueIdentifier values tie them to the
        /// lookups and routing elsewhere in this class.
        /// </summary>
        protected override void CreateCommandStates()
        {
            #region CommandState for picking neutral plane

            var selState = new GlyphableSelectionCommandStateRbC(this.Application, this, "NeutralPlaneSet", true);
            
            // The neutral plane can be a face or a plane on a single part; it is the default
            // active state, takes one item only and draws its own selection graphics.
            selState.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.OnSinglePart |
                SelectionCommandState.SelectionCmdStateFilter.Face |
                SelectionCommandState.SelectionCmdStateFilter.Plane);

            selState.UniqueIdentifier = IDS_DRAFT_NEUTRAL_PLANE_SEL_STATE;
            selState.ControlText = BodyModificationCommandsRes.DRAFT_PLANE_CTRL_TEXT;
            selState.ControlRibbonGroupName = BodyModificationCommandsRes.DRAFT_PLANE_CTRL_GRP_TEXT;
            selState.DefaultActive = true;
            selState.MultiSelection = false;
            selState.CreatesSelectionGraphics = true;

            // Glyph button on screen
            selState.GlyphText = BodyModificationCommandsRes.DRAFT_PLANE_CTRL_TEXT;
            selState.Prompt =  BodyModificationCommandsRes.IDS_DRAFT_STEP1;

            this.AddCommandState(selState);

            #endregion CommandState for picking neutral plane

            #region CommandState for picking faces to be drafted/extracted

            var facesSelState = new SelectionCommandStateRbC(this.Application, this, "DraftFacesSet", true);

            // Draft faces are filtered to faces and planar faces; the face state is left out of
            // auto-selection.
            facesSelState.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.Face |
                                                     SelectionCommandState.SelectionCmdStateFilter.PlanarFace);

            facesSelState.UniqueIdentifier = IDS_DRAFT_FACES_SEL_STATE;
            facesSelState.ControlText = BodyModificationCommandsRes.DRAFT_FACES_CTRL_TEXT;
            facesSelState.ControlRibbonGroupName = BodyModificationCommandsRes.DRAFT_FACES_CTRL_GRP_TEXT;
            facesSelState.Prompt = BodyModificationCommandsRes.IDS_DRAFT_STEP2;
            facesSelState.ValidForAutoSelect = false;

            this.AddCommandState(facesSelState);

            #endregion CommandState for picking faces to be drafted/extracted

            #region CommandState for Options for Pull Direction for planar faces

            // Two options, Dir1 and Dir2, each with its own icon and arrow image; the
            // flipping-arrow behaviour lets the arrow glyph switch between them.
            var pullDirGenericCommandState = new GenericOptionCommandState<RibbonCircularToggleBehavior, OptionNoGlyphBehavior, FlippingArrowModifierBehavior>(this.Application, this);

            pullDirGenericCommandState.UniqueIdentifier = IDS_DRAFT_PULL_DIRECTION_STATE;
            pullDirGenericCommandState.ControlRibbonGroupName = BodyModificationCommandsRes.DRAFT_PULL_DIRECTION_CTRL_GRP_TEXT;
            pullDirGenericCommandState.GlyphPositionEnum = GlyphPositionEnum.Top;
            pullDirGenericCommandState.AddOption(BodyModificationCommandsRes.DRAFT_PULL_DIR_OPTION_DIR_1,
                  FreewayResource.IconDraftPullDirectionUp,
                  BodyModificationCommandsRes.DRAFT_PULL_DIR_OPTION_DIR_1,
                  FreewayResource.FlipUp);

            pullDirGenericCommandState.AddOption(BodyModificationCommandsRes.DRAFT_PULL_DIR_OPTION_DIR_2,
                 FreewayResource.IconDraftPullDirectionDown,
                 BodyModificationCommandsRes.DRAFT_PULL_DIR_OPTION_DIR_2,
                 FreewayResource.FlipDown);

            pullDirGenericCommandState.SelectionDependent = false;

            // The glyph is shifted by the size of the selection glyph background so it does not
            // cover the neutral-plane glyph placed at the same point.
            pullDirGenericCommandState.SetGlyphLevelShift(FreewayResource.SelGlyphBkgDef.Width, FreewayResource.SelGlyphBkgDef.Height);

            this.AddCommandState(pullDirGenericCommandState);

            #endregion CommandState for Options for Pull Direction for planar faces

            #region CommandState for alowing user to pick tangency propagation for draft

            var tanToggleCommandState = new GenericOptionCommandState<RibbonOnOffToggleBehavior, OptionNoGlyphBehavior, OptionNoModifierBehavior>(this.Application, this);

            tanToggleCommandState.UniqueIdentifier = IDS_DRAFT_TANGENT_PROPAGATION_STATE;
            tanToggleCommandState.ControlRibbonGroupName = CommandFrameworkRes.IDS_TANGENT_TOGGLE_TEXT;
            tanToggleCommandState.SelectionDependent = false;

            // Both options use the same icon and text; only the key tells ON and OFF apart in
            // OnTangentPropagationChanged.
            tanToggleCommandState.AddOption(IDS_DRAFT_TOGGLE_TGT_PROP_ON, FreewayResource.IconFilletDrag, CommandFrameworkRes.IDS_TANGENT_TOGGLE_TEXT, null);
            tanToggleCommandState.AddOption(IDS_DRAFT_TOGGLE_TGT_PROP_OFF, FreewayResource.IconFilletDrag, CommandFrameworkRes.IDS_TANGENT_TOGGLE_TEXT, null);

            this.AddCommandState(tanToggleCommandState);

            #endregion CommandState for alowing user to pick tangency propagation for draft

            #region CommandState for angular input for draft
            {
                var angleState = new AngularValueCommandState(this.Application, this);
                angleState.UniqueIdentifier = IDS_DRAFT_ANGLE1_STATE;
                angleState.ControlRibbonGroupName = BodyModificationCommandsRes.DRAFT_ANGLE1_CTRL_GRP_TEXT;
                // Negative values are allowed so the draft can tilt either way within the
                // modifier's ±90° limits.
                angleState.PositiveValuesOnly = false;
                this.AddCommandState(angleState);
            }

            {
                var angleState = new AngularValueCommandState(this.Application, this);
                angleState.UniqueIdentifier = IDS_DRAFT_ANGLE2_STATE;
                angleState.ControlRibbonGroupName = BodyModificationCommandsRes.DRAFT_ANGLE2_CTRL_GRP_TEXT;
                angleState.PositiveValuesOnly = false;
                this.AddCommandState(angleState);
            }

            #endregion CommandState for angular input for draft

            #region CommandState for draft type

            var selOptState = new GlyphableOptionCommandState(this.Application, this, true);

            selOptState.UniqueIdentifier = IDS_DRAFT_TYPE_STATE;
            selOptState.ControlRibbonGroupName =  BodyModificationCommandsRes.DRAFT_TYPE_CTRL_GRP_TEXT;
            // Pre-option-change events are fired so the sink can block requests and roll back the
            // preview before the type switches.
            selOptState.FirePreOptionChange = true;

            // One-way is registered as the default option; OnPostCommandStatesActivation selects
            // it again after activation.
            selOptState.AddCommandStateOption(Statics.GlyphMenuStruct(BodyModificationCommandsRes.DRAFT_TYPE_ONE_WAY, GlyphPositionEnum.Top), true);
            selOptState.AddCommandStateOption(Statics.GlyphMenuStruct(BodyModificationCommandsRes.DRAFT_TYPE_SYMMETRIC, GlyphPositionEnum.Top));
            selOptState.AddCommandStateOption(Statics.GlyphMenuStruct(BodyModificationCommandsRes.DRAFT_TYPE_TWO_WAY, GlyphPositionEnum.Top));

            selOptState.SetUIType(UIRepEnum.RIBBONBUTTONS);

            this.AddCommandState(selOptState);

            #endregion CommandState for draft type
        }

        /// <summary>
        /// An angle counts as entered when its size exceeds the equal-angle tolerance. The second
        /// angle counts only in two-way mode, so a non-zero second angle alone does not enable a
        /// one-way draft.
        /// </summary>
        private bool ValidAngleForDraft()
        {
            if (System.Math.Abs(this.mDraftAngle1) > Tol.defaultTol.equalAngle)
            {
                return true;
            }
            if (this.mDraftType == DraftType.TwoWay && System.Math.Abs(this.mDraftAngle2) > Tol.defaultTol.equalAngle)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A preview or commit runs only when no option change is under way and a valid angle has
        /// been entered at least once.
        /// </summary>
        protected override bool ValidateInputsForRequest(bool preview)
        {
            // Do not allow rollback preview when there is a change in the selection
            if (this.mbForceRollbackForSelectionChange)
            {
                return false;
            }

            return this.mbAngleModified;
        }

        /// <summary>
        /// Cleans up and drops the cached request, then lets the base class roll back the preview.
        /// The next ExecuteRequest then rebuilds the request from the current faces and options.
        /// </summary>
        protected override void PreRollbackPreviewForSelectionChange()
        {
            if (this.mDraftRequest != null)
            {
                var status = new FreewayStatus();
                this.mDraftRequest.CleanUp(ref status);

                this.mDraftRequest = null;
            }

            base.PreRollbackPreviewForSelectionChange();
        }

        protected override void OnCancel()
        {
            // The cached request is cleaned up before the base class cancels.
            this.PreRollbackPreviewForSelectionChange();

            base.OnCancel();
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            base.OnEnd(reason);

            // After the command ends, the request reference is dropped without a CleanUp call.
            this.mDraftRequest = null;
        }

        /// <summary>
        /// On first use, builds the request from the seeds and chains, the neutral plane, the draft
        /// type, the pull direction and the split side. Every call then sets both angles and the
        /// preview flag, submits the request to the document and redraws. The neutral plane must be
        /// set before the first call, since its point and normal are read without a null check.
        /// </summary>
        protected override void ExecuteRequest(bool preview, ref FreewayStatus status)
        {
            var doc = Application.ActiveDocument as FreewayDocument;
            var c = (doc.ActiveSheet as FreewaySheet3D).Freeway3DCreationContext.ActiveComponent;

            if (this.mDraftRequest == null)
            {
                this.mDraftRequest = new FIDraftFaceRequest(doc, c, false);
                Dictionary<TagIdType, FreewayOccurrencePath> facesToBeDrafted = new Dictionary<TagIdType, FreewayOccurrencePath>();

                foreach (PickDraftFaceData pd in this.mUserPickFaces)
                {
                    var facePath = new FreewayOccurrencePath(pd.PathedObject);

                    // Each seed and chained face maps to its seed's occurrence path. Assigning
                    // through the indexer means a tag already present is overwritten instead of
                    // throwing.
                    facesToBeDrafted[pd.PickFaceId] = facePath;

                    if (pd.TangentFaces != null)
                    {
                        foreach (TagIdType tgtFace in pd.TangentFaces)
                        {
                            facesToBeDrafted[tgtFace] = facePath;
                        }
                    }
                }

                this.mDraftRequest.SetFacesToBeDrafted(facesToBeDrafted);
                {
                    var neutralPlane = new Plane(this.mNeutralWorldPlane.pointOnPlane, this.mNeutralWorldPlane.normal);
                    this.mDraftRequest.SetNeutralWorldPlane(neutralPlane);
                }
                this.mDraftRequest.SetDraftType(this.mDraftType);
                this.mDraftRequest.SetPullDirection(this.mPullDirection);

                // The split side matches the pick point's side of the neutral plane: Dir1 above,
                // Dir2 below.
                if (this.IsPickPointAboveNeutralPlane())
                {
                    this.mDraftRequest.SetSplitDirection(PullDirection.Dir1);
                }
                else
                {
                    this.mDraftRequest.SetSplitDirection(PullDirection.Dir2);
                }
            }

            // Angles are set on every call, so dragging a handle only updates the existing request
            // instead of rebuilding it.
            this.mDraftRequest.SetDraftAngle1(mDraftAngle1);
            this.mDraftRequest.SetDraftAngle2(mDraftAngle2);

            this.mDraftRequest.Preview = preview;

            doc.ProcessChangeRequest(this.mDraftRequest, ref status);

            doc.Draw();
        }

        /// <summary>
        /// Resets the defaults after the states are activated: one-way type, pull direction Dir1,
        /// and tangent propagation on, with the toggle set to match. It also places the
        /// pull-direction and neutral-plane glyphs at the neutral pick point.
        /// </summary>
        protected override void OnPostCommandStatesActivation()
        {
            base.OnPostCommandStatesActivation();

            var typeState = (this.GetCommandState(IDS_DRAFT_TYPE_STATE) as OptionsCommandState);
            typeState.SelectedOption = BodyModificationCommandsRes.DRAFT_TYPE_ONE_WAY;

            var pullDirState = (this.GetCommandState(IDS_DRAFT_PULL_DIRECTION_STATE) as GenericOptionCommandState
                                                                                 <RibbonCircularToggleBehavior,
                                                                                     OptionNoGlyphBehavior,
                                                                                     FlippingArrowModifierBehavior>);
            pullDirState.ActiveOption = BodyModificationCommandsRes.DRAFT_PULL_DIR_OPTION_DIR_1;

            if (this.mNeutralWorldPlane == null)
            {
                // With no neutral plane yet, the anchor is the world point under the device
                // position 325 pixels from the right edge and 175 from the bottom of the default
                // window, so the glyphs start near the lower right.
                this.mNeutralPlanePickPoint = (this.Application.ActiveDocument.DefaultWindow as ModelWindow).DeviceToWorld(new Point2d(Application.ActiveDocument.DefaultWindow.Size.Width - 325, Application.ActiveDocument.DefaultWindow.Size.Height - 175));
            }
            var plOpt = (this.GetCommandState(IDS_DRAFT_PULL_DIRECTION_STATE) as GenericOptionCommandState<RibbonCircularToggleBehavior, OptionNoGlyphBehavior, FlippingArrowModifierBehavior>);
            HUDPlaceManager.Instance(this.Document).SetGlyphPosition(plOpt, this.mNeutralPlanePickPoint);

            var nSel = (this.GetCommandState(IDS_DRAFT_NEUTRAL_PLANE_SEL_STATE) as GlyphableSelectionCommandStateRbC);
            HUDPlaceManager.Instance(this.Document).SetGlyphPosition(nSel, this.mNeutralPlanePickPoint);

            this.mTangentPropagation = true;
            var tgtpropState = this.GetCommandState(IDS_DRAFT_TANGENT_PROPAGATION_STATE) as GenericOptionCommandState<RibbonOnOffToggleBehavior, OptionNoGlyphBehavior, OptionNoModifierBehavior>;
            tgtpropState.ActiveOption = IDS_DRAFT_TOGGLE_TGT_PROP_ON;
        }

        /// <summary>
        /// Create Geometry (one face) for display purposes
        /// </summary>
        public static Geometry CreateGeometry(IStorageProvider node, double lift,
                                              Point3d p1, Point3d p2, Point3d p3, Point3d p4, Vector3d normal, bool bReversed)
        {
            // Builds one quad lifted along the normal. The normal is normalized and scaled by
            // lift, and each corner is moved by that amount: with lift 0.5 and normal (0,0,2),
            // every corner rises by (0,0,0.5). The unreversed quad uses p1 to p4 with the normal;
            // the reversed one lists p4 to p1 with the normal negated, so it faces the other way.
            var normalToUse = -normal;

            var normalNew = new Vector3d();
            normalNew = normal;
            normalNew.normalize();
            normalNew *= lift;

            p1 += normalNew;
            p2 += normalNew;
            p3 += normalNew;
            p4 += normalNew;

            if (!bReversed)
            {
                var geom = new Triangles(node, TriangleFormat.Quad);
                geom.Positions = new float[]
                             {
                                 (float)p1.x, (float)p1.y, (float)p1.z,
                                 (float)p2.x, (float)p2.y, (float)p2.z,
                                 (float)p3.x, (float)p3.y, (float)p3.z,
                                 (float)p4.x, (float)p4.y, (float)p4.z,
                             };
                geom.Normals = new float[]
                             {
                                 (float)normal.x, (float)normal.y, (float)normal.z,
                                 (float)normal.x, (float)normal.y, (float)normal.z,
                                 (float)normal.x, (float)normal.y, (float)normal.z,
                                 (float)normal.x, (float)normal.y, (float)normal.z,
                             };
                geom.PrimitiveCount = 2;
                geom.Indices = new int[]
                                {
                                    0,   1,  2,     3,  0
                                };

                return geom;
            }
            else
            {
                var geom = new Triangles(node, TriangleFormat.Quad);
                geom.Positions = new float[]
                             {
                                 (float)p4.x, (float)p4.y, (float)p4.z,
                                 (float)p3.x, (float)p3.y, (float)p3.z,
                                 (float)p2.x, (float)p2.y, (float)p2.z,
                                 (float)p1.x, (float)p1.y, (float)p1.z,
                             };
                geom.Normals = new float[]
                             {
                                 (float) normalToUse.x, (float)normalToUse.y, (float)normalToUse.z,
                                 (float) normalToUse.x, (float)normalToUse.y, (float)normalToUse.z,
                                 (float) normalToUse.x, (float)normalToUse.y, (float)normalToUse.z,
                                 (float) normalToUse.x, (float)normalToUse.y, (float)normalToUse.z,
                             };
                geom.PrimitiveCount = 2;
                geom.Indices = new int[]
                                {
                                    0,   1,  2,     3,  0
                                };

                return geom;
            }
        }

        /// <summary>
        /// A face counts as a disc only when it has exactly one edge and that edge is circular; the
        /// arc is then returned through circ, and in every other case circ is null.
        /// </summary>
        private static bool IsFaceACircularDisc(TagIdType faceId, out CircArc3d circ)
        {
            circ = null;

            var edges = new List<TagIdType>();
            FIBodyUtility.GetAllEdges(faceId, ref edges, false);

            if (edges.Count != 1)
            {
                return false;
            }

            if (FIBodyUtility.IsEdgeCircular(edges[0]))
            {
                circ = FIBodyUtility.GetEdgeSegment(edges[0]) as CircArc3d;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the translucent pink marker for a selected neutral plane. A face's bounded plane
        /// comes from its local plane info, and a work plane's from its location; both are mapped
        /// to world. Faces are drawn at 0.3 of their size about the centre, work planes at full
        /// size. Two back-to-back quads are made so both sides show, and the group cannot be
        /// selected.
        /// </summary>
        private Node GetNeutralPlaneGraphicsSceneNode(Selection selection)
        {
            BoundedPlane boundingPlane = null;
            var fo = new FreewayOccurrencePath(selection.PathedObject);
            var face = selection.PathedObject.Object as Face;
            if (face != null)
            {
                var provInfo = face.ProviderInformation as FreewayProviderInformationForFace;
                var boundedPlane = FIBodyUtility.GetPlaneInfo(provInfo.mFaceID);
                var ca1 = default(CircArc3d);
                if (IsFaceACircularDisc(provInfo.mFaceID, out ca1))
                {
                    // For a disc, the rectangle is moved so its centre meets the circle's centre:
                    // moving point1 by the offset between the centres shifts the whole rectangle.
                    // A centre at (1,1,0) with a circle centred at (0,0,0) moves by (-1,-1,0).
                    var rotPoint = boundedPlane.point1;
                    var vecToCenter = ca1.center - boundedPlane.Center;
                    rotPoint += vecToCenter;

                    boundedPlane = new BoundedPlane(rotPoint, boundedPlane.directionU, boundedPlane.directionV);
                }

                boundingPlane = boundedPlane.transformBy(fo.NetTransformation) as BoundedPlane;
            }

            var workGeom = (selection.PathedObject.Object as WorkPlane);
            if (workGeom != null)
            {
                boundingPlane = workGeom.Location.transformBy(fo.NetTransformation) as BoundedPlane;
            }

            // Faces are drawn at 0.3 of their bounded size about the centre; work planes keep
            // their own size.
            var scaleFactor = (workGeom == null) ? 0.3 : 1.0;
            // Scaling about the centre shrinks the face's rectangle evenly on all sides; with
            // factor 1.0 a work plane keeps its own size.
            var scalingPoint = boundingPlane.Center;
            boundingPlane = boundingPlane.scaleBy(scaleFactor, scalingPoint) as BoundedPlane;

            var p1 = boundingPlane.point1;
            var p2 = boundingPlane.point2;
            var p3 = boundingPlane.point3;
            var p4 = boundingPlane.point4;

            var doc = (this.Document as FreewayDocument) as ModelDocument;
            Node node = doc.ActiveModelSheet.Scene.TopNode;
            var group = new Group(node._StorageProvider);
            group.UserData = this;

            var normal = boundingPlane.normal;

            // Two back-to-back quads with zero lift, one facing each way, make the plane visible
            // from both sides.
            Geometry geometry = CreateGeometry(group._StorageProvider, 0, p1, p2, p3, p4, normal, false);
            var instance = new Instance(geometry);
            group.AddNode(instance);

            geometry = CreateGeometry(group._StorageProvider, 0, p1, p2, p3, p4, normal, true);
            instance = new Instance(geometry);
            group.AddNode(instance);

            var colorT = Color.Pink;
            // The marker cannot be picked, either normally or by context pick, so it never becomes
            // a selection target itself.
            group.Attributes.SetSelectability(false, SelectabilityType.Selectable_All | SelectabilityType.Selectable_Context_Pick);

            var mat = new StdMaterial(group._StorageProvider);
            var atr = new AppearanceAttribute(mat);
            {
                mat.AmbientColor = colorT;
                mat.DiffuseColor = colorT;
                mat.EmissiveColor = colorT;
                mat.SpecularColor = colorT;
                // Every colour channel is pink, and opacity 0.2 keeps the model behind the plane
                // visible.
                mat.Opacity = 0.2f;
                group.Attributes.Add(atr);
            }

            return group;
        }

        #region IContextPageDisplayer Members

        /// <summary>
        /// Names used to find this command's context page: the plug-in name, the category and the
        /// localized page title.
        /// </summary>
        public string PluginName
        {
            get { return "FreewayBodyModificationCommandsPlugIn"; }
        }

        public string ContextPageCategoryName
        {
            get { return "States"; }
        }

        public string ContextPageName
        {
            get
            {
                return BodyModificationCommandsRes.IDS_TAPERFACE;
            }
        }

        /// <summary>
        /// Draws the part of the neutral/face intersection line that lies inside the first face's
        /// rectangle. It runs only when that face is planar and both planes are set. The line is
        /// intersected with the rectangle's four edges, and a segment is drawn only when exactly
        /// two hits are found; any other count, such as a line missing the rectangle, draws
        /// nothing.
        /// </summary>
        public void CreateGraphicalRepresentation(Group topNode, ref FreewayStatus status)
        {
            if (!mbActiveFirstFaceIsPlane || mActiveFirstFacePlane == null || mNeutralWorldPlane == null)
            {
                return;
            }

            // Build the intersection between the two planes.
            var neutralPlane = new Plane(mNeutralWorldPlane.pointOnPlane, mNeutralWorldPlane.normal);
            var firstFacePlane = new Plane(mActiveFirstFacePlane.pointOnPlane, mActiveFirstFacePlane.normal);
            var li = neutralPlane.Intersection(firstFacePlane);

            var lineSegs = new LineSeg3d[]
                    {
                        new LineSeg3d(mActiveFirstFacePlane.point2, mActiveFirstFacePlane.point1),
                        new LineSeg3d(mActiveFirstFacePlane.point3, mActiveFirstFacePlane.point2),
                        new LineSeg3d(mActiveFirstFacePlane.point4, mActiveFirstFacePlane.point3),
                        new LineSeg3d(mActiveFirstFacePlane.point1, mActiveFirstFacePlane.point4)
                    };

            var intPoints = new List<Point3d>();

            // The intersection of the two planes is what we will render.
            foreach (LineSeg3d lineSeg in lineSegs)
            {
                var intPt = new Point3d();
                if (lineSeg.intersectWith(li, ref intPt, Tol.defaultTol))
                {
                    intPoints.Add(intPt);
                }
            }

            // Two hits mark where the line enters and leaves the rectangle; any other count leaves
            // no segment to draw.
            if (intPoints.Count != 2)
            {
                return;
            }

            topNode.AddNode(FreewayModifierGraphicsFactory.CreateLine(topNode, intPoints[0], intPoints[1], Color.DeepPink));
        }

        #endregion

        #endregion Member-Methods
    }
}
