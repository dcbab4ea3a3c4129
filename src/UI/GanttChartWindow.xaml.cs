using ChartDirector;
using iCheck.Helper;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace iCheck.UI
{
    /// <summary>
    /// One entry of the report combo box. ReportName is what the box shows, and ReportCode is what
    /// loadData filters by.
    /// </summary>
    public class ReportItem : INotifyPropertyChanged
    {
        private string reportCode;
        private string reportName;

        public string ReportCode
        {
            get { return reportCode; }
            set { reportCode = value; NotifyPropertyChanged("ReportCode"); }
        }

        public string ReportName
        {
            get { return reportName; }
            set { reportName = value; NotifyPropertyChanged("ReportName"); }
        }

        public ReportItem(string code, string name)
        {
            ReportCode = code;
            ReportName = name;
        }

        private void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
    
    /// <summary>
    /// GanttChartWindow ViewModel
    /// </summary>
    public class GanttChartWindowViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until LoadReportItem runs on Loaded.
        /// </summary>
        private System.Collections.Generic.List<ReportItem> reportList = null;

        public System.Collections.Generic.List<ReportItem> ReportList
        {
            get { return reportList; }
            set { reportList = value; NotifyPropertyChanged("ReportList"); }
        }

        private int selectReportIndex = 0;
        public int SelectReportIndex
        {
            get { return selectReportIndex; }
            set { selectReportIndex = value; NotifyPropertyChanged("SelectReportIndex"); }
        }

        /// <summary>
        /// Rebuilds the list with "All" at index 0, then adds one entry per distinct non-empty
        /// ReportCode in the order the jobs are enumerated. When several jobs share a code, the
        /// name of the first one seen is kept. Jobs without a code add no entry.
        /// </summary>
        public void LoadReportItem()
        {
            ReportList = new System.Collections.Generic.List<ReportItem>();
            ReportList.Add(new ReportItem("All", "All"));

            foreach (var x in PerformanceHelper.Jobs)
            {
                if (!string.IsNullOrEmpty(x.Value.ReportCode))
                {
                    bool isListed = false;

                    foreach (var item in ReportList)
                    {
                        if (item.ReportCode == x.Value.ReportCode)
                        {
                            isListed = true;
                            break;
                        }
                    }

                    if (isListed == false)
                        ReportList.Add(new ReportItem(x.Value.ReportCode, x.Value.ReportName));
                }
            }

            // Index 0 is always the "All" entry added above.
            SelectReportIndex = 0;
        }
        
        /// <summary>
        /// ViewModel 를 변경한다.
        /// </summary>
        private void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name ));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// Interaction logic for GanttChartWindow.xaml
    /// </summary>
    public partial class GanttChartWindow : Window
    {
        private GanttChartWindowViewModel viewModel;

        /// <summary>
        /// These are parallel arrays: index i of each describes the same job, and they stay in
        /// start-time order. They are null until loadData first runs.
        /// </summary>
        private DateTime[] startDate = null;
        private DateTime[] endDate = null;
        private string[] labels = null;

        public GanttChartWindow()
        {
            try
            {
                InitializeComponent();
                viewModel = new GanttChartWindowViewModel();
                this.DataContext = viewModel;

                this.Loaded += GanttChartWindow_Loaded;
                this.SizeChanged += GanttChartWindow_SizeChanged;
            }
            catch (System.Exception err)
            {
                System.Windows.MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// Both charts are built at a pixel size taken from the window's current size, so they have
        /// to be rebuilt on every resize. The first resize comes before Loaded, when there is no
        /// data yet; Loaded draws the charts then.
        /// </summary>
        private void GanttChartWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (startDate == null) return;
            drawChart();
            drawViewPort();
        }

        private void GanttChartWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // loadData must run before InitChart, which reads the first start and the latest end
            // in the arrays to set the full range.
            initLocalization();

            loadData();

            viewModel.LoadReportItem();


            // Initialize the WPFChartViewer and ViewPortControl
            InitChart();

            // Display the overview
            chartViewer1.updateViewPort(true, true);
            drawViewPort();

            // Attached only after the report list and its initial selection are set, so that first
            // selection does not load the data a second time.
            cboReports.SelectionChanged += CboReports_SelectionChanged;
        }

        private void CboReports_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var cboBox = sender as ComboBox;
                // No SelectedValuePath is set, so SelectedValue is the ReportItem itself. Picking
                // "All" passes "All", which loadData treats as no filter.
                var item = cboBox.SelectedValue as ReportItem;

                if (item != null)
                {
                    loadData(item.ReportCode);
                    drawViewPort();
                    drawChart();
                }
            }
            catch(System.Exception err)
            {
                System.Windows.MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// パフォーマンスデータを読み込む
        /// </summary>
        public void loadData(string searchCode = "")
        {
            // An empty searchCode or "All" keeps every job. With a specific code, jobs whose
            // ReportCode is empty are still kept; only jobs with a different non-empty code are
            // dropped.
            try
            {
                // Load the recorded jobs ordered by start time
                var jobList = PerformanceHelper.Jobs;

                var jobs = from x in jobList orderby x.Value.StartTime select x;

                var dtStart = new System.Collections.Generic.List<DateTime>();
                var dtEnd = new System.Collections.Generic.List<DateTime>();
                var arrTag = new System.Collections.Generic.List<string>();

                foreach (var x  in jobs)
                {
                    if (!string.IsNullOrEmpty(searchCode) && searchCode != "All" && !string.IsNullOrEmpty(x.Value.ReportCode))
                    {
                        if (x.Value.ReportCode != searchCode)
                            continue;
                    }

                    // A job that ends before it starts is clamped to zero length. This writes back
                    // to the job object held by PerformanceHelper.Jobs, not just to the local
                    // arrays.
                    if (x.Value.StartTime > x.Value.EndTime)
                        x.Value.EndTime = x.Value.StartTime;

                    dtStart.Add(x.Value.StartTime);
                    dtEnd.Add(x.Value.EndTime);
                    arrTag.Add(x.Value.Tag);
                }

                // The fields are replaced only after the loop finishes, so an exception inside it
                // leaves the previous arrays in place.
                startDate = dtStart.ToArray<DateTime>();
                endDate = dtEnd.ToArray<DateTime>();
                labels = arrTag.ToArray<String>();
            }
            catch(System.Exception err)
            {
                System.Windows.MessageBox.Show(err.ToString());
            }
        }

        //
        // Initialize the WPFChartViewer
        //
        public void InitChart()
        {
            
            try
            {
                //
                // Attach the WPFViewPortControl and WPFChartViewer. The viewport is
                // synchronized to the view port of the WPFChartViewer.
                //
                ViewPortControl1.Viewer = chartViewer1;

                // With no jobs, the full range is never set and the view port settings below are
                // skipped.
                if (startDate.Length < 1 || endDate.Length < 1)
                {
                    System.Windows.MessageBox.Show("No performance log data.");
                    return;
                }

                // Set the full y range from the first start to the latest end of any job
                chartViewer1.setFullRange("y", startDate[0], endDate.Max());

                // Initialize the view port to show the first 70% of the time range
                chartViewer1.ViewPortHeight = 1;
                // Height 1 keeps every job row in view, so only the time direction is zoomed.
                // These starting values put the zoom bar at 70.
                chartViewer1.ViewPortWidth = 0.7;
                chartViewer1.ViewPortLeft = 0;

                // Set the mouse wheel zoom ratio
                chartViewer1.MouseWheelZoomRatio = 1.1;

                // Set the mouse usage
                chartViewer1.MouseUsage = WinChartMouseUsage.ScrollOnDrag;
            }
            catch(System.Exception err)
            {
                System.Windows.MessageBox.Show("InitChart error : "+ err.ToString());
            }
        }

        //
        // Draws the overview chart
        //
        private void drawViewPort()
        {
            int white = 0xffffff;
            int edgeColor = 0xc2c2c5;
            int midGridColor = 0xe6e6ea;
            int lightGridColor = 0xf9f9fb;
            int hLineColor = 0x7e9bf6;

            // The overview row is fixed at 100 in XAML, so the image is 90 px tall. A window 1000
            // px wide gives an image 970 px wide.
            int img_height = (int)gridRowViewPort.Height.Value - 10;
            int img_width = (int)this.ActualWidth - 30;

            // Define a XYChart object of size img_width x img_height pixels with white background and no raised effect.
            XYChart c = new XYChart(img_width, img_height, white, edgeColor, 0);

            // Set the plotarea at (0, 0) and of size img_width x img_height pixels, with light
            // alternating background and horizontal/vertical grid lines.
            c.setPlotArea(0, 0, c.getWidth(), c.getHeight(), 
                white, lightGridColor, edgeColor, midGridColor, midGridColor).setGridWidth(1, 1, 1, 1);

            // Add a box layer spanning the start and end time of each job
            c.addBoxWhiskerLayer(Chart.CTime(startDate), Chart.CTime(endDate), null, null, null, hLineColor, -65529, -65529);

            // Move the y-axis labels to the right side of the plot area
            c.setYAxisOnRight();

            // After swapXY the jobs run vertically and time runs horizontally. Reversing the job
            // axis puts the earliest-starting job at the top, matching the main chart.
            c.swapXY();
            c.xAxis().setReverse();
            c.xAxis().setColors(midGridColor);
            c.yAxis().setColors(midGridColor);

            // Set the y axis label format to show only time
            c.yAxis().setMultiFormat(1, "<*font=Arial Bold*>{value|hh:mm:ss.fff}", 1, "-{value|d}");

            // Output the overview chart
            ViewPortControl1.Chart = c;

            ViewPortControl1.updateDisplay();
            ViewPortControl1.UpdateLayout();
        }

        //
        // Draw the main chart and other controls
        //
        public void drawChart()
        {
            try
            {
                // Colors
                int white = 0xffffff;
                int edgeColor = 0xc2c2c5;
                int midGridColor = 0xe6e6ea;
                int lightGridColor = 0xf9f9fb;
                int hLineColor = 0x7e9bf6;

                // Get the y axis range of the current view port
                DateTime viewPortStartDate = Chart.NTime(chartViewer1.getValueAtViewPort("y", chartViewer1.ViewPortLeft));
                DateTime viewPortEndDate = Chart.NTime(chartViewer1.getValueAtViewPort("y", chartViewer1.ViewPortRight));

                // Get the array indexes corresponding to the y axis range; only startDate is sorted,
                // so both ends are searched in it.
                int startIndex = (int)Math.Floor(Chart.bSearch(startDate, viewPortStartDate));
                int endIndex = (int)Math.Ceiling(Chart.bSearch(startDate, viewPortEndDate));
                int length = endIndex - startIndex + 1;

                // Extract the visible data
                DateTime[] viewPortTimeStamps = Chart.arraySlice(startDate, startIndex, length);
                DateTime[] viewPortEndStamps = Chart.arraySlice(endDate, startIndex, length);
                // All three slices share startIndex and length, which keeps each label on its own
                // bar.
                String[] viewPortLabels = Chart.arraySlice(labels, startIndex, length);

                int img_height = (int)gridRowChartArea.ActualHeight - 10;
                int img_width = (int)this.ActualWidth - 30;
                // Create an XYChart object of img_width x img_height pixels in size, with white background and a light grey
                // border.
                XYChart c = new XYChart(img_width, img_height, white, edgeColor, 0);

                // Set the plot area leaving room for the job labels on the left.
                int plotAreaLeft = 170;
                int plotAreatop = 20;

                c.setPlotArea(plotAreaLeft, plotAreatop, c.getWidth() - plotAreaLeft - 10, c.getHeight() - plotAreatop - 5,
                    white, lightGridColor, edgeColor, midGridColor, midGridColor).setGridWidth(1, 1, 1, 1);


                c.swapXY();
                c.setYAxisOnRight();

                c.xAxis().setWidth(2);
                c.xAxis().setTickWidth(2);
                c.yAxis().setTickWidth(2);

                c.xAxis().setColors(midGridColor);
                c.yAxis().setColors(midGridColor);

                // Use the job tags of the visible data as axis labels
                c.xAxis().setLabels(viewPortLabels);
                c.xAxis().setLabelAlignment(0);
                // Reversed for the same reason as in the overview, so the first job is at the top.
                c.xAxis().setReverse();

                double[] x1Vals = Chart.CTime(viewPortTimeStamps);

                var x1End = Chart.CTime(viewPortEndStamps);
                c.addBoxWhiskerLayer(x1Vals, x1End, null, null, null, hLineColor, midGridColor, midGridColor);
                // Set the y axis label format to show only time
                c.yAxis().setMultiFormat(1, "<*font=Arial Bold*>{value|hh:mm:ss.f}", 1, "-{value|d}");


                // Output the chart
                chartViewer1.Chart = c;

                // Set the href and hover text for the image map.
                chartViewer1.ImageMap = c.getHTMLImageMap("clickable", "",
                    "title='<*cdml*>{xLabel}<*br*>starttime : {top|hh:mm:ss.f}<*br*>endtime : {bottom|hh:mm:ss.f} <*br*>Duration : {={bottom}-{top}|ss.f} '");
            }
            catch(System.Exception err)
            {
                System.Windows.MessageBox.Show(err.ToString());
            }            
        }


        private void WPFChartViewer1_ViewPortChanged(object sender, WPFViewPortEventArgs e)
        {
            WPFChartViewer viewer = sender as WPFChartViewer;

            //
            // If the chart needs to be updated (e.g. if the axis scaling has changed and the chart need to
            // be updated to show more/less data points), the NeedUpdateChart property will be set to true.
            // This can give better performance as the chart only needs to be updated if necessary. If the
            // axis scaling is unchanged (e.g. if the data view port is unchanged or if the view is scrolled),
            // we only need to update the controls that describe the viewport.
            //
            if (e.NeedUpdateChart)
                drawChart();

            // Runs on every view port change, even when the chart is not redrawn, so the zoom bar
            // follows scrolling and wheel zoom.
            updateControls(viewer);
        }

        private void updateControls(WPFChartViewer viewer)
        {
            //
            // Update the other controls. 
            //

            // Set the zoombar to reflect the zoom factor
            zoomBar.Value = Math.Min(viewer.ViewPortWidth, viewer.ViewPortHeight) * zoomBar.Maximum;
        }

        /// <summary>
        /// When the user changes the time span selection, update the ViewPortWidth to match it.
        /// </summary>
        private void zoomBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            WPFChartViewer viewer = chartViewer1;

            // updateControls sets zoomBar.Value from inside ViewPortChanged, which raises this
            // handler again. The guard stops that echo from rewriting the view port.
            if (!viewer.IsInViewPortChangedEvent)
            {
                //
                // In this application, we allows ViewPortWidth/ViewPortHeights to be changed independently.
                // When the user changes the zoom bar value, we match it to the smaller of the height and
                // width. So the view zooms based on the dimension that is longer.
                //

                // Keep center of view port unchanged
                double centerX = viewer.ViewPortLeft + viewer.ViewPortWidth / 2;
                double centerY = viewer.ViewPortTop + viewer.ViewPortHeight / 2;
                double oldRatio = viewer.ViewPortWidth / viewer.ViewPortHeight;

                // Zoom view port (and clip to 0 - 1 range)
                double newWidth = zoomBar.Value / zoomBar.Maximum;
                // The width never drops below the smaller of the viewer's two zoom-in limits.
                newWidth = Math.Max(newWidth, Math.Min(viewer.ZoomInWidthLimit, viewer.ZoomInHeightLimit));
                // Example: a bar value of 40 gives 0.4. With an old ratio of 0.7/1 the factor is
                // 1, so the width becomes 0.4, and a centre at 0.35 moves the left edge to 0.35 -
                // 0.2 = 0.15. The height is untouched, so the top stays where it was.
                viewer.ViewPortWidth = newWidth * Math.Max(1.0, oldRatio);
                viewer.ViewPortLeft = centerX - viewer.ViewPortWidth / 2;
                viewer.ViewPortTop = centerY - viewer.ViewPortHeight / 2;

                // Update the chart if necessary
                viewer.updateViewPort(true, false);
            }
        }

        private void WPFChartViewer1_MouseMovePlotArea(object sender, System.Windows.Input.MouseEventArgs e)
        {
            WPFChartViewer viewer = sender as WPFChartViewer;

            // Draw the chart to reflect any changes in settings
            viewer.updateDisplay();
        }

        private void ChartViewer1_MouseEnterHotSpot(object sender, WPFHotSpotEventArgs e)
        {
        }

        private void ChartViewer1_MouseLeaveHotSpot(object sender, WPFHotSpotEventArgs e)
        {
        }

        private void ChartViewer1_ClickHotSpot(object sender, WPFHotSpotEventArgs e)
        {
        }

        void hScrollBar1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            WPFChartViewer viewer = chartViewer1;

            // Maps the bar linearly onto left positions from 0 to 1 - ViewPortWidth, so the view
            // never runs past the end. Example: the bar at its halfway point with a width of 0.4
            // gives a left of 0.3.
            if (!viewer.IsInViewPortChangedEvent)
            {
                // Set the view from the position of slider
                viewer.ViewPortLeft = (hScrollBar1.Value - hScrollBar1.Minimum) /
                    (hScrollBar1.Maximum - hScrollBar1.Minimum) * (1 - viewer.ViewPortWidth);

                // Update the chart if necessary
                viewer.updateViewPort(true, false);
            }
        }

        private void initLocalization()
        {
            // Only "jp" switches to Meiryo UI; every other code, English included, uses Malgun
            // Gothic.
            if (Setting.LanguageCode == "jp")
                this.FontFamily = new System.Windows.Media.FontFamily("Meiryo UI");
            else
                this.FontFamily = new System.Windows.Media.FontFamily("Malgun Gothic");
            
            // getLanguage falls back to its second argument, so a missing key would put the
            // language code itself in the title.
            this.Title = iCheck.Resources.ResourceManager.getLanguage("lblPerDiagnostics", Setting.LanguageCode);
        }
    }
}
