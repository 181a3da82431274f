/*
 * Declares the slot kinds of the selection pill, the members every slot state provides, and static
 * accessors for the slot images. The enum's declaration order gives its values 0, 1 and 2, so each
 * kind compares higher than every kind declared before it. CmdUiUtils passes each image straight
 * through from the command framework's resources. It offers component and termination images, each
 * in selected, unselected and disabled forms.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;

namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI
{
    /// <summary>
    /// The kind of a slot, in rising priority: a slot may take focus from one of a lower kind.
    /// </summary>
    public enum PillSlotType
    {
        /// <summary>
        /// Lowest kind, with value 0; every other kind outranks it.
        /// </summary>
        SelectionState,
        OverlayState,
        UnionTargetState
    }

    /// <summary>
    /// A state shown as a slot of the selection pill.
    /// </summary>
    public interface IPillSlot
    {
        string UniqueIdentifier { get; }
        bool Active { get; }
        bool ValidForSelectionPill { get; }
        Bitmap IconSatisfied { get; }
        Bitmap IconUnSatisfied { get; }
        Bitmap IconDisabled { get; }
        bool Satisfied { get; }
        bool MultiSelection { get; }
        bool PerformingSelection { get; }
        bool IsSlotActive { get; }
        /// <summary>
        /// Compared with another slot's kind to decide whether this slot may take the focus from
        /// it.
        /// </summary>
        PillSlotType SlotPriority { get; }
        bool PermitPillHide { get; }
        void ActivateSlot();
        void DeactivateSlot();
        void ActivatePrompt();
        void DeactivatePrompt();
        void Highlight();
        void UnHighlight();
        bool Contains(PathedObject po);
    }

    /// <summary>
    /// The images of the pill's slots.
    /// </summary>
    public static class CmdUiUtils
    {
        public static Bitmap Select_Component_Selected
        {
            get { return CommandFrameworkRes.Select_Component_Selected; }
        }

        public static Bitmap Select_Component_Unselected
        {
            get { return CommandFrameworkRes.Select_Component_Unselected; }
        }

        public static Bitmap Select_Component_Disabled
        {
            get { return CommandFrameworkRes.Select_Component_Disabled; }
        }

        /// <summary>
        /// The termination images follow the same selected, unselected and disabled pattern as the
        /// component images above.
        /// </summary>
        public static Bitmap Select_Termination_Selected
        {
            get { return CommandFrameworkRes.Select_Termination_Selected; }
        }

        public static Bitmap Select_Termination_Unselected
        {
            get { return CommandFrameworkRes.Select_Termination_Unselected; }
        }

        public static Bitmap Select_Termination_Disabled
        {
            get { return CommandFrameworkRes.Select_Termination_Disabled; }
        }
    }
}
