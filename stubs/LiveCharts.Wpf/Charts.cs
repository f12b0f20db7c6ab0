// Stand-in for LiveCharts.Wpf (not served here): only what Util/GraphClass.cs calls. The chart
// draws its column series as plain bars over the first X and Y axes, with the Y separator lines.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Defaults;

namespace LiveCharts
{
    /// <summary>
    /// A plain List here, so adding points raises no notification and no redraw; in LiveCharts
    /// ChartValues notifies the chart.
    /// </summary>
    public class ChartValues<T> : List<T>
    {
    }
}

namespace LiveCharts.Defaults
{
    public class ObservablePoint
    {
        public ObservablePoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }
}

namespace LiveCharts.Wpf
{
    public class Separator
    {
        public double Step { get; set; }
    }

    public class AxisSection
    {
        public double Value { get; set; }
    }

    public class Axis
    {
        /// <summary>
        /// Defaults to 0 here, so nothing is drawn until both limits are set; in LiveCharts an
        /// unset limit is NaN and the axis scales itself.
        /// </summary>
        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        /// <summary>
        /// Sections are never drawn by this stub, unlike LiveCharts, which draws them.
        /// </summary>
        public List<AxisSection> Sections { get; } = new();

        public Separator Separator { get; set; } = new();
    }

    public class ColumnSeries
    {
        public ChartValues<ObservablePoint> Values { get; set; }

        public double MaxColumnWidth { get; set; }

        public Brush Fill { get; set; }
    }

    public class CartesianChart : FrameworkElement
    {
        public CartesianChart()
        {
            Series.CollectionChanged += (sender, e) => InvalidateVisual();
        }

        public ObservableCollection<ColumnSeries> Series { get; } = new();

        public List<Axis> AxisX { get; } = new();

        public List<Axis> AxisY { get; } = new();

        public bool DisableAnimations { get; set; }

        public bool Hoverable { get; set; }

        /// <summary>
        /// Ignored by this stub's drawing, as are Hoverable and DisableAnimations: there are no
        /// tooltips, hover effects or animation.
        /// </summary>
        public UserControl DataTooltip { get; set; }

        /// <summary>
        /// A point at x takes the unit from x to x + 1, its bar centred in it and rising from 0.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (AxisX.Count == 0 || AxisY.Count == 0) return;
            Axis axisX = AxisX[0];
            Axis axisY = AxisY[0];
            if (axisX.MaxValue <= axisX.MinValue || axisY.MaxValue <= axisY.MinValue) return;
            double ToX(double value) => (value - axisX.MinValue) / (axisX.MaxValue - axisX.MinValue) * ActualWidth;
            double ToY(double value) => (axisY.MaxValue - value) / (axisY.MaxValue - axisY.MinValue) * ActualHeight;

            var separatorPen = new Pen(Brushes.LightGray, 1);
            double step = axisY.Separator.Step;
            for (double value = Math.Ceiling(axisY.MinValue / step) * step; step > 0 && value <= axisY.MaxValue; value += step)
            {
                drawingContext.DrawLine(separatorPen, new Point(0, ToY(value)), new Point(ActualWidth, ToY(value)));
            }

            foreach (ColumnSeries series in Series)
            {
                double width = Math.Min(series.MaxColumnWidth, ToX(1) - ToX(0));
                foreach (ObservablePoint point in series.Values)
                {
                    double top = ToY(Math.Max(point.Y, 0));
                    double bottom = ToY(Math.Min(point.Y, 0));
                    double centre = ToX(point.X + 0.5);
                    drawingContext.DrawRectangle(series.Fill, null, new Rect(centre - width / 2, top, width, bottom - top));
                }
            }
        }
    }
}
