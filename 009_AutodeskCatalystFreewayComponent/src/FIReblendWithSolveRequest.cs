using System.Collections.Generic;
using Autodesk.Catalyst.Freeway.Components.FIAssemblyUtil;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;


namespace Autodesk.Catalyst.Freeway.Components.FIRequests
{
    // request definition
    public class FIReblendWithSolveRequest : FIMultiBodyModificationWithSolveRequest
    {

        // Construction
        public FIReblendWithSolveRequest(FreewayDocument gcDocument, FreewayComponent gcComponent)
            : base(gcDocument, gcComponent, true)
        {
           // The face list starts empty; faces added through AddFace go to Tweaker, not into this
           // list.
           mFaceIDs = new List<TagIdType> { };
         // Radius and increment start at -1.0 until a caller sets them.
         mFilletRadius = -1.0;
         mFilletRadiusIncrement = -1.0;
         mbIncremental = false;
         // The reblend id starts at -1 until one is assigned.
         mReblendID = -1;
         mbPrepareDone = false;
        }

        /// <summary>
        /// Specify what face to be chosen in the feature
        /// </summary>
        /// <param name="faceID"></param>
        public void AddFace(TagIdType faceID, TagIdType gcBodyId, FreewayBody gcBody)
        {
          // The body id and body arguments are not used here; only the face id reaches Tweaker.
          Tweaker.AddPrimaryReblendFace(faceID);
        }

        /// <summary>
        /// Restore to original state of the edited body
        /// </summary>
        public void RemoveReblend()
        {
        }

        /// <summary>
        /// Set radius
        /// </summary>
        /// <param name="radius"></param>
        public void SetRadius(double radius)
        {
          mFilletRadius = radius;
          Tweaker.SetPrimaryReblendRadius(radius);
        }

        /// <summary>
        /// Set mode
        /// </summary>
        /// <param name="bIncremental"></param>
        public void SetIncremental(bool bIncremental)
        {
          mbIncremental = bIncremental;
        }

        /// <summary>
        /// Set radius increment
        /// </summary>
        /// <param name="radiusIncrement"></param>
        public void SetRadiusIncrement(double radiusIncrement)
        {
          // The increment is passed straight to Tweaker as the primary reblend radius and is not
          // stored in mFilletRadiusIncrement.
          Tweaker.SetPrimaryReblendRadius(radiusIncrement);
        }

        // Dispose pattern method
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // The base class releases the resources, so this override adds nothing of its own.
            base.Dispose(disposing);
        }

        #region Fields

        // Freeform specific fields
        private List<TagIdType> mFaceIDs;
        double mFilletRadius;
        double mFilletRadiusIncrement;
        bool mbIncremental;
        int mReblendID;
        // if solve prepare is done
        private bool mbPrepareDone;
    #endregion
  }
}
