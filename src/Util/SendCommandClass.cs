namespace FennoNia.Util
{
    class SendCommandClass
    {
        /// <summary>
        /// Nothing is set here, since every member is static and belongs to the type rather than to
        /// an instance. Callers can read the commands through the class name without ever creating
        /// one.
        /// </summary>
        public SendCommandClass()
        {

        }

        // MACRコマンドを一括管理

        #region ICタグ一般系

        /// <summary>
        /// 認証画面コマンド
        /// </summary>
        public static string GetAuth = "AT-B MACR ";


        /// <summary>
        /// ICタグ種類獲得
        /// </summary>
        public static string GetOpModeType = "AT-B MSSR 0,241,${'$FF$FF'}";

        /// <summary>
        /// ICタグ種類獲得
        /// </summary>
        public static string GetConnectMachine = "AT-B MSSR 0,240,${'$FF$FF'}";

        /// <summary>
        /// ファームバージョン獲得
        /// </summary>
        public static string GetMpuVersion = "AT-B MSSR 0,245,${'$FF$FF'}";

        /// <summary>
        /// パック番号獲得
        /// </summary>
        public static string GetBatteryPin = "AT-B MSSR 1,3,${'$FF$FF'}";

        /// <summary>
        /// パック製品コード獲得
        /// </summary>
        public static string GetBatteryCPin = "AT-B MSSR 1,17,${}";

        /// <summary>
        /// バッテリー稼働時間獲得
        /// </summary>
        public static string GetBatteryTimer = "AT-B MSSR 1,6,${'$FF$FF'}";

        /// <summary>
        /// パック型名獲得
        /// </summary>
        public static string GetBatteryModelName = "AT-B MSSR 1,8,${'$FF$FF'}";

        /// <summary>
        /// ツール型名獲得
        /// </summary>
        public static string GetToolModelName = "AT-B MSSR 3,8,${'$FF$FF'}";

        /// <summary>
        /// アダプター型名獲得
        /// </summary>
        public static string GetAdapterModelName = "AT-B MSSR 0,8,${'$FF$FF'}";

        /// <summary>
        /// ツール小メモ１獲得
        /// </summary>
        public static string GetToolSmallMemo1 = "AT-B MSSR 3,50,${'$FF$FF'}";

        /// <summary>
        /// ツール小メモ１投稿
        /// </summary>
        public static string PostToolSmallMemo1 = "AT-B MSUR 3,50,FFFF,${}";

        /// <summary>
        /// ツール小メモ２獲得
        /// </summary>
        public static string GetToolSmallMemo2 = "AT-B MSSR 3,51,${'$FF$FF'}";

        /// <summary>
        /// ツール小メモ２投稿
        /// </summary>
        public static string PostToolSmallMemo2 = "AT-B MSUR 3,51,FFFF,${}";

        /// <summary>
        /// ツール済み大メモ獲得
        /// </summary>
        public static string GetToolBigMemo = "AT-B MSSR 3,57,${'$FF$FF'}";

        /// <summary>
        /// ツール済み大メモ投稿
        /// </summary>
        public static string PostToolBigMemo = "AT-B MSUR 3,57,FFFF,${}";

        /// <summary>
        /// パック済み大メモ獲得
        /// </summary>
        public static string GetBatteryMemo = "AT-B MSSR 1,3,${'$FF$FF'}";

        /// <summary>
        /// パック済み大メモ投稿
        /// </summary>
        public static string PostBatteryMemo = "AT-B MSUR 1,3,FFFF,${}";

        /// <summary>
        /// 照合パック製番投稿
        /// </summary>
        public static string PostCollateBatteryCPin = "AT-B MSUR 1,1,FFFF,${}";

        /// <summary>
        /// パック製番投稿
        /// </summary>
        public static string PostBatteryCPin = "AT-B MSUR 1,2,FFFF,${}";

        /// <summary>
        /// パック稼働時間投稿
        /// </summary>
        public static string PostBatteryTimer = "AT-B MSUR 1,6,FFFF,${}";

        /// <summary>
        /// 取り付け状況投稿
        /// </summary>
        public static string PostOpModeType = "AT-B MSUR 0,241,FFFF,${}";

        /// <summary>
        /// 登録工具投稿
        /// </summary>
        public static string PostSubjectMachine = "AT-B MSUR 0,242,FFFF,${}";

        /// <summary>
        /// 登録モード投稿
        /// </summary>
        public static string PostSubjectFunction = "AT-B MSUR 0,243,FFFF,${}";

        /// <summary>
        /// 照合工具製番投稿
        /// </summary>
        public static string PostCollateProductPin = "AT-B MSUR 3,1,FFFF,${}";

        /// <summary>
        /// ツール製番投稿
        /// </summary>
        public static string PostProductPin = "AT-B MSUR 3,2,FFFF,${}";
        #endregion

        #region 履歴系

        /// <summary>
        /// 履歴系基本コマンド
        /// </summary>
        public static string HistoryBatteryBaseCommand = "AT-B MSSR 1,17,${}";

        /// <summary>
        /// パック製造日
        /// </summary>
        public static string GetBatteryProduceDate = "AT-B MSSR 1,17,${'$D4$0C$FF$FF$FF'}";

        /// <summary>
        /// パック製造元コード
        /// </summary>
        public static string GetBatteryFactoryCode = "AT-B MSSR 1,17,${'$D4$0F$FF$FF$FF'}";

        /// <summary>
        /// パック製番
        /// </summary>
        public static string GetBatterySerialNumber = "AT-B MSSR 1,17,${'$D4$12$FF$FF$FF'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryNumberOfCharges = "AT-B MSSR 1,17,${'$C0$00$54$00$00'}";

        /// <summary>
        /// パックセル電圧・容量
        /// </summary>
        public static string GetBatteryCellVoltageAndCapacity = "AT-B MSSR 1,17,${'$DD$08$00$00$00'}";

        /// <summary>
        /// パック直並列数
        /// </summary>
        public static string GetBatterySerialAndParallel = "AT-B MSSR 1,17,${'$DD$0A$00$00$00'}";

        /// <summary>
        /// パック実効容量
        /// </summary>
        public static string GetBatteryFCC = "AT-B MSSR 1,17,${'$C0$00$64$00$00'}";

        /// <summary>
        /// パック積算容量
        /// </summary>
        public static string GetBatteryFCC_CDI = "AT-B MSSR 1,17,${'$C0$00$6A$00$00'}";

        /// <summary>
        /// 型名モデルバージョン・履歴フォーマットバージョン
        /// </summary>
        public static string GetBatteryModelVerAndHistoryVer = "AT-B MSSR 1,17,${'$DD$04$00$00$00'}";

        /// <summary>
        /// 電池容量
        /// </summary>
        public static string GetBatteryCurrentSOC = "AT-B MSSR 1,17,${'$C0$01$08$00$00'}";

        /// <summary>
        /// パック放電電力量
        /// </summary>
        public static string GetBatteryDischargeES = "AT-B MSSR 1,17,${'$C0$02$00$00$00'}";

        /// <summary>
        /// セル温度1
        /// </summary>
        public static string GetBatteryCellTemperature1 = "AT-B MSSR 1,17,${'$C0$03$1A$00$00'}";

        /// <summary>
        /// セル温度2
        /// </summary>
        public static string GetBatteryCellTemperature2 = "AT-B MSSR 1,17,${'$C0$03$1C$00$00'}";

        /// <summary>
        /// パック電圧
        /// </summary>
        public static string GetBatteryVoltage = "AT-B MSSR 1,17,${'$C0$03$00$00$00'}";

        /// <summary>
        /// セル電圧1
        /// </summary>
        public static string GetBatteryCellVoltage1 = "AT-B MSSR 1,17,${'$C0$03$02$00$00'}";

        /// <summary>
        /// セル電圧2
        /// </summary>
        public static string GetBatteryCellVoltage2 = "AT-B MSSR 1,17,${'$C0$03$04$00$00'}";

        /// <summary>
        /// セル電圧3
        /// </summary>
        public static string GetBatteryCellVoltage3 = "AT-B MSSR 1,17,${'$C0$03$06$00$00'}";

        /// <summary>
        /// セル電圧4
        /// </summary>
        public static string GetBatteryCellVoltage4 = "AT-B MSSR 1,17,${'$C0$03$08$00$00'}";

        /// <summary>
        /// セル電圧5
        /// </summary>
        public static string GetBatteryCellVoltage5 = "AT-B MSSR 1,17,${'$C0$03$0A$00$00'}";

        /// <summary>
        /// セル電圧6
        /// </summary>
        public static string GetBatteryCellVoltage6 = "AT-B MSSR 1,17,${'$C0$03$0C$00$00'}";

        /// <summary>
        /// セル電圧7
        /// </summary>
        public static string GetBatteryCellVoltage7 = "AT-B MSSR 1,17,${'$C0$03$0E$00$00'}";

        /// <summary>
        /// セル電圧8
        /// </summary>
        public static string GetBatteryCellVoltage8 = "AT-B MSSR 1,17,${'$C0$03$10$00$00'}";

        /// <summary>
        /// セル電圧9
        /// </summary>
        public static string GetBatteryCellVoltage9 = "AT-B MSSR 1,17,${'$C0$03$12$00$00'}";

        /// <summary>
        /// セル電圧10
        /// </summary>
        public static string GetBatteryCellVoltage10 = "AT-B MSSR 1,17,${'$C0$03$14$00$00'}";

        /// <summary>
        /// 最大セル温度分布1・2
        /// </summary>
        public static string GetBatteryDistributionOfMaxCellTemperature1And2 = "AT-B MSSR 1,17,${'$C0$00$C0$00$00'}";

        /// <summary>
        /// 最大セル温度分布3・4
        /// </summary>
        public static string GetBatteryDistributionOfMaxCellTemperature3And4 = "AT-B MSSR 1,17,${'$C0$00$C2$00$00'}";

        /// <summary>
        /// 最大セル温度分布5・6
        /// </summary>
        public static string GetBatteryDistributionOfMaxCellTemperature5And6 = "AT-B MSSR 1,17,${'$C0$00$C4$00$00'}";

        /// <summary>
        /// 最大電流分布1・2
        /// </summary>
        public static string GetBatteryDistributionOfMaxCurrent1And2 = "AT-B MSSR 1,17,${'$C0$00$D8$00$00'}";

        /// <summary>
        /// 最大電流分布3・4
        /// </summary>
        public static string GetBatteryDistributionOfMaxCurrent3And4 = "AT-B MSSR 1,17,${'$C0$00$DA$00$00'}";

        /// <summary>
        /// 最大電流分布5・6
        /// </summary>
        public static string GetBatteryDistributionOfMaxCurrent5And6 = "AT-B MSSR 1,17,${'$C0$00$DC$00$00'}";

        /// <summary>
        /// 故障診断データ1・2
        /// </summary>
        public static string GetBatteryFailureDiagnosisData1And2 = "AT-B MSSR 1,17,${'$C0$00$5A$00$00'}";

        /// <summary>
        /// 故障診断データ3・4
        /// </summary>
        public static string GetBatteryFailureDiagnosisData3And4 = "AT-B MSSR 1,17,${'$C0$00$5C$00$00'}";

        /// <summary>
        /// 故障診断データ5・6
        /// </summary>
        public static string GetBatteryFailureDiagnosisData5And6 = "AT-B MSSR 1,17,${'$C0$00$5E$00$00'}";

        /// <summary>
        /// 故障診断データ7・8
        /// </summary>
        public static string GetBatteryFailureDiagnosisData7And8 = "AT-B MSSR 1,17,${'$C0$00$60$00$00'}";

        #endregion

        #region カウント系

        /// <summary>
        /// ツール運転情報 
        /// </summary>
        public static string GetToolOperationInfo = "AT-B MSSR 3,52,${'$0D$05$04$FF$FF$FF$FF$FF'}";

        /// <summary>
        /// ツール運転情報投稿オプション
        /// </summary>
        public static string PostToolOperationInfoOption = "AT-B MSUR 3,78A4,FFFF,${}";

        /// <summary>
        /// ツール保護システム情報
        /// </summary>
        public static string GetToolProtectSystem = "AT-B MSSR 3,52,${'$0D$08$04$FF$FF$FF$FF$FF'}";

        /// <summary>
        /// ツール保護システム情報投稿オプション
        /// </summary>
        public static string PostToolProtectSystemOption = "AT-B MSUR 3,78A4,FFFF,${'$0D$08$04$FF$FF$FF$FF$FF'}";

        /// <summary>
        /// ツールトリップ情報及びツールAFF回数
        /// </summary>
        public static string GetTripClear_AFTCount = "AT-B MSSR 3,52,${'$0D$09$04$08$00$FF$FF$FF'}";

        /// <summary>
        /// ツールトリップ情報及びAFF回数投稿オプション
        /// </summary>
        public static string PostTripClear_AFTCountOption = "AT-B MSUR 3,78A4,FFFF,${}";

        /// <summary>
        /// ツールトリップ情報消去
        /// </summary>
        public static string PostResetToolPin = "AT-B MSUR 3,0,FFFF,${}";

        /// <summary>
        /// ツール時間ヒストグラム系
        /// </summary>
        public static string GetToolBatteryHistogram = "AT-B MSSR 3,52,${'$0D$06$04$FF$FF$FF$FF$FF'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries1 = "AT-B MSSR 1,17,${'$C0$00$50$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount1 = "AT-B MSSR 1,17,${'$C0$00$52$01$00'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries2 = "AT-B MSSR 1,17,${'$C0$00$54$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount2 = "AT-B MSSR 1,17,${'$C0$00$56$01$00'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries3 = "AT-B MSSR 1,17,${'$C0$00$58$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount3 = "AT-B MSSR 1,17,${'$C0$00$5A$01$00'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries4 = "AT-B MSSR 1,17,${'$C0$00$5C$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount4 = "AT-B MSSR 1,17,${'$C0$00$5E$01$00'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries5 = "AT-B MSSR 1,17,${'$C0$00$60$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount5 = "AT-B MSSR 1,17,${'$C0$00$62$01$00'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries6 = "AT-B MSSR 1,17,${'$C0$00$64$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount6 = "AT-B MSSR 1,17,${'$C0$00$66$01$00'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries7 = "AT-B MSSR 1,17,${'$C0$00$68$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount7 = "AT-B MSSR 1,17,${'$C0$00$6A$01$00'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries8 = "AT-B MSSR 1,17,${'$C0$00$6C$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount8 = "AT-B MSSR 1,17,${'$C0$00$6E$01$00'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries9 = "AT-B MSSR 1,17,${'$C0$00$70$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount9 = "AT-B MSSR 1,17,${'$C0$00$72$01$00'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries10 = "AT-B MSSR 1,17,${'$C0$00$74$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount10 = "AT-B MSSR 1,17,${'$C0$00$76$01$00'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries11 = "AT-B MSSR 1,17,${'$C0$00$78$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount11 = "AT-B MSSR 1,17,${'$C0$00$7A$01$00'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries12 = "AT-B MSSR 1,17,${'$C0$00$7C$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount12 = "AT-B MSSR 1,17,${'$C0$00$7E$01$00'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries13 = "AT-B MSSR 1,17,${'$C0$00$80$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount13 = "AT-B MSSR 1,17,${'$C0$00$82$01$00'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries14 = "AT-B MSSR 1,17,${'$C0$00$84$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount14 = "AT-B MSSR 1,17,${'$C0$00$86$01$00'}";

        /// <summary>
        /// パック直列数
        /// </summary>
        public static string GetBatteryConnectSeries15 = "AT-B MSSR 1,17,${'$C0$00$88$01$00'}";

        /// <summary>
        /// パック充電回数
        /// </summary>
        public static string GetBatteryConnectCount15 = "AT-B MSSR 1,17,${'$C0$00$8A$01$00'}";

        #endregion

        #region オーナー名

        /// <summary>
        /// パックオーナー名獲得
        /// </summary>
        public static string GetBatteryOwnerName = "AT-B MSSR 1,4,${'$FF$FF'}";

        /// <summary>
        /// パックオーナー名投稿
        /// </summary>
        public static string PostBatteryOwnerName = "AT-B MSUR 1,4,FFFF,${}";

        /// <summary>
        /// ツールオーナー名獲得
        /// </summary>
        public static string GetToolOwnerName = "AT-B MSSR 3,4,${'$FF$FF'}";

        /// <summary>
        /// ツールオーナー名投稿
        /// </summary>
        public static string PostToolOwnerName = "AT-B MSUR 3,4,FFFF,${}";

        #endregion
    }
}
