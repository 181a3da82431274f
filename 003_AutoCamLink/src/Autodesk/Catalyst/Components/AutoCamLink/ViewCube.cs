namespace Autodesk.Catalyst.Components.AutoCamLink
{
    /// <summary>
    /// The view cube whose settings ViewCubeParameters views.
    /// </summary>
    public class ViewCube
    {
    }
}
