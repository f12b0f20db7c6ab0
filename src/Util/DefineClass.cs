namespace FennoNia.Util
{
    /// <summary>
    /// 定数クラス
    /// </summary>
    static class DefineClass
    {
        #region Define Value
        /// <summary>リソース文字列のアドレス</summary>
       public static string ResourcesImageUrlBase = "pack://application:,,,/Properties/Images/";
        /// <summary>スプラッシュ画面の表示時間</summary>
        public static int SplashWaitTime = 1000;
        /// <summary>受信タイムアウト(ms)</summary>
        public static int ReceivedTimeoutMilliseconds = 2000;
        /// <summary>送信タイムアウト(ms)</summary>
        public static int SendTimeoutMilliseconds = 5000;
        /// <summary>利用規約(日本語)</summary>
        public static string KiyakuUrl_Ja = "https://www.toolvendor.example/product/toolapp/kiyaku9w.html";
        /// <summary>利用規約(英語)</summary>
        public static string KiyakuUrl_En = "https://www.toolvendor.example/product/toolapp/kiyaku9we.html";
        /// <summary>ドライバー画像の領域幅</summary>
        public static int DriverImageAreaWidth = 330;
        #endregion
    }
}
