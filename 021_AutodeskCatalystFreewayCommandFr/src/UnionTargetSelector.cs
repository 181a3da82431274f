/*
 * Lets the user pick one component instance as a union target, showing the pick as a slot on the
 * command's selection pill, as a clickable screen glyph and as a part highlight adorner. Clicking
 * the glyph, or activating the pill slot, toggles an overlaid priority selection mode. That mode's
 * callback subscribes and unsubscribes the selection, mouse and keyboard handlers. When a
 * select-permitted event arrives carrying a component instance, the handler stores it, notifies
 * the pill, raises a UnionTargetSelectorEventArgs event, leaves the mode, vetoes the event and
 * highlights the pick. mSelection, mbInSelectionMode, mbValidForShown and mVisualEffect are the
 * state all these paths share, and a non-temporary Deactivate resets the first two flags and the
 * selection.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;

using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;

using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Selections;



using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;

using Autodesk.Catalyst.Freeway.PlugIns.Objects;


using Autodesk.Catalyst.Freeway.UI.CommandFramework.Selectionmodes;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    #region Union Target Selector
    /// <summary>
    /// Holds at most one selection; the pill's satisfied state for this slot is simply whether
    /// mSelection is non-null, and MultiSelection always reports false.
    /// </summary>
    public class UnionTargetSelector : FreewayCommandState, IPillSlot
    {
        /// <summary>
        /// Overwritten with the screen midpoint on every CreateGlyph call, so a position set before
        /// CreateGlyph does not survive it.
        /// </summary>
        Point3d mGlyphPosition = Point3d.kOrigin;
        /// <summary>
        /// Built lazily by CreateGlyph and reused afterwards; DeleteGlyph sets it back to null, and
        /// most glyph members then do nothing.
        /// </summary>
        FreewaySelCmdStateGlyph mGlyph = null;
        /// <summary>
        /// Base tooltip identifier; CreateGlyph appends a state suffix to a copy of it, leaving
        /// this field unchanged.
        /// </summary>
        string mToolTipIdentifier = "";
        /// <summary>
        /// Read only when the glyph is first built, so changing it after CreateGlyph has no visible
        /// effect.
        /// </summary>
        string mGlyphText = null;

        string mPrompt = "";

        /// <summary>
        /// Null means unsatisfied; the value is replaced either through the Selection setter or
        /// directly by the select-permitted handler.
        /// </summary>
        Selection mSelection = null;
        /// <summary>
        /// The one highlight adorner this state has added to the document, if any; AddVisualEffect
        /// replaces it and RemoveVisualEffect clears it.
        /// </summary>
        HighlightAdorner mVisualEffect = null;

        /// <summary>
        /// True while the overlaid priority selection mode is installed; EnterSelectionMode and
        /// LeaveSelectionMode check it so the overlay is added and removed in pairs.
        /// </summary>
        bool mbInSelectionMode = false;

        /// <summary>
        /// Gates ShowGlyph and, through the ValidFowShown setter, the pill slot visibility and
        /// highlight.
        /// </summary>
        bool mbValidForShown = false;

        public UnionTargetSelector(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
            SelectionDependent = false;
        }

        /// <summary>
        /// Setting a selection from outside does not leave selection mode or raise the command
        /// state event; it only re-highlights and tells the pill.
        /// </summary>
        public Selection Selection
        {
            get { return mSelection; }
            set
            {
                mSelection = value;
                // AddVisualEffect repeats its own checks, so a null selection or a hidden slot
                // leaves the highlight untouched here.
                if (ValidFowShown)
                {
                    AddVisualEffect();
                }
                if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
                {
                    CmdInteractor.SelectionPill.SelectionChanged(this);
                }
            }
        }        

        /// <summary>
        /// The new text reaches the HUD right away only while the state is active; otherwise it is
        /// shown on the next ShowPrompt or ActivatePrompt.
        /// </summary>
        public string Prompt
        {
            get { return mPrompt; }

            set
            {
                mPrompt = value;
                
                UpdatePrompt();
            }
        }

        /// <summary>
        /// Any non-null selection counts, including an empty one.
        /// </summary>
        internal bool SelectionSatisficed
        {
            get { return (mSelection != null); }
        }

        public bool ValidFowShown
        {
            get { return mbValidForShown; }
            // Without an interactor or pill only the flag is stored, so no highlight is added or
            // removed until something else calls AddVisualEffect.
            set
            {
                mbValidForShown = value;

                if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
                {
                    CmdInteractor.SelectionPill.SetSlotVisibility(this, mbValidForShown);
                    if (mbValidForShown)
                    {
                        AddVisualEffect();
                    }
                    else
                    {
                        RemoveVisualEffect();
                    }
                }
            }
        }

        #region FreewayCommandState Virtual Method Implementation

        /// <summary>
        /// Activate selection state:
        /// 1. Show or hide this slot on the selection pill
        /// 2. Activate the base state
        /// </summary>
        internal override void Activate(bool resuming)
        {
            // only activate the first time
            if (mActive)
                return;
            
            // Re-applies visibility because ValidFowShown may have been set before the pill
            // existed or before activation.
            if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
            {
                CmdInteractor.SelectionPill.SetSlotVisibility(this, ValidFowShown);
            }

            base.Activate(resuming);
        }

        /// <summary>
        /// Deactivate selection state:
        /// 1. Clear the selection if non-temporary, hide the glyph if suspended
        /// 2. Leave selection mode and deactivate the pill slot
        /// 3. Remove the highlight if non-temporary
        /// </summary>
        internal override void Deactivate(bool temporary)
        {
            // Base deactivation runs before this state's own cleanup.
            base.Deactivate(temporary);            

            // A final deactivation forgets the pick by writing the fields directly, bypassing the
            // Selection and ValidFowShown setters and so sending no SelectionChanged notification.
            if (!temporary)
            {
                mbValidForShown = false;
                mSelection = null;
            }
            else
            {
                // On a temporary deactivation the selection is kept; the glyph is hidden only when
                // the interactor is suspended, which also removes the highlight.
                if (CmdInteractor.IsSuspended)
                {
                    HideGlyph();
                }
            }

            // The overlay must be removed here; otherwise the priority selection mode would
            // outlive this state.
            if (mbInSelectionMode)
            {
                LeaveSelectionMode();
            }

            if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
            {
                CmdInteractor.SelectionPill.Deactivate(this);
            }

            // The highlight is kept across temporary deactivations so the pick stays visible when
            // the state resumes.
            if (!temporary)
            {
                RemoveVisualEffect();
            }
        }

        #endregion // FreewayCommandState Virtual Method Implementation

        #region Callbacks

        /// <summary>
        /// Activated and Resumed both subscribe handlers and show the prompt, and Deactivated and
        /// Suspended both undo that; the boolean only tells the resume and suspend cases apart.
        /// </summary>
        private void SelModeCallback(FilterSelectionMode selMode, CommandSelectionMode.SelModeEvent evnt)
        {
            switch (evnt)
            {
                case CommandSelectionMode.SelModeEvent.Activated:
                    OnSelModeActivate(false);
                    break;
                case CommandSelectionMode.SelModeEvent.Deactivated:
                    OnSelModeDeactivate(false);
                    break;
                case CommandSelectionMode.SelModeEvent.Resumed:
                    OnSelModeActivate(true);
                    break;
                case CommandSelectionMode.SelModeEvent.Suspended:
                    OnSelModeDeactivate(true);
                    break;
            }
        }

        /// <summary>
        /// Leaves the pre-select context unchanged, so pre-selection proceeds as the framework
        /// decides.
        /// </summary>
        void selectionEvents_OnSelectionEventPreSelectPermitted(SelectionEventQueryContext context)
        {
        }

        /// <summary>
        /// The main capture path: it runs only while the overlaid mode is active, because only then
        /// are the handlers subscribed.
        /// </summary>
        void selectionEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
        {
            // Rejects only a pathed object that is not a ComponentInstance; a null Selection or a
            // null PathedObject passes the test and is stored.
            if(context.Selection != null
                && context.Selection.PathedObject != null
                && !(context.Selection.PathedObject.Object is ComponentInstance))
                return;

            // Stored directly rather than through the Selection setter, so the pill is notified
            // here explicitly.
            mSelection = context.Selection;
            if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
            {
                CmdInteractor.SelectionPill.SelectionChanged(this);
            }
                        
            // Listeners receive the selection set and the originating context along with the
            // Selected tag.
            FireCommandStateEvent(new UnionTargetSelectorEventArgs(UnionTargetSelectorEventArgs.UnionTargetSelectorContext.Selected, context.SelectionSet, context));

            // Leaving the mode before vetoing removes the overlay, so the next click goes back to
            // normal selection.
            LeaveSelectionMode();

            // Marks the event as not permitted after the pick has been captured, so it is consumed
            // here and does not continue as an ordinary selection.
            context.IsPermitted = false;

            // EnterSelectionMode removed the old highlight; this adds one for the new pick,
            // provided the slot is visible.
            AddVisualEffect();
        }


        void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
        }

        /// <summary>
        /// The interactor is cast with 'as' and used without a null check, so this handler needs a
        /// FreewayHUDCmdInteractor with a HUD controller.
        /// </summary>
        void mouseEvents_OnMouseMove(MouseEventContext context)
        {
            (mFwInteractor as FreewayHUDCmdInteractor).HUDController.Update();
        }

        #region Keyboard Events

        /// <summary>
        /// Pressing Shift or Ctrl brings up the selection pill, unless another handler already
        /// marked the key as handled.
        /// </summary>
        private void KeyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            System.Windows.Forms.Keys key = context.KeyEventArgs.KeyCode;
            if (!context.Handled)
            {
                if (key == System.Windows.Forms.Keys.ShiftKey || key == System.Windows.Forms.Keys.ControlKey)
                {
                    if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
                    {
                        CmdInteractor.SelectionPill.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Releasing Shift or Ctrl ends the overlaid selection mode, even when no pick was made.
        /// </summary>
        private void KeyboardEvents_OnKeyboardEventKeyUp(KeyboardEventContext context)
        {
            System.Windows.Forms.Keys key = context.KeyEventArgs.KeyCode;
            if (!context.Handled)
            {
                if (key == System.Windows.Forms.Keys.ShiftKey || key == System.Windows.Forms.Keys.ControlKey)
                {
                    if (mbInSelectionMode)
                    {
                        LeaveSelectionMode();
                    }
                }
            }
        }

        #endregion // Keyboard Events

        #endregion

        #region Glyph Management

        /// <summary>
        /// A click on the glyph toggles selection mode. If the state was inactive, it is activated
        /// as a resume and the glyph is rebuilt, so the glyph images reflect the new active status.
        /// </summary>
        private void glyph_OnGlyphSelectionEvent(FreewayGlyphEventContext context)
        {
            if (!mbInSelectionMode)
            {
                EnterSelectionMode();
            }
            else
            {
                LeaveSelectionMode();
            }

            if (!this.Active)
            {
                Activate(true);
                CreateGlyph();
            }
        }

        public string GlyphToolTipIdentifier
        {
            set { mToolTipIdentifier = value; }
        }

        public string GlyphText
        {
            set
            {
                mGlyphText=value;
            }
        }

        /// <summary>
        /// Appends one of four suffixes: "S" when active and satisfied, "US" when active and
        /// unsatisfied, "SS" when inactive and satisfied, "USS" when inactive and unsatisfied. For
        /// example, a base of "Pick" on an inactive, unsatisfied state becomes "PickUSS".
        /// </summary>
        void GlyphImagesAndToolTips(ref string tooltipIdentifier)
        {
            if(Active)
            {
                if(SelectionSatisficed)
                    tooltipIdentifier +=  "S";
                else
                    tooltipIdentifier +=  "US";
            }
            else
            {
                if(SelectionSatisficed)
                    tooltipIdentifier +=  "SS";
                else
                    tooltipIdentifier +=  "USS";
            }
        }

        /// <summary>
        /// Write-only; it moves an existing glyph at once, but CreateGlyph later resets the stored
        /// value to the screen midpoint.
        /// </summary>
        public Point3d SetGlyph3DPosition
        {
            set
            {
                mGlyphPosition = value;
                if (mGlyph != null)
                    mGlyph.Glyph3DPosition = mGlyphPosition;
            }
        }

        public void SetGlyphLevelShift(int xShift, int yShift)
        {
            if (mGlyph != null)
                mGlyph.SetGlyphLevelShift(xShift, yShift);
        }

        /// <summary>
        /// The initial offset is set before the level indices are applied.
        /// </summary>
        public void SetGlyphPlacementIndex(int indexU, int indexV, int xInitOffset, int yInitOffset)
        {
            if (mGlyph != null)
            {
                mGlyph.SetGlyphInitialOffset(xInitOffset, yInitOffset);
                mGlyph.SetGlyphLevel(indexU, indexV);
            }
        }

        public void GlyphTemporaryShift(int xShift, int yShift)
        {
            if (mGlyph != null)
                mGlyph.SetGlyphTemporaryOffset(xShift, yShift);           
        }

        /// <summary>
        /// set 2D glyph position (in reference to 3D position)
        /// </summary>
        public System.Drawing.Point SetGlyph2DPosition
        {
            // No null check here, so it may only be used after CreateGlyph has built the glyph.
            set
            {
                mGlyph.GlyphBaseScreenPosition = value;
            }
        }

        /// <summary>
        /// Get glyph bounds (screen display)
        /// </summary>
        public System.Drawing.Rectangle GlyphBounds
        {
            get
            {
                // Callers get an empty rectangle before the glyph exists or after DeleteGlyph.
                if (mGlyph == null)
                    return System.Drawing.Rectangle.Empty;

                return mGlyph.GlyphBounds;                
            }
        }

        /// <summary>
        /// Does nothing unless the state is valid for showing. The Active check keeps repeated
        /// calls from subscribing the click handler more than once.
        /// </summary>
        public void ShowGlyph()
        {
            if (!mbValidForShown)
                return;

            if (mGlyph != null && !mGlyph.Active)
            {
                mGlyph.SetSelStateStatus(SelectionSatisficed, Active);
                mGlyph.Glyph3DPosition = mGlyphPosition;
                mGlyph.Active = true;
                // Paired with the removal in HideGlyph; delegates built from the same target and
                // method compare equal, so the removal matches this registration.
                mGlyph.OnGlyphSelectionEvent += new FreewayGlyphEventContextHandler(glyph_OnGlyphSelectionEvent);

                AddVisualEffect();
            }
        }

        /// <summary>
        /// Hides the glyph, stops listening for its clicks and drops the highlight; it does nothing
        /// if the glyph is missing or already hidden.
        /// </summary>
        public void HideGlyph()
        {
            if (mGlyph != null && mGlyph.Active)
            {
                mGlyph.Active = false;
                mGlyph.OnGlyphSelectionEvent -= new FreewayGlyphEventContextHandler(glyph_OnGlyphSelectionEvent);
                
                RemoveVisualEffect();
            }
        }

        /// <summary>
        /// Get or set the Screen/Model point that used to position the glyph
        /// </summary>
        public Glyph.GlyphPositionTypeEnum GlyphPositionType
        {
            // Point3D is reported while no glyph exists; setting the value then has no effect.
            get {
                if (mGlyph != null)
                    return mGlyph.GlyphPositionType;
                else
                    return Autodesk.Catalyst.Components.OverlayControls.Glyph.Glyph.GlyphPositionTypeEnum.Point3D;                
            }
            set {
                if (mGlyph != null)
                    mGlyph.GlyphPositionType = value;
            }
        }
        /// <summary>
        /// Builds the glyph once, then on every call refreshes its status, identifier and images
        /// from the current Active and SelectionSatisficed values. It then shows the glyph and
        /// redraws the document.
        /// </summary>
        protected void CreateGlyph()
        {
            System.Drawing.Bitmap background = Autodesk.Catalyst.Freeway.Properties.FreewayResource.SelGlyphBkgDef;
            System.Drawing.Bitmap backgroundHighlight = Autodesk.Catalyst.Freeway.Properties.FreewayResource.SelGlyphBkgHilite;

            mGlyphPosition = Glyph.GetScreenMidPoint3d(CmdInteractor.Application);
            string uniqueIdentifier = mToolTipIdentifier;
            GlyphImagesAndToolTips(ref uniqueIdentifier);

            if (mGlyph == null)
            {
                GlyphStruct gs = new GlyphStruct("",
                background,
                backgroundHighlight,
                background,
                Point3d.kOrigin);

                // Text is attached only when non-empty, and only on first creation.
                if (mGlyphText != null && mGlyphText != string.Empty)
                {
                    gs.GlyphText = new Text(GlobalStorageProvider.Instance, mGlyphText);
                    gs.GlyphText.ComputeSize();
                    gs.AddTextOffsetPercent(0.5, 0.25);
                }

                mGlyph = new FreewaySelCmdStateGlyph(mApplication, gs);
            }

            // Refreshed on every call, so a rebuilt glyph shows the current satisfied and active
            // status even if ShowGlyph below returns early.
            mGlyph.SetSelStateStatus(SelectionSatisficed, Active);
            mGlyph.GlyphHdlItem.UniqueIdentifier = uniqueIdentifier;
            mGlyph.SetImages(background, background);
            mGlyph.GlyphHdlItem.ImageForHighlight = backgroundHighlight;
            mGlyph.GlyphPositionType = Glyph.GlyphPositionTypeEnum.Point3D;
            // ShowGlyph skips the work when the state is not valid for showing or the glyph is
            // already active; the redraw still happens.
            ShowGlyph();
            mApplication.ActiveDocument.Draw();
        }

        /// <summary>
        /// Hides the glyph first so the click handler is unsubscribed and the highlight removed
        /// before the reference is dropped.
        /// </summary>
        protected void DeleteGlyph()
        {
            HideGlyph();

            mGlyph = null;
            mApplication.ActiveDocument.Draw();
        }

        #endregion // Glyph Management

        #region Selection Mode and HUD

        /// <summary>
        /// Restricts picking to leaf components through a sibling filter mode. It removes the
        /// current highlight while the user picks, and installs the overlay with a callback that
        /// subscribes the event handlers when the mode activates.
        /// </summary>
        private void EnterSelectionMode()
        {
            if (mbInSelectionMode)
                return;

            mbInSelectionMode = true;

            ModelSiblingFilterSelectionMode siblingSelMode = new ModelSiblingFilterSelectionMode();
            siblingSelMode.Add(LeafComponentSelectionMode.Instance);

            RemoveVisualEffect();
            mFwInteractor.CommandSelectionMode.SetOverlayedPrioritySelMode(siblingSelMode,
                        new CommandSelectionMode.SelModeCallback(SelModeCallback));
        }

        /// <summary>
        /// Removes the overlay; the flag is cleared afterwards so repeated calls are harmless.
        /// </summary>
        private void LeaveSelectionMode()
        {
            if (!mbInSelectionMode)
                return;

            mFwInteractor.CommandSelectionMode.RemoveOverlayedPrioritySelMode();

            mbInSelectionMode = false;
        }

        /// <summary>
        /// The resuming argument is not used; activation and resumption do the same work.
        /// </summary>
        private void OnSelModeActivate(bool resuming)
        {
            ShowPrompt(true);

            Advise();

            if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
            {
                CmdInteractor.SelectionPill.Activate(this);
            }
        }

        /// <summary>
        /// Handlers are removed before the prompt is cleared so no further events reach this state.
        /// </summary>
        private void OnSelModeDeactivate(bool temporary)
        {
            UnAdvise();
            ShowPrompt(false);

            if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
            {
                CmdInteractor.SelectionPill.Deactivate(this);
            }
        }

        /// <summary>
        /// Every subscription here must be matched by UnAdvise; calling Advise twice without
        /// UnAdvise would register each handler twice.
        /// </summary>
        private void Advise()
        {
            SelectionEvents selEvents = mFwInteractor.Application.EventManager.SelectionEvents;
            selEvents.OnSelectionEventPreSelectPermitted += new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventPreSelectPermitted);
            selEvents.OnSelectionEventSelectPermitted += new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventSelectPermitted);
            selEvents.OnSelectionEventSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelect);

            MouseEvents ev = mFwInteractor.Application.EventManager.MouseEvents;
            ev.OnMouseEventMove += new MouseEventContextHandler(mouseEvents_OnMouseMove);

            mFwInteractor.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown+=new KeyboardEventContextHandler(KeyboardEvents_OnKeyboardEventKeyDown);
            mFwInteractor.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyUp+=new KeyboardEventContextHandler(KeyboardEvents_OnKeyboardEventKeyUp);            
        }

        /// <summary>
        /// Each -= removes one registration of the matching method on this instance.
        /// </summary>
        private void UnAdvise()
        {
            SelectionEvents selEvents = mFwInteractor.Application.EventManager.SelectionEvents;
            selEvents.OnSelectionEventPreSelectPermitted -= new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventPreSelectPermitted);
            selEvents.OnSelectionEventSelectPermitted -= new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventSelectPermitted);
            selEvents.OnSelectionEventSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelect);

            MouseEvents ev = mFwInteractor.Application.EventManager.MouseEvents;
            ev.OnMouseEventMove -= new MouseEventContextHandler(mouseEvents_OnMouseMove);
            
            mFwInteractor.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= new KeyboardEventContextHandler(KeyboardEvents_OnKeyboardEventKeyDown);
            mFwInteractor.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyUp -= new KeyboardEventContextHandler(KeyboardEvents_OnKeyboardEventKeyUp);
        }
        
        #endregion // Selection Mode and HUD

        #region Command Prompt Management

        /// <summary>
        /// Takes effect only while active; otherwise the prompt is left to the next activation.
        /// </summary>
        private void UpdatePrompt()
        {
            if (mActive)
                ShowPrompt(true);
        }

        /// <summary>
        /// With show false, or with no prompt text, the HUD prompt and status bar are set to an
        /// empty string. Both are written only when the HUD text actually changes, and nothing
        /// happens if the interactor is not a HUD interactor.
        /// </summary>
        private void ShowPrompt(bool show)
        {
            string prompt = string.Empty;
            if (Prompt != null && Prompt.Length > 0)
            {
                {
                    if (show)
                        prompt = Prompt;
                }
            }

            FreewayHUDCmdInteractor fwHUD = mFwInteractor as FreewayHUDCmdInteractor;

            if (fwHUD != null && fwHUD.HUDController != null &&
                fwHUD.HUDController.PromptText != prompt)
            {
                fwHUD.HUDController.PromptText = prompt;
                this.mApplication.StatusBarText = prompt;
            }
        }

        #endregion // Command Prompt Management

        #region Other Virtual Functions

        /// <summary>
        /// Needs a selection with a path and a visible pill slot. It removes any previous adorner,
        /// builds a body-level display path and adds a new part-select highlight.
        /// </summary>
        private void AddVisualEffect()
        {
            if (this.mSelection == null || this.mSelection.PathedObject == null)
                return;

            if (this.CmdInteractor == null || this.CmdInteractor.SelectionPill == null || !this.CmdInteractor.SelectionPill.IsSlotVisible(this))
                return;

            if (null != mVisualEffect)
            {
                mFwInteractor.Document.Adorners.Remove(mVisualEffect);
            }

            // A path that starts at a scene Group and has at least two entries is used as is. Any
            // other path is treated as an occurrence path and converted to a component scene path
            // first.
            bool bNeedConvert = (mSelection.PathedObject.First is Autodesk.Catalyst.Components.Display.Scene.Group)&&mSelection.PathedObject.Length>=2;
            PathedObject pvtO = null;
            if(bNeedConvert)
            {            
                pvtO = AdjustToBodyPath(mSelection.PathedObject, false);
            }
            else
            {
                FreewayOccurrencePath fwoo = new FreewayOccurrencePath(mSelection.PathedObject);
                PathedObject displayPO = FreewayOccurrencePath.ConvertFreewayOccurrenceToComponentScenePath(fwoo);
                pvtO = AdjustToBodyPath(displayPO, false);
            }


            // With no path, no new adorner is added.
            if (pvtO != null)
            {
                mVisualEffect = new HighlightAdorner(pvtO, HighlightAdornerStyles.PartSelectHighlight);
                mFwInteractor.Document.Adorners.Add(mVisualEffect);
            }
        }

        /// <summary>
        /// Removes the adorner from the document and forgets it, so a later AddVisualEffect starts
        /// fresh.
        /// </summary>
        private void RemoveVisualEffect()
        {
            if (mVisualEffect != null)
            {
                mFwInteractor.Document.Adorners.Remove(mVisualEffect);
                mVisualEffect = null;
            }
        }

        /// <summary>
        /// Extend the path down to the first solid body of the component
        /// </summary>
        private PathedObject AdjustToBodyPath(PathedObject pathedObj, bool changeParameter)
        {
            // With changeParameter false the caller's path is copied, so the selection's own path
            // is never extended.
            PathedObject pathObj = pathedObj;
            if (changeParameter == false)
            {
                pathObj = new PathedObject(pathedObj);
            }

            // An instance is stepped into its child. For example, a path ending at an instance can
            // grow by the child, the Bodies collection and the first solid body.
            ComponentInstance cinst = (pathObj.Object as ComponentInstance);
            if (cinst != null)
            {
                pathObj.Push(cinst.Child);
            }

            // If the path now ends at a definition, the Bodies collection is pushed even when no
            // solid body is found; the path then stops at that collection.
            ComponentDefinition cd = (pathObj.Object as ComponentDefinition);
            if (cd != null)
            {
                pathObj.Push(cd.Bodies);
                Body b = GetSolidBody(cd);
                if (b != null)
                {
                    pathObj.Push(b);
                }
            }
            return pathObj;
        }

        /// <summary>
        /// Returns the first solid body in enumeration order, or null when there is none.
        /// </summary>
        Body GetSolidBody(ComponentDefinition cd)
        {
            foreach (Body b in cd.Bodies)
            {
                if (b.IsSolid())
                    return b;
            }
            return null;
        }
       #endregion //Other Virtual Functions

        #region cmdUI: implements IPillSlot
        /// <summary>
        /// Defaults to true.
        /// </summary>
        bool mValidForSelectionPill = true;
        /// <summary>
        /// indicate whether this is valid for show on selection Pill.
        /// </summary>
        public bool ValidForSelectionPill
        {
            get { return mValidForSelectionPill; }
            set { mValidForSelectionPill = value; }
        }

        /// <summary>
        /// The icon for Satisfied state
        /// </summary>
        public System.Drawing.Bitmap IconSatisfied
        {
            get
            {
                return CmdUiUtils.Select_Component_Selected;
            }
        }

        /// <summary>
        /// The icon for UnSatisfied state
        /// </summary>
        public System.Drawing.Bitmap IconUnSatisfied
        {
            get { return CmdUiUtils.Select_Component_Unselected;}
        }

        /// <summary>
        /// The icon for Disabled state
        /// </summary>
        public System.Drawing.Bitmap IconDisabled
        {
            get { return CmdUiUtils.Select_Component_Disabled; }
        }        

        /// <summary>
        /// Indicate whether this is satisfied.
        /// </summary>
        public bool Satisfied { get { return SelectionSatisficed; } }

        /// <summary>
        /// Indicate whether multiple selection is permitted.
        /// </summary>
        public bool MultiSelection { get { return false; } }

        /// <summary>
        /// Indicae whether this state is performing selection (Active)
        /// </summary>
        public bool PerformingSelection { get { return false; } }

        /// <summary>
        /// Indicate whether this slot is active (in selection mode)
        /// </summary>
        public bool IsSlotActive { get { return mbInSelectionMode; } }
                
        /// <summary>
        /// Priority of the slot visibility decreasely.
        /// </summary>
        public PillSlotType SlotPriority { get { return PillSlotType.UnionTargetState; } }

        

        /// <summary>
        /// Activate this slot (start selection)
        /// </summary>
        public void ActivateSlot()
        {
            // Mirrors the glyph click: it toggles selection mode, and if the state was inactive,
            // activates it as a resume and shows the prompt instead of rebuilding the glyph.
            if (!mbInSelectionMode)
            {
                EnterSelectionMode();
            }
            else
            {
                LeaveSelectionMode();
            }

            if (!this.Active)
            {
                Activate(true);
                ActivatePrompt();
            }
        }

        /// <summary>        
        /// Deactive this slot..
        /// </summary>
        public void DeactivateSlot()
        {
            // Only an active state leaves selection mode here; the stored selection is kept.
            if (Active)
            {
                if (mbInSelectionMode)
                {
                    LeaveSelectionMode();                    
                }
            }
        }

        /// <summary>
        /// The HUD prompt captured by ActivatePrompt before it is replaced, so DeactivatePrompt can
        /// put it back.
        /// </summary>
        string mCachedPrompt = "";
        /// <summary>
        /// activate prompt display
        /// </summary>
        public void ActivatePrompt()
        {
            string prompt = string.Empty;
            if (Prompt != null && Prompt.Length > 0)
            {
                prompt = Prompt;
            }

            FreewayHUDCmdInteractor fwHUD = mFwInteractor as FreewayHUDCmdInteractor;
            if (fwHUD != null && fwHUD.HUDController != null)
            {
                // Captured even when it already equals the new prompt, so DeactivatePrompt
                // restores the latest value.
                mCachedPrompt = fwHUD.HUDController.PromptText;

                if (fwHUD.HUDController.PromptText != prompt)
                {
                    fwHUD.HUDController.PromptText = prompt;
                    this.mApplication.StatusBarText = prompt;
                }
            }
        }

        /// <summary>
        /// deactive prompt display.
        /// </summary>
        public void DeactivatePrompt()
        {
            string prompt = string.Empty;
            if (mCachedPrompt != null && mCachedPrompt.Length > 0)
            {
                prompt = mCachedPrompt;
            }

            FreewayHUDCmdInteractor fwHUD = mFwInteractor as FreewayHUDCmdInteractor;
            // While selection mode is active the restore is skipped, so the pick prompt stays on
            // screen.
            if (!mbInSelectionMode && fwHUD != null && fwHUD.HUDController != null &&
                fwHUD.HUDController.PromptText != prompt)
            {
                fwHUD.HUDController.PromptText = prompt;
                this.mApplication.StatusBarText = prompt;
            }
        }

        /// <summary>
        /// Highlight current selection when mouse over the part in 3d viewport.
        /// </summary>
        public void Highlight()
        {
            // Adds the selection's path to the document highlight set; UnHighlight removes that
            // same path.
            if (Selection != null && !Selection.Empty)
            {
                CmdInteractor.Application.ActiveDocument.HighlightSet.Add(Selection.PathedObject);
            }
        }

        /// <summary>
        /// UnHighlight currently highlighted selection when mouse leave the part in 3d viewport.
        /// </summary>
        public void UnHighlight()
        {
            if (Selection != null && !Selection.Empty)
            {
                CmdInteractor.Application.ActiveDocument.HighlightSet.Remove(Selection.PathedObject);
            }
        }

        /// <summary>
        /// Check whether currently selected set includes the specified pathObj.
        /// </summary>
        public bool Contains(PathedObject po)
        {
            // Compares with the == operator of PathedObject, which means reference identity unless
            // that type overloads it.
            if (Selection != null && !Selection.Empty && Selection.PathedObject == po)
                return true;

            return false;
        }
  
        /// <summary>
        /// Indicate whether hide selectt pill in the mode selection.
        /// </summary>
        public bool PermitPillHide
        {
            // The pill is never hidden for this slot.
            get { return false; }
        }
        #endregion IPillSlot
    }
    #endregion // Union Target Selector
    /// <summary>
    /// Carries a captured pick to command state listeners.
    /// </summary>
    public class UnionTargetSelectorEventArgs : CommandStateEventArgs
    {
        public enum UnionTargetSelectorContext
        {
            /// <summary>
            /// Selected is the only value the selector raises; None is the default.
            /// </summary>
            Selected = 0,
            None,
        };

        /// <summary>
        /// Public fields rather than properties; the constructor fills all three.
        /// </summary>
        public UnionTargetSelectorContext mSelectionStateContext = UnionTargetSelectorContext.None;
        public SelectionEventContext mSelectionEventContext = null;
        public SelectionSet mSelectionSet = null;

        public UnionTargetSelectorEventArgs(UnionTargetSelectorContext selStateContext, SelectionSet selSet, SelectionEventContext selEventContext)
        {
            this.mSelectionStateContext = selStateContext;
            this.mSelectionEventContext = selEventContext;
            this.mSelectionSet = selSet;
        }
    }

}
