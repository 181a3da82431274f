namespace Autodesk.Catalyst.Components.AutoCamLink
{
    /// <summary>
    /// Opens the menus the toolkit asks for; set on AcRenderer.MenuProvider.
    /// </summary>
    public interface IMenuProvider
    {
        /// <summary>
        /// Opens the given menu; returns true when it was opened.
        /// </summary>
        bool OpenMenu(eMenuID_t menu);

        /// <summary>
        /// Opens the UCS menu centred at the given client point; returns true when it was opened.
        /// </summary>
        bool OpenUCSMenu(int centerX, int centerY);
    }
}
