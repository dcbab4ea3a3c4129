// Stand-in for the commercial chart library netchartdir.dll, which the real library replaces on
// Windows. The controls show nothing; the viewer keeps its view port.
using System;
using System.Windows.Controls;
using System.Windows.Input;

// The hot spot and plot area events are never raised, since nothing is drawn.
#pragma warning disable CS0067

namespace ChartDirector
{
    public enum WinChartMouseUsage
    {
        Default,
        ScrollOnDrag
    }

    public class WPFViewPortEventArgs : EventArgs
    {
        public bool NeedUpdateChart { get; set; }
    }

    public class WPFHotSpotEventArgs : EventArgs
    {
    }

    public class WPFChartViewer : Control
    {
        private double fullRangeStart;
        private double fullRangeEnd;

        public event EventHandler<WPFHotSpotEventArgs> ClickHotSpot;
        public event EventHandler<WPFHotSpotEventArgs> MouseEnterHotSpot;
        public event EventHandler<WPFHotSpotEventArgs> MouseLeaveHotSpot;
        public event EventHandler<WPFViewPortEventArgs> ViewPortChanged;
        public event MouseEventHandler MouseMovePlotArea;

        public double ViewPortLeft { get; set; }
        public double ViewPortTop { get; set; }
        public double ViewPortWidth { get; set; } = 1;
        public double ViewPortHeight { get; set; } = 1;
        public double ViewPortRight { get { return ViewPortLeft + ViewPortWidth; } }
        public double ZoomInWidthLimit { get; set; } = 0.01;
        public double ZoomInHeightLimit { get; set; } = 0.01;
        public double MouseWheelZoomRatio { get; set; } = 1;
        public WinChartMouseUsage MouseUsage { get; set; }
        public bool IsInViewPortChangedEvent { get; private set; }
        public XYChart Chart { get; set; }
        public string ImageMap { get; set; }

        public void setFullRange(string id, DateTime start, DateTime end)
        {
            fullRangeStart = ChartDirector.Chart.CTime(start);
            fullRangeEnd = ChartDirector.Chart.CTime(end);
        }

        /// <summary>
        /// Maps a position from 0 to 1 in the view port onto the full range.
        /// </summary>
        public double getValueAtViewPort(string id, double ratio)
        {
            return fullRangeStart + ratio * (fullRangeEnd - fullRangeStart);
        }

        /// <summary>
        /// Keeps the view port inside 0 to 1, then raises ViewPortChanged.
        /// </summary>
        public void updateViewPort(bool needUpdateChart, bool needUpdateImageMap)
        {
            ViewPortWidth = Math.Min(ViewPortWidth, 1);
            ViewPortHeight = Math.Min(ViewPortHeight, 1);
            ViewPortLeft = Math.Max(0, Math.Min(ViewPortLeft, 1 - ViewPortWidth));
            ViewPortTop = Math.Max(0, Math.Min(ViewPortTop, 1 - ViewPortHeight));

            if (ViewPortChanged == null) return;
            IsInViewPortChangedEvent = true;
            try
            {
                ViewPortChanged(this, new WPFViewPortEventArgs { NeedUpdateChart = needUpdateChart });
            }
            finally
            {
                IsInViewPortChangedEvent = false;
            }
        }

        public void updateDisplay() { }
    }

    public class WPFViewPortControl : Control
    {
        public WPFChartViewer Viewer { get; set; }
        public XYChart Chart { get; set; }

        public void updateDisplay() { }
    }
}
