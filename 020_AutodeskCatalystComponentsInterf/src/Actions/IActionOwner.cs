namespace Autodesk.Catalyst.Components.Interfaces.Actions
{
	/// <summary>
	/// An object on which actions are offered.
	/// </summary>
	public interface IActionOwner
	{
	}
}
