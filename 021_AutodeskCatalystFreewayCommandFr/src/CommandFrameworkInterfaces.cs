using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// An interactor that shows a contextual ribbon page with its states and OK/Cancel.
    /// </summary>
    public interface IContextPageDisplayer
    {
        /// <summary>
        /// The name of the contextual page, also the ribbon group of the OK/Cancel state.
        /// </summary>
        string ContextPageName { get; }

        /// <summary>
        /// The identifier of the control context of the plug-in that owns the command.
        /// </summary>
        string PluginName { get; }
    }

    /// <summary>
    /// An interactor that draws temporary graphics as a display node of the active sheet while it
    /// previews.
    /// </summary>
    public interface IDisplaysTemporaryGraphics
    {
        /// <summary>
        /// Adds the graphics under the node; a failure is reported in the status.
        /// </summary>
        void CreateGraphicalRepresentation(Group topNode, ref FreewayStatus status);
    }

    /// <summary>
    /// A command state that drives a modifier.
    /// </summary>
    public interface IInvokesModifier
    {
        /// <summary>
        /// Whether the selection stays once a drag of the modifier ends.
        /// </summary>
        bool RetainSelectionOnModifierDragEnd { get; set; }

        void ActivateModifierComponent(string modCompId);
    }

    /// <summary>
    /// A component that solves an inference of its own during the inference evaluation.
    /// </summary>
    public interface IImplementsInferenceUserDefinedSolver
    {
        Inference OnEvaluateInferenceContext(InferenceSolver solver, InferenceSolverContext context);
    }

    /// <summary>
    /// An interactor whose states are activated one after another by the sequence manager.
    /// </summary>
    public interface ISequentialCommandInteractor
    {
        /// <summary>
        /// Called before the manager makes a state current; the interactor may choose another.
        /// </summary>
        void OnCmdStateSequenceManagerEvent(CmdStateSequenceManagerEventArgs context);
    }

    /// <summary>
    /// An interactor that places glyphs of its states.
    /// </summary>
    public interface IGlyphHost
    {
    }

    /// <summary>
    /// How an option state shows its options.
    /// </summary>
    public enum UIRepEnum
    {
        RIBBONBUTTONS,
        RIBBONCOMBOBOX
    }
}
