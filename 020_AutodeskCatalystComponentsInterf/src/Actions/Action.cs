namespace Autodesk.Catalyst.Components.Interfaces.Actions
{
	/// <summary>
	/// An action offered on its owner, created by its action type.
	/// </summary>
	public abstract class Action
	{
		protected Action(IActionOwner owner)
		{
			this.mOwner = owner;
		}

		public IActionOwner Owner
		{
			get
			{
				return this.mOwner;
			}
		}

		public abstract ActionType Type { get; }

		private IActionOwner mOwner;
	}
}
