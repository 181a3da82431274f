using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Interfaces.Actions
{
	/// <summary>
	/// A trait of the owner that an action works on, as it currently stands.
	/// </summary>
	public class ActionTrait
	{
		public ActionTrait(ITrait currentTrait)
		{
			this.mCurrentTrait = currentTrait;
		}

		public ITrait CurrentTrait
		{
			get
			{
				return this.mCurrentTrait;
			}
			set
			{
				this.mCurrentTrait = value;
			}
		}

		private ITrait mCurrentTrait;
	}
}
