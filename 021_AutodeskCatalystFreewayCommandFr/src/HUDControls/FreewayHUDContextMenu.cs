using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Freeway.CommandFramework.HUDControls
{
    /// <summary>
    /// Base HUD Context Menu object
    /// </summary>
    public class FreewayHUDContextMenu
    {
        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controller">HUDController for this context menu</param>
        public FreewayHUDContextMenu(HUDController controller)
        {
            // The controller is held for the menu's lifetime; DisplayMenu reads its
            // ContextMenuStrip and calls Update on it every time.
            mHUDController = controller;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Returns the list of Menu items in this context menu.
        /// </summary>
        public List<ToolStripMenuItem> Items { get { return mContextMenuItems; } }

        /// <summary>
        /// Adds an item to the context menu.
        /// </summary>
        /// <param name="menuName">Display Name of the menu</param>
        /// <param name="icon">Icon to display</param>
        /// <param name="handler">Click handler for selection event</param>
        public void AddMenuItem(string menuName, System.Drawing.Image icon, IHUDContextMenuEventHandler handler)
        {
            // Every item added here routes its click to the same handler object, so that handler
            // must tell the entries apart by the sender.
            mContextMenuItems.Add(new ToolStripMenuItem(menuName, icon, new EventHandler(handler.contextMenu_OnClick)));
        }

        /// <summary>
        /// Displays the menu items in the context menu strip
        /// </summary>
        /// <param name="show">If true, displays the items</param>
        public void DisplayMenu(bool show)
        {
            // Get the context menu strip
            ContextMenuStrip cm = mHUDController.ContextMenuStrip;
            if (cm != null)
            {
                // The strip is shared through the controller, so it is always emptied first; with
                // show false the menu ends up with no entries.
                cm.Items.Clear();
                if (show)
                {
                    // The same ToolStripMenuItem instances are reused on every call, not copied,
                    // so state set on them persists between displays.
                    foreach (ToolStripMenuItem item in mContextMenuItems)
                    {
                        cm.Items.Add(item);
                    }
                    cm.ShowImageMargin = true;
                }
            }           
            // Update runs even when the controller has no context menu strip, so the HUD still
            // refreshes.
            mHUDController.Update();
        }

        #endregion
        #region Implementation

        /// <summary>
        /// Holds the List of toolStripMenuItems for this menu
        /// </summary>
        List<ToolStripMenuItem> mContextMenuItems = new List<ToolStripMenuItem> (1);
        /// <summary>
        /// HUDController for this context menu.
        /// </summary>
        protected HUDController mHUDController;
        #endregion
    }

    /// <summary>
    /// Context menu that will invoke command ids.
    /// </summary>
    public class FreewayHUDCommandInvocationContextMenu : FreewayHUDContextMenu, IHUDContextMenuEventHandler
    {
        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controller">HUDController for this context menu</param>
        public FreewayHUDCommandInvocationContextMenu(HUDController controller) : base(controller){}

        #endregion

        #region Public methods

        /// <summary>
        /// Adds an entry for what Command, denoted by commandId, should be invoked when the item is
        /// selected in the context menu.
        /// </summary>
        /// <param name="commandId">CommandID to invoke.</param>
        /// <param name="displayString">The display name for the context menu item.</param>
        /// <param name="icon">The Icon for the context menu item.</param>
	public void AddCommandItemId(string commandId, string displayString, System.Drawing.Image icon)
	{
	    // Create an entry in the local map so we can find the commandId from the display name.
	    mCommandMap.Add(displayString, commandId);
	    // Add a context menu item
	    AddMenuItem(displayString, icon, this);
	}

        #endregion

        #region Inherited Members

        /// <summary>
        /// Handler for the Menu item CLick event.  This will generically invoke the command.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Contextual event args</param>
        public void contextMenu_OnClick(Object sender, EventArgs e)
        {
            // The display text is the lookup key, so two entries with the same text cannot both be
            // registered; the second Add throws on the duplicate key.
            string itemName = (sender as ToolStripDropDownItem).Text;
            // Get the command to invoke.
            string command = mCommandMap[itemName];
            // Invoke the command
            Autodesk.Catalyst.Components.Framework.Objects.Command invocation = mHUDController.Application.CommandManager.Commands[command];
            // A command id with no registered command is skipped silently rather than reported.
            if (invocation != null)
                invocation.Execute();

        }

        #endregion

        #region Implementation
        /// <summary>
        /// This is the map of menu IDs to commands to invoke.
        /// </summary>
	Dictionary<string, string> mCommandMap = new Dictionary<string, string>();
        #endregion
    }

}
