using System;
using aiForm;

namespace Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel
{
public partial class FIEndPointManipulator
{
    /// <summary>
    /// An end point of the edit-edge controller's curve; isLine tells whether that curve is a line.
    /// </summary>
    public unsafe FIEndPointManipulator( FIEditEdgeController context, bool isLine )
    {
        m_bIsLine = isLine;
        m_pEndPointManip = EndPointManip.Create( context.GetEditEdgeController(), isLine );
    }

    ~FIEndPointManipulator()
    {
        Dispose( false );
    }

    protected unsafe virtual void Dispose( bool disposing )
    {
        if ( m_pEndPointManip != null )
        {
            EndPointManip.Delete( m_pEndPointManip );
            m_pEndPointManip = null;
        }
    }
}
}
