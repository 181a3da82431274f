/*
 * Exposes a native AutoCam.ViewCubeParameters struct, reached through a pointer, as managed
 * properties. Each getter reads the native field and each setter writes it at once, so nothing is
 * cached here and a change is seen by anything else holding the same pointer. Enum properties cast
 * between matching managed and native enums by numeric value. Bool properties read the field's
 * byte directly, and color properties hand out ArrayFloat3 wrappers. The class allocates and frees
 * nothing, and it keeps the ViewCube it was given referenced for as long as it lives.
 */
using System.Runtime.InteropServices;
using AutoCam;


namespace Autodesk.Catalyst.Components.AutoCamLink
{
    public class ViewCubeParameters
    {
        /// <summary>
        /// Internal, so only code in this assembly builds one, handing over the parent ViewCube and
        /// a pointer into native memory. Neither argument is checked for null. Every property
        /// dereferences rNative, so the pointer must stay valid for as long as this wrapper is
        /// used.
        /// </summary>
        internal unsafe ViewCubeParameters(ViewCube mpParent, AutoCam.ViewCubeParameters* rNative)
        {
            _mpParent = mpParent;
            // The pointer is stored as given, so every property writes straight into the struct
            // the caller pointed at.
            _rNative = rNative;
        }

        /// <summary>
        /// The casts carry the underlying integer across unchanged, so eSize_t must list its
        /// members in the native order. A value outside the enum's range is stored without a check.
        /// </summary>
        public unsafe eSize_t size { set { _rNative->size = ( AutoCam.ViewCubeParameters.eSize_t ) value; } get { return (eSize_t)_rNative->size; } }
        /// <summary>
        /// Like the other numeric setters, this writes the value as given, with no clamping or
        /// validation, so zero, negative or NaN values reach the native struct unchanged.
        /// </summary>
        public unsafe double sizeToView_x { set        { _rNative->sizeToView_x = value; } get { return _rNative->sizeToView_x; } }
        public unsafe double sizeToView_y { set        { _rNative->sizeToView_y = value; } get { return _rNative->sizeToView_y; } }
        /// <summary>
        /// The cast back from native is unchecked as well, so a native value outside 0..3 reads as
        /// an unnamed eLocation_t rather than failing.
        /// </summary>
        public unsafe eLocation_t screenLocation { set        { _rNative->screenLocation = ( AutoCam .ViewCubeParameters .eLocation_t ) value; } get { return (eLocation_t)_rNative->screenLocation; } }
        public unsafe float minOpacity { set        { _rNative->minOpacity = value; } get { return _rNative->minOpacity; } }
        
        /// <summary>
        /// The getter reads the single byte at the field's address and tests it against zero, so
        /// any nonzero byte counts as true, not only 1. The U1 attributes marshal the value as one
        /// byte. The same pattern repeats for each bool property below.
        /// </summary>
        public unsafe bool visible { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->visible = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->visible != 0; } }

        public unsafe bool autoHideUCSMenu { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->autoHideUCSMenu = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->autoHideUCSMenu != 0; } }
        /// <summary>
        /// The four screen-size integers are separate fields, and no ordering is enforced between
        /// them; for example, setting tinyScreenSize above largeScreenSize is accepted here.
        /// </summary>
        public unsafe int largeScreenSize { set        { _rNative->largeScreenSize = value; } get { return _rNative->largeScreenSize; } }
        public unsafe int normalScreenSize { set        { _rNative->normalScreenSize = value; } get { return _rNative->normalScreenSize; } }
        public unsafe int smallScreenSize { set        { _rNative->smallScreenSize = value; } get { return _rNative->smallScreenSize; } }
        public unsafe int tinyScreenSize { set        { _rNative->tinyScreenSize = value; } get { return _rNative->tinyScreenSize; } }
        
        public unsafe bool drawOverlay { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->drawOverlay = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->drawOverlay != 0; } }
        
        public unsafe bool drawHomeButton { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->drawHomeButton = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->drawHomeButton != 0; } }
        
        public unsafe bool drawUCSMenu { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->drawUCSMenu = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->drawUCSMenu != 0; } }
        
        public unsafe bool drawLabels { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->drawLabels = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->drawLabels != 0; } }
        
        public unsafe bool drawSelectedFace { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->drawSelectedFace = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->drawSelectedFace != 0; } }

        public unsafe bool drawClosestFace { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->drawClosestFace = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->drawClosestFace != 0; } }

        public unsafe bool drawCompass { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->drawCompass = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->drawCompass != 0; } }

        public unsafe bool selectParts { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->selectParts = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->selectParts != 0; } }

        public unsafe bool selectFacesOnly { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->selectFacesOnly = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->selectFacesOnly != 0; } }

        public unsafe bool overlayAlwaysOn { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->overlayAlwaysOn = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->overlayAlwaysOn != 0; } }

        public unsafe bool dragEnable { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->dragEnable = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->dragEnable != 0; } }

        public unsafe bool dragSnap { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->dragSnap = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->dragSnap != 0; } }

        public unsafe bool dragSnapSmooth { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->dragSnapSmooth = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->dragSnapSmooth != 0; } }
        /// <summary>
        /// An int with no bound checked here, so zero or a negative value is written as given.
        /// </summary>
        public unsafe int dragDeadzone { set        { _rNative->dragDeadzone = value; } get { return _rNative->dragDeadzone; } }
        /// <summary>
        /// The size, offset and opacity floats from here on are each copied straight to and from
        /// their native field, and none is clamped or scaled on the way.
        /// </summary>
        public unsafe float faceSize { set        { _rNative->faceSize = value; } get { return _rNative->faceSize; } }
        public unsafe float edgeSize { set        { _rNative->edgeSize = value; } get { return _rNative->edgeSize; } }
        public unsafe float gapSize { set        { _rNative->gapSize = value; } get { return _rNative->gapSize; } }
        public unsafe float arrowSize { set        { _rNative->arrowSize = value; } get { return _rNative->arrowSize; } }
        public unsafe float arrowOffset { set        { _rNative->arrowOffset = value; } get { return _rNative->arrowOffset; } }
        public unsafe float shadowSize { set        { _rNative->shadowSize = value; } get { return _rNative->shadowSize; } }
        public unsafe float shadowOffset { set        { _rNative->shadowOffset = value; } get { return _rNative->shadowOffset; } }
        public unsafe float compassSize { set        { _rNative->compassSize = value; } get { return _rNative->compassSize; } }
        public unsafe float compassOffset { set        { _rNative->compassOffset = value; } get { return _rNative->compassOffset; } }
        public unsafe float compassAngle { set        { _rNative->compassAngle = value; } get { return _rNative->compassAngle; } }
        public unsafe float overlayArrowSize { set        { _rNative->overlayArrowSize = value; } get { return _rNative->overlayArrowSize; } }
        public unsafe float overlayHomeSize { set        { _rNative->overlayHomeSize = value; } get { return _rNative->overlayHomeSize; } }
        public unsafe float overlayHomeOffsetX { set        { _rNative->overlayHomeOffsetX = value; } get { return _rNative->overlayHomeOffsetX; } }
        public unsafe float overlayHomeOffsetY { set        { _rNative->overlayHomeOffsetY = value; } get { return _rNative->overlayHomeOffsetY; } }
        public unsafe float overlayHomeOffsetWithCompassX { set        { _rNative->overlayHomeOffsetWithCompassX = value; } get { return _rNative->overlayHomeOffsetWithCompassX; } }
        public unsafe float overlayHomeOffsetWithCompassY { set        { _rNative->overlayHomeOffsetWithCompassY = value; } get { return _rNative->overlayHomeOffsetWithCompassY; } }
        public unsafe float overlayUCSOffsetX { set        { _rNative->overlayUCSOffsetX = value; } get { return _rNative->overlayUCSOffsetX; } }
        public unsafe float overlayUCSOffsetY { set        { _rNative->overlayUCSOffsetY = value; } get { return _rNative->overlayUCSOffsetY; } }
        public unsafe float overlayUCSOffsetWithCompassX { set        { _rNative->overlayUCSOffsetWithCompassX = value; } get { return _rNative->overlayUCSOffsetWithCompassX; } }
        public unsafe float overlayUCSOffsetWithCompassY { set        { _rNative->overlayUCSOffsetWithCompassY = value; } get { return _rNative->overlayUCSOffsetWithCompassY; } }
        
        /// <summary>
        /// The color properties have no setter, and each read builds a new ArrayFloat3 from this
        /// wrapper and the native field. Two reads therefore give two distinct wrapper objects, so
        /// compare their contents rather than their references.
        /// </summary>
        public unsafe ArrayFloat3 colorFace { get { return new ArrayFloat3(this, _rNative->colorFace); } }
        public unsafe ArrayFloat3 colorFaceSelected { get { return new ArrayFloat3(this, _rNative->colorFaceSelected); } }
        public unsafe ArrayFloat3 colorFaceClosest { get { return new ArrayFloat3(this, _rNative->colorFaceClosest); } }
        public unsafe ArrayFloat3 colorEdge { get { return new ArrayFloat3(this, _rNative->colorEdge); } }
        public unsafe ArrayFloat3 colorEdgeSelected { get { return new ArrayFloat3(this, _rNative->colorEdgeSelected); } }
        public unsafe ArrayFloat3 colorEdgeClosest { get { return new ArrayFloat3(this, _rNative->colorEdgeClosest); } }
        public unsafe ArrayFloat3 colorText { get { return new ArrayFloat3(this, _rNative->colorText); } }
        public unsafe float opacityShadow { set        { _rNative->opacityShadow = value; } get { return _rNative->opacityShadow; } }
        public unsafe float opacityCompass { set        { _rNative->opacityCompass = value; } get { return _rNative->opacityCompass; } }
        public unsafe float opacityText { set        { _rNative->opacityText = value; } get { return _rNative->opacityText; } }
        /// <summary>
        /// This duration is a float, unlike the double durations on ShotSpecification, so assigning
        /// a double to it needs an explicit cast.
        /// </summary>
        public unsafe float transitionDuration { set        { _rNative->transitionDuration = value; } get { return _rNative->transitionDuration; } }
        public unsafe float dragMultiplier { set        { _rNative->dragMultiplier = value; } get { return _rNative->dragMultiplier; } }

        public unsafe bool zoomToFitScene { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->zoomToFitScene = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->zoomToFitScene != 0; } }

        public unsafe bool preserveSceneUp { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->preserveSceneUp = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->preserveSceneUp != 0; } }

        public unsafe bool orientToUCS { [param: MarshalAs(UnmanagedType.U1)] set        { _rNative->orientToUCS = value; } [return: MarshalAs(UnmanagedType.U1)] get { return *(byte*)&_rNative->orientToUCS != 0; } }
        public unsafe float viewFOV { set        { _rNative->viewFOV = value; } get { return _rNative->viewFOV; } }
        public unsafe float viewScale { set        { _rNative->viewScale = value; } get { return _rNative->viewScale; } }
        public unsafe float viewOffsetX { set        { _rNative->viewOffsetX = value; } get { return _rNative->viewOffsetX; } }
        public unsafe float viewOffsetY { set        { _rNative->viewOffsetY = value; } get { return _rNative->viewOffsetY; } }
        public unsafe float viewScaleFactorCompass { set        { _rNative->viewScaleFactorCompass = value; } get { return _rNative->viewScaleFactorCompass; } }
        /// <summary>
        /// The screen offsets are ints, unlike the float view offsets above, so fractional values
        /// cannot be stored in them.
        /// </summary>
        public unsafe int screenOffsetX { set        { _rNative->screenOffsetX = value; } get { return _rNative->screenOffsetX; } }
        public unsafe int screenOffsetY { set        { _rNative->screenOffsetY = value; } get { return _rNative->screenOffsetY; } }

        /// <summary>
        /// Values map to the native size enum by position, with Automatic as 0 and Large as 4.
        /// Because size casts without translation, inserting or reordering members would change
        /// which native size each name selects.
        /// </summary>
        public enum eSize_t
        {
            Automatic,
            Tiny,           // very small cube
            Small,          // small cube
            Normal,         // normal size cube
            Large,          // very large cube
        }

        /// <summary>
        /// Values map to the native location enum by position, from TopRight as 0 through
        /// BottomLeft as 3. The order must stay in step with the native declaration for
        /// screenLocation to round-trip.
        /// </summary>
        public enum eLocation_t
        {
            TopRight,
            BottomRight,
            TopLeft,
            BottomLeft
        }

        /// <summary>
        /// Holding this reference keeps the parent ViewCube object reachable by the garbage
        /// collector for as long as this wrapper is reachable.
        /// </summary>
        private ViewCube _mpParent;
        /// <summary>
        /// Nothing in this class frees this pointer, and there is no Dispose or finalizer, so its
        /// lifetime is governed outside this wrapper.
        /// </summary>
        private unsafe AutoCam.ViewCubeParameters* _rNative;
    }
}
