/*
 * Keeps one active option in step across a ribbon, a glyph and a modifier behavior, each built by
 * its parameterless constructor. The constructor hooks each behavior's OnOptionChanged to one
 * handler. That handler records the new option, tells the two other behaviors, and raises one
 * command state event before and one after the change. Setting ActiveOption from code pushes the
 * value to all three behaviors silently. Activation shows the glyph and resumes the modifier;
 * deactivation hides the glyph and suspends or ends the modifier, and the remaining members
 * forward to the matching behavior.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Args for the generic option command state event handler.
    /// </summary>
    public class GenericOptionCommandStateEventArgs : CommandStateEventArgs
    {
        /// <summary>
        /// A click on one of the option's behaviors begins an option change; the change follows.
        /// </summary>
        public enum ContextArgs
        {
            OptionClickBeginning,
            OptionChanged,
        }

        /// <summary>
        /// Says which of the two points of an option change this event marks, so a listener can
        /// tell the old value from the new one.
        /// </summary>
        public ContextArgs mContextArg;

        /// <summary>
        /// The option that is active once the event is raised.
        /// </summary>
        public string mActiveOption;

        public GenericOptionCommandStateEventArgs(ContextArgs arg, string activeOption)
        {
            this.mContextArg = arg;
            this.mActiveOption = activeOption;
        }
    }

    /// <summary>
    /// A set of options shown by three behaviors at once: on the ribbon, as a glyph and as a
    /// modifier. A change made through any one of them is passed on to the other two and raised
    /// to the interactor.
    /// </summary>
    public class GenericOptionCommandState<TRibbonBehavior, TGlyphBehavior, TModifierBehavior> : FreewayCommandState, IImplementsRibbonUIRepresentation, IInvokesModifier, IGlyphable
        where TRibbonBehavior : OptionRibbonImplementation, new()
        where TGlyphBehavior : OptionGlyphImplementation, new()
        where TModifierBehavior : OptionModifierImplementation, new()
    {
        /// <summary>
        /// The three behaviors are field initializers, which run before the constructor body, so
        /// the constructor's loop already sees three non-null instances.
        /// </summary>
        private TRibbonBehavior mRibbonBehavior = new TRibbonBehavior();
        private TGlyphBehavior mGlyphBehavior = new TGlyphBehavior();
        private TModifierBehavior mModifierBehavior = new TModifierBehavior();
        /// <summary>
        /// Stays null until the first AddOption, so a change raised before any option was added
        /// reports null as the option active at the click.
        /// </summary>
        private string mActiveOption = null;

        public GenericOptionCommandState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
            // Every behavior gets the same interactor, application and handler, so a change in any
            // of them comes back through OnBehaviorOptionChanged.
            foreach (OptionBehaviorImplementation behavior in this.Behaviors)
            {
                behavior.Interactor = interactor;
                behavior.Application = app;
                behavior.OnOptionChanged += this.OnBehaviorOptionChanged;
            }
        }

        private OptionBehaviorImplementation[] Behaviors
        {
            // Builds a new array on each read but always holds the same three instances, in
            // ribbon, glyph, modifier order; the sender check in OnBehaviorOptionChanged compares
            // these by reference.
            get { return new OptionBehaviorImplementation[] { mRibbonBehavior, mGlyphBehavior, mModifierBehavior }; }
        }

        /// <summary>
        /// Adds an option to all three behaviors. The first option added is the active one.
        /// </summary>
        public void AddOption(string optionIdentifier, Icon ribbonIcon, string ribbonText, Bitmap glyphIcon)
        {
            mRibbonBehavior.AddOption(optionIdentifier, ribbonIcon, ribbonText);
            mGlyphBehavior.AddOption(optionIdentifier, glyphIcon);
            mModifierBehavior.AddOption(optionIdentifier);
            if (mActiveOption == null)
            {
                mActiveOption = optionIdentifier;
            }
        }

        /// <summary>
        /// Setting the option updates the three behaviors and raises no event.
        /// </summary>
        public string ActiveOption
        {
            get { return mActiveOption; }
            set
            {
                // An equal value returns at once, so the behaviors are not told twice about the
                // option they already show.
                if (mActiveOption == value)
                {
                    return;
                }
                mActiveOption = value;
                // Unlike a change raised by a behavior, no behavior is skipped here and no command
                // state event is fired.
                foreach (OptionBehaviorImplementation behavior in this.Behaviors)
                {
                    behavior.UpdateForOptionChange(value);
                }
            }
        }

        /// <summary>
        /// A behavior changed the option: the others follow, and the interactor hears of the
        /// click and then of the change.
        /// </summary>
        private void OnBehaviorOptionChanged(object sender, string optionIdentifier)
        {
            // The first event still carries the old option: switching from "A" to "B" raises
            // (OptionClickBeginning, "A") and then (OptionChanged, "B").
            this.FireCommandStateEvent(new GenericOptionCommandStateEventArgs(GenericOptionCommandStateEventArgs.ContextArgs.OptionClickBeginning, mActiveOption));

            mActiveOption = optionIdentifier;
            foreach (OptionBehaviorImplementation behavior in this.Behaviors)
            {
                // The behavior that raised the change already shows it, so only the other two are
                // updated.
                if (behavior != sender)
                {
                    behavior.UpdateForOptionChange(optionIdentifier);
                }
            }

            // Fired only after the other behaviors were updated, so listeners of OptionChanged
            // find all three showing the new option.
            this.FireCommandStateEvent(new GenericOptionCommandStateEventArgs(GenericOptionCommandStateEventArgs.ContextArgs.OptionChanged, optionIdentifier));
        }

        internal override void Activate(bool resuming)
        {
            // The glyph and modifier come back before the base state activates, on every
            // activation whether resuming or not.
            mGlyphBehavior.ShowGlyph();
            mModifierBehavior.ResumeModifier();
            base.Activate(resuming);
        }

        internal override void Deactivate(bool temporary)
        {
            mGlyphBehavior.HideGlyph();
            // A temporary deactivation only suspends the modifier, so a later Activate can resume
            // it; a final one ends it.
            if (temporary)
            {
                mModifierBehavior.SuspendModifier();
            }
            else
            {
                mModifierBehavior.EndModifier();
            }
            base.Deactivate(temporary);
        }

        #region Glyph

        public GlyphPositionEnum GlyphPositionEnum
        {
            get { return mGlyphBehavior.GlyphPositionEnum; }
            set { mGlyphBehavior.GlyphPositionEnum = value; }
        }

        public void SetGlyphLevelShift(int xShift, int yShift)
        {
            mGlyphBehavior.SetGlyphLevelShift(xShift, yShift);
        }

        public void ShowGlyph()
        {
            mGlyphBehavior.ShowGlyph();
        }

        public void HideGlyph()
        {
            mGlyphBehavior.HideGlyph();
        }

        public Point3d SetGlyph3DPosition
        {
            set { mGlyphBehavior.SetGlyph3DPosition = value; }
        }

        public Point SetGlyph2DPosition
        {
            set { mGlyphBehavior.SetGlyph2DPosition = value; }
        }

        /// <summary>
        /// The placement indices pick the glyph's slot along U and V, and the offsets give the
        /// position in pixels of the first slot.
        /// </summary>
        public void SetGlyphPlacementIndex(int indexU, int indexV, int xInitOffset, int yInitOffset)
        {
            mGlyphBehavior.SetGlyphPlacementIndex(indexU, indexV, xInitOffset, yInitOffset);
        }

        public Rectangle GlyphBounds
        {
            get { return mGlyphBehavior.GlyphBounds; }
        }

        public void GlyphTemporaryShift(int xShift, int yShift)
        {
            mGlyphBehavior.GlyphTemporaryShift(xShift, yShift);
        }

        public Glyph.GlyphPositionTypeEnum GlyphPositionType
        {
            get { return mGlyphBehavior.GlyphPositionType; }
            set { mGlyphBehavior.GlyphPositionType = value; }
        }

        #endregion

        #region IImplementsRibbonUIRepresentation

        public Icon ControlIcon
        {
            set { mRibbonBehavior.ControlIcon = value; }
        }

        public string ControlText
        {
            set { mRibbonBehavior.ControlText = value; }
        }

        public string ControlRibbonGroupName
        {
            get { return mRibbonBehavior.ControlRibbonGroupName; }
            set { mRibbonBehavior.ControlRibbonGroupName = value; }
        }

        public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            mRibbonBehavior.CreateRibbonUIRepresentation(controlDefinitions, ribbonPage);
        }

        public void UpdateRibbonControl()
        {
            mRibbonBehavior.UpdateRibbonControl();
        }

        #endregion

        #region IInvokesModifier

        /// <summary>
        /// Places the modifier behavior's modifier; the state becomes active.
        /// </summary>
        public void SetDataForModifier(DataForModifier dataForModifier)
        {
            // The behavior gets the data first, then the state activates only if it is not active
            // yet, so later calls just move the modifier.
            mModifierBehavior.SetDataForModifier(dataForModifier);
            if (!mActive)
            {
                this.Activate(false);
            }
        }

        public bool RetainSelectionOnModifierDragEnd
        {
            get { return mModifierBehavior.RetainSelectionOnModifierDragEnd; }
            set { mModifierBehavior.RetainSelectionOnModifierDragEnd = value; }
        }

        public void ActivateModifierComponent(string modCompId)
        {
            mModifierBehavior.ActivateModifierComponent(modCompId);
        }

        #endregion
    }
}
