using System;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
using System.Windows.Forms;


namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Modifiers
{
    /// <summary>
    /// This class provides the basic support for all Sketch based Modifiers. These modifiers will need to derive from
    /// this class.
    /// </summary>
    public abstract class FreewaySketchModifier : FreewayInferenceModifier
    {
        #region Logical Members
        /// <summary>
        /// Shared by all sketch modifiers; it is created once and pointed at whichever modifier
        /// requests it.
        /// </summary>
        private static IFreewayInferenceEvaluator mSketchInferenceEvaluator = null;
        #endregion

        #region Constructor
        public FreewaySketchModifier(FreewayDocument doc)
            : base(doc)
        {

        }

        #endregion

        #region Properties
        /// <summary>
        /// Null when the active interactor is not a sketch interactor; the properties below then
        /// throw.
        /// </summary>
        private FreewaySketchInteractor SketchInteractor
        {
            get
            {
                FreewaySketchInteractor si = ActiveInteractor as FreewaySketchInteractor;
                return si;
            }
        }

        internal SketchInferenceData InferenceData
        {
            get
            {
                return SketchInteractor.InferenceData;
            }
        }

        /// <summary>
        /// Gets the Inferencer Events that have been fired for this particular instance of the 
        /// modifier.
        /// </summary>
        internal SkInferencerEvents SketchInferencerEvents
        {
            get
            {
                return SketchInteractor.InferencerEvents;
            }
        }

        /// <summary>
        /// Gets the active sketch this modifier is operating on. Note that the modifier will allow
        /// the user to alter the position, etc. but the target remains the Sketch. The change is
        /// committed to the Sketch when the user finishes the modifier. Should the user cancel the 
        /// modifier, the Sketch is returned to the original location.
        /// </summary>
        internal Sketch Sketch
        {
            get
            {
                return InferenceData.Sketch;
            }
        }

        /// <summary>
        /// The constrained plane which will only allow planar movements to be triggered by the Sketch
        /// Inferences.
        /// </summary>
        internal Catalyst.Components.Core.Math.Plane ConstrainedPlane
        {
            get
            {
                return InferenceData.ConstrainedPlane;
            }
        }

        /// <summary>
        /// Gets the Intents that are applicable for the current Modifier. By setting these intents,
        /// the user can control which Intent gets operated by the modifier in the current Modifier
        /// state.
        /// </summary>
        public SketchIntents Intents
        {
            get
            {
                return InferenceData.Intents;
            }
        }

        /// <summary>
        /// The currently active Inference Intent.
        /// </summary>
        public SketchInferenceSolverContext ActiveIntent
        {
            get
            {
                return InferenceData.ActiveIntent;
            }
        }

        /// <summary>
        /// Gets the Evaluator Context which reflects the state of the Sketch at the current point in time. This is different
        /// from the IntentContext as it provides more state including the inference snaps within range, the active snaps locked,
        /// the original input/constrained input. Anything and everything related to the evaluation of the current modifier state
        /// is captured here.
        /// </summary>
        public SketchInferenceEvaluatorContext EvaluatorContext
        {
            get
            {
                return InferenceData.EvaluatorContext;
            }
        }
        #endregion

        /// <summary>
        /// Lazily creates the shared evaluator, then rebinds its context to this modifier on every
        /// call, so the last caller owns it.
        /// </summary>
        internal override IFreewayInferenceEvaluator GetFreewayInferenceEvaluator()
        {
            if(mSketchInferenceEvaluator == null)
            {
                mSketchInferenceEvaluator = new FreewaySketchInferenceEvaluator(this);
            }

            mSketchInferenceEvaluator.ContextInferenceModifier = this;
            return mSketchInferenceEvaluator;
        }

        public override void UpdateHUDControl(FreewayHUDModifierComponent component)
        {
            base.UpdateHUDControl(component);
        }
    }
}
