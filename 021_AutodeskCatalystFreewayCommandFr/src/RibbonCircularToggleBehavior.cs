/*
 * Drives a single ribbon button that steps through the options of its behavior.
 * CreateRibbonUIRepresentation finds or creates the button in the page group and makes this object
 * its handler. OnClick moves the active option on, wrapping to the first, then refreshes the
 * button and raises the option change event. Advise and UnAdvise attach and drop the button, and
 * UpdateRibbonControl does nothing while no button or active option is set.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// 
    /// <summary>
    /// Ribbon option behavior with one button: each click makes the next option active, and
    /// after the last one the first. The button shows the active option's icon and text.
    /// </summary>
    /// 
    public class RibbonCircularToggleBehavior : OptionRibbonImplementation, IRibbonControlButtonHandler
    {
        protected RibbonControlButton mButton = null;

        public override void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            base.CreateRibbonUIRepresentation(controlDefinitions, ribbonPage);

            // The identifier is the group's identifier with spaces removed plus "Button", e.g.
            // "Point Type" gives "PointTypeButton", so a button already in the group is reused
            // rather than added again.
            string buttonIdentifier = mRibbonPageGroup.UniqueIdentifier.Replace(" ", "") + "Button";
            mButton = null;
            foreach (RibbonControl control in mRibbonPageGroup.Controls)
            {
                if (control.UniqueIdentifier == buttonIdentifier)
                {
                    mButton = control as RibbonControlButton;
                    break;
                }
            }

            if (mButton == null)
            {
                mButton = controlDefinitions.CreateRibbonControlButton(buttonIdentifier);
                mRibbonPageGroup.Controls.Add(mButton);
            }
            mButton.Handler = this;

            UpdateRibbonControl();
        }

        public override void UpdateRibbonControl()
        {
            if (mButton == null || mActiveOption == null)
            {
                return;
            }
            // The icon and text lookups are keyed by the active option's value, so each option
            // needs an entry in both.
            mButton.Icon = mOptionRibbonIcons[mActiveOption.Value];
            mButton.Text = mOptionRibbonTexts[mActiveOption.Value];
        }

        /// <summary>
        /// The click moves on to the next option and tells the listeners.
        /// </summary>
        public void OnClick(IRibbonControlButton button)
        {
            if (mActiveOption == null)
            {
                return;
            }

            // Next is null on the last node, so the choice wraps back to the first option.
            mActiveOption = mActiveOption.Next ?? mOptions.First;

            UpdateRibbonControl();
            FireOptionChangeEvent();
        }

        public void Advise(IControl control)
        {
            // A control that is not a RibbonControlButton leaves mButton null, so updates are
            // skipped.
            mButton = control as RibbonControlButton;
            UpdateRibbonControl();
        }

        public void UnAdvise(IControl control)
        {
            mButton = null;
        }

        public void OnPreCreate(IControl control)
        {
        }
    }
}
