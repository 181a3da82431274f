using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.Components.UCFreeformInterface;

namespace Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel
{
/// <summary>
/// The curve-net controller of a planarize session; owns its native controller.
/// </summary>
public partial class FIPlanarizeCurveController : FICurveNetController
{
    protected unsafe UCPlanarizeCurveController* m_ctrl;

    public unsafe FIPlanarizeCurveController()
    {
        m_ctrl = UCPlanarizeCurveController.Create();
    }

    public unsafe override UCCurveNetController* GetController()
    {
        return (UCCurveNetController*)m_ctrl;
    }

    /// <summary>
    /// The corners of the target plane's boundary; the points are left unchanged when there is no
    /// plane yet.
    /// </summary>
    public unsafe bool GetPlaneBoundary( ref Point3d corner1, ref Point3d corner2, ref Point3d corner3, ref Point3d corner4 )
    {
        awLinear.Point* corners = stackalloc awLinear.Point[ 4 ];
        if ( !m_ctrl->GetPlaneBoundary( corners ) )
        {
            return false;
        }
        corner1 = new Point3d( corners[ 0 ].x, corners[ 0 ].y, corners[ 0 ].z );
        corner2 = new Point3d( corners[ 1 ].x, corners[ 1 ].y, corners[ 1 ].z );
        corner3 = new Point3d( corners[ 2 ].x, corners[ 2 ].y, corners[ 2 ].z );
        corner4 = new Point3d( corners[ 3 ].x, corners[ 3 ].y, corners[ 3 ].z );
        return true;
    }

    /// <summary>
    /// The planarized curve as x, y, z triples for display.
    /// </summary>
    public unsafe bool GetCurveTessellationData( ref float[] coords )
    {
        aiForm.PointList points = new aiForm.PointList();
        if ( !m_ctrl->GetCurveTessellation( &points ) )
        {
            return false;
        }
        coords = new float[ points.m_nLength * 3 ];
        for ( int i = 0; i < points.m_nLength; i++ )
        {
            coords[ 3 * i ] = (float)points.m_pData[ i ].x;
            coords[ 3 * i + 1 ] = (float)points.m_pData[ i ].y;
            coords[ 3 * i + 2 ] = (float)points.m_pData[ i ].z;
        }
        return true;
    }

    protected unsafe override void Dispose(bool e)
    {
        try
        {
            if ( m_ctrl != null )
            {
                UCPlanarizeCurveController.Delete( m_ctrl );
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
