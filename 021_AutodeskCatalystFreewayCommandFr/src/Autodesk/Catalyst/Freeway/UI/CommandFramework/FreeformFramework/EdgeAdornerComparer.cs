using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Adorners;

namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework
{
	/// <summary>
	/// Comparer of FreewayLineHighlightAdorner that are attached to an Edge object
	/// </summary>
	class EdgeAdornerComparer : IEqualityComparer<FreewayLineHighlightAdorner>
	{
		/// <summary>
		/// Test of 2 objects for equality.
		/// The test is performed on the objects of the AdornedObject
		/// </summary>
		/// <param name="a1">the first value to compare</param>
		/// <param name="a2">the second value to compare</param>
		/// <returns>True if a1 and a2 adorn the same object</returns>
		public bool Equals(FreewayLineHighlightAdorner a1, FreewayLineHighlightAdorner a2)
		{
			// A null adorner never equals anything, not even another null.
			if (a1 == null || a2 == null)
				return false;

			// Only the adorned objects are compared, not the adorners' own state.
			return a1.AdornedObject.Object == a2.AdornedObject.Object;
		}

		/// <summary>
		/// Returns a hashcode for a FreewayLineHighlightAdorner object.
		/// If the AdornedObject is not an edge then the hashcode of the adorner is returned,
		/// otherwise the hashcode of the edge is returned
		/// </summary>
		/// <param name="a">the FreewayLineHighlightAdorner to test</param>
		/// <returns>The hashcode for the object</returns>
		public int GetHashCode(FreewayLineHighlightAdorner a)
		{
			// Adorners on the same edge must hash alike so hashed collections can find and merge
			// their duplicate highlights.
			Edge e = a.AdornedObject.Object as Edge;
			if (e == null)
			{
				// Adorners on anything other than an edge hash by the adorner itself, so each one
				// usually stays separate.
				return a.GetHashCode();
			}
			return e.GetHashCode();
		}
	}
}
