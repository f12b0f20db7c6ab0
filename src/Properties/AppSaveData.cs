/*
 * Keeps per-user settings through ApplicationSettingsBase. Each property reads or writes the
 * settings dictionary under a string key, and its DefaultSettingValue text is converted to the
 * property type and used until a value is stored. Default hands every caller the one instance
 * created with the class, so all screens see the same values. Setters only change the values held
 * in memory; they are written to disk only when Save is called on this instance.
 */
using System;
using System.Configuration;

namespace FennoNia.Properties
{
    /// <summary>
    /// ユーザー設定の保存データ
    /// </summary>
    internal sealed class AppSaveData : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the settings object so that reads and writes from several threads go
        /// through a lock.
        /// </summary>
        private static AppSaveData _defaultInstance = (AppSaveData)Synchronized(new AppSaveData());

        public static AppSaveData Default
        {
            get { return _defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ComPort
        {
            // The key string must equal the property name, because the settings base registers
            // each setting under its property's name.
            get { return (string)this["ComPort"]; }
            set { this["ComPort"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Language
        {
            get { return (string)this["Language"]; }
            set { this["Language"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsAdmin
        {
            // The boxed value is unboxed directly, so the stored setting must really be a bool;
            // the default text False converts to false.
            get { return (bool)this["IsAdmin"]; }
            set { this["IsAdmin"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsSkipTutorial
        {
            get { return (bool)this["IsSkipTutorial"]; }
            set { this["IsSkipTutorial"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsSkipRiyokiyaku
        {
            get { return (bool)this["IsSkipRiyokiyaku"]; }
            set { this["IsSkipRiyokiyaku"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsSkipConnectionExplain
        {
            get { return (bool)this["IsSkipConnectionExplain"]; }
            set { this["IsSkipConnectionExplain"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int PinSetFaildCount
        {
            // The failure counts start at 0 when no value has been saved.
            get { return (int)this["PinSetFaildCount"]; }
            set { this["PinSetFaildCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("2000-01-01T00:00:00")]
        public DateTime PinSetUnlockDate
        {
            // With no saved value, the default moment lies far in the past.
            get { return (DateTime)this["PinSetUnlockDate"]; }
            set { this["PinSetUnlockDate"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int BatteryTimerFaildCount
        {
            get { return (int)this["BatteryTimerFaildCount"]; }
            set { this["BatteryTimerFaildCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("2000-01-01T00:00:00")]
        public DateTime BatteryTimerUnlockDate
        {
            get { return (DateTime)this["BatteryTimerUnlockDate"]; }
            set { this["BatteryTimerUnlockDate"] = value; }
        }
    }
}
