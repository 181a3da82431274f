// Stand-in for the platform's Freeway names, the ones part 019 uses: the identifiers of the body modification
// commands, of the triad's and the grab handles' modifier components, and of glyph tool tips.
namespace Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names
{
    public static partial class Commands
    {
        public const string BooleanCommand = "BooleanCommand";
        public const string DraftFaceCommand = "DraftFaceCommand";
        public const string EdgeEvaluationCommand = "EdgeEvaluationCommand";
        public const string EditEdgeCommand = "EditEdgeCommand";
        public const string EnclosureCommand = "EnclosureCommand";
        public const string FormSymmetryCommand = "FormSymmetryCommand";
        public const string InsertEdgeCommand = "InsertEdgeCommand";
        public const string MaterialCommand = "MaterialCommand";
        public const string MoveCommand = "MoveCommand";
        public const string PlanarizeCommand = "PlanarizeCommand";
        public const string ScaleCommand = "ScaleCommand";
    }

    public static partial class ModifierIdentification
    {
        public const string DraftAngleToolTip = "DraftAngleToolTip";
        public const string FreewayTriadAxisXId = "FreewayTriadAxisXId";
        public const string FreewayTriadAxisYId = "FreewayTriadAxisYId";
        public const string FreewayTriadAxisZId = "FreewayTriadAxisZId";
        public const string FreewayTriadOriginId = "FreewayTriadOriginId";
        public const string FreewayTriadPlaneXYId = "FreewayTriadPlaneXYId";
        public const string FreewayTriadPlaneXZId = "FreewayTriadPlaneXZId";
        public const string FreewayTriadPlaneYZId = "FreewayTriadPlaneYZId";
        public const string FreewayTriadRotationXId = "FreewayTriadRotationXId";
        public const string FreewayTriadRotationYId = "FreewayTriadRotationYId";
        public const string FreewayTriadRotationZId = "FreewayTriadRotationZId";
        public const string LinearGrabHandleId = "LinearGrabHandleId";
        public const string RotationalGrabHandleId = "RotationalGrabHandleId";
    }

    public static partial class GlyphNames
    {
        public const string EditEdgeStraightenGlyphToolTip = "EditEdgeStraightenGlyphToolTip";
        public const string EditEdgeTriadGlyphToolTip = "EditEdgeTriadGlyphToolTip";
    }
}
