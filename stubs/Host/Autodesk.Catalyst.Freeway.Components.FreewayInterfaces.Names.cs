// Stand-in for the platform's Freeway names (Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names):
// the identifiers of commands, glyphs, marking-menu and UI items and of the modifiers and their handles, as
// the parts read them; each identifier is its own name. Not the real API.
namespace Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names
{
    public static partial class Commands
    {
        public const string RevolveCommand = "RevolveCommand";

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

    public static partial class GlyphNames
    {
        public const string OptionCmdStateGlyph = "OptionCmdStateGlyph";
        public const string RectangularPatternGlyph = "RectangularPatternGlyph";

        public const string EditEdgeStraightenGlyphToolTip = "EditEdgeStraightenGlyphToolTip";
        public const string EditEdgeTriadGlyphToolTip = "EditEdgeTriadGlyphToolTip";
    }

    public static partial class MarkingMenuNames
    {
        public const string CancelItem = "CancelItem";
    }

    public static partial class UiNames
    {
        public const string PillClose = "PillClose";
    }

    public static partial class ModifierIdentification
    {
        public const string AliasCurveHandleId = "AliasCurveHandleId";
        public const string AliasPointGrabHandleId = "AliasPointGrabHandleId";
        public const string ChamferAngleValueModifierId = "ChamferAngleValueModifierId";
        public const string ChamferEqualDistLinearGrabHandleId = "ChamferEqualDistLinearGrabHandleId";
        public const string ChamferEqualDistModifierId = "ChamferEqualDistModifierId";
        public const string CircleDiaDefinerId = "CircleDiaDefinerId";
        public const string CircleDiaModifierId = "CircleDiaModifierId";
        public const string CircularPatternCountGrabHandleId = "CircularPatternCountGrabHandleId";
        public const string CircularPatternCountModifierId = "CircularPatternCountModifierId";
        public const string CurvatureCombHandleId = "CurvatureCombHandleId";
        public const string CurvatureMinMaxRadiusHandleId = "CurvatureMinMaxRadiusHandleId";
        public const string CurvatureOutlineHandleId = "CurvatureOutlineHandleId";
        public const string CurvatureShadeHandleId = "CurvatureShadeHandleId";
        public const string DraftAngleToolTip = "DraftAngleToolTip";
        public const string FilletRadiusModifierId = "FilletRadiusModifierId";
        public const string FilletSketchRadiusModifierId = "FilletSketchRadiusModifierId";
        public const string FreewayDiadAxisXId = "FreewayDiadAxisXId";
        public const string FreewayDiadAxisYId = "FreewayDiadAxisYId";
        public const string FreewayDiadModifierId = "FreewayDiadModifierId";
        public const string FreewayDiadPlaneXYId = "FreewayDiadPlaneXYId";
        public const string FreewayTriadAxisXId = "FreewayTriadAxisXId";
        public const string FreewayTriadAxisYId = "FreewayTriadAxisYId";
        public const string FreewayTriadAxisZId = "FreewayTriadAxisZId";
        public const string FreewayTriadModifierId = "FreewayTriadModifierId";
        public const string FreewayTriadOriginId = "FreewayTriadOriginId";
        public const string FreewayTriadPlaneXYId = "FreewayTriadPlaneXYId";
        public const string FreewayTriadPlaneXZId = "FreewayTriadPlaneXZId";
        public const string FreewayTriadPlaneYZId = "FreewayTriadPlaneYZId";
        public const string FreewayTriadRotationXId = "FreewayTriadRotationXId";
        public const string FreewayTriadRotationYId = "FreewayTriadRotationYId";
        public const string FreewayTriadRotationZId = "FreewayTriadRotationZId";
        public const string LinearDistanceModifierId = "LinearDistanceModifierId";
        public const string LinearGrabHandleId = "LinearGrabHandleId";
        public const string PathPatternCountModifierId = "PathPatternCountModifierId";
        public const string PointOnPathGrabHandleId = "PointOnPathGrabHandleId";
        public const string PointOnPathModifierId = "PointOnPathModifierId";
        public const string PointOnPlaneDefinitionModifierId = "PointOnPlaneDefinitionModifierId";
        public const string PointOnPlaneGrabHandleId = "PointOnPlaneGrabHandleId";
        public const string PullDirectionGrabHandleId = "PullDirectionGrabHandleId";
        public const string RectangularPatternCountUGrabHandleId = "RectangularPatternCountUGrabHandleId";
        public const string RectangularPatternCountUModifierId = "RectangularPatternCountUModifierId";
        public const string RectangularPatternCountVGrabHandleId = "RectangularPatternCountVGrabHandleId";
        public const string RectangularPatternCountVModifierId = "RectangularPatternCountVModifierId";
        public const string RotationalGrabHandleId = "RotationalGrabHandleId";
    }
}
