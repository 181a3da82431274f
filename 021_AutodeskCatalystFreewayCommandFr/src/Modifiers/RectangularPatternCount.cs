using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
	/// <summary>
    /// Base class for Rectangular Pattern Modifiers.
    /// </summary>
    public abstract class RectangularPatternCountModifier : DistanceModifier,
                                                      IDisplaysTemporaryModifierGraphics
    {
        #region Members

        private RectangularPatternCountGrabHandle mCountGrabHandle;

        #endregion

        #region Constructors

        /// <summary>
        /// Create a new instance of the Rectangular Pattern Count Modifier
        /// </summary>
        /// <param name="document">Freeway document</param>
        /// <param name="data">Data for the pattern</param>
        public RectangularPatternCountModifier ( FreewayDocument document,
                                                RectangularPatternData data )
            : base( document )
        {
            // CreateGrabHandle is a virtual call made from the base constructor, so overrides run
            // before the derived constructor body and must not depend on derived fields.
            mCountGrabHandle = CreateGrabHandle( data );
            mCountGrabHandle.ToolTipIdentifier = data.mToolTipIdentifier;
            this.AddModifierComponent( mCountGrabHandle );
        }

        #endregion

        #region Properties

        internal RectangularPatternCountGrabHandle CountGrabHandle
        {
            get { return mCountGrabHandle; }
        }

	    public int InstanceCount
	    {
            get
            {
                return mCountGrabHandle.InstanceCount;
            }
	    }

        /// <summary>
        /// The instance count is exposed as a distance so generic distance editing can drive it.
        /// </summary>
        internal override double Distance
        {
            get { return InstanceCount; }
            set
            {
                // Rounds half up for positive values, e.g. 2.5 gives 3 and 2.4 gives 2; the cast
                // truncates toward zero, so negatives do not round this way.
                int count = (int) (value + 0.5);

                // Skipping an unchanged count avoids a redundant change event and redraw.
                if (count != InstanceCount)
                {
                    // The count is stored first because the field text and grab point are both
                    // derived from it.
                    mCountGrabHandle.UpdateInstanceCount(count);
                    mCountGrabHandle.UpdateCountFieldValue();
                    mCountGrabHandle.UpdateGrabPoint();
                    UpdateGraphics();
                }
            }
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Sets the modifier data
        /// </summary>
        /// <param name="dataForModifier">DataForModifier</param>
        internal override void SetModiferData(DataForModifier dataForModifier)
        {
            // Data of any other type is ignored without error.
            if (dataForModifier is RectangularPatternData)
            {
                RectangularPatternData patternData = dataForModifier as RectangularPatternData;

                mCountGrabHandle.SetPatternData(patternData);
                // The HUD prompt and menu are rebuilt because the pattern data they show has been
                // replaced.
                FreewayHUDModifier.AddHUDPromptAndMenu(this, dataForModifier);

                // Update all the graphics
                UpdateGraphics();

                // Let the world know about the change so that it can update (e.g. properties)
                FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd, null));
            }
        }

        #endregion

        #region IDisplaysTemporaryModifierGraphics Methods

        /// <summary>
        /// Adds the graphics for displaying the temporary modifier to the scene
        /// <param name="topNode">top node to add temporary geometry to</param>
        /// </summary>
        public void AddModifierTemporaryDisplay ( Group topNode )
        {
            // Add each grab handle modifier component
            mCountGrabHandle.UpdateDimension ( topNode );
        }

        #endregion

        #region Other Methods
        /// <summary>
        /// Fired even when nothing else changed, so listeners such as properties can reread the
        /// count.
        /// </summary>
        internal void              FireCountChangedEvent()
        {
            // Let the world know about the change so that it can update (e.g. properties)
            FireModifierEvent ( 
                                new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd,
                                null) );
        }
        #endregion

        #region Abstract Methods

        /// <summary>
        /// Each subclass supplies the handle for its own direction, U or V.
        /// </summary>
        internal abstract RectangularPatternCountGrabHandle CreateGrabHandle(RectangularPatternData data);

        #endregion
    }

    public class RectangularPatternCountUModifier : RectangularPatternCountModifier
    {
        #region Constructors

        public RectangularPatternCountUModifier(FreewayDocument document,
                                     RectangularPatternData data)
            : base(document, data)
        {
            UniqueIdentifier = ModifierIdentification.RectangularPatternCountUModifierId;
        }

        #endregion

        #region Base Class Overrides

        internal override RectangularPatternCountGrabHandle CreateGrabHandle(RectangularPatternData data)
        {
            return new RectangularPatternCountUGrabHandle(this, data);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Create the Distance modifier based on the data passed in
        /// </summary>
        /// <param name="document">Freeway document</param>
        /// <param name="dataForModifier">Data for the modifier</param>
        /// <returns>Newly created modifier</returns>
        public static RectangularPatternCountUModifier CreateModifier(FreewayDocument document,
                                                                  DataForModifier dataForModifier)
        {
            // Cast the data to specific kind for this modifier
            RectangularPatternData patternData = dataForModifier as RectangularPatternData;
            // Returns null instead of throwing when the data is not rectangular pattern data.
            if (patternData != null)
            {
                RectangularPatternCountUModifier modifier = new RectangularPatternCountUModifier(document, patternData);
                return modifier;
            }
            return null;
        }

        #endregion
    }

    public class RectangularPatternCountVModifier : RectangularPatternCountModifier
    {
        #region Constructors

        public RectangularPatternCountVModifier(FreewayDocument document,
                                     RectangularPatternData data)
            : base(document, data)
        {
            UniqueIdentifier = ModifierIdentification.RectangularPatternCountVModifierId;
        }

        #endregion

        #region Base Class Overrides

        internal override RectangularPatternCountGrabHandle CreateGrabHandle(RectangularPatternData data)
        {
            return new RectangularPatternCountVGrabHandle(this, data);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Create the Distance modifier based on the data passed in
        /// </summary>
        /// <param name="document">Freeway document</param>
        /// <param name="dataForModifier">Data for the modifier</param>
        /// <returns>Newly created modifier</returns>
        public static RectangularPatternCountVModifier CreateModifier(FreewayDocument document,
                                                                  DataForModifier dataForModifier)
        {
            // Cast the data to specific kind for this modifier
            RectangularPatternData patternData = dataForModifier as RectangularPatternData;
            if (patternData != null)
            {
                RectangularPatternCountVModifier modifier = new RectangularPatternCountVModifier(document, patternData);
                return modifier;
            }
            return null;
        }

        #endregion
    }
}
