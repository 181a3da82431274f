/*
 * Event group that carries the evaluator-dirtied notification, raised through FireEvaluatorDirtied
 * and identified by a fixed string.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Interfaces.Events
{
	public class EvaluationNetworkEvents : Framework.Events.Events
	{
		private EvaluationNetworkEventHandler mEvaluatorDirtied;
		public event EvaluationNetworkEventHandler OnEvaluatorDirtied
		{
			add
			{
				// Subscription goes through the base class's listener helpers rather than plain
				// delegate combination.
				this.mEvaluatorDirtied = (EvaluationNetworkEventHandler)IncrementListeners(this.mEvaluatorDirtied, value);
			}
			remove
			{
				this.mEvaluatorDirtied = (EvaluationNetworkEventHandler)DecrementListeners(this.mEvaluatorDirtied, value);
			}
		}

		public void FireEvaluatorDirtied(EvaluationNetworkEventContext ctx)
		{
			// Nothing is raised when there are no listeners or the group is disabled. The call is
			// skipped, not queued.
			if (this.mEvaluatorDirtied != null && this.Enabled)
			{
				this.mEvaluatorDirtied(ctx);
			}
		}

		protected override void OnEnabled()
		{
		}

		protected override void OnDisabled()
		{
		}

		public override string UniqueIdentifier
		{
			get
			{
				return "Catalyst-Events-EvaluationNetwork";
			}
		}

		internal EvaluationNetworkEvents(IApplication application) : base(application)
		{
		}
	}
}
