/// <summary>
/// アプリの種類
/// </summary>
public enum AppType
{
    mugengacha,
    Noroi,
}
