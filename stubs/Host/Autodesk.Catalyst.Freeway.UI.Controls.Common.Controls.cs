// Stand-in for the Freeway HUD controls (Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls): the pill, a
// heads-up display listing its items beside the cursor, shown and hidden by the host, and its items,
// active or satisfied, each with its icons. Properties hold what was set; not the real API.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Menus;

namespace Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls
{
    public partial class Pill : HeadsUpDisplay
    {
        private readonly GraphicalMenuItems mItems = new GraphicalMenuItems();
        protected int mShiftX;
        protected int mShiftY;

        public Pill(Application application) : base(application) { }

        public GraphicalMenuItems Items { get { return mItems; } }

        public virtual bool AllowDisplay() { return true; }
        public virtual bool AllowHide() { return true; }
        public virtual void AddItem(PillItem item) { mItems.Add(item); }

        public override void Show()
        {
            Advise();
            base.Show();
        }

        public override void Hide()
        {
            UnAdvise();
            base.Hide();
        }

        /// <summary>A pick of one of the items.</summary>
        protected virtual void SelectPillItem(PillItem pillItem) { }

        protected virtual void Advise()
        {
            Application.EventManager.SelectionEvents.OnSelectionEventSelectPermitted += selEvents_OnSelectionEventSelectPermitted;
        }

        protected virtual void UnAdvise()
        {
            Application.EventManager.SelectionEvents.OnSelectionEventSelectPermitted -= selEvents_OnSelectionEventSelectPermitted;
        }

        protected virtual void selEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
        {
            PillItem item = context.Selection.PathedObject.Object as PillItem;
            if (item != null && mItems.Contains(item))
            {
                SelectPillItem(item);
                context.IsPermitted = false;
            }
        }

        public void Update() { }
    }

    /// <summary>The snap of the snap bar: the world distance of a snap step and of its smallest division,
    /// as set.</summary>
    public static partial class SnapBarManager
    {
        public static double CurrentWorldSnapValue { get; set; }
        public static double SmallestDivisionValue { get; set; }

        public static double GetCurrentWorldSnapValue() { return CurrentWorldSnapValue; }
        public static double GetSmallestDivisionValue() { return SmallestDivisionValue; }
    }

    public partial class PillItem : GraphicalMenuIdItem
    {
        protected bool mActive;
        protected bool mSatisfied;

        public PillItem(HeadsUpDisplay headsUpDisplay, string uniqueIdentifier, bool active)
            : base(headsUpDisplay, uniqueIdentifier)
        {
            mActive = active;
        }

        public virtual bool Active { get { return mActive; } set { mActive = value; } }
        public virtual bool Satisfied { get { return mSatisfied; } set { mSatisfied = value; } }

        protected Bitmap mIconSatisfied;
        protected Bitmap mIconUnSatisfied;
        protected Bitmap mIconDisabled;

        protected virtual Bitmap IconSatisfied { get { return mIconSatisfied; } }
        protected virtual Bitmap IconUnSatisfied { get { return mIconUnSatisfied; } }
        protected virtual Bitmap IconDisabled { get { return mIconDisabled; } }

        /// <summary>The icon the item shows in its state.</summary>
        public Bitmap Icon
        {
            get { return !mActive ? IconDisabled : (mSatisfied ? IconSatisfied : IconUnSatisfied); }
        }
    }
}
