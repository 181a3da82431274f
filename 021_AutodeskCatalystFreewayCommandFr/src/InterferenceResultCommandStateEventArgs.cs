/*
 * Adds no data; its type alone marks the event fired when the interference results button is
 * clicked.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
   public class InterferenceResultCommandStateEventArgs:CommandStateEventArgs
   {
      public InterferenceResultCommandStateEventArgs()
      {
      }
   }
}
