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
