using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
	/// <summary>
	/// A step run on each object loaded from an older document, to bring it up to date.
	/// </summary>
	public abstract class Migrator
	{
		public abstract void Migrate(IStorageObject storageObject);
	}
}
