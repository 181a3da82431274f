/*
 * Groups HUD fields that a HUDController shows together, and defines the edit field that takes
 * typed values. A group lays its fields out in a row: its size adds up their widths and takes the
 * tallest height. Removing a field that is the controller's active edit field first clears it as
 * the active field. Setting an edit field's Value counts as typing: the field is marked as being
 * edited and, when it has a controller, the controller raises the validate and changed events.
 * SetValue only replaces the text, and numbers pass through the controller when there is one,
 * otherwise through the invariant culture.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.HUDControls
{
    /// <summary>
    /// A group of HUD fields shown together at one place on the screen.
    /// </summary>
    public class HUDFields
    {
        public enum AlignStyle
        {
            Left,
            Center,
            Right
        }

        private HUDController mController;
        private List<HUDField> mFields = new List<HUDField>();
        /// <summary>
        /// Fixed when the group is created; the controller's UpdateCursorPositionedFields updates
        /// only groups where this is true.
        /// </summary>
        private bool mCursorPositioned;
        private bool mDisplay = true;
        private Point mPosition;

        internal HUDFields(HUDController controller, bool cursorPositioned)
        {
            mController = controller;
            mCursorPositioned = cursorPositioned;
        }

        public HUDController Controller
        {
            get { return mController; }
        }

        public bool CursorPositioned
        {
            get { return mCursorPositioned; }
        }

        public IList<HUDField> Fields
        {
            get { return mFields.AsReadOnly(); }
        }

        public bool Display
        {
            get { return mDisplay; }
            set { mDisplay = value; }
        }

        /// <summary>
        /// True while the group is shown and holds a field that is displayed.
        /// </summary>
        public bool Displayed
        {
            get
            {
                // A group switched off is hidden whatever its fields say, and a group with no
                // fields is never displayed.
                if (!mDisplay)
                    return false;
                foreach (HUDField hudField in mFields)
                {
                    if (hudField.Displayed)
                        return true;
                }
                return false;
            }
        }

        public Point Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        public AlignStyle Alignment { get; set; }

        public bool AvoidCursor { get; set; }

        /// <summary>
        /// The point of the model the group is shown at, when placed in the model.
        /// </summary>
        public Point3d WorldPoint { get; set; }

        public Size Size
        {
            get
            {
                // Fields sit side by side: widths 40 and 25 with heights 12 and 14 give a size of
                // 65 x 14, and an empty group gives 0 x 0.
                int width = 0, height = 0;
                foreach (HUDField hudField in mFields)
                {
                    Size size = hudField.CalculateSize();
                    width += size.Width;
                    height = System.Math.Max(height, size.Height);
                }
                return new Size(width, height);
            }
        }

        public void SetPosition(Point point)
        {
            mPosition = point;
        }

        public HUDEditField CreateEditField(int index)
        {
            // The index overload takes Distance as the unit type, and the unit type overload
            // appends by passing -1.
            return CreateEditField(UnitType.Distance, index);
        }

        public HUDEditField CreateEditField(UnitType unitType)
        {
            return CreateEditField(unitType, -1);
        }

        /// <summary>
        /// Adds an edit field at index, or at the end for -1.
        /// </summary>
        public HUDEditField CreateEditField(UnitType unitType, int index)
        {
            HUDEditField field = new HUDEditField(unitType);
            field.Owner = this;
            // Any index outside 0..Count appends: with two fields, index 1 inserts between them,
            // and 5 or -1 adds at the end.
            if (index < 0 || index > mFields.Count)
                mFields.Add(field);
            else
                mFields.Insert(index, field);
            return field;
        }

        public void Remove(HUDField field)
        {
            // A field that takes typed input is dropped as the controller's active field first,
            // which also marks it inactive.
            if (mController != null && mController.ActiveEditField == field)
                mController.SetActiveEditField(null, false);
            mFields.Remove(field);
            field.Owner = null;
        }

        public void Update()
        {
            // Each field refreshes its own HUD information in list order.
            foreach (HUDField field in mFields)
                field.UpdateHUDManagerInfo();
        }
    }

    /// <summary>
    /// A field of the HUD that takes a typed value.
    /// </summary>
    public class HUDEditField : HUDField
    {
        private UnitType mUnitType;
        /// <summary>
        /// Never null: it starts empty, and the setter, Initialize and SetValue always store a
        /// string.
        /// </summary>
        private string mValue = string.Empty;
        private string mPreText;
        private bool mHasError;
        private bool mEditing;
        /// <summary>
        /// Survives Initialize(false); only Initialize(true) or the setter clears it.
        /// </summary>
        private bool mLocked;
        private bool mActive;

        public HUDEditField(UnitType unitType)
        {
            mUnitType = unitType;
        }

        public UnitType UnitType
        {
            get { return mUnitType; }
            set { mUnitType = value; }
        }

        public string PreText
        {
            get { return mPreText; }
            set { mPreText = value; }
        }

        /// <summary>
        /// The text of the field. Setting it is typing: the field is being edited and the
        /// listeners validate the text and hear of the change.
        /// </summary>
        public string Value
        {
            get { return mValue; }
            set
            {
                // Null becomes empty, so GetValue later returns false instead of failing on a null
                // string.
                mValue = value ?? string.Empty;
                // Every assignment marks the field as being edited and raises the events, even if
                // the text is unchanged; the controller's CommitEditing sets editing back to
                // false.
                mEditing = true;
                // Without a controller the text still changes, but no listener validates it, so
                // HasError keeps its last value.
                if (Controller != null)
                    Controller.OnEditValueChanged(this);
            }
        }

        public bool HasError
        {
            get { return mHasError; }
            set { mHasError = value; }
        }

        public bool Editing
        {
            get { return mEditing; }
        }

        public bool Locked
        {
            get { return mLocked; }
            set { mLocked = value; }
        }

        public bool Active
        {
            get { return mActive; }
        }

        internal void SetActive(bool active)
        {
            mActive = active;
        }

        internal void SetEditing(bool editing)
        {
            mEditing = editing;
        }

        public override string Description
        {
            get { return mPreText ?? string.Empty; }
        }

        /// <summary>
        /// Clears the text and the error; with clearLock also the lock.
        /// </summary>
        public void Initialize(bool clearLock)
        {
            mValue = string.Empty;
            mHasError = false;
            mEditing = false;
            if (clearLock)
                mLocked = false;
        }

        /// <summary>
        /// Reads the text as a number; false when it is none.
        /// </summary>
        public bool GetValue(out double value)
        {
            // Both paths parse invariant-culture floats: "2.5" gives 2.5, while "2,5" and the
            // empty string give false.
            if (Controller != null)
                return Controller.GetLengthFromString(mValue, out value);
            return double.TryParse(mValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Shows a value without raising edit events.
        /// </summary>
        public void SetValue(double value)
        {
            // Raises no events and leaves the editing flag alone; "0.###" shows 1.23456 as "1.235"
            // and 2.0 as "2".
            mValue = GetString(value);
        }

        public void SetValue(int value)
        {
            mValue = GetString(value);
        }

        public string GetString(double value)
        {
            if (Controller != null)
                return Controller.GetStringFromLength(value);
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        public string GetString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public override Size CalculateSize()
        {
            // The prefix and the value are measured as one string, so PreText "L=" with value "12"
            // is measured as "L=12".
            return MeasureText((mPreText ?? string.Empty) + mValue, true);
        }

        public override int OnPaint(Graphics graphics, Point startPoint, int height)
        {
            Size size = CalculateSize();
            // Draws the same text that CalculateSize measured, at that width, and returns what
            // DrawText returns.
            return DrawText((mPreText ?? string.Empty) + mValue, graphics, startPoint, size.Width, height, TextColor);
        }
    }
}
