using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Utils
{
    /// <summary>
    /// Text shown for the values of component properties.
    /// </summary>
    public static class PropertyLocalization
    {
        /// <summary>
        /// The override of the property when it has one, else its own value; with
        /// useOriginalValue the property's own value whatever its override.
        /// </summary>
        public static string GetPropertyDisplayValue(Property property, bool useOriginalValue)
        {
            object value = (property.HasOverride && !useOriginalValue) ? property.OverrideValue : property.Value;
            return value == null ? null : value.ToString();
        }
    }
}
