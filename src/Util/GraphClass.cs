/*
 * Draws a list of integers as a LiveCharts column histogram. ShowHistogram turns each entry into a
 * point at (index, value) and sets the limits of the chart's first X and Y axes. RegisterChartData
 * then resets the chart through InitGraphSetting and adds one teal column series. Before
 * ShowHistogram is called, the chart needs an X axis with at least one section and a Y axis with a
 * separator.
 */
using System;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Defaults;   //ObservablePointを使用する
using System.Collections.Generic;

namespace FennoNia.Util
{
    class GraphClass
    {
        /// <summary>
        /// グラフ初期化
        /// </summary>
        /// <param name="chartObject">チャートクラス</param>
        public static void InitGraphSetting(CartesianChart chartObject)
        {
            chartObject.Series.Clear();    //リストをクリア
            // Animation, hover and the tooltip are all switched off, so the chart is a static
            // picture.
            chartObject.DisableAnimations = true;
            chartObject.Hoverable = false;
            chartObject.DataTooltip = null;
        }

        /// <summary>
        /// ヒストグラム表示
        /// </summary>
        /// <param name="chartObject">チャートクラス</param>
        /// <param name="chartData">ヒストグラムデータ</param>
        public static void ShowHistogram(CartesianChart chartObject, List<int> chartData)
        {
            ChartValues<ObservablePoint> graphData = ConvertListToChartValue(chartData);
            // maxRange is the last index; with 9 bins it is 8, so the case for 9 gives an X range
            // from -0.5 to 9.5.
            double maxRange = chartData.Count - 1;
            double maxValue = 12;
            // Only lists of 9 and 6 entries get their own padding and section position; every
            // other length uses the default case.
            switch (chartData.Count)
            {
                case 9:
                    chartObject.AxisX[0].MaxValue = maxRange + 1.5;
                    chartObject.AxisX[0].MinValue = -0.5;
                    chartObject.AxisX[0].Sections[0].Value = -0.995;
                    break;
                case 6:
                    chartObject.AxisX[0].MaxValue = maxRange + 1.2;
                    chartObject.AxisX[0].MinValue = -0.2;
                    chartObject.AxisX[0].Sections[0].Value = -0.68;
                    break;
                default:
                    chartObject.AxisX[0].MaxValue = maxRange + 1;
                    chartObject.AxisX[0].MinValue = -0.3;
                    chartObject.AxisX[0].Sections[0].Value = -0.995;
                    break;
            }
            if (chartObject == null || graphData == null) return;
            chartObject.AxisY[0].Separator.Step = 2;
            // The Y axis is fixed at -0.05 to 12.05 with a label every 2, whatever the values are,
            // so a bar above 12 runs past the top.
            chartObject.AxisY[0].MaxValue = Math.Ceiling(maxValue) + 0.05;
            chartObject.AxisY[0].MinValue = -0.05;
            // グラフデータ登録
            RegisterChartData(chartObject, graphData);
        }

        /// <summary>
        /// グラフデータ登録
        /// </summary>
        /// <param name="chartObject">チャートクラス</param>
        /// <param name="chartData">グラフデータ格納リスト</param>
        public static void RegisterChartData(CartesianChart chartObject, ChartValues<ObservablePoint> chartData)
        {
            // Clearing the series first makes each call replace the earlier histogram rather than
            // add a second series.
            InitGraphSetting(chartObject);
            ColumnSeries chartSeries = new ColumnSeries
            {
                Values = chartData,
                MaxColumnWidth = 23,
                Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF109EAC"))
            };
            chartObject.Series.Add(chartSeries);
        }

        /// <summary>
        /// ListデータをChartValue型へ変換
        /// </summary>
        /// <param name="dataList">変換対象データ</param>
        /// <returns></returns>
        private static ChartValues<ObservablePoint> ConvertListToChartValue(List<int> dataList)
        {
            var returnData = new ChartValues<ObservablePoint>();
            for (int i = 0; i < dataList.Count; i++)
            {
                // Each list index becomes the X position, so [3,0,5] becomes (0,3), (1,0), (2,5).
                returnData.Add(new ObservablePoint(i, dataList[i]));
            }
            return returnData;
        }
    }
}
