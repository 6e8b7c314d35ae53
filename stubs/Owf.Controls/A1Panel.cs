// Stand-in for Owf.Controls.A1Panel (see README.md, "The stand-ins (stubs/)"): a WinForms Panel that paints its
// gradient, border, rounded corners, shadow and image with the members AnimNodeControl sets.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Owf.Controls
{
    public class A1Panel : Panel
    {
        private Color _borderColor = Color.Gray;
        private Color _gradientStartColor = Color.White;
        private Color _gradientEndColor = Color.Gray;
        private int _roundCornerRadius = 4;
        private int _shadowOffSet = 5;
        private Image _image;
        private Point _imageLocation = new Point(4, 4);

        public A1Panel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint, true);
            BackColor = Color.Transparent;
        }

        public Color BorderColor { get { return _borderColor; } set { _borderColor = value; Invalidate(); } }
        public Color GradientStartColor { get { return _gradientStartColor; } set { _gradientStartColor = value; Invalidate(); } }
        public Color GradientEndColor { get { return _gradientEndColor; } set { _gradientEndColor = value; Invalidate(); } }
        public int RoundCornerRadius { get { return _roundCornerRadius; } set { _roundCornerRadius = System.Math.Max(0, value); Invalidate(); } }
        public int ShadowOffSet { get { return _shadowOffSet; } set { _shadowOffSet = System.Math.Max(0, value); Invalidate(); } }
        public Image Image { get { return _image; } set { _image = value; Invalidate(); } }
        public Point ImageLocation { get { return _imageLocation; } set { _imageLocation = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int w = Width - _shadowOffSet - 1, h = Height - _shadowOffSet - 1;
            if (w <= 0 || h <= 0)
                return;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (_shadowOffSet > 0)
                using (GraphicsPath shadow = RoundRect(_shadowOffSet, _shadowOffSet, w, h))
                using (Brush b = new SolidBrush(Color.FromArgb(64, Color.Black)))
                    e.Graphics.FillPath(b, shadow);
            using (GraphicsPath path = RoundRect(0, 0, w, h))
            {
                using (Brush b = new LinearGradientBrush(new Rectangle(0, 0, w + 1, h + 1), _gradientStartColor, _gradientEndColor, LinearGradientMode.Vertical))
                    e.Graphics.FillPath(b, path);
                using (Pen p = new Pen(_borderColor))
                    e.Graphics.DrawPath(p, path);
            }
            if (_image != null)
                e.Graphics.DrawImage(_image, _imageLocation);
        }

        private GraphicsPath RoundRect(int x, int y, int w, int h)
        {
            GraphicsPath path = new GraphicsPath();
            int d = System.Math.Min(_roundCornerRadius * 2, System.Math.Min(w, h));
            if (d <= 0)
            {
                path.AddRectangle(new Rectangle(x, y, w, h));
                return path;
            }
            path.AddArc(x, y, d, d, 180, 90);
            path.AddArc(x + w - d, y, d, d, 270, 90);
            path.AddArc(x + w - d, y + h - d, d, d, 0, 90);
            path.AddArc(x, y + h - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
