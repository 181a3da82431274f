using Autodesk.Catalyst.Freeway.Components.UCFreeformInterface;

namespace Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel
{
/// <summary>
/// The curve-net controller of an edit-edge session; owns its native controller.
/// </summary>
public partial class FIEditEdgeController : FICurveNetController
{
    protected unsafe UCEditEdgeController* m_ctrl;

    public unsafe FIEditEdgeController()
    {
        m_ctrl = UCEditEdgeController.Create();
    }

    // get back the object behind the interface
    public unsafe UCEditEdgeController* GetEditEdgeController()
    {
        return m_ctrl;
    }

    public unsafe override UCCurveNetController* GetController()
    {
        return (UCCurveNetController*)m_ctrl;
    }

    /// <summary>
    /// The native controller is released on either path; only the pointer is managed state.
    /// </summary>
    protected unsafe override void Dispose(bool e)
    {
        try
        {
            if ( m_ctrl != null )
            {
                UCEditEdgeController.Delete( m_ctrl );
                m_ctrl = null;
            }
        }
        finally
        {
            base.Dispose( e );
        }
    }
}
}
