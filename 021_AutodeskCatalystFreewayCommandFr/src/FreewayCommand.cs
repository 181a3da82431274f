using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.ContextMenu.Manager;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// The kind of a Freeway command, set by each command in SetCommandType.
    /// </summary>
    public enum CommandType
    {
        Undefined,
        eRevolve,
        IncludeInStudio,
        FormFeatureCommand,
        MaterialTab
    }

    /// <summary>
    /// Base of the Freeway commands. The host executes the command; the command creates its
    /// interactor for the active document and begins it.
    /// </summary>
    public abstract class FreewayCommand : Command
    {
        /// <summary>
        /// How a command was started: by the user, or by another command.
        /// </summary>
        public enum SpawnedStatus
        {
            NotSpawned,
            Nested,
            Separate
        }

        protected CommandType mCommandType = CommandType.Undefined;
        private bool mbSpawnsOtherCommands = false;
        private bool mbNeedsOKCancel = true;
        private SpawnedStatus mSpawnedStatus = SpawnedStatus.NotSpawned;
        private String mSpawningParentCommand = String.Empty;
        private FreewayCmdInteractor mInteractor;

        public FreewayCommand(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            SetCommandType();
            CtxMenuManager.OnCtxMenuCmdQuery += OnCtxMenuQuery;
        }

        /// <summary>
        /// Creates the interactor that runs this command.
        /// </summary>
        protected abstract FreewayCmdInteractor CreateCommandInteractor();

        /// <summary>
        /// Sets mCommandType.
        /// </summary>
        protected abstract void SetCommandType();

        /// <summary>
        /// The selections for which the context menu offers this command; null offers it for none.
        /// </summary>
        protected virtual List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            return null;
        }

        /// <summary>
        /// The interactor created by the last execution.
        /// </summary>
        public FreewayCmdInteractor Interactor
        {
            get { return mInteractor; }
        }

        public bool NeedsOKCancel
        {
            get { return mbNeedsOKCancel; }
            set { mbNeedsOKCancel = value; }
        }

        public bool SpawnsOtherCommands
        {
            get { return mbSpawnsOtherCommands; }
            set { mbSpawnsOtherCommands = value; }
        }

        public SpawnedStatus CommandSpawnedStatus
        {
            get { return mSpawnedStatus; }
            set { mSpawnedStatus = value; }
        }

        public String SpawingParentCommand
        {
            get { return mSpawningParentCommand; }
            set { mSpawningParentCommand = value; }
        }

        /// <summary>
        /// Creates the interactor and begins it. An end or spawn requested while the interactor
        /// begins has already been carried out when OnBegin throws it back.
        /// </summary>
        protected override void OnExecute(Document document)
        {
            mInteractor = CreateCommandInteractor();
            if (mInteractor == null)
                return;
            try
            {
                mInteractor.Begin();
            }
            catch (FreewayCmdInteractor.BenignCommandEndRequestException)
            {
            }
            catch (FreewayCmdInteractor.BenignSpawnCommandException)
            {
            }
        }

        /// <summary>
        /// Offers this command when every object the menu targets passes one of the selection
        /// criteria, a single-selection criterion holds one object only, and a single-part one
        /// objects of one part.
        /// </summary>
        protected virtual void OnCtxMenuQuery(CtxMenuCmdQuery queryCtx)
        {
            if (!Enabled)
                return;
            List<SelectionStateInfo> criteria = GetSelectionCriteriaForContextInvocation();
            if (criteria == null || queryCtx.TargetObjectsSet.Count == 0)
                return;
            foreach (SelectionStateInfo info in criteria)
            {
                if (!info.mAllowMultiSelection && queryCtx.TargetObjectsSet.Count > 1)
                    continue;
                if ((info.mFilter & SelectionCommandState.SelectionCmdStateFilter.OnSinglePart) != 0 &&
                    !SelectionCommandState.IsOnSinglePart(queryCtx.TargetObjectsSet))
                    continue;
                bool allValid = true;
                foreach (PathedObject po in queryCtx.TargetObjectsSet)
                {
                    if (!SelectionCommandState.IsValidObjectForSelection(info.mFilter, info.mBodyTypeFilter, po))
                    {
                        allValid = false;
                        break;
                    }
                }
                if (allValid)
                {
                    queryCtx.AddInterest(new CtxMenuCmdInfo(UniqueIdentifier));
                    return;
                }
            }
        }
    }
}
