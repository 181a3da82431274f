using System;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Components.FIDCM2Solver;

namespace Autodesk.Catalyst.Freeway.Components.FIRequests
{
    /// <summary>
    /// The request to update a one circle radial 3DA dimension
    /// </summary>
    public class FIOneCircleRadial3DAUpdateRequest : FIBaseDimensionRequest
    {
        #region Functions

        /// <summary>
        /// Construct a request to update an associative dimension
        /// </summary>
        /// <param name="gcDocument">The document that this request will act upon</param>
        /// <param name="gcComponent">The component in which to create the dimension</param>
        /// <param name="gcDimension">The dimension to update</param>
        /// <param name="cursorPoint">The point from which this dimension was selected</param>
        /// <param name="bForPreview">If true, then this request will not be recorded in the transaction</param>
        public FIOneCircleRadial3DAUpdateRequest(FreewayDocument gcDocument, FreewayComponent gcComponent,
                                                 Freeway3DADimension gcDimension, System.Drawing.Point cursorPoint,
                                                 [MarshalAs(UnmanagedType.U1)] bool bForPreview)
            : base(gcDocument, gcComponent, cursorPoint, bForPreview)
        {
            // The base constructor has already run here, so a failure after it must release what
            // the base acquired before the exception leaves the constructor.
            try
            {
                // The request keeps this dimension as the one it updates; it is stored in the base
                // class field.
                mgc3DADimension = gcDimension;
            }
            catch (System.Exception)
            {
                // Dispose(true) is called directly because a caller never receives a half-built
                // object to dispose.
                base.Dispose(true);
                // Rethrow with the original stack so the caller sees why construction failed.
                throw;
            }
        }

        /// <summary>
        /// This overload stores no dimension, so mgc3DADimension keeps whatever the base
        /// constructor leaves in it.
        /// </summary>
        public FIOneCircleRadial3DAUpdateRequest(FreewayDocument gcDocument, FreewayComponent gcComponent,
                                                 System.Drawing.Point cursorPoint,
                                                 [MarshalAs(UnmanagedType.U1)] bool bForPreview)
            : base(gcDocument, gcComponent, cursorPoint, bForPreview)
        {
        }

        /// <summary>
        /// Protected dispose function
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool p)
        {
            // True means an explicit dispose; false means the finalizer path.
            if (p)
            {
                // The empty try with the work in finally keeps base.Dispose(true) from being
                // skipped by an asynchronous thread abort.
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // On the finalizer path only the base cleanup runs, with false.
                base.Dispose(false);
            }
        }
        #endregion	// Functions
    }
}
