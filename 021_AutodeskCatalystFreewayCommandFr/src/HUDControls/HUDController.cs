using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.HUDControls
{
    public delegate void HUDEventContextHandler(HUDEventContext context);
    public delegate void HUDEditEventContextHandler(HUDEditEventContext context);
    public delegate void HUDKeyEventContextHandler(KeyboardEventContext context);

    /// <summary>
    /// Context of a HUD event; a listener that acts on it marks it handled.
    /// </summary>
    public class HUDEventContext
    {
        private HUDController mController;

        public HUDEventContext(HUDController controller)
        {
            mController = controller;
        }

        public HUDController Controller
        {
            get { return mController; }
        }

        public bool Handled { get; set; }
    }

    /// <summary>
    /// Context of an event about the text of one edit field.
    /// </summary>
    public class HUDEditEventContext : HUDEventContext
    {
        private HUDEditField mEditField;
        private bool mEditCancelled;

        public HUDEditEventContext(HUDController controller, HUDEditField editField, bool editCancelled)
            : base(controller)
        {
            mEditField = editField;
            mEditCancelled = editCancelled;
        }

        public HUDEditField EditField
        {
            get { return mEditField; }
        }

        public bool EditCancelled
        {
            get { return mEditCancelled; }
        }
    }

    /// <summary>
    /// A handler of the items of a HUD context menu.
    /// </summary>
    public interface IHUDContextMenuEventHandler
    {
        void contextMenu_OnClick(Object sender, EventArgs e);
    }

    /// <summary>
    /// A state whose options are offered on the HUD's flyout glyph menu.
    /// </summary>
    public interface IHUDGlyphable
    {
        /// <summary>
        /// Selects the option of the menu entry; false when the entry is not this state's.
        /// </summary>
        bool GlyphMenuSelected(string selectedMenuUniqueID);
    }

    /// <summary>
    /// The heads-up display of an interactor: the prompt, the groups of fields near the cursor
    /// and the field being edited. Typed text reaches the listeners of HUDEvents: each edit is
    /// validated, then reported as changed, and committing reports a commit.
    /// </summary>
    public class HUDController
    {
        private Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;
        private Document mDocument;
        private HUDEvents mHUDEvents;
        private List<HUDFields> mFields = new List<HUDFields>();
        private HUDFields mDescriptorFields;
        private HUDEditField mActiveEditField;
        private string mPromptText = string.Empty;
        private ContextMenuStrip mContextMenuStrip;
        private Font mFont;

        public HUDController(Autodesk.Catalyst.Components.Framework.Objects.Application application, Document document)
        {
            mApplication = application;
            mDocument = document;
            // One event source per application, shared by the controllers of all interactors.
            mHUDEvents = application.EventManager[HUDEventsIdentifier] as HUDEvents;
            if (mHUDEvents == null)
            {
                mHUDEvents = new HUDEvents(application);
                application.EventManager.Add(mHUDEvents);
            }
        }

        internal const string HUDEventsIdentifier = "Freeway-Events-HUD-States";

        public Autodesk.Catalyst.Components.Framework.Objects.Application Application
        {
            get { return mApplication; }
        }

        public Document Document
        {
            get { return mDocument; }
        }

        public HUDEvents HUDEvents
        {
            get { return mHUDEvents; }
        }

        public string PromptText
        {
            get { return mPromptText; }
            set { mPromptText = value ?? string.Empty; }
        }

        public bool PromptingEnabled
        {
            get { return true; }
        }

        public bool ShowHeadersEnabled
        {
            get { return true; }
        }

        public bool InputEnabled
        {
            get { return true; }
        }

        public Font Font
        {
            get
            {
                if (mFont == null)
                    mFont = SystemFonts.DefaultFont;
                return mFont;
            }
        }

        public ContextMenuStrip ContextMenuStrip
        {
            get
            {
                if (mContextMenuStrip == null)
                    mContextMenuStrip = new ContextMenuStrip();
                return mContextMenuStrip;
            }
        }

        /// <summary>
        /// The fields that describe the cursor position; created on first use.
        /// </summary>
        public HUDFields DescriptorFields
        {
            get
            {
                if (mDescriptorFields == null)
                    mDescriptorFields = CreateFields(true);
                return mDescriptorFields;
            }
        }

        public IList<HUDFields> Fields
        {
            get { return mFields.AsReadOnly(); }
        }

        public HUDEditField ActiveEditField
        {
            get { return mActiveEditField; }
            set { SetActiveEditField(value, false); }
        }

        public HUDFields CreateFields()
        {
            return CreateFields(false);
        }

        /// <summary>
        /// Adds a group of fields; a cursor positioned group follows the cursor.
        /// </summary>
        public HUDFields CreateFields(bool cursorPositioned)
        {
            HUDFields fields = new HUDFields(this, cursorPositioned);
            mFields.Add(fields);
            return fields;
        }

        public void RemoveFields(HUDFields fields)
        {
            if (fields == null)
                return;
            if (mActiveEditField != null && mActiveEditField.Owner == fields)
                SetActiveEditField(null, false);
            if (fields == mDescriptorFields)
                mDescriptorFields = null;
            mFields.Remove(fields);
        }

        /// <summary>
        /// Makes the field the one that takes typed input; with startEditing its text is taken as
        /// being edited at once.
        /// </summary>
        public void SetActiveEditField(HUDEditField field, bool startEditing)
        {
            if (mActiveEditField != null && mActiveEditField != field)
                mActiveEditField.SetActive(false);
            mActiveEditField = field;
            if (field != null)
            {
                field.SetActive(true);
                if (startEditing)
                    field.SetEditing(true);
            }
        }

        /// <summary>
        /// Text typed into a field: listeners first validate it, then hear of the change.
        /// </summary>
        internal void OnEditValueChanged(HUDEditField field)
        {
            HUDEditEventContext validate = new HUDEditEventContext(this, field, false);
            mHUDEvents.FireValidateEditValue(validate);
            HUDEditEventContext changed = new HUDEditEventContext(this, field, false);
            mHUDEvents.FireEditValueChanged(changed);
        }

        /// <summary>
        /// Commits the text of the active field, as Enter does. Nothing is committed while the
        /// text is in error.
        /// </summary>
        public void CommitEditing(out bool committed)
        {
            committed = false;
            HUDEditField field = mActiveEditField;
            if (field != null && field.HasError)
                return;
            HUDEventContext context = new HUDEventContext(this);
            mHUDEvents.FireCommit(context);
            if (field != null)
                field.SetEditing(false);
            committed = true;
        }

        /// <summary>
        /// Reports a click on the HUD to its listeners.
        /// </summary>
        public void Click()
        {
            mHUDEvents.FireClicked(new HUDEventContext(this));
        }

        /// <summary>
        /// Reads a length typed in document units; false when the text is no number.
        /// </summary>
        public bool GetLengthFromString(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        public string GetStringFromLength(double value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        public void Update()
        {
            foreach (HUDFields fields in mFields)
                fields.Update();
        }

        public void UpdateCursorPositionedFields()
        {
            foreach (HUDFields fields in mFields)
            {
                if (fields.CursorPositioned)
                    fields.Update();
            }
        }

        /// <summary>
        /// Fields that are locked keep their value while the cursor moves.
        /// </summary>
        public void UpdateLockValue()
        {
            Update();
        }
    }
}
