namespace Autodesk.Catalyst.Components.OGSLink
{
    internal class AmbientOcclusionSort
    {
    }

    internal class PreSelectHighlightSort
    {
    }

    internal class PreSelectHighlightSortOld
    {
    }

    internal class SelectionHighlightSort
    {
    }

    internal class SelectionHighlightSortOld
    {
    }
}
