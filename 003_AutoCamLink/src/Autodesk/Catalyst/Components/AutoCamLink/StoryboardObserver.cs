using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using AutoCam;


namespace Autodesk.Catalyst.Components.AutoCamLink
{
    /// <summary>
    /// Create a class that derives from this class.
    /// The Storyboard calls back through an instance of it to indicate
    /// what is happening or to allow the user to perform actions.
    /// </summary>
    public abstract partial class StoryboardObserver : IDisposable
    {
        /// <summary>
        /// Every member, including the first of each group, receives the next implicit value, so
        /// adding one in the middle shifts the values of all members after it.
        /// </summary>
        public enum eStoryboardPart_t
        {
            // Playback Panel
            PanelPlay,
            PanelPause,
            PanelResume,
            PanelStop,
            PanelLoopOn,
            PanelLoopOff,
            PanelClose,
            
            // Sequence 
            SequenceCreate,
            SequencePlay,
            SequencePause,
            SequenceResume,
            SequenceGoThere,
            SequenceSelect,
            SequenceClose,
            
            // Shot 
            ShotCreate,
            ShotPlay,
            ShotPause,
            ShotResume,
            ShotGoThere,
            ShotSelect,
        };

        /// <summary>
        /// Creates the native observer the Storyboard calls back through; its m_pThisObserver
        /// holds a handle to this observer until Dispose.
        /// </summary>
        protected unsafe StoryboardObserver()
        {
            StoryboardObserverNative* pNative = (StoryboardObserverNative*)Module1.@new((uint)sizeof(StoryboardObserverNative));
            *pNative = default(StoryboardObserverNative);
            Module1.AllocateStoryboardHandle(&pNative->m_pThisObserver, this);
            _pObserver = pNative;
        }

        /// <summary>
        /// Frees the handle and the native observer once.
        /// </summary>
        private unsafe void StoryboardObserver_Destructor()
        {
            StoryboardObserverNative* pNative = _pObserver;
            if (pNative != null)
            {
                Module1.FreeStoryboardHandle(&pNative->m_pThisObserver);
                Module1.delete((void*)pNative);
                _pObserver = null;
            }
        }

        /// <summary>
        /// Called by the Storyboard when the Storyboard is opened
        /// </summary>
        public abstract void OnOpened( Storyboard.eMode_t mode );

        /// <summary>
        /// Called by the Storyboard when the Storyboard is closed
        /// </summary>
        public abstract void OnClosed();

        /// <summary>
        /// Called by the Storyboard when the Storyboard mode changes
        /// </summary>
        public abstract void OnModeChanged( Storyboard.eMode_t mode );
        
        /// <summary>
        /// Called by the Storyboard when a relevant part is clicked
        /// </summary>
        public abstract void OnPartClicked( eStoryboardPart_t part );

        /// <summary>
        /// Called by the Storyboard when a shot is created
        /// </summary>
        public abstract void OnShotCreated();

        /// <summary>
        /// Called by the Storyboard before playing a story
        /// </summary>
        public abstract void OnPlaybackStory( Story story );

        /// <summary>
        /// Called by the Storyboard before playing a sequence
        /// </summary>
        public abstract void OnPlaybackSequence( Sequence sequence );

        /// <summary>
        /// Called by the Storyboard before playing a shot
        /// </summary>
        public abstract void OnPlaybackSingleShot( ShotSpecification shot );

        /// <summary>
        /// Called by the Storyboard when previewing a shot
        /// </summary>
        public abstract void OnPreviewShot( ShotSpecification shot, [MarshalAs( UnmanagedType.U1 )] bool looped );

        /// <summary>
        /// Called by the Storyboard before going directly to a target shot
        /// </summary>
        public abstract void OnTargetShot( ShotSpecification shot );

        /// <summary>
        /// Called by the Storyboard after playback is stopped
        /// </summary>
        public abstract void OnPlaybackStopped();

        /// <summary>
        /// Called by the Storyboard after playback is resumed
        /// </summary>
        public abstract void OnPlaybackResumed();

        /// <summary>
        /// A new wrapper is built on every get, with this observer as parent so the storyboard is
        /// not freed through the wrapper.
        /// </summary>
        protected unsafe Storyboard Storyboard_P
        {
            get
            {
                AutoCam.Storyboard* cSbd = ((AutoCam.StoryboardObserver*)_pObserver)->GetStoryboard();
                Storyboard iSbd = new Storyboard(this, cSbd);
                return iSbd;
            }
        }

            /// <summary>
            /// Returns the native observer pointer that the storyboard calls back through; it stays
            /// valid only until this observer is disposed.
            /// </summary>
            internal static unsafe AutoCam.StoryboardObserver* op_Implicit(StoryboardObserver other)
        {
            return (AutoCam.StoryboardObserver*)other._pObserver;
        }
        /// <summary>
        /// Releases resources contained by the current instance of Storyboard Observer.
        /// The boolean variable true will release all managed and unmanaged resources.
        /// The boolean variable false will only release unmanaged resources and is
        /// called by Finalize.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs( UnmanagedType.U1 )] bool explicitDispose)
        {  if(explicitDispose) //Clean things as soon as possible
            {
                // Both the explicit and finalizer paths run the same native teardown, since it
                // touches no other managed objects.
                StoryboardObserver_Destructor();
            }
            else		//Finalizer		. Do not reference other objects.
            {
                StoryboardObserver_Destructor();
            }
        }
        /// <summary>
        /// Release all manage and unmanaged resources by calling destructor.
        /// </summary>
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
        // pointer to native implementation
        private unsafe StoryboardObserverNative* _pObserver;
    }

}
