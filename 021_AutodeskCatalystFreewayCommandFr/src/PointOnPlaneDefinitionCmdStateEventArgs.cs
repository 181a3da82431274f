/*
 * Carries a point-on-plane command state to event handlers: the constructor stores a context
 * value, a point and a plane in public fields that subscribers read directly.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using System;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class PointOnPlaneDefinitionCmdStateEventArgs : CommandStateEventArgs
    {
        /// <summary>
        /// These are public fields rather than properties, so any handler that receives these args
        /// can read or overwrite them.
        /// </summary>
        public Plane                                        mPlane;
        public Point3d										mPointOnPlane;
        public CmdEventContext                              mCmdEventContext;

        #region Constructor
        /// <summary>
        /// The parameters come in context, point, plane order, which is the reverse of the field
        /// declarations.
        /// </summary>
        public PointOnPlaneDefinitionCmdStateEventArgs 
                                                 (
                                                    CmdEventContext                 context,
                                                    Point3d                         pointOnPlane,
                                                    Plane                           plane
                                                 ) 
        {
            this.mCmdEventContext   = context;
            this.mPointOnPlane      = pointOnPlane;
            this.mPlane             = plane;

        }
        #endregion

        #region Enum(s)
        /// <summary>
        /// Nested, so outside code refers to it as
        /// PointOnPlaneDefinitionCmdStateEventArgs.CmdEventContext.
        /// </summary>
        public enum CmdEventContext
        {
            Idle,
            PointOnPlaneChanging,
            PointOnPlaneChanged,
        }
        #endregion

    }
}
