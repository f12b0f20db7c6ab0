/*
 * Drives a serial link at 9600 baud, even parity, 8 data bits and one stop bit. Outgoing commands
 * are text ending in CRLF, where a {…} segment carries raw bytes; replies are gathered into
 * ReciveText by the DataReceived handler. InitializeComponent must create the port before Open,
 * and the port must be open before any send succeeds. The three async command methods clear
 * ReciveText, send, then poll every 100 ms until CRLF arrives or time runs out. They pass the
 * reply to CheckStatusCode, which sets CurrentStatus and the machine type and may show an error
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using FennoNia.Models;
using FennoNia.Util;
using FennoNia.ViewModels;

namespace FennoNia.Services
{
    /// <summary>
    /// ReciveText is the state shared between the DataReceived handler, which appends to it on the
    /// port's event thread, and the polling loops, which read and clear it.
    /// </summary>
    class SerialPortService
    {
        /// <summary>
        /// Stays null until InitializeComponent builds the port; IsOpen, both Open overloads, Close
        /// and the byte Send all check for null first.
        /// </summary>
        private SerialPort? serialPort = null;

        public delegate void OnReceivedDelegate(string readText);

        /// <summary>
        /// Called with the text gathered in one DataReceived event, after that text has been
        /// appended to ReciveText.
        /// </summary>
        public OnReceivedDelegate OnReceived;

        private CommandStatus _currentStatus;
        /// <summary>
        /// CheckStatusCode resets this to None on every reply and sets it to Battery only when an
        /// MSCN reply's first field is "1"; CheckErrorCode reads it to let code 48 pass.
        /// </summary>
        private TargetMachineType _currentTargetMachine;

        /// <summary>
        /// ステータス
        /// </summary>
        public CommandStatus CurrentStatus
        {
            get => _currentStatus;
            set => _currentStatus = value;
        }

        /// <summary>
        /// 対象マシン種別
        /// </summary>
        public TargetMachineType CurrentMachine
        {
            get => _currentTargetMachine;
            set => _currentTargetMachine = value;
        }

        /// <summary>
        /// 受信データ
        /// </summary>
        public string ReciveText
        {
            // Appended by the receive handler and cleared by each async command before it sends;
            // it starts null, which += treats as empty.
            get;
            set;
        }

        /// <summary>
        /// シリアル初期化
        /// </summary>
        /// <param name="portNo"></param>
        public void InitializeComponent(string? portNo)
        {
            if ((portNo == null) || (portNo == ""))
            {
                OutputLogsModel.DebugLog("Comポートが設定されていません。");
                var vm = WindowClass.GetMainViewModel();
                vm.ErrorCode = "Com";
                vm.ShowErrorDialog("Disconnect");
                return;
            }

            //受信ハンドラ
            try
            {
                this.serialPort = new SerialPort
                {
                    BaudRate = 9600,                // 通信速度
                    Parity = Parity.Even,           // パリティ
                    DataBits = 8,                   // データ ビット
                    StopBits = StopBits.One,        // ストップ ビット
                    Handshake = Handshake.None,     // ハンドシェイクなし
                    PortName = portNo
                };
                serialPort.DataReceived += new SerialDataReceivedEventHandler(this.SerialPort_DataReceived);
            }
            catch (Exception ex)
            {
                OutputLogsModel.FatalLog(ex.Message);
            }
        }

        /// <summary>
        /// 受信イベント
        /// </summary>
        /// <param name="sender">シリアルポートオブジェクト</param>
        /// <param name="e">イベントハンドラ</param>
        void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Drains the port: each GetReceiveData call returns a chunk ending in CRLF or a full
            // 1000-byte buffer, and the chunks are decoded and joined until no bytes remain.
            string receivedText = "";

            while (serialPort.BytesToRead > 0)
            {
                byte[] buf = GetReceiveData();
                int msgLength = Buffer.ByteLength(buf);
                string recvText = UtilClass.EncodeBytesToString(buf);
                // A chunk is rewritten only when it has a "{" followed somewhere by a "}". rawVal
                // is the decoded text between the first "{" and the next "}", and it is replaced
                // with hex tokens built from the raw bytes, so each byte value survives as text.
                if ((recvText.Length > 0)  && recvText.Contains("{", StringComparison.Ordinal) && recvText.IndexOf("}", recvText.IndexOf("{", StringComparison.Ordinal), StringComparison.Ordinal) >= 0)
                {
                    string rawVal = recvText.Remove(0, recvText.IndexOf("{", StringComparison.Ordinal) + 1);
                    rawVal = rawVal.Remove(rawVal.IndexOf("}", StringComparison.Ordinal));
                    // An empty rawVal is skipped, because String.Replace throws on an empty search
                    // string.
                    if (rawVal.Length > 0)
                    {

                        int toCount = 0;
                        string rawdata = "";
                        bool foundOpenBrace = false;
                        StringBuilder sb = new StringBuilder();
                        // Everything up to and including the first 0x7B is skipped, and later 0x7B
                        // bytes count as data. A 0x7D stops the walk only at index msgLength-3,
                        // just before a trailing CR LF. Example: bytes 41 7B 01 FF 7D 0D 0A give
                        // "$01$FF". A 0x7D anywhere else is kept as data, and so are the CR and LF
                        // after it.
                        for (int i = 0; i < msgLength; i++)
                        {
                            // X gives uppercase digits with no leading zero (0x0A becomes "A"),
                            // which the "7D"/"7B" checks rely on and which is why the token is
                            // padded to width 2.
                            rawdata = $"{buf[i]:X}";
                            if (rawdata == "7D" && i == msgLength - 3)
                            {
                                break;
                            }
                            else if (rawdata == "7B" && !foundOpenBrace)
                            {
                                foundOpenBrace = true;
                                // toCount only serves as a flag that the opening brace has been
                                // passed.
                                toCount++;
                            }
                            else if (toCount >= 1)
                            {
                                toCount++;
                                sb.AppendFormat("${0}", UtilClass.ConvertLeftZeroPadding(2, rawdata));
                            }
                        }
                        string recvData = sb.ToString();
                        // Replace rewrites every occurrence of rawVal, so matching text elsewhere
                        // in the chunk changes too.
                        recvText = recvText.Replace(rawVal, recvData);
                    }
                    receivedText += recvText;

                }
                else
                {
                    receivedText += recvText;
                }

            }

            // Text is appended rather than assigned, so a reply split across events builds up
            // until a polling loop sees CRLF.
            ReciveText += receivedText;
            OnReceived?.Invoke(receivedText);
        }

        /// <summary>
        /// 受信データ取得
        /// </summary>
        /// <returns></returns>
        private byte[] GetReceiveData()
        {
            // Reads into a fixed 1000-byte buffer, asking only for what is pending or what space
            // remains. A chunk ends when its decoded text ends with CRLF or the buffer fills, so
            // one call can span several arrivals and a longer reply is split across calls.
            byte[] rData = new byte[1000];
            int valSum = 0;

            while (true)
            {
                int input = Math.Min(serialPort.BytesToRead, rData.Length - valSum);
                int val = serialPort.Read(rData, valSum, input);
                valSum += val;

                // 一時的に全受信データをセット
                byte[] temp = new byte[valSum];
                // The whole buffer so far is decoded on every pass, because the CRLF check needs
                // the last two characters of the joined data.
                Array.Copy(rData, temp, valSum);

                // 終端が改行だったら正常終了
                string recvChk = UtilClass.EncodeBytesToString(temp);
                if (recvChk.Length >= 2 && recvChk.Substring(recvChk.Length - 2).Equals("\r\n"))
                {
                    break;
                }

                // バッファが一杯になったら受信済みの分で終了
                if (valSum >= rData.Length)
                {
                    break;
                }
            }

            // 受信データの切り出し
            byte[] data = new byte[valSum];
            // Only the filled part is returned; its length is what DataReceived uses as msgLength.
            Array.Copy(rData, data, valSum);

            return data;
        }


        /// <summary>
        /// ポートオープン状態確認
        /// </summary>
        /// <returns></returns>
        public bool IsOpen()
        {
            if (serialPort == null)
            {
                return false;
            }

            return serialPort.IsOpen;
        }

        /// <summary>
        /// ポートオープン
        /// </summary>
        public void Open()
        {
            try
            {
                if (serialPort != null)
                {
                    // SerialPort.Open raises UnauthorizedAccessException when access to the port
                    // is denied. That exception is swallowed and the port stays closed; any other
                    // failure is logged and rethrown.
                    serialPort.Open();
                }

            }
            catch (UnauthorizedAccessException)
            {

            }
            catch (Exception)
            {
                OutputLogsModel.FatalLog("PortOpen Failure");
                throw;
            }
        }

        /// <summary>
        /// ポートオープン
        /// </summary>
        public void Open(string portName)
        {
            try
            {
                if (serialPort != null)
                {
                    // A null portName opens nothing, and an empty one opens under the current
                    // name. Any exception is logged and not rethrown, so callers learn the result
                    // from IsOpen.
                    if (portName != null)
                    {
                        if (!portName.Equals(string.Empty))
                        {
                            serialPort.PortName = portName;
                        }
                        serialPort.Open();
                    }
                }
            }
            catch (Exception)
            {
                OutputLogsModel.FatalLog("PortOpen Failure");
            }
        }

        /// <summary>
        /// ポートクローズ
        /// </summary>
        public void Close()
        {
            if (serialPort != null)
            {
                serialPort.Close();
            }
        }

        /// <summary>
        /// 送信処理
        /// </summary>
        /// <param name="bytes">送信データ</param>
        /// <returns>true：正常、false：異常</returns>
        private bool Send(byte[] bytes)
        {
            // Null or empty data returns false before the port is touched.
            if (bytes == null || bytes.Length == 0)
            {
                return false;
            }

            if ((serialPort != null) && serialPort.IsOpen)
            {
                serialPort.Write(bytes, 0, bytes.Length);
                OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.SendSuccess, string.Empty);
                return true;
            }
            else
            {
                OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.SendFailure, "シリアル未接続");
                var vm = WindowClass.GetMainViewModel();
                // The disconnect dialog appears only when no error code is pending and a machine
                // type is set. A following failed send therefore shows no dialog while ErrorCode
                // stays "Com".
                if ((vm.ErrorCode.Equals(string.Empty)) && (SingletonDataModel.Instance.ConnectMachineTypeProperty != SingletonDataModel.ConnectMachineType.None))
                {
                    vm.ErrorCode = "Com";
                    vm.ShowErrorDialog("Disconnect");
                }
            }
            return false;
        }

        /// <summary>
        /// 送信処理
        /// </summary>
        /// <param name="text">送信文字列</param>
        /// <returns>true：正常、false：異常</returns>
        public bool Send(string text)
        {
            // The start is logged before the null check, so even a null text leaves a log entry.
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.SendStart, text);

            if (text == null)
            {
                return false;
            }

            //「{」～「}」内の16進表記をバイトに変換して送信する
            if ((text.Length > 0) && text.Contains("{", StringComparison.Ordinal) && text.Contains("}", StringComparison.Ordinal))
            {
                // rawVal is the text between the first "{" and the next "}" after it. Quotes and
                // dollar signs are then dropped, so "{$01$FF}" and "{01FF}" both yield "01FF", and
                // received token text can be sent back as it is.
                string rawVal = text.Remove(0, text.IndexOf("{", StringComparison.Ordinal) + 1);
                rawVal = rawVal.Remove(rawVal.IndexOf("}", StringComparison.Ordinal));
                string rawvalsub = rawVal.Replace("'", "");
                rawvalsub = rawvalsub.Replace("$", "");

                if (rawvalsub.Length > 0)
                {
                    List<byte> rawdataBytes = new List<byte>();

                    // Reads two characters at a time: a pair that isn't hex becomes 0x00, and an
                    // odd last character is dropped because the loop stops at Length-1. Example:
                    // "01FF" gives bytes 0x01 and 0xFF.
                    for (int i = 0; i < rawvalsub.Length - 1; i += 2)
                    {

                        string rawdata = rawvalsub.Substring(i, 2);

                        if (Regex.IsMatch(rawdata, @"^[0-9a-fA-F]{2}$"))
                        {
                            rawdataBytes.Add(Convert.ToByte(rawdata, 16));
                        }
                        else
                        {
                            rawdataBytes.Add(Convert.ToByte("00", 16));
                        }

                    }

                    // Latin1 maps each byte to one character and back, so bytes at or above 0x80
                    // are sent as they are.
                    string sendData = Encoding.Latin1.GetString(rawdataBytes.ToArray());
                    // Every occurrence of rawVal is replaced, and the braces themselves stay in
                    // the sent text.
                    text = text.Replace(rawVal, sendData);
                }
            }

            // CRLF is added here, so callers pass commands without a terminator.
            return Send(Encoding.Latin1.GetBytes(text + "\r\n"));
        }

        /// <summary>
        /// 送信処理
        /// </summary>
        /// <param name="baseCommand">ベースコマンド部</param>
        /// <param name="optionTextByte">オプションコマンド部(Byteデータ)</param>
        /// <returns>true：正常、false：異常</returns>
        public bool PostSend(string baseCommand, byte[] optionTextByte)
        {
            if (baseCommand == null || optionTextByte.Length == 0)
            {
                return false;
            }
            else
            {
                List<byte> convertData = new List<byte>();
                //テキストをバイトにエンコードして、そのあと「{」以降はオプションバッチを入れて終了。
                var baseArray = UtilClass.EncodeStringToBytes(baseCommand);
                bool searchOption = false;
                bool isEnd = false;
                // Copies baseCommand bytes through the first 0x7B, inserts all option bytes,
                // copies the one next base byte, adds CR LF and stops; later base bytes are
                // dropped. Example: 41 7B 7D with options 01 02 gives 41 7B 01 02 7D 0D 0A. If
                // 0x7B is the last byte, no CRLF follows the options; with no 0x7B, the base goes
                // out without options or CRLF.
                for (int i = 0; i < baseArray.Length; i++)
                {
                    convertData.Add(baseArray[i]);

                    if (isEnd)
                    {
                        //最後（←オプションコマンドのターミネータコード）
                        convertData.Add(Convert.ToByte(13));
                        convertData.Add(Convert.ToByte(10));
                        break;
                    }

                    if (baseArray[i].Equals(0x7B))
                    {
                        //送信コマンド文字が「{」だったら送信コマンドにオプションコマンドを連結する。
                        searchOption = true;
                    }

                    if (searchOption)
                    {
                        for (int j = 0; j < optionTextByte.Length; j++)
                        {
                            convertData.Add(optionTextByte[j]);
                        }
                        searchOption = false;
                        isEnd = true;
                    }
                }


                return Send(convertData.ToArray());
            }
        }

        /// <summary>
        /// オプションのバッチを
        /// バイトでデータ入れてるだけのやつ
        /// </summary>
        public byte[] ConvertOptionDataForPost(string optionText, int paramSize, bool IsReverse)
        {

            List<byte> outputData = new List<byte>();

            // Registering CodePagesEncodingProvider lets .NET resolve legacy code-page encodings,
            // and it runs before the encoding is fetched.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Encoding enc = UtilClass.GetMemoEncoding();


            #region arrayParse

            // The result is always exactly paramSize bytes, or none when paramSize is 0 or less.
            // Longer encoded text is cut, which can split a multi-byte character, and shorter text
            // is padded with 0x00. Example: encoded bytes b0 b1 with paramSize 4 give b0 b1 00 00,
            // or 00 00 b1 b0 when IsReverse is set.
            List<int> rawdataOfByte = new List<int>();

            byte[] optionByte = enc.GetBytes(optionText);

            //送信電文をバイト配列化
            for (int i = 0; i < paramSize; i++)
            {
                if (optionByte.Length > i)
                {
                    rawdataOfByte.Add(optionByte[i]);
                }
                else
                {
                    rawdataOfByte.Add(0x00);
                }
            }

            // 逆順の場合は
            if (IsReverse)
            {
                int[] reversedData = rawdataOfByte.ToArray();
                Array.Reverse(reversedData);

                for (int i = 0; i < reversedData.Length; i++)
                {
                    outputData.Add(Convert.ToByte(reversedData[i]));
                }
            }
            else //順逆以外の場合
            {
                // 文字数分対応のバイト数分を取得
                for (int i = 0; i < rawdataOfByte.Count; i++)
                {
                    outputData.Add(Convert.ToByte(rawdataOfByte[i]));
                }
            }
            #endregion
            return outputData.ToArray();
        }

        /// <summary>
        /// コマンドステータス
        /// </summary>
        public enum CommandStatus
        {
            /// <summary>正常</summary>
            OK = 0,
            /// <summary>キャンセル</summary>
            Cancel = 1,
            /// <summary>タイムアウト</summary>
            Timeout = 2,
            /// <summary>エラー</summary>
            Error = 3,
            None = 4,
        }

        /// <summary>
        /// 受信データ判定結果
        /// </summary>
        public async Task<(CommandStatus commandstatus, byte[]? recv)> SendCommandAsync(string sendText, int timeout)
        {
            byte[]? result = null;
            // Clearing ReciveText before sending keeps text left over from earlier traffic from
            // being taken as this reply.
            try
            {
                //受信データクリア
                ReciveText = string.Empty;

                //送信
                Send(sendText);

                // The Send result is ignored, so an unsent command ends as Timeout. The deadline
                // starts after sending and is checked only between 100 ms delays.
                var endTime = DateTimeOffset.Now.AddMilliseconds(timeout);

                while (true)
                {
                    //タイムアウト
                    if (DateTimeOffset.Now >= endTime)
                    {
                        OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.ReceiveFailure, "Timeout");
                        return (CommandStatus.Timeout, null);
                    }

                    //受信したら処理
                    if (ReciveText.Length > 0 && ReciveText.Contains("\r\n", StringComparison.CurrentCulture))
                    {
                        // Only line feeds are removed here; FormatCommandText strips the CR later,
                        // and anything received after the first CRLF stays in rec.
                        string rec = ReciveText.Replace("\n", string.Empty);
                        ReciveText = string.Empty;

                        //エラーメッセージ判定
                        CheckStatusCode(rec);

                        // CurrentStatus is whatever CheckStatusCode left; a reply it can't parse
                        // throws and ends in the catch as Error.
                        return (CurrentStatus, UtilClass.EncodeStringToBytes(rec));
                    }

                    //待機100ms
                    await Task.Delay(100);
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including parse failures on a short reply, are logged and reported
                // as Error with no data.
                OutputLogsModel.FatalLog(ex.Message);
            }
            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.ReceiveFailure, "Error");

            return (CommandStatus.Error, result);
        }

        /// <summary>
        /// Same send-and-poll flow as SendCommandAsync, but the reply comes back as text with line
        /// feeds removed.
        /// </summary>
        public async Task<(CommandStatus commandstatus, string? recv)> SendHexCommandAsync(string sendText, int timeout)
        {
            string? result = null;
            try
            {
                //受信データクリア
                ReciveText = string.Empty;

                //送信
                Send(sendText);

                var endTime = DateTimeOffset.Now.AddMilliseconds(timeout);

                while (true)
                {
                    //タイムアウト
                    if (DateTimeOffset.Now >= endTime)
                    {
                        OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.ReceiveFailure, "Timeout");
                        return (CommandStatus.Timeout, null);
                    }

                    //受信したら処理
                    if (ReciveText.Length > 0 && ReciveText.Contains("\r\n", StringComparison.CurrentCulture))
                    {
                        string rec = ReciveText.Replace("\n", string.Empty);
                        ReciveText = string.Empty;

                        //エラーメッセージ判定
                        CheckStatusCode(rec);

                        return (CurrentStatus, rec);
                    }

                    //待機100ms
                    await Task.Delay(100);
                }
            }
            catch (Exception ex)
            {
                OutputLogsModel.FatalLog(ex.Message);
            }

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.ReceiveFailure, "Error");

            return (CommandStatus.Error, result);
        }

        /// <summary>
        /// Same flow, but it sends through PostSend, so option bytes go out raw instead of through
        /// the hex notation of Send(string).
        /// </summary>
        public async Task<(CommandStatus commandstatus, string? recv)> PostSendCommandAsync(string baseCommand, byte[] optionTextByte, int timeout)
        {
            string? result = null;
            try
            {
                //受信データクリア
                ReciveText = string.Empty;

                //設定する値を送信
                PostSend(baseCommand, optionTextByte);

                var endTime = DateTimeOffset.Now.AddMilliseconds(timeout);

                while (true)
                {
                    //タイムアウト
                    if (DateTimeOffset.Now >= endTime)
                    {
                        OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.ReceiveFailure, "Timeout");
                        return (CommandStatus.Timeout, null);
                    }

                    //受信したら処理
                    if (ReciveText.Length > 0 && ReciveText.Contains("\r\n", StringComparison.CurrentCulture))
                    {
                        string rec = ReciveText.Replace("\n", string.Empty);
                        ReciveText = string.Empty;

                        //エラーメッセージ判定
                        CheckStatusCode(rec);

                        return (CurrentStatus, rec);
                    }

                    //待機100ms
                    await Task.Delay(100);
                }
            }
            catch (Exception ex)
            {
                OutputLogsModel.FatalLog(ex.Message);
            }

            OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.ReceiveFailure, "Error");

            return (CommandStatus.Error, result);
        }

        /// <summary>
        /// ステータスコードチェック
        /// </summary>
        private void CheckStatusCode(string rec)
        {
            //バイナリ表記の部分は可読化する
            var formattedText = FormatCommandText(rec);

            // Expects at least three space-separated parts: the second is the command name and the
            // third holds its comma-separated fields. Fewer parts throw, and the async callers
            // turn that into Error.
            var commandArray = formattedText.Split(' ');
            var fields = commandArray[2].Split(',');
            string statusText = string.Empty;
            // Reset on every reply, so the battery exception for code 48 holds only for the MSCN
            // reply that set Battery.
            _currentTargetMachine = TargetMachineType.None;

            if (commandArray[1] == "MSSI")
            {
                // MSSI carries its status in the third field and MSCN in the second; both are
                // logged as the first two characters, a colon, then the rest, so they need at
                // least two characters.
                statusText = fields[2];
                OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.ReceiveSuccess, statusText.Substring(0, 2) + ":" + statusText.Substring(2));
                OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.ReceiveSuccess, formattedText);
                // After FormatCommandText each "$" token marker is a colon, so the logged count is
                // one more than the number of colons.
                if (formattedText.Contains(":"))
                    OutputLogsModel.ByteLog(formattedText.Split(":").Length);
            }
            else if (commandArray[1] == "MSCN")
            {
                statusText = fields[1];
                // Example: fields "1,1048" set the machine to Battery and the status to "1048",
                // and CheckErrorCode then accepts code 48 as OK.
                var type = fields[0];
                //バッテリーだったら
                if (type.Equals("1"))
                    _currentTargetMachine = TargetMachineType.Battery;
                OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.ReceiveSuccess, statusText.Substring(0, 2) + ":" + statusText.Substring(2));
            }
            else
            {
                //アスキーの英数字で記載された分
                if (commandArray[1] == "MSDR")
                {
                    // Any other command, MSDR included, is logged as a result and set to OK
                    // without an error-code check.
                    OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.ReceiveResult, formattedText);

                    CurrentStatus = CommandStatus.OK;

                    return;
                }
                //アスキーの英数字で記載された分
                OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.ReceiveResult, formattedText);

                CurrentStatus = CommandStatus.OK;

                return;
            }
            CheckErrorCode(statusText);
        }

        #region CheckStatus

        /// <summary>
        /// エラーコード判定
        /// 21、31、32、34、38、41、61 → 切断ダイアログ表示
        /// 44、50、51、53 → 再接続ダイアログ表示
        /// 01、40、43、48 → 非表示ダイアログ
        /// BT48は継続（スルー）
        /// </summary>
        public void CheckErrorCode(string statusText)
        {
            // Null, empty or shorter-than-four status text returns at once and leaves
            // CurrentStatus as it was.
            if ((string.IsNullOrEmpty(statusText)) || (statusText.Length < 4))
                return;

            // The code is everything from index 2 on, so the status "0100" gives "00".
            string judgeCode = statusText.Substring(2);
            if (judgeCode.Equals("00"))
            {
                CurrentStatus = CommandStatus.OK;
                return;
            }
            else if (judgeCode.Equals("48") && _currentTargetMachine == TargetMachineType.Battery)
            {
                CurrentStatus = CommandStatus.OK;
                return;
            }
            else
            {
                // Any other code is recorded in the view model and sets Error; codes missing from
                // the switch get no dialog.
                var vm = WindowClass.GetMainViewModel();
                vm.ErrorCode = judgeCode;
                CurrentStatus = CommandStatus.Error;
                switch (judgeCode)
                {
                    case "21":
                    case "31":
                    case "32":
                    case "34":
                    case "38":
                    case "41":
                    case "61":
                        vm.ShowErrorDialog("Disconnect");
                        break;
                    case "44":
                    case "50":
                    case "51":
                    case "53":
                        vm.ShowErrorDialog("Reconnect");
                        break;
                    // Code 48 reaches this case only when the machine isn't Battery.
                    case "01":
                    case "40":
                    case "43":
                    case "48":
                        vm.ShowErrorDialog("None");
                        break;
                }
            }


        }


        #endregion
        /// <summary>
        /// 承認コード取得
        /// </summary>
        /// <param name="result">quizコード</param>
        /// <returns>承認コード(byte型)</returns>
        public byte[] GetAuthInfo(byte[] result)
        {
            // Delegates to AuthModel.GetAuthCode, which needs at least two bytes.
            return AuthModel.GetAuthCode(result);
        }
        /// <summary>
        /// 文字コードを扱いやすく書き換える。
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string FormatCommandText(string text)
        {
            text = text.Replace("\r", "");
            // Drops every CR, then keeps the part before the first "{", changes "$" to ":",
            // removes the first character after the brace, and cuts at the first "}" before adding
            // one back. Example: "P{$01$FF}xx" becomes "P{01:FF}". Text after a second "{" is
            // lost, and a missing "}" is added.
            if (text.Contains("{"))
            {
                var parts = text.Split('{');
                var formatted = parts[1].Replace("$", ":");
                formatted = parts[0] + "{" + formatted.Remove(0, 1);
                return formatted.Split("}")[0] + "}";
            }
            else
            {
                return text;
            }
        }
    }
}
