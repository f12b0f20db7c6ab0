/*
 * Static helpers for the rest of the app. They cover resource-text lookup, hex, decimal, binary
 * and ASCII conversions of response fields, model names and flag bits decoded from those fields,
 * newline and memo-text handling, and image-path and status-text choice by connection type. They
 * also convert limit dates and hours and download the terms text behind a progress dialog. Many
 * build on each other: the bit checks run Convert16xTo10x, then Convert10xTo2x, then read one
 * character of the 8-digit binary string, where index 0 is the most significant bit. No state is
 * kept between calls.
 */
using AngleSharp;
using AngleSharp.Html.Parser;
using FennoNia.Models;
using FennoNia.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;

namespace FennoNia.Util
{
    internal class UtilClass
    {
        /// <summary>
        ///     Application.Current.Resources内のResourceから引数で指定したものを返します。
        /// </summary>
        /// <param name="key">Resources内で定義したKey</param>
        /// <returns>テキスト文字列</returns>
        public static string GetResourcesString(string key)
        {
            // The key is remapped first, so asking for HistoryDefaultText or
            // BatteryTimerNoTimerSetting returns the HalfSize entry instead.
            key = ChangeKeyName(key);
            // Reads from the merged dictionary at index 4, so the order of the application's
            // merged dictionaries matters. The verbatim pattern is the four literal characters
            // backslash, r, backslash, n stored in the resource text, and each occurrence becomes
            // a real platform newline.
            return Application.Current.Resources.MergedDictionaries[4][key].ToString()
                .Replace(@"\r\n", Environment.NewLine);
        }

        /// <summary>
        /// Maps exactly two keys to their HalfSize variants and returns every other key unchanged.
        /// </summary>
        public static string ChangeKeyName(string key)
        {
            switch (key)
            {
                case "HistoryDefaultText":
                    key = "HistoryDefaultTextHalfSize";
                    break;

                case "BatteryTimerNoTimerSetting":
                    key = "BatteryTimerNoTimerSettingHalfSize";
                    break;

                default:
                    break;
            }
            return key;
        }

        /// <summary>
        ///    AssemblyInformationalVersion の値を返します。
        /// </summary>
        /// <returns></returns>
        public static string GetAppVersion()
        {
            // Reads the informational version of the assembly that holds this code, which is not
            // necessarily the entry assembly.
            Assembly assem = Assembly.GetExecutingAssembly();
            var attr = (AssemblyInformationalVersionAttribute)Attribute.GetCustomAttribute(assem, typeof(AssemblyInformationalVersionAttribute));
            return attr.InformationalVersion;
        }

        /// <summary>
        ///     Byte型配列を文列に変換して返します。
        ///     文字コード：ASCII
        /// </summary>
        /// <param name="bytes">バイト配列</param>
        /// <returns>文字列</returns>
        public static string EncodeBytesToString(byte[] bytes)
        {
            // Null input yields an empty string instead of an exception.
            if (bytes == null)
            {
                return "";
            }

            // ASCII decoding turns every byte above 0x7F into a question mark.
            return Encoding.ASCII.GetString(bytes);
        }

        /// <summary>
        ///     String型文字列を16進数に変換して返します。
        /// </summary>
        /// <param name="char2">16進数変換する文字列</param>
        /// <returns>16進数</returns>
        public static byte EncodeStringToX16(string char2)
        {
            // Parses the text as base 16, e.g. "3F" gives 63; values above FF throw an
            // OverflowException.
            return System.Convert.ToByte(char2, 16);
        }

        /// <summary>
        ///     String型文字列をバイト配列に変換して返します。
        ///     文字コード：ASCII
        /// </summary>
        /// <param name="text">文字列</param>
        /// <returns>バイト配列</returns>
        public static byte[] EncodeStringToBytes(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        /// <summary>
        ///     16進数を10進数に変換して返します。
        /// </summary>
        /// <param name="target">変換対象の16進数</param>
        /// <returns>10進数</returns>
        public static int Convert16xTo10x(string target)
        {
            // HexNumber accepts hex digits only, without a 0x prefix; "1A" gives 26.
            return int.Parse(target, NumberStyles.HexNumber);
        }

        /// <summary>
        ///     10進数を2進数に変換して返します。
        /// </summary>
        /// <param name="target">変換対象の10進数</param>
        /// <returns>2進数8桁</returns>
        public static string Convert10xTo2x(int target)
        {
            // Pads to at least eight binary digits, so 5 gives "00000101". Inputs above 255 give
            // more than eight digits, so callers that read fixed positions rely on a one-byte
            // value.
            return ConvertLeftZeroPadding(8, Convert.ToString(target, 2));
        }

        /// <summary>
        ///     16進数を文字コードに変換して返します。
        /// </summary>
        /// <param name="target">変換対象の16進数</param>
        /// <returns>文字コード文字列</returns>
        public static string Convert16ToShiftJIs(string target)
        {
            // The prefix is added only for ConvertToByte to strip again. The even-length check
            // there runs on the prefixed text, so target must have an even number of characters.
            string hexCode = "0x" + target;
            byte[] bytes = ConvertToByte(hexCode);
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Encoding enc = GetMemoEncoding();
            // Decodes with the memo encoding and removes every NUL character from the decoded
            // text.
            return enc.GetString(bytes).Replace("\0", string.Empty);
        }

        /// <summary>
        /// メモのエンコードを返します。
        /// </summary>
        /// <returns></returns>
        public static Encoding GetMemoEncoding()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // The memo encoding is UTF-8; the provider registration only adds code pages and does
            // not change which encoding is returned.
            return Encoding.GetEncoding("utf-8");
        }

        /// <summary>
        ///     16進数文字列をバイト配列に変換して返します。
        /// </summary>
        /// <param name="dex">変換対象の16進数</param>
        /// <returns>バイト配列</returns>
        public static byte[] ConvertToByte(string dex)
        {
            //長さが奇数の場合は例外とする
            if (dex.Length % 2 != 0)
            {
                throw new ArgumentException("Invalid length.");
            }

            //0xがついていれば取る
            dex = dex.TrimStart('0').TrimStart('x').Trim('X');

            //2文字ずつのバイト配列にする
            var dec = new byte[dex.Length / 2];
            // Each pair of hex digits becomes one byte, e.g. "0x41" is trimmed to "41" and gives
            // the single byte 0x41.
            for (int i = 0; i < dex.Length; i += 2)
            {
                string txt = dex.Substring(i, 2);
                dec[i / 2] = System.Convert.ToByte(txt, 16);
            }

            return dec;
        }

        /// <summary>
        /// Shorter strings gain leading zeros up to len; strings already at least len long come
        /// back unchanged.
        /// </summary>
        public static string ConvertLeftZeroPadding(int len, string target)
        {
            return target.PadLeft(len, '0');
        }

        /// <summary>
        /// Reads the four characters as a decimal number and returns it as four lowercase hex
        /// digits, e.g. "1234" gives "04d2". "FFFF" passes through unchanged, and any other length
        /// or non-numeric text gives an empty string.
        /// </summary>
        public static string Convertx16toPin(string pin)
        {
            int pinInt = 0;

            //入力されたPINが4文字でない場合
            if (pin.Length != 4)
            {
                return string.Empty;
            }

            //入力されたPINが「FFFF」の場合
            if (pin.Equals("FFFF"))
            {
                //そのままの値を返す
                return pin;
            }

            if (int.TryParse(pin, out pinInt))
            {
                return pinInt.ToString("x4");
            }

            //例外処理
            return string.Empty;
        }

        /// <summary>
        /// Same decimal-to-hex conversion with a caller-chosen width. ("255", 4) gives "00ff",
        /// empty input gives zeros such as "0000", and non-numeric input gives an empty string.
        /// </summary>
        public static string Convertx16toNumber(string number, int length)
        {
            int intNumber = 0;

            if (number.Length == 0)
            {
                return intNumber.ToString("x" + length.ToString());
            }

            if (int.TryParse(number, out intNumber))
            {
                return intNumber.ToString("x" + length.ToString());
            }

            //例外処理
            return string.Empty;
        }

        /// <summary>
        /// Clears the most significant bit of a two-digit hex byte and returns two uppercase hex
        /// digits. For "C1": 193 is binary "11000001", which becomes "01000001", i.e. 65, and
        /// returns "41". "05" converts to "5" and is padded back to "05".
        /// </summary>
        public static string Convert8bitDropDigits(string target)
        {
            //２桁数字を２進数8桁に戻す
            string bytes = Convert10xTo2x(Convert16xTo10x(target));

            //先頭１桁を0にして16進数２桁に戻す
            string clipByte = "0" + bytes.Substring(1);
            return ConvertLeftZeroPadding(2, Convert.ToString(System.Convert.ToInt32(clipByte, 2), 16).ToUpper());
        }

        public static string[] GetSplitOption(string responce, bool IsReverse)
        {
            Regex reg;

            // Only the first brace group counts; the lazy pattern needs at least one character
            // between the braces.
            reg = new Regex(@"\{(.+?)\}");
            MatchCollection matches = reg.Matches(responce);
            // A response without a brace group gives null, which both option-value methods below
            // turn into an empty string.
            if (matches.Count == 0) return null;
            string tmpOption = matches[0].Value.Replace("{", "").Replace("}", "");
            // Content longer than one character loses its first character before splitting. For
            // example "{a1$2$3}" gives "1$2$3", then ["1","2","3"], or ["3","2","1"] when
            // reversed. One-character content is kept whole.
            if (tmpOption.Length > 1) tmpOption = tmpOption.Substring(1);

            //配列に格納
            if (IsReverse)
            {
                return tmpOption.Split("$", StringSplitOptions.None).Reverse().ToArray();
            }

            return tmpOption.Split("$", StringSplitOptions.None).ToArray();
        }

        /// <summary>
        ///     引数で指定したタイプで改行コードを
        ///     ・CRLFをLFに置換
        ///     ・LFをCRLFに置換
        ///     にする。
        /// </summary>
        /// <param name="text">置換対象の文字列</param>
        /// <param name="type">置換対象の改行コードSIGN</param>
        /// <returns>置換後の文字列</returns>
        public static string ConvertLfToCrlf(string text, NewlineCharacterType type)
        {
            string dstText = text;

            // Any other type value returns the text unchanged.
            switch (type)
            {
                case NewlineCharacterType.CrlfToLf:
                    // CRLF pairs collapse to LF first, then any remaining lone CR becomes LF.
                    // Example: "a\r\nb\rc" gives "a\nb\nc".
                    dstText = dstText.Replace("\r\n", "\n").Replace("\r", "\n");
                    break;

                case NewlineCharacterType.LfToCrlf:
                    // Expanding every LF first turns an existing CRLF into CR CR LF, and the
                    // second replace collapses that back. For example "a\r\nb\nc" becomes
                    // "a\r\nb\r\nc".
                    dstText = dstText.Replace("\n", "\r\n").Replace("\r\r", "\r");
                    break;
            }
            return dstText;
        }

        /// <summary>
        /// Joins the pieces from GetSplitOption without separators: "{x1$2$3}" gives "123", or
        /// "321" when reversed.
        /// </summary>
        public static string ConvertOptionValue(string responce, bool IsReverse)
        {
            var tmpOptions = GetSplitOption(responce, IsReverse);

            //nullの場合は、処理を抜ける
            if (tmpOptions == null) return string.Empty;

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < tmpOptions.Length; i++)
            {
                sb.Append(tmpOptions[i]);
            }
            return sb.ToString();
        }

        public static string ConvertOptionEncodeValue(string responce, bool IsReverse)
        {
            byte[] numberBytes = null;
            var tmpOptions = GetSplitOption(responce, IsReverse);

            //nullの場合は、処理を抜ける
            if (tmpOptions == null) return string.Empty;

            numberBytes = new byte[tmpOptions.Length];

            for (int i = 0; i < tmpOptions.Length; i++)
            {
                // Each piece is one hex byte that becomes one ASCII character: "{x41$42}" gives
                // "AB", or "BA" when reversed. A piece that is not hex throws a FormatException.
                numberBytes[i] = System.Convert.ToByte(tmpOptions[i], 16);
            }
            return Encoding.ASCII.GetString(numberBytes);
        }

        /// <summary>
        /// Needs a response of at least 13 characters. Three two-digit hex bytes are read at fixed
        /// offsets from the end, with L the length: the tool maker at L-4, product part one at L-10
        /// and product part two at L-13.
        /// </summary>
        public static string SetModelName(string responce, ref bool IsSeries, ref bool IsBigMemo)
        {
            // ツールメーカ情報データを取得
            string toolMaker = responce.Substring(responce.Length - 4, 2);

            // ツール商品名（上位）データを取得
            string productName1 = responce.Substring(responce.Length - 10, 2);

            // ツール商品名（下位）データを取得
            string productName2 = responce.Substring(responce.Length - 13, 2);

            // 変換文字１取得
            string char4_8Bit = Convert8bitDropDigits(toolMaker);

            // 変換文字２取得
            string char5_8Bit = Convert8bitDropDigits(productName1);

            // 変換文字３取得
            string char6_8Bit = Convert8bitDropDigits(productName2);

            // ３文字目
            string char3 = Convert10xTo2x(Convert16xTo10x(productName1)).Substring(0, 1);

            // ４文字目
            string char4 = Convert10xTo2x(Convert16xTo10x(productName2)).Substring(0, 1);

            // シリーズ20Aの判定
            IsSeries = IsToolModelSeries(char3, char4);

            // 大メモリ判定
            IsBigMemo = IsToolModelMemoBig(char3, char4);

            // Rebuilds a string of the same length. It keeps the text before L-13 and places the
            // L-13 byte with its top bit cleared, a "$" in place of the character at L-11, and the
            // L-10 byte cleared the same way. Then come the four kept characters from L-8, the
            // cleared L-4 byte and the last two characters kept. The removed top bits of the two
            // product bytes set IsSeries and IsBigMemo through the ref parameters.
            return responce.Substring(0, responce.Length - 13) + char6_8Bit + "$" + char5_8Bit + responce.Substring(responce.Length - 8, 4) + char4_8Bit + responce.Substring(responce.Length - 2);
        }

        private static bool IsToolModelSeries(string char3_8Bit, string char4_8Bit)
        {
            bool result = false;
            // The result depends only on the top bit of the first product byte: "0" means true.
            if ("0" == char3_8Bit) result = true;
            return result;
        }

        public static bool IsToolModelMemoBig(string char3_8Bit, string char4_8Bit)
        {
            bool result = true;
            // False only when both top bits are "0"; any "1" gives true.
            if ("0" == char3_8Bit && "0" == char4_8Bit) result = false;
            return result;
        }

        public static bool IsXgtAdaptor(string batteryModelName)
        {
            // Names shorter than seven characters return false here, before Substring is reached.
            if (batteryModelName.Length < 7) return false;

            if (batteryModelName.Substring(0, 7).Equals("ADAPTOR"))
            {
                OutputLogsModel.DebugLog("XGTアダプタが接続されています。");
                return true;
            }
            return false;
        }

        public static List<string> GetUnEncodableStrList(string text)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            List<string> resultLst = new List<string>();
            List<string> tmpLst = new List<string>();

            // Each character is round-tripped through the memo encoding, and a result of "?" for a
            // character that was not itself "?" marks it unsupported. Consecutive unsupported
            // characters collect into one run, which is stored when the next supported character
            // arrives.
            for (int i = 0; i < text.Length; i++)
            {
                string text1 = text.Substring(i, 1);
                Encoding enc = GetMemoEncoding();

                byte[] bytes = enc.GetBytes(text1);
                string text2 = enc.GetString(bytes);

                //現在の1文字が未サポートだった場合
                if (text2.Equals("?") && !text1.Equals("?"))
                {
                    //置き換え対象の未サポート文字を格納しておく
                    tmpLst.Add(text1);
                }
                else
                {
                    //未サポート対象の文字を蓄えている場合、
                    if (tmpLst.Count > 0)
                    {
                        string tmpStr = "";

                        foreach (string tmpText in tmpLst)
                        {
                            tmpStr += tmpText;
                        }

                        // The run goes through UTF-8 bytes and back before it is stored as one
                        // list entry.
                        byte[] tmpb4 = Encoding.UTF8.GetBytes(tmpStr);
                        string tmpstr2 = Encoding.UTF8.GetString(tmpb4);
                        resultLst.Add(tmpstr2);

                        tmpLst.Clear();
                    }
                }
            }

            //未サポート対象の文字が残っている場合
            if (tmpLst.Count > 0)
            {
                // Stores a run that reaches the end of the text, which the loop itself never
                // stores.
                string tmpStr = "";

                foreach (string tmpText in tmpLst)
                {
                    tmpStr += tmpText;
                }

                byte[] tmpb4 = Encoding.UTF8.GetBytes(tmpStr);
                string tmpstr2 = Encoding.UTF8.GetString(tmpb4);
                resultLst.Add(tmpstr2);

                tmpLst.Clear();
            }

            return resultLst;
        }

        public static string ReplaceUnEncodableStr(List<string> list, string target)
        {
            string resultStr = target;

            if (list.Count > 0)
            {
                foreach (string unEncodableStr in list)
                {
                    // Removes every occurrence of each run, in list order; an empty list leaves
                    // target unchanged.
                    resultStr = resultStr.Replace(unEncodableStr, string.Empty);
                }
            }

            return resultStr;
        }

        public static string GetMemoCountText(decimal inputLength, int maxLength)
        {
            // Gives text such as "12 / 200", using the decimal's own formatting for the count.
            return inputLength.ToString() + " / " + maxLength.ToString();
        }

        public static bool IsMpuAdministrator(string mpuVersion)
        {
            // True when the top bit of the hex byte is set: "80" is binary "10000000" and gives
            // true, while "7F" gives false.
            string char5 = Convert10xTo2x(Convert16xTo10x(mpuVersion)).Substring(0, 1);
            return "1" == char5;
        }


        /// <summary>
        /// Picks the image by connection type; only Adapter_Battery also looks at the battery
        /// model. An unlisted model or connection type gives an empty string.
        /// </summary>
        public static string GetMachineImageFile(SingletonDataModel.ConnectMachineType type, string batteryModelName)
        {
            string result = string.Empty;
            switch (type)
            {
                case SingletonDataModel.ConnectMachineType.ToolA_Adapter_Battery:
                case SingletonDataModel.ConnectMachineType.ToolB_Adapter_Battery:
                    result = DefineClass.ResourcesImageUrlBase + "img_driver.png";
                    break;

                case SingletonDataModel.ConnectMachineType.Adapter_Battery:

                    switch (batteryModelName)
                    {
                        case "BL4025":
                            result = DefineClass.ResourcesImageUrlBase + "img_battery_4025.png";
                            break;
                        case "BL4040":
                            result = DefineClass.ResourcesImageUrlBase + "img_battery_4040.png";
                            break;
                        case "BL4050":
                            result = DefineClass.ResourcesImageUrlBase + "img_battery_4050.png";
                            break;
                        case "BL4080":
                            result = DefineClass.ResourcesImageUrlBase + "img_battery_4080.png";
                            break;
                        default:
                            result = string.Empty;
                            break;
                    }
                    break;

                case SingletonDataModel.ConnectMachineType.ToolA_Adapter:
                case SingletonDataModel.ConnectMachineType.ToolB_Adapter:
                case SingletonDataModel.ConnectMachineType.Adapter:
                    result = DefineClass.ResourcesImageUrlBase + "img_adp11.png";

                    break;
                default:
                    result = string.Empty;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Same choice by connection type as GetMachineImageFile, except that Adapter_Battery
        /// always maps to one image and the adapter-only types use a different file.
        /// </summary>
        public static string GetMachineImageFileByConnectMachine(SingletonDataModel.ConnectMachineType type, string toolModelName)
        {
            string result = string.Empty;

            switch (type)
            {
                case SingletonDataModel.ConnectMachineType.ToolA_Adapter_Battery:
                case SingletonDataModel.ConnectMachineType.ToolB_Adapter_Battery:
                    result = DefineClass.ResourcesImageUrlBase + "img_driver.png";
                    break;

                case SingletonDataModel.ConnectMachineType.Adapter_Battery:
                    result = DefineClass.ResourcesImageUrlBase + "img_adp_battery.png";
                    break;

                case SingletonDataModel.ConnectMachineType.ToolA_Adapter:
                case SingletonDataModel.ConnectMachineType.ToolB_Adapter:
                case SingletonDataModel.ConnectMachineType.Adapter:
                    result = DefineClass.ResourcesImageUrlBase + "img_adp.png";
                    break;
                default:
                    result = string.Empty;
                    break;
            }
            return result;
        }

        public static bool IsToolModelNameTD002G(string toolModelName)
        {
            // Null gives false; otherwise any name containing TD002G matches, not only an exact
            // one.
            if (toolModelName is null) return false;
            if (toolModelName.Contains("TD002G")) return true;
            return false;
        }

        /// <summary>
        ///     利用規約のテキストデータを取得する。
        /// </summary>
        /// <returns>利用規約のテキストデータ</returns>
        public static async Task<string> GetaContentsData()
        {
            // Shows a progress dialog over the overlaid main window while downloading the terms
            // page. Progress reads 30 before the request, 90 after it and 100 before closing, and
            // the dialog and overlay are removed on both success and failure.
            Window window = null;
            App _app = Application.Current as App;
            var progressbarVm = _app.GetViewModelAndWindow<ProgressbarDialogWindowViewModel>(new ProgressbarDialogWindowViewModel(), ref window, "StatusMain");
            var progressDialogXaml = (Views.ProgressbarDialogWindow)window;
            progressbarVm.TitleText = GetResourcesString("WalkThrougKiyakuLoadingDialogTitle");
            progressbarVm.ExplainText = "";

            //メインの画面をオーバーレイ表示
            WindowClass.SetMainOverlayVisibility(true);
            _app.ShowWindow(window);

            string html = string.Empty;
            string contentsData = string.Empty;
            bool setFlag = false;

            var uri = new Uri(DefineClass.KiyakuUrl_En);

            // The client is disposed when the method returns, including when the catch block
            // rethrows.
            using var client = new HttpClient();

            progressbarVm.ProgressValue += 30;

            // タイムアウトは10秒
            client.Timeout = TimeSpan.FromSeconds(10);
            try
            {
                html = await client.GetStringAsync(uri);
            }
            catch (Exception)
            {
                // On failure the dialog stays up a further 10 s before closing and the overlay is
                // cleared, then the exception goes to the caller.
                await Task.Delay(10000);
                progressDialogXaml.Close();
                WindowClass.SetMainOverlayVisibility(false);
                throw;
            }

            progressbarVm.ProgressValue += 60;  // タスク待ち後なのでいきなり 90 までもっていく

            //読み込んだ文字列をパースするパーサを作成する
            var parser = new HtmlParser();

            //パーサに解析させて、htmlの情報を取得する
            var doc = parser.ParseDocument(html);

            //body内のすべてのタグを取得し分解する
            var bodyData = doc.GetElementsByTagName("body");
            // A document without a body element returns an empty string.
            if (bodyData.Length > 0)
            {
                // Walks every descendant element of the body in document order. The first non-DL
                // element is skipped and each DL adds only a newline. Every later element adds its
                // whole TextContent, which includes its descendants' text, plus a newline.
                foreach (var tagData in bodyData[0].GetElementsByTagName("*"))
                {
                    //DLを見つけたら改行をいれる。
                    if (tagData.TagName.Equals("DL"))
                    {
                        contentsData += Environment.NewLine;
                    }
                    else if (setFlag)
                    {
                        contentsData += tagData.TextContent;
                        contentsData += Environment.NewLine;
                    }
                    else
                    {
                        setFlag = true;
                    }
                }
            }

            progressbarVm.ProgressValue += 10;
            progressDialogXaml.Close();

            //メインの画面をオーバーレイ表示解除
            WindowClass.SetMainOverlayVisibility(false);

            return contentsData;
        }

        /// <summary>
        ///     残り時間(時間)から期限日を返します。
        /// </summary>
        public static DateTime ConvertLimitHoursToDate(int limitHours)
        {
            // A positive count adds that many hours to now and keeps only the date, so 30 hours
            // from 10:00 gives the next day at 00:00. Zero or a negative count returns the current
            // date and time as they are.
            DateTime limitDate = GetNowDateTime();
            if (limitHours > 0)
            {
                limitDate = limitDate.AddHours(limitHours).Date;
            }
            return limitDate;
        }

        /// <summary>
        ///     期限日から残り時間(時間)を返します。
        /// </summary>
        public static int ConvertLimitDateToHours(DateTime Limitdate)
        {
            int hours = 0;
            DateTime now = GetNowDateTime();
            TimeSpan span;
            DateTime limitEnd;
            // The limit lasts until 23:59:59 of its date and remaining hours are truncated. At
            // 22:00 on that date the span is 1:59:59, giving 1; a past limit gives 0.
            DateTime limitDay = Limitdate.Date;
            limitDay = limitDay.AddHours(23);
            limitDay = limitDay.AddMinutes(59);
            limitEnd = limitDay.AddSeconds(59);
            if (limitEnd >= now)
            {
                span = limitEnd - now;
                hours = (int)span.TotalHours;
            }
            return hours;
        }

        /// <summary>
        ///     期限日から残り日数を返します。
        /// </summary>
        public static int ConvertLimitDateToDays(DateTime Limitdate)
        {
            int days = 0;
            DateTime now = GetNowDateTime();
            TimeSpan span;
            DateTime limitEnd;
            // Same end-of-day rule with whole days truncated: a limit of tomorrow checked at 12:00
            // today leaves 1 day 11:59:59 and gives 1.
            DateTime limitDay = Limitdate.Date;
            limitDay = limitDay.AddHours(23);
            limitDay = limitDay.AddMinutes(59);
            limitEnd = limitDay.AddSeconds(59);
            if (limitEnd >= now)
            {
                span = limitEnd - now;
                days = (int)span.TotalDays;
            }
            return days;
        }

        public static int ConvertLimitHoursToDays(int limitHours)
        {
            // Rounds up to whole days: 24 gives 1, 25 gives 2, 0 gives 0.
            int days = limitHours / 24;
            if (limitHours % 24 != 0) days++;
            return days;
        }

        public static int ConvertLimitDaysToHours(int limitDays)
        {
            return limitDays * 24;
        }

        public static bool IsCheckInteger(string checkData)
        {
            int value = 0;
            if (checkData.Length == 0) return false;

            // Rejects text that is not an int and text containing the history default text, which
            // GetResourcesString looks up under its HalfSize key.
            if (!int.TryParse(checkData, out value) || checkData.IndexOf(GetResourcesString("HistoryDefaultText"), StringComparison.Ordinal) > -1)
            {
                return false;
            }
            return true;
        }

        public static bool IsBatteryCpinFlag(string batteryPinFlag)
        {
            if (string.IsNullOrEmpty(batteryPinFlag)) return false;

            // Reads the second-highest bit, and "0" means true: "BF" is 10111111 and gives true.
            // Null or empty input gives false.
            string flag = Convert10xTo2x(Convert16xTo10x(batteryPinFlag)).Substring(1, 1);
            return "0" == flag;
        }

        public static bool IsBatteryTpinFlag(string batteryPinFlag)
        {
            if (string.IsNullOrEmpty(batteryPinFlag)) return false;

            // Reads the third-highest bit: "BF" has "1" there and gives false.
            string flag = Convert10xTo2x(Convert16xTo10x(batteryPinFlag)).Substring(2, 1);
            return "0" == flag;
        }

        public static DateTime GetNowDateTime()
        {
            // The single source of the current local time for the limit conversions above.
            return DateTime.Now;
        }

        public static string FormatDate(DateTime dateTime)
        {
            // Uses the short date pattern of the current culture.
            return dateTime.ToString("d", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Builds the status line from the loading title, an ideographic space and parts chosen by
        /// connection type. Tool plus adapter plus battery shows the product, an optional series
        /// label and the battery, and the other battery types show the battery only in Interlocking
        /// mode. Adapter-only types show the adapter model, and any other type leaves just the
        /// title and space.
        /// </summary>
        public static string SetConnectStatus(SingletonDataModel.ConnectMachineType ConnectMachine, bool IsToolModelSeries, SingletonDataModel.OpModeType OpModeType, string ToolModelName, string BatteryModelName, string AdapterModelName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetResourcesString("ConnectLoadingTitle"));
            sb.Append("\u3000");

            switch (ConnectMachine)
            {
                case SingletonDataModel.ConnectMachineType.ToolA_Adapter_Battery:
                    sb.AppendFormat("{0}：{1}", GetResourcesString("CommonProduct"), ToolModelName);
                    if (IsToolModelSeries) sb.AppendFormat(" {0} ", GetResourcesString("CommonSeries"));
                    // A battery name starting with ADAPTOR is shown as "PDC"; the reassignment
                    // changes only this method's parameter.
                    if (IsXgtAdaptor(BatteryModelName)) BatteryModelName = "PDC";
                    sb.AppendFormat(" / {0}：{1}", GetResourcesString("CommonBattery"), BatteryModelName);
                    break;

                case SingletonDataModel.ConnectMachineType.ToolB_Adapter_Battery:
                case SingletonDataModel.ConnectMachineType.Adapter_Battery:
                    if (OpModeType == SingletonDataModel.OpModeType.Interlocking)
                    {
                        if (IsXgtAdaptor(BatteryModelName)) BatteryModelName = "PDC";
                        sb.AppendFormat("{0}：{1}", GetResourcesString("CommonBattery"), BatteryModelName);
                    }
                    break;

                case SingletonDataModel.ConnectMachineType.ToolA_Adapter:
                case SingletonDataModel.ConnectMachineType.ToolB_Adapter:
                case SingletonDataModel.ConnectMachineType.Adapter:
                    sb.AppendFormat("{0}：{1}", GetResourcesString("CommonAdapter"), AdapterModelName);
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Variant with four ASCII spaces after the title that never shows product or series. The
        /// tool type shows the battery, the other battery types show it only in Interlocking mode,
        /// and adapter-only types add nothing.
        /// </summary>
        public static string SetConnectStatusByToolModelNameAndCustomize(SingletonDataModel.ConnectMachineType ConnectMachine, bool IsToolModelSeries, SingletonDataModel.OpModeType OpModeType, string ToolModelName, string BatteryModelName, string AdapterModelName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetResourcesString("ConnectLoadingTitle"));
            sb.Append("    ");

            switch (ConnectMachine)
            {
                case SingletonDataModel.ConnectMachineType.ToolA_Adapter_Battery:
                    if (IsXgtAdaptor(BatteryModelName)) BatteryModelName = "PDC";
                    sb.AppendFormat("{0}：{1}", GetResourcesString("CommonBattery"), BatteryModelName);
                    break;

                case SingletonDataModel.ConnectMachineType.ToolB_Adapter_Battery:
                case SingletonDataModel.ConnectMachineType.Adapter_Battery:
                    if (OpModeType == SingletonDataModel.OpModeType.Interlocking)
                    {
                        if (IsXgtAdaptor(BatteryModelName)) BatteryModelName = "PDC";
                        sb.AppendFormat("{0}：{1}", GetResourcesString("CommonBattery"), BatteryModelName);
                    }
                    break;

                case SingletonDataModel.ConnectMachineType.ToolA_Adapter:
                case SingletonDataModel.ConnectMachineType.ToolB_Adapter:
                case SingletonDataModel.ConnectMachineType.Adapter:
                    break;
            }
            return sb.ToString();
        }
    }
}
