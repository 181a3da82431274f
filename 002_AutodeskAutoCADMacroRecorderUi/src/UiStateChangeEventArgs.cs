using System;

namespace Autodesk.AutoCAD.MacroRecorderUi {

    /// <summary>
    /// Carries a UI state change to the UiStateChangeEventHandler listeners.
    /// </summary>
    public class UiStateChangeEventArgs : EventArgs {
    }
}
