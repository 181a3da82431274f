/*
 * Builds an empty body in the document's name-tag database when Execute runs, keeps its id and
 * passes it to AddBody. GetEmptyBody returns null until Execute has run.
 */
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FITag;

namespace Autodesk.Catalyst.Freeway.Components.FIRequests
{
    /// <summary>
    /// Used for creating an empty body.
    /// </summary>
    public class FIEmptyBodyRequest : FIBodyCreationRequest
    {
        /// <summary>
        /// Null until Execute runs, then the tag of the body it made.
        /// </summary>
        protected TagIdType mBodyId;

        #region Constructors
        /// <summary>
        /// The constructor
        /// </summary>
        public FIEmptyBodyRequest(FreewayDocument gcDocument, FreewayComponent gcComponent, bool bForPreview)
            : base(gcDocument, gcComponent, bForPreview)
        {
            try
            {
                mBodyId = null;
            }
            catch
            {
                // If construction fails, the base is disposed before rethrowing, because the
                // caller never gets an instance to dispose.
                base.Dispose(true);
                throw;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Make an empty body
        /// </summary>
        public override void Execute(ref FreewayStatus status)
        {
            TagIdType emptyBody = FIBodyUtility.MakeEmptyBody(GetFreewayDocument().FINameTagDatabase);
            // Set before AddBody, so GetEmptyBody still returns the id if AddBody throws.
            mBodyId = emptyBody;
            AddBody(emptyBody);
        }

        /// <summary>
        /// Accessor for the newly created empty body
        /// </summary>
        public TagIdType GetEmptyBody()
        {
            return mBodyId;
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Both branches forward to the base with the same disposing flag they received.
        /// </summary>
        protected override void Dispose(bool bIsDisposing)
        {
            if (bIsDisposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
                return;
            }
            base.Dispose(false);
        }
        #endregion
    }
}
