// Stand-in for the platform's ribbon (Autodesk.Catalyst.Components.Controls.Objects): the definitions create
// controls, pages and groups that keep what is put in them; a control advises its handler when one is set,
// and Click/SetValue report a user's action to the handler. Not the real API.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    public partial class ControlDefinitions
    {
        public List<RibbonPage> RibbonPages { get; } = new List<RibbonPage>();
        public List<RibbonPageCategory> RibbonPageCategories { get; } = new List<RibbonPageCategory>();

        public RibbonPageCategory CreateRibbonPageCategory(string id)
        {
            RibbonPageCategory category = new RibbonPageCategory { UniqueIdentifier = id };
            RibbonPageCategories.Add(category);
            return category;
        }

        public RibbonPage CreateRibbonPage(string id)
        {
            RibbonPage page = new RibbonPage { UniqueIdentifier = id };
            RibbonPages.Add(page);
            return page;
        }

        public RibbonPageGroup CreateRibbonPageGroup(string id) { return new RibbonPageGroup { UniqueIdentifier = id }; }
        public RibbonPageSubGroup CreateRibbonPageSubGroup(string id) { return new RibbonPageSubGroup { UniqueIdentifier = id }; }
        public RibbonControlButton CreateRibbonControlButton(string id) { return new RibbonControlButton { UniqueIdentifier = id }; }
        public RibbonControlSeperator CreateRibbonControlSeparator() { return new RibbonControlSeperator(); }
        public RibbonControlSeperator CreateRibbonControlSeparator(string id) { return new RibbonControlSeperator { UniqueIdentifier = id }; }
        public RibbonControlRowBreak CreateRibbonControlRowBreak() { return new RibbonControlRowBreak(); }
        public RibbonControlCheckBox CreateRibbonControlCheckBox(string id) { return new RibbonControlCheckBox { UniqueIdentifier = id }; }
        public RibbonControlSpinner CreateRibbonControlSpinner(string id) { return new RibbonControlSpinner { UniqueIdentifier = id }; }
        public RibbonControlSlider CreateRibbonControlSlider(string id) { return new RibbonControlSlider { UniqueIdentifier = id }; }
        public RibbonControlTextBox CreateRibbonControlTextBox(string id) { return new RibbonControlTextBox { UniqueIdentifier = id }; }
        public RibbonControlLabel CreateRibbonControlLable(string id) { return new RibbonControlLabel { UniqueIdentifier = id }; }
        public RibbonControlComboBox CreateRibbonControlComboBox(string id) { return new RibbonControlComboBox { UniqueIdentifier = id }; }
        public RibbonControlComboBoxItem CreateRibbonControlComboBoxItem(string id) { return new RibbonControlComboBoxItem { UniqueIdentifier = id }; }
        public RibbonControlGallery CreateRibbonControlGallery(string id) { return new RibbonControlGallery { UniqueIdentifier = id }; }
        public RibbonControlGalleryGroup CreateRibbonControlGalleryGroup(string id) { return new RibbonControlGalleryGroup { UniqueIdentifier = id }; }
        public RibbonControlGalleryItem CreateRibbonControlGalleryItem(string id) { return new RibbonControlGalleryItem { UniqueIdentifier = id }; }
    }

    public partial class RibbonPageCategory
    {
        public string UniqueIdentifier { get; set; }
        public uint Order { get; set; }
        public List<RibbonPage> Pages { get; } = new List<RibbonPage>();
    }

    public partial class RibbonPage
    {
        public string UniqueIdentifier { get; set; }
        public string Text { get; set; }
        public uint Order { get; set; }
        public bool IsContextualPage { get; set; }
        public List<RibbonPageGroup> Groups { get; } = new List<RibbonPageGroup>();
    }

    /// <summary>A control of the user interface, enabled or not.</summary>
    public partial class Control
    {
        public bool Enabled { get; set; } = true;
    }

    public partial class RibbonPageGroup : Control
    {
        public string UniqueIdentifier { get; set; }
        public string Text { get; set; }
        public uint Order { get; set; }
        public List<RibbonControl> Controls { get; } = new List<RibbonControl>();
    }

    /// <summary>A control of the ribbon; setting a handler advises it of the control.</summary>
    public partial class RibbonControl : Control, IControl
    {
        private IControlHandler mHandler;

        public string UniqueIdentifier { get; set; }
        public string Text { get; set; }
        public Icon Icon { get; set; }
        public bool Visible { get; set; } = true;
        public bool ShowText { get; set; } = true;
        public string ToolTipContentText { get; set; }
        public RibbonControlSize RibbonControlSize { get; set; }

        protected IControlHandler ControlHandler
        {
            get { return mHandler; }
            set
            {
                if (mHandler == value)
                    return;
                if (mHandler != null)
                    mHandler.UnAdvise(this);
                mHandler = value;
                if (mHandler != null)
                {
                    mHandler.OnPreCreate(this);
                    mHandler.Advise(this);
                }
            }
        }
    }

    public partial class RibbonPageSubGroup : RibbonControl
    {
        public List<RibbonControl> Controls { get; } = new List<RibbonControl>();
    }

    /// <summary>The tool tips of a control, by their identifiers.</summary>
    public partial class ToolTips : List<string>
    {
        public ToolTips() { }
        public ToolTips(string toolTipIdentifier) { Add(toolTipIdentifier); }
    }

    public partial class RibbonControlSeperator : RibbonControl
    {
        public RibbonControlSeparatorStyle SeparatorStyle { get; set; }
    }

    public partial class RibbonControlRowBreak : RibbonControl
    {
    }

    public partial class RibbonControlLabel : RibbonControl
    {
        public int Width { get; set; }
    }

    public partial class RibbonControlButton : RibbonControl, IRibbonControlButton
    {
        /// <summary>How the buttons of a placement holder are laid out.</summary>
        public enum LayOutOrientation
        {
            Horizontal,
            Vertical,
        }

        public bool Pressed { get; set; }
        public bool IsChecked { get; set; }
        public LayOutOrientation Orientation { get; set; }
        public ToolTips ToolTips { get; set; } = new ToolTips();

        /// <summary>Shows the tool tips set.</summary>
        public void UpdateTooTip() { }

        public IRibbonControlButtonHandler Handler
        {
            get { return ControlHandler as IRibbonControlButtonHandler; }
            set { ControlHandler = value; }
        }

        /// <summary>The user clicks the button.</summary>
        public void Click()
        {
            if (Handler != null)
                Handler.OnClick(this);
        }
    }

    public partial class RibbonControlCheckBox : RibbonControlButton, IRibbonControlCheckBox
    {
        public bool CheckState
        {
            get { return IsChecked; }
            set { IsChecked = value; }
        }
    }

    public partial class RibbonControlSpinner : RibbonControl, IRibbonControlSpinner
    {
        public double Value { get; set; }
        public double Width { get; set; }
        public bool IsEditable { get; set; }

        public IRibbonControlSpinnerHandler Handler
        {
            get { return ControlHandler as IRibbonControlSpinnerHandler; }
            set { ControlHandler = value; }
        }

        /// <summary>The user enters a value.</summary>
        public void SetValue(double value)
        {
            Value = value;
            if (Handler != null)
                Handler.OnValueChanged(this);
        }
    }

    public partial class RibbonControlSlider : RibbonControl, IRibbonControlSlider
    {
        public double Value { get; set; }
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double[] Ticks { get; set; }
        public TickPlacement TickPlacement { get; set; }

        public IRibbonControlSliderHandler Handler
        {
            get { return ControlHandler as IRibbonControlSliderHandler; }
            set { ControlHandler = value; }
        }

        /// <summary>The user moves the slider.</summary>
        public void SetValue(double value)
        {
            Value = value;
            if (Handler != null)
                Handler.OnValueChanged(this);
        }
    }

    public partial class RibbonControlTextBox : RibbonControl
    {
        public string Prompt { get; set; }
    }

    public partial class RibbonControlComboBox : RibbonControl
    {
        public List<RibbonControlComboBoxItem> Items { get; } = new List<RibbonControlComboBoxItem>();
        public RibbonControlComboBoxItem SelectedItem { get; set; }
        public int Width { get; set; }
        public double MinWidth { get; set; }

        public IRibbonControlComboBoxHandler Handler
        {
            get { return ControlHandler as IRibbonControlComboBoxHandler; }
            set { ControlHandler = value; }
        }
    }

    public partial class RibbonControlComboBoxItem : RibbonControl
    {
        public object Tag { get; set; }
        public object Value { get; set; }
    }

    public partial class RibbonControlGallery : RibbonControl
    {
        public List<RibbonControlGalleryGroup> Groups { get; } = new List<RibbonControlGalleryGroup>();
        public RibbonControlGalleryItem SelectedItem { get; set; }
        public Size ImageSize { get; set; }
        public double Width { get; set; }
        public int Updates { get; private set; }

        public IRibbonControlGalleryHandler Handler
        {
            get { return ControlHandler as IRibbonControlGalleryHandler; }
            set { ControlHandler = value; }
        }

        public void Update()
        {
            // In this stub Update only counts its calls in Updates and redraws nothing; the
            // platform's gallery refreshes what it shows.
            Updates++;
        }
    }

    public partial class RibbonControlGalleryGroup : RibbonControl
    {
        public List<RibbonControlGalleryItem> Items { get; } = new List<RibbonControlGalleryItem>();
    }

    public partial class RibbonControlGalleryItem : RibbonControl, IRibbonControlGalleryItem
    {
        public Bitmap Image { get; set; }
        public Bitmap LargeImage { get; set; }
        public object Tag { get; set; }
    }

    /// <summary>A spinner of a length or angle value, with limits, telling its listeners of each value taken.</summary>
    public partial class FreewayRibbonControlSpinner : RibbonControlSpinner
    {
        public FreewayRibbonControlSpinner(string uniqueIdentifier, Autodesk.Catalyst.Components.Framework.Objects.Application application,
            Autodesk.Catalyst.Components.Framework.Objects.UnitType unitType)
        {
            UniqueIdentifier = uniqueIdentifier;
            Application = application;
            UnitType = unitType;
            Minimum = double.MinValue;
            Maximum = double.MaxValue;
        }

        public delegate void FreewayRibbonControlSpinnerEventHandler(object spinner);

        public event FreewayRibbonControlSpinnerEventHandler OnSpinnerValueUpdated;

        /// <summary>The step of one spin.</summary>
        public double Change { get; set; }

        public Autodesk.Catalyst.Components.Framework.Objects.Application Application { get; private set; }
        public Autodesk.Catalyst.Components.Framework.Objects.UnitType UnitType { get; set; }
        public double Minimum { get; set; }
        public double Maximum { get; set; }

        /// <summary>The user takes a value.</summary>
        public void FireSpinnerValueUpdated(double value)
        {
            Value = value;
            OnSpinnerValueUpdated?.Invoke(this);
        }
    }
}
