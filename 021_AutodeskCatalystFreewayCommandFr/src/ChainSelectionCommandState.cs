/*
 * Collects picked body edges and sketch curves into ordered chains held by a chain collector,
 * optionally growing each pick into its connected neighbours according to the connective behavior
 * flags. Pre-selection handlers highlight a candidate chain of connected coplanar free edges
 * around the hovered edge. Select handlers build a chain of tracks, flipping each curve and then
 * the whole chain so it attaches to existing ends, and add it to the collector. Unselect handlers
 * drop the whole chain containing the picked curve. The coplanar free-edge plane is shared state:
 * once set it constrains later picks, and it is cleared when no chain starts with a free edge or
 * on a non-resuming deactivate.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;

using Autodesk.Catalyst.Freeway.PlugIns.Objects;

using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FIUtility;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
	/// <summary>
	/// Class that extends SelectionCommandState to detect model selections.
	/// </summary>
	public class ChainSelectionCommandState : GlyphableSelectionCommandStateRbC
	{
		/// <summary>
		/// Passes true as the base constructor's final argument and turns on multi-selection, so
		/// successive picks accumulate in the collector instead of replacing each other.
		/// </summary>
		public ChainSelectionCommandState(Autodesk.Catalyst.Components.Framework.Objects.Application application,
						  FreewayCmdInteractor interactor,
						  string name)
			: base(application, interactor, name, true)
		{
			MultiSelection = true;
		}

		public bool IsGlyphNeeded
		{
			// Write-only; stores into the inherited glyph-interest flag.
			set { mbInterestedInGlyph = value; }
		}

		public ChainConnectiveBehavior ConnectiveBehavior
		{
			// Treated as a bit mask: each handler tests one flag with (mask & flag) == flag, so
			// several behaviors such as kPlaneConnected and kFreeEdgeConnected can be active
			// together.
			get { return mConnectiveBehavior; }
			set { mConnectiveBehavior = value; }
		}

		/// <summary>
		/// use to obtain the plane of free edges.
		/// </summary>
		public Plane PlaneForCoplanarFreeEdgeChain
		{
			// A null value means no plane is fixed yet; IsCoPlanar then accepts any linear or
			// planar free edge.
			get { return mPlaneForCoplanarFreeEdgeChain; }
			set { mPlaneForCoplanarFreeEdgeChain = value; }
		}

		public bool ChainSelectionActive
		{
			// When false, HandleSelection turns a pick into a single-curve chain with no neighbour
			// search.
			get { return mChainSelectionActive; }
			set { mChainSelectionActive = value; }
		}

		#region private methods

		/// <summary>
		/// Removes the given chain from both the selection set and the collector; with
		/// mbDeselectDisconnectedChain set, every chain after it in the collector goes too.
		/// Example: chains [A, B, C], deselecting B removes B and C and keeps A. A null chain
		/// removes nothing but still refreshes the plane.
		/// </summary>
		private void DeselectChain(PathedObjectChain inputchainToDeselect)
		{
			if (null != inputchainToDeselect)
			{
				List<PathedObjectChain> chainToProcess =
					new List<PathedObjectChain>();
				chainToProcess.Add(inputchainToDeselect);
				if (true == mbDeselectDisconnectedChain && mChainCollector.ChainCount() > 0)
				{
					// If the chain is not in the collector, IndexOf gives -1 and the loop starts
					// at index 0, taking every chain.
					int iStartIndex = mChainCollector.AllChains().IndexOf(inputchainToDeselect);
					for (int iIndex = iStartIndex + 1; iIndex < mChainCollector.ChainCount(); ++iIndex)
					{
						chainToProcess.Add(mChainCollector.AllChains()[iIndex]);
					}
				}
				foreach (PathedObjectChain item in chainToProcess)
				{
					foreach (PathedObject pathedObj in item.GetInputParentCurves())
					{
						// The flag makes the unselect handler return at once for this removal
						// instead of running its chain lookup again.
						mbSelfDeselecting = true;
						GetSelectionSet().Remove(pathedObj);
						mbSelfDeselecting = false;
					}
					// The loop walks the separate chainToProcess list, so removing from AllChains
					// here does not disturb the enumeration.
					mChainCollector.AllChains().Remove(item);
				}
			}
			if ((int)ChainConnectiveBehavior.kPlaneConnected == ((int)mConnectiveBehavior & (int)ChainConnectiveBehavior.kPlaneConnected))
			{
				UpdatePlaneInfoForCoplanarOpenEdgeChain();
			}
		}

		/// <summary>
		/// Keeps the shared plane only while at least one remaining chain has a free edge as its
		/// first input curve; otherwise clears it so the next free-edge pick can fix a new plane.
		/// Only each chain's first curve is checked, and an empty collector clears the plane at
		/// once.
		/// </summary>
		private void UpdatePlaneInfoForCoplanarOpenEdgeChain()
		{
			if (0 == mChainCollector.AllChains().Count)
			{
				mPlaneForCoplanarFreeEdgeChain = null;
				return;
			}
			bool bNeedToDeletePlaneInfo = false;
			foreach (PathedObjectChain currentChain
				in mChainCollector.AllChains())
			{
				if (0 != currentChain.TrackCount())
				{
					PathedObject epOneCurve = currentChain.GetInputParentCurves()[0];
					if (epOneCurve.Object is Edge)
					{
						Edge edgeObject = epOneCurve.Object as Edge;
						var fwEdgeInfo = edgeObject.ProviderInformation as
							Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewayProviderInformationForEdge;
						if (null != fwEdgeInfo)
						{
							// The search stops at the first chain found to start with a free edge.
							bNeedToDeletePlaneInfo = FIBodyUtility.IsEdgeFreeEdge(fwEdgeInfo.mEdgeID);
							if (bNeedToDeletePlaneInfo)
							{
								break;
							}
						}
					}
				}
			}
			if (!bNeedToDeletePlaneInfo)
			{
				mPlaneForCoplanarFreeEdgeChain = null;
			}
		}

		/// <summary>
		/// Accepts sketch lines, circular arcs, elliptical arcs and splines, and body edges whose
		/// segment is a line, circular arc, elliptical arc or NURBS curve. Edges without Freeway
		/// provider information are rejected. Rejected objects fall through to the base class
		/// handlers throughout.
		/// </summary>
		private bool IsSupportedForChaining(PathedObject selObject)
		{
			bool returnVal = false;
			if (selObject != null)
			{
				if (selObject.Object is Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchCircArc ||
					selObject.Object is Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchLine ||
					selObject.Object is Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchEllipArc ||
					selObject.Object is Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchSpline)
				{
					returnVal = true;
				}
				else if (selObject.Object is Autodesk.Catalyst.Components.Body.Objects.Edge)
				{
					Autodesk.Catalyst.Components.Body.Objects.Edge edgeObject = selObject.Object as Autodesk.Catalyst.Components.Body.Objects.Edge;
					var fwEdgeInof = edgeObject.ProviderInformation as
						Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewayProviderInformationForEdge;
					if (null != fwEdgeInof)
					{
						Curve3d workCurve = FIBodyUtility.GetEdgeSegment(fwEdgeInof.mEdgeID);
						if (workCurve is LineSeg3d
							|| workCurve is CircArc3d
							|| workCurve is EllipArc3d
							|| workCurve is NurbCurve3d)
						{
							returnVal = true;
						}
					}
				}
			}
			return returnVal;
		}

		protected override void selectionEvents_OnSelectionEventUnPreSelectionPermitted(SelectionEventQueryContext context)
		{
			// In plane mode the highlighted candidate chain refuses un-preselection, so its
			// highlight stays while the cursor moves along it; other edges are allowed. Non-edges
			// and other modes leave the context untouched.
			if ((int)ChainConnectiveBehavior.kPlaneConnected == ((int)mConnectiveBehavior & (int)ChainConnectiveBehavior.kPlaneConnected) &&
				context.Selection.PathedObject.Object is Edge)
			{
				if (mCurrentPreSelectedChain.Contains(context.Selection.PathedObject))
				{
					context.IsPermitted = false;
				}
				else
				{
					context.IsPermitted = true;
				}
			}
		}

		protected override void selectionEvents_OnSelectionEventUnPreSelect(SelectionEventContext context)
		{
			base.selectionEvents_OnSelectionEventUnPreSelect(context);
			// Only when the seed edge itself leaves preselection is the whole candidate highlight
			// removed. The candidate list is kept here and is cleared by the next qualifying
			// preselect.
			if ((int)ChainConnectiveBehavior.kPlaneConnected == ((int)mConnectiveBehavior & (int)ChainConnectiveBehavior.kPlaneConnected) &&
				context.Selection.PathedObject.Object is Edge &&
				mPreselectedSeedEdge == context.Selection.PathedObject)
			{
				var document = mApplication.ActiveDocument as FreewayDocument;
				PathedObjectSet dampObjSet = new PathedObjectSet();
				foreach (PathedObject pathedObj in mCurrentPreSelectedChain)
				{
					dampObjSet.Add(pathedObj);
				}
				document.HighlightSet.RemoveSet(dampObjSet);
			}
		}


		protected override void selectionEvents_OnSelectionEventPreSelect(SelectionEventContext context)
		{
			// Listeners get the ChainPreselected event for every hovered object, before any chain
			// filtering.
			FireCommandStateEvent(new ChainSelectionCommandStateEventArgs(ChainSelectionCommandStateEventArgs.
				ChainSelectionStateContext.ChainPreselected, mChainCollector, context, context.Selection, GetSelectionSet()));

			var document = mApplication.ActiveDocument as FreewayDocument;

			// The candidate preview runs only in plane mode, for edges not already in the document
			// selection.
			if ((int)ChainConnectiveBehavior.kPlaneConnected == ((int)mConnectiveBehavior & (int)ChainConnectiveBehavior.kPlaneConnected) &&
				context.Selection.PathedObject.Object is Edge &&
				null != document &&
				!document.SelectionSet.Contains(context.Selection.PathedObject))
			{
				// Its NetTransformation is passed to the coplanar search, matching IsCoPlanar,
				// which compares transformed points with the plane.
				FreewayOccurrencePath pathRoot = new FreewayOccurrencePath(context.Selection.PathedObject);

				bool bSelectable = IsCoPlanar(context.Selection.PathedObject);
				if (bSelectable)
				{
					var workingEdge = context.Selection.PathedObject.Object as Edge;
					if (null != workingEdge)
					{
						var fwEdgeInfo = workingEdge.ProviderInformation as
							Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewayProviderInformationForEdge;
						if (null != fwEdgeInfo && null != fwEdgeInfo.mEdgeID)
						{
							var edgeId = fwEdgeInfo.mEdgeID;
							if (FIBodyUtility.IsEdgeFreeEdge(edgeId))
							{
								List<TagIdType> connectedEdges = new List<TagIdType>();
								List<TagIdType> targetEdges = new List<TagIdType>();
								FIBodyUtility.GetConnectedFreeEdges(edgeId, ref connectedEdges);
								if (connectedEdges.Count > 0)
								{
									mCurrentPreSelectedChain.Clear();
									// With no shared plane, a throwaway plane is passed so that
									// any plane the preview produces stays out of the shared
									// field; otherwise the shared plane is passed by ref into the
									// search.
									if (null == mPlaneForCoplanarFreeEdgeChain)
									{
										Plane tmpPlane = null;
										ChainUtil.GetConnectedCoplanarFreeEdges(edgeId, connectedEdges, ref tmpPlane,
											ref targetEdges, pathRoot.NetTransformation);
									}
									else
									{
										ChainUtil.GetConnectedCoplanarFreeEdges(edgeId, connectedEdges,
											ref mPlaneForCoplanarFreeEdgeChain,
											ref targetEdges, pathRoot.NetTransformation);
									}
									if (targetEdges.Count > 0)
									{
										PathedObject damp = null;
										foreach (TagIdType id in targetEdges)
										{
											var comp = new TagIdTypeComparer();
											// The seed edge is not highlighted again; it is
											// remembered so UnPreSelect knows when to drop the
											// candidate highlight.
											if (!comp.Equals(id, edgeId))
											{
												var dampEdge = document.GetEntityFromTag(id) as Edge;
												if (null != dampEdge)
												{
													// Each neighbour reuses the seed's occurrence path:
													// copy it, pop the leaf and push the neighbour edge.
													damp = new PathedObject(context.Selection.PathedObject);
													damp.Pop();
													damp.Push(dampEdge);
													if (!document.HighlightSet.Contains(damp))
													{
														document.HighlightSet.Add(damp);
													}
													if (!mCurrentPreSelectedChain.Contains(damp))
													{
														mCurrentPreSelectedChain.Add(damp);
													}
												}
											}
											else
											{
												mPreselectedSeedEdge = context.Selection.PathedObject;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		protected override void selectionEvents_OnSelectionEventPreSelectFilteringQuery(SelectionEventQueryContext context)
		{
			// The event arguments are built for every query, but the event fires only for
			// chainable objects. In plane mode, edges are then permitted only if coplanar.
			ChainSelectionCommandStateEventArgs eventArgs = new ChainSelectionCommandStateEventArgs(
				ChainSelectionCommandStateEventArgs.ChainSelectionStateContext.ChainFilteringQuery,
				mChainCollector, context, context.Selection, GetSelectionSet());
			if (IsSupportedForChaining(context.Selection.PathedObject))
			{
				FireCommandStateEvent(eventArgs);
			}
			if ((int)ChainConnectiveBehavior.kPlaneConnected == ((int)mConnectiveBehavior & (int)ChainConnectiveBehavior.kPlaneConnected) &&
				context.Selection.PathedObject.Object is Edge)
			{
				context.IsPermitted = IsCoPlanar(context.Selection.PathedObject);
			}
		}

		/// <summary>
		/// Returns true outright when plane mode is off. In plane mode, non-edges and non-free
		/// edges give false. With a plane fixed, a linear edge needs both transformed end points on
		/// it; a curved edge must also be planar with its normal parallel to the plane normal.
		/// Example: line (0,0,0)-(1,0,0) passes against plane z=0 and fails against z=1.
		/// </summary>
		private bool IsCoPlanar(PathedObject selection)
		{
			bool returnVal = false;
			if ((int)ChainConnectiveBehavior.kPlaneConnected == ((int)mConnectiveBehavior & (int)ChainConnectiveBehavior.kPlaneConnected))
			{
				if (selection.Object is Edge)
				{
					var edge = selection.Object as Edge;
					var fwEdgeInfo = edge.ProviderInformation as
							Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewayProviderInformationForEdge;
					if (null != fwEdgeInfo)
					{
						var pathRoot = new FreewayOccurrencePath(selection);
						bool bFreeEdge = FIBodyUtility.IsEdgeFreeEdge(fwEdgeInfo.mEdgeID);
						if (bFreeEdge)
						{
							Vector3d normal = Vector3d.kZeroVec;
							if (null != mPlaneForCoplanarFreeEdgeChain)
							{
								var startPoint =
									FIBodyUtility.GetEdgeStartPos(fwEdgeInfo.mEdgeID);
								var endPoint =
									FIBodyUtility.GetEdgeEndPos(fwEdgeInfo.mEdgeID);
								startPoint = pathRoot.NetTransformation * startPoint;
								endPoint = pathRoot.NetTransformation * endPoint;
								bool bIsLinear =
									FIBodyUtility.IsEdgeLinear(fwEdgeInfo.mEdgeID);
								if (bIsLinear)
								{
									returnVal = mPlaneForCoplanarFreeEdgeChain.isOn(startPoint) &&
										mPlaneForCoplanarFreeEdgeChain.isOn(endPoint);
								}
								else
								{
									Vector3d damp = Vector3d.kZeroVec;
									bool bIsPlanar = FIBodyUtility.IsEdgePlanar(fwEdgeInfo.mEdgeID, ref damp);
									// A zero-length normal is rejected before normalize, so only
									// edges with a usable normal reach the orientation test.
									if (bIsPlanar && !damp.isZeroLength(Tol.defaultTol))
									{
										damp.normalize();
										// The normal is moved into the same transformed space as
										// the end points before the parallel test.
										damp = pathRoot.NetTransformation * damp;
										bool dampPoint = mPlaneForCoplanarFreeEdgeChain.isOn(startPoint) &&
											mPlaneForCoplanarFreeEdgeChain.isOn(endPoint);
										bool dampOrigintation = damp.isParallelTo(mPlaneForCoplanarFreeEdgeChain.normal,
											Tol.defaultTol);

										returnVal = dampPoint && dampOrigintation;
									}
								}
							}
							else if (FIBodyUtility.IsEdgeLinear(fwEdgeInfo.mEdgeID)
								|| FIBodyUtility.IsEdgePlanar(fwEdgeInfo.mEdgeID, ref normal))
							{
								returnVal = true;
							}
						}
					}
				}
			}
			else
			{
				returnVal = true;
			}
			return returnVal;
		}

		/// <summary>
		/// True when the edges meet end-to-start or start-to-end, or, for two distinct edges,
		/// start-to-start or end-to-end. For the same edge passed twice, only its own end vertex
		/// matching its start vertex counts. Example: a one-edge list whose start and end vertices
		/// differ yields false.
		/// </summary>
		private bool TwoChainEndsAreConnected(TagIdType startEdge,
			TagIdType endEdge)
		{
			return FIBodyUtility.GetEdgeEndVertex(startEdge) == FIBodyUtility.GetEdgeStartVertex(endEdge) ||
				FIBodyUtility.GetEdgeStartVertex(startEdge) == FIBodyUtility.GetEdgeEndVertex(endEdge) ||
				(startEdge != endEdge && (FIBodyUtility.GetEdgeStartVertex(startEdge) == FIBodyUtility.GetEdgeStartVertex(endEdge) ||
				FIBodyUtility.GetEdgeEndVertex(startEdge) == FIBodyUtility.GetEdgeEndVertex(endEdge)));
		}

		/// <summary>
		/// Ignored while this state is adding curves itself. Builds one new chain from the pick,
		/// orients it against the collector's start and end points, adds it if non-empty, refreshes
		/// the glyph, fires ChainSelected and asks for the next selection.
		/// </summary>
		private void HandleSelection(PathedObject pSelectedEntity)
		{
			if (mbSelfSelecting)
			{
				return;
			}
			bool clickIsInsideLoop = false;
			PathedObjectChain newChain = new PathedObjectChain();

			if (pSelectedEntity.Object is Edge)
			{
				UpdateSelectedEntityInformation(pSelectedEntity, GetSelectionSet() as FreewaySelectionSet);
				var selectedEdge = pSelectedEntity.Object as Edge;
				var edgesel = GetSelectedEntityInfo(pSelectedEntity) as SelectedEdgeInformation;
				TagIdType edgeId = edgesel.mEdgeId;
				FreewayOccurrencePath pathRoot = new FreewayOccurrencePath(pSelectedEntity);
				clickIsInsideLoop = selectedEdge.Curve.isClosed();
				// A closed edge becomes a single-track chain with no neighbour search; in plane
				// mode it also sets a default plane when none exists yet.
				if (clickIsInsideLoop)
				{
					// we don't care the curvature continuity in this case
					Curve3d outputCurve = FIBodyUtility.GetEdgeSegment(edgeId);
					var track = new PathedTrack(pSelectedEntity, outputCurve);
					newChain.AddTrack(track, true);
					if ((int)ChainConnectiveBehavior.kPlaneConnected ==
						((int)mConnectiveBehavior & (int)ChainConnectiveBehavior.kPlaneConnected) &&
						null == mPlaneForCoplanarFreeEdgeChain)
					{
						mPlaneForCoplanarFreeEdgeChain = ChainUtil.ConstructDefaultPlane(edgeId, pathRoot.NetTransformation);
					}
				}
				else
				{
					bool bIsCloseChain = false;
					List<TagIdType> outputEdges = new List<TagIdType>();
					// Neighbour lists are merged in the fixed order coplanar free, free, same
					// inner loop, smooth, keeping the first occurrence of each id. Example:
					// coplanar [a, b] and free [b, c] give [a, b, c]. This order is the order
					// tracks are appended. If no active flag yields edges, the chain stays empty
					// and is not added.
					if (mChainSelectionActive)
					{
						List<TagIdType> outputFreeEdges = new List<TagIdType>();
						List<TagIdType> outputSameLoopEdges = new List<TagIdType>();
						List<TagIdType> outputSameCurvatureEdges = new List<TagIdType>();
						List<TagIdType> outputCoplanarFreeEdges = new List<TagIdType>();
						if ((int)ChainConnectiveBehavior.kPlaneConnected ==
							((int)mConnectiveBehavior & (int)ChainConnectiveBehavior.kPlaneConnected) &&
							FIBodyUtility.IsEdgeFreeEdge(edgeId))
						{
							List<TagIdType> connectedEdges = new List<TagIdType>();
							FIBodyUtility.GetConnectedFreeEdges(edgeId, ref connectedEdges);
							// The shared plane is passed by ref, so the call can read it or set it
							// from this pick.
							ChainUtil.GetConnectedCoplanarFreeEdges(edgeId, connectedEdges, ref mPlaneForCoplanarFreeEdgeChain,
								ref outputCoplanarFreeEdges, pathRoot.NetTransformation);
						}
						if ((int)ChainConnectiveBehavior.kFreeEdgeConnected ==
							((int)mConnectiveBehavior & (int)ChainConnectiveBehavior.kFreeEdgeConnected) &&
							FIBodyUtility.IsEdgeFreeEdge(edgeId))
						{
							FIBodyUtility.GetConnectedFreeEdges(edgeId, ref outputFreeEdges);
							// Closure is judged from the first and last free edges, so this relies
							// on the list holding at least one edge.
							bIsCloseChain = TwoChainEndsAreConnected(
								outputFreeEdges[0], outputFreeEdges[outputFreeEdges.Count - 1]);
						}
						if ((int)ChainConnectiveBehavior.kTangentConnected ==
							((int)mConnectiveBehavior & (int)ChainConnectiveBehavior.kTangentConnected))
						{
							FIBodyUtility.GetConnectedEdgesBelongInnerLoop(edgeId, ref outputSameLoopEdges);
						}
						if ((int)ChainConnectiveBehavior.kCurvatureConnected ==
							((int)mConnectiveBehavior & (int)ChainConnectiveBehavior.kCurvatureConnected))
						{
							FIBodyUtility.GetSmoothConnectedEdges(edgeId, ref outputSameCurvatureEdges);
							// Falling back to the seed keeps the picked edge in the chain when it
							// has no smooth neighbours.
							if (0 == outputSameCurvatureEdges.Count)
							{
								outputSameCurvatureEdges.Add(edgeId);
							}
						}

						foreach (TagIdType edgeItem in outputCoplanarFreeEdges)
						{
							if (!outputEdges.Contains(edgeItem))
							{
								outputEdges.Add(edgeItem);
							}
						}
						foreach (TagIdType edgeItem in outputFreeEdges)
						{
							if (!outputEdges.Contains(edgeItem))
							{
								outputEdges.Add(edgeItem);
							}
						}
						foreach (TagIdType edgeItem in outputSameLoopEdges)
						{
							if (!outputEdges.Contains(edgeItem))
							{
								outputEdges.Add(edgeItem);
							}
						}
						foreach (TagIdType edgeItem in outputSameCurvatureEdges)
						{
							if (!outputEdges.Contains(edgeItem))
							{
								outputEdges.Add(edgeItem);
							}
						}
					}
					else
					{
						outputEdges.Add(edgesel.mEdgeId);
					}

					var comp = new TagIdTypeComparer();
					var document = mApplication.ActiveDocument as FreewayDocument;
					foreach (TagIdType id in outputEdges)
					{
						// Neighbours are selected under mbSelfSelecting so the select handler does
						// not chain them again. The first unsupported neighbour ends the loop, so
						// every edge after it in the list is dropped rather than skipped.
						PathedObject semidamp = pSelectedEntity;
						if (!comp.Equals(id, edgeId))
						{
							var dampEdge = document.GetEntityFromTag(id) as Edge;
							semidamp = new PathedObject(pSelectedEntity);
							semidamp.Pop();
							semidamp.Push(dampEdge);
							if (!IsSupportedForChaining(semidamp))
							{
								break;
							}
							if (!GetSelectionSet().Contains(semidamp))
							{
								mbSelfSelecting = true;
								GetSelectionSet().Add(semidamp);
								UpdateSelectedEntityInformation(semidamp, GetSelectionSet() as FreewaySelectionSet);
								mbSelfSelecting = false;
							}
						}
						Curve3d outputCurve = FIBodyUtility.GetEdgeSegment(id);
						var directionState = true;
						bool bNeedToReverse = false;
						// The first track keeps its natural direction; each later curve is tested
						// against the chain ends, reversed if needed, and directionState tells
						// AddTrack which end to attach at.
						if (0 < newChain.TrackCount())
						{
							bNeedToReverse = ChainUtil.FindAttachCurveAtStartOrEndOfChain(outputCurve, newChain,
								ref directionState);
							if (bNeedToReverse)
							{
								outputCurve = FICurveUtil.GetReversedCurve(outputCurve);
							}
						}

						var track = new PathedTrack(semidamp, outputCurve);
						newChain.AddTrack(track, directionState);
					}
					// Only the free-edge branch can mark a chain closed.
					if (bIsCloseChain)
					{
						newChain.IsChainClosed = true;
					}
				}
			}
			else if (pSelectedEntity.Object is SketchCurve)
			{
				var selected = pSelectedEntity.Object as SketchCurve;
				UpdateSelectedEntityInformation(pSelectedEntity, GetSelectionSet() as FreewaySelectionSet);
				// A closed sketch curve becomes a single-track chain, as with closed edges.
				if (selected.Curve3d.isClosed())
				{
					clickIsInsideLoop = true;
				}
				if (clickIsInsideLoop)
				{
					// we don't mind the curvature continuity in this case
					var track = new PathedTrack(pSelectedEntity, ChainUtil.GetSketchOutPutCurve(pSelectedEntity));
					newChain.AddTrack(track, true);
				}
				else
				{
					List<SketchCurve> outputSketchCurves = new List<SketchCurve>();
					if (mChainSelectionActive)
					{
						ChainUtil.GetConnectedSketchCurves(selected, ref outputSketchCurves);
					}
					else
					{
						outputSketchCurves.Add(selected);
					}
					foreach (SketchCurve sketchCurve in outputSketchCurves)
					{
						PathedObject pathSketchCurve = pSelectedEntity;
						// The picked curve is recognised by reference; any other connected curve
						// gets the picked curve's path with its own leaf.
						if (sketchCurve != selected)
						{
							pathSketchCurve = new PathedObject(pSelectedEntity);
							pathSketchCurve.Pop();
							pathSketchCurve.Push(sketchCurve);
							if (!IsSupportedForChaining(pathSketchCurve))
							{
								break;
							}
							if (!GetSelectionSet().Contains(pathSketchCurve))
							{
								mbSelfSelecting = true;
								GetSelectionSet().Add(pathSketchCurve);
								UpdateSelectedEntityInformation(pathSketchCurve, GetSelectionSet() as FreewaySelectionSet);
								mbSelfSelecting = false;
							}
						}
						Curve3d outputCurve = ChainUtil.GetSketchOutPutCurve(pathSketchCurve);
						var directionState = true;
						bool bNeedToReverse = false;
						if (0 < newChain.TrackCount())
						{
							bNeedToReverse = ChainUtil.FindAttachCurveAtStartOrEndOfChain(
								ChainUtil.GetSketchOutPutCurve(pathSketchCurve), newChain, ref directionState);
							if (bNeedToReverse)
							{
								outputCurve = FICurveUtil.GetReversedCurve(outputCurve);
							}
						}
						var track = new PathedTrack(pathSketchCurve, outputCurve);
						newChain.AddTrack(track, directionState);
					}
				}
			}

			{
				bool directionState = true;
				bool bNeedToReverse = false;
				// The new chain is reversed as a whole when that makes it attach to the
				// collector's current start or end.
				if (mChainCollector.ChainCount() > 0)
				{
					bNeedToReverse = ChainUtil.FindAttachChainAtStartOrEndOfCollector(newChain, mChainCollector.CollectorStartPoint(),
						mChainCollector.CollectorEndPoint(), ref directionState);
				}
				if (bNeedToReverse)
				{
					newChain.ReverseChain();
				}

				if (0 < newChain.TrackCount())
				{
					mChainCollector.AddChain(newChain, directionState);
				}

				if (mChainCollector.ChainCount() > 0)
				{
					CreateGlyph();
				}

				// Fires even when nothing was added, for example for a pick that is neither an
				// edge nor a sketch curve.
				FireCommandStateEvent(new ChainSelectionCommandStateEventArgs(ChainSelectionCommandStateEventArgs.ChainSelectionStateContext.ChainSelected, mChainCollector, null));
			
				GoForNextSelection();
			}
		}

		protected override void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
		{
			// Skips selections this state makes itself; unsupported objects get base behavior, and
			// the selection pill is told after chaining.
			if (mbSelfSelecting)
			{
				return;
			}
			if (!IsSupportedForChaining(context.Selection.PathedObject))
			{
				base.selectionEvents_OnSelectionEventSelect(context);
				return;
			}
		
			HandleSelection(context.Selection.PathedObject);

			if (null != CmdInteractor.SelectionPill)
			{
				CmdInteractor.SelectionPill.SelectionChanged(this);
			}
		}

		protected override void selectionEvents_OnSelectionEventEmpty(SelectionEventContext context)
		{
			// Marks empty-space picks as handled without touching the collected chains.
			context.Handled = true;
		}

		protected override void selectionEvents_OnSelectionEventUnSelect(SelectionEventContext context)
		{
			// Finds the chain holding the unselected curve, matching edges by tag id and sketch
			// curves by reference, and removes it with DeselectChain. The break only leaves the
			// inner loop, so if several chains match, the last one wins. Collector ends are then
			// recomputed and ChainUnSelected fires with the removed chain, or null.
			if (mbSelfDeselecting)
			{
				return;
			}
			if (!IsSupportedForChaining(context.Selection.PathedObject))
			{
				base.selectionEvents_OnSelectionEventUnSelect(context);
				return;
			}

			var chainSelectionSet = GetSelectionSet();
			PathedObjectChain chainToReverse = null;
			PathedObject pSelectedEntity = context.Selection.PathedObject;
			Edge selectedEdge = pSelectedEntity.Object as Edge;
			SketchCurve sketchCurve = pSelectedEntity.Object as SketchCurve;
			if (null != selectedEdge)
			{
				var fwEdgeInfo = selectedEdge.ProviderInformation as
							Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewayProviderInformationForEdge;
				TagIdType edgeId = fwEdgeInfo.mEdgeID;
				foreach (PathedObjectChain entry in mChainCollector.AllChains())
				{
					foreach (PathedObject pathedObj in entry.GetInputParentCurves())
					{
						var dampEdge = pathedObj.Object as Edge;
						if (null != dampEdge)
						{
							var fwEntityInfo = dampEdge.ProviderInformation as Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewayProviderInformationForEdge;
							var comp = new TagIdTypeComparer();
							if (comp.Equals(edgeId, fwEntityInfo.mEdgeID))
							{
								chainToReverse = entry;
								break;
							}
						}
					}
				}
				DeselectChain(chainToReverse);
			}
			else if (null != sketchCurve)
			{
				foreach (PathedObjectChain entry in mChainCollector.AllChains())
				{
					foreach (PathedObject pathedObj in entry.GetInputParentCurves())
					{
						var damp = pathedObj.Object as SketchCurve;
						if (sketchCurve == damp)
						{
							chainToReverse = entry;
							break;
						}
					}
				}
				DeselectChain(chainToReverse);
			}

			mChainCollector.UpdateCollectorStartAndEnd();

			if (0 == mChainCollector.ChainCount())// clear previous selection if nothing left.
			{
				CreateGlyph();
			}

			FireCommandStateEvent(new ChainSelectionCommandStateEventArgs(ChainSelectionCommandStateEventArgs.ChainSelectionStateContext.ChainUnSelected, mChainCollector, chainToReverse));


			if (null != CmdInteractor.SelectionPill)
			{
				CmdInteractor.SelectionPill.SelectionChanged(this);
			}
		}

		/// <summary>
		/// Shared filtering: an object already held by the sibling selection mode is refused, then
		/// IsValidSelection decides; with a user-defined filter, listeners get the query context
		/// through ChainFilteringQuery after that check.
		/// </summary>
		private void HandleSelectPermitted(SelectionEventQueryContext context)
		{
			// any command must implement the same selection filtering mechanism under a sibling selection mode context
			// nothing should be specialized for any command.
			// All commands will be sharing the same rules for selection filtering, plus a possible set of additional rules
			// added on a per command basis.
			if (mSiblingFilterMode != null)
			{
				if (mSiblingFilterMode.CommandSelectionMode.IsSelectionAddedToOtherSelectionSet(context.Selection))
				{
					context.IsPermitted = false;
					return;
				}
			}

			context.IsPermitted = IsValidSelection(context.Selection);

			if (!context.IsPermitted)
			{
				return;
			}

			if (HasFilter(SelectionCmdStateFilter.UserDefined))
			{
				FireCommandStateEvent(new ChainSelectionCommandStateEventArgs(ChainSelectionCommandStateEventArgs.
					ChainSelectionStateContext.ChainFilteringQuery, mChainCollector, context, context.Selection,
					GetSelectionSet()));
			}
		}

		/// <summary>
		/// Checks run in order: HUD items and empty paths return without setting IsPermitted, and
		/// anything already selected is permitted. Unsupported objects go to the base class.
		/// Plane-mode edges must pass the base check and then IsCoPlanar. All other objects use the
		/// shared filter.
		/// </summary>
		protected override void selectionEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
		{
			// HACK: disable selection for any HUD stuff
			if (context.Selection.PathedObject.Object is HeadsUpDisplayItem
				|| context.Selection.PathedObject.Object is HeadsUpDisplay
				|| context.Selection.PathedObject.Object is HUDField)
			{
				return;
			}
			if (context.Selection.PathedObject == null || context.Selection.PathedObject.Length == 0)
			{
				// there is no point in trying to select empty path
				return;
			}
			if (GetSelectionSet().Contains(context.Selection.PathedObject))
			{
				context.IsPermitted = true;
				return;
			}
			if (!IsSupportedForChaining(context.Selection.PathedObject))
			{
				base.selectionEvents_OnSelectionEventSelectPermitted(context);
				return;
			}
			if ((int)ChainConnectiveBehavior.kPlaneConnected == ((int)mConnectiveBehavior & (int)ChainConnectiveBehavior.kPlaneConnected) &&
				context.Selection.PathedObject.Object is Edge)
			{
				base.selectionEvents_OnSelectionEventSelectPermitted(context);
				if (context.IsPermitted)
				{
					context.IsPermitted = IsCoPlanar(context.Selection.PathedObject);
				}
			}
			else
			{
				HandleSelectPermitted(context);
			}
		}

		/// <summary>
		/// Compares leaf objects with ==, not full paths, across every chain.
		/// </summary>
		private bool CheckIfAlreadyAdded(PathedObject inputObj)
		{
			bool bAlreadyAdded = false;
			List<PathedObjectChain> chains = mChainCollector.AllChains();
			for (int j = 0; j < chains.Count; j++)
			{
				var pChain = chains[j];
				List<PathedObject> inputObjects = pChain.GetInputParentCurves();
				for (int i = 0; i < inputObjects.Count; i++)
				{
					var pathedObj = inputObjects[i];
					if (pathedObj.Object == inputObj.Object)
					{
						return true;
					}
				}
			}
			return bAlreadyAdded;
		}

		/// <summary>
		/// Replays the selection set present at activation. A snapshot is taken first because
		/// HandleSelection and Remove change the selection set inside the loop. Items already
		/// chained as neighbours of earlier items are skipped. The rest are filtered with a fresh
		/// query context and then either chained or silently removed. The base event fires once per
		/// unsupported item.
		/// </summary>
		protected override void FireSelCmdStateActivatedEvent(CommandStateEventArgs cmdStateEventArgs)
		{
			var selCmdStateEventArgs = cmdStateEventArgs as SelectionCommandStateEventArgs;
			int count = selCmdStateEventArgs.mSelectionSet.Count;
			List<PathedObject> pathedObjects = new List<PathedObject>();
			for (int j = 0; j < count; j++)
			{
				pathedObjects.Add(selCmdStateEventArgs.mSelectionSet[j]);
			}
			for (int i = 0; i < count; i++)
			{
				if (!IsSupportedForChaining(pathedObjects[i]))
				{
					base.FireSelCmdStateActivatedEvent(cmdStateEventArgs);
					continue;
				}
				if (true == CheckIfAlreadyAdded(pathedObjects[i]))
				{
					continue;
				}
				var selection = new ModelSelection(new DefaultSelectionContext(), pathedObjects[i], null);
				SelectionEventQueryContext eventContext = new SelectionEventQueryContext(mFwInteractor.Application,
					this, selection);
				HandleSelectPermitted(eventContext);
				if (eventContext.IsPermitted)
				{
					HandleSelection(pathedObjects[i]);
				}
				else
				{
					mbSelfDeselecting = true;
					GetSelectionSet().Remove(pathedObjects[i]);
					mbSelfDeselecting = false;
				}
			}
		}

		#endregion private methods

		#region overrides

		/// <summary>
		/// Makes the command state inactive. When not resuming, all collected chains and the free edge plane are cleared.
		/// </summary>
		internal override void Deactivate(bool resuming)
		{
			// On resume, the collector and shared plane are kept so the command can continue with
			// its existing chains.
			base.Deactivate(resuming);
			if (!resuming)
			{
				foreach (PathedObjectChain pc in mChainCollector.AllChains())
				{
					pc.ClearChain();
				}
				mChainCollector.AllChains().Clear();

				mPlaneForCoplanarFreeEdgeChain = null;
			}
		}

		#endregion overrides

		public bool DeselectDisconnectedChains
		{
			// Write-only; read by DeselectChain to decide whether later chains are removed too.
			set { mbDeselectDisconnectedChain = value; }
		}

		#region private fields

		/// <summary>
		/// Chains stay in the order they were added; DeselectChain's trailing removal relies on
		/// that order.
		/// </summary>
		private ChainCollector mChainCollector = new ChainCollector();

		/// <summary>
		/// By default only the kTangentConnected branch runs, gathering neighbours through
		/// GetConnectedEdgesBelongInnerLoop.
		/// </summary>
		private ChainConnectiveBehavior mConnectiveBehavior = Autodesk.Catalyst.Freeway.CommandFramework.ChainConnectiveBehavior.kTangentConnected;

		private bool mChainSelectionActive = true;

		/// <summary>
		/// Set while this state adds neighbour curves to the selection set, so its own select
		/// events are ignored.
		/// </summary>
		private bool mbSelfSelecting;

		/// <summary>
		/// Set while this state removes curves from the selection set, so its own unselect events
		/// are ignored.
		/// </summary>
		private bool mbSelfDeselecting;

		private bool mbDeselectDisconnectedChain;

		/// <summary>
		/// Hold the plane info of free edge chain.
		/// </summary>
		private Plane mPlaneForCoplanarFreeEdgeChain = null;

		/// <summary>
		/// Candidate neighbour edges highlighted during preselection, not including the seed;
		/// cleared and rebuilt on each qualifying preselect.
		/// </summary>
		private List<PathedObject> mCurrentPreSelectedChain = new List<PathedObject>();

		/// <summary>
		/// The hovered edge that started the current candidate highlight; compared by UnPreSelect.
		/// </summary>
		private PathedObject mPreselectedSeedEdge = null;

		#endregion private fields
	}
}
