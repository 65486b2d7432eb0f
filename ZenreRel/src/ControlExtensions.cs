using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ZenreRel
{
    /// <summary>
    /// A collection of extensions for UI 
    /// </summary>
    public static class ControlExtensions
    {
        #region Maths

        /// <summary>
        /// Convert degrees to radians
        /// </summary>
        /// <param name="degrees"></param>
        /// <returns></returns>
        public static double DegreesToRadians(double degrees)
        {
            // For example, 90 gives π / 2 and 180 gives π.
            return degrees / 180.0 * Math.PI;
        }

        /// <summary>
        /// Contrain a value to fit between minimum and maximum
        /// </summary>
        /// <param name="x">The value</param>
        /// <param name="min">The minimum</param>
        /// <param name="max">The maximum</param>
        /// <returns></returns>
        public static int Constrain(int x, int min, int max)
        {
            // Math.Min is applied last, so max wins if min is greater than max. Constrain(-3, 0,
            // 10) is 0 and Constrain(12, 0, 10) is 10.
            return Math.Min(Math.Max(x, min), max);
        }

        /// <summary>
        /// Contrain a value to fit between minimum and maximum
        /// </summary>
        /// <param name="x">The value</param>
        /// <param name="min">The minimum</param>
        /// <param name="max">The maximum</param>
        /// <returns></returns>
        public static double Constrain(double x, double min, double max)
        {
            return Math.Min(Math.Max(x, min), max);
        }
        #endregion

        #region Rectangles

        /// <summary>
        /// Add a rounded rectangles to the specified GraphicsPath.
        /// </summary>
        /// <param name="graphicsPath">The path to add the rounded rectangle to.</param>
        /// <param name="rect">The base rectangle.</param>
        /// <param name="cornerRadius">The radius to use for rounding the corners.</param>
        public static void AddRoundedRectangle(this System.Drawing.Drawing2D.GraphicsPath graphicsPath,
            RectangleF rect, float cornerRadius)
        {
            AddRoundedRectangle(graphicsPath, rect, cornerRadius, true, true, true, true);
        }

        /// <summary>
        /// Add a rounded rectangles to the specified GraphicsPath.
        /// </summary>
        /// <param name="graphicsPath">The path to add the rounded rectangle to.</param>
        /// <param name="rect">The base rectangle.</param>
        /// <param name="cornerRadius">The radius to use for rounding the corners.</param>
        /// <param name="topLeft">True to round the top left corner.</param>
        /// <param name="topRight">True to round the top right corner.</param>
        /// <param name="bottomLeft">True to round the bottom left corner.</param>
        /// <param name="bottomRight">True to round the bottom right corner.</param>
        public static void AddRoundedRectangle(this System.Drawing.Drawing2D.GraphicsPath graphicsPath,
            RectangleF rect, float cornerRadius,
            bool topLeft, bool topRight, bool bottomLeft, bool bottomRight)
        {
            // GraphicsPath joins each new segment to the previous one within a figure. The
            // explicit lines below therefore appear only where a square corner needs its own
            // segment, and StartFigure keeps this outline from joining anything already in the
            // path. The corner arcs use a bounding box of 2 × cornerRadius, so a radius over half
            // the width or height makes the arcs overlap.
            graphicsPath.StartFigure();
            if (topLeft)
            {
                // This arc runs from 180 to 270 degrees, the left edge up to the top edge, because
                // GDI+ measures angles clockwise with y pointing down. The outline is traced
                // clockwise: top, right, bottom, then the left edge is closed.
                graphicsPath.AddArc(rect.Left, rect.Top, cornerRadius * 2, cornerRadius * 2, 180, 90);
            }
            if (topRight)
            {
                // The top left corner is square, so the figure starts at the corner point and runs
                // to where the top right arc begins.
                if (!topLeft) graphicsPath.AddLine(new PointF(rect.Left, rect.Top), new PointF(rect.Right - cornerRadius, rect.Top));
                graphicsPath.AddArc(rect.Right - (cornerRadius * 2), rect.Top, cornerRadius * 2, cornerRadius * 2, 270, 90);
            }
            else if (topLeft)
            {
                // The line starts where the top left arc ended and finishes at the square top
                // right corner.
                graphicsPath.AddLine(new PointF(rect.Left + cornerRadius, rect.Top), new PointF(rect.Right, rect.Top));
            }
            else
            {
                graphicsPath.AddLine(new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top));
            }
            if (bottomRight)
            {
                // The top right corner is square, so the right edge starts at that corner.
                if (!topRight) graphicsPath.AddLine(new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom - cornerRadius));
                graphicsPath.AddArc(rect.Right - (cornerRadius * 2), rect.Bottom - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 0, 90);
            }
            else if (topRight)
            {
                // The line starts at the foot of the top right arc and runs down to the square
                // bottom right corner.
                graphicsPath.AddLine(new PointF(rect.Right, rect.Top + cornerRadius), new PointF(rect.Right, rect.Bottom));
            }
            else
            {
                graphicsPath.AddLine(new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom));
            }

            if (bottomLeft)
            {
                // The bottom right corner is square, so the bottom edge starts there.
                if (!bottomRight) graphicsPath.AddLine(new PointF(rect.Right, rect.Bottom), new PointF(rect.Left + cornerRadius, rect.Bottom));
                graphicsPath.AddArc(rect.Left, rect.Bottom - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 90, 90);
            }
            else if (bottomRight)
            {
                // The line starts where the bottom right arc ended and finishes at the square
                // bottom left corner.
                graphicsPath.AddLine(new PointF(rect.Right - cornerRadius, rect.Bottom), new PointF(rect.Left, rect.Bottom));
            }
            else
            {
                graphicsPath.AddLine(new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom));
            }

            // The left edge is never added explicitly. Closing the figure draws it back to the
            // start point, which is either the top left arc's start or the top left corner.
            graphicsPath.CloseFigure();
        }
        #endregion

        #region StringFormats

        /// <summary>
        /// Draw a string
        /// </summary>
        /// <param name="graphics">The graphics to draw onto</param>
        /// <param name="text">The text to draw</param>
        /// <param name="font">The font the text will be drawn in</param>
        /// <param name="brush">The brush that will be used to draw the text</param>
        /// <param name="location">The location for the text. This will depend on the alignment within stringFormat</param>
        /// <param name="shadowBrush">The brush for the shadow</param>
        /// <param name="shadowOffset">The offset for the shadow</param>
        /// <param name="showShadow">True to display a shadow</param>
        public static void DrawStringWithShadow(this Graphics graphics, string text,
            Font font, Brush brush, PointF location,
            Brush shadowBrush, PointF shadowOffset, bool showShadow)
        {
            // A default StringFormat is Near/Near, so location is the top left of the text.
            DrawStringWithShadow(graphics, text, font, brush, location, new StringFormat(),
                shadowBrush, shadowOffset, showShadow);
        }

        /// <summary>
        /// Draw a string
        /// </summary>
        /// <param name="graphics">The graphics to draw onto</param>
        /// <param name="text">The text to draw</param>
        /// <param name="font">The font the text will be drawn in</param>
        /// <param name="brush">The brush that will be used to draw the text</param>
        /// <param name="location">The location for the text. This will depend on the alignment within stringFormat</param>
        /// <param name="stringFormat">The string alignment for the text</param>
        /// <param name="shadowBrush">The brush for the shadow</param>
        /// <param name="shadowOffset">The offset for the shadow</param>
        /// <param name="showShadow">True to display a shadow</param>
        public static void DrawStringWithShadow(this Graphics graphics, string text, 
            Font font, Brush brush, PointF location, StringFormat stringFormat,
            Brush shadowBrush, PointF shadowOffset, bool showShadow)
        {
            // The shadow is drawn first so the text paints over it.
            if (showShadow)
            {
                PointF shadowLocation = new PointF(location.X + shadowOffset.X, location.Y + shadowOffset.Y);
                graphics.DrawString(text, font, shadowBrush, shadowLocation, stringFormat);
            }
            graphics.DrawString(text, font, brush, location, stringFormat);
        }

        /// <summary>
        /// Draw a string
        /// </summary>
        /// <param name="graphics">The graphics to draw onto</param>
        /// <param name="text">The text to draw</param>
        /// <param name="font">The font the text will be drawn in</param>
        /// <param name="brush">The brush that will be used to draw the text</param>
        /// <param name="rect">The box to constrain the text in</param>
        /// <param name="stringFormat">The string alignment for the text</param>
        /// <param name="shadowBrush">The brush for the shadow</param>
        /// <param name="shadowOffset">The offset for the shadow</param>
        /// <param name="showShadow">True to display a shadow</param>
        public static void DrawStringWithShadow(this Graphics graphics, string text,
            Font font, Brush brush, RectangleF rect, StringFormat stringFormat, 
            Brush shadowBrush, PointF shadowOffset, bool showShadow)
        {
            if (showShadow)
            {
                // The shadow is skipped at a zero offset because the text drawn afterwards would
                // cover it exactly. The PointF overload has no such check.
                if (shadowOffset.X != 0 || shadowOffset.Y != 0)
                {
                    var shadowRect = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
                    shadowRect.Offset(shadowOffset);
                    graphics.DrawString(text, font, shadowBrush, shadowRect, stringFormat);
                }
            }
            graphics.DrawString(text, font, brush, rect, stringFormat);
        }

        #endregion

        #region Background

        /// <summary>
        /// Draw a rounded background
        /// </summary>
        /// <param name="control">The control to decribe the rectangle</param>
        /// <param name="graphics">The graphics to draw to</param>
        /// <param name="cornerRadius">The radius of corner arcs</param>
        /// <param name="cornerTopLeft">True to round the top left corner.</param>
        /// <param name="cornerTopRight">True to round the top right corner.</param>
        /// <param name="cornerBottomLeft">True to round the bottom left corner.</param>
        /// <param name="cornerBottomRight">True to round the bottom right corner.</param>
        /// <param name="backColor">The basic fill color</param>
        /// <param name="backgroundBrush">A specific brush for the background or null tp ignore it. Overrules topColor/bottomColor</param>
        /// <param name="topColor">If not empty then this will be the top color of a background gradient</param>
        /// <param name="bottomColor">if not empty then this will be the bottom color of a background gradient</param>
        /// <param name="backgroundImage">The background image to be placed on top of background color</param>
        /// <param name="backgroundImageLayout">The layout of the backgroud image</param>
        /// <param name="borderColor">The border color if not empty</param>
        /// <param name="borderStyle">The border style if not none</param>
        /// <param name="borderWidth">The border width if greater than 0</param>
        /// <param name="highLightWidth">The width of the highlight if greater than 0</param>
        /// <param name="highLightOpacity">The gradient highlight black to white opacity</param>
        /// <param name="highLightAngle">The gradient highlight angle</param>
        /// <returns>A graphics path which can be used to define a transparency mask</returns>
        public static System.Drawing.Drawing2D.GraphicsPath DrawRoundedBackground(
            this Control control, Graphics graphics, float cornerRadius,
            bool cornerTopLeft, bool cornerTopRight, bool cornerBottomLeft, bool cornerBottomRight,
            Color backColor, Brush backgroundBrush,
            Color topColor, Color bottomColor,
            Image backgroundImage, ImageLayout backgroundImageLayout,
            Color borderColor, BorderStyle borderStyle, float borderWidth,
            float highLightWidth, int highLightOpacity, float highLightAngle)
        {
            // The rectangle is in the control's own coordinates, so graphics is expected to be the
            // control's paint surface.
            return DrawRoundedBackground(graphics, new RectangleF(0, 0, control.Width, control.Height),
                cornerRadius, cornerTopLeft, cornerTopRight, cornerBottomLeft, cornerBottomRight,
                backColor, backgroundBrush, topColor, bottomColor, 
                backgroundImage, backgroundImageLayout,
                borderColor, borderStyle, borderWidth,
                highLightWidth, highLightOpacity, highLightAngle);
        }

        /// <summary>
        /// Draw a rounded background
        /// </summary>
        /// <param name="graphics">The graphics to draw to</param>
        /// <param name="rect">The size of the control</param>
        /// <param name="cornerRadius">The radius of corner arcs</param>
        /// <param name="cornerTopLeft">True to round the top left corner.</param>
        /// <param name="cornerTopRight">True to round the top right corner.</param>
        /// <param name="cornerBottomLeft">True to round the bottom left corner.</param>
        /// <param name="cornerBottomRight">True to round the bottom right corner.</param>
        /// <param name="backColor">The basic fill color</param>
        /// <param name="backgroundBrush">A specific brush for the background or null tp ignore it. Overrules topColor/bottomColor</param>
        /// <param name="topColor">If not empty then this will be the top color of a background gradient</param>
        /// <param name="bottomColor">if not empty then this will be the bottom color of a background gradient</param>
        /// <param name="backgroundImage">The background image to be placed on top of background color</param>
        /// <param name="backgroundImageLayout">The layout of the backgroud image</param>
        /// <param name="borderColor">The border color if not empty</param>
        /// <param name="borderStyle">The border style if not none</param>
        /// <param name="borderWidth">The border width if greater than 0</param>
        /// <param name="highLightWidth">The width of the highlight if greater than 0</param>
        /// <param name="highLightOpacity">The gradient highlight black to white opacity</param>
        /// <param name="highLightAngle">The gradient highlight angle</param>
        /// <returns>A graphics path which can be used to define a transparency mask</returns>
        public static System.Drawing.Drawing2D.GraphicsPath DrawRoundedBackground(this Graphics graphics, RectangleF rect, float cornerRadius,
            bool cornerTopLeft, bool cornerTopRight, bool cornerBottomLeft, bool cornerBottomRight,
            Color backColor, Brush backgroundBrush, 
            Color topColor, Color bottomColor, 
            Image backgroundImage, ImageLayout backgroundImageLayout,
            Color borderColor, BorderStyle borderStyle, float borderWidth,
            float highLightWidth, int highLightOpacity, float highLightAngle)
        {
            System.Drawing.Drawing2D.GraphicsPath outerGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath();

            // get rectangle which is one pixel smaller incase we are drawing borders
            RectangleF drawPos = new RectangleF(rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            AddRoundedRectangle(outerGraphicsPath, drawPos, cornerRadius, cornerTopLeft, cornerTopRight, cornerBottomLeft, cornerBottomRight);

            // get background width and height
            float width = rect.Width, height = rect.Height;

            // fill in back ground
            Brush fillBrush = backgroundBrush;
            // Fill precedence is backgroundBrush, then the gradient, then backColor. If none
            // applies, no fill is drawn and the image, border and highlight still are.
            if (fillBrush == null)
            {
                // One usable colour is enough for a gradient, and the other end may be
                // transparent. Color equality also compares the name, so a transparent colour
                // built with FromArgb does not match Color.Transparent here.
                if ((topColor != Color.Transparent && topColor != Color.Empty)
                    || (bottomColor != Color.Transparent && bottomColor != Color.Empty))
                {
                    // An angle of 90 makes the gradient vertical, topColor at the top and
                    // bottomColor at the bottom of drawPos.
                    fillBrush = new System.Drawing.Drawing2D.LinearGradientBrush(drawPos, topColor, bottomColor, 90);
                }
                else if (backColor != Color.Empty)
                {
                    fillBrush = new SolidBrush(backColor);
                }
            }
            if (fillBrush != null)
            {
                graphics.FillPath(fillBrush, outerGraphicsPath);
            }

            // overlay image
            if (backgroundImage != null)
            {
                // The texture brush tiles from the graphics origin and is clipped to the rounded
                // outline.
                if (backgroundImageLayout == ImageLayout.Tile)
                {
                    TextureBrush texture = new TextureBrush(backgroundImage, System.Drawing.Drawing2D.WrapMode.Tile);
                    graphics.FillPath(texture, outerGraphicsPath);
                }
                else
                {
                    // get image size
                    int backImageWidth = backgroundImage.Width;
                    int backImageHeight = backgroundImage.Height;

                    // decide on where to draw image
                    RectangleF backgroundPos = new RectangleF();
                    // The other layouts place the image relative to the graphics origin, ignoring
                    // rect.X and rect.Y. DrawImage does not clip to the rounded outline unless the
                    // caller has set a clip.
                    switch (backgroundImageLayout)
                    {
                        case ImageLayout.None:
                            // top left
                            backgroundPos = new RectangleF(0, 0, backImageWidth, backImageHeight);
                            break;
                        case ImageLayout.Center:
                            // With a width of 200 and an image 50 wide, x is 75. An image larger
                            // than the area gets a negative offset and spills equally on both
                            // sides.
                            backgroundPos = new RectangleF((width - backImageWidth) / 2, (height - backImageHeight) / 2, backImageWidth, backImageHeight);
                            break;
                        case ImageLayout.Stretch:
                            backgroundPos = new RectangleF(0, 0, width, height);
                            break;
                        case ImageLayout.Zoom:
                            // work out relative image aspect ratio and scale into width / height
                            float targetAspect = (float)width / height;
                            float imageAspect = (float)backImageWidth / backImageHeight;

                            // if target image will fill full width...
                            if (targetAspect >= imageAspect)
                            {
                                // This branch fills the full height. For a 200 × 100 area and a
                                // 100 × 100 image, w = 100 and x = 50.
                                float w = height * imageAspect;
                                backgroundPos = new RectangleF((width - w) / 2, 0, w, height);
                            }
                            else
                            {
                                // if target image will fill full height...
                                float h = width / imageAspect;
                                // This branch fills the full width. For a 200 × 100 area and a 400
                                // × 100 image, h = 50 and y = 25.
                                backgroundPos = new RectangleF(0, (height - h) / 2, width, h);
                            }
                            break;
                    }
                    graphics.DrawImage(backgroundImage, backgroundPos);
                }
            }

            // draw border
            if (borderColor != Color.Transparent && borderStyle != BorderStyle.None && borderWidth > 0)
            {
                // The path is cloned so the outer path stays a single figure. The highlight and
                // the returned mask both rely on that.
                var borderGraphicsPath = (System.Drawing.Drawing2D.GraphicsPath)outerGraphicsPath.Clone();
                RectangleF bigborderPos = GetInnerRect(drawPos, borderWidth);
                // The inner outline becomes a second figure in the cloned path. FillPath uses the
                // path's default Alternate fill mode, so only the band between the two outlines is
                // painted, giving a ring of about borderWidth + 1.
                AddRoundedRectangle(borderGraphicsPath, bigborderPos, cornerRadius, cornerTopLeft, cornerTopRight, cornerBottomLeft, cornerBottomRight);
                Brush borderBrush = new SolidBrush(borderColor);
                graphics.FillPath(borderBrush, borderGraphicsPath);
            }

            // draw highlight
            if (highLightWidth > 0 && highLightOpacity > 0)
            {
                // The highlight path is cloned from the outer path and then given an inner figure,
                // so it also fills as a ring of width highLightWidth + 1.
                var highLightGraphicsPath = (System.Drawing.Drawing2D.GraphicsPath)outerGraphicsPath.Clone();
                var highLightPos = GetInnerRect(drawPos, highLightWidth);
                AddRoundedRectangle(highLightGraphicsPath, highLightPos, cornerRadius, cornerTopLeft, cornerTopRight, cornerBottomLeft, cornerBottomRight);

                // get max diagonal dimension
                float x = width - 1;

                // calculate diagonal radius and amend x accordingly
                if (highLightAngle != 0)
                {
                    var angA = (float)Math.Atan((double)height / width);
                    // The angle is clamped to ±90 and made positive only for the length
                    // calculation. The rotation below uses highLightAngle as given.
                    var angC = (float)DegreesToRadians(Math.Abs(Constrain(highLightAngle, -90, 90)));

                    // x is the gradient length needed for the rotated axis to cross the whole
                    // shape. Below the diagonal angle the axis leaves through the right edge,
                    // otherwise through the bottom edge. For width 101 and height 51 the diagonal
                    // is about 26.8°. At 20° x = 100 / cos 20° ≈ 106.4; at 45° x = 50 / cos 45° ≈
                    // 70.7.
                    if (angC <= angA)
                    {
                        // do diagonal
                        x = (float)((width - 1) / Math.Cos(angC));
                    }
                    else
                    {
                        // do diagonal rotated by 90
                        x = (float)((height - 1) / Math.Cos((Math.PI / 2) - angC));
                    }
                }

                // The gradient runs from white to black at the same alpha. Color.FromArgb throws
                // if highLightOpacity exceeds 255; the check above only guarantees it is above 0.
                var sh = new System.Drawing.Drawing2D.LinearGradientBrush(drawPos.Location, new PointF(x, 0),
                    Color.FromArgb(highLightOpacity, Color.White), Color.FromArgb(highLightOpacity, Color.Black));
                if (highLightAngle != 0)
                {
                    // This rotates the brush transform about its origin by the angle in degrees,
                    // clockwise on screen.
                    sh.RotateTransform(highLightAngle);
                }
                graphics.FillPath(sh, highLightGraphicsPath);
            }
            // Only the outer outline is returned, without the border or highlight rings.
            return outerGraphicsPath;
        }
        #endregion

        #region Rectangle

        /// <summary>
        /// Get a rectangle inside this rectangle given a uniform thickness
        /// </summary>
        public static RectangleF GetInnerRect(this RectangleF rect, float thickness)
        {
            // Each side moves in by thickness + 1, so the size shrinks by 2 × thickness + 2. For
            // (0, 0, 99, 49) and thickness 2 the result is (3, 3, 93, 43). A large thickness gives
            // a negative width or height.
            return new RectangleF(rect.X + thickness + 1, rect.Y + thickness + 1, rect.Width - 2 * thickness - 2, rect.Height - 2 * thickness - 2);
        }
        #endregion

        #region Text

        /// <summary>
        /// Draw text with alignment and optional shadow
        /// </summary>
        /// <param name="control">The control to draw text in</param>
        /// <param name="graphics">The graphics to draw the text onto</param>
        /// <param name="textAlign">The alignment for the text</param>
        /// <param name="autoSize">True to autosize, in which case textAlign is ignored</param>
        /// <param name="text">The text to draw</param>
        /// <param name="font">The font to draw text in</param>
        /// <param name="brush">The brush that will be used to draw the text</param>
        /// <param name="shadowBrush">The brush for the shadow</param>
        /// <param name="shadowOffset">The offset for the shadow</param>
        /// <param name="showShadow">True to display a shadow</param>
        public static void DrawShadowedText(this Control control, Graphics graphics,
            ContentAlignment textAlign,
            bool autoSize,
            string text,
            System.Drawing.Font font, Brush brush,
            Brush shadowBrush, PointF shadowOffset, bool showShadow)
        {
            // alignment of text within text string bounded within control/label
            StringFormat stringFormat = new StringFormat();
            // With autoSize the format stays Near/Near and the text is drawn from (0, 0) without a
            // bounding box, so it neither wraps nor aligns.
            if(autoSize == false)
            {
                SetAlignment(stringFormat, textAlign);
            }

            int w = control.Width;
            int h = control.Height;
            if(autoSize)
            {
                DrawStringWithShadow(graphics, text, font, brush, new PointF(0, 0), stringFormat, shadowBrush, shadowOffset, showShadow);
            }
            else
            {
                // The rectangle overload wraps and aligns the text within the control's bounds.
                RectangleF centerRect = new RectangleF(0, 0, w, h);
                DrawStringWithShadow(graphics, text, font, brush, centerRect, stringFormat, shadowBrush, shadowOffset, showShadow);
            }
        }

        /// <summary>
        /// Set alignment on a string format object
        /// </summary>
        /// <param name="stringFormat">The object to set</param>
        /// <param name="textAlign">The relative alignment</param>
        public static void SetAlignment(this StringFormat stringFormat, ContentAlignment textAlign)
        {
            stringFormat.Alignment = HorizontalAlignment(textAlign);
            stringFormat.LineAlignment = VerticalAlignment(textAlign);
        }

        /// <summary>
        /// Return an alignment based upon a contentAlignment or Near if none is found
        /// </summary>
        /// <param name="textAlign">The text alignment to provide the equivalent string alignment for</param>
        /// <returns></returns>
        public static StringAlignment HorizontalAlignment(this ContentAlignment textAlign)
        {
            // The Left alignments and any value outside the nine listed fall through to Near.
            StringAlignment stringAlignment = StringAlignment.Near;
            switch (textAlign)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    stringAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    stringAlignment = StringAlignment.Far;
                    break;
            }
            return stringAlignment;
        }

        /// <summary>
        /// Return an alignment based upon a contentAlignment or Near if none is found
        /// </summary>
        /// <param name="textAlign">The text alignment to provide the equivalent string alignment for</param>
        /// <returns></returns>
        public static StringAlignment VerticalAlignment(this ContentAlignment textAlign)
        {
            // The Top cases only repeat the default. Any value not listed stays Near.
            StringAlignment stringAlignment = StringAlignment.Near;
            switch (textAlign)
            {
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    stringAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    stringAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    stringAlignment = StringAlignment.Center;
                    break;
            }
            return stringAlignment;
        }
        #endregion

        #region Forms

        /// <summary>
        /// Initialise the size and location of the form
        /// </summary>
        /// <param name="form">The form whose location is required</param>
        /// <param name="position">The position of the form</param>
        public static void InitialisePosition(this Form form, System.Drawing.Rectangle position)
        {
            // An empty rectangle means no saved position, and the form keeps its current size and
            // location.
            if (position != Rectangle.Empty)
            {
                // The size is set before clamping because the checks below read form.Width and
                // form.Height. Those are the size the form actually accepted, which can differ
                // from position.Size if the form limits its size.
                form.Size = position.Size;

                // The working area is taken from the screen the form occupies now, before it is
                // moved to the saved location.
                Point pt = position.Location;

                // make sure that the location is within the confines of the current working area
                var rect = Screen.GetWorkingArea(form);

                // The right and bottom overflow is corrected first and the left and top second, so
                // the left or top edge wins when the form is larger than the working area. For a
                // 0..1920 area, width 800 and X 1500, X becomes 1120.
                if (pt.X + form.Width > rect.Left + rect.Width) pt.X = rect.Left + rect.Width - form.Width;
                if (pt.X < rect.Left) pt.X = rect.Left;

                if (pt.Y + form.Height > rect.Top + rect.Height) pt.Y = rect.Top + rect.Height - form.Height;
                if (pt.Y < rect.Top) pt.Y = rect.Top;

                form.Location = pt;

            }
        }

        /// <summary>
        /// Initialise the windowing state of a form. Intentionally ignores minimization
        /// as this is only useful at a later stage.
        /// </summary>
        /// <param name="form">The form to set the windowing state</param>
        /// <param name="windowState">The required state</param>
        public static void InitialiseWindowState(this Form form, FormWindowState windowState)
        {
            if (windowState != FormWindowState.Minimized)
                form.WindowState = windowState;
        }
        #endregion
    }
}
