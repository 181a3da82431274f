using Autodesk.Catalyst.Freeway.Components.UCFreeformInterface;

namespace Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel
{
public partial class FITransformEdgeController
{
	public unsafe FITransformEdgeController()
	{
		m_ctrl = UCTransformEdgeController.Create();
	}

	/// <summary>
	/// Deletes the native controller once; later calls find it null.
	/// </summary>
	private unsafe void FullNativeCleanup()
	{
		if ( m_ctrl != null ) {
			UCTransformEdgeController.Delete( m_ctrl );
			m_ctrl = null;
		}
	}

	/// <summary>
	/// The controller holds no managed objects, so an explicit dispose releases the native one.
	/// </summary>
	private void ReleaseManagedResources()
	{
		FullNativeCleanup();
	}
}
}
