/// <summary>
/// ダイアログのボタン構成
/// </summary>
public enum DialogType
{
    OK_ONLY,
    OK_CANCEL,
}
