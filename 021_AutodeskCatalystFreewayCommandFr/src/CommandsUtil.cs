using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Helpers of the commands: the cursor of a command, and what counts as a point.
    /// </summary>
    public static class CommandsUtil
    {
        /// <summary>
        /// The cursor of a command, drawn from the icon of its ribbon button.
        /// </summary>
        public static Cursor CreateCmdCursor(string commandId, Icon icon)
        {
            if (icon == null)
                return null;
            return new Cursor(icon.Handle);
        }

        /// <summary>
        /// The command's cursor is shown over the window of its document.
        /// </summary>
        public static void SetCommandCursor(FreewayCmdInteractor interactor, Cursor cursor)
        {
            ModelDocument document = interactor.Document as ModelDocument;
            if (document != null && document.DefaultModelWindow != null && document.DefaultModelWindow.MDIChild != null)
                document.DefaultModelWindow.MDIChild.Cursor = cursor;
        }

        /// <summary>
        /// A vertex, a work point or a sketch point.
        /// </summary>
        public static bool IsPointObject(PathedObject pathedObject)
        {
            object obj = pathedObject != null ? pathedObject.Object : null;
            return obj is Vertex || obj is WorkPoint || obj is SketchPoint;
        }
    }
}
