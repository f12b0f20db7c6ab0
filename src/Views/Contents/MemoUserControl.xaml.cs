using FennoNia.Util;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO.Ports;
using System.Reflection.Metadata;
using System.Diagnostics.Metrics;
using System.Net.Http;
using System.Collections.Generic;
using System.Windows.Ink;
using System.Windows.Documents;
using System.Resources;


namespace FennoNia.Views.Contents
{
    /// <summary>
    /// MemoUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class MemoUserControl : UserControl
    {
        /// <summary>
        /// Set by the convert methods before they replace text. Being static, these flags are
        /// shared by every instance of this control.
        /// </summary>
        public static bool IsEventTextChangedForBattery = false;
        public static bool IsEventTextChangedForProduct = false;
        public MemoUserControl()
        {
            InitializeComponent();

            // Enter presses that reach this control are marked handled, so they go no further up
            // the element tree.
            KeyDown += (sender, e) => {
                if (e.Key == Key.Enter) e.Handled = true;
            };
        }

        /// <summary>
        /// 入力テキストが変更されたイベント。
        /// </summary>
        private void BatteryMemoTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// 入力テキストが変更されたイベント。
        /// </summary>
        private void ProductMemoTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// テキスト入力時イベント
        /// </summary>
        private void BatteryMemoTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            //エンコードできない文字列を取得
            List<string> ErrorList = UtilClass.GetUnEncodableStrList(BatteryMemoTextBox.Text + e.Text);

            // PreviewTextInput fires before the typed text is inserted, so the typed text is
            // checked together with the characters already in the box.
            if ( ErrorList.Count > 0 )
            {
                // Drops the typed input, then rewrites the existing text with the unencodable
                // strings replaced.
                e.Handled = true;
                ConvertBatteryMemo(ErrorList);
            }
        }

        /// <summary>
        /// テキスト入力時イベント
        /// </summary>
        private void ProductMemoTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            //エンコードできない文字列を取得
            List<string> ErrorList = UtilClass.GetUnEncodableStrList(ProductMemoTextBox.Text + e.Text);

            // Same rule as the battery memo: the check sees the text in the box and the new
            // input.
            if ( ErrorList.Count > 0 )
            {
                // Drops the typed input, then rewrites the existing text with the unencodable
                // strings replaced.
                e.Handled = true;
                ConvertProductMemo(ErrorList);
            }
        }

        /// <summary>
        /// バッテリー 置き換え処理
        /// </summary>
        private void ConvertBatteryMemo(List<string> errorList)
        {
            // フラグをON
            IsEventTextChangedForBattery = true;

            // イベント解除
            BatteryMemoTextBox.TextChanged -= BatteryMemoTextBox_TextChanged;

            // 文字をコード化
            BatteryMemoTextBox.Text = UtilClass.ReplaceUnEncodableStr(errorList, BatteryMemoTextBox.Text);

            // コードにしたらカーソル位置を直す。
            BatteryMemoTextBox.SelectionStart = BatteryMemoTextBox.Text.Length;

            // 再描画
            BatteryMemoTextBox.InvalidateVisual();
            // Forces layout now instead of on the next pass, before the handler is reattached.
            BatteryMemoTextBox.UpdateLayout();

            // イベント復活
            BatteryMemoTextBox.TextChanged += BatteryMemoTextBox_TextChanged;
        }

        /// <summary>
        /// プロダクト 置き換え処理
        /// </summary>
        private void ConvertProductMemo(List<string> errorList)
        {
            // フラグをON
            IsEventTextChangedForProduct = true;

            // イベント解除
            ProductMemoTextBox.TextChanged -= ProductMemoTextBox_TextChanged;

            // 文字をコード化
            ProductMemoTextBox.Text = UtilClass.ReplaceUnEncodableStr(errorList, ProductMemoTextBox.Text);

            // コードにしたらカーソル位置を直す。
            ProductMemoTextBox.SelectionStart = ProductMemoTextBox.Text.Length;

            // 再描画
            ProductMemoTextBox.InvalidateVisual();
            // Forces layout now instead of on the next pass, before the handler is reattached.
            ProductMemoTextBox.UpdateLayout();

            // イベント復活
            ProductMemoTextBox.TextChanged += ProductMemoTextBox_TextChanged;
        }

        /// <summary>
        /// The layout wires Click to this method, so removing it means removing that attribute too.
        /// </summary>
        private void BatteryEditButton_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
