using System;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FIDCM2Solver;

namespace Autodesk.Catalyst.Freeway.Components.FIRequests
{
    /// <summary>
    /// The request to update a two circle height 3DA dimension
    /// </summary>
	public class FITwoCircleHeight3DAUpdateRequest : FIBaseDimensionRequest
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
        public FITwoCircleHeight3DAUpdateRequest(FreewayDocument gcDocument, FreewayComponent gcComponent,
            Freeway3DADimension gcDimension, System.Drawing.Point cursorPoint,
            [MarshalAs(UnmanagedType.U1)] bool bForPreview)
            : base(gcDocument, gcComponent, cursorPoint, bForPreview)
        {
            // The base constructor has already run, so a failure here must release what the base
            // acquired before the exception leaves.
            try
            {
                // The request keeps this dimension as the one it updates, in the base class field.
                mgc3DADimension = gcDimension;
            }
            catch (System.Exception)
            {
                // No caller ever gets a failed object to dispose, so it disposes itself.
                base.Dispose(true);
                // Rethrow keeps the original exception and stack.
                throw;
            }
        }

        /// <summary>
        /// This overload sets no dimension; the field keeps the base constructor's value.
        /// </summary>
        public FITwoCircleHeight3DAUpdateRequest(FreewayDocument gcDocument, FreewayComponent gcComponent,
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
			if (p)
			{
				// Work in finally under an empty try keeps base.Dispose(true) from being cut short
				// by a thread abort.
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
				// Finalizer path: only the base cleanup runs, with false.
				base.Dispose(false);
			}
		}
		#endregion	// Functions
	}
}
