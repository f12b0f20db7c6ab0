/*
 * Every public method ends in one call to WriteLog, differing only in the type tag: a fixed word,
 * or the enum member name for send/receive entries. All entries therefore share one line format
 * and one file. The static lock lets only one thread of this process create the folder and append
 * at a time, so lines from concurrent calls are never interleaved.
 */
using System;
using System.IO;

namespace FennoNia.Models;

/// <summary>
/// ログ出力モデル
/// 1回の呼び出しごとに、日時付きの1行をローカルアプリケーションデータ配下のログファイルに追記します。
/// </summary>
public static class OutputLogsModel
{
    /// <summary>
    /// 送受信ログの種別
    /// </summary>
    public enum SendReceiveStatusType
    {
        /// <summary>
        /// SendReceiveWriteLog writes the member name itself as the tag, so renaming a member
        /// changes the text that appears in the log.
        /// </summary>
        CommandDefineName,
        SendStart,
        SendSuccess,
        SendFailure,
        ReceiveSuccess,
        ReceiveFailure,
        ReceiveResult
    }

    /// <summary>
    /// ログファイルのパス
    /// </summary>
    private static readonly string _logFilePath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FennoNia", "Logs", "FennoNia.log");

    /// <summary>
    /// 書込みの排他用
    /// </summary>
    private static readonly object _lock = new object();

    /// <summary>
    /// デバッグログを出力します。
    /// </summary>
    public static void DebugLog(string message)
    {
        WriteLog("DEBUG", message);
    }

    /// <summary>
    /// エラーログを出力します。
    /// </summary>
    public static void ErrorLog(string message)
    {
        WriteLog("ERROR", message);
    }

    /// <summary>
    /// 致命的エラーのログを出力します。
    /// </summary>
    public static void FatalLog(string message)
    {
        WriteLog("FATAL", message);
    }

    /// <summary>
    /// 例外の内容をログに出力します。
    /// </summary>
    public static void ExceptionLog(Exception exception)
    {
        // A null exception is written as the text (null) instead of throwing.
        WriteLog("EXCEPTION", exception == null ? "(null)" : exception.ToString());
    }

    /// <summary>
    /// バイト数をログに出力します。
    /// </summary>
    public static void ByteLog(int byteCount)
    {
        // For example, 512 is written as "512 byte".
        WriteLog("BYTE", byteCount + " byte");
    }

    /// <summary>
    /// 送受信ログを種別付きで出力します。
    /// </summary>
    public static void SendReceiveWriteLog(SendReceiveStatusType status, string message)
    {
        WriteLog(status.ToString(), message);
    }

    /// <summary>
    /// 日時と種別を付けて1行追記します。
    /// </summary>
    private static void WriteLog(string type, string message)
    {
        lock (_lock)
        {
            // Creating an existing directory does nothing, so this runs on every call and keeps
            // the first write from failing when the folder is missing.
            Directory.CreateDirectory(Path.GetDirectoryName(_logFilePath));
            // Nothing is caught here, so an I/O failure reaches the caller. The timestamp is local
            // time with milliseconds, and the file is created on the first append.
            File.AppendAllText(_logFilePath, $"{DateTime.Now:yyyy/MM/dd HH:mm:ss.fff} [{type}] {message}{Environment.NewLine}");
        }
    }
}
