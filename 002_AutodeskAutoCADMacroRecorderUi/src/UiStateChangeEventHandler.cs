/*
 * Defines the delegate signature for handlers that receive a sender and UiStateChangeEventArgs.
 */
namespace Autodesk.AutoCAD.MacroRecorderUi {

    public delegate void UiStateChangeEventHandler(
        object sender,
        UiStateChangeEventArgs ea);
}
