/*
 * Checks the JalbeZa image, font and system helpers by what they produce. It reads pixels back
 * from saved or returned bitmaps, captures bytes from a fake HTTP response, compares thrown
 * messages and compares the root file system id with the stat command. Response subclasses
 * SimpleWorkerRequest so an HttpContext can be built without a web server, and Temp, IsWhite,
 * CountPixels and Border are shared helpers.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.Hosting;
using JalbeZa;
using Xunit;

namespace Backend.Tests
{
    public class JalbeZaTests
    {
        /// <summary>An HTTP response whose body bytes are kept.</summary>
        class Response : SimpleWorkerRequest
        {
            /// <summary>
            /// Collects the bytes the HttpResponse sends, so a test can look at the first bytes of
            /// the image.
            /// </summary>
            public MemoryStream Body = new MemoryStream();
            /// <summary>
            /// The virtual path is "/" and the temp folder is the physical path. Body bytes go to
            /// Body rather than the StringWriter because SendResponseFromMemory is overridden.
            /// </summary>
            public Response() : base("/", Path.GetTempPath(), "image.aspx", "", new StringWriter()) { }
            public override void SendResponseFromMemory(byte[] Data, int Length) { Body.Write(Data, 0, Length); }
        }

        static string Temp(string Ext)
        {
            // A GUID file name in the temp folder keeps tests and repeated runs from using the
            // same file.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Ext);
        }

        /// <summary>White, or as near as a GIF palette keeps it.</summary>
        static bool IsWhite(Color C)
        {
            // For example (250, 250, 250) passes and (239, 255, 255) fails. Alpha is not checked.
            return C.R >= 240 && C.G >= 240 && C.B >= 240;
        }

        [Fact]
        public void FontImage_SavesTheTextAtItsMeasuredSize_ToFilesAndResponses()
        {
            CFontImage Text = new CFontImage("NanumGothic", FontStyle.Regular, 20, Color.Blue, "가나 AB");
            SizeF Measured;
            // Measures the string with the same font and size on a throwaway 1x1 bitmap. The saved
            // image must have this size rounded, so 107.6 x 31.2 must give 108 x 31.
            using (Bitmap One = new Bitmap(1, 1))
            using (Graphics G = Graphics.FromImage(One))
                Measured = G.MeasureString("가나 AB", new Font("NanumGothic", 20));

            // Save chooses the format from the extension, so the same object is checked once as
            // PNG and once as GIF.
            foreach (string Ext in new[] { ".png", ".gif" })
            {
                string File = Temp(Ext);
                Text.Save(File);
                using (Bitmap Saved = new Bitmap(File))
                {
                    Assert.Equal(Ext == ".png" ? ImageFormat.Png : ImageFormat.Gif, Saved.RawFormat);
                    Assert.Equal(new Size((int)Math.Round(Measured.Width), (int)Math.Round(Measured.Height)), Saved.Size);
                    // The top-left pixel is background, which must be white or close to it.
                    Assert.True(IsWhite(Saved.GetPixel(0, 0)));
                    bool Drawn = false;
                    // Looks for any pixel that is strongly blue and barely red, which shows the
                    // blue text was drawn. Both loops stop at the first such pixel.
                    for (int x = 0; x < Saved.Width && !Drawn; x++)
                        for (int y = 0; y < Saved.Height && !Drawn; y++)
                            Drawn = Saved.GetPixel(x, y).B > 200 && Saved.GetPixel(x, y).R < 60;
                    Assert.True(Drawn);
                }
            }

            // SaveToOutputStream writes to the HttpResponse it is given, and Flush pushes the
            // bytes into Worker.Body.
            Response Worker = new Response();
            HttpContext Context = new HttpContext(Worker);
            Text.SaveToOutputStream(Context.Response);
            Context.Response.Flush();
            Assert.Equal("image/gif", Context.Response.ContentType);
            // Every GIF file begins with the ASCII bytes GIF8, from GIF87a or GIF89a.
            Assert.Equal("GIF8", System.Text.Encoding.ASCII.GetString(Worker.Body.ToArray(), 0, 4));
        }

        [Fact]
        public void GetNewFont_ChangesOnlyTheNamedProperty()
        {
            // Bold and Underline are set at the start, so adding Italic must keep both. Changing
            // only the size must keep the style and the family name.
            Font Default = new Font("NanumGothic", 12, FontStyle.Bold | FontStyle.Underline);
            // The third argument is the new value: true for a style flag, a number for the size.
            Font Italic = CGraphic.GetNewFont(ChangeTypes.FontItalic, Default, true);
            Assert.Equal(FontStyle.Bold | FontStyle.Italic | FontStyle.Underline, Italic.Style);
            Assert.Equal(12, Italic.Size);
            Font Bigger = CGraphic.GetNewFont(ChangeTypes.FontSize, Default, 20);
            Assert.Equal(20, Bigger.Size);
            Assert.Equal(Default.Style, Bigger.Style);
            Assert.Equal(Default.Name, Bigger.Name);
        }

        [Fact]
        public void DrawStringCentered_DrawsInsideTheBox()
        {
            using (Bitmap Bm = new Bitmap(200, 60))
            using (Graphics G = Graphics.FromImage(Bm))
            {
                G.Clear(Color.White);
                // The box spans x 50 to 150 and y 10 to 50, so its center is at x 100.
                CGraphic.DrawStringCentered(G, "가운데", new Font("NanumGothic", 12), Brushes.Black, new RectangleF(50, 10, 100, 40));
                // Left starts at the full width and Right at 0, so the first dark pixel sets both.
                // Top tracks the highest dark row.
                int Left = 200, Right = 0, Top = 60;
                for (int x = 0; x < 200; x++)
                    for (int y = 0; y < 60; y++)
                        if (!IsWhite(Bm.GetPixel(x, y)))
                        {
                            Left = Math.Min(Left, x);
                            Right = Math.Max(Right, x);
                            Top = Math.Min(Top, y);
                        }
                // The text must start in the box's left half and end in its right half, with its
                // midpoint within 3 pixels of 100. For example, ink from 70 to 131 gives (70 +
                // 131) / 2 = 100 with integer division.
                Assert.InRange(Left, 51, 99);
                Assert.InRange(Right, 101, 149);
                Assert.InRange(Math.Abs((Left + Right) / 2 - 100), 0, 3);
                // The top of the text must lie below the box's top edge at 10 and above its bottom
                // at 50.
                Assert.InRange(Top, 11, 50);
            }
        }

        [Fact]
        public void GetImageFormatByExt_IgnoresTheDotAndCase()
        {
            // The leading dot and letter case make no difference, and JPEG is read as Jpeg. An
            // unknown extension gives null rather than an exception.
            Assert.Equal(ImageFormat.Jpeg, CImage.GetImageFormatByExt(".JPEG"));
            Assert.Equal(ImageFormat.Png, CImage.GetImageFormatByExt("png"));
            Assert.Null(CImage.GetImageFormatByExt(".txt"));
        }

        /// <summary>
        /// A 3x2 bitmap has one red pixel at (0, 0). Horizontal moves it to (2, 0), vertical to (0,
        /// 1), and diagonal to the opposite corner (2, 1).
        /// </summary>
        [Theory]
        [InlineData(MirrorType.Horizontal, 2, 0)]
        [InlineData(MirrorType.Vertical, 0, 1)]
        [InlineData(MirrorType.Diagonal, 2, 1)]
        public void Mirror_FlipsEachWay(MirrorType Type, int X, int Y)
        {
            Bitmap Bm = new Bitmap(3, 2);
            Bm.SetPixel(0, 0, Color.Red);
            Bitmap Flipped = (Bitmap)CImage.Mirror(Bm, Type);
            Assert.Equal(Color.Red.ToArgb(), Flipped.GetPixel(X, Y).ToArgb());
            // Exactly one red pixel shows the image was moved and not laid over its original.
            Assert.Equal(1, CountPixels(Flipped, Color.Red));
        }

        static int CountPixels(Bitmap Bm, Color C)
        {
            int Count = 0;
            for (int x = 0; x < Bm.Width; x++)
                for (int y = 0; y < Bm.Height; y++)
                    if (Bm.GetPixel(x, y).ToArgb() == C.ToArgb())
                        Count++;
            return Count;
        }

        [Fact]
        public void GetSameShapeDifferenctAscii_MapsLaterCharactersToTheFirstOfTheSameShape_AtMost5Each()
        {
            // The table maps a later character to the first character that draws the same way. The
            // test checks the order of each pair, the shapes of the early pairs, and how many
            // characters share one first character.
            System.Collections.Hashtable Found = CImage.GetSameShapeDifferenctAscii();
            Assert.NotEmpty(Found);
            System.Collections.Generic.Dictionary<char, int> Count = new System.Collections.Generic.Dictionary<char, int>();
            foreach (System.Collections.DictionaryEntry Pair in Found)
            {
                char Later = (char)Pair.Key, First = (char)Pair.Value;
                // A value is never after its key, so a pair with key x and value y needs y <= x.
                Assert.True(First <= Later);
                Count[First] = (Count.ContainsKey(First) ? Count[First] : 0) + 1;
                // Shapes are compared only while the dictionary holds at most 20 distinct first
                // characters. After that, the pairs are only counted, which limits the drawing
                // work.
                if (Count.Count <= 20)
                    Assert.Equal(Shape(First), Shape(Later));
            }
            // At most 5 later characters may map to the same first character, and at least one
            // mapping exists.
            Assert.InRange(System.Linq.Enumerable.Max(Count.Values), 1, 5);
        }

        /// <summary>
        /// Draws the character at 9 points into a 30x30 bitmap that starts transparent and encodes
        /// each pixel as # or dot. Two equal strings mean the same set of fully opaque pixels.
        /// </summary>
        static string Shape(char C)
        {
            using (Bitmap Bm = new Bitmap(30, 30))
            using (Graphics G = Graphics.FromImage(Bm))
            {
                G.DrawString(C.ToString(), new Font("굴림", 9), Brushes.Black, 0, 0);
                System.Text.StringBuilder Opaque = new System.Text.StringBuilder();
                // Only alpha 255 counts as #, so partly covered anti-aliased pixels do not affect
                // the comparison.
                for (int x = 0; x < 30; x++)
                    for (int y = 0; y < 30; y++)
                        Opaque.Append(Bm.GetPixel(x, y).A == 255 ? '#' : '.');
                return Opaque.ToString();
            }
        }

        [Fact]
        public void ChangeColor_ReplacesExactlyTheMatchingPixels_AndWritesNothingWhenNoneMatch()
        {
            string Src = Temp(".png"), Dest = Temp(".png");
            // A 4x4 blue image has one pixel one step off, at (0, 0, 254) in position (1, 1),
            // which leaves 15 exact matches.
            using (Bitmap Bm = new Bitmap(4, 4))
            {
                using (Graphics G = Graphics.FromImage(Bm))
                    G.Clear(Color.FromArgb(255, 0, 0, 255));
                Bm.SetPixel(1, 1, Color.FromArgb(255, 0, 0, 254));
                Bm.Save(Src, ImageFormat.Png);
            }
            // After blue is replaced with green, exactly 15 pixels are green and the near-blue
            // pixel is unchanged.
            CImage.ChangeColor(Src, Dest, Color.FromArgb(255, 0, 0, 255), Color.FromArgb(255, 0, 255, 0));
            using (Bitmap Changed = new Bitmap(Dest))
            {
                Assert.Equal(15, CountPixels(Changed, Color.FromArgb(255, 0, 255, 0)));
                Assert.Equal(Color.FromArgb(255, 0, 0, 254).ToArgb(), Changed.GetPixel(1, 1).ToArgb());
            }

            string None = Temp(".png");
            // No pixel matches (1, 2, 3), so ChangeColor must not create the destination file at
            // all.
            CImage.ChangeColor(Src, None, Color.FromArgb(255, 1, 2, 3), Color.Black);
            Assert.False(File.Exists(None));

            // a named color matches its pixel value, and the source can be its own destination
            CImage.ChangeColor(Src, Src, Color.Blue, Color.Lime);
            // Color.Blue has ARGB 255, 0, 0, 255, so the same 15 pixels turn Lime and the
            // near-blue pixel still does not match.
            using (Bitmap Changed = new Bitmap(Src))
                Assert.Equal(15, CountPixels(Changed, Color.Lime));
        }

        [Fact]
        public void SaveToResponse_WritesTheImageInTheGivenFormat()
        {
            Response Worker = new Response();
            // SaveToResponse takes no response argument, so the fake context is set as
            // HttpContext.Current and set back to null at the end.
            HttpContext.Current = new HttpContext(Worker);
            CImage.SaveToResponse(ImageFormat.Png, new Bitmap(2, 2));
            HttpContext.Current.Response.Flush();
            // A PNG file starts with the byte 0x89 followed by the ASCII letters PNG.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new ArraySegment<byte>(Worker.Body.ToArray(), 0, 4));
            HttpContext.Current = null;
        }

        /// <summary>
        /// Builds a border with no DashPattern. The style is Solid unless another one is given.
        /// </summary>
        static CRoundBorder Border(int Width, Color C, DashStyle Style = DashStyle.Solid)
        {
            return new CRoundBorder { Width = Width, Color = C, DashStyle = Style };
        }

        [Fact]
        public void DrawCorner_GivesTheTopLeftQuarterMirroredToEachCorner()
        {
            // With only a 2-wide Outer border and a blue fill, the outer pixel (0, 0) must pass
            // IsWhite and the inner pixel (9, 9) must be exactly the fill.
            Bitmap TopLeft = (Bitmap)CImageRoundedBox.DrawCorner(10, 10, CornerType.TopLeft, Border(2, Color.Red), null, null, Color.Blue);
            Assert.True(IsWhite(TopLeft.GetPixel(0, 0)));
            Assert.Equal(Color.Blue.ToArgb(), TopLeft.GetPixel(9, 9).ToArgb());
            foreach (CornerType Corner in new[] { CornerType.TopRight, CornerType.BottomRight, CornerType.BottomLeft })
            {
                Bitmap Other = (Bitmap)CImageRoundedBox.DrawCorner(10, 10, Corner, Border(2, Color.Red), null, null, Color.Blue);
                for (int x = 0; x < 10; x++)
                    for (int y = 0; y < 10; y++)
                    {
                        // Maps each top-left pixel to its mirrored place: TopRight flips x,
                        // BottomLeft flips y and BottomRight flips both. For example, (0, 2) lands
                        // at (9, 2) on TopRight.
                        int X = Corner == CornerType.BottomLeft ? x : 9 - x, Y = Corner == CornerType.TopRight ? y : 9 - y;
                        Assert.Equal(TopLeft.GetPixel(x, y).ToArgb(), Other.GetPixel(X, Y).ToArgb());
                    }
            }
        }

        [Fact]
        public void DrawWallForBackground_IsAOnePixelStripForSolidBorders_And1024Otherwise()
        {
            CRoundBorder Outer = Border(2, Color.Red), Center = Border(1, Color.Lime), Inner = Border(3, Color.Blue);
            // Null and the negative width add nothing, so the sum is 2 + 1 + 3 = 6.
            int Sum = CImageRoundedBox.GetBorderWidthSum(Outer, Center, null, Inner, Border(-1, Color.Black));
            Assert.Equal(6, Sum);

            Bitmap Top = (Bitmap)CImageRoundedBox.DrawWallForBackground(Sum, WallPosition.Top, Outer, Center, Inner, Color.White);
            // With all borders solid, a top wall is a strip 1 pixel wide and as tall as the sum. A
            // right wall is the same strip turned, 6 x 1.
            Assert.Equal(new Size(1, 6), Top.Size);
            Bitmap Right = (Bitmap)CImageRoundedBox.DrawWallForBackground(Sum, WallPosition.Right, Outer, Center, Inner, Color.White);
            Assert.Equal(new Size(6, 1), Right.Size);
            // mirrored, so Outer (red) is on the outside edge and Inner (blue) on the inside
            Assert.True(Right.GetPixel(5, 0).R == 255 && Right.GetPixel(5, 0).B < 255);
            Assert.Equal(Color.Blue.ToArgb(), Right.GetPixel(0, 0).ToArgb());

            // With Center dashed, the bottom wall becomes 1024 long. The left wall, with Center
            // passed as null, is also expected to be 1024 long.
            Center.DashStyle = DashStyle.Dash;
            Assert.Equal(new Size(1024, 6), CImageRoundedBox.DrawWallForBackground(Sum, WallPosition.Bottom, Outer, Center, Inner, Color.White).Size);
            Assert.Equal(new Size(6, 1024), CImageRoundedBox.DrawWallForBackground(Sum, WallPosition.Left, Outer, null, Inner, Color.White).Size);
            // The background dot is a 2x2 image.
            Assert.Equal(new Size(2, 2), CImageRoundedBox.DrawDotForBackground(Color.Red).Size);
        }

        [Fact]
        public void InvalidBoxSizesAndDashPatternsAreRefusedWithTheirMessage()
        {
            // The messages are compared word for word. A Width of 0 is refused, and a Center
            // border of 5 with a Height of 5 is already reported as too wide.
            Assert.Equal("Width 값이 0보다 작거나 같습니다.", Assert.Throws<Exception>(() => CImageRoundedBox.DrawCorner(0, 10, CornerType.TopLeft, null, null, null, Color.White)).Message);
            Assert.Equal("Center.Width 값이 Width나 Height보다 큽니다.", Assert.Throws<Exception>(() => CImageRoundedBox.DrawCorner(10, 5, CornerType.TopLeft, null, Border(5, Color.Red), null, Color.White)).Message);
            CRoundBorder Dashed = Border(2, Color.Red, DashStyle.DashDotDot);
            // DashDotDot needs exactly three pattern values, so a pattern of two is refused and
            // the message names both counts.
            Dashed.DashPattern = new float[] { 1, 2 };
            Assert.Equal("DashStyle이 DashDotDot일 때는 DashPattern의 길이가 3이어야 하나 2입니다.", Assert.Throws<Exception>(() => CImageRoundedBox.DrawCorner(10, 10, CornerType.TopLeft, Dashed, null, null, Color.White)).Message);
            // Three values pass the length check, but the zero at index 1 is reported as the "1번째"
            // value, so the position in the message counts from zero. The same check runs through
            // DrawWallForBackground.
            Dashed.DashPattern = new float[] { 1, 0, 1 };
            Assert.Equal("1번째 DashPattern의 값이 0보다 작거나 같습니다.", Assert.Throws<Exception>(() => CImageRoundedBox.DrawWallForBackground(10, WallPosition.Top, Dashed, null, null, Color.White)).Message);
        }

        // What CheckByBook's book choice rests on: the root file system's id, as statvfs gives it.
        [Fact]
        public void SystemHardDiskVolumeSerial_IsTheRootFileSystemsId()
        {
            // stat -f -c %i / prints the file system id in hex. Leading zeros are trimmed because
            // GetSystemHardDiskVolumeSerial writes its first half without padding.
            System.Diagnostics.Process Stat = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("stat", "-f -c %i /") { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.Equal(Stat.StandardOutput.ReadToEnd().Trim().TrimStart('0'), CFile.GetSystemHardDiskVolumeSerial());
        }
    }
}
