/*
 * Keeps a pair of HUD edit fields for typed X and Y sketch coordinates and applies their values to
 * a sketch inference solver context. Activate hooks the HUD's value-changed and commit events.
 * Those handlers parse the edited field as a length and pass it to the handler as Changing or
 * Changed. Deactivate hides the fields and unhooks those events, so the two calls are meant to be
 * paired. Evaluate runs on each solve: typed or locked values pin the inferred position, and
 * untyped fields are filled with the inferred coordinates.
 */
using System;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Components.Framework.Objects;


namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Controls
{
    #region class HUDSketchCoordinateField
    /// <summary>
    /// Sketch coordinate controller used to control coordinate of the sketch inference solver context. The
    /// clients only need the query the inferred position.
    /// </summary>
    public class HUDSketchCoordinateField
    {
        #region public enum
        public enum CoordinateField
        {
            X,
            Y
        }

        public enum CoordsEditContext
        {
            Changing,
            Changed
        }
        #endregion

        #region private members
        private HUDController mController;
        private HUDFields mCoordinateFields;
        private HUDEditField mXEditField;
        private HUDEditField mYEditField;
        /// <summary>
        /// Receives parsed edits. While it is unset, both HUD event handlers return at once.
        /// </summary>
        private ISketchCoordinateEditEventHandler mEditHandler;
        #endregion

        #region constructor
        public HUDSketchCoordinateField(HUDController controller)
        {
            if (controller == null)
                throw (new ArgumentException("Argument controller must not be null!"));

            mController = controller;
            // Creates X before Y. The fields start hidden until Activate or the Display property
            // shows them.
            mCoordinateFields = controller.CreateFields(true);
            mXEditField = mCoordinateFields.CreateEditField(-1);
            mYEditField = mCoordinateFields.CreateEditField(-1);
            mCoordinateFields.Display = false;
        }
        #endregion

        #region public properties
        private HUDController Controller
        {
            get { return mController; }
        }

        public bool Display
        {
            get
            {
                return mCoordinateFields.Display;
            }

            set
            {
                mCoordinateFields.Display = value;
            }
        }

        public ISketchCoordinateEditEventHandler Handler
        {
            set { mEditHandler = value; }
        }

        internal HUDEditField XEditField
        {
            get { return mXEditField; }
        }

        internal HUDEditField YEditField
        {
            get { return mYEditField; }
        }
        #endregion

        #region public method
        public void Activate(bool bInitialized)
        {
            // When already initialized, the two fields are reinitialized with different flags and
            // display is left as it is. Otherwise the fields are shown.
            if (bInitialized)
            {
                mXEditField.Initialize(true);
                mYEditField.Initialize(false);
            }
            else
                mCoordinateFields.Display = true;

            HUDEvents hudEvents = Controller.HUDEvents;
            // Each call adds one more subscription, so calling Activate twice without Deactivate
            // in between would report every edit twice.
            hudEvents.OnHUDEventEditValueChanged += new HUDEditEventContextHandler(hudEvents_OnHUDEventEditValueChanged);
            hudEvents.OnHUDEventCommit += new HUDEventContextHandler(hudEvents_OnHUDEventCommit);
        }

        private void hudEvents_OnHUDEventCommit(HUDEventContext context)
        {
            if (mEditHandler == null)
                return;

            // The commit event is not read for a field here, so the controller's active field
            // decides which coordinate is committed.
            HUDEditField editField = Controller.ActiveEditField;
            double value = 0.0;
            if (!GetCoordinateEditValue(editField, ref value))
                return;

            if (editField == mXEditField)
            {
                mEditHandler.OnCoordinateFieldEdit(value, CoordinateField.X, CoordsEditContext.Changed );
            }
            else if (editField == mYEditField)
            {
                mEditHandler.OnCoordinateFieldEdit(value, CoordinateField.Y, CoordsEditContext.Changed);
            }
        }

        private bool GetCoordinateEditValue(HUDEditField editField, ref double value)
        {
            // Fields that are not the X or Y field are ignored.
            if (editField != mXEditField && editField != mYEditField)
                return false;

            // An error blocks the value only while the field is still being edited. A field out of
            // edit mode that has HasError still goes on to parsing.
            bool isError = ((editField.Editing) && (editField.HasError));
            if (isError)
                return false;

            // Fails when the text cannot be read as a length, in which case neither caller
            // notifies the handler.
            if (!Controller.GetLengthFromString(editField.Value, out value))
                return false;

            return true;
        }

        private void hudEvents_OnHUDEventEditValueChanged(HUDEditEventContext context)
        {
            if (mEditHandler == null)
                return;

            // Unlike the commit handler, this one takes the field from the event context.
            HUDEditField editField = context.EditField;
            double value = 0.0;
            if (!GetCoordinateEditValue(editField, ref value))
                return;


            if (editField == mXEditField)
            {
                mEditHandler.OnCoordinateFieldEdit(value, CoordinateField.X, CoordsEditContext.Changing);
            }
            else if (editField == mYEditField)
            {
                mEditHandler.OnCoordinateFieldEdit(value, CoordinateField.Y, CoordsEditContext.Changing);
            }
        }

        public void Deactivate()
        {
            mCoordinateFields.Display = false;
            HUDEvents hudEvents = Controller.HUDEvents;
            hudEvents.OnHUDEventEditValueChanged -= new HUDEditEventContextHandler(hudEvents_OnHUDEventEditValueChanged);
            hudEvents.OnHUDEventCommit -= new HUDEventContextHandler(hudEvents_OnHUDEventCommit);
        }

        public void Evaluate(SketchInferenceSolverContext intent)
        {
            PlugIns.Settings.SketchSettings settings = Application.ApplicationInstance.Settings[PlugIns.Settings.SketchSettings.UniqueId] as PlugIns.Settings.SketchSettings;

            // Keeps the fields' visibility in step with the sketch setting for visible dimensions
            // on every evaluation.
            if (Display != settings.DimensionVisible)                
            {
                Display = settings.DimensionVisible;
            }

            double lengthX = 0;
            double lengthY = 0;

            // no values sit in buffer, skip checking
            bool bLengthXValue = false;
            bool bLengthYValue = false;

            // A field counts as typed only while it is being edited or is locked. Otherwise its
            // text is just the last inferred value written into it.
            if (mXEditField.Editing || mXEditField.Locked)
                bLengthXValue = Controller.GetLengthFromString(mXEditField.Value, out lengthX);

            if (mYEditField.Editing || mYEditField.Locked)
                bLengthYValue = Controller.GetLengthFromString(mYEditField.Value, out lengthY);

            if (bLengthXValue && bLengthYValue)
            {
                // The raw inferred position is kept as the display position before it is replaced
                // by the typed point on the sketch plane at z = 0.
                intent.DisplayPosition = intent.InferredPosition;
                intent.InferredPosition = new Point3d(lengthX, lengthY, 0.0 );
            }
            else
            {
                // With one typed value, the point is held on a line through the typed coordinate,
                // running parallel to the other axis. For example, X = 10 with an inferred (3, 7,
                // 0) gives a line through (10, 0, 0) along Y and a new position of (10, 7, 0).
                if (bLengthXValue || bLengthYValue)
                {
                    intent.DisplayPosition = intent.InferredPosition;
                    Point3d anchorPos = new Point3d(lengthX, lengthY, 0.0);
                    Vector3d toCursor = bLengthXValue ? Vector3d.kAxisY : Vector3d.kAxisX;
                    Line3d line = new Line3d(anchorPos, toCursor );
                    intent.InferredPosition = line.closestPointTo(intent.InferredPosition);
                }

                // An untyped field that is not being edited and has no error shows the current
                // inferred coordinate, so in the example above the Y field reads 7. When both
                // values are typed, no field is rewritten.
                if (!bLengthXValue && !mXEditField.Editing && !mXEditField.HasError)
                    mXEditField.Value = Controller.GetStringFromLength(intent.InferredPosition.x);

                if (!bLengthYValue && !mYEditField.Editing && !mYEditField.HasError)
                    mYEditField.Value = Controller.GetStringFromLength(intent.InferredPosition.y);
            }
               
            // Refreshed on every path, so the HUD fields follow the cursor even when nothing was
            // typed.
            Controller.UpdateCursorPositionedFields();
        }
        #endregion
    }
    #endregion
}
