/*
 * Draws the pieces of a rounded box as separate images: a corner with up to three concentric
 * borders and a filled inside, a wall strip of parallel border lines, and a 2x2 solid dot. Borders
 * stack from the outer edge inward in the order Outer, Center, Inner, each offset by the widths
 * drawn before it. Each piece is drawn for the top-left, left or top position and then mirrored
 * with CImage.Mirror for the other sides. GetPen turns a CRoundBorder into a pen and validates its
 * dash pattern.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Web;

namespace JalbeZa
{
    /// <summary>
    /// 안쪽에서 바깥쪽으로 그려준다.
    /// </summary>
    public class CRoundBorder
    {
        /// <summary>
        /// Plain border settings. The drawing methods skip a border that is null or has Width 0,
        /// and Width is the pen width in pixels.
        /// </summary>
        public int Width;
        public Color Color;
        public DashStyle DashStyle;
        public DashCap DashCap;
        public float[] DashPattern;
    }
    public class CImageRoundedBox
    {
        private static void CheckValid(int BoxWidth, int BoxHeight, CRoundBorder Outer, CRoundBorder Center, CRoundBorder Inner)
        {
            // Each border width must be strictly below both box sides, so a 10x8 box rejects Width
            // 8. The widths are checked one by one, not as a sum.
            if (BoxWidth <= 0)
                throw new Exception("Width 값이 0보다 작거나 같습니다.");

            if (BoxHeight <= 0)
                throw new Exception("Height 값이 0보다 작거나 같습니다.");

            if (Outer != null)
            {
                if (Outer.Width >= BoxWidth || Outer.Width >= BoxHeight)
                    throw new Exception("Outer.Width 값이 Width나 Height보다 큽니다.");
            }
            if (Center != null)
            {
                if (Center.Width >= BoxWidth || Center.Width >= BoxHeight)
                    throw new Exception("Center.Width 값이 Width나 Height보다 큽니다.");
            }
            if (Inner != null)
            {
                if (Inner.Width >= BoxWidth || Inner.Width >= BoxHeight)
                    throw new Exception("Inner.Width 값이 Width나 Height보다 큽니다.");
            }
        }
        public static System.Drawing.Image DrawCorner(int BoxWidth, int BoxHeight, CornerType CornerType, CRoundBorder Outer, CRoundBorder Center, CRoundBorder Inner, Color BackColor)
        {
            CheckValid(BoxWidth, BoxHeight, Outer, Center, Inner);

            // The canvas is twice the box in each direction so that a whole ellipse fits; only its
            // top-left quarter is drawn and later cropped.
            Bitmap bm = new Bitmap(BoxWidth * 2, BoxHeight * 2);
            Graphics g = Graphics.FromImage(bm);

            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The area outside the arcs stays white whatever BackColor is; BackColor fills only
            // the inside.
            g.Clear(Color.White);

            int SizeSum = 0;
            CRoundBorder[] aBorder = new CRoundBorder[] { Outer, Center, Inner };
            for (int i = 0, j = aBorder.Length; i < j; i++)
            {
                CRoundBorder b = aBorder[i];
                if (b != null && b.Width != 0)
                {
                    // Each arc is inset by the widths already drawn plus half its own, because a
                    // pen straddles its path. For a 10x10 box with Outer 2 and Center 3, Outer
                    // uses (1,1,18,18), Center uses (3,3,13,13) and the fill uses (5,5,10,10).
                    Rectangle r = GetRectForCircle(SizeSum, BoxWidth, BoxHeight, b.Width);
                    SizeSum += b.Width;

                    Pen p = GetPen(b);
                    // A start angle of 180 with a sweep of 90 runs from the leftmost point to the
                    // topmost one, which is the top-left quarter.
                    g.DrawArc(p, r, 180, 90);
                    p.Dispose();
                }
            }

            Brush br = new SolidBrush(BackColor);
            // BorderWidth 0 makes the pie cover exactly the region inside every border drawn.
            Rectangle rect = GetRectForCircle(SizeSum, BoxWidth, BoxHeight, 0);
            g.FillPie(br, rect, 180, 90);
            br.Dispose();
            g.Dispose();

            Image img = CropAndRotate(bm, BoxWidth, BoxHeight, CornerType);
            bm.Dispose();
            return img;
        }
        private static Image CropAndRotate(Bitmap bm, int BoxWidth, int BoxHeight, CornerType CornerType)
        {
            Bitmap bmCrop = new Bitmap(BoxWidth, BoxHeight);
            using (Graphics g = Graphics.FromImage(bmCrop))
            {
                // Copies the top-left BoxWidth x BoxHeight quarter of the doubled canvas at 1:1
                // scale.
                Rectangle rect = new Rectangle(0, 0, BoxWidth, BoxHeight);
                g.DrawImage(bm, rect, rect, GraphicsUnit.Pixel);
            }

            return CImage.Mirror(bmCrop, GetMirrorType(CornerType));
        }
        private static MirrorType GetMirrorType(CornerType CornerType)
        {
            MirrorType mt = MirrorType.None;
            // Flags are tested in the order TopLeft, TopRight, BottomRight, BottomLeft, and the
            // first match wins; no match gives None. BottomRight flips both axes, which turns the
            // drawn top-left corner into a bottom-right one.
            if ((CornerType & JalbeZa.CornerType.TopLeft) == JalbeZa.CornerType.TopLeft)
                mt = MirrorType.None;
            else if ((CornerType & JalbeZa.CornerType.TopRight) == JalbeZa.CornerType.TopRight)
                mt = MirrorType.Horizontal;
            else if ((CornerType & JalbeZa.CornerType.BottomRight) == JalbeZa.CornerType.BottomRight)
                mt = MirrorType.Diagonal;
            else if ((CornerType & JalbeZa.CornerType.BottomLeft) == JalbeZa.CornerType.BottomLeft)
                mt = MirrorType.Vertical;
            return mt;
        }
        private static Rectangle GetRectForCircle(int PrevSize, int BoxWidth, int BoxHeight, int BorderWidth)
        {
            // BorderWidth / 2 is integer division, so an odd width such as 3 is inset by 1.
            return new Rectangle(PrevSize + BorderWidth / 2, PrevSize + BorderWidth / 2,
                            BoxWidth * 2 - PrevSize * 2 - BorderWidth, BoxHeight * 2 - PrevSize * 2 - BorderWidth);
        }

        /// <summary>
        /// BoxSize보다 테두리의 합이 크면, 잘리게 된다.
        /// </summary>
        /// <param name="BoxSize"></param>
        /// <param name="Position"></param>
        /// <returns></returns>
        public static Image DrawWallForBackground(int BoxSize, WallPosition Position, CRoundBorder Outer, CRoundBorder Center, CRoundBorder Inner, Color BackColor)
        {
            // Top and Bottom strips run horizontally with BoxSize as their height; Left and Right
            // strips run vertically with BoxSize as their width.
            bool IsHorz = (Position == WallPosition.Top || Position == WallPosition.Bottom);

            int w = 0;
            if (IsHorz)
            {
                // The run is 1 pixel long only when all three borders exist and are solid. A null
                // or dashed border gives 1024 pixels, leaving room for the dash pattern to repeat.
                if (GetAllDashStyleIsSolid(Outer, Center, Inner))
                    w = 1;
                else
                {
                    w = 1024;
                }
            }
            else
                w = BoxSize;

            int h = 0;
            if (IsHorz)
                h = BoxSize;
            else
            {
                if (GetAllDashStyleIsSolid(Outer, Center, Inner))
                    h = 1;
                else
                {
                    h = 1024;
                }
            }

            Bitmap bmp = new Bitmap(w, h);

            CRoundBorder[] aBorders = new CRoundBorder[] { Outer, Center, Inner };

            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(BackColor);
                g.SmoothingMode = SmoothingMode.AntiAlias;

                int Prev = 0;
                for (int i = 0, j = aBorders.Length; i < j; i++)
                {
                    CRoundBorder b = aBorders[i];
                    if (b != null && b.Width != 0)
                    {
                        Pen p = GetPen(b);

                        // Each line sits at the widths already drawn plus half its own width, and
                        // it starts one pixel before the strip so it covers the strip's first
                        // pixel. For example, Outer 2 then Center 3 put lines at offsets 1 and 3.
                        Point p1 = IsHorz ? new Point(-1, Prev + b.Width / 2) : new Point(Prev + b.Width / 2, -1);
                        Point p2 = IsHorz ? new Point(w, Prev + b.Width / 2) : new Point(Prev + b.Width / 2, h);
                        Prev += b.Width;

                        g.DrawLine(p, p1, p2);
                        p.Dispose();
                    }
                }
            }
        
            // Borders are drawn from the left or top edge, so Right and Bottom strips are mirrored
            // to put Outer on their outside edge as well.
            if (Position == WallPosition.Right)
                return CImage.Mirror(bmp, MirrorType.Horizontal);
            else if (Position == WallPosition.Bottom)
                return CImage.Mirror(bmp, MirrorType.Vertical);
            else
                return bmp;
        }
        private static Pen GetPen(CRoundBorder Border)
        {
            Pen p = new Pen(Border.Color, Border.Width);
            p.DashCap = Border.DashCap;
            p.DashStyle = Border.DashStyle;

            // A custom pattern applies only when one is given and the style isn't Solid; otherwise
            // the pen keeps its built-in DashStyle.
            if (Border.DashPattern != null && Border.DashStyle != DashStyle.Solid)
            {
                // DashDotDot needs 3 entries and every other non-solid style needs 2. A different
                // length, or any entry that is not above 0, throws.
                int RequiredLength = 2;
                switch (Border.DashStyle)
                {
                    case DashStyle.DashDotDot: RequiredLength = 3; break;
                }
                if (Border.DashPattern.Length != RequiredLength)
                {
                    string sMsg = "DashStyle이 " + Border.DashStyle.ToString() + "일 때는 DashPattern의 길이가 " + RequiredLength.ToString() + "이어야 하나 " + Border.DashPattern.Length.ToString() + "입니다.";
                    throw new Exception(sMsg);
                }
                for (int i = 0;i < Border.DashPattern.Length;i++)
                {
                    if (Border.DashPattern[i] <= 0)
                    {
                        string sMsg = i.ToString() + "번째 DashPattern의 값이 0보다 작거나 같습니다.";
                        throw new Exception(sMsg);
                    }
                }

                // Setting DashPattern on a GDI+ pen switches its DashStyle to Custom.
                p.DashPattern = Border.DashPattern;
            }

            return p;
        }
        static private bool GetAllDashStyleIsSolid(CRoundBorder Outer, CRoundBorder Center, CRoundBorder Inner)
        {
            // A null border counts as not solid, so any missing border makes this false.
            return (Outer != null && Outer.DashStyle == DashStyle.Solid &&
                    Center != null && Center.DashStyle == DashStyle.Solid &&
                    Inner != null && Inner.DashStyle == DashStyle.Solid);
        }
        public static int GetBorderWidthSum(params CRoundBorder[] aBorder)
        {
            int sum = 0;
            for (int i = 0, j = aBorder.Length; i < j; i++)
            {
                // Null borders and non-positive widths are skipped, so widths 2, null and 3 sum to
                // 5.
                if (aBorder[i] != null && aBorder[i].Width > 0)
                    sum += aBorder[i].Width;
            }
            return sum;
        }
        public static Image DrawDotForBackground(Color Color)
        {
            // Clear sets all four pixels to Color, so the smoothing mode has no effect on the
            // result.
            Bitmap bm = new Bitmap(2, 2);
            using (Graphics g = Graphics.FromImage(bm))
            {
                g.SmoothingMode = SmoothingMode.None;
                g.Clear(Color);
            }
            return bm;
        }
    }
}
