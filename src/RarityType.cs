/// <summary>
/// アイテムのレア度
/// </summary>
public enum RarityType
{
    CRare,
    BRare,
    ARare,
    SRare,
}
