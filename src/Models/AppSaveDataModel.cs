/*
 * Gives one shared object through which callers read and write the application's persisted
 * settings: COM port, language, the admin flag, the skip flags for the tutorial, terms and
 * connection screens, and the failure counts and unlock times for PIN setting and the battery
 * timer. Each getter reads straight from AppSaveData.Default, and each setter assigns the value
 * there and calls Save at once. Nothing is cached in this class, so all state lives in the
 * settings store.
 */
using System;
using FennoNia.Properties;

namespace FennoNia.Models;

/// <summary>
/// No constructor is declared, so the implicit public one still allows other instances, but they
/// all read and write the same AppSaveData.Default store.
/// </summary>
class AppSaveDataModel
{
    /// <summary>
    /// インスタンスの取得
    /// </summary>
    public static AppSaveDataModel Instance { get { return _instance; } }

    /// <summary>
    /// インスタンスの実体
    /// </summary>
    private static AppSaveDataModel _instance = new AppSaveDataModel();

    /// <summary>
    /// Comポート
    /// </summary>
    public string ComPortProperty
    {
        get => AppSaveData.Default.ComPort;
        set
        {
            AppSaveData.Default.ComPort = value;
            // Saving inside every setter means each assignment is written out on its own, so
            // setting several properties in a row saves once per property.
            AppSaveData.Default.Save();
        }
    }

    /// <summary>
    /// 言語
    /// </summary>
    public string LanguageProperty
    {
        get => AppSaveData.Default.Language;
        set
        {
            AppSaveData.Default.Language = value;
            AppSaveData.Default.Save();
        }
    }

    /// <summary>
    /// システム管理者フラグ
    /// </summary>
    public bool IsAdminProperty
    {
        get => AppSaveData.Default.IsAdmin;
        set
        {
            AppSaveData.Default.IsAdmin = value;
            AppSaveData.Default.Save();
        }
    }

    /// <summary>
    /// チュートリアルスキップフラグ
    /// </summary>
    public bool IsSkipTutorialProperty
    {
        get => AppSaveData.Default.IsSkipTutorial;
        set
        {
            AppSaveData.Default.IsSkipTutorial = value;
            AppSaveData.Default.Save();
        }
    }

    /// <summary>
    /// 利用規約スキップフラグ
    /// </summary>
    public bool IsSkipRiyokiyakuProperty
    {
        get => AppSaveData.Default.IsSkipRiyokiyaku;
        set
        {
            AppSaveData.Default.IsSkipRiyokiyaku = value;
            AppSaveData.Default.Save();
        }
    }

    /// <summary>
    /// 接続説明トリアルスキップフラグ
    /// </summary>
    public bool IsSkipConnectionExplainProperty
    {
        get => AppSaveData.Default.IsSkipConnectionExplain;
        set
        {
            AppSaveData.Default.IsSkipConnectionExplain = value;
            AppSaveData.Default.Save();
        }
    }

    /// <summary>
    /// PIN認証エラーカウント
    /// </summary>
    public int PinSetFaildCountProperty
    {
        get => AppSaveData.Default.PinSetFaildCount;
        set
        {
            // The failure count and the unlock time below are separate settings with separate
            // saves, so a caller that updates both writes twice.
            AppSaveData.Default.PinSetFaildCount = value;
            AppSaveData.Default.Save();
        }
    }

    /// <summary>
    /// PIN認証エラー日時
    /// </summary>
    public DateTime PinSetUnlockDateProperty
    {
        get => AppSaveData.Default.PinSetUnlockDate;
        set
        {
            // The DateTime is stored exactly as given; no time-zone or Kind conversion happens
            // here.
            AppSaveData.Default.PinSetUnlockDate = value;
            AppSaveData.Default.Save();
        }
    }

    /// <summary>
    /// パスコードエラーカウント
    /// </summary>
    public int BatteryTimerFaildCountProperty
    {
        get => AppSaveData.Default.BatteryTimerFaildCount;
        set
        {
            AppSaveData.Default.BatteryTimerFaildCount = value;
            AppSaveData.Default.Save();
        }
    }

    /// <summary>
    /// パスコードエラー日時
    /// </summary>
    public DateTime BatteryTimerUnlockDateProperty
    {
        get => AppSaveData.Default.BatteryTimerUnlockDate;
        set
        {
            AppSaveData.Default.BatteryTimerUnlockDate = value;
            AppSaveData.Default.Save();
        }
    }
}
