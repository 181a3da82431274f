using System;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using cmp = Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.PlugIns;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Components.Adorners;
using cmpdsp = Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Core;
using cmpcore = Autodesk.Catalyst.Components.Core;
using cmpobj = Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// This command state is used for cases where we need to accept distances from the
    /// user in INCH format only, to create parametric rectangular pattern.
    /// </summary>
    /// <remarks>
    /// This class have nothing much but 'SetInitialValue(double)'s yet, as it inherits
    /// all required functions from 'LinearDistanceValueState' class.
    /// </remarks>
    public class RectangularPatternDistanceCommandState : LinearDistanceValueState
    {   
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="application"></param>
        /// <param name="interactor"></param>
        public RectangularPatternDistanceCommandState(Application application, FreewayCmdInteractor interactor)
            : base(application, interactor)
        {

        }
        /// <summary>
        /// Sets the initial value of the Ribbon-spinner control 
        /// </summary>
        /// <param name="val"></param>
        public void SetInitialValue(double val)
        {
            // Stored even before the spinner exists, so the value is still available when the
            // spinner is created later.
            mDistValue = val;
            // The spinner may not exist yet when this is called, so the control is updated only
            // when present.
            if(null != mRibbonSpinner)
            {
                mRibbonSpinner.Value = mDistValue;
            }
        }
    }
}
