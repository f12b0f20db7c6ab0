namespace FennoNia.Models;

/// <summary>
/// 接続中の機器から読み込んだデータを画面間で共有するモデル
/// </summary>
public class SingletonDataModel
{
    #region 列挙型

    /// <summary>
    /// 接続機器の組み合わせ
    /// </summary>
    public enum ConnectMachineType
    {
        None,
        Adapter,
        Adapter_Battery,
        ToolA_Adapter,
        ToolA_Adapter_Battery,
        ToolB_Adapter,
        ToolB_Adapter_Battery,
        ToolBlack
    }

    /// <summary>
    /// 動作モード
    /// </summary>
    public enum OpModeType
    {
        None,
        Interlocking,
        SingleNoParameters,
        SingleParameters
    }

    /// <summary>
    /// PIN照合済みの状態
    /// </summary>
    public enum CollationStatusType
    {
        None,
        C_PIN_Tool,
        C_PIN_Battery,
        T_PIN,
        C_PIN_Tool_Battery
    }

    #endregion

    /// <summary>
    /// インスタンスの取得
    /// </summary>
    public static SingletonDataModel Instance { get { return _instance; } }

    /// <summary>
    /// インスタンスの実体
    /// </summary>
    private static SingletonDataModel _instance = new SingletonDataModel();

    private SingletonDataModel()
    {
        InitializePropertyData();
    }

    #region 接続前から保持するデータ

    /// <summary>
    /// 接続されているCOMポート名のリスト
    /// </summary>
    public string[] PortNameListProperty { get; set; } = new string[0];

    /// <summary>
    /// レジストリから読み込んだ地域
    /// </summary>
    public string RegionDataProperty { get; set; } = string.Empty;

    #endregion

    #region 接続時に読み込むデータ

    /// <summary>
    /// 認証済みフラグ
    /// </summary>
    public bool IsAuthenticatedProperty { get; set; }

    /// <summary>
    /// 動作モード(機器の値)
    /// </summary>
    public string OpModeProperty { get; set; }

    /// <summary>
    /// 動作モード
    /// </summary>
    public OpModeType OpModeTypeProperty { get; set; }

    /// <summary>
    /// 接続機器(機器の値)
    /// </summary>
    public string ConnectMachineProperty { get; set; }

    /// <summary>
    /// 接続機器
    /// </summary>
    public ConnectMachineType ConnectMachineTypeProperty { get; set; }

    /// <summary>
    /// MPUバージョン
    /// </summary>
    public string MpuVersionProperty { get; set; }

    /// <summary>
    /// MPUの管理者権限
    /// </summary>
    public bool IsMpuAdmin { get; set; }

    /// <summary>
    /// バッテリPIN(値)
    /// </summary>
    public string BatteryPinVaueProperty { get; set; }

    /// <summary>
    /// バッテリPINフラグ
    /// </summary>
    public string BatteryPinFlagProperty { get; set; }

    /// <summary>
    /// モニタキャンペーンバッテリフラグ
    /// </summary>
    public string BatteryMonitorFlagProperty { get; set; }

    /// <summary>
    /// バッテリC-PIN(値)
    /// </summary>
    public string BatteryCPinVaueProperty { get; set; }

    /// <summary>
    /// 機器C-PIN(値)
    /// </summary>
    public string ToolCPinVaueProperty { get; set; }

    /// <summary>
    /// 機器PINフラグ
    /// </summary>
    public string ToolCPinFlagProperty { get; set; }

    /// <summary>
    /// バッテリタイマー(残り時間)
    /// </summary>
    public string BatteryTimerValueProperty { get; set; }

    /// <summary>
    /// バッテリタイマー(ロック)
    /// </summary>
    public string BatteryTimerLockPropertyProperty { get; set; }

    /// <summary>
    /// バッテリモデル名
    /// </summary>
    public string BatteryModelNameProperty { get; set; }

    /// <summary>
    /// XGTアダプタ接続フラグ
    /// </summary>
    public bool IsXgtAdaptorProperty { get; set; }

    /// <summary>
    /// 工具モデル名
    /// </summary>
    public string ToolModelNameProperty { get; set; }

    /// <summary>
    /// 工具モデルシリーズフラグ
    /// </summary>
    public bool IsToolModelSeriesProperty { get; set; }

    /// <summary>
    /// 工具モデル大メモリフラグ
    /// </summary>
    public bool IsToolModelBigMemoProperty { get; set; }

    /// <summary>
    /// アダプタモデル名
    /// </summary>
    public string AdapterModelNameProperty { get; set; }

    /// <summary>
    /// 所有者名(バッテリ)
    /// </summary>
    public string BatteryOwnerNameProperty { get; set; }

    /// <summary>
    /// 所有者名(工具)
    /// </summary>
    public string ToolOwnerNameProperty { get; set; }

    /// <summary>
    /// PIN照合状態
    /// </summary>
    public CollationStatusType CollationStatus { get; set; }

    #endregion

    /// <summary>
    /// 接続時に読み込むデータを初期化します。ポート名リストと地域は保持します。
    /// </summary>
    public void InitializePropertyData()
    {
        IsAuthenticatedProperty = false;
        OpModeProperty = string.Empty;
        OpModeTypeProperty = OpModeType.None;
        ConnectMachineProperty = string.Empty;
        ConnectMachineTypeProperty = ConnectMachineType.None;
        MpuVersionProperty = string.Empty;
        IsMpuAdmin = false;
        BatteryPinVaueProperty = string.Empty;
        BatteryPinFlagProperty = string.Empty;
        BatteryMonitorFlagProperty = string.Empty;
        BatteryCPinVaueProperty = string.Empty;
        ToolCPinVaueProperty = string.Empty;
        ToolCPinFlagProperty = string.Empty;
        BatteryTimerValueProperty = string.Empty;
        BatteryTimerLockPropertyProperty = string.Empty;
        BatteryModelNameProperty = string.Empty;
        IsXgtAdaptorProperty = false;
        ToolModelNameProperty = string.Empty;
        IsToolModelSeriesProperty = false;
        IsToolModelBigMemoProperty = false;
        AdapterModelNameProperty = string.Empty;
        BatteryOwnerNameProperty = string.Empty;
        ToolOwnerNameProperty = string.Empty;
        CollationStatus = CollationStatusType.None;
    }
}
