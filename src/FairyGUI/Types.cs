/*
 * Declares FairyGUI enumerations for alignment, auto-sizing, blending, button behaviour, child
 * render order, destruction, fills, screen fitting, flipping and focus. Every member has an
 * explicit value, so each member's integer stays fixed even if members are reordered.
 */
namespace FairyGUI
{
    public enum AlignType
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    public enum AutoSizeType
    {
        None = 0,
        Both = 1,
        Height = 2,
        Shrink = 3
    }

    /// <summary>
    /// Values run from 0 to 12 with no gaps.
    /// </summary>
    public enum BlendMode
    {
        Normal = 0,
        None = 1,
        Add = 2,
        Multiply = 3,
        Screen = 4,
        Erase = 5,
        Mask = 6,
        Below = 7,
        Off = 8,
        One_OneMinusSrcAlpha = 9,
        Custom1 = 10,
        Custom2 = 11,
        Custom3 = 12
    }

    public enum ButtonMode
    {
        Common = 0,
        Check = 1,
        Radio = 2
    }

    public enum ChildrenRenderOrder
    {
        Ascent = 0,
        Descent = 1,
        Arch = 2
    }

    public enum DestroyMethod
    {
        Destroy = 0,
        Unload = 1,
        None = 2,
        ReleaseTemp = 3,
        Custom = 4
    }

    /// <summary>
    /// Linear fills are 1 and 2, radial fills are 3 to 5, and None is 0.
    /// </summary>
    public enum FillMethod
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Radial90 = 3,
        Radial180 = 4,
        Radial360 = 5
    }

    public enum FillType
    {
        None = 0,
        Scale = 1,
        ScaleMatchHeight = 2,
        ScaleMatchWidth = 3,
        ScaleFree = 4,
        ScaleNoBorder = 5
    }

    public enum FitScreen
    {
        None = 0,
        FitSize = 1,
        FitWidthAndSetMiddle = 2,
        FitHeightAndSetCenter = 3
    }

    /// <summary>
    /// Both is 3, the sum of Horizontal 1 and Vertical 2.
    /// </summary>
    public enum FlipType
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Both = 3
    }

    public enum FocusRule
    {
        NotFocusable = 0,
        Focusable = 1,
        NavigationBase = 2
    }
}
