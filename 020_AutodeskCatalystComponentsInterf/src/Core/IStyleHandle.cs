namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// A handle through which a document refers to a style.
	/// </summary>
	public interface IStyleHandle
	{
	}
}
