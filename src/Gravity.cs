/// <summary>
/// 画面の寄せる方向
/// </summary>
public enum Gravity
{
    BOTTOM,
    TOP,
}
