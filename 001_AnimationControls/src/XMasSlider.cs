/*
 * Draws a slider-like graphic on a WinForms control: on each paint, a thin horizontal line through
 * the vertical centre, then a glossy knob on top of it. DrawAquaPill derives gradient colours from
 * one base colour through the blend helpers, each of which does per-channel math and clamps
 * through CreateColorFromRGB. It then hands two vertical gradient brushes to FillPill, which fills
 * a capsule shape. No state is kept between paints; every value is recomputed from the control's
 * current Size.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AnimationControls
{
    public partial class XMasSlider : UserControl
    {
        /// <summary>
        /// InitializeComponent sets the 132x25 transparent layout and attaches the Load and Paint
        /// handlers.
        /// </summary>
        public XMasSlider()
        {
            InitializeComponent();
        }

        private void XMasSlider_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The line is drawn first so the knob covers it. At 132x25, integer division gives centerX
        /// 66 and centerY 12, so the knob rectangle is (66, 12, 12, 12): its left edge sits at
        /// mid-width, and being square it is filled as a circle.
        /// </summary>
        private void XMasSlider_Paint(object sender, PaintEventArgs e)
        {
            DrawLine(e.Graphics);
            var centerX = this.Size.Width/2;
            var centerY = this.Size.Height/2;
            var radius = centerY/2;
            DrawAquaPill(e.Graphics, new RectangleF(centerX, centerY, centerY, centerY), Color.AliceBlue);
        }

        private void DrawLine(Graphics graph)
        {
            var pen = new Pen(Color.AliceBlue, 1.5f);
            var cy = this.Size.Height / 2;
            var startPoint = new Point(0, cy);
            var endPoint = new Point(this.Size.Width, cy);

            graph.DrawLine(pen, startPoint, endPoint);
        }

        private void DrawCircle(Graphics graph)
        {
            var cx = this.Size.Width / 2;
            var cy = this.Size.Height / 2;
            var radius = cy / 2;
            var pen = new Pen(Color.AliceBlue, 1.5f);


            {
                graph.DrawEllipse(pen, cx - radius, radius, cy, cy);
            }
        }

        public void DrawAquaPill(Graphics g, RectangleF drawRectF, Color drawColor)
        {
            // With opacity 100, OpacityMix returns the pure soft-light result; the greys 64, 128
            // and 192 give three tones of drawColor.
            var topBorder = OpacityMix(Color.White, SoftLightMix(drawColor, Color.Black, 100), 40);
            var topHighlight = OpacityMix(Color.White, SoftLightMix(drawColor, CreateColorFromRGB(64, 64, 64), 100), 20);
            var gradLighter = SoftLightMix(drawColor, CreateColorFromRGB(128, 128, 128), 100);
            var gradDarker = SoftLightMix(drawColor, CreateColorFromRGB(192, 192, 192), 100);
            var bottomHighlight = OverlayMix(SoftLightMix(drawColor, Color.White, 100), Color.White, 75);

            // GDI+ requires Colors and Positions to have equal length, starting at 0 and ending at
            // 1.
            var baseBlend = new ColorBlend();
            baseBlend.Colors = new Color[] {
                topBorder,
                topHighlight,
                gradLighter,
                gradDarker,
                bottomHighlight
            };
            baseBlend.Positions = new float[] { 0.0f, 0.25f, 0.5f, 0.75f, 1.0f };

            // The gradient runs from one pixel above to one pixel below the rectangle;
            // InterpolationColors replaces the two end colours given here.
            var baseBorder = new LinearGradientBrush(
                new Point((int)drawRectF.Left, (int)drawRectF.Top - 1),
                new Point((int)drawRectF.Left, (int)drawRectF.Top + (int)drawRectF.Height + 1),
                topBorder,
                bottomHighlight
            );
            baseBorder.InterpolationColors = baseBlend;
            FillPill(baseBorder, drawRectF, g);

            // Reassigning the parameter only changes the inner highlight layer.
            drawColor = Color.White;
            baseBlend.Colors = new Color[] {
                drawColor,
                gradLighter,
                gradDarker,
                bottomHighlight
            };
            baseBlend.Positions = new float[] { 0.0f, 0.5f, 0.75f, 1.0f };
            var highlightPen = new LinearGradientBrush(
                new Point((int)drawRectF.Left + 1, (int)drawRectF.Top),
                new Point((int)drawRectF.Left + 1, (int)drawRectF.Top + (int)drawRectF.Height - 1),
                drawColor,
                bottomHighlight
            );
            highlightPen.InterpolationColors = baseBlend;
            // Shrinking each side by 3 turns a 12x12 rectangle into 6x6, leaving a rim of the
            // first brush visible.
            FillPill(highlightPen, RectangleF.Inflate(drawRectF, -3.0f, -3.0f), g);

        }

        /// <summary>
        /// Two circles, each with the shorter side as diameter, plus a rectangle joining their
        /// centres. For 40x10 at the origin, the circles cover x 0-10 and 30-40 and the rectangle
        /// covers x 5-35.
        /// </summary>
        private void FillPill(Brush b, RectangleF rect, Graphics g)
        {
            if (rect.Width > rect.Height)
            {
                g.FillEllipse(b, new RectangleF(rect.Left, rect.Top, rect.Height, rect.Height));
                g.FillEllipse(b, new RectangleF(rect.Left + rect.Width - rect.Height, rect.Top, rect.Height, rect.Height));
                var adj = rect.Width - rect.Height;
                var left = rect.Left + rect.Height / 2.0f;
                g.FillRectangle(b, new RectangleF(left, rect.Top, adj, rect.Height));
            }

            else if (rect.Width < rect.Height)
            {
                g.FillEllipse(b, new RectangleF(rect.Left, rect.Top, rect.Width, rect.Width));
                g.FillEllipse(b, new RectangleF(rect.Left, rect.Top + rect.Height - rect.Width, rect.Width, rect.Width));
                var top = rect.Top + rect.Width / 2.0f;
                var adj = rect.Height - rect.Width;
                g.FillRectangle(b, new RectangleF(rect.Left, top, rect.Width, adj));
            }

            else if (rect.Width == rect.Height)
            {
                g.FillEllipse(b, rect);
            }
        }

        /// <summary>
        /// opacityバランスで加算した色を作ります。
        /// </summary>
        public Color OpacityMix(Color blendColor, Color baseColor, int opacity)
        {
            // Weighted average per channel: opacity 40 takes 40% of blendColor, so white over
            // black gives 102. Results are truncated, alpha is ignored, and values outside 0-100
            // overshoot before clamping.
            var blendRed = blendColor.R;
            var blendGreen = blendColor.G;
            var blendBlue = blendColor.B;

            var baseRed = baseColor.R;
            var baseGreen = baseColor.G;
            var baseBlue = baseColor.B;

            var red = (int)(blendRed * (opacity / 100.0f) + baseRed * (1.0f - opacity / 100.0f));
            var gleen = (int)(blendGreen * (opacity / 100.0f) + baseGreen * (1.0f - opacity / 100.0f));
            var blue = (int)(blendBlue * (opacity / 100.0f) + baseBlue * (1.0f - opacity / 100.0f));

            return this.CreateColorFromRGB(red, gleen, blue);
        }

        /// <summary>
        /// Fades the soft-light result back toward baseColor by opacity.
        /// </summary>
        public Color SoftLightMix(Color baseColor, Color blendColor, int opacity)
        {
            var baseRed = baseColor.R;
            var baseGreen = baseColor.G;
            var baseBlue = baseColor.B;

            var blendRed = blendColor.R;
            var blendGreen = blendColor.G;
            var blendBlue = blendColor.B;

            var red = SoftLightMath(baseRed, blendRed);
            var green = SoftLightMath(baseGreen, blendGreen);
            var blue = SoftLightMath(baseBlue, blendBlue);

            return OpacityMix(
                this.CreateColorFromRGB(red, green, blue),
                baseColor,
                opacity
            );
        }

        public Color OverlayMix(Color baseColor, Color blendColor, int opacity)
        {
            var baseRed = baseColor.R;
            var baseGreen = baseColor.G;
            var baseBlue = baseColor.B;

            var blendRed = blendColor.R;
            var blendGreen = blendColor.G;
            var blendBlue = blendColor.B;

            var red = OverlayMath(baseColor.R, blendColor.R);
            var green = OverlayMath(baseColor.G, blendColor.G);
            var blue = OverlayMath(baseColor.B, blendColor.B);

            return this.OpacityMix(this.CreateColorFromRGB(red, green, blue), baseColor, opacity);
        }


        /// <summary>
        /// Channels are normalised to 0-1. A blend below half pulls the base toward its square
        /// (base 128 with blend 0 gives about 64); a lighter blend pulls it toward its square root.
        /// </summary>
        private int SoftLightMath(int ibase, int blend)
        {
            float oBase = ((float)ibase) / 255;
            float oBlend = ((float)blend) / 255;

            if (oBlend < 0.5)
            {
                return (int)((2 * oBase * oBlend + System.Math.Pow(oBase, 2) * (1 - 2 * oBlend)) * 255);
            }
            else
            {
                return (int)((System.Math.Sqrt(oBase) * (2 * oBlend - 1) + 2 * oBase * (1 - oBlend)) * 255);
            }

        }

        /// <summary>
        /// Multiplies when the base channel is below half and screens otherwise: base 200 with
        /// blend 255 gives 255, and base 0 always gives 0.
        /// </summary>
        public int OverlayMath(int ibase, int blend)
        {
            double d_base = ((double)ibase) / 255;
            double d_blend = ((double)blend) / 255;

            if (d_base < 0.5)
            {
                return (int)(2.0 * d_base * d_blend * 255);
            }
            else
            {
                return (int)((1.0 - 2.0 * (1.0 - d_base) * (1.0 - d_blend)) * 255);
            }
        }

        /// <summary>
        /// Clamping avoids the ArgumentException that Color.FromArgb throws outside 0-255; the
        /// result is opaque.
        /// </summary>
        public Color CreateColorFromRGB(int red, int green, int blue)
        {
            var r = red;
            if (r > 255) r = 255;
            if (r < 0) r = 0;

            var g = green;
            if (g > 255) g = 255;
            if (g < 0) g = 0;

            var b = blue;
            if (b > 255) b = 255;
            if (b < 0) b = 0;

            return Color.FromArgb(r, g, b);
        }

    }
}
