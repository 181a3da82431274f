// Stands in for the native AutoCam toolkit (camera navigation, view cube, steering wheel, storyboard) that
// this C++/CLI assembly links against: only the types, layouts and members the project's code uses. Values
// are held where the toolkit would hold them and handed back as set; nothing is computed.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace AutoCam
{
    /// <summary>Two doubles, x at 0 and y at 8.</summary>
    public struct Vector2
    {
        public double x;
        public double y;
    }

    /// <summary>Three doubles, x at 0, y at 8 and z at 16.</summary>
    public struct Vector3
    {
        public double x;
        public double y;
        public double z;
    }

    /// <summary>Center at 0 and extent at 16.</summary>
    public struct Box2
    {
        public Vector2 center;
        public Vector2 extent;
    }

    /// <summary>184-byte camera block read at fixed offsets by the project.</summary>
    public unsafe struct CameraParameters
    {
        private fixed double mData[23];

        public void AssignFrom(CameraParameters* other)
        {
            fixed (CameraParameters* self = &this)
            {
                *self = *other;
            }
        }
    }

    /// <summary>Application settings block, read at fixed offsets up to 1988 by the project.</summary>
    public unsafe struct ApplicationParameters
    {
        public double flyMoveMultiplier;
        private fixed double mData[248];
    }

    public struct Icon2D
    {
    }

    public struct DynamicIcon2D
    {
    }

    public struct ResourceIcon2D
    {
    }

    public struct ResourceIcon3D
    {
    }

    public struct TextureID
    {
    }

    public struct Renderer
    {
        public enum RenderMode
        {
        }

        public struct MaterialParams
        {
        }
    }

    public enum CursorID
    {
        Cursor_CQ3DWalkStart,
    }

    public enum MenuID
    {
    }

    public enum OperationType
    {
    }

    public enum KeyID
    {
    }

    public enum TargetCamPos
    {
    }

    public enum Cam3DControllerKeyID
    {
    }

    /// <summary>2384-byte camera operations object; the project's shim adds its handle slots after it.</summary>
    public unsafe struct CameraOperations
    {
        private fixed double mData[298];
    }

    public struct OperationObserver
    {
    }

    public struct RewindHistory
    {
    }

    public struct RewindHistoryObserver
    {
    }

    public struct Story
    {
    }

    public struct Sequence
    {
    }

    public struct Shot
    {
    }

    public struct ShotEditor
    {
    }

    public unsafe struct Storyboard
    {
        public enum Mode
        {
        }
    }

    public unsafe struct StoryboardObserver
    {
        public enum StoryboardPart
        {
        }

        private Storyboard* mStoryboard;

        public Storyboard* GetStoryboard()
        {
            return mStoryboard;
        }
    }

    public struct SteeringWheel
    {
        public enum WheelType
        {
        }
    }

    public unsafe struct SteeringWheelObserver
    {
        public enum SteeringWheelZone
        {
        }

        public enum WelcomeMenuPart
        {
        }

        private SteeringWheel* mWheel;

        public SteeringWheel* GetWheel()
        {
            return mWheel;
        }
    }

    public struct ViewCube
    {
    }

    public struct ViewCubeObserver
    {
        public enum ViewCubePart
        {
        }
    }

    public struct ViewManager
    {
        public bool OnMouseClick(int mouseX, int mouseY)
        {
            return false;
        }
    }

    public struct Cam3DController
    {
    }

    public unsafe struct Cam3DControllerObserver
    {
        private Cam3DController* mController;

        public Cam3DController* Get3DController()
        {
            return mController;
        }
    }

    public struct Cam3DControllerParameters
    {
        public enum NavigationMode
        {
        }
    }

    public struct ToolbarItem
    {
        public struct List
        {
        }
    }

    public unsafe struct ViewCubeParameters
    {
        public enum eSize_t
        {
        }

        public enum eLocation_t
        {
        }

        public enum Location
        {
        }

        public eSize_t size;
        public double sizeToView_x;
        public double sizeToView_y;
        public eLocation_t screenLocation;
        public float minOpacity;
        public bool visible;
        public bool autoHideUCSMenu;
        public int largeScreenSize;
        public int normalScreenSize;
        public int smallScreenSize;
        public int tinyScreenSize;
        public bool drawOverlay;
        public bool drawHomeButton;
        public bool drawUCSMenu;
        public bool drawLabels;
        public bool drawSelectedFace;
        public bool drawClosestFace;
        public bool drawCompass;
        public bool selectParts;
        public bool selectFacesOnly;
        public bool overlayAlwaysOn;
        public bool dragEnable;
        public bool dragSnap;
        public bool dragSnapSmooth;
        public int dragDeadzone;
        public float faceSize;
        public float edgeSize;
        public float gapSize;
        public float arrowSize;
        public float arrowOffset;
        public float shadowSize;
        public float shadowOffset;
        public float compassSize;
        public float compassOffset;
        public float compassAngle;
        public float overlayArrowSize;
        public float overlayHomeSize;
        public float overlayHomeOffsetX;
        public float overlayHomeOffsetY;
        public float overlayHomeOffsetWithCompassX;
        public float overlayHomeOffsetWithCompassY;
        public float overlayUCSOffsetX;
        public float overlayUCSOffsetY;
        public float overlayUCSOffsetWithCompassX;
        public float overlayUCSOffsetWithCompassY;
        public fixed float colorFace[3];
        public fixed float colorFaceSelected[3];
        public fixed float colorFaceClosest[3];
        public fixed float colorEdge[3];
        public fixed float colorEdgeSelected[3];
        public fixed float colorEdgeClosest[3];
        public fixed float colorText[3];
        public float opacityShadow;
        public float opacityCompass;
        public float opacityText;
        public float transitionDuration;
        public float dragMultiplier;
        public bool zoomToFitScene;
        public bool preserveSceneUp;
        public bool orientToUCS;
        public float viewFOV;
        public float viewScale;
        public float viewOffsetX;
        public float viewOffsetY;
        public float viewScaleFactorCompass;
        public int screenOffsetX;
        public int screenOffsetY;
    }

    /// <summary>
    /// Shot settings, each kept as set; the recorded elements are kept in a list per shot.
    /// </summary>
    public unsafe struct ShotSpecification
    {
        public enum ShotType
        {
        }

        public enum TransitionType
        {
        }

        /// <summary>A camera block followed by its time in the shot.</summary>
        public struct RecordedElement
        {
            public CameraParameters camera;
            public double elapsedTime;

            public static RecordedElement* Create()
            {
                RecordedElement* element = (RecordedElement*)Marshal.AllocHGlobal(sizeof(RecordedElement));
                *element = default(RecordedElement);
                return element;
            }

            public static void Destroy(RecordedElement* element)
            {
                Marshal.FreeHGlobal((IntPtr)element);
            }
        }

        private static readonly Dictionary<IntPtr, List<IntPtr>> sRecorded = new Dictionary<IntPtr, List<IntPtr>>();

        private CameraParameters mCamera;
        private TargetCamPos mCameraPosition;
        private double mDuration;
        private double mInOutDistance;
        private double mLeftRightAngle;
        private double mLeftRightDistance;
        private bool mLookAtCenterOfInterest;
        private ShotType mShotType;
        private double mTransitionDuration;
        private TransitionType mTransitionType;
        private double mUpDownAngle;
        private double mUpDownDistance;

        public static ShotSpecification* Create()
        {
            ShotSpecification* spec = (ShotSpecification*)Marshal.AllocHGlobal(sizeof(ShotSpecification));
            *spec = default(ShotSpecification);
            sRecorded[(IntPtr)spec] = new List<IntPtr>();
            return spec;
        }

        public static ShotSpecification* Create(CameraParameters* camera)
        {
            ShotSpecification* spec = Create();
            spec->mCamera = *camera;
            return spec;
        }

        public static void Destroy(ShotSpecification* spec)
        {
            spec->ClearRecordedElements();
            sRecorded.Remove((IntPtr)spec);
            Marshal.FreeHGlobal((IntPtr)spec);
        }

        private List<IntPtr> Recorded
        {
            get
            {
                fixed (ShotSpecification* self = &this)
                {
                    return sRecorded[(IntPtr)self];
                }
            }
        }

        public CameraParameters* GetCameraParameters()
        {
            fixed (CameraParameters* camera = &mCamera)
            {
                return camera;
            }
        }

        public void SetCameraParameters(CameraParameters* camera) { mCamera = *camera; }
        public TargetCamPos GetCameraPosition() { return mCameraPosition; }
        public void SetCameraPosition(TargetCamPos value) { mCameraPosition = value; }
        public double GetDuration() { return mDuration; }
        public void SetDuration(double value) { mDuration = value; }
        public double GetInOutDistance() { return mInOutDistance; }
        public void SetInOutDistance(double value) { mInOutDistance = value; }
        public double GetLeftRightAngle() { return mLeftRightAngle; }
        public void SetLeftRightAngle(double value) { mLeftRightAngle = value; }
        public double GetLeftRightDistance() { return mLeftRightDistance; }
        public void SetLeftRightDistance(double value) { mLeftRightDistance = value; }
        public bool GetLookAtCenterOfInterest() { return mLookAtCenterOfInterest; }
        public void SetLookAtCenterOfInterest(bool value) { mLookAtCenterOfInterest = value; }
        public ShotType GetShotType() { return mShotType; }
        public void SetShotType(ShotType value) { mShotType = value; }
        public double GetTransitionDuration() { return mTransitionDuration; }
        public void SetTransitionDuration(double value) { mTransitionDuration = value; }
        public TransitionType GetTransitionType() { return mTransitionType; }
        public void SetTransitionType(TransitionType value) { mTransitionType = value; }
        public double GetUpDownAngle() { return mUpDownAngle; }
        public void SetUpDownAngle(double value) { mUpDownAngle = value; }
        public double GetUpDownDistance() { return mUpDownDistance; }
        public void SetUpDownDistance(double value) { mUpDownDistance = value; }

        /// <summary>Keeps a copy of the camera with its time.</summary>
        public void AddRecordedElement(CameraParameters* camera, double elapsedTime)
        {
            RecordedElement* element = RecordedElement.Create();
            element->camera = *camera;
            element->elapsedTime = elapsedTime;
            Recorded.Add((IntPtr)element);
        }

        /// <summary>Keeps a copy of the element.</summary>
        public void AddRecordedElement(RecordedElement* source)
        {
            AddRecordedElement(&source->camera, source->elapsedTime);
        }

        public void ClearRecordedElements()
        {
            foreach (IntPtr element in Recorded)
            {
                RecordedElement.Destroy((RecordedElement*)element);
            }
            Recorded.Clear();
        }

        public uint GetNumRecordedElements()
        {
            return (uint)Recorded.Count;
        }

        public RecordedElement* GetRecordedElement(uint index)
        {
            return (RecordedElement*)Recorded[(int)index];
        }

        public bool BeginShot(CameraOperations* cameraOps)
        {
            return false;
        }
    }
}
