/// <summary>
/// The direction in which RectControl adapts a rect to the screen width.
/// </summary>
public enum axisControl
{
    Null,
    Horizontal,
    Vertical,
    both_Hor_Ver,
    Scale,
    GridLayoutGroup_both,
    GridLayoutGroup_X,
    GridLayoutGroup_Y,
}
