/*
 * Applies the same encodability filter to the owner name box. PreviewTextInput checks the current
 * text plus the pending input, and on any unencodable result it cancels the input and calls
 * ConvertOwnerName. ConvertOwnerName rewrites the box with TextChanged detached and sets a static
 * flag.
 */
using FennoNia.Util;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using static FennoNia.Util.UtilClass;

namespace FennoNia.Views.Contents
{
    /// <summary>
    /// TheftDeterrenceUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class TheftDeterrenceUserControl : UserControl
    {
        /// <summary>
        /// Set to true on each owner name rewrite; being static, it is shared by all instances.
        /// </summary>
        public static bool IsEventTextChangedForOwnerName;

        public TheftDeterrenceUserControl()
        {
            InitializeComponent();
        }

        private void OwnerNameTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
        }

        private void OwnerNameTextBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            //受け取れない文字を取得
            var list = GetUnEncodableStrList(OwnerNameTextBox.Text + e.Text);
            if (list.Count > 0)
            {
                // Cancels the entire typed string, so an input mixing encodable and unencodable
                // characters is dropped as a whole.
                e.Handled = true;
                ConvertOwnerName(list);
            }
        }
        /// <summary>
        /// オーナー名の変換
        /// </summary>
        /// <param name="errorList"></param>
        private void ConvertOwnerName(List<string> errorList)
        {
            IsEventTextChangedForOwnerName = true;
            this.OwnerNameTextBox.TextChanged -= OwnerNameTextBox_TextChanged;
            //置換
            this.OwnerNameTextBox.Text = ReplaceUnEncodableStr(errorList, this.OwnerNameTextBox.Text);
            // Puts the caret after the rewritten text so typing continues at the end.
            this.OwnerNameTextBox.SelectionStart = this.OwnerNameTextBox.Text.Length;
            //テキストボックスを再描画
            OwnerNameTextBox.InvalidateVisual();
            OwnerNameTextBox.UpdateLayout();
            this.OwnerNameTextBox.TextChanged += OwnerNameTextBox_TextChanged;
        }

    }
}
