/*
 * Keeps a model dimension and its HUD edit field in step both ways. Update rebuilds or moves the
 * drawn dimension from new data and writes its value to the field. The two HUD event handlers pick
 * out this field's events, read its number and pass it through OnEdit to the component. Without a
 * HUD controller the dimension is still built, but there are no fields, no events and no edits.
 * Remove detaches the handlers; until then the controller's events hold references to this object.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// A dimension of a HUD handle: it is drawn in the model from the handle's dimension data and
    /// shows its value in an edit field of the HUD. A value typed there goes to the handle's
    /// OnDimensionEdit, as changing while typed and as changed once committed. Angles are shown
    /// and typed in degrees and handed on in radians.
    /// </summary>
    public class FreewayHUDDimension
    {
        private FreewayHUDModifierComponent mComponent;
        private string mUniqueIdentifier;
        private DimensionData mDimData;
        private FreewayDisplayDimension mUnderlyingDimension;
        private HUDController mHUDController;
        private HUDFields mFields;
        private HUDEditField mEditField;
        private bool mHidden;
        private bool mIsReanchored;
        private Point3d mReanchoredPosition;

        public FreewayHUDDimension(FreewayHUDModifierComponent component, string name, DimensionData data)
        {
            mComponent = component;
            mUniqueIdentifier = name;
            // May be null. The field members then stay null, and the members that use them check
            // for this.
            mHUDController = component.HUDController;
            if (mHUDController != null)
            {
                mFields = mHUDController.CreateFields();
                // The unit follows the data type: angular data gets an angle field, and all other
                // data gets a length field.
                mEditField = mFields.CreateEditField(data is AngularDimensionData ? UnitType.kAngle : UnitType.AUT_LENGTH);
                mHUDController.HUDEvents.OnHUDEventEditValueChanged += new HUDEditEventContextHandler(HUDEvents_OnHUDEventEditValueChanged);
                mHUDController.HUDEvents.OnHUDEventCommit += new HUDEventContextHandler(HUDEvents_OnHUDEventCommit);
            }
            // Runs after the field exists, so the first value reaches it.
            Update(data);
        }

        public string UniqueIdentifier
        {
            get { return mUniqueIdentifier; }
        }

        public DimensionData DimData
        {
            get { return mDimData; }
        }

        public FreewayDisplayDimension UnderlyingDimension
        {
            get { return mUnderlyingDimension; }
        }

        public HUDEditField EditField
        {
            get { return mEditField; }
        }

        public bool Hidden
        {
            get { return mHidden; }
        }

        public bool IsLocked
        {
            get { return mEditField != null && mEditField.Locked; }
        }

        public bool IsReanchored
        {
            get { return mIsReanchored; }
        }

        public Point3d ReanchoredPosition
        {
            get { return mReanchoredPosition; }
        }

        /// <summary>
        /// How far the anchor was moved along the direction of increment of the dimension.
        /// </summary>
        public double ReanchorOffset
        {
            get
            {
                LinearDimensionData linearData = mDimData as LinearDimensionData;
                if (!mIsReanchored || linearData == null)
                    return 0.0;
                // The moved anchor's displacement projected on the direction of increment. From
                // initial (0,0,0) to (3,4,0), with direction (1,0,0), the offset is 3. It is zero
                // unless the dimension is reanchored and has linear data.
                return (mReanchoredPosition - linearData.mInitialPos).dotProduct(linearData.mDirectionOfIncrement);
            }
        }

        /// <summary>
        /// Takes new data: the drawn dimension follows it, and the field shows its value unless
        /// the user is typing in it.
        /// </summary>
        public void Update(DimensionData data)
        {
            mDimData = data;
            mUnderlyingDimension = CreateUnderlyingDimension(data, mUnderlyingDimension);
            if (mEditField != null)
            {
                mEditField.PreText = data.mPrefixText;
                // While the user types, the field keeps the typed text, so an update does not
                // overwrite it; the drawn dimension still follows the data.
                if (!mEditField.Editing)
                {
                    double value = mUnderlyingDimension.Value;
                    // Measured angles are in radians and shown in degrees: π/2 shows as 90.
                    if (data is AngularDimensionData)
                        value = DimensionData.RadiansToDegrees(value);
                    // A non-empty freeze string keeps the measured value out of the field, which
                    // is initialized instead.
                    if (data.mFreezeHUDValueString.Length > 0)
                        mEditField.Initialize(false);
                    else
                        mEditField.SetValue(value);
                }
                // The field is moved to the dimension's value point on every update, whether or
                // not the user is typing.
                mFields.WorldPoint = mUnderlyingDimension.PointOnDimension;
            }
        }

        public void Hide(bool hide)
        {
            // Recorded even when there are no fields, so Hidden reflects the request.
            mHidden = hide;
            if (mFields != null)
                mFields.Display = !hide;
        }

        /// <summary>
        /// Takes the field off the HUD and stops listening to it.
        /// </summary>
        public void Remove()
        {
            if (mHUDController == null)
                return;
            // Removing with a new delegate works because delegates of the same method and target
            // compare equal.
            mHUDController.HUDEvents.OnHUDEventEditValueChanged -= new HUDEditEventContextHandler(HUDEvents_OnHUDEventEditValueChanged);
            mHUDController.HUDEvents.OnHUDEventCommit -= new HUDEventContextHandler(HUDEvents_OnHUDEventCommit);
            mHUDController.RemoveFields(mFields);
            // Cleared so that a second Remove returns at once.
            mHUDController = null;
        }

        private static FreewayDisplayDimension CreateUnderlyingDimension(DimensionData data, FreewayDisplayDimension current)
        {
            LinearDimensionData linearData = data as LinearDimensionData;
            if (linearData != null)
            {
                // Linear data reuses an existing linear dimension and only moves its ends, so its
                // extension settings, color and weight last across updates. Every other kind is
                // built anew on each update.
                FreewayDisplayDimensionLinearPoints linear = current as FreewayDisplayDimensionLinearPoints;
                if (linear == null)
                    linear = new FreewayDisplayDimensionLinearPoints(linearData.mInitialPos, linearData.mCurrentPos);
                linear.SetPoints(linearData.mInitialPos, linearData.mCurrentPos);
                return linear;
            }
            AngularDimensionData angularData = data as AngularDimensionData;
            if (angularData != null)
            {
                return new FreewayDisplayDimensionAngular(angularData.mOrigin, angularData.mRefStartPos, angularData.mCurrentPos,
                    angularData.mOrientation, angularData.mPositiveValuesOnly, angularData.mLowerLimit, angularData.mUpperLimit,
                    angularData.mDisplayCircleAtHalfRadius, angularData.mArcLength, angularData.mUsingPositiveValue);
            }
            RadialDimensionData radialData = data as RadialDimensionData;
            if (radialData != null)
                return new FreewayDisplayDimensionLinearPoints(radialData.mCircle.center, radialData.mSegPt);
            // Data of none of the four handled kinds makes this cast throw.
            DiameterDimensionData diameterData = (DiameterDimensionData)data;
            Point3d center = diameterData.mCircle.center;
            // The segment point mirrored through the center gives the far end: center (0,0,0) and
            // segment point (2,0,0) give a line from (-2,0,0) to (2,0,0), with a value of 4.
            return new FreewayDisplayDimensionLinearPoints(center + (center - diameterData.mSegPt), diameterData.mSegPt);
        }

        private void HUDEvents_OnHUDEventEditValueChanged(HUDEditEventContext context)
        {
            // The event comes from the controller shared by its fields, so only edits to this
            // dimension's field are taken.
            if (context.EditField != mEditField)
                return;
            double value;
            // A value the field cannot read is ignored.
            if (!mEditField.GetValue(out value))
                return;
            OnEdit(value, FreewayHUDDimEditContext.EditContext.ValueChanging);
        }

        private void HUDEvents_OnHUDEventCommit(HUDEventContext context)
        {
            // A commit is taken only when this field is the active one and is being edited.
            if (mHUDController.ActiveEditField != mEditField || !mEditField.Editing)
                return;
            double value;
            if (!mEditField.GetValue(out value))
                return;
            OnEdit(value, FreewayHUDDimEditContext.EditContext.ValueChanged);
            // Marked handled only after this dimension has passed the value on.
            context.Handled = true;
        }

        private void OnEdit(double value, FreewayHUDDimEditContext.EditContext editContext)
        {
            // Negative values are dropped for positive-only dimensions. The check comes before the
            // conversion, which does not change the sign.
            if (mDimData.mPositiveValuesOnly && value < 0.0)
                return;
            // Typed degrees go on as radians: 90 becomes about 1.5708.
            if (mDimData is AngularDimensionData)
                value = DimensionData.DegreesToRadians(value);
            // Only a component that implements the edit handler interface receives edits;
            // otherwise the value is dropped.
            IDimensionEditEventHandler handler = mComponent as IDimensionEditEventHandler;
            if (handler != null)
                handler.OnDimensionEdit(this, new FreewayHUDDimEditContext(value, editContext));
        }
    }
}
