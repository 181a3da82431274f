using System.Drawing;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Struct used to store RibbonControlGalleryItem info. The instance
    /// of the struct will store all the info used for a RibbonControlGalllery.
    /// When AddGalleryItem is called, a new instance of the struct containg all
    /// the info for the RibbonControlGalleyItem.
    /// </summary>
    public struct GalleryItemData
    {
        /// <summary>
        /// Public properties to initialize the struct with, comment is the same as the member comments
        /// </summary>
        /// <param name="text"></param>
        /// <param name="bitmap"></param>
        /// <param name="para"></param>
        public GalleryItemData(string text, Bitmap bitmap, object para)
        {
            // This is a mutable struct, so copies are independent; editing a copy in a list does
            // not change the stored entry.
            mText = text;
            mBitmap = bitmap;
            mPara = para;
        }

        /// <summary>
        /// Text to be displayed as the RibbonGalleryItem Text
        /// </summary>
        public string mText;

        /// <summary>
        /// Bitmap to be displayed as the RibbonGalleryItem Image
        /// </summary>
        public Bitmap mBitmap;

        /// <summary>
        /// Parameter to be passed along when RibbonGalleryItem is selected
        /// </summary>
        public object mPara; 
    }
}
