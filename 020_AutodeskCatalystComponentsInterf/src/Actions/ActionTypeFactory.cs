namespace Autodesk.Catalyst.Components.Interfaces.Actions
{
	/// <summary>
	/// Creates actions of the registered action types.
	/// </summary>
	public class ActionTypeFactory
	{
	}
}
