// Stand-in for the platform's Freeway names, the ones part 019 uses: the identifiers of the body modification
// commands and of glyph tool tips.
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

    public static partial class GlyphNames
    {
        public const string EditEdgeStraightenGlyphToolTip = "EditEdgeStraightenGlyphToolTip";
        public const string EditEdgeTriadGlyphToolTip = "EditEdgeTriadGlyphToolTip";
    }
}
