using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// What the sequence manager knows of one state: whether leaving it deactivates it for good
    /// (the default) or only temporarily, so that it can be resumed.
    /// </summary>
    public class SequentialCommandStateData
    {
        private FreewayCommandState mCommandState;
        public bool mbDeactivatePermanently = true;

        public SequentialCommandStateData(FreewayCommandState commandState)
        {
            mCommandState = commandState;
        }

        public FreewayCommandState CommandState
        {
            get { return mCommandState; }
        }
    }

    /// <summary>
    /// Raised before the manager makes a state current. The interactor may name another state, or
    /// mark the state as taking no part in the sequence, in which case the manager moves on.
    /// </summary>
    public class CmdStateSequenceManagerEventArgs : EventArgs
    {
        private FreewayCommandState mCurrentCommandState;
        private FreewayCommandState mNextCommandState;
        private bool mbSuspendedFromSequencing;

        public CmdStateSequenceManagerEventArgs(FreewayCommandState currentCommandState)
        {
            mCurrentCommandState = currentCommandState;
        }

        /// <summary>
        /// The state the manager is about to make current.
        /// </summary>
        public FreewayCommandState CurrentCommandState
        {
            get { return mCurrentCommandState; }
        }

        /// <summary>
        /// The state made current instead, or null.
        /// </summary>
        public FreewayCommandState NextCommandState
        {
            get { return mNextCommandState; }
        }

        public bool SuspendedFromSequencing
        {
            get { return mbSuspendedFromSequencing; }
            set { mbSuspendedFromSequencing = value; }
        }

        public void OverrideNextSeqCmdState(FreewayCommandState state)
        {
            mNextCommandState = state;
        }
    }

    internal delegate void CmdStateSequenceManagerEventHandler(CmdStateSequenceManagerEventArgs args);
    internal delegate void QuerySeqStateDataEventHandler(SequentialCommandStateData data);

    /// <summary>
    /// Runs the states of a sequential command one at a time: a state that reports Completed is
    /// left and the next one in order is activated, after the last the sequence starts again with
    /// the first. The interactor hears of each step through OnCmdStateSeqMgrEvent.
    /// </summary>
    internal class CommandStateSequenceManager
    {
        private List<FreewayCommandState> mCommandStates = new List<FreewayCommandState>();
        private Dictionary<FreewayCommandState, SequentialCommandStateData> mStateData = new Dictionary<FreewayCommandState, SequentialCommandStateData>();
        private FreewayCommandState mCurrentState;
        private FreewayCommandState mSuspendedState;
        private bool mbSequencing;

        internal event CmdStateSequenceManagerEventHandler OnCmdStateSeqMgrEvent;
        internal event QuerySeqStateDataEventHandler OnQuerySeqStateDataEvent;

        internal FreewayCommandState CurrentCommandState
        {
            get { return mCurrentState; }
        }

        internal void Add(FreewayCommandState state)
        {
            if (!mCommandStates.Contains(state))
                mCommandStates.Add(state);
        }

        internal void AddEnventHandler(QuerySeqStateDataEventHandler handler)
        {
            OnQuerySeqStateDataEvent += handler;
        }

        internal void BeginSequencing()
        {
            mbSequencing = true;
            mStateData.Clear();
            foreach (FreewayCommandState state in mCommandStates)
            {
                SequentialCommandStateData data = new SequentialCommandStateData(state);
                if (OnQuerySeqStateDataEvent != null)
                    OnQuerySeqStateDataEvent(data);
                mStateData[state] = data;
            }
            StartState(0);
        }

        /// <summary>
        /// Deactivates the states and forgets them.
        /// </summary>
        internal void EndSequencing(bool deactivate)
        {
            if (deactivate && mCurrentState != null && mCurrentState.Active)
                mCurrentState.Deactivate(false);
            mCurrentState = null;
            mSuspendedState = null;
            mbSequencing = false;
            mCommandStates.Clear();
            mStateData.Clear();
        }

        internal void SuspendCurrentStates()
        {
            if (mCurrentState != null && mCurrentState.Active)
            {
                mSuspendedState = mCurrentState;
                mCurrentState.Deactivate(true);
            }
        }

        internal void ResumeSuspendedStates()
        {
            if (mSuspendedState != null)
            {
                mSuspendedState.Activate(true);
                mSuspendedState = null;
            }
        }

        /// <summary>
        /// Leaves the current state and starts the next; false when nothing is being sequenced, or
        /// when the interactor started the state that was left again, so that there was no step to
        /// cancel (Esc then cancels the command).
        /// </summary>
        internal bool CancelCurrentSeqStateAndStartNext()
        {
            if (!mbSequencing || mCurrentState == null)
                return false;
            FreewayCommandState cancelled = mCurrentState;
            MoveToNext();
            return mCurrentState != cancelled;
        }

        /// <summary>
        /// Sequential events of the states: the sender's interactor handles the event, and a
        /// Completed from the current state moves the sequence on.
        /// </summary>
        internal void OnCommandStateSequencerEvent(object sender, CommandStateEventArgs eventArgs)
        {
            FreewayCommandState state = sender as FreewayCommandState;
            if (state != null && state.CmdInteractor != null)
                state.CmdInteractor.DivertCmdStateEventToInteractorSink(sender, eventArgs);
            SequentialCommandStateEventArgs seqArgs = eventArgs as SequentialCommandStateEventArgs;
            if (mbSequencing && seqArgs != null && seqArgs.mEventContext == SequentialCommandStateEventArgs.EventContext.Completed
                && state == mCurrentState)
            {
                MoveToNext();
            }
        }

        private void MoveToNext()
        {
            FreewayCommandState leaving = mCurrentState;
            int index = mCommandStates.IndexOf(leaving);
            if (leaving != null && leaving.Active)
            {
                SequentialCommandStateData data;
                bool permanently = !mStateData.TryGetValue(leaving, out data) || data.mbDeactivatePermanently;
                leaving.Deactivate(!permanently);
            }
            StartState(index + 1);
        }

        /// <summary>
        /// Makes the state at index current, wrapping to the first state after the initializer.
        /// </summary>
        private void StartState(int index)
        {
            if (mCommandStates.Count == 0)
                return;
            // Guards against every state being suspended from sequencing.
            for (int tries = 0; tries < mCommandStates.Count; tries++)
            {
                if (index >= mCommandStates.Count)
                {
                    index = 0;
                    if (mCommandStates.Count > 1 && mCommandStates[0] is FreewayInteractorInitializerCommandState)
                        index = 1;
                }
                CmdStateSequenceManagerEventArgs args = new CmdStateSequenceManagerEventArgs(mCommandStates[index]);
                if (OnCmdStateSeqMgrEvent != null)
                    OnCmdStateSeqMgrEvent(args);
                FreewayCommandState next = args.NextCommandState ?? args.CurrentCommandState;
                mCurrentState = next;
                next.Activate(false);
                if (!args.SuspendedFromSequencing)
                    return;
                next.Deactivate(false);
                index = mCommandStates.IndexOf(next) + 1;
            }
        }
    }
}
