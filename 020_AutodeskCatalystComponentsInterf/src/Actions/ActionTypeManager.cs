/*
 * Keeps the set of registered action types and an index from each trait type an action type
 * declares to that action type. RegisterType and UnregisterType update both in step. Query and
 * IsRecognizedTrait read only the index, so a trait is matched by its type alone.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Interfaces.Actions
{
	/// <summary>
	/// Handles the registration and creation of action traits.
	/// </summary>
	public class ActionTypeManager
	{
		public ActionTypeManager()
		{
			this.mRegisteredActionTypes = new ActionTypes();
			this.mActionTypeFactory = new ActionTypeFactory();
			this.mActionTypesByTraitType = new Dictionary<ITraitType, ActionType>();
		}

		public ActionTypes RegisteredActionTypes
		{
			get
			{
				return this.mRegisteredActionTypes;
			}
		}

		public ActionTypeFactory Factory
		{
			get
			{
				return this.mActionTypeFactory;
			}
		}

		/// <summary>
		/// Dictionary.Add throws if a trait type is already indexed. By then the action type itself
		/// and any earlier trait types of it are already registered.
		/// </summary>
		public void RegisterType(ActionType actionType)
		{
			this.mRegisteredActionTypes.Register(actionType);

			foreach (ITraitType registeredType in actionType.RegisteredTraitTypes)
			{
				this.mActionTypesByTraitType.ContainsKey(registeredType);
				this.mActionTypesByTraitType.Add(registeredType, actionType);
			}
		}

		public void UnregisterType(ActionType actionType)
		{
			this.mRegisteredActionTypes.Unregister(actionType);
			// Each declared trait type key is removed, whatever action type it currently maps to.
			foreach (ITraitType registeredType in actionType.RegisteredTraitTypes)
			{
				if (this.mActionTypesByTraitType.ContainsKey(registeredType))
				{
					this.mActionTypesByTraitType.Remove(registeredType);
				}
			}
		}
		
		public bool IsRecognizedTrait(ITrait trait)
		{
			// A trait counts only when its type is indexed and its owner implements IActionOwner.
			if (this.mActionTypesByTraitType.ContainsKey(trait.Type) && trait.Owner is IActionOwner)
			{
				return true;
			}
			return false;
		}

		public ActionType Query(ITraitType traitType)
		{
			if (this.mActionTypesByTraitType.ContainsKey(traitType))
			{
				return this.mActionTypesByTraitType[traitType];
			}

			return null;
		}

		public ActionType Query(ITrait trait)
		{
			ITraitType type = trait.Type;
			return this.Query(type);
		}

		private ActionTypes mRegisteredActionTypes;

		private ActionTypeFactory mActionTypeFactory;

		private Dictionary<ITraitType, ActionType> mActionTypesByTraitType;
	}
}
