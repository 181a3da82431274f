/*
 * Event argument types passed between the inferencing evaluator and the code that handles entity
 * inferencing. Each type carries inputs set by its constructor and public result fields that
 * handlers fill in and the sender reads back afterwards, such as permission flags, operand lists,
 * invalid selections and snap sources.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Operands;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Scene;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Inferencing
{
    /// <summary>
    /// The protected constructor means only the subclasses below can be instantiated.
    /// </summary>
    public abstract class EntityInferencingEventArgs : EventArgs
    {
        protected EntityInferencingEventArgs()
        {
        }
    }

    public class EntityInferencingSelectionEventArgs : EntityInferencingEventArgs
    {
        /// <summary>
        /// Starts false, so a selection stays refused unless a handler sets this to true.
        /// </summary>
        public bool IsPermitted = false;
        public SnappedSelection mSelection = null;
        /// <summary>
        /// Keeps None only if the constructor is bypassed; the constructor always overwrites it
        /// with the caller's context.
        /// </summary>
        public InferencingSelectionContext mInferencingEventContext = InferencingSelectionContext.None;
        /// <summary>
        /// Starts empty; handlers may add scene nodes here to be shown as tooltips for the
        /// selection.
        /// </summary>
        public List<Node> mToolTipNodes = new List<Node>();
        public string mContextPromptText = null;

        public enum InferencingSelectionContext
        {
            SelectionPermittedQuery,    // Query from InferenceEvaluator to see if selection permitted
            PreSelected,                // Notification that EntityFilter has been pre-selected (mouse hovered on top of but not yet clicked on)
            Selected,                   // Notification that EntityFilter has been selected (mouse clicked on EntityFilter)
            None
        };

        public EntityInferencingSelectionEventArgs(SnappedSelection sel, InferencingSelectionContext inferEventContext)
        {
            mInferencingEventContext = inferEventContext;
            mSelection = sel;
        }
    }

    public class EntityInferencingContextOperandQueryEventArgs : EntityInferencingEventArgs
    {
        public SnappedSelection mPathedObject;
        /// <summary>
        /// Starts empty; handlers add the operands that apply to mPathedObject.
        /// </summary>
        public List<Operand> mOperands = new List<Operand>();

        public EntityInferencingContextOperandQueryEventArgs(SnappedSelection pathedObject)
        {
            mPathedObject = pathedObject;
        }
    }

    public class EntityInferencingValidateSelectionEventArgs : EntityInferencingEventArgs
    {
        public List<SnappedSelection> mSels;
        /// <summary>
        /// Readonly keeps the list reference fixed, so handlers add their rejected entries from
        /// mSels to this same list.
        /// </summary>
        public readonly List<SnappedSelection> mInvalidSelections = new List<SnappedSelection>();

        public EntityInferencingValidateSelectionEventArgs(List<SnappedSelection> curSels)
        {
            mSels = curSels;
        }
    }
    
    public class EntityInferencingFilterQueryArgs : EntityInferencingEventArgs
    {
        /// <summary>
        /// Zero means no entity type is set until a handler sets one.
        /// </summary>
        public SnappedSelection.eEntityType mSelTypes = 0;
        public Dictionary<object, SnappedSelection.eSnapReferenceType> sources =
            new Dictionary<object, SnappedSelection.eSnapReferenceType>();
    }

    public class EntityInferencingExternalEvaluatorQueryArgs : EntityInferencingEventArgs
    {
        /// <summary>
        /// Stays null unless a handler in the same assembly supplies an evaluator.
        /// </summary>
        internal FreewayModelInferenceEvaluator mEvaluator = null;
    }

    public class EntityInferencingDraggingSupportQueryArgs : EntityInferencingEventArgs
    {
        /// <summary>
        /// Dragging support is refused unless a handler sets this to true.
        /// </summary>
        public bool IsPermitted = false;
    }
}
