using System.Linq;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;

using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Option command state shown as flyout menu entries in the heads-up display, added on
    /// activation and removed on final deactivation.
    /// </summary>
    public class HUDGlyphMenuOptionCommandState : OptionsCommandState, IHUDGlyphable
    {
        public HUDGlyphMenuOptionCommandState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
        }

        public HUDGlyphMenuOptionCommandState(Application app, FreewayCmdInteractor interactor, bool radiobuttonBehaviour)
            : base(app, interactor, radiobuttonBehaviour)
        {
        }

        #region Overrides

        internal override void Activate(bool resuming)
        {
            if (!resuming)
            {
                // force all options active state to true for the moment. This means it is inside the activate/deactive block.
                foreach (CommandStateOption item in mCmdStateOptions)
                {
                    item.Active = true;
                }
                // and add the menu items to the glyph.
                AddMenuToHUDGlyph();
            }

            base.Activate(resuming);
        }

        internal override void Deactivate(bool temporary)
        {
            // Menus are removed only on a final deactivation with the interactor not suspended; a
            // temporary deactivation keeps them.
            if (!temporary && (!CmdInteractor.IsSuspended)) //if main
            {
                RemoveMenuFromHUDGlyph();
            }
            // if the radio buttons go into a disabled state / hidden state during the command, we need to update
            // the Ribbon UI image to reflect this hidden state. This can be the case if the command is displaying detail
            // profile, because most of the details radio options are disabled.
            UpdateRibbonControl();
            base.Deactivate(temporary);
        }

        public void ClearCommandStateOptions()
        {
            // lets remove all menu items from the hud..
            RemoveMenuFromHUDGlyph();
            // remove it
            base.ClearCommandStateOptions();
        }

        public override void EnableOption(string optionName, bool enable)
        {
            // FREEWAY-11848 (MAX INFERRED)
            foreach (CommandStateOption item in mCmdStateOptions)
            {
                if (item.Name == optionName)
                {
                    // The HUD is rebuilt only when the enabled state actually changes. Options
                    // without a matching name, or already in the requested state, are left alone
                    // and the base is not called.
                    if (item.Enabled != enable)
                    {
                        // The entries are removed and added again so the positions of the enabled
                        // entries are recomputed.
                        RemoveMenuFromHUDGlyph();
                        base.EnableOption(optionName, enable);
                        AddMenuToHUDGlyph();
                        break;
                    }
                }
            }
        }

        #endregion

        #region IHUDGlyph Methods

        public bool GlyphMenuSelected(string selectedMenuUniqueID)
        {
            foreach (CommandStateOption item in mCmdStateOptions)
            {
                // Returns false when no option has this id, so the caller can tell the menu entry
                // did not belong to this state.
                if (selectedMenuUniqueID == item.Name)
                {
                    this.SelectOption(item);
                    return true;
                }
            }
            return false;
        }

        public void AddMenuToHUDGlyph()
        {
            // now add to HUD . -- and sort out the menu options..
            int cnt = 0;
            foreach (CommandStateOption item in mCmdStateOptions)
            {
                // only if enabled...
                if (item.Enabled)
                {
                    // add the flyout menu to the HUD..
                    HUDPlaceManager.Instance(this.CmdInteractor.Document).AddHUDFlyoutGlyphMenu(item.Name, this, cnt, true);
                    ++cnt;
                }
            }
        }

        public void RemoveMenuFromHUDGlyph()
        {
            // Every option is removed, including disabled ones that were never added.
            foreach (CommandStateOption item in mCmdStateOptions)
            {
                HUDPlaceManager.Instance(this.CmdInteractor.Document).RemoveHUDFlyoutGlyphMenu(item.Name, this);
            }
        }

        #endregion
    }
}
