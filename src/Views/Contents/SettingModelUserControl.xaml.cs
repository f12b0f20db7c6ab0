/*
 * Keeps the battery and product memo boxes to characters the shared utility can encode. Each
 * PreviewTextInput handler checks the box text plus the pending input. If any unencodable pieces
 * come back, the input is cancelled and the matching Convert method rewrites the box. During the
 * rewrite, the box's TextChanged handler is detached, the caret goes to the end and a static flag
 * is set.
 */
using FennoNia.Util;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using static FennoNia.Util.UtilClass;

namespace FennoNia.Views.Contents
{
    /// <summary>
    /// SettingModelUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingModelUserControl : UserControl
    {
        /// <summary>
        /// Set to true whenever the battery memo is rewritten; being static, one value serves every
        /// instance of this control.
        /// </summary>
        public static bool IsEventTextChangedForBattery;
        public static bool IsEventTextChangedForProduct;

        public SettingModelUserControl()
        {
            InitializeComponent();
        }
        private void BatteryMemoTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
        }
        private void ProductMemoTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// The check runs on the text already in the box and the new input, before that input
        /// lands; unencodable input is dropped and any unencodable characters in the box removed.
        /// </summary>
        private void BatteryMemoTextBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            //受け取れない文字を取得
            var list = GetUnEncodableStrList(BatteryMemoTextBox.Text + e.Text);
            // For example, with "ab" in the box and "c" typed, "abc" is checked; an empty list
            // lets "c" through unchanged.
            if (list.Count > 0)
            {
                // Marking the event handled drops the whole pending input, encodable parts
                // included, so only the replaced box text remains.
                e.Handled = true;
                ConvertBatteryMemo(list);
            }
        }
        private void ProductMemoTextBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            //受け取れない文字を取得
            var list = GetUnEncodableStrList(ProductMemoTextBox.Text + e.Text);
            if (list.Count > 0)
            {
                e.Handled = true;
                ConvertProductMemo(list);
            }
        }
        /// <summary>
        /// バッテリーメモの変換
        /// </summary>
        /// <param name="errorList"></param>
        private void ConvertBatteryMemo(List<string> errorList)
        {
            IsEventTextChangedForBattery = true;
            // Detaching first keeps the Text assignment below from invoking this handler; it is
            // reattached once the rewrite is done.
            this.BatteryMemoTextBox.TextChanged -= BatteryMemoTextBox_TextChanged;
            //置換
            this.BatteryMemoTextBox.Text = ReplaceUnEncodableStr(errorList, this.BatteryMemoTextBox.Text);
            // Replacing Text moves the caret, so it is put back at the end for typing to continue
            // after the existing text.
            this.BatteryMemoTextBox.SelectionStart = this.BatteryMemoTextBox.Text.Length;
            //テキストボックスを再描画
            BatteryMemoTextBox.InvalidateVisual();
            // UpdateLayout runs the layout pass immediately instead of leaving it for a later one.
            BatteryMemoTextBox.UpdateLayout();
            this.BatteryMemoTextBox.TextChanged += BatteryMemoTextBox_TextChanged;
        }
        /// <summary>
        /// ツールメモの変換
        /// </summary>
        /// <param name="errorList"></param>
        private void ConvertProductMemo(List<string> errorList)
        {
            IsEventTextChangedForProduct = true;
            this.ProductMemoTextBox.TextChanged -= ProductMemoTextBox_TextChanged;
            //置換
            this.ProductMemoTextBox.Text = ReplaceUnEncodableStr(errorList, this.ProductMemoTextBox.Text);
            this.ProductMemoTextBox.SelectionStart = this.ProductMemoTextBox.Text.Length;
            //テキストボックスを再描画
            ProductMemoTextBox.InvalidateVisual();
            ProductMemoTextBox.UpdateLayout();
            this.ProductMemoTextBox.TextChanged += ProductMemoTextBox_TextChanged;
        }
    }
}
