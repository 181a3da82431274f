// Stand-in for WPF's System.Windows names in PresentationCore that the parts' run paths touch:
// a UI element's visibility.
namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Hidden,
        Collapsed
    }
}
