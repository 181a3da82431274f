namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Glyph behavior of an option that shows no glyph: it only follows the active option.
    /// </summary>
    public class OptionNoGlyphBehavior : OptionGlyphImplementation
    {
    }

    /// <summary>
    /// Modifier behavior of an option that shows no modifier: it only follows the active option.
    /// </summary>
    public class OptionNoModifierBehavior : OptionModifierImplementation
    {
    }
}
