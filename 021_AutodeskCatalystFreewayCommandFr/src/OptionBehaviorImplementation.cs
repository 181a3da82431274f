using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;


namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// 
    /// <summary>
    /// Delegate used for communicating that an option has changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="optionIdentifier">The option identifier.</param>
    /// 
    public delegate void OptionChangedHandler(object sender, string optionIdentifier);

    /// 
    /// <summary>
    /// Base class for all option behaviors, such as ribbon buttons, glyph commands and option modifiers.
    /// "Options" is simply a term for a command's different alternatives e.g. line and polyline for the Draw command.
    /// Be sure to fully read the notes and to study the OptionBehavior implementation in Examples.  The implementation for
    /// all of these is similar.
    /// 
    /// Notes:
    /// - Make sure that an override only calls the base class methods that it also needs to do base class work.
    /// - Carefully distinquish methods that change the state of the 'Command' (in the Command Pattern sense) and
    ///     those that only change the UI. Mostly those method that change state return void, while ones that return bool
    ///     are asking for permission to allow the state change. The distinction between "a method is
    ///     telling me something happened" and "a method is asking me whether it should proceed".
    /// - Each option behavior is responsible for keeping track of the Node that it is working. For instance, be careful
    ///     about whether a leaf node or intermediate node is needed. In the case of modifiers, they are usually male
    ///     and female, where, if one is allowed, the other should be also allowed. Whether you use both or just one will depend
    ///     on the circumstances. In the case of ribbon buttons, all you need to know is the desired root of the ribbon
    ///     to control, so LinkedListNode<T> is the appropriate node type.
    /// </summary>
    /// 
    public abstract class OptionBehaviorImplementation
    {
        protected Application mApplication;
        protected FreewayCmdInteractor mFwInteractor;
        /// <summary>
        /// Options are kept in the order they are added, and that order decides cycling in derived
        /// classes.
        /// </summary>
        protected LinkedList<string> mOptions = new LinkedList<string>();
        protected LinkedListNode<string> mActiveOption = null;

        public event OptionChangedHandler OnOptionChanged;

        #region Public Property Access

        public FreewayCmdInteractor Interactor
        {
            set
            {
                mFwInteractor = value;
            }
        }


        /// <summary>
        /// An explicitly set application wins. Otherwise the interactor's application is used, and
        /// null comes back when neither is set.
        /// </summary>
        public Application Application
        {
            get
            {
                if (mApplication != null)
                {
                    return mApplication;
                }
                else if (mFwInteractor != null)
                {
                    return mFwInteractor.Application;
                }

                return null;
            }
            set
            {
                mApplication = value;
            }
        }

        #endregion

        #region Public Methods


        public virtual void UpdateForOptionChange(string newOptionString)
        {
        }


        /// <summary>
        /// This reads mActiveOption.Value, so at least one option must have been added before it is
        /// called.
        /// </summary>
        protected void FireOptionChangeEvent()
        {
            if (OnOptionChanged != null)
            {
                OnOptionChanged(this, mActiveOption.Value);
            }
        }


        /// <summary>
        /// The first option added becomes the active one, and later additions leave the active
        /// option unchanged. Adding the same identifier twice gives two list nodes.
        /// </summary>
        protected void AddOption(string optionIdentifier)
        {
            LinkedListNode<string> node = mOptions.AddLast(optionIdentifier);

            if (mActiveOption == null)
            {
                mActiveOption = node;
            }
        }
        #endregion
    }
}
