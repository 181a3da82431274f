using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// An asset holding styles, stored through its style provider.
	/// </summary>
	public interface IStyleAsset
	{
		IStorageProvider StyleProvider { get; }
	}
}
