using System.Windows.Controls;

namespace FennoNia.Views.Contents
{
    /// <summary>
    /// メモ入力用のテキストボックス
    /// </summary>
    public class PlaceholderTextBox : TextBox
    {
    }
}
