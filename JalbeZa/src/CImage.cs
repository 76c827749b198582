/*
 * Static GDI+ image helpers: mapping a file extension to an ImageFormat, mirroring a bitmap pixel
 * by pixel, finding characters that render to identical pixels, replacing one exact color in an
 * image file, and writing an image to the current HTTP response. They share no state.
 * GetImageFormatByExt serves the file saving in CFontImage, and Mirror serves the corner and wall
 * drawing in CImageRoundedBox.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Web;
using System.Collections;

namespace JalbeZa
{
    public class CImage
    {
        public static ImageFormat GetImageFormatByExt(string Ext)
        {
            // The leading dot is optional and case is ignored, so ".JPG" becomes "jpg" and maps to
            // Jpeg. Any extension not listed, including an empty one, returns null.
            if (Ext.StartsWith("."))
                Ext = Ext.Substring(1);

            ImageFormat ifmt = null;
            switch (Ext.ToLower())
            {
                case "bmp": ifmt = ImageFormat.Bmp; break;
                case "emf": ifmt = ImageFormat.Emf; break;
                case "gif": ifmt = ImageFormat.Gif; break;
                case "ico": ifmt = ImageFormat.Icon; break;
                case "jpg":
                case "jpeg": ifmt = ImageFormat.Jpeg; break;
                case "png": ifmt = ImageFormat.Png; break;
                case "tif":
                case "tiff": ifmt = ImageFormat.Tiff; break;
                case "wmf": ifmt = ImageFormat.Wmf; break;
            }
            return ifmt;
        }

        public static Image Mirror(Image img, MirrorType Type)
        {
            // None returns the same instance, not a copy, so the caller may get back the very
            // image it passed in.
            if (Type == MirrorType.None)
                return img;

            // Copying into a Bitmap gives GetPixel access whatever Image subclass was passed;
            // every other type returns a new Bitmap of the same size.
            Bitmap bmp_src = new Bitmap(img);
            Bitmap bmp_dest = new Bitmap(img.Width, img.Height);

            if (Type == MirrorType.Horizontal)
            {
                for (int x = 0, endx = bmp_dest.Width; x < endx; x++)
                    for (int y = 0, endy = bmp_dest.Height; y < endy; y++)
                    {
                        // Horizontal reads the column mirrored across the width: with width 4, x=0
                        // takes source column 3.
                        Color colorTarget = bmp_src.GetPixel((endx - 1) - x, y);
                        bmp_dest.SetPixel(x, y, colorTarget);
                    }
            }
            else if (Type == MirrorType.Vertical)
            {
                for (int x = 0, endx = bmp_dest.Width; x < endx; x++)
                    for (int y = 0, endy = bmp_dest.Height; y < endy; y++)
                    {
                        Color colorTarget = bmp_src.GetPixel(x, (endy - 1) - y);
                        bmp_dest.SetPixel(x, y, colorTarget);
                    }
            }
            else if (Type == MirrorType.Diagonal)
            {
                for (int x = 0, endx = bmp_dest.Width; x < endx; x++)
                    for (int y = 0, endy = bmp_dest.Height; y < endy; y++)
                    {
                        // Diagonal flips both axes at once, which equals a 180-degree turn, so
                        // pixel (0,0) takes the source's bottom-right pixel.
                        Color colorTarget = bmp_src.GetPixel((endx - 1) - x, (endy - 1) - y);
                        bmp_dest.SetPixel(x, y, colorTarget);
                    }
            }

            bmp_src.Dispose();
            return bmp_dest;
        }

        /// <summary>
        /// Ascii코드 중에서, Shape이 같은 조합을 찾는다.
        /// key : ascii코드_대문자, value : ascii코드_소문자
        /// </summary>
        /// <returns></returns>
        public static Hashtable GetSameShapeDifferenctAscii()
        {
            int SearchFrom = 0;
            int SearchTo = 65536;
            Font f = new Font("굴림", 9);
            Brush b = new SolidBrush(Color.Black);

            Hashtable hashtableFound = new Hashtable();

            // hashtableNeedToFind counts how many later characters matched each first character's
            // shape; sl maps each distinct shape string to the first character that produced it.
            Hashtable hashtableNeedToFind = new Hashtable();
            SortedList sl = new SortedList(SearchTo - SearchFrom + 1);
            
            for (int i = SearchFrom; i <= SearchTo; i++)
            {
                Bitmap bm = new Bitmap(30, 30);
                Graphics g = Graphics.FromImage(bm);
                char c = (char)i;
                // Each code point is drawn alone, in black at the origin, on a transparent 30x30
                // bitmap in a fixed 9-point font.
                g.DrawString(c.ToString(), f, b, 0, 0);
                g.Dispose();

                StringBuilder sb = new StringBuilder();
                for (int x = 0, w = bm.Size.Width; x < w; x++)
                {
                    for (int y = 0, h = bm.Size.Height; y < h; y++)
                    {
                        // The shape string lists fully opaque pixels column by column as ",x.y"
                        // pairs, so pixels (3,4) and (3,5) give ",3.4,3.5". Antialiased partial
                        // pixels are left out, and characters that draw no opaque pixel all share
                        // one string.
                        if (bm.GetPixel(x, y).A == 255)
                            sb.Append("," + x.ToString() + "." + y.ToString());
                    }
                }

                string sShapeString = sb.ToString();
                bm.Dispose();

                if (!sl.ContainsKey(sShapeString))
                {
                    sl.Add(sb.ToString(), c);
                    continue;
                }
                else
                {
                    // A repeated shape links the current character to the first character seen
                    // with that shape.
                    char cFirst = (char)sl[sShapeString];

                    if (hashtableNeedToFind.ContainsKey(cFirst))
                        hashtableNeedToFind[cFirst] = (int)hashtableNeedToFind[cFirst] + 1;
                    else
                        hashtableNeedToFind.Add(cFirst, 1);

                    int nCount = (int)hashtableNeedToFind[cFirst];
                    // At most five later characters are recorded for each first character; further
                    // matches are still counted but dropped. In the result, keys are the later
                    // characters and values are the first.
                    if (nCount <= 5)
                        hashtableFound.Add(c, cFirst);
                }
            }

            return hashtableFound;
        }
        public static void ChangeColor(string FullPathSrc, string FullPathDest, Color ColorSrc, Color ColorDest)
        {
            // Read from memory so the source file is not held open and can also be the destination.
            Bitmap bm = (Bitmap)System.Drawing.Image.FromStream(new MemoryStream(File.ReadAllBytes(FullPathSrc)));
            int w = bm.Size.Width, h = bm.Size.Height;

            // bFound makes the file get written only when at least one pixel changed; otherwise
            // FullPathDest is left untouched.
            bool bFound = false;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    // Matching is exact on ARGB, so a named color matches the same pixel value.
                    if (bm.GetPixel(x, y).ToArgb() == ColorSrc.ToArgb())
                    {
                        bFound = true;
                        bm.SetPixel(x, y, ColorDest);
                    }
                }
            }

            if (bFound)
                bm.Save(FullPathDest);
            bm.Dispose();
        }

        public static void SaveToResponse(System.Drawing.Imaging.ImageFormat ifmt, System.Drawing.Image img)
        {
            // HttpContext.Current must be set, so this works only while a request is being
            // handled. The content type is not set here.
            HttpResponse resp = HttpContext.Current.Response;
            if (ifmt == ImageFormat.Png)
            {
                // http://forums.asp.net/t/1117517.aspx
                // Stream conversion error using PNG after the kB's
                using (MemoryStream mem = new MemoryStream())
                {
                    // The PNG encoder needs a seekable stream, which the response stream is not,
                    // so the image is encoded into a MemoryStream first.
                    img.Save(mem, System.Drawing.Imaging.ImageFormat.Png);
                    mem.WriteTo(resp.OutputStream);
                }
            }
            else
                img.Save(resp.OutputStream, ifmt);
        }
    }
}
