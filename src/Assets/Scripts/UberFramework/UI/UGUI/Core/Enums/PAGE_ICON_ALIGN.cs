/// <summary>
/// Page icon placement: zero disables it, otherwise top or bottom.
/// </summary>
public enum PAGE_ICON_ALIGN
{
    DISABLE = 0,
    TOP,
    BOTTOM,
}
