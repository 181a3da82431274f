/*
 * Drives an interactive uniform scale of selected bodies, mesh bodies, sketches, work geometry and
 * component instances about a picked reference point. Three command states collect the entities,
 * the reference point and the factor. CommandStateEventSink routes their events to
 * ProcessSelectionChange, which fills the entity-to-path map and the world-space mRefPoint, and to
 * ProcessDistanceStateData, which stores mScaleFactor. Once both selections are ready,
 * StartModifier hands the center and a view-based direction to the factor state. ExecuteRequest
 * then walks the map and issues one change request per entity, recursing through instance
 * definitions, while ValidateInputsForRequest refuses factors of zero or less.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.ComponentRequests;
using Autodesk.Catalyst.Freeway.Components.ComponentUtility;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
using Autodesk.Catalyst.Freeway.Components.SketchingRequests;
using Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands.Properties;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    public partial class FreewayScaleCommandInteractor : FreewayHUDCmdInteractor , IContextPageDisplayer
    {        
        #region Private Memebers
        /// <summary>
        /// Set from the entity map being non-empty after the last entity selection change; together
        /// with mbRefPointPrepared it decides whether StartModifier runs or the factor state is
        /// deactivated.
        /// </summary>
        private bool mbEntitiesPrepared = false;
        /// <summary>
        /// Reset to false on every reference selection change and set only when a vertex, a work
        /// axis or a body with body provider information yields a point.
        /// </summary>
        private bool mbRefPointPrepared = false;
        /// <summary>
        /// World-space center, already multiplied by the pick's net transformation; GetScaleCenter
        /// maps it back into an occurrence's local space when asked.
        /// </summary>
        private Point3d mRefPoint = new Point3d();
        /// <summary>
        /// Starts at 1.0 and is replaced only by ProcessDistanceStateData when a new value differs
        /// beyond the default tolerance.
        /// </summary>
        private double mScaleFactor = 1.0;
        private Matrix3d mTransform = Matrix3d.Identity;
        /// <summary>
        /// Keys are the selected objects and values their FreewayOccurrencePath, stored as
        /// PathedObject and cast back when read. Only the first path per object is kept, and
        /// entries lying inside another selected instance are removed.
        /// </summary>
        private Dictionary<object, PathedObject> mEntityToPathObjectyMap = new Dictionary<object, PathedObject>();
        /// <summary>
        /// Holds one FIMoveBodyRequest per body so that later executions update that request's
        /// matrix, preview flag and path instead of building a new one; OnEnd clears it.
        /// </summary>
        private Dictionary<object, FIMoveBodyRequest> mEntityToMoveBodyRequesMap = new Dictionary<object, FIMoveBodyRequest>();
        #endregion
        
        #region Overridden methods of Base Class FreewayHUDCmdInteractor      
        public FreewayScaleCommandInteractor(Application application, FreewayDocument document, Command command)
            : base(application, document, command)
        {
            IncrementPreviewWithUndo = true;
        }

        /// <summary>
        /// Criteria for starting the command on a pre-selection: a single state info covering
        /// bodies, sketch curves, component instances and mesh bodies, so work planes, axes and
        /// points are absent here although the entity state accepts them.
        /// </summary>
        internal static List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            List<SelectionStateInfo> lSelStateInfLst = new List<SelectionStateInfo>();

            SelectionCommandState.SelectionCmdStateFilter lSelCmdStateFilter = SelectionCommandState.SelectionCmdStateFilter.Body |
                SelectionCommandState.SelectionCmdStateFilter.SketchCurve |
                SelectionCommandState.SelectionCmdStateFilter.ComponentInstance |
                SelectionCommandState.SelectionCmdStateFilter.MeshBody;

            lSelStateInfLst.Add(new SelectionStateInfo(lSelCmdStateFilter, true));

            return lSelStateInfLst;
        }

        /// <summary>
        /// Adds three states: entities, reference point, factor. Their UniqueIdentifier values are
        /// what ProcessSelectionChange and GetCommandState compare against later, so they must stay
        /// distinct.
        /// </summary>
        protected override void CreateCommandStates()
        {            
            #region Select Entities CmdState
            // Entity state: accepts bodies, sketch curves, instances, work planes, axes, points
            // and mesh bodies, and is the state active at start.
            SelectionCommandStateRbC lSelStEntities = new SelectionCommandStateRbC(Application, this,
                "ScaleSelSet", true);
            lSelStEntities.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.Body |
                SelectionCommandState.SelectionCmdStateFilter.SketchCurve |
                SelectionCommandState.SelectionCmdStateFilter.ComponentInstance|
                SelectionCommandState.SelectionCmdStateFilter.WorkPlane |
                SelectionCommandState.SelectionCmdStateFilter.WorkAxis |
                SelectionCommandState.SelectionCmdStateFilter.WorkPoint |
                SelectionCommandState.SelectionCmdStateFilter.MeshBody);
            // A separate command-window filter lists only the three work geometry kinds.
            lSelStEntities.SetCmdWindowSelectionFilter(SelectionCommandState.SelectionCmdStateFilter.WorkPlane |
                SelectionCommandState.SelectionCmdStateFilter.WorkAxis |
                SelectionCommandState.SelectionCmdStateFilter.WorkPoint);
            // Body picks in this state are limited to solids.
            lSelStEntities.SetSelectionCmdStateBodyTypeFilter(SelectionCommandState.SelectionCmdStateBodyTypeFilter.Solids);
            lSelStEntities.AllowPreviewedObjectSelection = true;
            lSelStEntities.UniqueIdentifier = BodyModificationCommandsRes.IDS_SCALE_SELECTENTITIES_STATE;
            lSelStEntities.ControlText = BodyModificationCommandsRes.IDS_SCALE_SELECTENTITY_CONTROLTEXT;
            lSelStEntities.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_SCALE_SELECTENTITY_CONTROLTEXT;
            lSelStEntities.Prompt = BodyModificationCommandsRes.IDS_SCALE_SELECTENTITY_PROMPT;
            lSelStEntities.DefaultActive = true;            
            AddCommandState(lSelStEntities);
            #endregion

            #region Select Reference Point CmdState
            // Reference state: a body, a work axis or a vertex, each turned into a point in
            // ProcessSelectionChange.
            SelectionCommandStateRbC lSelStRefPoint = new SelectionCommandStateRbC(Application, this,
                "ReferencePointSelSet", true);
            lSelStRefPoint.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.Body |
                SelectionCommandState.SelectionCmdStateFilter.WorkAxis |
                SelectionCommandState.SelectionCmdStateFilter.Vertex);
            lSelStRefPoint.SetSelectionCmdStateBodyTypeFilter(SelectionCommandState.SelectionCmdStateBodyTypeFilter.Solids);
            lSelStRefPoint.UniqueIdentifier = BodyModificationCommandsRes.IDS_SCALE_SELECTREFPOINT_STATE;
            lSelStRefPoint.ControlText = BodyModificationCommandsRes.IDS_SCALE_SELECTREFPOINT_CONTROLTEXT;
            lSelStRefPoint.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_SCALE_SELECTREFPOINT_CONTROLTEXT;
            lSelStRefPoint.Prompt = BodyModificationCommandsRes.IDS_SCALE_SELECTREFPOINT_PROMPT;
            // Single pick, so ProcessSelectionChange normally sees one object; if several arrive,
            // the last usable one sets the point.
            lSelStRefPoint.MultiSelection = false;
            AddCommandState(lSelStRefPoint);
            #endregion

            #region Scale Factor CmdState
            // Factor state with no unit; its value events arrive as DistanceCommandStateEventArgs
            // in CommandStateEventSink.
            ScalarValueState lScalarStScaleFactor = new ScalarValueState(
                Application, this, UnitType.UnknownUnitType);
            lScalarStScaleFactor.UniqueIdentifier = BodyModificationCommandsRes.IDS_SCALE_FACTOR_STATE;
            // Negative input is allowed here, but ValidateInputsForRequest rejects any factor of
            // zero or less, so no scale request is made for it.
            lScalarStScaleFactor.PositiveValuesOnly = false;
            lScalarStScaleFactor.ControlText = BodyModificationCommandsRes.IDS_SCALE_FACTOR_CONTROLTEXT;
            lScalarStScaleFactor.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_SCALE_FACTOR_CONTROLTEXT;
            AddCommandState(lScalarStScaleFactor);
            #endregion
        }

        /// <summary>
        /// Issues one request per mapped entity. Bodies, mesh bodies and sketches are scaled in
        /// their occurrence's local space, while work geometry and instance contents use the
        /// world-space center.
        /// </summary>
        protected override void ExecuteRequest(bool preview, ref FreewayStatus status)
        {
            // Tracks definitions scaled during this call; two selected instances of one definition
            // share content, which must be scaled once only.
            List<ComponentDefinition> lExecutedCompListForScaling = new List<ComponentDefinition>();
            foreach (object e in mEntityToPathObjectyMap.Keys)
            {
                // The cast holds because ProcessSelectionChange stores every value as a
                // FreewayOccurrencePath.
                FreewayOccurrencePath lOccPath = (FreewayOccurrencePath)GetPathObjectByEntityFromMap(e);
                
                // Instances first scale the content of their definition, then move the instance
                // itself so its placement follows the scale center.
                if (e is ComponentInstance)
                {
                    ComponentInstance lCompInf = e as ComponentInstance;
                    ComponentDefinition lCompDef = lCompInf.Child;
                    //only scale each component definition once
                    if (!lExecutedCompListForScaling.Contains(lCompDef))
                    {
                        ExecuteScaleInsatanceRequest(lCompInf, lOccPath, preview, ref status);
                        lExecutedCompListForScaling.Add(lCompDef);
                    }                    
                    // Runs for every selected instance even when its definition was already
                    // scaled, so each instance of a shared definition is repositioned.
                    ExecuteTransformInstaceRequest(lCompInf, lOccPath, preview, ref status);
                }
                else if(e is FreewayBody)
                {
                    // Local-space matrix: the world center is mapped through the inverse net
                    // transformation of the body's path before the scale is built.
                    ExecuteScaleBodyRequest(e as FreewayBody, lOccPath,  
                        GetScaleTransform(lOccPath), preview, ref status);
                }
                else if (e is FreewayMeshBody)
                {
                    // The mesh request takes a list, so a single mesh body is wrapped in one.
                    List<FreewayMeshBody> lMeshBods = new List<FreewayMeshBody>();
                    lMeshBods.Add(e as FreewayMeshBody);
                    ExecuteScaleMeshBodyRequest(lMeshBods ,lOccPath,
                        GetScaleTransform(lOccPath), preview, ref status);
                }
                else if (e is Sketch)
                {
                    // The sketch request takes a center and mScaleFactor rather than a matrix, so
                    // the local center is passed.
                    ExecuteScaleSketchRequest(e as Sketch, lOccPath,                        
                        GetScaleCenter(lOccPath), preview, ref status);
                }
                else if (e is WorkGeometry)
                {
                    // Work geometry builds its own matrix or center with the world-space variant.
                    ExecuteScaleWorkGeometryRequest(e as WorkGeometry, lOccPath,
                        preview, ref status);
                }
            }

            // One redraw after all requests, previews included.
            Document.Draw();
        }

        /// <summary>
        /// Scales everything owned by the instance's definition, then recurses into its
        /// sub-instances, scaling each sub-definition and repositioning each sub-instance along an
        /// occurrence path extended one level per step.
        /// </summary>
        private void ExecuteScaleInsatanceRequest(ComponentInstance componentInst, FreewayOccurrencePath occurrencePath, bool preview, ref FreewayStatus status)
        {
            FreewayDocument lApp =                
                Application.ActiveDocument as FreewayDocument;
            
            FreewayComponent lActiveComp =
                ((FreewaySheet3D)Application.ActiveDocument.ActiveSheet).Freeway3DCreationContext.ActiveComponent;

            ComponentDefinition lCompDef = componentInst.Child;
            Bodies lBodies = lCompDef.Bodies;
            // Bodies of the definition use the world-space matrix (bLocal false) and the
            // instance's path.
            foreach (FreewayBody bod in lBodies)
            {
                ExecuteScaleBodyRequest(bod, occurrencePath,                    
                    GetScaleTransform(occurrencePath, false), preview, ref status);
            }

            // All mesh bodies of the definition go into one request, which also runs when the list
            // is empty.
            List<FreewayMeshBody> lMeshBodies = new List<FreewayMeshBody>();
            foreach (FreewayMeshBody bod in ((FreewayComponent)lCompDef).MeshBodies)
            {
                lMeshBodies.Add(bod);
            }
            ExecuteScaleMeshBodyRequest(lMeshBodies, occurrencePath,
                GetScaleTransform(occurrencePath, false), preview, ref status);
            
            // Each sketch is scaled about the world-space center.
            Sketches lSketches = ((FreewayComponent)lCompDef).Sketches;
            foreach (Sketch sk in lSketches)
            {
                ExecuteScaleSketchRequest(sk, occurrencePath,                    
                    GetScaleCenter(occurrencePath, false), preview, ref status);
            }
            
            // Work features go through the same per-kind handling as selected work geometry.
            FreewayWorkGeometries lWorkGeoms = ((FreewayComponent)lCompDef).WorkFeatures;
            foreach (WorkGeometry wf in lWorkGeoms)
            {
                ExecuteScaleWorkGeometryRequest(wf, occurrencePath, 
                    preview, ref status);
            }
            
            //ScaleInstance recursively
            List<ComponentDefinition> lExecutedCompListForScaling = new List<ComponentDefinition>();
            // The definition list below is local to this level, so repeats are skipped only among
            // the sub-instances of one definition.
            foreach (ComponentInstance cmpInst in lCompDef.ReferencedComponentInstances)
            {
                // The path gains the sub-instance for the nested calls, and the Pop at the end of
                // the loop body restores it, leaving the path object held in the map as it was.
                occurrencePath.Push(cmpInst);
                ComponentDefinition lCompDefA = cmpInst.Child;                
                //only scale each component definition once
                if (!lExecutedCompListForScaling.Contains(lCompDefA))
                {
                    ExecuteScaleInsatanceRequest(cmpInst, occurrencePath, preview, ref status);
                    lExecutedCompListForScaling.Add(lCompDefA);
                }                                
                ExecuteTransformInstaceRequest(cmpInst, occurrencePath, preview, ref status);

                occurrencePath.Pop();
            }            
        }

        /// <summary>
        /// Moves one body by the given matrix through a cached FIMoveBodyRequest bound to the
        /// active component.
        /// </summary>
        private void ExecuteScaleBodyRequest(FreewayBody body, FreewayOccurrencePath path, 
            Matrix3d mtxScale, bool preview, ref FreewayStatus status)
        {
            FreewayDocument lDoc =
                Application.ActiveDocument as FreewayDocument;

            FreewayComponent lActiveComp =
                ((FreewaySheet3D)Application.ActiveDocument.ActiveSheet).Freeway3DCreationContext.ActiveComponent;

            FIMoveBodyRequest lScaleBodyRequest = null;
            // First use for this body creates and caches the request; later previews and the final
            // run reuse it.
            if (!mEntityToMoveBodyRequesMap.ContainsKey(body))
            {
                List<FreewayBody> lBodyList = new List<FreewayBody>();
                lBodyList.Add(body);
                lScaleBodyRequest = new FIMoveBodyRequest(lDoc, lActiveComp,
                    lBodyList, mtxScale, preview);
                mEntityToMoveBodyRequesMap.Add(body, lScaleBodyRequest);
            }
            else
            {
                lScaleBodyRequest = mEntityToMoveBodyRequesMap[body];
            }
            // Matrix and preview flag are set on every call because a cached request still carries
            // the values of the previous run.
            lScaleBodyRequest.SetTransformationMatrix(mtxScale);
            lScaleBodyRequest.SetPreviewFlag(preview);

            // Only the current path is passed, replacing any path left from an earlier call.
            List<FreewayOccurrencePath> lOccPaths = new List<FreewayOccurrencePath>();
            lOccPaths.Add(path);
            lScaleBodyRequest.SetOccurrencePaths(lOccPaths);
            lDoc.ProcessChangeRequest(lScaleBodyRequest, ref status);
        }

        /// <summary>
        /// Unlike bodies, a fresh MoveMeshBodyRequest is built on each call, and the whole list
        /// shares one matrix.
        /// </summary>
        private void ExecuteScaleMeshBodyRequest(List<FreewayMeshBody> bodiesList, FreewayOccurrencePath path,
            Matrix3d mtxScale, bool preview, ref FreewayStatus status)
        {
            FreewayDocument lDoc =
                Application.ActiveDocument as FreewayDocument;

            FreewayComponent lActiveComp =
                ((FreewaySheet3D)Application.ActiveDocument.ActiveSheet).Freeway3DCreationContext.ActiveComponent;

            MoveMeshBodyRequest lScaleBodyRequest = new MoveMeshBodyRequest(lDoc, bodiesList);
            lScaleBodyRequest.Preview = preview;
            lScaleBodyRequest.SetTransformationMatrix(mtxScale, false);
            lDoc.ProcessChangeRequest(lScaleBodyRequest, ref status);
        }

        /// <summary>
        /// Scales a sketch about centerPt by mScaleFactor and, for a final run, rebuilds its
        /// profiles.
        /// </summary>
        private void ExecuteScaleSketchRequest(Sketch sketch, FreewayOccurrencePath path,
            Point3d centerPt, bool preview, ref FreewayStatus status)
        {
            FreewayDocument lApp =                
                (FreewayDocument)Application.ActiveDocument;

            FreewayComponent lActiveComponent =
                ((FreewaySheet3D)Application.ActiveDocument.ActiveSheet).Freeway3DCreationContext.ActiveComponent;

            // A default Plane is passed with the sketch; the scale request gets its center and
            // factor separately.
            Plane lPlaneChosen = new Plane();

            SketchRequestData lSkReqData = new SketchRequestData(
                sketch, lPlaneChosen, lApp);

            ScaleSketchRequest lSkScaleRequest =
                new ScaleSketchRequest(lSkReqData);
            lSkScaleRequest.ScaleCenterPt = centerPt;
            lSkScaleRequest.ScaleFactor = mScaleFactor;
            lSkScaleRequest.Preview = preview;
            lApp.ProcessChangeRequest(lSkScaleRequest, ref status);

            // Profiles are rebuilt only after a final scale, not after previews.
            if (!preview)
            {
                BuildProfilesSketchRequest lBldProfReq =
                    new BuildProfilesSketchRequest(lSkReqData);
                lApp.ProcessChangeRequest(lBldProfReq, ref status);
            }
        }

        private void ExecuteScaleWorkGeometryRequest(WorkGeometry workGeom, FreewayOccurrencePath path,
           bool preview, ref FreewayStatus status)
        {
            FreewayDocument lDoc =
                Application.ActiveDocument as FreewayDocument;

            FreewayComponent lActiveComp =
                ((FreewaySheet3D)Application.ActiveDocument.ActiveSheet).Freeway3DCreationContext.ActiveComponent;

            // World-space matrix, used by axes and points; planes use the center and factor
            // instead.
            Matrix3d mtxScale = GetScaleTransform(path, false);
            FIModificationRequest lMovRequest = null;
            // Work planes take a center and a factor, while axes and points take a matrix. Any
            // other kind of work geometry leaves lMovRequest null and is not scaled.
            if (workGeom is FreewayWorkPlane)
            {
                Point3d lCenterPt = GetScaleCenter(path, false);
                
                List<FreewayWorkPlane> lWks = new List<FreewayWorkPlane>();
                lWks.Add(workGeom as FreewayWorkPlane);

                lMovRequest = new FIMoveWorkPlaneRequest(lDoc, lActiveComp, lWks, 
                    lCenterPt, mScaleFactor, preview);
            }
            else if (workGeom is FreewayWorkAxis)
            {
                List<FreewayWorkAxis> lWks = new List<FreewayWorkAxis>();
                lWks.Add(workGeom as FreewayWorkAxis);

                lMovRequest = new FIMoveWorkAxisRequest(lDoc, lActiveComp, lWks, 
                    mtxScale, preview);
            }
            else if(workGeom is FreewayWorkPoint)
            {
                List<FreewayWorkPoint> lWks = new List<FreewayWorkPoint>();
                lWks.Add(workGeom as FreewayWorkPoint);

                lMovRequest = new FIMoveWorkPointRequest(lDoc, lActiveComp, lWks, 
                    mtxScale, preview);
            }
            

            // Work geometry of another kind produces no request and nothing is processed.
            if (lMovRequest == null)
                return;

            List<FreewayOccurrencePath> lOccPaths = new List<FreewayOccurrencePath>();
            lOccPaths.Add(path);
            // The occurrence path is attached so the change applies to this occurrence.
            lMovRequest.SetOccurrencePaths(lOccPaths);
            lDoc.ProcessChangeRequest(lMovRequest, ref status);  
            
        }

        /// <summary>
        /// Computes a matrix for the instance's placement from its child-to-parent transform, the
        /// world-space scale center and mScaleFactor, and sends it in an
        /// FIMoveComponentInstanceRequest on the given path.
        /// </summary>
        private void ExecuteTransformInstaceRequest(ComponentInstance compInst, FreewayOccurrencePath path,             
            bool preview, ref FreewayStatus status)
        {
            FreewayDocument lDoc =                
                Application.ActiveDocument as FreewayDocument;

            FreewayComponent lActiveComp =
                            ((FreewaySheet3D)Application.ActiveDocument.ActiveSheet).Freeway3DCreationContext.ActiveComponent;

            //instance's instance matrix
            Matrix3d mtxCompInstance = compInst.ChildToParentTransform;            
            // Translation part of the current placement; it feeds the correction added to the
            // composed matrix below.
            Point3d lInstancePost = mtxCompInstance.getTranslation();            
            
            //instance list
            List<ComponentInstance> lInstList = new List<ComponentInstance>();
            lInstList.Add(compInst);
            
            //scale matrix 
            Matrix3d mtxScale = Matrix3d.Identity;
            // All four diagonal entries take the factor, m33 included, so products with this
            // matrix carry the factor in m33 until it is divided out below.
            mtxScale.m00 = mScaleFactor;
            mtxScale.m11 = mScaleFactor;
            mtxScale.m22 = mScaleFactor;
            mtxScale.m33 = mScaleFactor;

            // Create Transformation about non-zero location
            Point3d lOrigin = new Point3d();
            Matrix3d mtxTransform = Matrix3d.Identity;
            Vector3d lVector = new Vector3d(lOrigin, GetScaleCenter(path, false));
            // Translation of (factor - 1) times the center: with factor 2 and center (1,2,3) it is
            // (1,2,3); with factor 0.5 it is (-0.5,-1,-1.5); with factor 1 it is zero.
            mtxTransform.m03 = (mScaleFactor - 1) * lVector.x;
            mtxTransform.m13 = (mScaleFactor - 1) * lVector.y;
            mtxTransform.m23 = (mScaleFactor - 1) * lVector.z;
            // Inverse offset, then scale, then the current placement, combined in that order.
            Matrix3d mtxFinalTransform = mtxTransform.GetInverse() * mtxScale * mtxCompInstance;
            // Adds factor·(factor - 1) times the current instance position to each translation
            // entry; with factor 2 and position x 10, m03 grows by 20.
            mtxFinalTransform.m03 = mtxFinalTransform.m03 + mScaleFactor * (mScaleFactor - 1) * lInstancePost.x;
            mtxFinalTransform.m13 = mtxFinalTransform.m13 + mScaleFactor * (mScaleFactor - 1) * lInstancePost.y;
            mtxFinalTransform.m23 = mtxFinalTransform.m23 + mScaleFactor * (mScaleFactor - 1) * lInstancePost.z;
            // The offset matrix is applied again, now on the right of the composed matrix.
            mtxFinalTransform *= mtxTransform;
            // For affine inputs m33 now equals the factor; dividing every entry by it brings m33
            // back to 1. With factor 2, m33 goes from 2 to 1 and all other entries are halved. m33
            // is divided last so the earlier divisions still use the old value.
            mtxFinalTransform.m00 = mtxFinalTransform.m00 / mtxFinalTransform.m33;
            mtxFinalTransform.m01 = mtxFinalTransform.m01 / mtxFinalTransform.m33;
            mtxFinalTransform.m02 = mtxFinalTransform.m02 / mtxFinalTransform.m33;
            mtxFinalTransform.m03 = mtxFinalTransform.m03 / mtxFinalTransform.m33;
            mtxFinalTransform.m10 = mtxFinalTransform.m10 / mtxFinalTransform.m33;
            mtxFinalTransform.m11 = mtxFinalTransform.m11 / mtxFinalTransform.m33;
            mtxFinalTransform.m12 = mtxFinalTransform.m12 / mtxFinalTransform.m33;
            mtxFinalTransform.m13 = mtxFinalTransform.m13 / mtxFinalTransform.m33;
            mtxFinalTransform.m20 = mtxFinalTransform.m20 / mtxFinalTransform.m33;
            mtxFinalTransform.m21 = mtxFinalTransform.m21 / mtxFinalTransform.m33;
            mtxFinalTransform.m22 = mtxFinalTransform.m22 / mtxFinalTransform.m33;
            mtxFinalTransform.m23 = mtxFinalTransform.m23 / mtxFinalTransform.m33;
            mtxFinalTransform.m30 = mtxFinalTransform.m30 / mtxFinalTransform.m33;
            mtxFinalTransform.m31 = mtxFinalTransform.m31 / mtxFinalTransform.m33;
            mtxFinalTransform.m32 = mtxFinalTransform.m32 / mtxFinalTransform.m33;
            mtxFinalTransform.m33 = mtxFinalTransform.m33 / mtxFinalTransform.m33;

            // Removing the current placement from the right gives a matrix relative to where the
            // instance already is, not the new placement itself.
            mtxFinalTransform *= mtxCompInstance.GetInverse();

            FIMoveComponentInstanceRequest lTransReq = new FIMoveComponentInstanceRequest(lDoc, lActiveComp,
                lInstList, mtxFinalTransform, preview);
            
            List<FreewayOccurrencePath> lPaths = new List<FreewayOccurrencePath>();
            lPaths.Add(path);
            
            (lTransReq as FIModificationRequest).SetOccurrencePaths(lPaths);
            // The request is built and processed on every call, preview or final, with the preview
            // flag passed in.
            lDoc.ProcessChangeRequest(lTransReq, ref status);                                    
        }

        /// <summary>
        /// Blocks requests while the factor is zero or negative, which the factor state itself
        /// permits.
        /// </summary>
        protected override bool ValidateInputsForRequest(bool preview)
        {
            if (mScaleFactor <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// Selection events from either selection state refresh the stored selection and may start
        /// or stop the factor input; any other event that is a distance event updates the factor.
        /// </summary>
        public override void CommandStateEventSink(object sender, CommandStateEventArgs cmdEventArgs)
        {
            SelectionCommandState lSelStateSender = sender as SelectionCommandState;
            SelectionCommandStateEventArgs lSelStateEventArgs = cmdEventArgs as SelectionCommandStateEventArgs;
            
            if ((null != lSelStateSender) && (null != lSelStateEventArgs))
            {
                // The UniqueIdentifier of the sending state decides, inside
                // ProcessSelectionChange, whether entities or the reference point are refreshed.
                switch (lSelStateEventArgs.mSelectionStateContext)
                {
                    case SelectionCommandStateEventArgs.SelectionStateContext.Query:
                        SelectionEventQueryContext eventContext = lSelStateEventArgs.mSelectionEventContext as SelectionEventQueryContext;
                        bool lbPermitted = ProcessSelectionQuery(lSelStateSender, lSelStateEventArgs);
                        if(!lbPermitted)
                            eventContext.IsPermitted = false;
                        break;
                    case SelectionCommandStateEventArgs.SelectionStateContext.Selected:
                    case SelectionCommandStateEventArgs.SelectionStateContext.SelectionChanged:
                        ProcessSelectionChange(lSelStateSender, lSelStateEventArgs);
                        // The modifier needs both an entity set and a reference point, so
                        // whichever selection completes the pair starts it.
                        if (mbEntitiesPrepared)
                        {
                            if (mbRefPointPrepared)
                            {
                                StartModifier();
                            }                            
                        }
                        break;
                    case SelectionCommandStateEventArgs.SelectionStateContext.UnSelected:
                    case SelectionCommandStateEventArgs.SelectionStateContext.OnDeselectAll:
                        ProcessSelectionChange(lSelStateSender, lSelStateEventArgs);
                        // Losing either selection turns the factor input off, which keeps the
                        // factor from being edited without a center or a target.
                        if (!mbEntitiesPrepared || !mbRefPointPrepared)
                        {
                            GetCommandState(BodyModificationCommandsRes.IDS_SCALE_FACTOR_STATE).DeactivateCommandState(true);
                        }
                        break;
                    case SelectionCommandStateEventArgs.SelectionStateContext.Activated:
                        break;
                }
            }
            else
            {
                // Factor values arrive here while being edited and when completed; both update
                // mScaleFactor.
                DistanceCommandStateEventArgs distCmdStEvents = cmdEventArgs as DistanceCommandStateEventArgs;
                if (null != distCmdStEvents)
                {
                    switch (distCmdStEvents.mModificationState)
                    {
                        case DistanceCommandStateEventArgs.DistanceModificationState.Completed:
                        case DistanceCommandStateEventArgs.DistanceModificationState.Modifiying:                            
                            ProcessDistanceStateData(distCmdStEvents);
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Turns off the HUD flyout glyph while the command runs; OnEnd turns it back on.
        /// </summary>
        public override void OnBegin()
        {
            base.OnBegin();
            
            HUDPlaceManager.Instance(Document).EnableFlyoutMenuGlyph = false;
        }

        /// <summary>
        /// The cached body requests are dropped so a later run of the command starts with none.
        /// </summary>
        public override void OnEnd(ReasonsForEnding reason)
        {
            HUDPlaceManager.Instance(Document).EnableFlyoutMenuGlyph = true;

            mEntityToMoveBodyRequesMap.Clear();

            base.OnEnd(reason);
        }
        #endregion

        #region Private Methods
	    private bool ProcessSelectionQuery(SelectionCommandState selCmdState, SelectionCommandStateEventArgs selStateEventArgs)
        {
            return true;
        }

        /// <summary>
        /// Takes the selection of the state that changed. The entities state fills the map of
        /// entities to scale with their occurrence paths, less those inside a selected instance;
        /// the reference point state gives the scale center in world space: a vertex's position,
        /// the start of a work axis, or the center of a body's bounding box.
        /// </summary>
        private void ProcessSelectionChange(SelectionCommandState selCmdState, SelectionCommandStateEventArgs selStateEventArgs)
        {
            SelectionSet lSelSet = selCmdState.GetSelectionSet();
            if (selCmdState.UniqueIdentifier == BodyModificationCommandsRes.IDS_SCALE_SELECTENTITIES_STATE)
            {
                // The map is rebuilt from scratch on every change, so deselected entities drop
                // out.
                mEntityToPathObjectyMap.Clear();
                foreach (PathedObject lPathObj in lSelSet)
                {
                    // An object picked through more than one path keeps only its first path.
                    if (!mEntityToPathObjectyMap.ContainsKey(lPathObj.Object))
                    {
                        mEntityToPathObjectyMap.Add(lPathObj.Object, new FreewayOccurrencePath(lPathObj));
                    }
                }
                // Entities inside another selected instance are dropped, since the instance's
                // recursive scale already reaches them.
                RemoveDuplicatedEntityFromMap();
                // Emptied by deselection or by pruning, the map leaves this flag false.
                mbEntitiesPrepared = mEntityToPathObjectyMap.Count > 0;
            }
            else if (selCmdState.UniqueIdentifier == BodyModificationCommandsRes.IDS_SCALE_SELECTREFPOINT_STATE)
            {
                // Starts false so an empty selection or an unsupported pick leaves no usable
                // reference point.
                mbRefPointPrepared = false;
                foreach (PathedObject lPathObj in lSelSet)
                {
                    // Points come in the picked object's own coordinates; the net transformation
                    // of its path carries them to world space.
                    Matrix3d lMtxNetTransform = new FreewayOccurrencePath(lPathObj).NetTransformation;
                    FreewayProviderInformationForVertex lVertexInfo = null;
                    FreewayProviderInformationForBody lBodyInfo = null;
                    if (lPathObj.Object is FreewayVertex)
                    {
                        lVertexInfo = (lPathObj.Object as FreewayVertex).ProviderInformation as FreewayProviderInformationForVertex;
                    }
                    else if (lPathObj.Object is FreewayBody)
                    {
                        lBodyInfo = (lPathObj.Object as FreewayBody).ProviderInformation as FreewayProviderInformationForBody;
                    }

                    // Checked in order vertex, work axis, body; the point comes from the first
                    // match.
                    if (lVertexInfo != null)
                    {
                        mRefPoint = lMtxNetTransform * FIBodyUtility.GetPosFromVertex(lVertexInfo.mVertexID);
                        mbRefPointPrepared = true;
                    }
                    else if (lPathObj.Object is FreewayWorkAxis)
                    {
                        // The axis location's point on line is used as the reference point.
                        mRefPoint = lMtxNetTransform * (lPathObj.Object as FreewayWorkAxis).Location.pointOnLine;
                        mbRefPointPrepared = true;
                    }
                    else if (lBodyInfo != null)
                    {
                        // Bounding-box center of the body, moved to world space.
                        mRefPoint = lMtxNetTransform * FIBodyUtility.GetBoundingBoxCentre(lBodyInfo.mBodyID);
                        mbRefPointPrepared = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Stores the factor from the factor state's distance event.
        /// </summary>
        void ProcessDistanceStateData(DistanceCommandStateEventArgs distCmdEventArgs)
        {
            // Values within the default tolerance of the stored factor are ignored, leaving
            // mScaleFactor as it was.
            if (Tol.defaultTol.isEqual(mScaleFactor, distCmdEventArgs.mValue))
            {
                return;
            }
            mScaleFactor = distCmdEventArgs.mValue;
        }

        /// <summary>
        /// World-space reference point when bLocal is false; otherwise the point in the path's
        /// local space. With a net transformation that only translates by (5,0,0), a reference
        /// point at (6,0,0) becomes (1,0,0).
        /// </summary>
        public Point3d GetScaleCenter(FreewayOccurrencePath path, bool bLocal = true)
        {
            if (!bLocal)
            {
                return mRefPoint;
            }

            return (path.NetTransformation.GetInverse()  * mRefPoint);
        }

        /// <summary>
        /// Builds a scale about the center: move the center to the origin, scale, move it back.
        /// </summary>
        public Matrix3d GetScaleTransform(FreewayOccurrencePath path, bool bLocal = true)
        {
            Matrix3d lMtxNetTransformFromRoot = path.NetTransformation;
            
            Point3d lPtCentroid = GetScaleCenter(path, bLocal);

            Point3d lOrigin = new Point3d();
            Matrix3d mtxTransform = Matrix3d.Identity;
            // Translation by the negated center; with center (1,0,0) this is (-1,0,0).
            mtxTransform.setTranslation(lOrigin - lPtCentroid);
            Matrix3d mtxScale = Matrix3d.Identity;
            mtxScale.scale(mScaleFactor);

            // Rightmost matrix applies first. Factor 2 about (1,0,0): point (2,0,0) goes to
            // (1,0,0), then (2,0,0), then (3,0,0), while the center itself stays put.
            return (mtxTransform.GetInverse() * mtxScale * mtxTransform);
        }

        /// <summary>
        /// Runs only once both selections are prepared; hands center and direction to the factor
        /// state.
        /// </summary>
        void StartModifier()
        {
            DataForModifier lData = GetDataForModifier();

            ScalarValueState lScale =                
                GetCommandState(BodyModificationCommandsRes.IDS_SCALE_FACTOR_STATE) as ScalarValueState;
            lScale.SetDataForModifier(lData);
        }

        /// <summary>
        /// Center is the world-space reference point; direction is the view's x axis taken into
        /// world space, so it follows the current camera.
        /// </summary>
        DataForModifier GetDataForModifier()
        {            
            // Defaults
            Point3d lCenter = mRefPoint;
            
            Vector3d lDirection = new Vector3d(1.0, 0.0, 0.0);
            FreewayDocument lFrwDoc = Application.ActiveDocument as FreewayDocument;
            // Try to find a better direction in 3D.
            {
                Matrix3d lViewToWorld = lFrwDoc.Sheet3D.Scene.View.ViewToWorld;
                lDirection = lViewToWorld * lDirection;
            }

            // Dimensions shown and inferencing off for the factor input.
            return new DataForModifier(lCenter, lDirection) { mEnableDimensions = true, mEnableInferencing = false };
        }

        /// <summary>
        /// Returns null for objects not in the map; the callers here pass map keys only, so their
        /// casts receive a path.
        /// </summary>
        PathedObject GetPathObjectByEntityFromMap(object obj)
        {
            if (mEntityToPathObjectyMap.ContainsKey(obj))
            {
                return mEntityToPathObjectyMap[obj];
            }
            return null;
        }

        /// <summary>
        /// Removes map entries that IsChildrenOf reports as lying inside another selected entry,
        /// comparing every pair.
        /// </summary>
        void RemoveDuplicatedEntityFromMap()
        {
            List<object> lDelList = new List<object>();
            foreach (object obj in mEntityToPathObjectyMap.Keys)
            {
                // Objects already marked for removal are not used as sources.
                if (!lDelList.Contains(obj))
                {
                    foreach (object obj2 in mEntityToPathObjectyMap.Keys)
                    {
                        // Same-object pairs are skipped, and a target is marked once.
                        if (!lDelList.Contains(obj2) && (obj2 != obj) && IsChildrenOf(obj2, obj))
                        {
                            lDelList.Add(obj2);
                        }
                    }
                }
            }

            // Removal waits until enumeration ends, because changing a Dictionary while iterating
            // its Keys throws InvalidOperationException.
            foreach (object o in lDelList)
            {
                mEntityToPathObjectyMap.Remove(o);
            }
        }

        /// <summary>
        /// True when sourceObj is a component instance that already contains targetObj; any other
        /// kind of source returns false.
        /// </summary>
        bool IsChildrenOf(object targetObj, object sourceObj)
        {
            // Bodies, sketches and mesh bodies own nothing that could be selected alongside them.
            if (sourceObj is FreewayBody || sourceObj is Sketch || sourceObj is FreewayMeshBody)
            {
                return false;
            }

            ComponentInstance lComp = sourceObj as ComponentInstance;
            if (lComp != null)
            {                
                // Containment is tested by the target's path containing the source instance's
                // path, so an instance nested under the source counts.
                FreewayOccurrencePath lOccPath = (FreewayOccurrencePath)GetPathObjectByEntityFromMap(sourceObj);
                if (targetObj is ComponentInstance)
                {
                    FreewayOccurrencePath lOccPath2 = (FreewayOccurrencePath)GetPathObjectByEntityFromMap(targetObj);
                    if (lOccPath2.Contains(lOccPath))
                        return true;
                }
                else if (targetObj is FreewayBody)
                {                    
                    FreewayBody lBod = targetObj as FreewayBody;
                    ComponentDefinition compDef = lComp.Child;
                    int lbodCnt = 0;
                    int lmbodCnt = 0;
                    List<FreewayBody> lBodyList = new List<FreewayBody>();
                    // Collects bodies recursively through the definition and its sub-instances;
                    // the two counters are filled by the helper and not read here.
                    ComponentUtil.RecursivelyCollectAllDocumentBodies(compDef, ref lbodCnt, ref lmbodCnt, ref lBodyList);
                    
                    if (lBodyList.Contains(lBod))
                        return true;                    
                }
                else if (targetObj is FreewayMeshBody)
                {
                    FreewayMeshBody lMBod = targetObj as FreewayMeshBody;
                    ComponentDefinition compDef = lComp.Child;
                    int lbodCnt = 0;
                    int lmbodCnt = 0;
                    List<FreewayMeshBody> lBodyList = new List<FreewayMeshBody>();
                    ComponentUtil.RecursivelyCollectAllDocumentMeshBodies(compDef, ref lbodCnt, ref lmbodCnt, ref lBodyList);

                    if (lBodyList.Contains(lMBod))
                        return true;
                }
                else if (targetObj is Sketch)
                {
                    Sketch lSk = targetObj as Sketch;                    
                    ComponentDefinition compDef = lComp.Child;                    
                    List<Sketch> lSketchList = new List<Sketch>();
                    // Same recursive collection for sketches; a match means the sketch is scaled
                    // through the instance.
                    ComponentUtil.RecursivelyCollectAllDocumentSketches(compDef, ref lSketchList);

                    if (lSketchList.Contains(lSk))
                        return true;                    
                }
                else if (targetObj is WorkGeometry)
                {
                    // The instance's scale already takes the work features of its definition.
                    FreewayOccurrencePath lOccPath2 = (FreewayOccurrencePath)GetPathObjectByEntityFromMap(targetObj);
                    if (lOccPath2.Contains(lOccPath))
                        return true;
                }
            }

            return false;
        }        

        #endregion

        #region IContextPageDisplayer implementation
        /// <summary>
        /// Plug-in, category and page names reported for the context page of this command.
        /// </summary>
        public string PluginName
        {
            get { return "FreewayBodyModificationCommandsPlugIn";}
        }

        public string ContextPageCategoryName
        {
            get { return "Scale"; }
        }

        public string ContextPageName
        {
            get { return BodyModificationCommandsRes.IDS_SCALE; }
        }
        #endregion
    }
}
