/*
 * Argument object for navigation-change notifications: an immutable pair of a
 * NavigationChangedState and an integer, both fixed by the constructor and read only through
 * getters.
 */
namespace Autodesk.Catalyst.Components.Annotations.Events
{
    using System;
    
    public enum NavigationChangedState
    {
        OnStrageChanged,
        OnAnnotationChanged
    }

    public class NavigationChangedEventsAgrs : EventArgs
    {
        private NavigationChangedState mState;

        private int miSetVaule;

        /// <summary>
        /// If iSetValue is omitted, SetValue returns 0.
        /// </summary>
        public NavigationChangedEventsAgrs(NavigationChangedState state, int iSetValue=0)
        {
            this.mState = state;
            this.miSetVaule = iSetValue;
        }

        public NavigationChangedState ChangedState
        {
            get
            {
                return this.mState;
            }
        }

        public int SetValue
        {
            get
            {
                return this.miSetVaule;
            }
        }
    }
}
