// Stands in for the native AutoCam toolkit functions the recovered code calls without a body: vector, box,
// camera and icon members, the story, sequence, rewind history and shot editor members, and the 3D
// controller and toolbar members. Constructors and copies set the memory they are given; stories and
// sequences keep the lists they are handed and the rewind history keeps copies of the cameras it is handed
// and the observers added to it, which it tells of what it keeps; everything else returns defaults.
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.AutoCamLink;

internal unsafe partial class Module1
{
    private static readonly Dictionary<IntPtr, List<IntPtr>> sStorySequences = new Dictionary<IntPtr, List<IntPtr>>();
    private static readonly Dictionary<IntPtr, List<IntPtr>> sSequenceShots = new Dictionary<IntPtr, List<IntPtr>>();
    private static readonly Dictionary<IntPtr, List<IntPtr>> sHistoryCameras = new Dictionary<IntPtr, List<IntPtr>>();
    private static readonly Dictionary<IntPtr, List<IntPtr>> sHistoryObservers = new Dictionary<IntPtr, List<IntPtr>>();

    internal static AutoCam.Vector3* ConstructVector3(AutoCam.Vector3* self, double value)
    {
        self->x = value;
        self->y = value;
        self->z = value;
        return self;
    }

    internal static void ReleaseVector3(AutoCam.Vector3* self)
    {
    }

    internal static void AssignVector3(AutoCam.Vector3* self, AutoCam.Vector3* other)
    {
        *self = *other;
    }

    internal static AutoCam.Vector2* ConstructVector2(AutoCam.Vector2* self, double value)
    {
        self->x = value;
        self->y = value;
        return self;
    }

    internal static void ConvertCursorPoint(AutoCam.Vector2* self)
    {
    }

    internal static void AssignVector2(AutoCam.Vector2* self, AutoCam.Vector2* other)
    {
        *self = *other;
    }

    internal static void ReleaseBox2(AutoCam.Box2* self)
    {
    }

    internal static bool Box2IsPointInside(AutoCam.Box2* self, AutoCam.Vector2* point)
    {
        return false;
    }

    internal static bool Box2GetLocalCoords(AutoCam.Box2* self, AutoCam.Vector2* point, AutoCam.Vector2* pointLocal)
    {
        return false;
    }

    /// <summary>Default constructor: a zeroed camera.</summary>
    internal static AutoCam.CameraParameters* ConstructCameraParameters(AutoCam.CameraParameters* self)
    {
        *self = default(AutoCam.CameraParameters);
        return self;
    }

    internal static AutoCam.CameraParameters* ConstructCameraParameters(AutoCam.CameraParameters* self, AutoCam.CameraParameters* other)
    {
        *self = *other;
        return self;
    }

    internal static void InitCameraParameters(AutoCam.CameraParameters* self)
    {
        *self = default(AutoCam.CameraParameters);
    }

    internal static void AssignCameraParameters(AutoCam.CameraParameters* self, AutoCam.CameraParameters* other)
    {
        *self = *other;
    }

    internal static void ReleaseCameraParameters(AutoCam.CameraParameters* self)
    {
    }

    internal static void SetHorizontalFOV(AutoCam.CameraParameters* self, double horizontalFOV)
    {
    }

    internal static void SetVerticalFOV(AutoCam.CameraParameters* self, double verticalFOV)
    {
    }

    internal static double GetHorizontalFOV(AutoCam.CameraParameters* self)
    {
        return 0.0;
    }

    internal static double GetVerticalFOV(AutoCam.CameraParameters* self)
    {
        return 0.0;
    }

    internal static void SetFlyMoveMultiplier(AutoCam.ApplicationParameters* self, double value)
    {
        self->flyMoveMultiplier = value;
    }

    internal static double GetFlyMoveMultiplier(AutoCam.ApplicationParameters* self)
    {
        return self->flyMoveMultiplier;
    }

    internal static int GetDynamicIconID(AutoCam.DynamicIcon2D* self) { return 0; }
    internal static void SetIconOpacity(AutoCam.Icon2D* self, double opacity) { }
    internal static double GetIconOpacity(AutoCam.Icon2D* self) { return 0.0; }
    internal static void SetIconSize(AutoCam.Icon2D* self, double width, double height) { }
    internal static double GetIconHeight(AutoCam.Icon2D* self) { return 0.0; }
    internal static double GetIconWidth(AutoCam.Icon2D* self) { return 0.0; }
    internal static void GetIconCoords(AutoCam.Icon2D* self, AutoCam.Vector2* location, AutoCam.Vector2* coords) { }
    internal static void SetIconPosition(AutoCam.Icon2D* self, AutoCam.Vector2* position) { }
    internal static AutoCam.Vector2* GetIconPosition(AutoCam.Icon2D* self) { return null; }
    internal static void MoveIcon(AutoCam.Icon2D* self, AutoCam.Vector2* delta) { }
    internal static void SetIconBounds(AutoCam.Icon2D* self, AutoCam.Box2* bounds) { }
    internal static AutoCam.Box2* GetIconBounds(AutoCam.Icon2D* self) { return null; }

    internal static AutoCam.ViewCube* GetViewCube(AutoCam.ViewCubeObserver* self) { return null; }
    internal static AutoCam.Cam3DControllerParameters.NavigationMode GetNavigationMode(AutoCam.Cam3DController* self) { return default(AutoCam.Cam3DControllerParameters.NavigationMode); }
    internal static bool IsControllerEnabled(AutoCam.Cam3DController* self) { return false; }
    internal static void SetNavigationMode(AutoCam.Cam3DController* self, AutoCam.Cam3DControllerParameters.NavigationMode mode) { }
    internal static void SetControllerEnabled(AutoCam.Cam3DController* self, bool enable) { }
    internal static void ReleaseToolbarItem(AutoCam.ToolbarItem* self) { }
    internal static void ReleaseToolbarItemList(AutoCam.ToolbarItem.List* self) { }

    internal static bool CameraOperations_UpdateOperationParams(AutoCam.CameraOperations* self, int cursorX, int cursorY, AutoCam.OperationType type)
    {
        return false;
    }

    // Story: an ordered list of sequences.

    internal static AutoCam.Story* Story_Construct(AutoCam.Story* self)
    {
        sStorySequences[(IntPtr)self] = new List<IntPtr>();
        return self;
    }

    internal static void ReleaseStory(AutoCam.Story* self)
    {
        sStorySequences.Remove((IntPtr)self);
    }

    internal static void Story_delete(AutoCam.Story* self)
    {
        ReleaseStory(self);
    }

    internal static uint Story_AddSequence(AutoCam.Story* self, AutoCam.Sequence* sequence)
    {
        List<IntPtr> sequences = sStorySequences[(IntPtr)self];
        sequences.Add((IntPtr)sequence);
        return (uint)(sequences.Count - 1);
    }

    internal static uint Story_InsertSequence(AutoCam.Story* self, uint index, AutoCam.Sequence* sequence)
    {
        sStorySequences[(IntPtr)self].Insert((int)index, (IntPtr)sequence);
        return index;
    }

    internal static uint Story_GetSequenceCount(AutoCam.Story* self)
    {
        return (uint)sStorySequences[(IntPtr)self].Count;
    }

    internal static bool Story_GetIsEmpty(AutoCam.Story* self)
    {
        return sStorySequences[(IntPtr)self].Count == 0;
    }

    internal static AutoCam.Sequence* Story_GetSequence(AutoCam.Story* self, uint index)
    {
        List<IntPtr> sequences = sStorySequences[(IntPtr)self];
        return index < sequences.Count ? (AutoCam.Sequence*)sequences[(int)index] : null;
    }

    internal static AutoCam.Sequence* Story_GetFirstSequence(AutoCam.Story* self)
    {
        return Story_GetSequence(self, 0u);
    }

    internal static AutoCam.Sequence* Story_RemoveSequence(AutoCam.Story* self, AutoCam.Sequence* sequence)
    {
        return sStorySequences[(IntPtr)self].Remove((IntPtr)sequence) ? sequence : null;
    }

    internal static bool Story_DeleteSequence(AutoCam.Story* self, AutoCam.Sequence* sequence)
    {
        if (!sStorySequences[(IntPtr)self].Remove((IntPtr)sequence))
        {
            return false;
        }
        ReleaseSequence(sequence);
        delete((void*)sequence);
        return true;
    }

    /// <summary>Moves toMove in front of before, or to the end when before is null.</summary>
    internal static void Story_MoveSequence(AutoCam.Story* self, AutoCam.Sequence* toMove, AutoCam.Sequence* before)
    {
        MoveItem(sStorySequences[(IntPtr)self], (IntPtr)toMove, (IntPtr)before);
    }

    private static void MoveItem(List<IntPtr> items, IntPtr toMove, IntPtr before)
    {
        items.Remove(toMove);
        int index = before == IntPtr.Zero ? -1 : items.IndexOf(before);
        items.Insert(index < 0 ? items.Count : index, toMove);
    }

    // Sequence: an ordered list of shots.

    internal static AutoCam.Sequence* Sequence_Construct(AutoCam.Sequence* self)
    {
        sSequenceShots[(IntPtr)self] = new List<IntPtr>();
        return self;
    }

    internal static void ReleaseSequence(AutoCam.Sequence* self)
    {
        sSequenceShots.Remove((IntPtr)self);
    }

    internal static void Sequence_Dispose(AutoCam.Sequence* self)
    {
        ReleaseSequence(self);
    }

    internal static uint Sequence_AddShot(AutoCam.Sequence* self, ShotSpecification shot)
    {
        List<IntPtr> shots = sSequenceShots[(IntPtr)self];
        shots.Add((IntPtr)shot.op_Implicit());
        return (uint)(shots.Count - 1);
    }

    internal static uint Sequence_InsertShot(AutoCam.Sequence* self, uint index, ShotSpecification shot)
    {
        sSequenceShots[(IntPtr)self].Insert((int)index, (IntPtr)shot.op_Implicit());
        return index;
    }

    internal static uint Sequence_GetShotCount(AutoCam.Sequence* self)
    {
        return (uint)sSequenceShots[(IntPtr)self].Count;
    }

    internal static bool Sequence_GetIsEmpty(AutoCam.Sequence* self)
    {
        return sSequenceShots[(IntPtr)self].Count == 0;
    }

    internal static AutoCam.ShotSpecification* Sequence_GetShot(AutoCam.Sequence* self, uint index)
    {
        List<IntPtr> shots = sSequenceShots[(IntPtr)self];
        return index < shots.Count ? (AutoCam.ShotSpecification*)shots[(int)index] : null;
    }

    internal static AutoCam.ShotSpecification* Sequence_GetFirstShot(AutoCam.Sequence* self)
    {
        return Sequence_GetShot(self, 0u);
    }

    internal static AutoCam.ShotSpecification* Sequence_RemoveShot(AutoCam.Sequence* self, ShotSpecification shot)
    {
        AutoCam.ShotSpecification* spec = shot.op_Implicit();
        return sSequenceShots[(IntPtr)self].Remove((IntPtr)spec) ? spec : null;
    }

    internal static bool Sequence_DeleteShot(AutoCam.Sequence* self, ShotSpecification shot)
    {
        AutoCam.ShotSpecification* spec = shot.op_Implicit();
        if (!sSequenceShots[(IntPtr)self].Remove((IntPtr)spec))
        {
            return false;
        }
        AutoCam.ShotSpecification.Destroy(spec);
        return true;
    }

    internal static void Sequence_MoveShot(AutoCam.Sequence* self, ShotSpecification toMove, ShotSpecification before)
    {
        MoveItem(sSequenceShots[(IntPtr)self], (IntPtr)toMove.op_Implicit(), before == null ? IntPtr.Zero : (IntPtr)before.op_Implicit());
    }

    internal static void ReleaseShotSpecification(AutoCam.ShotSpecification* self)
    {
    }

    // Rewind history: keeps a copy of each camera added, and the observers added, which it tells of
    // each element added and of the history cleared.

    internal static AutoCam.RewindHistory* RewindHistory_Construct(AutoCam.RewindHistory* self)
    {
        sHistoryCameras[(IntPtr)self] = new List<IntPtr>();
        sHistoryObservers[(IntPtr)self] = new List<IntPtr>();
        return self;
    }

    internal static void ReleaseRewindHistory(AutoCam.RewindHistory* self)
    {
        FreeCameras(sHistoryCameras[(IntPtr)self]);
        sHistoryCameras.Remove((IntPtr)self);
        sHistoryObservers.Remove((IntPtr)self);
    }

    private static void FreeCameras(List<IntPtr> cameras)
    {
        foreach (IntPtr camera in cameras)
        {
            delete((void*)camera);
        }
        cameras.Clear();
    }

    internal static void RewindHistory_Dispose(AutoCam.RewindHistory* self)
    {
        ReleaseRewindHistory(self);
    }

    internal static int RewindHistory_AddHistoryElement(AutoCam.RewindHistory* self, CameraParameters camera, int flags)
    {
        List<IntPtr> cameras = sHistoryCameras[(IntPtr)self];
        AutoCam.CameraParameters* copy = (AutoCam.CameraParameters*)@new((uint)sizeof(AutoCam.CameraParameters));
        ConstructCameraParameters(copy, camera.op_Implicit());
        cameras.Add((IntPtr)copy);
        foreach (IntPtr observer in sHistoryObservers[(IntPtr)self].ToArray())
        {
            NotifyElementAdded((NativeRewindHistoryObserver*)observer, cameras.Count - 1, copy);
        }
        return cameras.Count - 1;
    }

    internal static void RewindHistory_ClearHistory(AutoCam.RewindHistory* self)
    {
        FreeCameras(sHistoryCameras[(IntPtr)self]);
        foreach (IntPtr observer in sHistoryObservers[(IntPtr)self].ToArray())
        {
            NotifyHistoryCleared((NativeRewindHistoryObserver*)observer);
        }
    }

    internal static int RewindHistory_GetElementCount(AutoCam.RewindHistory* self)
    {
        return sHistoryCameras[(IntPtr)self].Count;
    }

    internal static bool RewindHistory_GetElementCamera(AutoCam.RewindHistory* self, int index, AutoCam.CameraParameters* camera)
    {
        List<IntPtr> cameras = sHistoryCameras[(IntPtr)self];
        if (index < 0 || index >= cameras.Count)
        {
            return false;
        }
        *camera = *(AutoCam.CameraParameters*)cameras[index];
        return true;
    }

    internal static void RewindHistory_SetAutoCam(AutoCam.RewindHistory* self, CameraOps camOps) { }
    internal static void RewindHistory_SetRenderer(AutoCam.RewindHistory* self, AutoCam.Renderer* renderer) { }
    internal static int RewindHistory_RemoveHistoryElements(AutoCam.RewindHistory* self, int count) { return 0; }
    internal static void RewindHistory_Draw(AutoCam.RewindHistory* self, CameraParameters camera) { }
    internal static void RewindHistory_UpdateThumbnails(AutoCam.RewindHistory* self) { }
    internal static bool RewindHistory_BeginElementRecord(AutoCam.RewindHistory* self, CameraParameters camera) { return false; }
    internal static bool RewindHistory_EndElementRecord(AutoCam.RewindHistory* self, CameraParameters camera) { return false; }
    internal static bool RewindHistory_AddElementSubrecord(AutoCam.RewindHistory* self, CameraParameters camera) { return false; }
    internal static bool RewindHistory_UpdateLastElement(AutoCam.RewindHistory* self, CameraParameters camera) { return false; }
    internal static bool RewindHistory_UpdateCurrentElement(AutoCam.RewindHistory* self, CameraParameters camera) { return false; }
    internal static bool RewindHistory_ShiftBackOneElement(AutoCam.RewindHistory* self) { return false; }
    internal static int RewindHistory_GetCurrentElementIndex(AutoCam.RewindHistory* self) { return 0; }
    internal static bool RewindHistory_SetCurrentElementIndex(AutoCam.RewindHistory* self, int index) { return false; }
    internal static bool RewindHistory_GetTransitionCamera(AutoCam.RewindHistory* self, AutoCam.CameraParameters* camera) { return false; }
    internal static bool RewindHistory_GetInterpolatedCamera(AutoCam.RewindHistory* self, AutoCam.CameraParameters* camera) { return false; }
    internal static bool RewindHistory_GetTimelineVisible(AutoCam.RewindHistory* self) { return false; }
    internal static bool RewindHistory_GetTimelineEmpty(AutoCam.RewindHistory* self) { return false; }
    internal static void RewindHistory_SetThumbnailSize(AutoCam.RewindHistory* self, float size) { }
    internal static void RewindHistory_SetThumbnailGapSize(AutoCam.RewindHistory* self, float size) { }
    internal static void RewindHistory_SetViewportSize(AutoCam.RewindHistory* self, int width, int height) { }

    /// <summary>Keeps the observer; false when it is already kept.</summary>
    internal static bool RewindHistory_AddObserver(AutoCam.RewindHistory* self, AutoCam.RewindHistoryObserver* observer)
    {
        List<IntPtr> observers = sHistoryObservers[(IntPtr)self];
        if (observers.Contains((IntPtr)observer))
        {
            return false;
        }
        observers.Add((IntPtr)observer);
        return true;
    }

    internal static void RewindHistory_RemoveObserver(AutoCam.RewindHistory* self, AutoCam.RewindHistoryObserver* observer)
    {
        sHistoryObservers[(IntPtr)self].Remove((IntPtr)observer);
    }

    // Shot editor.

    internal static AutoCam.DynamicIcon2D* GetShotIcon(AutoCam.ShotEditor* self) { return null; }
    internal static AutoCam.Sequence* GetShotSequence(AutoCam.ShotEditor* self) { return null; }
    internal static void ShotEditor_PreviewShot(AutoCam.ShotEditor* self, bool looped) { }
    internal static void ShotEditor_ResetCamera(AutoCam.ShotEditor* self) { }
    internal static bool ShotEditor_ResetParameters(AutoCam.ShotEditor* self) { return false; }
    internal static bool ShotEditor_CanRecordWalk(AutoCam.ShotEditor* self) { return false; }
    internal static void ShotEditor_RecordWalk(AutoCam.ShotEditor* self) { }
    internal static bool ShotEditor_GetIsRecordingWalk(AutoCam.ShotEditor* self) { return false; }
    internal static void ShotEditor_CancelRecordWalk(AutoCam.ShotEditor* self) { }
    internal static void ShotEditor_SetStoryboard(AutoCam.ShotEditor* self, AutoCam.Storyboard* storyboard) { }
    internal static AutoCam.ShotSpecification* ShotEditor_GetShot(AutoCam.ShotEditor* self) { return null; }
    internal static void ShotEditor_SaveChanges(AutoCam.ShotEditor* self) { }
}
