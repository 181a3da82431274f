/*
 * Builds display containers from annotation shapes. Both Convert overloads flatten the entities of
 * every path in a profile into one EntityContainer, and the Update methods then attach text or
 * image details to a container passed in. Text layout reads the text and font from the RTF message
 * and asks an off-screen multiline TextBoxEx how the text wraps at the block's size. It then
 * measures each line and centres the block on its window position. Image layout centres the
 * profile's bounding box on the block's window position and copies its outline geometry, and both
 * Update methods read the view from the active model document.
 */
using System.Drawing;
using System.Windows.Forms;
using System;
using Autodesk.Catalyst.Components.Annotations.Objects;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using static Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Annotations.Convertor
{
    /// <summary>
    /// Shape convertor
    /// </summary>
    class ShapeConvertor
    {
        /// <summary>
        /// Convert shape into container
        /// </summary>
        /// <param name="shape">Shape</param>
        /// <returns>Container</returns>
        internal EntityContainer Convert(Shape shape)
        {
            List<Entity2d> mEntities = new List<Entity2d>();
            // Entities are appended path by path in profile order. A profile with no paths gives
            // an empty container.
            foreach (Profiles.Objects.Path path in shape.Profile.Paths)
            {
                mEntities.AddRange(path.Entities);
            }
            return new EntityContainer(mEntities);
        }

        /// <summary>
        /// Convert profile into container
        /// </summary>
        /// <param name="profile">Profile</param>
        /// <returns>Container</returns>
        internal EntityContainer Convert(Profile profile)
        {
            List<Entity2d> mEntities = new List<Entity2d>();
            // Same flattening as the shape overload, starting from a bare profile.
            foreach (Profiles.Objects.Path path in profile.Paths)
            {
                mEntities.AddRange(path.Entities);
            }
            return new EntityContainer(mEntities);
        }

        /// <summary>
        /// Update text information
        /// </summary>
        /// <param name="textBlock">Text block</param>
        /// <param name="entityContainer">Entities</param>
        internal void UpdateTextInformation(TextBlock textBlock, EntityContainer entityContainer)
        {
            //Retrieve view
            Autodesk.Catalyst.Components.Interfaces.Display.IView view = ((ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View);
            
            //Creating text information
            TextInfomation mTextInformation = new TextInfomation();
            // The container receives the text object before it is filled, so every later
            // assignment in this method lands in the instance the container already holds.
            entityContainer.TextInformation = mTextInformation;

            //Retrieving text data
            String mText = RTFConvertor.GetText(textBlock.Text.Message);
            float mFontSize = RTFConvertor.GetFontSize(textBlock.Text.Message);
            string mFontName = RTFConvertor.GetFontName(textBlock.Text.Message);
            Color mFontColor = RTFConvertor.GetFontColor(textBlock.Text.Message);
            FontStyle mFontStyle = RTFConvertor.GetFontStyle(textBlock.Text.Message);
            // Each flag is read by masking the RTF style. For example, Bold|Underline gives bold
            // and underline true and italic false, and LineNumber rebuilds the same style from
            // these three flags.
            bool mBold = (mFontStyle & FontStyle.Bold) == FontStyle.Bold;
            bool mItalic = (mFontStyle & FontStyle.Italic) == FontStyle.Italic;
            bool mUnderline = (mFontStyle & FontStyle.Underline) == FontStyle.Underline;

            //Compute position
            Point2d mPosition = view.WorldToWindow(textBlock.Position);

            //Compute text box size
            IList<int> mLineSizes;
            Size mSize = new Size(textBlock.Size.Width, textBlock.Size.Height);
            // The block's size controls wrapping. mLineSizes receives one character count per
            // wrapped line, including line-break characters, and the substring walks below rely on
            // these counts adding up along the text.
            int mLineNb = LineNumber(mSize, mText, out mLineSizes, mFontName, mFontSize, mBold, mItalic, mUnderline);
            //Compute line size
            int mWidth = 0;
            int mHeight = 0;
            int mPosY = 0;
            int mLineHeight = 0;
            for (int mIndex = 0; mIndex < mLineNb; mIndex++)
            {
                // mPosY is the running character offset. With line sizes 12 and 7, the lines are
                // text[0..12) and text[12..19).
                String mLine = mText.Substring(mPosY, mLineSizes[mIndex]);
                //Clear end of line
                mLine = mLine.TrimEnd(new char[]{});
                Size mLocalSize = ComputeSize(mFontName, mLine, mFontSize);
                // mLineHeight ends as the height of the last line, and the block height assumes
                // every line shares it. With zero lines, width, height and line height all stay 0.
                mLineHeight = mLocalSize.Height;
                if (mWidth < mLocalSize.Width)
                {
                    mWidth = mLocalSize.Width;
                }
                mPosY += mLineSizes[mIndex];
            }
            mHeight = mLineNb * mLineHeight;

            //Aligned position (Top Left)
            mPosition.x = mPosition.x - mWidth / 2;
            mPosition.y = mPosition.y - mHeight / 2;

            //Text start (TOP Left - because of RTF - start move + line height)
            mPosition.y = mPosition.y + mLineHeight;

            mTextInformation.Position = mPosition;
            mTextInformation.LineHeight = mLineHeight;

            //Generating text
            mPosY = 0;
            // The second pass cuts the same substrings again and adds one TextFrame per wrapped
            // line, in order.
            for (int mIndex = 0; mIndex < mLineNb; mIndex++)
            {
                String mLine = mText.Substring(mPosY, mLineSizes[mIndex]);
                //Clear end of line
                mLine = mLine.TrimEnd(new char[]{});
                TextFrame mTextFrame = new TextFrame();
                mTextFrame.Text = mLine;
                mPosY += mLineSizes[mIndex];
                mTextInformation.AddText(mTextFrame);
            }

            //Setting text properties
            mTextInformation.FontSize = mFontSize;
            mTextInformation.Font = mFontName;
            mTextInformation.TextColor = mFontColor;
            mTextInformation.Bold = mBold;
            mTextInformation.Italic = mItalic;
            mTextInformation.Underline = mUnderline;
        }

        /// <summary>
        /// Update image information
        /// </summary>
        /// <param name="imageBlock">Image block</param>
        /// <param name="entityContainer">Entities</param>
        internal void UpdateImageInformation(ImageBlock imageBlock, EntityContainer entityContainer)
        {
            //Retrieve view
            Autodesk.Catalyst.Components.Interfaces.Display.IView view = ((ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View);

            //Creating image information
            ImageInformation mImageInformation = new ImageInformation();

            //Setting image
            mImageInformation.Image = imageBlock.Texture.Bitmap;

            //Compute position
            Point2d mPosition = view.WorldToWindow(imageBlock.Position);

            // Size is the profile's bounding box, so the position below is its top-left corner
            // once centred on the block's window point.
            mImageInformation.Size = imageBlock.Profile.CircumscribedBoundingBox;
            mImageInformation.Position = new Point2d(mPosition.x - mImageInformation.Size.Width / 2, mPosition.y - mImageInformation.Size.Height / 2); 

            //Generating geometry
            foreach (Path mPath in imageBlock.Shape.Profile.Paths)
            {
                // Every entity of every path of the image block's shape is added as path geometry.
                foreach (Entity2d mEntity in mPath.Entities)
                {
                    mImageInformation.AddPathGeometry(mEntity);
                }
            }
            // The image object is attached only after it is fully built.
            entityContainer.ImageInformation = mImageInformation;
        }


        #region Size and LineNb
        /// <summary>
        /// Compute size
        /// </summary>
        /// <param name="fontName">Font name</param>
        /// <param name="text">Text going to be display</param>
        /// <param name="size">Font size</param>
        /// <returns>Text width</returns>
        public Size ComputeSize(string fontName, string text, float size)
        {
            // The font is built in pixels with regular style, so this measurement ignores bold,
            // italic and underline. TextRenderer measures the string as it would be drawn with
            // that font.
            using (Font mFont = new Font(fontName, size, GraphicsUnit.Pixel))
            {
                return TextRenderer.MeasureText(text, mFont);
            }
        }

        /// <summary>
        /// Lays the text out in an off-screen TextBoxEx of the proposed size and reports how the
        /// control wrapped it. The method returns the line count, and lineSizes receives one
        /// character count per line, in order.
        /// </summary>
        public int LineNumber(Size proposedSize, string text, out IList<int> lineSizes, string font, float fontSize, bool bold, bool italic, bool underline)
        {
            lineSizes = new List<int>();
            // Reading the control's line data creates a window handle, released on dispose.
            using (TextBoxEx ctrl = new TextBoxEx())
            {
                // Size and text are set first and the line data is read only after the font is
                // assigned, so the wrapping reflects the final width and font.
                ctrl.Size = proposedSize;
                ctrl.Text = text;
                // Rebuilds the style from the three flags, starting from Regular. For example,
                // bold and italic give Bold|Italic.
                FontStyle mFontStyle = FontStyle.Regular;
                if (bold)
                {
                    mFontStyle |= FontStyle.Bold;
                }
                if (italic)
                {
                    mFontStyle |= FontStyle.Italic;
                }
                if (underline)
                {
                    mFontStyle |= FontStyle.Underline;
                }
                using (Font mFont = new Font(font, fontSize, mFontStyle, GraphicsUnit.Pixel))
                {
                    ctrl.Font = mFont;
                    // The line index converts each line number into a character offset; a line's
                    // size runs up to the next line's start, so break characters are included.
                    int mLineCount = ctrl.LineCount;
                    for (int index = 0; index < mLineCount; index++)
                    {
                        int mStart = ctrl.LineIndex(index);
                        int mLenght = (index + 1 < mLineCount) ? ctrl.LineIndex(index + 1) - mStart : ctrl.LineLength(mStart);
                        lineSizes.Add(mLenght);
                    }
                    return mLineCount;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A multiline TextBox that exposes the edit control's own line data. Each member sends one
    /// edit message straight to DefWndProc and returns the message result as an int.
    /// </summary>
    public class TextBoxEx : TextBox
    {
        private const int EM_GETLINECOUNT = 0xba;
        private const int EM_LINEINDEX = 0xbb;
        private const int EM_LINELENGTH = 0xc1;

        public TextBoxEx()
        {
            // With multiline on and no border or scroll bars taking room, wrapping follows the
            // size given to the control.
            this.Multiline = true;
            this.BorderStyle = BorderStyle.None;
            this.ScrollBars = ScrollBars.None;
    }

    public int LineCount
    {
        get
        {
            // Reading Handle creates the native window if it does not exist yet, which the line
            // queries need.
            Message msg = Message.Create(this.Handle, EM_GETLINECOUNT, IntPtr.Zero,
                                         IntPtr.Zero);
            this.DefWndProc(ref msg);
            return msg.Result.ToInt32();
        }
    }

    /// <summary>
    /// Index is a zero-based line number, and the result is the character offset of that line's
    /// first character.
    /// </summary>
    public int LineIndex(int Index)
    {
        Message msg = Message.Create(this.Handle, EM_LINEINDEX, (IntPtr)Index,
                                     IntPtr.Zero);
        this.DefWndProc(ref msg);
        return msg.Result.ToInt32();
    }

    /// <summary>
    /// Index here is a character offset, not a line number, and the result is the length of the
    /// line containing it. LineNumber passes the last line's start offset.
    /// </summary>
    public int LineLength(int Index)
    {
        Message msg = Message.Create(this.Handle, EM_LINELENGTH, (IntPtr)Index,
                                     IntPtr.Zero);
        this.DefWndProc(ref msg);
        return msg.Result.ToInt32();
    }
}
}
