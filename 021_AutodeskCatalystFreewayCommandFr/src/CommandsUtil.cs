using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Helpers of the commands: the cursor of a command, what counts as a point, and the default
    /// work plane the view looks at.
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

        /// <summary>
        /// The default work plane (of the root component's origin) that the view of the document
        /// looks at most squarely; the active document's when none is given. Null when there is
        /// none.
        /// </summary>
        public static PathedObject GetDominatePlane(ModelDocument document)
        {
            if (document == null)
                document = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ActiveDocument as ModelDocument;
            Vector3d viewDirection = document.ActiveModelSheet.Scene.View.Direction;
            WorkPlane dominatePlane = null;
            double largestCosine = -1.0;
            foreach (WorkPlane plane in GetDefaultWorkPlanes(document))
            {
                double cosine = System.Math.Abs(plane.Location.normal.dotProduct(viewDirection));
                if (cosine > largestCosine)
                {
                    largestCosine = cosine;
                    dominatePlane = plane;
                }
            }
            return dominatePlane != null ? new PathedObject(dominatePlane) : null;
        }

        /// <summary>
        /// The default work plane after the given one, the first after the last; the first when
        /// the given one is none of them.
        /// </summary>
        public static PathedObject GetNextDefaultDominatePlane(PathedObject currentPlane)
        {
            List<WorkPlane> planes = GetDefaultWorkPlanes(Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ActiveDocument as ModelDocument);
            if (planes.Count == 0)
                return null;
            int index = currentPlane != null ? planes.IndexOf(currentPlane.Object as WorkPlane) : -1;
            return new PathedObject(planes[(index + 1) % planes.Count]);
        }

        private static List<WorkPlane> GetDefaultWorkPlanes(ModelDocument document)
        {
            List<WorkPlane> planes = new List<WorkPlane>();
            FreewayDocument freewayDocument = document as FreewayDocument;
            if (freewayDocument == null || freewayDocument.RootComponent == null)
                return planes;
            foreach (object workGeometry in freewayDocument.RootComponent.Origin)
            {
                if (workGeometry is WorkPlane)
                    planes.Add(workGeometry as WorkPlane);
            }
            return planes;
        }
    }
}
