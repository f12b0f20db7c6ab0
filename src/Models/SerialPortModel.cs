using FennoNia.Services;

namespace FennoNia.Models;

/// <summary>
/// シリアル通信モデル
/// </summary>
internal class SerialPortModel
{
    /// <summary>
    /// インスタンスの取得
    /// </summary>
    public static SerialPortModel Instance { get { return _instance; } }

    /// <summary>
    /// インスタンスの実体
    /// </summary>
    private static SerialPortModel _instance = new SerialPortModel();

    /// <summary>
    /// シリアル通信サービス
    /// </summary>
    public SerialPortService Service { get; } = new SerialPortService();

    /// <summary>
    /// 保存されているCOMポートでシリアル通信を初期化します。
    /// </summary>
    public void InitSerial()
    {
        Service.InitializeComponent(AppSaveDataModel.Instance.ComPortProperty);
    }
}
