using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Interfaces.Actions
{
	/// <summary>
	/// A kind of action, offered on the objects whose traits are of the trait types it registers.
	/// </summary>
	public abstract class ActionType
	{
		protected ActionType(string uniqueIdentifier, string name)
		{
			this.mUniqueIdentifier = uniqueIdentifier;
			this.mName = name;
			this.mRegisteredTraitTypes = new List<ITraitType>();
		}

		public string UniqueIdentifier
		{
			get
			{
				return this.mUniqueIdentifier;
			}
		}

		public string Name
		{
			get
			{
				return this.mName;
			}
		}

		public IList<ITraitType> RegisteredTraitTypes
		{
			get
			{
				return this.mRegisteredTraitTypes;
			}
		}

		protected void RegisterTraitType(ITraitType traitType)
		{
			this.mRegisteredTraitTypes.Add(traitType);
		}

		/// <summary>
		/// Creates the action for the owner, or returns null when the owner does not take it.
		/// </summary>
		public abstract Action NewInstance(IActionOwner owner);

		private string mUniqueIdentifier;

		private string mName;

		private List<ITraitType> mRegisteredTraitTypes;
	}
}
