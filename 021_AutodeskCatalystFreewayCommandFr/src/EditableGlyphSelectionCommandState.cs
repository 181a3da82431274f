/*
 * Keeps what the user picks during a selection command state as two ordered lists of ProfileUIData
 * entries, profiles and rails, each entry shown in the view by a numbered editable glyph with a
 * flyout menu. Select events from the base class run through
 * CreateProfileUIDataAndFireSelectedEvent, which appends a connected pick to the active profile or
 * to the rail, or else builds a new entry with an anchor point and a normal. Unselect events drop
 * the entry that holds the object. Glyph events activate an entry, renumber it from typed text,
 * swap it to the other list (possibly in a partner state), deselect it, or mark the next pick as a
 * new profile. mActiveProfile, both lists and the selection set are kept in step, and changes are
 * reported through FireCommandStateEvent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using Autodesk.Catalyst.Components.Adorners;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Modifiers;
using Autodesk.Catalyst.Components.Styles;
using Autodesk.Catalyst.Components.Styles.Objects;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.Properties;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Selection command state that shows editable glyphs for the selected profiles and rails
    /// </summary>
    public class EditableGlyphSelectionCommandState : SelectionCommandStateRbC
    {
        /// <summary>
        /// Decides which picks get chaining. Connected curves or edges are pulled in only when
        /// ChaningActive is true and the value is FOR_PROFILE_ONLY or FOR_PROFILE_AND_RAIL; the
        /// shown code has no branch for the other two values, so with them each pick stays a single
        /// entity.
        /// </summary>
        public enum ChaningSupportEnum
        {
            FOR_PROFILE_ONLY ,
            FOR_PROFILE_AND_RAIL,
            FOR_RAIL_ONLY,
            NONE
        };

        /// <summary>
        /// The entry whose glyph is highlighted and whose flyout and text-box handlers are
        /// attached, or null when none is. New picks may be merged into it, and the flyout and text
        /// handlers act on it rather than on the event sender.
        /// </summary>
        private ProfileUIData mActiveProfile;

        /// <summary>
        /// A swap goes to the partner state only when this flag is true and a partner is set;
        /// otherwise the entry just moves between this state's own two lists.
        /// </summary>
        private bool mSwapCommandStates = false;
        /// <summary>
        /// Partner state that receives swapped entries. Its own flag and partner must also be set
        /// for AddProfileUIDataEntry, run on the partner, to re-add the entities to the partner's
        /// selection set.
        /// </summary>
        private EditableGlyphSelectionCommandState mCommandStateForSwapping;
        public bool SwapCommandStates { get { return mSwapCommandStates; } set { mSwapCommandStates = value; } }
        public EditableGlyphSelectionCommandState CommandStateForSwapping { get { return mCommandStateForSwapping; } set { mCommandStateForSwapping = value; } }
        /// <summary>
        /// Internal profile type1 container in which control is given to the command to move around the entries
        /// </summary>
        private List<ProfileUIData> mProfileType1 = new List<ProfileUIData>();

        /// <summary>
        /// Internal profile type2 container in which control is given to the command to move around the entries
        /// </summary>
        private List<ProfileUIData> mProfileType2 = new List<ProfileUIData>();

        /// <summary>
        /// The profile filter is tested first, and the rail filter only when the profile filter
        /// rejects the object. With the default Any, a pick that passes is treated as a profile and
        /// the rail filter is never reached.
        /// </summary>
        private SelectionCommandState.SelectionCmdStateFilter mProfileSelectionFilter = SelectionCommandState.SelectionCmdStateFilter.Any;
        private SelectionCommandState.SelectionCmdStateFilter mRailSelectionFilter = SelectionCommandState.SelectionCmdStateFilter.Any;
        /// <summary>
        /// Chooses which kinds of pick get chaining; it has effect only while mbChaining is also
        /// true.
        /// </summary>
        private ChaningSupportEnum mChaningSupportEnum = ChaningSupportEnum.NONE;
        private bool mbChaining = false;

        /// <summary>
        /// Raised around the GetSelectionSet().Add calls this class makes itself, so that any
        /// selection handling that reaches CreateProfileUIDataAndFireSelectedEvent during those
        /// adds returns at once instead of building a second entry for the same objects.
        /// </summary>
        private bool mbSelfSelecting = false;
        /// <summary>
        /// Read only when a glyph is created, so setting it affects glyphs made afterwards and not
        /// existing ones.
        /// </summary>
        private bool mbForProfileAndRailSelection = false;
        /// <summary>
        /// One-shot flag set by the New Profile flyout item. The next pick skips merging into the
        /// active profile or the rail, and the flag is cleared by that same pick.
        /// </summary>
        private bool mbAddAsNextProfile = false;

        /// <summary>
        /// Starts with both lists empty, no active entry, chaining off and both filters at Any; all
        /// other set-up is left to the base class.
        /// </summary>
        public EditableGlyphSelectionCommandState(Application application, FreewayCmdInteractor interactor, string name,
                                                  bool useSelectionFromDefaultSet)
            : base(application, interactor, name, useSelectionFromDefaultSet)
        {
        }

        /// <summary>
        /// Write-only. It decides whether glyphs created from now on offer the Swap flyout option.
        /// </summary>
        public bool IsForRailAndProfileSelection
        {
            set
            {
                mbForProfileAndRailSelection = value;
            }
        }

        /// <summary>
        /// Return the live lists rather than copies, so a caller that edits them skips the glyph
        /// bookkeeping (numbering, activation and handlers) done in this class.
        /// </summary>
        public List<ProfileUIData> Profiles { get { return mProfileType1; } }
        public List<ProfileUIData> Rails { get { return mProfileType2; } }

        /// <summary>
        /// Decides which picks may become or extend a profile; see
        /// CreateProfileUIDataAndFireSelectedEvent for the order of the two filter tests.
        /// </summary>
        public void SetProfileFilters(SelectionCommandState.SelectionCmdStateFilter profileSelFilers)
        {
            mProfileSelectionFilter = profileSelFilers;
        }

        /// <summary>
        /// Used only for picks that the profile filter has already rejected.
        /// </summary>
        public void SetRailFilters(SelectionCommandState.SelectionCmdStateFilter railSelFilers)
        {
            mRailSelectionFilter = railSelFilers;
        }

        /// <summary>
        /// Read only in the chaining branch of CreateProfileUIDataAndFireSelectedEvent.
        /// </summary>
        public ChaningSupportEnum ChaningSupport
        {
            get {return mChaningSupportEnum; }
            set {mChaningSupportEnum = value;}
        }

        /// <summary>
        /// Together with ChaningSupport, decides whether a pick also pulls connected sketch curves
        /// or free edges into the same entry.
        /// </summary>
        public bool ChaningActive { get { return mbChaining; } set { mbChaining = value; } }

        /// <summary>
        /// The base class is deactivated first. When resuming, the glyphs, lists and active entry
        /// are kept so the state can carry on where it left off; otherwise every entry and its
        /// glyph is torn down.
        /// </summary>
        internal override void Deactivate(bool resuming)
        {
            base.Deactivate(resuming);
            if (!resuming)
            {
                // Clear all glyphs and command state data
                ClearProfileDataList(mProfileType1);
                // The rail list is cleared after the profile list. The selection set is not
                // touched here, only the glyphs and the entries.
                ClearProfileDataList(mProfileType2);
            }
        }

        /// <summary>
        /// For each entry, the active one is deactivated first so its flyout and text handlers are
        /// detached before its glyph is hidden. The list is cleared only after the loop, because
        /// removing items inside a foreach over the same list would throw.
        /// </summary>
        private void ClearProfileDataList(List<ProfileUIData> profList)
        {
            foreach (ProfileUIData profData in profList)
            {
                if (mActiveProfile != null && mActiveProfile == profData)
                {
                    DeActivateCurrentActivatedProfile();
                }
                // Hides the glyph and empties the entry's EntityList; the entry itself stays in
                // profList until the Clear below.
                DeleteProfileUIData(profData);
            }
            profList.Clear();
        }

        /// <summary>
        /// simple helper function for getting profile data from the glyph
        /// </summary>
        /// <param name="glyph"></param>
        /// <returns></returns>
        private ProfileUIData FindProfileFromGlyph(FreewayEditableGlyphWithFoutMenu glyph)
        {
            // Compares glyph references. The profile list is searched before the rail list, and
            // null comes back when the glyph belongs to neither list, for example one that was
            // already removed.
            foreach (ProfileUIData profileUIData in mProfileType1)
            {
                if (profileUIData.Glyph == glyph)
                {
                    return profileUIData;
                }
            }

            foreach (ProfileUIData profileUIData in mProfileType2)
            {
                if (profileUIData.Glyph == glyph)
                {
                    return profileUIData;
                }
            }
            return null;
        }

        /// <summary>
        /// simple helper function for getting profile data that contains the pathed object
        /// </summary>
        /// <param name="inputPathedObj"></param>
        /// <returns></returns>
        private ProfileUIData FindProfileFromPathedObject(PathedObject inputPathedObj)
        {
            // Uses List.Contains, so matching follows PathedObject equality. The first entry found
            // wins, profiles before rails, and null means the object is in no entry.
            foreach (ProfileUIData profileUIData in mProfileType1)
            {
                if (profileUIData.EntityList.Contains(inputPathedObj))
                {
                    return profileUIData;
                }
            }

            foreach (ProfileUIData profileUIData in mProfileType2)
            {
                if (profileUIData.EntityList.Contains(inputPathedObj))
                {
                    return profileUIData;
                }
            }
            return null;
        }

        /// <summary>
        /// Compare the pathed objects of profiles with input path objects
        /// </summary>
        /// <param name="inputProfList"></param>
        /// <param name="pathObjList"></param>
        /// <returns></returns>
        private bool DoesProfilesContainsPathedObject(List<ProfileUIData> inputProfList, List<PathedObject> pathObjList)
        {
            bool bRetVal = false;
            foreach (ProfileUIData profData in inputProfList)
            {
                foreach (PathedObject pathObjectInList in pathObjList)
                {
                    if (profData.EntityList.Contains(pathObjectInList))
                    {
                        bRetVal = true;
                        break;
                    }
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// The same image ActivateProfile and DeActivateCurrentActivatedProfile give to glyphs that
        /// are not the active one.
        /// </summary>
        public static Bitmap GetProfileGlyphImage()
        {
            return FreewayResource.SelectableDefImg;
        }

        public static Bitmap GetFlyOutGlyphImage()
        {
            return FreewayEditableGlyphWithFoutMenu.FlyOutGlyphBitmap;
        }

        /// <summary>
        /// Create a glyph for the Picked(new selection) profile object
        /// </summary>
        /// <param name="pickItem"></param>
        /// <param name="glyphType1">True - Profile type, False - Rail Type</param>
        /// <returns></returns>
        private FreewayEditableGlyphWithFoutMenu CreateGlyphForProfileUIData(PickItem pickItem, bool glyphType1)
        {
            // The glyph number is the 1-based slot the entry takes when it is appended to the
            // target list. For example, with two profiles already present, a new profile glyph is
            // labelled "3" and named "EditableGlyph3". Profile glyphs pass true as the glyph
            // constructor's last argument and rail glyphs pass false.
            int glyphIndexer = 0;
            bool IsOverirdeCreateFlyOutGlyph = true;
            if (glyphType1)
            {
                glyphIndexer = mProfileType1.Count + 1;
            }
            else
            {
                IsOverirdeCreateFlyOutGlyph = false;
                glyphIndexer = mProfileType2.Count + 1;
            }

            Bitmap defImage = null;
            Bitmap hiliteImage = null;

            // The label text only says whether the glyph is a profile or a rail; the number is set
            // separately through glyphIndexer.
            string glyphText = string.Empty;

            if (glyphType1)
            {
                glyphText = Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties.CommandFrameworkRes.IDS_GLYPH_TEXT_PROFILE;
            }
            else
            {
                glyphText = Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties.CommandFrameworkRes.IDS_GLYPH_TEXT_RAIL;
            }

            defImage = FreewayResource.SelGlyphBkgDef;
            hiliteImage = FreewayResource.SelGlyphBkgHilite;

            // The glyph sits at the pick's world point, not at the anchor point worked out later,
            // and both states use the same background pair here.
            FreewayGlyphStruct profileIndexGlyphStruct = new FreewayGlyphStruct(defImage,
                                                     hiliteImage, pickItem.PointWorld, "EditableGlyph" + glyphIndexer.ToString());
            profileIndexGlyphStruct.GlyphText = new Catalyst.Components.Display.Geometry.Text(Autodesk.Catalyst.Components.Interfaces.Storage.GlobalStorageProvider.Instance, glyphText);
            // Offsets the label by 40% in each direction from the glyph position.
            profileIndexGlyphStruct.AddTextOffsetPercent(0.4, 0.4);

            FreewayEditableGlyphWithFoutMenu glyph = new FreewayEditableGlyphWithFoutMenu(mApplication, profileIndexGlyphStruct ,
                                                                                            glyphIndexer.ToString(), IsOverirdeCreateFlyOutGlyph);
            // Options are added in the order Swap (when enabled), Deselect, New Profile.
            // glyph_OnFlyOutItemSelected matches the chosen item against these same resource
            // strings, so the texts must stay identical.
            if (mbForProfileAndRailSelection)
            {
                glyph.AddOption(Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Properties.Resources.IDS_GLYPH_SWAP);
            }
            glyph.AddOption(Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Properties.Resources.IDS_GLYPH_DESELECT);
            glyph.AddOption(Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Properties.Resources.IDS_GLYPH_NEWPROFILE);
            // Only the activation handler is attached here. The flyout and text-box handlers are
            // attached later, and only while the glyph belongs to mActiveProfile.
            glyph.Active = true;
            glyph.Show();

            // hook up the events
            glyph.OnEditableGlyphActivated += glyph_OnEditableGlyphActivated;
            return glyph;
        }

        /// <summary>
        /// Detaches the activation handler before hiding the glyph, so a hidden glyph can no longer
        /// make its entry active.
        /// </summary>
        private void DeleteGlyph(FreewayEditableGlyphWithFoutMenu glyphToRemove)
        {
            glyphToRemove.OnEditableGlyphActivated -= glyph_OnEditableGlyphActivated;
            glyphToRemove.Hide();
            glyphToRemove.Active = false;
            glyphToRemove = null;
        }

        /// <summary>
        /// Create the UI structure for profile Item
        /// </summary>
        /// <param name="pathObj"></param>
        /// <returns></returns>
        private ProfileUIData CreateProfileUIData(List<PathedObject> pathObjList, FreewayEditableGlyphWithFoutMenu glyph,
                                                 PickItem pickItem, Point3d nearestPoint, Vector3d normalDirection)
        {
            // Carries the entities, glyph, pick, anchor point and normal together, so a swap can
            // rebuild an entry for the other list without computing the geometry again.
            ProfileUIData profData = new ProfileUIData(pathObjList, glyph, pickItem, nearestPoint, normalDirection);
            return profData;
        }

        /// <summary>
        /// Empties EntityList as part of deletion. Any caller that must remove the entry's entities
        /// from the selection set has to do that before this call, as RemoveProfileUIDataEntry
        /// does.
        /// </summary>
        private void DeleteProfileUIData(ProfileUIData profData)
        {
            DeleteGlyph(profData.Glyph);
            profData.Glyph = null;
            profData.EntityList.Clear();
            profData.PickItem = null;
            profData = null;
        }

        /// <summary>
        /// Finds the point on the face's outer loop that is nearest the pick and returns it in
        /// world space through nearestPoint. The pick is first taken into the occurrence's local
        /// space with the inverse net transform, and for a sketch face also into sketch space with
        /// the inverse sketch transform. The result is then mapped back in the opposite order.
        /// </summary>
        private void GetPointOnClosestEdgeOfFace(PathedObject inputFacePathedObj, Point3d pickLocation, ref Point3d nearestPoint)
        {
            // Relies on the selected-entity info for a face being SelectedFaceInformation.
            SelectedFaceInformation seledtedFaceInformation = GetSelectedEntityInfo(inputFacePathedObj) as SelectedFaceInformation;
            Face face = seledtedFaceInformation.mFace;
            TagIdType faceId = seledtedFaceInformation.mFaceId;
            FreewayOccurrencePath lastOcc = new FreewayOccurrencePath(inputFacePathedObj);
            // If its sketch face, get the sketch transform to re-alter the point
            // Otherwise get the netTransform of the occurrences to bring the point in local space
            if (CreationalCommandUtil.IsEntitySketchProfile(face))
            {
                // Occurrence inverse first, then sketch inverse. The way back at the end runs
                // sketch transform first, then occurrence transform, so each step exactly undoes
                // the other.
                pickLocation = lastOcc.NetTransformation.getInverseOf() * pickLocation;
                Sketch sketch = face.Payload.Body.Owner as Sketch;
                Matrix3d tmpMat = sketch.Transform;
                tmpMat.invert();
                pickLocation = tmpMat * pickLocation;
                FIBodyUtility.GetPointOnNearestExternalLoopEdge(faceId, pickLocation, ref nearestPoint);
                // Using the matrix because the sketch is attached to a Model. Got Zero when using Model Transform
                Matrix3d mat = sketch.Transform;
                nearestPoint = mat * nearestPoint;
                // local to Global
                nearestPoint = lastOcc.NetTransformation * nearestPoint;
            }
            else
            {
                // A solid face only needs the occurrence transform: into local space for the
                // lookup, then back to world for the result.
                FIBodyUtility.GetPointOnNearestExternalLoopEdge(faceId, lastOcc.NetTransformation.getInverseOf() * pickLocation, ref nearestPoint);
                nearestPoint = lastOcc.NetTransformation * nearestPoint;
            }
        }


        /// <summary>
        /// Turns one selected object into glyph state. Picks made by this class itself return at
        /// once. Otherwise the object is first offered to the active profile or the rail. If
        /// neither takes it, a new entry is built with a glyph, possibly chained entities, a world
        /// anchor point and a normal; it is added to the profile or rail list and made active. A
        /// Selected event carrying both lists always closes the call, whether the pick was merged
        /// or became a new entry.
        /// </summary>
        private void CreateProfileUIDataAndFireSelectedEvent(PathedObject pathObj, Selection sel)
        {
            if (mbSelfSelecting)
            {
                return;
            }
            // A profile match wins. The rail filter is tried only when the object fails the
            // profile filter.
            bool isValidToAddAsProfile = SelectionCommandState.IsValidObjectForSelection(mProfileSelectionFilter, pathObj);

            bool isValidToAddAsRail = false;
            if (isValidToAddAsProfile == false)
            {
                isValidToAddAsRail = SelectionCommandState.IsValidObjectForSelection(mRailSelectionFilter, pathObj);
            }

            bool suessfullyAddedObjectToExisting = false;
            // Merging is tried only when New Profile was not requested. That request covers
            // exactly one pick, because the flag is cleared in the else branch.
            if (mbAddAsNextProfile == false)
            {
                // Joins a face, sketch curve or edge to the active profile when it touches an
                // entity already in it.
                if (isValidToAddAsProfile)
                    suessfullyAddedObjectToExisting = CheckAndAddToActivatedProfile(pathObj);

                // May also remove the current rail when the pick does not connect to either of its
                // ends, so the new rail entry built below replaces it.
                if (isValidToAddAsRail)
                    suessfullyAddedObjectToExisting = CheckAndAddToExistingRails(pathObj);
            }
            else
            {
                mbAddAsNextProfile = false;
            }

            // Not yet added to the Process selections
            if (!suessfullyAddedObjectToExisting)
            {
                // A ModelSelection carries the real pick point and normal. Any other selection
                // type gets a generated pick item on the entity, so the glyph and the fallback
                // normal come from that generated point.
                ModelSelection modelSel = sel as ModelSelection;
                PickItem pickItem = null;
                if (modelSel != null)
                {
                    pickItem = modelSel.PickItem;
                }
                else
                {
                    pickItem = FreewaySelectionSet.GenerateRandomPickItemOnEntity(pathObj);
                }

                // The zero vector means "not yet known". The branches below fill it only while it
                // is still zero, and the pick's own normal is the last fallback.
                Vector3d normalDirection = Vector3d.kZeroVec;

                // Made before the entry joins its list, so the glyph's number is the list count
                // plus one.
                FreewayEditableGlyphWithFoutMenu glyph = CreateGlyphForProfileUIData(pickItem, isValidToAddAsProfile);

                // The entry's entities start with the pick itself; chaining may add more objects
                // that are now in the selection set.
                List<PathedObject> addedPathObjs = new List<PathedObject>();
                addedPathObjs.Add(pathObj);
                if (mbChaining)
                {
                    if (mChaningSupportEnum == ChaningSupportEnum.FOR_PROFILE_ONLY ||
                        mChaningSupportEnum == ChaningSupportEnum.FOR_PROFILE_AND_RAIL)
                    {
                        // Check if pickItem.Entity is a sketch. if so send the tangent and cache the pick point on the line
                        if (pathObj.Object is SketchCurve)
                        {
                            // Every sketch curve connected to the picked one is collected. Each
                            // one other than the picked curve gets a copy of the pick's path with
                            // its last element replaced, so it keeps the same occurrence path.
                            // Only curves not yet in the selection set are added there and to the
                            // entry.
                            SketchCurve sketchCurve = pathObj.Object as SketchCurve;
                            List<SketchCurve> allCurves = new List<SketchCurve>();
                            ChainUtil.GetConnectedSketchCurves(sketchCurve, ref allCurves);
                            // Add all the sketch curves to the selection set
                            foreach (SketchCurve copySketchCurve in allCurves)
                            {
                                PathedObject pObj = pathObj;
                                if (copySketchCurve != sketchCurve)
                                {
                                    pObj = new PathedObject(pathObj);
                                    pObj.Pop();
                                    pObj.Push(copySketchCurve);
                                    if (!GetSelectionSet().Contains(pObj))
                                    {
                                        // Keeps this Add from coming back in as a separate pick
                                        // with its own entry.
                                        mbSelfSelecting = true;
                                        GetSelectionSet().Add(pObj);
                                        addedPathObjs.Add(pObj);
                                        mbSelfSelecting = false;
                                    }
                                }
                            }

                            // The normal is the vector (0, 0, 1) taken through the sketch
                            // transform and then the occurrence's net transform, giving the sketch
                            // plane's normal in world space.
                            FreewayOccurrencePath lastOcc = new FreewayOccurrencePath(pathObj);
                            Matrix3d mat = lastOcc.NetTransformation * sketchCurve.Sketch.Transform;
                            Vector3d yAxis = new Vector3d(0,0,1);
                            normalDirection = mat * yAxis;
                        }
                        // Check if the PickItem.Entity is an edge, if so then get faces of connecting edges
                        else if (pathObj.Object is Edge)
                        {
                            // A closed edge is kept on its own. An open edge also pulls in its
                            // connected free edges, each given the pick's occurrence path in the
                            // same way as the sketch-curve case above.
                            Edge frwyEdgeTmp = pathObj.Object as Edge;
                            FreewayDocument frwyDoc = CmdInteractor.Document as FreewayDocument;
                            SelectedEdgeInformation seledtedEdgeInformation = GetSelectedEntityInfo(pathObj) as SelectedEdgeInformation;
                            bool edgeClosed = frwyEdgeTmp.Curve.isClosed();
                            if (!edgeClosed)
                            {
                                List<TagIdType> edgeTagIdList = new List<TagIdType>();
                                FIBodyUtility.GetConnectedFreeEdges(seledtedEdgeInformation.mEdgeId, ref edgeTagIdList);

                                foreach (TagIdType edgeTagID in edgeTagIdList)
                                {
                                    // Free edges come back as tags and are turned into entities
                                    // through the command document.
                                    Edge frwyEdge = frwyDoc.GetEntityFromTag(edgeTagID) as Edge;
                                    PathedObject pObj = new PathedObject(pathObj);
                                    pObj.Pop();
                                    pObj.Push(frwyEdge);
                                    if (!GetSelectionSet().Contains(pObj))
                                    {
                                        mbSelfSelecting = true;
                                        GetSelectionSet().Add(pObj);
                                        addedPathObjs.Add(pObj);
                                        mbSelfSelecting = false;
                                    }
                                }
                            }
                            // For each face next to the picked edge, the normal is edge tangent ×
                            // face normal at the pick, taken in local space and mapped back to
                            // world. Each pass overwrites normalDirection, so the direction from
                            // the last face in the list is the one kept.
                            FreewayOccurrencePath lastOcc = new FreewayOccurrencePath(pathObj);
                            Point3d pickLocation = lastOcc.NetTransformation.getInverseOf() * pickItem.PointWorld;
                            List<TagIdType> selElemFaceIdList = new List<TagIdType>();
                            FIBodyUtility.GetFacesFromEdge(seledtedEdgeInformation.mEdgeId, ref selElemFaceIdList);
                            foreach (TagIdType faceId in selElemFaceIdList)
                            {
                                Vector3d normAtPt = FIBodyUtility.GetNormalAxisInfo(faceId, pickLocation).direction.normal();
                                Vector3d tangentVector = new Vector3d();
                                FIBodyUtility.GetEdgeTangent(seledtedEdgeInformation.mEdgeId, faceId, pickLocation, ref tangentVector);
                                Vector3d cross = tangentVector.crossProduct(normAtPt);
                                cross.normalize();
                                normalDirection = lastOcc.NetTransformation * cross;
                            }
                        }
                    }
                }

                // The anchor defaults to the pick point; faces, edges and sketch curves replace it
                // below.
                Point3d nearestPoint = pickItem.PointWorld;

                if (suessfullyAddedObjectToExisting == false)
                {
                    if (isValidToAddAsProfile)
                    {
                        // Face anchor: the nearest point on the face's outer loop, already
                        // returned in world space.
                        if (pathObj.Object is Face)
                        {
                            GetPointOnClosestEdgeOfFace(pathObj, pickItem.PointWorld, ref nearestPoint);
                        }
                        else if (pathObj.Object is Edge)
                        {
                            // Edge anchor: the edge's start position, first in local space and
                            // then mapped to world at the end of this branch.
                            SelectedEdgeInformation seledtedEdgeInformation = GetSelectedEntityInfo(pathObj) as SelectedEdgeInformation;
                            nearestPoint = FIBodyUtility.GetEdgeStartPos(seledtedEdgeInformation.mEdgeId);

                            FreewayOccurrencePath lastOcc = new FreewayOccurrencePath(pathObj);
                            // With no chaining normal, the normal is tangent × face normal at the
                            // start point, using the first face next to the edge. An edge with no
                            // faces leaves the zero vector, which stays zero after the transform
                            // and falls through to the pick normal below.
                            if (normalDirection.isZero())
                            {
                                List<TagIdType> faceIdList = new List<TagIdType>();
                                FIBodyUtility.GetFacesFromEdge(seledtedEdgeInformation.mEdgeId, ref faceIdList);
                                if (faceIdList.Count > 0)
                                {
                                    Vector3d edgeTangentAVec = Vector3d.kZeroVec;
                                    FIBodyUtility.GetEdgeTangent(seledtedEdgeInformation.mEdgeId, faceIdList[0], nearestPoint, ref edgeTangentAVec);
                                    Vector3d faceNormalAVec = FIBodyUtility.GetFaceNormalVector(faceIdList[0], nearestPoint);
                                    normalDirection = edgeTangentAVec.crossProduct(faceNormalAVec);
                                }
                                normalDirection = lastOcc.NetTransformation * normalDirection;
                            }
                            nearestPoint = lastOcc.NetTransformation * nearestPoint;
                        }
                        else if (pathObj.Object is SketchCurve)
                        {
                            // Sketch-curve anchor: the curve point at parameter 0.5, taken through
                            // the sketch transform and then the occurrence transform to reach
                            // world space.
                            SketchCurve sketchCurve = pathObj.Object as SketchCurve;

                            // Edge, sketch curves are already local and within the same occurrence set. get the nearest point on the curve.
                            nearestPoint = sketchCurve.Curve3d.evalPoint((double)0.5);

                            FreewayOccurrencePath lastOcc = new FreewayOccurrencePath(pathObj);
                            //for global access to the sketch birds'eye view we need to transform this point with the sketch transform
                            nearestPoint = sketchCurve.Sketch.Transform * nearestPoint;
                            nearestPoint = lastOcc.NetTransformation * nearestPoint;

                            // Without a chaining normal, the sketch plane's (0, 0, 1) axis in
                            // world space is used, the same value the chaining branch computes.
                            if (normalDirection.isZero())
                            {
                                Matrix3d mat = lastOcc.NetTransformation * sketchCurve.Sketch.Transform;
                                Vector3d yAxis = new Vector3d(0, 0, 1);
                                normalDirection = mat * yAxis;
                            }
                        }
                    }// is valid to add as Profile,Adding nearest point from the PickItem point

                    // The last fallback, used for example by non-profile picks, for which none of
                    // the branches above run.
                    if (normalDirection.isZero())
                    {
                        normalDirection = pickItem.NormalWorld;
                    }

                    // If its is valid to add to the profile then create UI data
                    // for both
                    ProfileUIData profData = CreateProfileUIData(addedPathObjs, glyph, pickItem, nearestPoint, normalDirection);
                    // The entry goes to the profile list when the profile filter accepted the
                    // pick, otherwise to the rail list. It is then made active with its flyout, so
                    // the next connected pick merges into it.
                    AddProfileUIDataEntry(profData, isValidToAddAsProfile);
                    ActivateProfile(profData, true);
                }
            }
            // Fire the Selected Event
            EditableGlyphSelCmdStateEventArgs evtArgs = new EditableGlyphSelCmdStateEventArgs(mProfileType1,
                                                                                              mProfileType2,
                                                                                              EditableGlyphSelCmdStateEventArgs.SelectionStateContext.Selected,
                                                                                              mActiveProfile);
            // Fired even when the pick was merged into an existing entry, so listeners always get
            // the current lists and active entry after a selection.
            FireCommandStateEvent(evtArgs);
        }
        
        /// <summary>
        /// ReachedInvalid is fired first, while the entry is still listed, so listeners can clear
        /// hover feedback. The entry is then removed together with its selection, the last entry
        /// left in the same list becomes active, and UnSelected is fired. When that list is now
        /// empty and the removed entry was active, mActiveProfile stays null.
        /// </summary>
        private void RemoveProfileUIDataAndFireDeselectEvent(ProfileUIData profObj, bool isFirstListItem)
        {
            // remove the entries of the entity ids as well because all the profile types deselection should
            // be choosable as new entities

            // Reset the glyphs indexing text
            EditableGlyphSelCmdStateEventArgs evtReordereArgs = new EditableGlyphSelCmdStateEventArgs(mProfileType1,
                                                                                                      mProfileType2,
                                                                                                      EditableGlyphSelCmdStateEventArgs.SelectionStateContext.ReachedInvalid,
                                                                                                      mActiveProfile);
            FireCommandStateEvent(evtReordereArgs);


            if (isFirstListItem)
            {
                RemoveProfileUIDataEntry(profObj, mProfileType1, true);
                // Make Last entry as the profile glyph to be active
                if (mProfileType1.Count > 0)
                {
                    // Runs even when the removed entry was not the active one, so activation moves
                    // to the last profile. For example, removing profile 1 of [1, 2, 3] makes the
                    // former 3, now numbered 2, active.
                    ActivateProfile(mProfileType1[mProfileType1.Count - 1], true); 
                }
            }
            else
            {
                RemoveProfileUIDataEntry(profObj, mProfileType2, true);
                // Make Last entry as the Rail glyph to be active, sa there can be only one rail!
                if (mProfileType2.Count > 0)
                {
                    ActivateProfile(mProfileType2[mProfileType2.Count - 1], true); 
                }
            }

            // Fire the Unselected Event
            EditableGlyphSelCmdStateEventArgs evtArgs = new EditableGlyphSelCmdStateEventArgs(mProfileType1,
                                                                                              mProfileType2,
                                                                                              EditableGlyphSelCmdStateEventArgs.SelectionStateContext.UnSelected,
                                                                                              mActiveProfile);
            FireCommandStateEvent(evtArgs);
        }


        /// <summary>
        /// Builds, without adding it anywhere, a new entry of the other kind. It gets a fresh
        /// glyph, a new list holding the same PathedObject references, and the old pick, anchor
        /// point and normal. The glyph number comes from the list counts of the state this is
        /// called on, which is why the partner's copy is used when swapping into the partner. This
        /// must run before the source entry is deleted, because deletion empties its EntityList.
        /// </summary>
        private ProfileUIData SwapProfileObjectToOtherType(ProfileUIData inProfile, bool isFirstListItem)
        {
            FreewayEditableGlyphWithFoutMenu glyph = CreateGlyphForProfileUIData(inProfile.PickItem, !isFirstListItem);
            List<PathedObject> pathObjList = new List<PathedObject>();
            foreach (PathedObject item in inProfile.EntityList)
            {
                pathObjList.Add(item);
            }
            ProfileUIData newData = CreateProfileUIData(pathObjList, glyph, inProfile.PickItem, inProfile.CachedPointOnClosestEdge, inProfile.NormalDirection);
            return newData;
        }

        /// <summary>
        /// Adding an entry already in the target list does nothing. A rail replaces any existing
        /// rail, removing the old one's entities from the selection set, so the rail list holds at
        /// most one entry after this call. For a swap into a partner state, that state is activated
        /// and the entities are added to its selection set under mbSelfSelecting, so they are not
        /// picked up a second time as new picks.
        /// </summary>
        private void AddProfileUIDataEntry(ProfileUIData profObj, bool addToType1List, bool forSwap = false)
        {
            List<ProfileUIData> profList = null;
            if (addToType1List)
            {
                profList = mProfileType1;
            }
            else
            {
                profList = mProfileType2;
            }

            // If its already there skip the repetition
            if (profList.Contains(profObj))
            {
                return;
            }

            // There can be only one rail
            if (addToType1List == false && mProfileType2.Count > 0)
            {
                // Remove from Selection set as well
                RemoveProfileUIDataEntry(mProfileType2[0], mProfileType2,true);
            }

            if (mSwapCommandStates && mCommandStateForSwapping != null)
            {
                if (forSwap)
                {
                    Activate(true);
                    mbSelfSelecting = true;
                    foreach (var item in profObj.EntityList)
                    {
                        GetSelectionSet().Add(item);
                    }
                    mbSelfSelecting = false;
                }
            }

            profList.Add(profObj);

        }

        /// <summary>
        /// The entry leaves its list before its entities leave the selection set, so any unselect
        /// handling reached from those removals finds no entry for them. Swaps within this state
        /// pass false so the entities stay selected while the entry changes lists. The glyph is
        /// deleted last, and then the remaining glyphs are renumbered from their new positions.
        /// </summary>
        private void RemoveProfileUIDataEntry(ProfileUIData profile, List<ProfileUIData> profDataList, bool removeFromSelectionSet)
        {
            profDataList.Remove(profile);

            // also remove the entities from the process SelectionSet

            if (removeFromSelectionSet)
            {
                foreach (PathedObject item in profile.EntityList)
                {
                    // Must come before DeleteProfileUIData, which empties EntityList.
                    GetSelectionSet().Remove(item);
                }
            }

            if (mActiveProfile != null && mActiveProfile == profile)
            {
                DeActivateCurrentActivatedProfile();
            }

            // Delete the Glyph
            DeleteProfileUIData(profile);
            UpdateAllProfileGlyphsIndexText();
        }

        /// <summary>
        /// Makes one entry the active one. Listeners get DeActiveOtherProfiles before the active
        /// entry changes. The handlers added here are removed when another entry is activated or
        /// in DeActivateCurrentActivatedProfile.
        /// </summary>
        private void ActivateProfile(ProfileUIData profile, bool createFlyOutGlyph)
        {
            EditableGlyphSelCmdStateEventArgs evtArgs = new EditableGlyphSelCmdStateEventArgs(mProfileType1,
                                                                                            mProfileType2,
                                                                                            EditableGlyphSelCmdStateEventArgs.SelectionStateContext.DeActiveOtherProfiles,
                                                                                            mActiveProfile);
            FireCommandStateEvent(evtArgs);


            // The previous active entry loses its highlight and handlers; its glyph stays enabled
            // so that a click can activate it again.
            if (mActiveProfile != null)
            {
                mActiveProfile.Glyph.SetImages(FreewayResource.SelectableDefImg, FreewayResource.SelectableDefImg);
                mActiveProfile.Glyph.OnFlyOutItemSelected -= glyph_OnFlyOutItemSelected;
                mActiveProfile.Glyph.OnTextBoxValueChanged -= glyph_OnTextBoxValueChanged;
                mActiveProfile.Glyph.OnTextBoxValueChangeValidQuery -= glyph_OnTextBoxValueChangeQuery;
            }
            // profile must be non-null and hold a glyph; the lines below use it without checking.
            mActiveProfile = profile;
                

            mActiveProfile.Glyph.SetImages(FreewayResource.SelectableHighImg,
                                                FreewayResource.SelectableHighImg);
            // hook up the flyout item selected event - to help with the swap and delete
            mActiveProfile.Glyph.OnFlyOutItemSelected += glyph_OnFlyOutItemSelected;
            mActiveProfile.Glyph.OnTextBoxValueChanged += glyph_OnTextBoxValueChanged;
            mActiveProfile.Glyph.OnTextBoxValueChangeValidQuery += glyph_OnTextBoxValueChangeQuery;

            // True for new, swapped and fallback activations, and false when the user clicked the
            // glyph, since that glyph is already on screen.
            if (createFlyOutGlyph)
            {
                profile.Glyph.CreateFlyOutGlyph();
            }
        }

        /// <summary>
        /// Unlike the handoff in ActivateProfile, this also disables the glyph and leaves no entry
        /// active. Callers use it before deleting the active entry, so its handlers are detached
        /// first.
        /// </summary>
        public void DeActivateCurrentActivatedProfile()
        {
            if (mActiveProfile != null)
            {
                mActiveProfile.Glyph.SetImages(FreewayResource.SelectableDefImg,
                                               FreewayResource.SelectableDefImg);
                mActiveProfile.Glyph.DisableGlyph();
                mActiveProfile.Glyph.OnFlyOutItemSelected -= glyph_OnFlyOutItemSelected;
                mActiveProfile.Glyph.OnTextBoxValueChanged -= glyph_OnTextBoxValueChanged;
                mActiveProfile.Glyph.OnTextBoxValueChangeValidQuery -= glyph_OnTextBoxValueChangeQuery;
                mActiveProfile = null;
            }
        }

        /// <summary>
        /// Checks If the pathObject can be added to the list that is highlighted
        /// </summary>
        /// <param name="inputPathObj"></param>
        /// <returns></returns>
        private bool CheckAndAddToActivatedProfile(PathedObject inputPathObj)
        {
            // Appends inputPathObj to the active entry when it touches any entity already there. A
            // face must share the same CI, be coplanar and be connected. A sketch curve must share
            // an endpoint with a sketch curve of the same CI. An edge must share a vertex with an
            // edge of the same CI, both edges being open. Any other object type, or no active
            // entry, gives false and no change.
            if (mActiveProfile == null)
                return false;

            bool retVal = false;

            if (inputPathObj.Object is Face)
            {
                foreach (PathedObject item in mActiveProfile.EntityList)
                {
                    // IsSelectionCoplanar needs a plane to fill; the plane it returns is not used
                    // afterwards.
                    Plane tmpViewPlane = null;
                    if (CreationalCommandUtil.DoPathedObjectBelongToSameCI(item,inputPathObj) &&
                       CreationalCommandUtil.IsSelectionCoplanar(item, inputPathObj, ref tmpViewPlane) &&
                       CreationalCommandUtil.AreFacesConnected(item, inputPathObj))
                    {
                        mActiveProfile.EntityList.Add(inputPathObj);
                        retVal = true;
                        break;
                    }
                }
            }
            else if (inputPathObj.Object is SketchCurve)
            {
                foreach (PathedObject item in mActiveProfile.EntityList)
                {
                    // if the item entity is not sketch curve, then skip curve selection
                    if (item.Object is SketchCurve && CreationalCommandUtil.DoPathedObjectBelongToSameCI(item, inputPathObj))
                    {
                        SketchCurve sketchCurve1 = item.Object as SketchCurve;
                        SketchCurve sketchCurve2 = inputPathObj.Object as SketchCurve;

                        // A curve missing its start or end point never merges here, so such curves
                        // always start their own entry.
                        if (sketchCurve1.StartPoint != null && sketchCurve1.EndPoint != null &&
                            sketchCurve2.StartPoint != null && sketchCurve2.EndPoint != null)
                        {
                            // if the Vertex matches add it
                            if ((sketchCurve1.StartPoint == sketchCurve2.StartPoint) ||
                               (sketchCurve1.StartPoint == sketchCurve2.EndPoint) ||
                               (sketchCurve1.EndPoint == sketchCurve2.StartPoint) ||
                               (sketchCurve1.EndPoint == sketchCurve2.EndPoint))
                            {
                                mActiveProfile.EntityList.Add(inputPathObj);
                                retVal = true;
                                break;
                            }
                        }
                    }
                }
            }
            else if (inputPathObj.Object is Edge)
            {
                foreach (PathedObject item in mActiveProfile.EntityList)
                {
                    // if the item entity is not an edge, then skip edge selection
                    if (item.Object is Edge && CreationalCommandUtil.DoPathedObjectBelongToSameCI(item, inputPathObj))
                    {
                        Edge edge1 = item.Object as Edge;
                        // Vertex ids are read through the edge's provider information, which is
                        // assumed to be FreewayProviderInformationForEdge.
                        FreewayProviderInformationForEdge frwyEdgeProv1 = edge1.ProviderInformation as FreewayProviderInformationForEdge;
                        TagIdType edge1StartVertexId = FIBodyUtility.GetEdgeStartVertex(frwyEdgeProv1.mEdgeID);
                        TagIdType edge1EndVertexId = FIBodyUtility.GetEdgeEndVertex(frwyEdgeProv1.mEdgeID);

                        Edge edge2 = inputPathObj.Object as Edge;
                        FreewayProviderInformationForEdge frwyEdgeProv2 = edge2.ProviderInformation as FreewayProviderInformationForEdge;
                        TagIdType edge2StartVertexId = FIBodyUtility.GetEdgeStartVertex(frwyEdgeProv2.mEdgeID);
                        TagIdType edge2EndVertexId = FIBodyUtility.GetEdgeEndVertex(frwyEdgeProv2.mEdgeID);

                        // Don't select closed Edges as connected curves.
                        if (FIBodyUtility.IsEdgeClosed(frwyEdgeProv1.mEdgeID) == false &&
                            FIBodyUtility.IsEdgeClosed(frwyEdgeProv2.mEdgeID) == false)
                        {
                            // if the Vertex matches add it
                            if ((edge1StartVertexId == edge2StartVertexId) ||
                               (edge1StartVertexId == edge2EndVertexId) ||
                               (edge1EndVertexId == edge2StartVertexId) ||
                               (edge1EndVertexId == edge2EndVertexId))
                            {
                                mActiveProfile.EntityList.Add(inputPathObj);
                                retVal = true;
                                break;
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Checks If the pathObject can be added to the existing rail
        /// </summary>
        /// <param name="inputPathObj"></param>
        /// <returns></returns>
        private bool CheckAndAddToExistingRails(PathedObject inputPathObj)
        {
            // Only the first rail entry is looked at, and a pick may join it only at either end of
            // its chain. For example, with rail [e1, e2], a pick e0 touching e1 gives [e0, e1,
            // e2], and a pick e3 touching e2 gives [e1, e2, e3]. A pick touching neither end
            // removes the whole rail and its selection and returns false, so the caller builds a
            // new rail from the pick alone.
            bool retVal = false;
            if (mProfileType2.Count > 0 && mProfileType2[0].EntityList.Count > 0)
            {
                PathedObject firstRailEdge = mProfileType2[0].EntityList[0];
                PathedObject lastRailEdge = mProfileType2[0].EntityList[mProfileType2[0].EntityList.Count-1];
                if (ChainUtil.AreCurvesConnected(firstRailEdge,inputPathObj)== true && 
                    CreationalCommandUtil.DoPathedObjectBelongToSameCI(firstRailEdge, inputPathObj))
                {
                    mProfileType2[0].EntityList.Insert(0,inputPathObj);
                    retVal = true;
                }
                else if (ChainUtil.AreCurvesConnected(lastRailEdge, inputPathObj) == true &&
                    CreationalCommandUtil.DoPathedObjectBelongToSameCI(lastRailEdge, inputPathObj))
                {
                    mProfileType2[0].EntityList.Add(inputPathObj);
                    retVal = true;
                }
                else
                {
                    RemoveProfileUIDataEntry(mProfileType2[0], mProfileType2, true);
                }
            }
            return retVal; 
        }


        /// <summary>
        /// Left empty so a single pick does not end the state. Selection is reported instead
        /// through the Selected event fired in CreateProfileUIDataAndFireSelectedEvent.
        /// </summary>
        protected override void FireSelectedEvent(SelectionEventContext context)
        {
            // Empty, to avoid firing of the StateCompleteEvent; the
            // SelectedEvent is fired based on the ProfileUIData Object added to the lists
        }
        
        /// <summary>
        /// The base class handles the pick first. Picks on heads-up display items return before any
        /// event or entry change, so clicking HUD controls never creates glyphs.
        /// </summary>
        protected override void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            base.selectionEvents_OnSelectionEventSelect(context);
            if (context.Selection.PathedObject.Object is HeadsUpDisplayItem ||
                context.Selection.PathedObject.Object is HeadsUpDisplay ||
                context.Selection.PathedObject.Object is HUDField)
            {
                return;
            }
            // ReachedInvalid goes out before the pick is processed, clearing any hover feedback in
            // the listeners.
            Selection sel = context.Selection as Selection;
            PathedObject pathObj = sel.PathedObject;
            // Fire a Reached Invalid to clear the selection of the individual hover selection if any
            EditableGlyphSelCmdStateEventArgs evtReordereArgs = new EditableGlyphSelCmdStateEventArgs(mProfileType1,
                                                                                          mProfileType2,
                                                                                          EditableGlyphSelCmdStateEventArgs.SelectionStateContext.ReachedInvalid,
                                                                                          mActiveProfile);
            FireCommandStateEvent(evtReordereArgs);
            CreateProfileUIDataAndFireSelectedEvent(pathObj, sel);
        }

        /// <summary>
        /// The whole entry holding the object is removed, not just that object. For example,
        /// unselecting f1 from a profile [f1, f2] also removes f2 from the selection set and
        /// deletes the glyph. An object held by no entry yields null, which neither list contains,
        /// so nothing happens.
        /// </summary>
        protected override void selectionEvents_OnSelectionEventUnSelect(SelectionEventContext context)
        {
            base.selectionEvents_OnSelectionEventUnSelect(context);
            PathedObject selPathedObj = context.Selection.PathedObject;
            List<PathedObject> pathObjList = new List<PathedObject>();
            pathObjList.Add(selPathedObj);
            ProfileUIData profData = FindProfileFromPathedObject(selPathedObj);
            if (mProfileType1.Contains(profData) || mProfileType2.Contains(profData))
            {
                bool isProf1List = false;
                if (mProfileType1.Contains(profData))
                {
                    isProf1List = true;
                }
                else
                {
                    isProf1List = false;
                }
                RemoveProfileUIDataAndFireDeselectEvent(profData, isProf1List);
            }
        }

        /// <summary>
        /// Rebuilds entries for objects already in the selection set when this state is activated,
        /// in set order. Only the last object uses the real pick from mLastSelection; the others
        /// get generated pick items. Objects already held by an entry are skipped. Each remaining
        /// object goes through the normal pick path, so connected objects may merge; for example,
        /// three connected coplanar faces can end up as one profile entry.
        /// </summary>
        protected override void FireSelCmdStateActivatedEvent(CommandStateEventArgs cmdStateEventArgs)
        {
            SelectionCommandStateEventArgs selCmdEventArgs = cmdStateEventArgs as SelectionCommandStateEventArgs;
            Selection modelSel = selCmdEventArgs.mLastSelection;
            for (int i = 0; i < selCmdEventArgs.mSelectionSet.Count; i++)
            {
                PickItem pickItem = null;
                PathedObject currPathObject = selCmdEventArgs.mSelectionSet[i];
                if (i == selCmdEventArgs.mSelectionSet.Count - 1)
                {
                    // mLastSelection is assumed to be a ModelSelection here.
                    pickItem = (modelSel as ModelSelection).PickItem;
                }
                else
                {
                    pickItem = FreewaySelectionSet.GenerateRandomPickItemOnEntity(currPathObject);
                }

                ModelSelection newLastSelection = new ModelSelection(new DefaultSelectionContext(), selCmdEventArgs.mSelectionSet[i], pickItem);
                bool alreadyExists = false;
                foreach (ProfileUIData profileUIData in mProfileType1)
                {
                    foreach (PathedObject pathObjInList in profileUIData.EntityList)
                    {
                        if (pathObjInList == currPathObject)
                        {
                            alreadyExists = true;
                            break;
                        }
                    }
                }

                if (!alreadyExists)
                { 
                    foreach (ProfileUIData profileUIData in mProfileType2)
                    {
                        foreach (PathedObject pathObjInList in profileUIData.EntityList)
                        {
                           if (pathObjInList == currPathObject)
                           {
                               alreadyExists = true;
                               break;
                           }
                        }
                    }
                }

                if (!alreadyExists)
                {
                    CreateProfileUIDataAndFireSelectedEvent(currPathObject, newLastSelection);
                }
            }
        }

        /// <summary>
        /// Called from any shown glyph. A click on a glyph that is not the active one makes its
        /// entry active without a new flyout and fires ProfileActivated. eventTriggersPreview is
        /// set to false for that event. Clicking the glyph that is already active does nothing.
        /// </summary>
        private void glyph_OnEditableGlyphActivated(FreewayGlyphEventContext context)
        {
            // helper logic to convert the incoming event to glyph that was selected
            FreewayEditableGlyphWithFoutMenu glyph = context.Sender as FreewayEditableGlyphWithFoutMenu;
            ProfileUIData profData = FindProfileFromGlyph(glyph);

            // Check if already active
            if (mActiveProfile == null ||
                mActiveProfile != null && mActiveProfile != profData)
            {
                ActivateProfile(profData, false);

                // this will fire a generic event to notify that the profiles got updated
                EditableGlyphSelCmdStateEventArgs evtReordereArgs = new EditableGlyphSelCmdStateEventArgs(mProfileType1,
                                                                                                  mProfileType2,
                                                                                                  EditableGlyphSelCmdStateEventArgs.SelectionStateContext.ProfileActivated,
                                                                                                  mActiveProfile);
                evtReordereArgs.eventTriggersPreview = false;
                FireCommandStateEvent(evtReordereArgs);
            }
        }

        /// <summary>
        /// Answers whether typed text is an acceptable new number for the active entry. Text that
        /// is not an integer, or falls outside 1..Count, is marked invalid; this code only ever
        /// clears mIsValid and never sets it. For profiles, the move is also tried out: a point
        /// object may sit only first or last. For example, with [P, A, B] where P is a point,
        /// typing 2 for P tries [A, P, B], finds P in the middle and rejects it. The original order
        /// is then put back.
        /// </summary>
        private void glyph_OnTextBoxValueChangeQuery(FreewayGlyphEventContext context)
        {
            FreewayEditableGlyphEventContext freewayBlyphTextChangedContext = context as FreewayEditableGlyphEventContext;

            string glyphIndex = freewayBlyphTextChangedContext.mTextBoxValue;
            int changedToIndex = 0;
            bool isParse = int.TryParse(glyphIndex, out changedToIndex);
            if (isParse)
            {
                ProfileUIData profData = mActiveProfile;
                if (mProfileType1.Contains(profData))
                {
                    ValidateProfileInList(changedToIndex, mProfileType1, freewayBlyphTextChangedContext);
                }
                else if (mProfileType2.Contains(profData))
                {
                    ValidateProfileInList(changedToIndex, mProfileType2, freewayBlyphTextChangedContext);
                }
                // If its acceptable validation, then check if points are included in the middle
                if (freewayBlyphTextChangedContext.mIsValid)
                {
                    // Reorder the location in the list temporarily
                    if (mProfileType1.Contains(profData))
                    {
                        // The original slot is saved so the trial move can be undone. Insert is
                        // safe here because the range check above has already passed.
                        int currOccuranceIndex = mProfileType1.IndexOf(profData);
                        mProfileType1.Remove(profData);
                        mProfileType1.Insert(changedToIndex-1, profData);
    
                        // Point objects are allowed only at the ends of the profile list.
                        // for rail(profile 2), none is required
                        foreach (ProfileUIData item in mProfileType1)
                        {
                            // Assumes every profile entry has at least one entity; only the first
                            // entity decides whether it counts as a point.
                            if (CommandsUtil.IsPointObject(item.EntityList[0]))
                            {
                                int index = mProfileType1.IndexOf(item);
                                if ((index > 0)
                                    && (index<mProfileType1.Count -1))
                                {
                                    freewayBlyphTextChangedContext.mIsValid = false;
                                    break;
                                }
                            }
                        }
                        // Reset the order to actual
                        mProfileType1.Remove(profData);
                        mProfileType1.Insert(currOccuranceIndex, profData);
                    }
                }
            }
            else
            {
                freewayBlyphTextChangedContext.mIsValid = false;
            }
        }

        // From the Commands UI when the glyph is changed -> Reorder the container
        private void glyph_OnTextBoxValueChanged(FreewayGlyphEventContext context)
        {
            // Applies a new number already accepted by the validation query. ReachedInvalid is
            // fired before the move and Reordered after it. For example, with [A, B, C] and C
            // active, typing 1 gives [C, A, B] and the glyphs are renumbered 1, 2, 3. An
            // out-of-range number leaves the order as it was, but both events are still fired.
            FreewayEditableGlyphEventContext freewayBlyphTextChangedContext = context as FreewayEditableGlyphEventContext;
            string glyphIndex = freewayBlyphTextChangedContext.mTextBoxValue;
            
            // Reorder always, after some validation
            int changedToIndex = 0;
            bool isParse = int.TryParse(glyphIndex, out changedToIndex);
            if (isParse)
            {
                EditableGlyphSelCmdStateEventArgs evtReordereArgs = new EditableGlyphSelCmdStateEventArgs(mProfileType1,
                                                                                                  mProfileType2,
                                                                                                  EditableGlyphSelCmdStateEventArgs.SelectionStateContext.ReachedInvalid,
                                                                                                  mActiveProfile);
                FireCommandStateEvent(evtReordereArgs);

                ProfileUIData profData = mActiveProfile;
                if (mProfileType1.Contains(profData))
                {
                    ReorderProfileInList(profData, changedToIndex, mProfileType1, freewayBlyphTextChangedContext);
                }
                else if (mProfileType2.Contains(profData))
                {
                    ReorderProfileInList(profData, changedToIndex, mProfileType2, freewayBlyphTextChangedContext);
                }

                // this will fire a generic event to notify that the profiles got updated
                EditableGlyphSelCmdStateEventArgs evtArgs = new EditableGlyphSelCmdStateEventArgs(mProfileType1,
                                                                                                  mProfileType2,
                                                                                                  EditableGlyphSelCmdStateEventArgs.SelectionStateContext.Reordered,
                                                                                                  mActiveProfile);
                FireCommandStateEvent(evtArgs);
            }
        }

        private void glyph_OnFlyOutItemSelected(FreewayGlyphEventContext context)
        {
            // The handler is attached only to the active glyph, so the entry being acted on is
            // mActiveProfile. isProfType1 stays true when that entry is in neither list.
            FreewayEditableGlyphEventContext freewayGlyphFlyoutItemSelectedContext = context as FreewayEditableGlyphEventContext;

            ProfileUIData profData = mActiveProfile;
            bool isProfType1 = true;
            string flyoutItemSelected = freewayGlyphFlyoutItemSelectedContext.GlyphFlyoutID;

            if (mProfileType1.Contains(profData))
            {
                isProfType1 = true;
            }
            else if (mProfileType2.Contains(profData))
            {
                 isProfType1 = false;
            }
            // Only the first entity decides whether a swap is allowed. A rail may become a profile
            // only when it starts with a face or a sketch curve, and a profile may not become a
            // rail when it starts with a point object.
            if (flyoutItemSelected == Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Properties.Resources.IDS_GLYPH_SWAP)
            {
                bool bUnableToSwitch = false;
                if (isProfType1 == false)
                {
                    if (!(profData.EntityList[0].Object is Face) &&
                        !(profData.EntityList[0].Object is SketchCurve))
                    {
                        bUnableToSwitch = true;
                    }
                }
                if (isProfType1)
                {
                    if (CommandsUtil.IsPointObject(profData.EntityList[0]))
                    {
                        bUnableToSwitch = true;
                    }
                }

                if (!bUnableToSwitch)
                {
                    EditableGlyphSelCmdStateEventArgs evtReordereArgs = new EditableGlyphSelCmdStateEventArgs(mProfileType1,
                                                                                                  mProfileType2,
                                                                                                  EditableGlyphSelCmdStateEventArgs.SelectionStateContext.ReachedInvalid,
                                                                                                  mActiveProfile);
                    FireCommandStateEvent(evtReordereArgs);

                    if (isProfType1)
                    {
                        if (mSwapCommandStates && mCommandStateForSwapping != null)
                        {
                            // The partner builds the new entry so its glyph is numbered from the
                            // partner's lists. It must be built before removal here, since removal
                            // empties EntityList. The local removal also drops the selection and
                            // fires events. The partner then re-adds the entities to its own
                            // selection set, makes the entry active and fires Reordered.
                            ProfileUIData newSwappedData = mCommandStateForSwapping.SwapProfileObjectToOtherType(profData, true);
                            RemoveProfileUIDataAndFireDeselectEvent(profData, isProfType1);
                            mCommandStateForSwapping.AddProfileUIDataEntry(newSwappedData, false, true);
                            mCommandStateForSwapping.ActivateProfile(newSwappedData, true);
                            EditableGlyphSelCmdStateEventArgs evtArgs = new EditableGlyphSelCmdStateEventArgs(mCommandStateForSwapping.mProfileType1,
                                                                                                  mCommandStateForSwapping.mProfileType2,
                                                                                                  EditableGlyphSelCmdStateEventArgs.SelectionStateContext.Reordered,
                                                                                                  mCommandStateForSwapping.mActiveProfile);
                            mCommandStateForSwapping.FireCommandStateEvent(evtArgs);
                        }
                        else
                        {
                            // Within one state, the entities stay selected (false) while the entry
                            // moves. Adding it as a rail first removes any existing rail together
                            // with that rail's selection.
                            ProfileUIData newSwappedData = SwapProfileObjectToOtherType(profData, isProfType1);
                            RemoveProfileUIDataEntry(profData, mProfileType1, false);
                            AddProfileUIDataEntry(newSwappedData, false, false);
                            ActivateProfile(newSwappedData, true);

                            // this will fire a generic event to notify that the profiles got updated
                            EditableGlyphSelCmdStateEventArgs evtArgs = new EditableGlyphSelCmdStateEventArgs(mProfileType1,
                                                                                                  mProfileType2,
                                                                                                  EditableGlyphSelCmdStateEventArgs.SelectionStateContext.Reordered,
                                                                                                  mActiveProfile);
                            FireCommandStateEvent(evtArgs);
                        }
                    }
                    else
                    {
                        if (mSwapCommandStates && mCommandStateForSwapping != null)
                        {
                            // Same sequence as the profile-to-rail case, with the new entry going
                            // into the partner's profile list.
                            ProfileUIData newSwappedData = mCommandStateForSwapping.SwapProfileObjectToOtherType(profData, isProfType1);
                            RemoveProfileUIDataAndFireDeselectEvent(profData, isProfType1);
                            mCommandStateForSwapping.AddProfileUIDataEntry(newSwappedData, true, true);
                            mCommandStateForSwapping.ActivateProfile(newSwappedData, true);
                            EditableGlyphSelCmdStateEventArgs evtArgs = new EditableGlyphSelCmdStateEventArgs(mCommandStateForSwapping.mProfileType1,
                                                                                                  mCommandStateForSwapping.mProfileType2,
                                                                                                  EditableGlyphSelCmdStateEventArgs.SelectionStateContext.Reordered,
                                                                                                  mCommandStateForSwapping.mActiveProfile);
                            mCommandStateForSwapping.FireCommandStateEvent(evtArgs);
                        }
                        else
                        {
                            // The swapped rail is appended to the end of the profile list, so its
                            // glyph number, taken from the count before the add, matches its
                            // position.
                            ProfileUIData newSwappedData = SwapProfileObjectToOtherType(profData, isProfType1);
                            RemoveProfileUIDataEntry(profData, mProfileType2, false);
                            AddProfileUIDataEntry(newSwappedData, true, false);
                            ActivateProfile(newSwappedData, true);

                            // this will fire a generic event to notify that the profiles got updated
                            EditableGlyphSelCmdStateEventArgs evtArgs = new EditableGlyphSelCmdStateEventArgs(mProfileType1,
                                                                                                  mProfileType2,
                                                                                                  EditableGlyphSelCmdStateEventArgs.SelectionStateContext.Reordered,
                                                                                                  mActiveProfile);
                            FireCommandStateEvent(evtArgs);
                        }
                    }
                }
            }
            else if (flyoutItemSelected == Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Properties.Resources.IDS_GLYPH_DESELECT)
            {
                // Same path as an unselect event: the whole entry and its selection go, and the
                // last entry left in its list becomes active.
                RemoveProfileUIDataAndFireDeselectEvent(profData, isProfType1);
            }
            else if (flyoutItemSelected == Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Properties.Resources.IDS_GLYPH_NEWPROFILE)
            {
                // Only sets the flag. The next pick then starts its own entry instead of merging
                // into the active profile or the rail.
                mbAddAsNextProfile = true;
                // the command which is using this state does the decission making to push out the profile type entries to another profiles
                // and to allow continuous selection for these profile types
            }
        }

        /// <summary>
        /// Valid numbers run from 1 to the list count inclusive; with three entries, 0 and 4 are
        /// rejected. It only clears mIsValid, never sets it.
        /// </summary>
        private void ValidateProfileInList(int changedToIndex, List<ProfileUIData> inputList,
                                           FreewayEditableGlyphEventContext context)
        {
            // check if the given value is valid
            if (changedToIndex <= 0 || changedToIndex > inputList.Count)
            {
                context.mIsValid = false;
            }
        }

        /// <summary>
        /// The number is 1-based. Removing first shrinks the list by one, so the highest number
        /// still inserts at the end. For example, with count 3 and number 3, two items remain and
        /// the entry is inserted at index 2. Out-of-range numbers are ignored without changing
        /// mIsValid.
        /// </summary>
        private void ReorderProfileInList(ProfileUIData selPathedObj, int changedToIndex, List<ProfileUIData> inputList,
                                           FreewayEditableGlyphEventContext context)
        {
            // check if the given value is valid
            if (changedToIndex > 0 && changedToIndex <= inputList.Count)
            {
                inputList.Remove(selPathedObj);
                inputList.Insert(changedToIndex - 1, selPathedObj);
                UpdateAllProfileGlyphsIndexText();
            }
        }

        /// <summary>
        /// Each glyph's text becomes its 1-based position in its own list, and the document is
        /// redrawn once afterwards. Each glyph is assumed to be a FreewayGlyphWithText; the cast
        /// result is used without a null check.
        /// </summary>
        private void UpdateAllProfileGlyphsIndexText()
        {
            foreach (ProfileUIData profileUIData in mProfileType1)
            {
                int currIndex = mProfileType1.IndexOf(profileUIData);
                (profileUIData.Glyph as FreewayGlyphWithText).UpdateGlyphGraphicsText((currIndex + 1).ToString());
            }
            foreach (ProfileUIData profileUIData in mProfileType2)
            {
                int currIndex = mProfileType2.IndexOf(profileUIData);
                (profileUIData.Glyph as FreewayGlyphWithText).UpdateGlyphGraphicsText((currIndex + 1).ToString());
            }
            // Draw the CmdInteractor Document to update the Graphic
            CmdInteractor.Document.Draw();
        }

    }
}
