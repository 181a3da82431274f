/*
 * Couples one on-screen triad modifier, which the user drags to move or rotate, with six ribbon
 * spinners that show and edit the same translation and rotation values. SetDataForModifier creates
 * the modifier or refreshes its data, subscribes OnModifierEvent, adds it to the document's
 * modifier collection and activates the state. Modifier events then refresh the spinners through
 * UpdateRibbonControl and raise command-state events, while spinner edits flow back into the
 * modifier through FreewayRibbonControlSpinner_OnSpinnerValueUpdated. Activate and Deactivate
 * suspend, resume or end the modifier, and CreateRibbonUIRepresentation builds or reuses the
 * ribbon group whose label text UpdateRibbonControl fills in lazily.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Autodesk.Catalyst.Components.Adorners;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;


namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Base class for transformation command states like move, rotate etc.
    /// </summary>
    public class TransformationCommandState : FreewayCommandState, IInvokesModifier, IImplementsRibbonUIRepresentation
    {
        /// <summary>
        /// Width given to every spinner, and also the label length limit in GetIndentation: a label
        /// longer than 40 characters gets no extra padding.
        /// </summary>
        protected const int mRibbonSpinnerWidth = 40;

        #region Transformation Modifier Related

        /// <summary>
        /// The single modifier this state drives. It is null until SetDataForModifier runs and is
        /// set back to null by EndModifier. Members that check it do nothing, or return a neutral
        /// default, while it is null.
        /// </summary>
        private FreewayTriadModifier mTriadModifier = null;
        /// <summary>
        /// Stores whatever is assigned through the ControlText setter.
        /// </summary>
        protected string mSpinnerCntrlText;
        /// <summary>
        /// Makes the label text in UpdateRibbonControl get assigned once per ribbon build.
        /// CreateRibbonUIRepresentation clears it so that newly created labels receive their text
        /// on the next update.
        /// </summary>
        protected bool mRibbonSpinnerLabelSet = false;

        /// <summary>
        /// Label references are filled through the out parameter of AddRibbonControlSpinner and
        /// stay null until the ribbon has been built.
        /// </summary>
        protected RibbonControlLabel mRibbonSpinner_XTransLabel;
        protected RibbonControlLabel mRibbonSpinner_YTransLabel;
        protected RibbonControlLabel mRibbonSpinner_ZTransLabel;

        protected RibbonControlLabel mRibbonSpinner_XRotLabel;
        protected RibbonControlLabel mRibbonSpinner_YRotLabel;
        protected RibbonControlLabel mRibbonSpinner_ZRotLabel;

        /// <summary>
        /// Spinner references survive ribbon rebuilds. They are passed back to
        /// AddRibbonControlSpinner as existingSpinner so that the same object, already subscribed
        /// to the value handler, is reused. The value handler also compares against them by
        /// reference to find which spinner changed.
        /// </summary>
        protected FreewayRibbonControlSpinner mRibbonSpinner_XTrans;
        protected FreewayRibbonControlSpinner mRibbonSpinner_YTrans;
        protected FreewayRibbonControlSpinner mRibbonSpinner_ZTrans;
        protected FreewayRibbonControlSpinner mRibbonSpinner_XRot;
        protected FreewayRibbonControlSpinner mRibbonSpinner_YRot;
        protected FreewayRibbonControlSpinner mRibbonSpinner_ZRot;

        /// <summary>
        /// Group name. It is joined to the command identifier to form the ribbon group's
        /// identifier, shown as the group text, and used to look up the group's position.
        /// </summary>
        protected string mControlGroupName;
        #endregion

        protected bool upperLimitSet = false;
        protected bool lowerLimitSet = false;

        /// <summary>
        /// Remembers whether the state was active when Deactivate ran. Activate(true) resumes the
        /// modifier and reactivates the state only when this is true.
        /// </summary>
        protected bool mActivateOnResuming;

        /// <summary>
        ///  Reporesents whether to create Ribbon representation for the command.
        ///  The derived class will set this to false if the UI representation is 
        ///  not required.
        /// </summary>
        public bool mCreateRibbonUIRepresentation = true;

        protected bool mPositiveValuesOnly = true;

        public TransformationCommandState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
        }

        #region The ribbon spinners callabcks and helper functions

        /// <summary>
        /// Rotation accessors use axis index 0, 1 and 2 for X, Y and Z and assume a modifier
        /// exists. In this class they are read only after mTriadModifier has been checked, or from
        /// the spinner handler after its null guard.
        /// </summary>
        public double Rotation_X
        {
            get
            {
                return mTriadModifier.GetRotationOnAxis(0);
            }
        }
        public double Rotation_Y
        {
            get
            {
                return mTriadModifier.GetRotationOnAxis(1);
            }
        }
        public double Rotation_Z
        {
            get
            {
                return mTriadModifier.GetRotationOnAxis(2);
            }
        }

        /// <summary>
        /// Raw origin offsets per axis. UpdateRibbonControl does not show these directly; it passes
        /// them through QueryForDimensionReanchoredValue first.
        /// </summary>
        public double DraggedDistance_X
        {
            get
            {
                return mTriadModifier.GetOriginOffsetOnAxis(0);
            }
        }
        public double DraggedDistance_Y
        {
            get
            {
                return mTriadModifier.GetOriginOffsetOnAxis(1);
            }
        }
        public double DraggedDistance_Z
        {
            get
            {
                return mTriadModifier.GetOriginOffsetOnAxis(2);
            }
        }

        /// <summary>
        /// Returns True if the mouse is still dragging.
        /// In some cases, the OnModifierEvent(TransformationCompleted) gets called even though Dargmouse has not
        /// delivered OnMouseUp yet. This flag is to remember this and wait until dragmouse finishes. Command State
        /// sets this flag and consults this flag to decide when to finish transformation.
        /// </summary>
        public bool Dragging
        {
            get
            {
                // Reports false when there is no modifier, so callers treat a missing modifier as
                // not dragging.
                return mTriadModifier != null && mTriadModifier.Dragging;
            }
        }

        public Point3d CurrentPosition
        {
            get
            {
                // Without a modifier the origin is returned, not an error.
                if (mTriadModifier != null)
                {
                    return mTriadModifier.GetCurrentPosition();
                }
                else
                {
                    return Point3d.kOrigin;
                }
            }
        }

        public bool ShowToolTips
        {
            set 
            {
                // The value is not stored here, so setting it before SetDataForModifier has
                // created a modifier has no effect on the later modifier.
                if (mTriadModifier != null)
                {
                    mTriadModifier.ShowToolTips = value;
                }
            }
        }
        /// <summary>
        /// Returns the current transformation of the Active component.
        /// </summary>
        /// <remarks>This is not the actual transformation which includes the modifiers psoition and orientation.
        /// also this returns the transformation relative to the Active component and not relative to the origin right.</remarks> 
        public Matrix3d RelativeMovementTransformation
        {
            get
            {
                // Identity is returned when there is no modifier, so composing the result with
                // another transform leaves that transform unchanged.
                if (mTriadModifier != null)
                {
                    return mTriadModifier.MovementTransformation;
                }
                else
                {
                    return Matrix3d.Identity;
                }
            }
        }

        /// <summary>
        /// Returns the original transformation that the modifier was placed with. 
        /// </summary>
        public Matrix3d OriginalTransformation
        {
            get
            {
                if (mTriadModifier != null)
                {
                    return mTriadModifier.OriginalTransformation;
                }
                else
                {
                    return Matrix3d.Identity;
                }
            }
        }

        /// <summary>
        /// Wrapper function to call ReInitStateToCurrentLocation of Modifier
        /// </summary>
        public void ReInitStateToCurrentLocation()
        {
            // No modifier yet means there is nothing to reinitialise, so the call is a no-op.
            if (mTriadModifier == null)
            {
                return;
            }
            mTriadModifier.ReInitStateToCurrentLocation();
        }

        /// <summary>
        /// Gets or sets the components of the modifier that can be selected.
        /// </summary>
        public FreewayTriadModifier.ModifierComponentType ModifiableTransformationComponents
        {
            get
            {
                if (mTriadModifier == null)
                {
                    // Unknown serves as the answer when no modifier exists, and the setter below
                    // ignores values in that case.
                    return FreewayTriadModifier.ModifierComponentType.Unknown;
                }
                return mTriadModifier.SelectableComponents;
            }
            set
            {
                if (mTriadModifier == null)
                {
                    return;
                }
                // Changing the selectable components changes what the triad draws.
                // RecreateGraphics is therefore switched on for exactly this one UpdateGraphics
                // call and switched off afterwards, so that ordinary later updates do not rebuild
                // the graphics.
                mTriadModifier.SelectableComponents = value;
                mTriadModifier.RecreateGraphics = true;
                mTriadModifier.UpdateGraphics();
                mTriadModifier.RecreateGraphics = false;
            }
        }

        /// <summary>
        /// Deactivates and removes the modifier
        /// </summary>
        private void EndModifier()
        {
            if (mTriadModifier == null)
            {
                return;
            }

            // The order matters: disable first so the modifier stops reacting, remove it from the
            // document, unsubscribe so it can no longer call back into this state, then drop the
            // reference so that the next SetDataForModifier creates a fresh modifier.
            mTriadModifier.Enabled = false;
            mFwInteractor.Document.Modifiers.Remove(mTriadModifier);
            mTriadModifier.OnModifierEvent -= OnModifierEvent;
            mTriadModifier = null;
        }


        private void SuspendModifier()
        {
            if (mTriadModifier == null)
            {
                return;
            }

            // Unlike EndModifier, this keeps the instance, its data and its event subscription,
            // and only disables and hides it. ResumeModifier reverses exactly these two steps.
            mTriadModifier.Enabled = false;
            mTriadModifier.RemoveVisualization();
        }

        private void ResumeModifier()
        {
            if (mTriadModifier == null)
            {
                return;
            }

            mTriadModifier.Enabled = true;
            mTriadModifier.AddVisualization();

            // The modifier is redrawn after its visualization is added back, so it shows its
            // current state.
            mTriadModifier.UpdateGraphics();
        }
        #endregion

        internal override void Activate(bool resuming)
        {
            // On a fresh activation (resuming false) the modifier is not touched here, because
            // SetDataForModifier creates it. On a resume where the state was not active at
            // deactivation, the method returns before base.Activate, so the state stays inactive.
            if (resuming)
            {
                if (!mActivateOnResuming)
                {
                    return;
                }
                ResumeModifier();
            }
            base.Activate(resuming);
        }

        internal override void Deactivate(bool temporary)
        {
            // A permanent deactivation discards the modifier. A temporary one only suspends it so
            // that Activate(true) can bring it back.
            if (!temporary)
            {
                EndModifier();
            }
            else
            {
                SuspendModifier();
            }

            // mActive is read before base.Deactivate runs, so the flag records whether the state
            // was active at the moment deactivation began.
            if (mActive)
            {
                mActivateOnResuming = true;
            }
            else
            {
                mActivateOnResuming = false;
            }
            base.Deactivate(temporary);
        }

        #region IInvokesModifier Members

        /// <summary>
        /// Handles modifier events
        /// </summary>
        /// <param name="modifierEventArgs"></param>
        public void OnModifierEvent(object sender, ModifierEventArgs modifierEventArgs)
        {
            // Only triad modifier events are handled; any other argument type is ignored.
            FreewayTriadModifierEventsArgs eventArgs = modifierEventArgs as FreewayTriadModifierEventsArgs;
            if (eventArgs == null)
            {
                return;
            }

            switch(eventArgs.mContext)
            {
                // While a drag or edit is under way, the spinners are refreshed first and the
                // Modifiying event is raised afterwards, so listeners see the ribbon already
                // showing the new value.
                case FreewayTriadModifierEventsArgs.ArgContext.OriginPositionChanging:
                case FreewayTriadModifierEventsArgs.ArgContext.RotationChanging:
                case FreewayTriadModifierEventsArgs.ArgContext.DistanceChanging:
                    {
                        UpdateRibbonControl();
                        FireCommandStateEvent(new TransformationCommandStateEventArgs(TransformationCommandStateEventArgs.TransformationState.Modifiying));
                        break;
                    }
                // End-of-change events follow the same refresh-then-notify order but report
                // Completed.
                case FreewayTriadModifierEventsArgs.ArgContext.OriginPositionChangeEnd:
                case FreewayTriadModifierEventsArgs.ArgContext.RotationChangeEnd:
                case FreewayTriadModifierEventsArgs.ArgContext.DistanceChangeEnd:
                   {
                       UpdateRibbonControl();
                        FireCommandStateEvent(new TransformationCommandStateEventArgs(TransformationCommandStateEventArgs.TransformationState.Completed));
                        break;
                    }
                case FreewayTriadModifierEventsArgs.ArgContext.ModifierReOrienteStarted:
                    {
                        // Only forwards the start notification; the ribbon is not refreshed here.
                        FireCommandStateEvent(new TransformationCommandStateEventArgs(TransformationCommandStateEventArgs.TransformationState.ModifierReOrientationStarted));
                        break;
                    }
                case FreewayTriadModifierEventsArgs.ArgContext.ModifierReOriented:
                    {
                        // The reorientation target is copied into the outgoing event so listeners
                        // learn where the modifier was reoriented to. Here the event is fired
                        // before the ribbon refresh, the reverse of the drag cases.
                        TransformationCommandStateEventArgs commandStateEvent = new TransformationCommandStateEventArgs(TransformationCommandStateEventArgs.TransformationState.ModifierReOriented);
                        commandStateEvent.mReorientedToTransform = eventArgs.mReorientedToTransform;
                        FireCommandStateEvent(commandStateEvent);
                        UpdateRibbonControl();
                        break;
                    }
                case FreewayTriadModifierEventsArgs.ArgContext.ActiveComponentChanged:
                    {
                        // The spinners are refreshed because UpdateRibbonControl enables each one
                        // according to the type of the active component.
                        FireCommandStateEvent(new TransformationCommandStateEventArgs(TransformationCommandStateEventArgs.TransformationState.ActiveModifierComponentChanged));
                        UpdateRibbonControl();
                        break;
                    }
                case FreewayTriadModifierEventsArgs.ArgContext.ModifierCSAligned:
                    {
                        FireCommandStateEvent(new TransformationCommandStateEventArgs(TransformationCommandStateEventArgs.TransformationState.ModifierCSAligned));
                        break;
                    }
                // ModifierCSAligned is forwarded without a ribbon refresh; any other context is
                // ignored.
                default: break;
            }
        }

        /// <summary>
        /// Sets up the data for the modifier and activates the state
        /// </summary>
        /// <param name="dataForModifier"></param>
        public void SetDataForModifier(DataForModifier dataForModifier)
        {
            // The first call builds the modifier; every later call keeps the same instance and
            // only replaces its data.
            if (mTriadModifier == null)
            {
                FreewayDocument fwDocument = mFwInteractor.Document as FreewayDocument;

                // m_bAlignCS picks the align-coordinate-system variant. Both creators store into
                // the same FreewayTriadModifier field, so the rest of the class treats them alike.
                DataForTriadModifier dataForTriadModifier = dataForModifier as DataForTriadModifier;
                if( dataForTriadModifier.m_bAlignCS  == false)
                {
                    mTriadModifier = FreewayTriadModifier.CreateModifier(fwDocument, dataForModifier);
                }
                else
                {
                    mTriadModifier = FreewayAlignCSModifier.CreateModifier(fwDocument, dataForModifier);
                }
                // This subscription is the one EndModifier removes, so each created modifier is
                // subscribed exactly once.
                mTriadModifier.OnModifierEvent += OnModifierEvent;
                mTriadModifier.Enabled = true;
                mFwInteractor.Document.Modifiers.Add(mTriadModifier);
            }
            else //we can't get a new modifier when data for modifier changes.
            {
                mTriadModifier.SetModiferData(dataForModifier);
            }

            // Activation happens only when the state is not already active. Activate(false) leaves
            // the modifier alone, so the modifier set up above is not disturbed.
            if (!Active)
            {
                Activate(false); // this will eventually end up to UpdateRibbonControl
            }
        }

        #region IInvokesModifier Members

        /// <summary>
        /// Dummy property. Always returns true.
        /// </summary>
        public bool RetainSelectionOnModifierDragEnd
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// this is used by driver to change active modifier component.
        /// </summary>
        /// <param name="modCompId"></param>
        public void ActivateModifierComponent(string modCompId)
        {
            if (mTriadModifier != null)
            {
                // Without a modifier the request is ignored.
                mTriadModifier.ActivateModifierComponentByID(modCompId);
            }
        }

        public string ActiveModifierComponent()
        {
            // Returns null both when there is no modifier and when it has no active component.
            if (mTriadModifier != null && mTriadModifier.GetCurrentActiveComponent() != null)
            {
                return mTriadModifier.GetCurrentActiveComponent().UniqueIdentifier;
            }
            return null;
        }


        #endregion

        /// <summary>
        /// Function called for all the spinner control changed, updates the modifier.
        /// </summary>
        /// <param name="logicalRibbonControlSpinner"></param>
        public void FreewayRibbonControlSpinner_OnSpinnerValueUpdated(object logicalRibbonControlSpinner)
        {
            // An edit arriving when no modifier exists is dropped, and no event is raised.
            if (mTriadModifier == null)
            {
                return;
            }

            FreewayRibbonControlSpinner changedValueSpinner = logicalRibbonControlSpinner as FreewayRibbonControlSpinner;
            double enteredValue = (double)changedValueSpinner.Value;

            // The sender is matched by reference against the stored spinners. For translation, the
            // entered number goes through QueryForReachoredCorrectedValue, using that axis
            // component's identifier, and the returned value, not the raw entry, becomes the
            // origin offset. The display side in UpdateRibbonControl uses
            // QueryForDimensionReanchoredValue.
            if (changedValueSpinner == mRibbonSpinner_XTrans)
            {
                string modCompID = mTriadModifier.GetComponent(FreewayTriadModifier.ModifierComponentType.AxisX).UniqueIdentifier;
                
                double resultantValue = enteredValue;
                mTriadModifier.QueryForReachoredCorrectedValue(modCompID, enteredValue, out resultantValue);

                double actualVal = resultantValue;
                mTriadModifier.SetOriginOffsetOnAxis(0, actualVal);
            }
            else if (changedValueSpinner == mRibbonSpinner_YTrans)
            {
                string modCompID = mTriadModifier.GetComponent(FreewayTriadModifier.ModifierComponentType.AxisY).UniqueIdentifier;

                double resultantValue = enteredValue;
                mTriadModifier.QueryForReachoredCorrectedValue(modCompID, enteredValue, out resultantValue);

                double actualVal = resultantValue;
                mTriadModifier.SetOriginOffsetOnAxis(1, actualVal);
            }
            else if (changedValueSpinner == mRibbonSpinner_ZTrans)
            {
                string modCompID = mTriadModifier.GetComponent(FreewayTriadModifier.ModifierComponentType.AxisZ).UniqueIdentifier;

                double resultantValue = enteredValue;
                mTriadModifier.QueryForReachoredCorrectedValue(modCompID, enteredValue, out resultantValue);

                double actualVal = resultantValue;
                mTriadModifier.SetOriginOffsetOnAxis(2, actualVal);
            }
            else if (changedValueSpinner == mRibbonSpinner_XRot)
            {
                // Rotation entries are applied to the modifier as typed, with no correction query.
                mTriadModifier.SetRotationOnAxis(0, enteredValue);
            }
            else if (changedValueSpinner == mRibbonSpinner_YRot)
            {
                mTriadModifier.SetRotationOnAxis(1, enteredValue);
            }
            else if (changedValueSpinner == mRibbonSpinner_ZRot)
            {
                mTriadModifier.SetRotationOnAxis(2, enteredValue);
            }
            // Set after every handled edit, including a sender that matched no stored spinner, and
            // followed by a Modifiying event just like a drag.
            mTriadModifier.DimensionEditInProgress = true;

            FireCommandStateEvent(new TransformationCommandStateEventArgs(TransformationCommandStateEventArgs.TransformationState.Modifiying));
        }

        /// <summary>
        /// Find-or-create helper. Each spinner lives in its own subgroup named uniqueIdentifier +
        /// "page-subgroup". A missing subgroup is inserted at spinnerIndex, or appended when the
        /// group has no more than spinnerIndex controls. For example, with 2 controls and
        /// spinnerIndex 4 it is appended at position 2.
        /// </summary>
        private FreewayRibbonControlSpinner AddRibbonControlSpinner(ControlDefinitions controlDefinitions, RibbonPageGroup ribbonPageGroup,
            string uniqueIdentifier, UnitType uType, out RibbonControlLabel label, int spinnerIndex,
            FreewayRibbonControlSpinner existingSpinner)
        {
            string uniqueIdSubGroup = uniqueIdentifier + "page-subgroup";
            RibbonPageSubGroup ribbonPageSubGroup = null;
            foreach (RibbonControl ribbonControl in ribbonPageGroup.Controls)
            {
                if (ribbonControl.UniqueIdentifier == uniqueIdSubGroup)
                {
                    ribbonPageSubGroup = ribbonControl as RibbonPageSubGroup;
                    break;
                }
            }

            if (ribbonPageSubGroup == null)
            {
                ribbonPageSubGroup = controlDefinitions.CreateRibbonPageSubGroup(uniqueIdSubGroup);

                if (ribbonPageGroup.Controls.Count <= spinnerIndex)
                {
                    ribbonPageGroup.Controls.Add(ribbonPageSubGroup);
                }
                else
                {
                    ribbonPageGroup.Controls.Insert(spinnerIndex, ribbonPageSubGroup);
                }
            }
           
            // Label and spinner are searched for inside the subgroup. When matches repeat, the
            // last match wins because the loop does not stop early.
            string uniqueIdLabel = uniqueIdentifier + ".Label";
            label = null;
            FreewayRibbonControlSpinner ribbonControlSpinner = null;
            foreach (RibbonControl ribbonControl in ribbonPageSubGroup.Controls)
            {
                if (ribbonControl.UniqueIdentifier == uniqueIdentifier)
                {
                    ribbonControlSpinner = ribbonControl as FreewayRibbonControlSpinner;
                }
                if (ribbonControl.UniqueIdentifier == uniqueIdLabel)
                {
                    label = ribbonControl as RibbonControlLabel;
                }
            }

            // A new label is followed by two row breaks before the spinner is added. This layout
            // is built only when the label is missing, so a rebuild does not add the breaks again.
            if (label == null)
            {
                label = controlDefinitions.CreateRibbonControlLable(uniqueIdLabel);
                label.ShowText = true;
                label.Enabled = true;
                label.Width = 40;

                ribbonPageSubGroup.Controls.Add(label);
                ribbonPageSubGroup.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
                ribbonPageSubGroup.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            }

            if (ribbonControlSpinner == null)
            {
                // When the subgroup lacks a spinner but one exists from an earlier build, that
                // object is re-added instead of a new one. New spinners are subscribed to the
                // value handler only at creation, which avoids a second subscription.
                if (existingSpinner != null)
                    ribbonControlSpinner = existingSpinner;
                else
                {
                    ribbonControlSpinner = new FreewayRibbonControlSpinner(uniqueIdentifier, mApplication, uType);
                    ribbonControlSpinner.OnSpinnerValueUpdated += FreewayRibbonControlSpinner_OnSpinnerValueUpdated;
                }

                // These properties are applied only when the spinner is added to the subgroup; a
                // spinner already found in the subgroup keeps its current settings.
                ribbonControlSpinner.IsEditable = true;
                ribbonControlSpinner.ShowText = false;
                ribbonControlSpinner.Width = mRibbonSpinnerWidth;
                ribbonPageSubGroup.Controls.Add(ribbonControlSpinner);
            }
            return ribbonControlSpinner;
        }

        /// <summary>
        /// Searches only the direct children of the group. If nothing matches it does nothing; if
        /// the match is a page group, its children are disabled as well as the match itself.
        /// </summary>
        private void DisableControlInPageGroup(string uniqueId, RibbonPageGroup ribbonPageGroup)
        {
            Control ribbonControlSelected = null;
            foreach (RibbonControl ribbonControl in ribbonPageGroup.Controls)
            {
                if (ribbonControl.UniqueIdentifier == uniqueId)
                {
                    ribbonControlSelected = ribbonControl;
                    break;
                }
            }

            if (ribbonControlSelected != null)
            {
                if (ribbonControlSelected is RibbonPageGroup)
                {
                    RibbonPageGroup ribbPgrp = ribbonControlSelected as RibbonPageGroup;
                    foreach (RibbonControl ctrl in ribbPgrp.Controls)
                    {
                        ctrl.Enabled = false;
                    }
                }

                ribbonControlSelected.Enabled = false;
            }
        }

        /// <summary>
        /// The padding width is 10 plus half the label length, using integer division. For a
        /// 9-character label this gives 10 + 4 = 14, so PadLeft(14) adds 5 spaces. A label over 40
        /// characters gets 0, and PadLeft with a width smaller than the string's length returns the
        /// string unchanged.
        /// </summary>
        private int GetIndentation(string stringToBeIndented)
        {
            if (stringToBeIndented.Length > mRibbonSpinnerWidth)
                return 0;

            return 10 + stringToBeIndented.Length / 2;
        }

        #region IImplementsRibbonUIRepresentation Members

        public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            // Derived states clear mCreateRibbonUIRepresentation to skip the ribbon entirely.
            if (!mCreateRibbonUIRepresentation)
                return;

            RibbonPageGroup ribbonPageGroup = null;

                // The group identifier is the command identifier, a dot and the group name. All
                // groups are scanned without breaking, so the last match wins.
                string ctrlGroupUniqueId = CmdInteractor.Command.UniqueIdentifier + "." + mControlGroupName;
                foreach (RibbonPageGroup group in ribbonPage.Groups)
                {
                    if (group.UniqueIdentifier == ctrlGroupUniqueId)
                        ribbonPageGroup = group;
                }

                if (ribbonPageGroup == null)
                {
                    // A missing group is created only while the state is active. An existing group
                    // is refreshed even when the state is inactive.
                    if (!Active)
                        return;

                    ribbonPageGroup = controlDefinitions.CreateRibbonPageGroup(ctrlGroupUniqueId);
                    ribbonPageGroup.Text = mControlGroupName;
                   // The group's Order and its insert position both come from the interactor's
                   // index for this name, falling back to appending when the page has too few
                   // groups.
                   int groupIndex = CmdInteractor.GetRibbonPageGroupIndex(mControlGroupName);
                    ribbonPageGroup.Order = (uint)groupIndex;

                    if (ribbonPage.Groups.Count <= groupIndex)
                        ribbonPage.Groups.Add(ribbonPageGroup);
                    else
                        ribbonPage.Groups.Insert(groupIndex, ribbonPageGroup);
                }

                // Becomes true if any translation axis is selectable, and decides below whether
                // the separator is shown.
                bool isControlEnabled = false;


                string translationPrefix = mFwInteractor.Command.UniqueIdentifier;
                {
                    // Translation spinners use subgroup positions 0 to 2, the separator is
                    // appended after them, and rotation spinners use positions 4 to 6.
                    string xDistanceId = translationPrefix + ".XDistance";
                    mRibbonSpinner_XTrans = AddRibbonControlSpinner(controlDefinitions, ribbonPageGroup,
                                            xDistanceId,
                                            UnitType.eLength, out mRibbonSpinner_XTransLabel, 0,
                                            mRibbonSpinner_XTrans);

                    // A selectable axis shows the modifier's current offset. Otherwise the spinner
                    // is zeroed and its whole subgroup is disabled. The same pattern repeats for
                    // Y, Z and the three rotations.
                    if (mTriadModifier != null && mTriadModifier.GetComponent(FreewayTriadModifier.ModifierComponentType.AxisX).Selectivity)
                    {
                        mRibbonSpinner_XTrans.Value = DraggedDistance_X;
                        isControlEnabled = true;
                    }
                    else
                    {
                        mRibbonSpinner_XTrans.Value = 0.0;
                        DisableControlInPageGroup(xDistanceId + "page-subgroup", ribbonPageGroup);
                    }
                }
                   
                {
                    string yDistanceId = translationPrefix + ".YDistance";
                    mRibbonSpinner_YTrans = AddRibbonControlSpinner(controlDefinitions, ribbonPageGroup,
                                            yDistanceId,
                                            UnitType.eLength, out mRibbonSpinner_YTransLabel, 1,
                                            mRibbonSpinner_YTrans);

                    if (mTriadModifier != null && mTriadModifier.GetComponent(FreewayTriadModifier.ModifierComponentType.AxisY).Selectivity)
                    {
                        mRibbonSpinner_YTrans.Value = DraggedDistance_Y;
                        isControlEnabled = true;
                    }
                    else
                    {
                        mRibbonSpinner_YTrans.Value = 0.0;
                        DisableControlInPageGroup(yDistanceId + "page-subgroup", ribbonPageGroup);
                    }
                }

                {
                    string zDistanceId = translationPrefix + ".ZDistance";
                    mRibbonSpinner_ZTrans = AddRibbonControlSpinner(controlDefinitions, ribbonPageGroup,
                                            zDistanceId,
                                            UnitType.eLength, out mRibbonSpinner_ZTransLabel, 2,
                                            mRibbonSpinner_ZTrans);

                    if (mTriadModifier != null && mTriadModifier.GetComponent(FreewayTriadModifier.ModifierComponentType.AxisZ).Selectivity)
                    {
                        mRibbonSpinner_ZTrans.Value = DraggedDistance_Z;
                        isControlEnabled = true;
                    }
                    else
                    {
                        mRibbonSpinner_ZTrans.Value = 0.0;
                        DisableControlInPageGroup(zDistanceId + "page-subgroup", ribbonPageGroup);
                    }
                }

                RibbonControlSeperator ribbonCtrlSep = null;
                {
                    string seperatorId = translationPrefix + ".TranslationState_Seperator";
                    // The separator is looked up by identifier before it is created, so repeated
                    // builds add at most one separator. When no translation axis is usable, an
                    // existing separator is disabled instead.
                    if (isControlEnabled)
                    {
                        foreach (RibbonControl ribbonControl in ribbonPageGroup.Controls)
                        {
                            if (ribbonControl.UniqueIdentifier == seperatorId)
                            {
                                ribbonCtrlSep = ribbonControl as RibbonControlSeperator;
                            }
                        }

                        if (ribbonCtrlSep == null)
                        {
                            ribbonCtrlSep = controlDefinitions.CreateRibbonControlSeparator(seperatorId);
                            ribbonPageGroup.Controls.Add(ribbonCtrlSep);
                        }
                    }
                    else
                    {
                        DisableControlInPageGroup(seperatorId, ribbonPageGroup);
                    }
                }
       
                {
                    // Rotation identifiers share the translation prefix and differ only by their
                    // .XAngle, .YAngle and .ZAngle suffixes.
                    string rotationPrefix = translationPrefix;
                    {
                        string xRotationId = rotationPrefix + ".XAngle";
                        mRibbonSpinner_XRot = AddRibbonControlSpinner(controlDefinitions, ribbonPageGroup,
                                        xRotationId,
                                        UnitType.eAngle, out mRibbonSpinner_XRotLabel, 4,
                                        mRibbonSpinner_XRot);

                        if (mTriadModifier != null && mTriadModifier.GetComponent(FreewayTriadModifier.ModifierComponentType.RotationX).Selectivity)
                        {
                            mRibbonSpinner_XRot.Value = Rotation_X;
                            // The range of -360 to 360 is applied only when the rotation component
                            // is selectable; the disabled branch leaves the limits as they were.
                            mRibbonSpinner_XRot.Minimum = -360.0;
                            mRibbonSpinner_XRot.Maximum = 360.0;
                        }
                        else
                        {
                            mRibbonSpinner_XRot.Value = 0.0;
                            DisableControlInPageGroup(xRotationId + "page-subgroup", ribbonPageGroup);
                        }
                    }

                    {
                        string yRotationId = rotationPrefix + ".YAngle";
                        mRibbonSpinner_YRot = AddRibbonControlSpinner(controlDefinitions, ribbonPageGroup,
                                        yRotationId,
                                        UnitType.eAngle, out mRibbonSpinner_YRotLabel, 5,
                                        mRibbonSpinner_YRot);

                        if (mTriadModifier != null && mTriadModifier.GetComponent(FreewayTriadModifier.ModifierComponentType.RotationY).Selectivity)
                        {
                            mRibbonSpinner_YRot.Value = Rotation_Y;
                            mRibbonSpinner_YRot.Minimum = -360;
                            mRibbonSpinner_YRot.Maximum = 360.0;
                        }
                        else
                        {
                            mRibbonSpinner_YRot.Value = 0.0;
                            DisableControlInPageGroup(yRotationId + "page-subgroup", ribbonPageGroup);
                        }

                    }

                    {
                        string zRotationId = rotationPrefix + ".ZAngle";
                        mRibbonSpinner_ZRot = AddRibbonControlSpinner(controlDefinitions, ribbonPageGroup,
                                        zRotationId,
                                        UnitType.eAngle, out mRibbonSpinner_ZRotLabel, 6,
                                        mRibbonSpinner_ZRot);

                        if (mTriadModifier != null && mTriadModifier.GetComponent(FreewayTriadModifier.ModifierComponentType.RotationZ).Selectivity)
                        {
                            mRibbonSpinner_ZRot.Value = Rotation_Z;
                            mRibbonSpinner_ZRot.Minimum = -360;
                            mRibbonSpinner_ZRot.Maximum = 360.0;
                        }
                        else
                        {
                            mRibbonSpinner_ZRot.Value = 0.0;
                            DisableControlInPageGroup(zRotationId + "page-subgroup", ribbonPageGroup);
                        }
                    }

                    // An empty group is removed so the ribbon does not show a blank group.
                    if (ribbonPageGroup.Controls.Count == 0)
                    {
                        ribbonPage.Groups.Remove(ribbonPageGroup);
                    }

                    // Cleared so that the next UpdateRibbonControl writes text into labels that
                    // may have just been created. SetDataForModifier reaches that update through
                    // Activate.
                    mRibbonSpinnerLabelSet = false;
                }
            
            
        }

        public Icon ControlIcon
        {
            set
            {
     
            }
        }

        public string ControlText
        {
            set
            {
                // The value is kept for derived states to use.
                mSpinnerCntrlText = value;

            }
        }

        public void UpdateRibbonControl()
        {
            // The label pass runs once per ribbon build. Translation labels get 2 more padding
            // than rotation labels; for a 9-character label that is PadLeft(16) versus
            // PadLeft(14).
            if (!mRibbonSpinnerLabelSet)
            {
                if (mRibbonSpinner_XTransLabel != null)
                    mRibbonSpinner_XTransLabel.Text = CommandFrameworkRes.TransformationState_X_Distance_Label.PadLeft(GetIndentation(CommandFrameworkRes.TransformationState_X_Distance_Label) + 2);

                if (mRibbonSpinner_YTransLabel != null)
                    mRibbonSpinner_YTransLabel.Text = CommandFrameworkRes.TransformationState_Y_Distance_Label.PadLeft(GetIndentation(CommandFrameworkRes.TransformationState_Y_Distance_Label) + 2);

                if (mRibbonSpinner_ZTransLabel != null)
                    mRibbonSpinner_ZTransLabel.Text = CommandFrameworkRes.TransformationState_Z_Distance_Label.PadLeft(GetIndentation(CommandFrameworkRes.TransformationState_Z_Distance_Label) + 2);

                if (mRibbonSpinner_XRotLabel != null)
                    mRibbonSpinner_XRotLabel.Text = CommandFrameworkRes.TransformationState_X_Rot_Label.PadLeft(GetIndentation(CommandFrameworkRes.TransformationState_X_Rot_Label));

                if (mRibbonSpinner_YRotLabel != null)
                    mRibbonSpinner_YRotLabel.Text = CommandFrameworkRes.TransformationState_Y_Rot_Label.PadLeft(GetIndentation(CommandFrameworkRes.TransformationState_Y_Rot_Label));

                if (mRibbonSpinner_ZRotLabel != null)
                    mRibbonSpinner_ZRotLabel.Text = CommandFrameworkRes.TransformationState_Z_Rot_Label.PadLeft(GetIndentation(CommandFrameworkRes.TransformationState_Z_Rot_Label));

                mRibbonSpinnerLabelSet = true;
            }

            // With an active component, each translation spinner is enabled when that component
            // can move along its axis: the axis itself, either plane containing it, or the origin.
            // For example, PlaneXY enables X and Y but leaves Z disabled.
            if (mTriadModifier != null && mTriadModifier.GetCurrentActiveComponent() != null)
            {
                IFreewayTriadModifierComponent triadModifierComponent = mTriadModifier.GetCurrentActiveComponent() as IFreewayTriadModifierComponent;

                if (mRibbonSpinner_XTrans != null)
                {
                    mRibbonSpinner_XTrans.Enabled = ((triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.AxisX)
                                    || (triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.PlaneXY)
                                    || (triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.PlaneZX)
                                    || (triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.Origin));
                    if (mRibbonSpinner_XTrans.Enabled)
                    {
                        // The reanchored value is queried only when the active component is a
                        // FreewayModifierComponent; for any other component the spinner shows 0.
                        double xDistanceReanchored = 0;
                        if (triadModifierComponent is FreewayModifierComponent)
                        {
                            string modCompID = (triadModifierComponent as FreewayModifierComponent).UniqueIdentifier;
                            mTriadModifier.QueryForDimensionReanchoredValue(modCompID, DraggedDistance_X, out  xDistanceReanchored);
                        }

                        // For example, 3e-9 is shown as 0, while 2e-6 is shown unchanged.
                        if (Math.Abs(xDistanceReanchored) < 1e-06)
                        {
                            //in case of reanchoring, when ot changes at the end of CS, it becomes 0.00...., so we need to format this
                            xDistanceReanchored = 0;
                        }
                        // A disabled translation spinner is reset to 0 rather than left showing a
                        // stale value.
                        mRibbonSpinner_XTrans.Value = xDistanceReanchored;
                    }
                    else
                        mRibbonSpinner_XTrans.Value = 0.0;
                }

                if (mRibbonSpinner_YTrans != null)
                {
                    mRibbonSpinner_YTrans.Enabled = ((triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.AxisY)
                                    || (triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.PlaneXY)
                                    || (triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.PlaneYZ)
                                    || (triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.Origin));
                    if (mRibbonSpinner_YTrans.Enabled)
                    {
                        double yDistanceReanchored = 0;
                        if (triadModifierComponent is FreewayModifierComponent)
                        {
                            string modCompID = (triadModifierComponent as FreewayModifierComponent).UniqueIdentifier;
                            mTriadModifier.QueryForDimensionReanchoredValue(modCompID, DraggedDistance_Y, out  yDistanceReanchored);
                        }

                        if (Math.Abs(yDistanceReanchored) < 1e-06)
                        {
                            //in case of reanchoring, when ot changes at the end of CS, it becomes 0.00...., so we need to format this
                            yDistanceReanchored = 0;
                        }
                        mRibbonSpinner_YTrans.Value = yDistanceReanchored;
                    }
                    else
                        mRibbonSpinner_YTrans.Value = 0.0;
                }

                if (mRibbonSpinner_ZTrans != null)
                {
                    mRibbonSpinner_ZTrans.Enabled = ((triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.AxisZ)
                                    || (triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.PlaneZX)
                                    || (triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.PlaneYZ)
                                    || (triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.Origin));
                    if (mRibbonSpinner_ZTrans.Enabled)
                    {
                        double zDistanceReanchored = 0;
                        if (triadModifierComponent is FreewayModifierComponent)
                        {
                            string modCompID = (triadModifierComponent as FreewayModifierComponent).UniqueIdentifier;
                            mTriadModifier.QueryForDimensionReanchoredValue(modCompID, DraggedDistance_Z, out  zDistanceReanchored);
                        }

                        if (Math.Abs(zDistanceReanchored) < 1e-06)
                        {
                            //in case of reanchoring, when ot changes at the end of CS, it becomes 0.00...., so we need to format this
                            zDistanceReanchored = 0;
                        }
                        mRibbonSpinner_ZTrans.Value = zDistanceReanchored;
                    }
                    else
                        mRibbonSpinner_ZTrans.Value = 0.0;
                }

                // A rotation spinner is enabled only when its own rotation component is active,
                // but its value is refreshed in every case, unlike translation spinners. Values
                // below 1e-06 in magnitude are shown as 0.
                if (mRibbonSpinner_XRot != null)
                {
                    mRibbonSpinner_XRot.Enabled = (triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.RotationX);
                    double x_Rot = Rotation_X;
                    if (Math.Abs(x_Rot) < 1e-06)
                        mRibbonSpinner_XRot.Value = 0.0;
                    else
                        mRibbonSpinner_XRot.Value = x_Rot;
                }

                if (mRibbonSpinner_YRot != null)
                {
                    mRibbonSpinner_YRot.Enabled = (triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.RotationY);
                    double y_Rot = Rotation_Y;
                    if (Math.Abs(y_Rot) < 1e-06)
                        mRibbonSpinner_YRot.Value = 0.0;
                    else
                        mRibbonSpinner_YRot.Value = y_Rot;
                }

                if (mRibbonSpinner_ZRot != null)
                {
                    mRibbonSpinner_ZRot.Enabled = (triadModifierComponent.Type == FreewayTriadModifier.ModifierComponentType.RotationZ);
                    double z_Rot = Rotation_Z;
                    if (Math.Abs(z_Rot) < 1e-06)
                        mRibbonSpinner_ZRot.Value = 0.0;
                    else
                        mRibbonSpinner_ZRot.Value = z_Rot;
                }
            }
            else
            {
                // With no modifier or no active component every existing spinner is disabled, and
                // their values are left as they are.
                if (mRibbonSpinner_XTrans != null)
                    mRibbonSpinner_XTrans.Enabled = false;

                if (mRibbonSpinner_YTrans != null)
                    mRibbonSpinner_YTrans.Enabled = false;

                if (mRibbonSpinner_ZTrans != null)
                    mRibbonSpinner_ZTrans.Enabled = false;

                if (mRibbonSpinner_XRot != null)
                    mRibbonSpinner_XRot.Enabled = false;

                if (mRibbonSpinner_YRot != null)
                    mRibbonSpinner_YRot.Enabled = false;

                if (mRibbonSpinner_ZRot != null)
                    mRibbonSpinner_ZRot.Enabled = false;
            }
        }

        public string ControlRibbonGroupName
        {
            // Group name used by CreateRibbonUIRepresentation for the group identifier, its text
            // and its position.
            get { return mControlGroupName; }
            set { mControlGroupName = value; }
        }

        #endregion

        public bool IsInputEditChanging()
        {
            // Delegates directly to the modifier, so it must be called only after
            // SetDataForModifier has created one.
            return mTriadModifier.IsInputEditChanging();
        }
    }
    #endregion
}
