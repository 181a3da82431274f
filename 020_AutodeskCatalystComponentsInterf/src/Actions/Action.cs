using System.Collections.Generic;
using System.Drawing;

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
			this.mActionTraits = new List<ActionTrait>();
		}

		public IActionOwner Owner
		{
			get
			{
				return this.mOwner;
			}
		}

		public abstract ActionType Type { get; }

		/// <summary>
		/// The image shown for the action; none by default.
		/// </summary>
		public virtual Bitmap DisplayImage
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// The traits of the owner the action works on.
		/// </summary>
		public IList<ActionTrait> ActionTraits
		{
			get
			{
				return this.mActionTraits;
			}
		}

		/// <summary>
		/// Whether the action can be run; an action is valid unless its type says otherwise.
		/// </summary>
		public virtual bool Valid
		{
			get
			{
				return true;
			}
		}

		private IActionOwner mOwner;

		private List<ActionTrait> mActionTraits;
	}
}
