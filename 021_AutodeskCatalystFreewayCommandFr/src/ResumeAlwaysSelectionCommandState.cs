/*
 * Selection state whose completion is decided by a flag set from outside rather than by the picked
 * items. On activation it checks whether a selection mode for its name already exists. If none
 * does, it fires a Resumed event for the mode present after base activation, so a first activation
 * is also announced as a resume. Changes to the flag notify the selection pill.
 */
using System.Linq;

using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Freeway.UI.CommandFramework.Selectionmodes;

using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class ResumeAlwaysSelectionCommandState : GlyphableSelectionCommandStateRbC
    {
        #region Constructor and Destructor

        public ResumeAlwaysSelectionCommandState(Autodesk.Catalyst.Components.Framework.Objects.Application app,
                                                FreewayCmdInteractor interactor,
                                                string name, bool useSelectionFromDefaultSet)
            : base(app, interactor, name, useSelectionFromDefaultSet)
        {}
        #endregion

        #region public properties

        /// <summary>
        /// Setting the current value does nothing; a change notifies the selection pill when both
        /// the interactor and the pill exist.
        /// </summary>
        public bool SelectionSatisfied
        {
            get
            {
                return mSelectionSatisfied;
            }
            set
            {
                if (mSelectionSatisfied != value)
                {
                    mSelectionSatisfied = value;
                    if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
                    {
                        CmdInteractor.SelectionPill.SelectionChanged(this);
                    }
                }
            }
        }

        #endregion
        #region private data

        private bool mSelectionSatisfied;
        #endregion

        #region CustomSelectionState virtual implementation

        /// <summary>
        /// Evaluate if it will deem to be acceptable to complete or progress from the current selection state.
        /// </summary>
        /// <returns>True if it is complete or to progress from the current selection state, False if it is not.</returns>
        protected override bool IsSelectionSatisfied()
        {
            return SelectionSatisfied;
        }

        /// <summary>
        /// Ignored when already active. The Resumed event fires only when the mode was absent
        /// before base.Activate. The second lookup is used without a null check, so the base must
        /// have registered the mode by then.
        /// </summary>
        internal override void Activate(bool resuming)
        {
            if (Active) return;

            bool defAdded = false;
            CommandStateSelectionMode selMode = mFwInteractor.CommandSelectionMode.GetCommandStateSelectionMode(mSelStateName);
            if (selMode == null)
                defAdded = true;

            base.Activate(resuming);

            if (defAdded)
            {
                selMode = mFwInteractor.CommandSelectionMode.GetCommandStateSelectionMode(mSelStateName);
                selMode.CommandSelectionMode.FireSelModeEvent(selMode,
                                                              CommandSelectionMode.SelModeEvent.Resumed);
            }
        }
        #endregion
    }
}
