/*
 * Event arguments for a transformation command: they carry the stage of the transformation, from
 * idle through completion and modifier reorientation, and a matrix that defaults to identity.
 * Constructing them for ActiveModifierComponentChanged clears the inherited eventTriggersPreview
 * flag; every other state leaves it as the base class sets it.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
   public class TransformationCommandStateEventArgs : CommandStateEventArgs
   {
      public enum TransformationState
      {
         Idle,
         Begun,
         Modifiying,
         Completed,
         ModifierReOrientationStarted,
         ModifierReOriented,
         ActiveModifierComponentChanged,
         ModifierCSAligned
      }

      public TransformationState mModificationState;
      public Matrix3d mReorientedToTransform=Matrix3d.Identity;

      public TransformationCommandStateEventArgs(TransformationState state)
      {
         mModificationState = state;
         if (state == TransformationState.ActiveModifierComponentChanged)
         {
            eventTriggersPreview = false;
         }
      }
   }
}
