using System;
using System.Drawing;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Freeway.Properties;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
   /// <summary>
   /// The command state used in the freeway design application
   /// </summary>
   public class InterferenceResultsCommandState : FreewayCommandState, IImplementsRibbonUIRepresentation,
      IRibbonControlButtonHandler
   {
      private bool mWasActive;
      /// <summary>
      /// Set either by finding an existing button with this command ID or by creating one.
      /// </summary>
      RibbonControlButton mButton;

      string mControlGroupName;

      bool mShowRibbon = true;

      bool mEnabled = true;

      string mText = ""; // empty to avoid design error check 

      System.Drawing.Icon mControlIcon = Autodesk.Catalyst.Freeway.Properties.FreewayResource.IconInterferenceDetection32;
      /// <summary>
      /// Initializes a new instance of the <see cref="InterferenceResultsCommandState"/> class.
      /// </summary>
      /// <param name="app">The Application behind the <see cref="InterferenceResultsCommandState"/>.</param>
      public InterferenceResultsCommandState(Application app, FreewayCmdInteractor interactor)
         : base(app, interactor)
      {
      }

      #region FreewayCommandState Members

      internal override void Activate(bool resuming)
      {
         // Already active: nothing to do, and base activation is not repeated.
         if (Active)
         {
            return;
         }

         // On resume, only reactivate if this state was active when it was last deactivated.
         if (resuming && !mWasActive)
         {
            return;
         }

         if (mButton != null)
         {
            mButton.Enabled = true;
         }
        
         base.Activate(resuming);
      }

      internal override void Deactivate(bool temporary)
      {
         // Record whether it was active so a later Activate(true) knows whether to resume.
         if (Active)
         {
            // Save state in case we come back in
            mWasActive = true;
         }
         else
         {
            mWasActive = false;
         }

         base.Deactivate(temporary);

         // Update ribbon button
         UpdateRibbonControl();
      }
      
      public virtual bool Enable
      {
         get
         {
            return mEnabled;
         }
         set
         {
            mEnabled = value;
            if (mButton != null)
            {
               // The button may not exist yet; CreateRibbonUIRepresentation applies mEnabled when
               // it does.
               mButton.Enabled = mEnabled;
            }
         }
      }

      #endregion

      #region IImplementsRibbonUIRepresentation Members

      public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions,
         RibbonPage ribbonPage)
      {
         // Return if this command resides in the context menu
         if (!mShowRibbon)
         {
            return;
         }

         bool groupCreated = false;

         // Instantiate a reference to our control group
         RibbonPageGroup controlGroup = null;

         // Group ID is the command ID plus group name, so several command states with the same
         // group name share one ribbon group.
         string controlGroupID = CmdInteractor.Command.UniqueIdentifier + "." + mControlGroupName;

         // See if this ribbon page group has already been created by 
         // a previous potential selection command state
         foreach (RibbonPageGroup grp in ribbonPage.Groups)
         {
            if (grp.UniqueIdentifier == controlGroupID)
            {
               controlGroup = grp;
            }
         }

         if (controlGroup == null)
         {
            // create the control group
            controlGroup = controlDefinitions.CreateRibbonPageGroup(controlGroupID);
            controlGroup.Text = mControlGroupName;

            // save position of control group 
            int position = CmdInteractor.GetRibbonPageGroupIndex(mControlGroupName);
            controlGroup.Order = (uint)position;

            // add the control group
            if (ribbonPage.Groups.Count <= position)
            {
               ribbonPage.Groups.Add(controlGroup);
            }
            else
            {
               ribbonPage.Groups.Insert(position, controlGroup);
            }

            // created the group, so no separator is needed
            groupCreated = true;
         }

         // need a commandID so each PS has its own button
         string commandID = CmdInteractor.Command.UniqueIdentifier + "." + UniqueIdentifier;

         // See if this ribbon button has already been created by
         // a previous potential selection command state
         foreach (RibbonControl ctrl in controlGroup.Controls)
         {
            if (ctrl.UniqueIdentifier == commandID)
            {
               // Reuses the existing button when the ribbon is rebuilt, instead of adding a
               // duplicate.
               mButton = ctrl as RibbonControlButton;
               mButton.Enabled = mEnabled;
               break;
            }
         }

         // Create the button
         if (mButton == null)
         {
            mButton = controlDefinitions.CreateRibbonControlButton(commandID);
            if (mControlIcon != null)
            {
               mButton.Icon = mControlIcon;
            }
            mButton.Handler = this;

            // Existing group with other buttons: put a separator before this one.
            if (!groupCreated)
            {
               // only create a seperator if this is not the first created 
               // PS in the ribbon page group
               RibbonControlSeperator separator = controlDefinitions.CreateRibbonControlSeparator();
               controlGroup.Controls.Add(separator);
            }

            // Add the button
            controlGroup.Controls.Add(mButton);
         }

         
         // Text defaults to empty, so this normally runs; a null text leaves the button's text and
         // enabled state untouched.
         if (mText != null)
         {
            mButton.Text = mText;
            mButton.Enabled = mEnabled;
         }
      }

      public System.Drawing.Icon ControlIcon
      {
         set
         {
            mControlIcon = value;
         }
      }

      public String ControlText
      {
         get
         {
            return mText;
         }
         set
         {
            mText = value;
         }
      }

      public String ControlRibbonGroupName
      {
         get
         {
            return mControlGroupName;
         }
         set
         {
            mControlGroupName = value;
         }
      }

      public void UpdateRibbonControl()
      {
         PressControls(Active);
      }

      #endregion

      #region IRibbonControlButtonHandler Members

      public void OnClick(IRibbonControlButton button)
      {
         // We can't be left clicked on.  Peg button down.
         if (Active)
         {
            return;
         }

         // A click is a fresh activation, not a resume.
         Activate(false);
         UpdateRibbonControl();
         // Listeners learn of the click through this event.
         FireCommandStateEvent(new InterferenceResultCommandStateEventArgs());
      }

      #endregion

      #region IRibbonControlHandler Members
      
      /// <summary>
      /// Advise a control that we are binding to icon to its buttons.
      /// </summary>
      /// <param name="control">The control to bind.</param>
      public void Advise(IControl control)
      {
         // Every advised control gets its pressed state set by PressControls.
         mUnderlyingControls.Add(control);
      }

      /// <summary>
      /// Unadvise control with the bound buttons.
      /// </summary>
      /// <param name="control">The control to unbind.</param>
      public void UnAdvise(IControl control)
      {
         mUnderlyingControls.Remove(control);
      }

      /// <summary>
      /// Called when a control is about to be created and Advised to this handler.
      /// </summary>
      /// <param name="control">The control to customize upon creation.</param>
      public void OnPreCreate(IControl control)
      {
      }

      #endregion // RibbonButtonHandler

      #region Internal Methods

      /// <summary>
      /// Set all underlying ribbon control buttons to be pushed on or off.
      /// </summary>
      /// <param name="bPress">True for pushed, false for unpushed.</param>
      private void PressControls(bool bPress)
      {
         // Controls that are not ribbon buttons are skipped.
         foreach (IControl ctrl in mUnderlyingControls)
         {
            IRibbonControlButton button = ctrl as IRibbonControlButton;
            if (button != null)
            {
               button.Pressed = bPress;
            }
         }
      }

      #endregion
   }
}
