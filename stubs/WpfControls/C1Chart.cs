// Stand-in for ComponentOne's C1.WPF.C1Chart (not served here): draws one collection of points
// as a line scaled to the control's size, and redraws when the collection changes.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.C1Chart
{
    public class C1Chart : FrameworkElement
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(C1Chart),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnItemsSourceChanged));

        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            "Stroke", typeof(Brush), typeof(C1Chart),
            new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = (C1Chart)d;
            if (e.OldValue is INotifyCollectionChanged old) old.CollectionChanged -= chart.Items_CollectionChanged;
            if (e.NewValue is INotifyCollectionChanged now) now.CollectionChanged += chart.Items_CollectionChanged;
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// X runs from the first to the last point's X, Y from 0 (bottom) to the largest Y (top).
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
            List<Point> points = ItemsSource == null ? new List<Point>() : ItemsSource.OfType<Point>().ToList();
            if (points.Count < 2) return;
            double minx = points.Min(p => p.X), spanx = points.Max(p => p.X) - minx;
            double maxy = points.Max(p => p.Y);
            if (spanx <= 0) spanx = 1;
            if (maxy <= 0) maxy = 1;
            var geometry = new StreamGeometry();
            using (StreamGeometryContext ctx = geometry.Open())
            {
                ctx.BeginFigure(Scale(points[0], minx, spanx, maxy), false, false);
                ctx.PolyLineTo(points.Skip(1).Select(p => Scale(p, minx, spanx, maxy)).ToList(), true, false);
            }
            dc.DrawGeometry(null, new Pen(Stroke, 2), geometry);
        }

        private Point Scale(Point p, double minx, double spanx, double maxy)
        {
            return new Point((p.X - minx) / spanx * ActualWidth, ActualHeight - p.Y / maxy * ActualHeight);
        }
    }
}
