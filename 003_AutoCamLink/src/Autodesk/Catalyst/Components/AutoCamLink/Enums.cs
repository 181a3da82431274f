namespace Autodesk.Catalyst.Components.AutoCamLink
{
    /// <summary>
    /// Camera operation types; values cross to and from the native operation type by cast.
    /// </summary>
    public enum eOperationType_t
    {
        All,
    }

    /// <summary>
    /// Camera projection, stored as an int at byte 144 of the camera parameters.
    /// </summary>
    public enum eProjectionType_t
    {
    }

    /// <summary>
    /// Camera position of a shot relative to its center of interest; cast to the native value.
    /// </summary>
    public enum eTargetCamPos_t
    {
    }

    /// <summary>
    /// Menus the toolkit asks the menu provider to open; cast from the native menu ID.
    /// </summary>
    public enum eMenuID_t
    {
    }

    /// <summary>
    /// Keys the steering wheel reports; cast from the native key ID.
    /// </summary>
    public enum eKeyID_t
    {
    }
}
