using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FITag;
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
    /// Gives the freeform kernel the sheet camera's view, taken into the edited body's space by
    /// transform, and the height of the sheet's view, from whose bottom the view points handed to
    /// the kernel are measured, so that dragging and snapping follow the view.
    /// </summary>
    public static unsafe void UpdateCamera( ModelSheet sheet, Matrix3d transform )
    {
        Vector3d direction = transform * sheet.ActiveCamera.Direction;
        Vector3d up = transform * sheet.ActiveCamera.Up;
        awLinear.Point d = new awLinear.Point();
        awLinear.Point u = new awLinear.Point();
        d.x = direction.x;
        d.y = direction.y;
        d.z = direction.z;
        u.x = up.x;
        u.y = up.y;
        u.z = up.z;
        aiForm.FreeformKernel.SetView( &d, &u, sheet.Scene.View.Dimensions.Height );
    }

    /// <summary>
    /// Whether the kernel can merge the second edge into the first, keeping curvature continuity,
    /// in the way given.
    /// </summary>
    public unsafe bool ValidForG2Merge( TagIdType edgeId, TagIdType mergeEdgeId, G2MergeType mergeType )
    {
        return m_ctrl->ValidForG2Merge( Edge( edgeId ), Edge( mergeEdgeId ), (int)mergeType );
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
