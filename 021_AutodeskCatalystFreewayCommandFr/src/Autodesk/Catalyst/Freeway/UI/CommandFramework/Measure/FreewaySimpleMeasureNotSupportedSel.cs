namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.Measure
{
    ///<summary>
    /// Represents a selection that is not supported
    ///</summary>
    public class FreewaySimpleMeasureNotSupportedSel : FreewaySimpleMeasureEntitySel
    {
        #region Constructor

        ///<summary>
        /// Constructor
        /// Constructs a measure entity
        ///</summary>
        public FreewaySimpleMeasureNotSupportedSel()
            : base(MeasureResources.UnSupportedError, null)
        {
        }

        #endregion

        #region ComputeEntityInformation
        ///<summary>
        /// Compute the entity Information
        ///</summary>
        protected override void ComputeEntityInformation()
        {
            // notify that this is not supported
            // set the parameter number value to 0.0
            EntityInformation info = new EntityInformation(MeasureResources.Selection, MeasureResources.Unsupported, 0.0, MeasureResources.SpacerString, false, false);
            // The entry carries 0.0 with both flags false and a spacer as its unit, so only the
            // unsupported message appears.
            this.mInfoList.Add(info);
        }
        #endregion
    }
}
