/*
 * WPF user control code-behind with no state or handlers; it only loads its XAML layout.
 */
using LiveCharts;
using System.Windows;
using System.Windows.Controls;
using LiveCharts.Wpf;
using System.Net.Http;
using System.IO.Ports;
using System.Net.NetworkInformation;
using AngleSharp.Dom.Events;

namespace FennoNia.Views.Contents
{
    /// <summary>
    /// HistoryUserControl.xaml の相互作用ロジック
    /// </summary>
    public partial class HistoryUserControl : UserControl
    {
        public HistoryUserControl()
        {
            // Builds the controls declared in the XAML before anything uses them.
            InitializeComponent();
        }
    }
}
