namespace Autodesk.Catalyst.Components.Interfaces.Events
{
	public delegate void EvaluationNetworkEventHandler(EvaluationNetworkEventContext ctx);

	/// <summary>
	/// What an evaluation network event reports.
	/// </summary>
	public class EvaluationNetworkEventContext
	{
	}
}
