namespace FennoNia.Models;

/// <summary>
/// 改行コードの置換種別
/// </summary>
public enum NewlineCharacterType
{
    CrlfToLf,
    LfToCrlf
}
