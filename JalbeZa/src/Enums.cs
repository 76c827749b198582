using System;

namespace JalbeZa
{
    /// <summary>
    /// 그림을 뒤집는 방향 (CImage.Mirror)
    /// </summary>
    public enum MirrorType
    {
        None,
        Horizontal,
        Vertical,
        Diagonal
    }

    /// <summary>
    /// 둥근 상자의 모서리 (CImageRoundedBox.DrawCorner)
    /// </summary>
    [Flags]
    public enum CornerType
    {
        TopLeft = 1,
        TopRight = 2,
        BottomRight = 4,
        BottomLeft = 8
    }

    /// <summary>
    /// 둥근 상자의 벽 위치 (CImageRoundedBox.DrawWallForBackground)
    /// </summary>
    public enum WallPosition
    {
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>
    /// 폰트에서 변경할 속성 (CGraphic.GetNewFont)
    /// </summary>
    public enum ChangeTypes
    {
        FontName,
        FontSize,
        FontBold,
        FontItalic,
        FontUnderline
    }
}
