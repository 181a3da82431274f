/*
 * Base class for listeners attached to a FreewaySketchInteractor, from which Application, Document
 * and FreewayDocument are read. Subclasses subscribe in OnAdvise and unsubscribe in OnUnadvise.
 * The mAdvised flag keeps either one from running twice in a row. Suspended switches between
 * unadvise plus OnSuspend and advise plus OnResume, and Terminate unadvises before OnTerminate.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using System;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework
{
    /// <summary>
    /// Base command listener
    /// </summary>
    /// All Command Listener should derive from this class
    public abstract class CommandListener
    {
        private bool mSuspended;
        private bool mAdvised;
        private FreewaySketchInteractor mInteractor;

        /// <summary>
        /// Constructor
        /// </summary>
        public CommandListener(FreewaySketchInteractor interactor)
        {
            // Only the constructor rejects null; the CommandInteractor setter stores any value.
            if (interactor == null)
            {
                throw new ArgumentException("Parameter interactor cannot be null");
            }
            mInteractor = interactor;
        }

        #region properties
        /// <summary>
        /// Gets the <seealso cref="Application"/> of this instance.
        /// </summary>
        public Application Application
        {
            get
            {
                return CommandInteractor.Application;
            }
        }

        /// <summary>
        /// Gets the <seealso cref="Document"/> of this instance.
        /// </summary>
        public Document Document
        {
            get
            {
                return CommandInteractor.Document;
            }
        }

        /// <summary>
        /// Gets the <seealso cref="FreewayDocument"/> of this instance.
        /// </summary>
        public FreewayDocument FreewayDocument
        {
            get
            {
                // Null when the interactor's document is not a FreewayDocument.
                return CommandInteractor.Document as FreewayDocument;
            }
        }

        /// <summary>
        /// Gets or sets the <seealso cref="CommandInteractor"/> of this instance.
        /// </summary>
        public FreewaySketchInteractor CommandInteractor
        {
            get
            {
                return mInteractor;
            }
            set
            {
                mInteractor = value;
            }
        }

        /// <summary>
        /// Gets or sets flag to indicate whether this instance is suspended.
        /// </summary>
        public bool Suspended
        {
            get
            {
                return mSuspended;
            }
            set
            {
                // Setting the current value again does nothing, so the hooks run only on a real
                // change.
                if (value != mSuspended)
                {
                    mSuspended = value;
                    if (mSuspended)
                    {
                        // Subscriptions are dropped before OnSuspend runs and restored before
                        // OnResume runs.
                        UnAdvise();
                        OnSuspend();
                    }
                    else
                    {
                        Advise();
                        OnResume();
                    }
                }
            }
        }
        #endregion

        #region custom events
        public void Advise()
        {
            if (!mAdvised)
            {
                OnAdvise();
                // The flag is set only after OnAdvise returns, so if OnAdvise throws the listener
                // stays unadvised.
                mAdvised = true;
            }
        }

        public void UnAdvise()
        {
            if (mAdvised)
            {
                OnUnadvise();
                mAdvised = false;
            }
        }

        protected abstract void OnAdvise();

        protected abstract void OnUnadvise();

        protected virtual void OnSuspend()
        {
        }

        protected virtual void OnResume()
        {
        }

        public virtual void Terminate()
        {
            // Subscriptions are removed before OnTerminate runs; the Suspended flag is not
            // changed.
            UnAdvise();
            OnTerminate();
        }

        protected virtual void OnTerminate()
        {
        }

        public virtual bool OnEscapePressed()
        {
            // The base listener returns false for Escape; derived listeners may override this.
            return false;
        }
        #endregion
    }
}
