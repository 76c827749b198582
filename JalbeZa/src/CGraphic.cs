/*
 * Static helpers for GDI+ text drawing, plus conversions of font, alignment, brush and color
 * values between WPF and System.Drawing. GetNewFont copies a font with one property replaced.
 * DrawStringCentered centers a string horizontally and adjusts its box vertically through
 * FixHeight. The two conversion regions map values in each direction. The methods keep no state,
 * so they can be called in any order.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JalbeZa;

namespace JalbeZa
{
    /// <summary>
    /// 그래픽에 대한 행동을 정의한다.
    /// </summary>
    public class CGraphic
    {
        /// <summary>
        /// 폰트에 Bold, Italic, Underline을 변경하여 적용한 새로운 폰트를 리턴한다.
        /// </summary>
        /// <param name="ChangeType">새로운 속성을 지정하여라.</param>
        /// <param name="DefaultFont">기본 폰트이다.</param>
        /// <param name="NewValue">새롭게 변경하기를 원하는 속성이다.</param>
        /// <returns></returns>
        public static Font GetNewFont(ChangeTypes ChangeType, Font DefaultFont, object NewValue)
        {
            // Exactly one property comes from NewValue and the rest come from DefaultFont.
            // NewValue must hold a string for FontName and a bool for the style flags, or the cast
            // throws. For example, FontBold with true on a 10pt italic font gives a 10pt bold
            // italic font of the same name.
            string FontName = ChangeType == ChangeTypes.FontName ? (string)NewValue : DefaultFont.Name;
            float fSize = ChangeType == ChangeTypes.FontSize ? Convert.ToSingle(NewValue) : DefaultFont.Size;
            bool FontBold = ChangeType == ChangeTypes.FontBold ? (bool)NewValue : DefaultFont.Bold;
            bool FontItalic = ChangeType == ChangeTypes.FontItalic ? (bool)NewValue : DefaultFont.Italic;
            bool FontUnderline = ChangeType == ChangeTypes.FontUnderline ? (bool)NewValue : DefaultFont.Underline;

            // The style is rebuilt from Regular using only the Bold, Italic and Underline flags.
            FontStyle fs = FontStyle.Regular;
            if (FontBold)
                fs |= FontStyle.Bold;
            if (FontItalic)
                fs |= FontStyle.Italic;
            if (FontUnderline)
                fs |= FontStyle.Underline;

            return new Font(FontName, fSize, fs);
        }
        /// <summary>
        /// rectF 영역 내에 s 문자열을 폰트를 font로 하여, brush색으로, 정중앙에 정렬하여 출력한다.
        /// </summary>
        /// <param name="g">Graphics - 그래픽</param>
        /// <param name="s">string - 문자열</param>
        /// <param name="font">Font  - 폰트</param>
        /// <param name="brush">Brush - 색상</param>
        /// <param name="rectF">RectangleF - 영역</param>
        public static void DrawStringCentered(Graphics g, string s, Font font, Brush brush, RectangleF rectF)
        {
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;

            // RectangleF is a struct passed by value, so the caller's rectangle keeps its size and
            // position; only this copy is enlarged and moved.
            rectF = FixHeight(rectF, g, s, font);
            g.DrawString(s, font, brush, rectF, sf);
        }

        /// <summary> 
        /// 지정된 프리폰트의 높이보다 rectF.Heigth가 작으면, rectF의 높이를 조정하여 주는 함수.
        /// </summary> 
        /// <returns></returns> 
        private static RectangleF FixHeight(RectangleF rectF, Graphics g, string s, Font font)
        {
            SizeF sz = g.MeasureString(s, font);
            // Height only grows: a box 10 high with text measuring 16 becomes 16, while a box
            // taller than the text keeps its height.
            if (sz.Height > rectF.Height)
                rectF.Height = sz.Height;

            /* 
             * 세로를 중앙정렬하는 이유는 아래 4줄에 있다. 
             * 위에서 높이를 변경한 후부터는, 아래로 간다. 
             * 따라서 사용자는 이 코드를 생각하며, 폰트 사이즈에 따른 좌표값을 조정해 주어야 한다. 
             * 가장 확실한 방법은 이 코드를 주석처리하고, 각각의 좌표값을 출력하여 보면서 정렬이 되는지를 확인하면서 조정하면 된다. 
             */
            float filter = sz.Height * 0.12f;
            // The shift is 12% of the measured text height, so 20 pixels of text moves the box
            // down 2.4. It applies whether or not the height was changed above.
            rectF.Y += filter;

            return rectF;
        }

        #region ConvertWpfToApp

        static public FontFamily ConvertFontFamilyFromWpfToApp(System.Windows.Media.FontFamily ffFrom)
        {
            // The string form of the WPF family is used as the GDI+ family name, so it has to name
            // a family GDI+ can find.
            return new FontFamily(ffFrom.ToString());
        }

        static public FontStyle ConvertFontStyleFromWpfToApp(System.Windows.FontStyle fsFrom, System.Windows.FontWeight fwFrom)
        {
            FontStyle fs = FontStyle.Regular;
            // Only exact Italic and exact Bold are carried over; Oblique, and any other weight
            // such as SemiBold, end up as Regular.
            if (fsFrom.Equals(System.Windows.FontStyles.Italic))
                fs |= FontStyle.Italic;
            if (fwFrom.Equals(System.Windows.FontWeights.Bold))
                fs |= FontStyle.Bold;
            return fs;
        }
        static public HorizontalAlignment ConvertHAlignmentFromWpfToApp(System.Windows.TextAlignment haFrom)
        {
            HorizontalAlignment ha = HorizontalAlignment.Left;
            switch (haFrom)
            {
                case System.Windows.TextAlignment.Center: ha = HorizontalAlignment.Center; break;
                // GDI+ HorizontalAlignment has no justify member, so Justify becomes Left, as does
                // any value that isn't listed.
                case System.Windows.TextAlignment.Justify: ha = HorizontalAlignment.Left; break;
                case System.Windows.TextAlignment.Left: ha = HorizontalAlignment.Left; break;
                case System.Windows.TextAlignment.Right: ha = HorizontalAlignment.Right; break;
            }
            return ha;
        }
        static public System.Drawing.Brush ConvertBrushFromWpfToApp(System.Windows.Media.Brush brFrom)
        {
            // Only solid brushes convert; any other WPF brush type fails this cast.
            System.Windows.Media.Color col = ((System.Windows.Media.SolidColorBrush)brFrom).Color;
            System.Drawing.Color colApp = ConvertColorFromWpfToApp(col);
            return new System.Drawing.SolidBrush(colApp);
        }
        static public System.Drawing.Color ConvertColorFromWpfToApp(System.Windows.Media.Color colFrom)
        {
            // Channels are copied one to one, alpha included, so A=128, R=255, G=0, B=0 stays
            // half-transparent red.
            return System.Drawing.Color.FromArgb(colFrom.A, colFrom.R, colFrom.G, colFrom.B);
        }

        #endregion
        #region Convert AppToWpf

        static public System.Windows.Media.FontFamily ConvertFontFamilyFromAppToWpf(FontFamily ffFrom)
        {
            return new System.Windows.Media.FontFamily(ffFrom.Name);
        }

        static public System.Windows.FontStyle ConvertFontStyleFromAppToWpf(FontStyle fsFrom)
        {
            // Without the Italic bit the result stays the default-constructed style; Bold and
            // Underline play no part here.
            System.Windows.FontStyle fs = new System.Windows.FontStyle();
            if ((fsFrom & FontStyle.Italic) == FontStyle.Italic)
                fs = System.Windows.FontStyles.Italic;
            return fs;
        }
        static public System.Windows.FontWeight ConvertFontWeightFromAppToWpf(FontStyle fsFrom)
        {
            System.Windows.FontWeight fw = new System.Windows.FontWeight();
            // Bold maps to a weight rather than a style, so the same GDI+ FontStyle can feed both
            // this method and ConvertFontStyleFromAppToWpf.
            if ((fsFrom & FontStyle.Bold) == FontStyle.Bold)
                fw = System.Windows.FontWeights.Bold;
            return fw;
        }
        static public System.Windows.TextAlignment ConvertHAlignmentFromAppToWpf(HorizontalAlignment haFrom)
        {
            // Left is the starting value, so any value other than Center or Right gives Left.
            System.Windows.TextAlignment ha = System.Windows.TextAlignment.Left;
            switch (haFrom)
            {
                case HorizontalAlignment.Center: ha = System.Windows.TextAlignment.Center; break;
                case HorizontalAlignment.Left: ha = System.Windows.TextAlignment.Left; break;
                case HorizontalAlignment.Right: ha = System.Windows.TextAlignment.Right; break;
            }
            return ha;
        }
        static public System.Windows.Media.Brush ConvertBrushFromAppToWpf(System.Drawing.Brush brFrom)
        {
            // Only SolidBrush converts; a hatch, texture or gradient brush fails this cast.
            System.Drawing.Color col = ((System.Drawing.SolidBrush)brFrom).Color;
            System.Windows.Media.Color colWpf = ConvertColorFromAppToWpf(col);
            return new System.Windows.Media.SolidColorBrush(colWpf);
        }
        static public System.Windows.Media.Color ConvertColorFromAppToWpf(System.Drawing.Color colFrom)
        {
            return System.Windows.Media.Color.FromArgb(colFrom.A, colFrom.R, colFrom.G, colFrom.B);
        }
        #endregion
    }
}
