using System;
using System.Collections.Generic;

using System.Linq;
using System.Windows.Forms;
using AutoCam;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Drawing.Drawing2D;



namespace Autodesk.Catalyst.Components.AutoCamLink
{
    public partial class ShotSpecification : IDisposable
    {
        /// <summary>
        /// The camera position to use in relation to the center of interest.
        /// </summary>
        public enum eShotType_t
        {
            /// <summary>
            /// Values are cast straight to the native shot type, so member order must match the
            /// native enum one for one; inserting or reordering members changes which native shot
            /// is selected.
            /// </summary>
            TrackLeft,
            TrackRight,
            ZoomIn,
            ZoomOut,
            CraneUp,
            CraneDown,
            Look,
            Orbit,
            PanZoom,
            Still,
            Recorded,
        };

        /// <summary>
        /// The type of transition used to go from one shot to the next.
        /// </summary>
        public enum eTransitionType_t
        {
            /// <summary>
            /// Cast directly to the native transition type in TransitionType, so the order here
            /// must stay aligned with the native enum.
            /// </summary>
            FadeFromBlack,
            FadeFromWhite,
            CutToShot
        }

        /// <summary>
        /// Creates and owns a fresh native spec; with no parent set, Dispose or the finalizer path
        /// destroys it.
        /// </summary>
        public unsafe ShotSpecification()
        {
            _mpParent = null;
             _pSpec = AutoCam.ShotSpecification.Create();
       }

        /// <summary>
        /// The native spec is created from the given camera parameters; this wrapper owns the
        /// result and destroys it on dispose.
        /// </summary>
        public unsafe ShotSpecification( CameraParameters  cameraParams )
        {
            _mpParent = null;
             _pSpec = AutoCam.ShotSpecification.Create( cameraParams.op_Implicit() );
        }

        /// <summary>
        /// Wraps a spec owned elsewhere. A non-null parent means this wrapper never destroys the
        /// pointer, and the parent reference keeps the owner reachable while the wrapper lives.
        /// </summary>
        internal unsafe ShotSpecification( Object parent, AutoCam.ShotSpecification* spec )
        {
            _mpParent = parent;
            _pSpec = spec;
        }

        /// <summary>
        /// Setting a parent hands ownership away and stops disposal from freeing the spec; clearing
        /// it makes this wrapper responsible for destroying it.
        /// </summary>
        internal object Owner
        {
            get { return _mpParent; }
            set { _mpParent = value; }
        }

        private unsafe void ReleaseSpec()
        {
            // Only an unowned spec is destroyed, and the pointer is nulled so a second call does
            // nothing.
            if( _pSpec != null && _mpParent == null )
            {
                AutoCam.ShotSpecification.Destroy( _pSpec );
                _pSpec = null;
            }
        }

        public unsafe CameraParameters CameraParameters_P
        {
            set { _pSpec->SetCameraParameters( value.op_Implicit() ); }
            // The returned wrapper holds this instance as parent, so it points into this spec's
            // native data and must not outlive it.
            get { return new CameraParameters(this, _pSpec->GetCameraParameters()); }
        }

        /// <summary>
        /// The position of the camera to use, in relation to the look center, for that shot.
        /// </summary>
        public unsafe eTargetCamPos_t CameraPosition
        {
            get { return (eTargetCamPos_t)_pSpec->GetCameraPosition(); }
            set { _pSpec->SetCameraPosition( ( AutoCam.TargetCamPos ) value ); }
        }

        /// <summary>
        /// The time, in seconds, that represents the entire length of the shot.
        /// </summary>
        public unsafe double Duration
        {
            get { return _pSpec->GetDuration(); }
            set { _pSpec->SetDuration( value ); }
        }

        /// <summary>
        /// The distance for zoom-in and zoom-out camera positions (world units).
        /// </summary>
        public unsafe double InOutDistance
        {
            get { return _pSpec->GetInOutDistance(); }
            set { _pSpec->SetInOutDistance( value ); }
        }

        /// <summary>
        /// The angle for circle, track-left, and track-right, camera positions (degrees).
        /// </summary>
        public unsafe double LeftRightAngle
        {
            get { return _pSpec->GetLeftRightAngle(); }
            set { _pSpec->SetLeftRightAngle( value ); }
        }
        
        public unsafe double LeftRightDistance
        {
            get { return _pSpec->GetLeftRightDistance(); }
            set { _pSpec->SetLeftRightDistance( value ); }
        }

        /// <summary>
        /// Native bools are one byte, so U1 marshalling keeps the managed bool from being read as a
        /// four-byte value.
        /// </summary>
        public unsafe bool LookAtCenterOfInterest
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return _pSpec->GetLookAtCenterOfInterest(); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { _pSpec->SetLookAtCenterOfInterest( value ); }
        }

        /// <summary>
        /// Gets or sets the type of the shot.
        /// </summary>
        /// <value>The type of the shot.</value>
        public unsafe eShotType_t ShotType
        {
            get { return (eShotType_t)_pSpec->GetShotType(); }
            set { _pSpec->SetShotType( ( AutoCam.ShotSpecification.ShotType ) value ); }
        }

        /// <summary>
        /// The time, in seconds, that a transition will take to get from the end of the previous shot to the beginning of this shot.
        /// </summary>
        public unsafe double TransitionDuration
        {
            get { return _pSpec->GetTransitionDuration(); }
            set { _pSpec->SetTransitionDuration( value ); }
        }

        /// <summary>
        /// The type of transition that is used to get from the end of the previous shot up to the beginning of this shot.
        /// </summary>
        public unsafe eTransitionType_t TransitionType
        {
            get { return ( eTransitionType_t ) _pSpec->GetTransitionType(); }
            set { _pSpec->SetTransitionType( ( AutoCam.ShotSpecification.TransitionType ) value ); }
        }

        /// <summary>
        /// The angle for vertical camera positions in degrees.
        /// </summary>
        public unsafe double UpDownAngle
        {
            get { return _pSpec->GetUpDownAngle(); }
            set { _pSpec->SetUpDownAngle( value ); }
        }

        /// <summary>
        /// The height for vertical camera positions measured from the center of interest.
        /// </summary>
        public unsafe double UpDownDistance
        {
            get { return _pSpec->GetUpDownDistance(); }
            set { _pSpec->SetUpDownDistance( value ); }
        }

        /// <summary>
        /// Appends one camera sample at the given time within the shot; ClearRecordedElements
        /// removes them all.
        /// </summary>
        public unsafe void AddRecordedElement(CameraParameters camera, double elapsedTime)
        {
            _pSpec->AddRecordedElement(camera.op_Implicit(), elapsedTime);
        }

        public unsafe void ClearRecordedElements()
        {
            _pSpec->ClearRecordedElements();
        }

        public partial class RecordedElement : IDisposable
        {
            /// <summary>
            /// Allocates its own native element with elapsed time zero; Dispose destroys it.
            /// </summary>
            public unsafe RecordedElement()
            {
                _pElement = AutoCam.ShotSpecification.RecordedElement.Create();
                _pElement->elapsedTime = 0.0;
            }

            /// <summary>
            /// Copies an element the shot holds, so this wrapper owns its copy; assigning the list
            /// back clears the shot's own elements before the copies are added.
            /// </summary>
            internal unsafe RecordedElement(AutoCam.ShotSpecification.RecordedElement* pElement)
            {
                _pElement = AutoCam.ShotSpecification.RecordedElement.Create();
                ((AutoCam.CameraParameters*)_pElement)->AssignFrom((AutoCam.CameraParameters*)pElement);
                _pElement->elapsedTime = pElement->elapsedTime;
            }

            /// <summary>
            /// Exposes the raw pointer still owned by this element, so it is valid only until the
            /// element is disposed.
            /// </summary>
            internal unsafe AutoCam.ShotSpecification.RecordedElement* op_Implicit()
            {
                return _pElement;
            }

            public unsafe CameraParameters camera
            {
                // The element pointer is reinterpreted as camera parameters, which relies on the
                // native element starting with its camera data; the wrapper keeps this element as
                // parent.
                get { return new CameraParameters(this, (AutoCam.CameraParameters*)_pElement); }
                // Copies the values into the element's own storage rather than keeping a reference
                // to the source.
                set { ((AutoCam.CameraParameters*)_pElement)->AssignFrom(value.op_Implicit()); }
            }
            public unsafe double elapsedTime
            {
                get { return _pElement->elapsedTime; }
                set { _pElement->elapsedTime = value; }
            }

            private unsafe void ReleaseElement()
            {
                if (_pElement != null)
                {
                    AutoCam.ShotSpecification.RecordedElement.Destroy(_pElement);
                    _pElement = null;
                }
            }

            [HandleProcessCorruptedStateExceptions]
            protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool explicitDispose)
            {
                // Both branches destroy the element at most once and null the pointer, so repeated
                // Dispose calls are harmless.
                if (explicitDispose)
                {
                    AutoCam.ShotSpecification.RecordedElement* pElement = _pElement;
                    if (pElement != null)
                    {
                        AutoCam.ShotSpecification.RecordedElement.Destroy(pElement);
                        _pElement = null;
                    }
                }
                else
                {
                    ReleaseElement();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private unsafe AutoCam.ShotSpecification.RecordedElement* _pElement;
        };
        /// <summary>
        /// Gets or sets an array of all of the look centers and camera positions.
        /// It defines a path for one shot to take during its duration. Each camera element occurs at
        /// a point in time within the shot, and it contains the camera parameters of the position and
        /// look center that should be used at that time.
        /// </summary>
        /// <value>The recorded elements.</value>
        public unsafe List<RecordedElement> RecordedElements
        {
            get
            {
                // Each call builds a new list of new wrappers, so editing the list itself does not
                // change the spec; only assigning it back does.
                List<RecordedElement> recordedElements = new List<RecordedElement>((int)_pSpec->GetNumRecordedElements());
                for (uint i = 0U, n = _pSpec->GetNumRecordedElements(); i < n; ++i)
                {
                    // These elements wrap pointers returned by the spec.
                    recordedElements.Add(new RecordedElement(_pSpec->GetRecordedElement(i)));
                }
                return recordedElements;
            }
            set
            {
                // Assignment replaces every recorded element: the old ones are cleared first, then
                // the given ones are added in list order. A null list throws after the clear,
                // leaving the spec empty.
                _pSpec->ClearRecordedElements();
                foreach (RecordedElement element in value)
                {
                    _pSpec->AddRecordedElement(element.op_Implicit());
                }
            }
        }

        /// <summary>
        /// This method is implemented to begin the shot.
        /// </summary>
        /// <param name="cameraOps">All of the data necessary to perform last-minute camera ops for the shot.</param>
        /// <returns>This should return a boolean indicating whether the shot calculations were able to initialize.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool BeginShot(CameraOps cameraOps)
        {
            // Returns false when the native shot cannot initialize from the supplied camera ops.
            return _pSpec->BeginShot(cameraOps.op_Implicit());
        }

        [HandleProcessCorruptedStateExceptions]
        protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool explicitDispose)
        {
             // Both paths free the spec only when no parent owns it, and null the pointer so later
             // calls do nothing.
             if( explicitDispose )
            {
                AutoCam.ShotSpecification* pSpec = _pSpec;
                if (pSpec != null && _mpParent == null)
                {
                    AutoCam.ShotSpecification.Destroy(pSpec);
                    _pSpec = null;
                }
            }
            else
            {
                ReleaseSpec();
            }
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        // Pointer to the native implementation
        private object _mpParent;
        /// <summary>
        /// Null after disposal of an owned spec; any property access after that dereferences null.
        /// </summary>
        private unsafe AutoCam.ShotSpecification* _pSpec;
        
        /// <summary>
        /// Hands out the raw native pointer without transferring ownership.
        /// </summary>
        unsafe internal AutoCam.ShotSpecification* op_Implicit()
        {
            return _pSpec;
        }
    }
}
