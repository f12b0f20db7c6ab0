/*
 * Turns a two-byte challenge into a response code. Bits 0–9 of the little-endian 16-bit value are
 * the data, and bits 10–15 both choose which steps run and supply their operands. GetAuthCode runs
 * inversion, rotations through ParseBitRoll, a multiply, an add and two bit shuffles in a fixed
 * order. It then widens the value to 13 bits, rotates it, may invert it, and puts bits 13–15 back
 * on top. GetBit is the bit probe every step uses, and strBit only formats values for the debug
 * log.
 */
using System;


namespace FennoNia.Models;

/// <summary>
/// 承認コード生成
/// </summary>
public class AuthModel
{
    public static AuthModel GetInstance { get; } = new AuthModel();




    /// <summary>
    /// Renders the low 16 bits as a 16-character 0/1 string, most significant first; higher bits
    /// are not shown.
    /// </summary>
    private static string strBit(int intVal)
    {
        string res = "";
        for (int i = 15; i >= 0; i--)
        {
            res += GetBit(intVal, i).ToString();
        }
        return res;

    }

    /// <summary>
    /// ローリング処理
    /// </summary>
    /// <param name="target">対象の値</param>
    /// <param name="rollVal">ローリングする数値</param>
    /// <param name="intValidBitCount">有効なビットの数</param>
    /// <returns></returns>
    private static int ParseBitRoll(int target, int rollVal, int intValidBitCount)
    {
        // intValidBitCount is the index of the field's top bit, so 9 means a 10-bit field. A
        // negative rollVal rotates left and a positive one rotates right. Zero falls into the
        // right branch and returns target unchanged. Bits shifted left past the field stay set, so
        // callers mask the result.
        int res = 0;

        // 左にローリングする場合
        if (rollVal < 0)
        {
            // 右側の溢れたビットを求める
            for (int i = intValidBitCount; i >= (intValidBitCount + rollVal + 1); i--)
            {
                // Rolling left by 3 with intValidBitCount 9 moves bits 9, 8 and 7 to bits 2, 1 and
                // 0.
                int index = i - (intValidBitCount + rollVal + 1);
                res += GetBit(target, i) << index;
            }

            //左に移動
            return (target << (-rollVal)) | res;
        }
        else // 右にローリングする場合
        {
            // 左側の溢れたビットを求める
            for (int i = rollVal - 1; i >= 0; i--)
            {
                // Rolling right by 1 with intValidBitCount 9 moves bit 0 to bit 9.
                int index = intValidBitCount - rollVal + 1 + i;
                res += GetBit(target, i) << index;
            }

            // 右に移動
            return (target >> rollVal) | res;
        }

    }

    /// <summary>
    /// 指定した"key"の"index"ビット目の値を取得
    /// </summary>
    /// <param name="key">対象の値</param>
    /// <param name="index">指定ビット</param>
    /// <returns>指定ビットの値</returns>
    private static int GetBit(int key, int index)
    {
        if ((1 << index & key) != 0)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 承認コード(byte型)を取得
    /// </summary>
    /// <param name="quiz">承認コード</param>
    /// <returns>承認コード(byte型)</returns>
    public static byte[] GetAuthCode(byte[] quiz)
    {
        int QUESTION_DATA_BIT = 0x3ff; //クイズ部分のビット列を抜き出すマスク
        int BASE_DATA_BIT = 0x1fff;  //答え部分のビット列を抜き出すマスク
        int QUESTION_EXTRACT = 0xfc00; //クイズ部分のビットを抜き出すために使うマスク
        int SWAP_BIT_MASK = 0x3e0;
        int SWAP_BIT = 0x1F;
        int APPLY_BIT = 0x1C00;
        int INVERT_BIT_MASK = 0xe000;
        int VALID_BIT = 0x9;  //2の右ローテート時使うビット数
        int VALIONT_SHIFT_BIT = 0xC; //3の左ローテート時使うビット数
        // quiz[0] is the low byte; fewer than two bytes throws, and bytes past index 1 are
        // ignored.
        int orgnalData = quiz[0] + (quiz[1] << 8);
        OutputLogsModel.DebugLog($"orgnalData=初期 {strBit(orgnalData)}");

        //クイズ部分のビット列抜き出す
        int QuestionData = orgnalData & QUESTION_EXTRACT;
        int BaseData = orgnalData & QUESTION_DATA_BIT;
        OutputLogsModel.DebugLog($"QuestionData= {strBit(QuestionData)}");
        OutputLogsModel.DebugLog($"BaseData=初期 {strBit(BaseData)}");

        //２　11ビット目が1なら反転
        if (GetBit(QuestionData, 10) == 1)
        {
            // The ~ also sets every bit above bit 9, so the mask is applied again before rotating.
            BaseData = ~BaseData;
            BaseData &= QUESTION_DATA_BIT;
            OutputLogsModel.DebugLog($"BaseData=反転 {strBit(BaseData)}");

            BaseData = ParseBitRoll(BaseData, 1, VALID_BIT) & QUESTION_DATA_BIT;

            OutputLogsModel.DebugLog($"BaseData=右１ {strBit(BaseData)}");

        }

        //３　12ビット目が1なら左３ビットローテート
        if (GetBit(QuestionData, 11) == 1)
        {
            BaseData = ParseBitRoll(BaseData, -3, VALID_BIT) & QUESTION_DATA_BIT;
            OutputLogsModel.DebugLog($"BaseData=左３　" + strBit(BaseData));
        }

        //4　13ビット目が1なら乗算
        if (GetBit(QuestionData, 12) == 1)
        {
            // QuestionData >> 10 is the six control bits read as a number from 0 to 63; because
            // bit 12 is set here, it is at least 4.
            BaseData = (BaseData * (QuestionData >> 10)) & QUESTION_DATA_BIT;
            OutputLogsModel.DebugLog($"BaseData=乗算　" + strBit(BaseData));
        }

        //5　14ビット目が1なら和算
        if (GetBit(QuestionData, 13) == 1)
        {
            BaseData = (BaseData + (QuestionData >> 10)) & QUESTION_DATA_BIT;
            OutputLogsModel.DebugLog($"BaseData=和算　" + strBit(BaseData));
        }

        //6　一桁目と四桁目を入れ替え
        if (GetBit(QuestionData, 14) == 1)
        {
            // Swaps bits 5–9 with bits 0–4; the two halves don't overlap, so + acts as |.
            BaseData = ((BaseData & SWAP_BIT_MASK) >> 5) + ((BaseData & SWAP_BIT) << 5);
            OutputLogsModel.DebugLog($"BaseData=入替　" + strBit(BaseData));
        }

        //7　隣接ビットを入れ替え
        if (GetBit(QuestionData, 15) == 1)
        {
            BaseData = ((GetBit(BaseData, 9) << 8)
                | (GetBit(BaseData, 8) << 9)
                | (GetBit(BaseData, 7) << 6)
                | (GetBit(BaseData, 6) << 7)
                | (GetBit(BaseData, 5) << 4)
                | (GetBit(BaseData, 4) << 5)
                | (GetBit(BaseData, 3) << 2)
                | (GetBit(BaseData, 2) << 3)
                | (GetBit(BaseData, 1))
                | (GetBit(BaseData, 0) << 1));

            OutputLogsModel.DebugLog($"BaseData=入替　" + strBit(BaseData));
        }
        // Copies control bits 10–12 on top, widening the value to 13 bits for the rotation below.
        BaseData = (QuestionData & APPLY_BIT) | BaseData;
        OutputLogsModel.DebugLog($"BaseData=付与　" + strBit(BaseData));

        //9 付与した数のbit数を開放する

        //  QuestionData[15:14]の値の右ローテートする → 左に回転
        var rollcount = (GetBit(QuestionData, 15) << 1) | GetBit(QuestionData, 14);
        // Bits 15 and 14 give a count of 0–3, and the 13-bit field (top index 12) rotates left by
        // that count; a count of 0 leaves it unchanged.
        BaseData = ParseBitRoll(BaseData, -(rollcount), VALIONT_SHIFT_BIT) & BASE_DATA_BIT;
        OutputLogsModel.DebugLog($"BaseData=付与　{strBit(BaseData)} シフト量=左{rollcount}");

        //  QuestionData[13]が1なら、結果を反転
        if (GetBit(QuestionData, 13) == 1)
        {
            BaseData = (~BaseData) & BASE_DATA_BIT;
            OutputLogsModel.DebugLog($"BaseData=反転　" + strBit(BaseData));
        }

        //  QuestionData[15:13]の値を付与
        BaseData = (QuestionData & INVERT_BIT_MASK) | BaseData;

        OutputLogsModel.DebugLog($"BaseData=付与　" + strBit(BaseData));

        // Example: quiz {0x34, 0x12} gives 0x1234, so only control bit 12 is set. 0x234 × 4 =
        // 0x8D0, which masks to 0x0D0, and adding bit 12 back gives 0x10D0. GetBytes returns four
        // bytes in platform order, and the top two are always zero because every path stays within
        // 16 bits.
        return BitConverter.GetBytes(BaseData);
    }
}
