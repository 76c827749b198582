/*
 * Writes sample PNGs with the JalbeZa image helpers into the folder named by the first argument,
 * or into JalbeZaExample under the working directory. It renders a text image first and then reads
 * that file back to make a horizontally mirrored copy and a copy with white replaced by red. It
 * draws one rounded-box corner for each CornerType and one wall for each WallPosition from the
 * same three borders, adds the background dot, and lists the PNG files found in the folder.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using JalbeZa;

namespace JalbeZaExample
{
    /// <summary>
    /// 글자 그림, 뒤집은 그림, 색 바꾸기, 둥근 상자의 네 모서리와 벽을 PNG로 만든다.
    /// 사용법: JalbeZaExample.exe [출력 폴더]
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            string Folder = args.Length > 0 ? args[0] : "JalbeZaExample";
            // CreateDirectory does nothing if the folder already exists, so a rerun writes to the
            // same file names.
            Directory.CreateDirectory(Folder);

            string TextPng = Path.Combine(Folder, "text.png");
            new CFontImage("NanumGothic", FontStyle.Bold, 24, Color.Navy, "안녕하세요 JalbeZa").Save(TextPng);

            // The loaded image is disposed after mirroring. Image.FromFile keeps its file open
            // until then, and ChangeColor reads the same file next.
            using (Image Text = Image.FromFile(TextPng))
            {
                CImage.Mirror(Text, MirrorType.Horizontal).Save(Path.Combine(Folder, "text_mirror.png"), ImageFormat.Png);
            }
            // Only pixels that exactly equal opaque white change to red. Anti-aliased edge pixels
            // keep their color.
            CImage.ChangeColor(TextPng, Path.Combine(Folder, "text_red_background.png"), Color.FromArgb(255, 255, 255, 255), Color.Red);

            CRoundBorder Outer = new CRoundBorder { Width = 2, Color = Color.Navy, DashStyle = DashStyle.Solid };
            CRoundBorder Center = new CRoundBorder { Width = 3, Color = Color.SkyBlue, DashStyle = DashStyle.Dash, DashPattern = new float[] { 2, 1 } };
            CRoundBorder Inner = new CRoundBorder { Width = 1, Color = Color.Navy, DashStyle = DashStyle.Solid };
            // Enum.GetValues on the [Flags] CornerType gives its four single corners, which
            // produce corner_TopLeft.png and so on.
            foreach (CornerType Corner in Enum.GetValues(typeof(CornerType)))
            {
                CImageRoundedBox.DrawCorner(20, 20, Corner, Outer, Center, Inner, Color.LightYellow).Save(Path.Combine(Folder, "corner_" + Corner + ".png"), ImageFormat.Png);
            }
            foreach (WallPosition Position in Enum.GetValues(typeof(WallPosition)))
            {
                // The wall thickness is the sum of the border widths, 2 + 3 + 1 = 6. Because
                // Center is dashed, each wall is a 1024-pixel strip rather than a one-pixel one.
                CImageRoundedBox.DrawWallForBackground(CImageRoundedBox.GetBorderWidthSum(Outer, Center, Inner), Position, Outer, Center, Inner, Color.LightYellow).Save(Path.Combine(Folder, "wall_" + Position + ".png"), ImageFormat.Png);
            }
            CImageRoundedBox.DrawDotForBackground(Color.LightYellow).Save(Path.Combine(Folder, "dot.png"), ImageFormat.Png);

            Console.WriteLine("PNG files written to " + Path.GetFullPath(Folder) + ":");
            foreach (string File in Directory.GetFiles(Folder, "*.png"))
            {
                Console.WriteLine("  " + Path.GetFileName(File));
            }
        }
    }
}
