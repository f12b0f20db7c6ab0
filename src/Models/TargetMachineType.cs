namespace FennoNia.Models;

/// <summary>
/// 受信データの対象マシン種別
/// </summary>
public enum TargetMachineType
{
    None,
    Battery
}
