/*
 * Renders one text string in a chosen font and color onto a white 32-bit ARGB bitmap sized to the
 * measured text. It then writes the bitmap either to a file, whose extension picks the format, or
 * to an HTTP response as GIF. Both public save methods go through the private Save, which measures
 * with GetSize, paints with Draw and then encodes.
 */
using System;
using System.Drawing;
using System.Web;
using System.Drawing.Imaging;
using System.IO;

namespace JalbeZa
{
    /// <summary>
    /// 폰트를 그림에 그리고, 화면에 뿌려준다.
    /// </summary>
    public class CFontImage
    {
        private Font mFont;
        private Color mColor;
        private string mText;

        public CFontImage(string Name, FontStyle style, float emSize, Color c, string Text)
        {
            // The family is resolved by name, so a family that isn't installed fails here, before
            // any drawing.
            mFont = new Font(new FontFamily(Name), emSize, style);
            mColor = c;
            mText = Text;
        }
        /// <summary>
        /// 그림 파일을 생성하여, 폰트를 출력한다. 저장할 형식은 확장자로 판단한다.
        /// </summary>
        /// <param name="ImageFullPath"></param>
        public void Save(string ImageFullPath)
        {
            Save(ImageFullPath, null);
        }
        /// <summary>
        /// 그림 파일을 생성하여, 폰트를 출력한다. gif 형식으로 저장한다.
        /// </summary>
        /// <param name="Resp"></param>
        public void SaveToOutputStream(HttpResponse Resp)
        {
            Save("", Resp);
        }
        private void Save(string ImageFullPath, HttpResponse Resp)
        {
            Size sz = GetSize();
            using (Bitmap bm = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb))
            {
                Graphics g = Graphics.FromImage(bm);
                Draw(g);
                g.Dispose();

                // An empty path selects the response branch; this is how SaveToOutputStream
                // reaches it.
                if (ImageFullPath != "")
                {
                    // The extension picks the encoder: "out.PNG" gives ".PNG", which maps to Png.
                    ImageFormat FormatType = CImage.GetImageFormatByExt(Path.GetExtension(ImageFullPath));
                    bm.Save(ImageFullPath, FormatType);
                }
                else
                {
                    Resp.ContentType = "image/gif";
                    bm.Save(Resp.OutputStream, ImageFormat.Gif);
                }
            }
        }

        /// <summary>
        /// 폰트를 출력할 사이즈를 구한다.
        /// </summary>
        /// <returns></returns>
        private Size GetSize()
        {
            string sTempFile = CFile.GetTempFileName();
            Bitmap bmpTemp = new Bitmap(1, 1);
            bmpTemp.Save(sTempFile, ImageFormat.Bmp);
            bmpTemp.Dispose();

            Image bm = Image.FromFile(sTempFile);
            Graphics g = Graphics.FromImage(bm);

            // Measuring needs a Graphics, so one is taken from a throwaway 1x1 image; only the
            // measured size is kept.
            SizeF sz = g.MeasureString(mText, mFont);

            bm.Dispose();
            g.Dispose();
            File.Delete(sTempFile);

            // Convert.ToInt32 rounds to the nearest integer, with ties going to even, so 120.4 x
            // 18.6 becomes a 120 x 19 bitmap.
            return new Size(Convert.ToInt32(sz.Width), Convert.ToInt32(sz.Height));
        }
        /// <summary>
        /// 폰트를 그린다.
        /// </summary>
        /// <param name="g"></param>
        public void Draw(Graphics g)
        {
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            // Draw paints the whole surface white first, so any Graphics passed to it loses what
            // it held.
            g.Clear(Color.White);

            Brush b = new SolidBrush(mColor);
            g.DrawString(mText, mFont, b, 0.0f, 0.0f);
            b.Dispose();
        }
    }
}
