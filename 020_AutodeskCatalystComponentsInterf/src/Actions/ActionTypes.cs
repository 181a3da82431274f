/*
 * Keeps the registered action types in registration order. Register adds a duplicate again, and
 * Unregister removes only the first matching entry.
 */
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Actions
{
	/// <summary>
	/// The registered action types.
	/// </summary>
	public class ActionTypes
	{
		public void Register(ActionType actionType)
		{
			this.mActionTypes.Add(actionType);
		}

		public void Unregister(ActionType actionType)
		{
			this.mActionTypes.Remove(actionType);
		}

		private List<ActionType> mActionTypes = new List<ActionType>();
	}
}
