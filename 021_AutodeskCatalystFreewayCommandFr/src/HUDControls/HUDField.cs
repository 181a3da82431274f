/*
 * Abstract base for one field drawn in a heads-up display row. Subclasses supply a Description,
 * compute their Size in CalculateSize and paint themselves from a start point in OnPaint. A field
 * reaches its controller only through the HUDFields collection assigned to Owner, so Controller,
 * Font and the three enabled flags fall back to null or false until an owner is set. The protected
 * helpers measure text with the controller's font and fill, outline, write text or place an image
 * inside a rectangle. DrawRectangle, DrawText and DrawImage return the width they were given,
 * whatever was drawn. Colors and Size can be written only by subclasses.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Freeway.CommandFramework.HUDControls
{
    public abstract class HUDField
    {
        /// <summary>
        /// Padding in pixels used by MeasureText: it is added twice to the width and once, plus 3
        /// more pixels, to the height.
        /// </summary>
        protected const int TextIndent = 3;

        /// <summary>
        /// Fields start displayed; subclasses may override Displayed to change how the flag is read
        /// or written.
        /// </summary>
        private bool mDisplayed = true;
        private HUDFields mOwner = null;
        private Size mSize = Size.Empty;
        private Color mBackgroundColor = SystemColors.ButtonFace;
        private Color mBorderColor = SystemColors.ControlDarkDark;
        private Color mTextColor = SystemColors.WindowText;
        private bool mRequiredField = false;

        public HUDField()
        {
        }

        /// <summary>
        /// Null while no owner is assigned; every controller-backed property below depends on this.
        /// </summary>
        public HUDController Controller
        {
            get
            {
                if (this.mOwner == null)
                {
                    return null;
                }
                return this.mOwner.Controller;
            }
        }

        public HUDFields Owner
        {
            get
            {
                return this.mOwner;
            }

            set
            {
                this.mOwner = value;
            }
        }

        public bool RequiredField
        {
            get
            {
                return mRequiredField;
            }

            set
            {
                mRequiredField = value;
            }
        }

        public virtual bool Displayed
        {
            get
            {
                return this.mDisplayed;
            }

            set
            {
                mDisplayed = value;
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return this.mBackgroundColor;
            }
            protected set
            {
                this.mBackgroundColor = value;
            }
        }

        public Color BorderColor
        {
            get
            {
                return this.mBorderColor;
            }
            protected set
            {
                this.mBorderColor = value;
            }
        }

        public Color TextColor
        {
            get
            {
                return this.mTextColor;
            }
            protected set
            {
                this.mTextColor = value;
            }
        }

        public Size Size
        {
            get
            {
                return this.mSize;
            }
            protected set
            {
                this.mSize = value;
            }
        }

        /// <summary>
        /// False when the field has no controller yet, otherwise the controller's setting;
        /// ShowHeadersEnabled and InputEnabled follow the same rule.
        /// </summary>
        public bool PromptingEnabled
        {
            get
            {
                if (this.Controller == null)
                {
                    return false;
                }

                return this.Controller.PromptingEnabled;
            }
        }

        public bool ShowHeadersEnabled
        {
            get
            {
                if (this.Controller == null)
                {
                    return false;
                }

                return this.Controller.ShowHeadersEnabled;
            }
        }
        
        public bool InputEnabled
        {
            get
            {
                if (this.Controller == null)
                {
                    return false;
                }

                return this.Controller.InputEnabled;
            }
        }

        public abstract string Description { get;}

        /// <summary>
        /// Null without a controller, in which case MeasureText returns a zero text size and
        /// DrawText draws nothing.
        /// </summary>
        public Font Font
        {
            get
            {
                if (this.Controller == null)
                {
                    return null;
                }

                return this.Controller.Font;
            }
        }

        /// <summary>
        /// An empty string is measured as "|" so an empty field still gets one line of text height.
        /// With no font the text size stays 0x0, yet the padding is still applied: includedIndent
        /// true then gives 6 x 6 (3*2 wide, 3+3 high).
        /// </summary>
        protected Size MeasureText(string text, bool includedIndent)
        {
            Size textSize = new Size(0, 0);

            Font font = this.Font;

            if(font != null)
            {
                if (text.Length > 0)
                {
                    textSize = TextRenderer.MeasureText(text, font);
                }
                else
                {
                    textSize = TextRenderer.MeasureText("|", font);
                }
            }

            if (includedIndent)
            {
                textSize.Width += TextIndent * 2;
                textSize.Height += TextIndent + 3;
            }

            return textSize;
        }

        /// <summary>
        /// Fills the rectangle and then outlines it. Nothing is drawn when graphics is null or when
        /// Rectangle.IsEmpty holds, which needs X, Y, width and height all to be zero.
        /// </summary>
        protected static void PaintBorder(Graphics graphics,
                                          Point startPoint,
                                          int width, int height,
                                          Color backgroundColor,
                                          Color borderColor)
        {
            Rectangle drawingRect = new Rectangle(startPoint.X, startPoint.Y, width, height);

            if (graphics != null && !drawingRect.IsEmpty)
            {
                using (SolidBrush backgroundBrush = new SolidBrush(backgroundColor))
                {
                    graphics.FillRectangle(backgroundBrush, drawingRect);
                }

                using (Pen borderPen = new Pen(borderColor))
                {
                    // GDI+ outlines cover one pixel more than the rectangle's height, so the
                    // height is cut by one to keep the bottom edge on the last filled row.
                    drawingRect.Height -= 1;
                    graphics.DrawRectangle(borderPen, drawingRect);
                }
            }
        }

        /// <summary>
        /// Fill-only variant of PaintBorder with the same null and empty checks, returning the
        /// width passed in.
        /// </summary>
        public static int DrawRectangle(Graphics graphics,
                                        Point startPoint,
                                        int width, int height,
                                        Color backgroundColor)
        {
            Rectangle drawingRect = new Rectangle(startPoint.X, startPoint.Y, width, height);

            if (graphics != null && !drawingRect.IsEmpty)
            {
                using (SolidBrush backgroundBrush = new SolidBrush(backgroundColor))
                {
                    graphics.FillRectangle(backgroundBrush, drawingRect);
                }
            }

            return width;
        }

        /// <summary>
        /// Draws the text with TextRenderer in the controller's font, clipped to the given
        /// rectangle. Nothing is drawn without a font, but the width is still returned.
        /// </summary>
        protected int DrawText(string text,
                               Graphics graphics,
                               Point startPoint,
                               int width, int height,
                               Color textColor)
        {
            Rectangle drawingRect = new Rectangle(startPoint.X, startPoint.Y, width, height);

            Font font = this.Font;
            if (font != null)
            {
                TextRenderer.DrawText(graphics, text, font, drawingRect, textColor);
            }

            return drawingRect.Width;
        }

        /// <summary>
        /// An image that fits both dimensions is centred at its natural size: a 10x10 image in a
        /// 20x16 region is offset by (5, 3). Otherwise it is stretched to fill the whole region,
        /// and its aspect ratio is not kept. A null image draws nothing.
        /// </summary>
        protected static int DrawImage(Bitmap image,
                                       Graphics graphics,
                                       Point startPoint,
                                       int width, int height)
        {
            if (image != null)
            {
                if (image.Width <= width && image.Height <= height)
                {
                    int drawingXOffset = (width - image.Width) / 2;
                    int drawingYOffset = (height - image.Height) / 2;

                    graphics.DrawImage(image,
                                       startPoint.X + drawingXOffset,
                                       startPoint.Y + drawingYOffset,
                                       image.Width, image.Height);
                }
                else // scale to fit in the region
                {
                    graphics.DrawImage(image, startPoint.X, startPoint.Y, width, height);
                }
            }

            return width;
        }

        /// <summary>
        /// Subclasses report their required size here; MeasureText is available to derive it from
        /// text.
        /// </summary>
        public abstract Size CalculateSize();

        public abstract int OnPaint(Graphics graphics, Point startPoint, int height);

        /// <summary>
        /// Empty default hook that subclasses may override.
        /// </summary>
        public virtual void UpdateHUDManagerInfo()
        {
        }
    }
}
