using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Freeway.Components.FIAssemblyUtil;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.Components.FIRequests
{
    // request definition
    public class FIShellFeatureRequest : FIMultiBodyModificationRequest
    {
        #region Constructors
        // Construction
        public FIShellFeatureRequest(FreewayDocument gcDocument,
                                        FreewayComponent gcComponent,
                                        [MarshalAs(UnmanagedType.U1)] bool bForPreview)
            : base(gcDocument, gcComponent, bForPreview)
        {
          mInsideThickness = 0.0;
          mOutsideThickness = 0.0;
          mAddVentType = 0;

          // Body ids are matched with TagIdTypeComparer, so that comparer decides when two ids
          // count as the same body.
          mBodyFaceListMap = new Dictionary<TagIdType, List<TagIdType>>(
            5,
            new TagIdTypeComparer());
          mBodyList = new List<TagIdType> { };
        }
        #endregion
        
        #region Public Interfaces
        /// <summary>
        /// reset all parameters
        /// </summary>
     
        public void ResetAllParameters()
        {
          // The vent type is not reset here, so it carries over to the next use of the request.
          mBodyFaceListMap.Clear();
          mBodyList.Clear();
          mInsideThickness = 0.0;
          mOutsideThickness = 0.0;
        }
       
        /// <summary>
        /// Add a face id to a body
        /// 
        /// </summary>
        public void AddFace(TagIdType gcBodyId, FreewayBody gcFreewayBody, TagIdType faceID)
        {
          List<TagIdType> gcFaceIdList;
          // The first face of a body creates its face list and registers the body once with the
          // base class; later faces of that body only extend the list.
          if (!mBodyFaceListMap.TryGetValue(gcBodyId, out gcFaceIdList))
          {
            gcFaceIdList = new List<TagIdType>();
            mBodyFaceListMap.Add(gcBodyId, gcFaceIdList);

            // Add body to body list
            AddBody(gcBodyId, gcFreewayBody);
          }

          // Adding the same face twice puts it in the list twice, because the list does not check
          // for duplicates.
          gcFaceIdList.Add(faceID);
        }

        /// <summary>
        /// Add a whole body to shell.
        /// 
        /// </summary>
        public void AddBodyToShell(TagIdType gcBodyId, FreewayBody gcFreewayBody)
        {
            // Whole bodies are kept apart from the face map, and a body that already has chosen
            // faces is registered with the base class a second time.
            mBodyList.Add(gcBodyId);

            // Add body to body list
            AddBody(gcBodyId, gcFreewayBody);
        }

        /// <summary>
        /// Both thicknesses are stored as given, with no check of sign or range; the defaults are
        /// 0.0.
        /// </summary>
        public void ShellThickness(double InsideThickness, double OutsideThickness)
        {
            mInsideThickness = InsideThickness;
            mOutsideThickness = OutsideThickness;
        }

        public void SetOptions(int AddVentType)
        {
            mAddVentType = AddVentType;
        }

        /// <summary>
        /// Clear the state of the request (in case Undo reentrant)
        /// </summary>
        public void Clear()
        {
            // This hides the base Clear instead of overriding it, and leaves the thicknesses and
            // vent type as they are.
            mBodyFaceListMap.Clear();
            mBodyList.Clear();
            base.Clear();
        }

        #endregion

        #region Protected methods
        /// <summary>
        /// Pattern interface
        /// </summary>
        /// <param name="disposing"></param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose( [MarshalAs( UnmanagedType.U1 )]bool disposing ) 
        {
            base.Dispose( disposing );
        }
        #endregion

        #region Fields
        private Dictionary<TagIdType, List<TagIdType>> mBodyFaceListMap;
        private List<TagIdType> mBodyList;
        private double mInsideThickness;
        private double mOutsideThickness;
        private int mAddVentType;
        #endregion
    }
}
