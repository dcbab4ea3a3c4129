// Stand-in for the commercial chart library netchartdir.dll, which the real library replaces on
// Windows. The charts draw nothing; only the date and array helpers do real work.
using System;

namespace ChartDirector
{
    /// <summary>
    /// Static helpers. Each takes null as an empty array.
    /// </summary>
    public static class Chart
    {
        /// <summary>
        /// A date as the number of seconds since 0001-01-01.
        /// </summary>
        public static double CTime(DateTime date)
        {
            return date.Ticks / (double)TimeSpan.TicksPerSecond;
        }

        public static double[] CTime(DateTime[] dates)
        {
            if (dates == null) return new double[0];
            return Array.ConvertAll(dates, CTime);
        }

        public static DateTime NTime(double seconds)
        {
            return new DateTime((long)Math.Round(seconds * TimeSpan.TicksPerSecond));
        }

        /// <summary>
        /// The index of date in the sorted array, fractional when it falls between two entries and
        /// clamped to the first and the last index.
        /// </summary>
        public static double bSearch(DateTime[] dates, DateTime date)
        {
            if (dates == null || dates.Length == 0 || date <= dates[0]) return 0;
            if (date >= dates[dates.Length - 1]) return dates.Length - 1;

            int low = 0;
            int high = dates.Length - 1;
            while (high - low > 1)
            {
                int mid = (low + high) / 2;
                if (dates[mid] <= date) low = mid;
                else high = mid;
            }

            double span = (dates[high] - dates[low]).Ticks;
            return span == 0 ? low : low + (date - dates[low]).Ticks / span;
        }

        /// <summary>
        /// Up to length entries from startIndex on, cut to the bounds of the array.
        /// </summary>
        public static T[] arraySlice<T>(T[] data, int startIndex, int length)
        {
            if (data == null) return new T[0];
            int start = Math.Max(0, Math.Min(startIndex, data.Length));
            int count = Math.Max(0, Math.Min(length, data.Length - start));
            T[] slice = new T[count];
            Array.Copy(data, start, slice, 0, count);
            return slice;
        }
    }

    public class Axis
    {
        public void setReverse() { }
        public void setColors(int axisColor) { }
        public void setMultiFormat(int filter1, string format1, int filter2, string format2) { }
        public void setWidth(int width) { }
        public void setTickWidth(int width) { }
        public void setLabels(string[] labels) { }
        public void setLabelAlignment(int alignment) { }
    }

    public class PlotArea
    {
        public void setGridWidth(int hGridWidth, int vGridWidth, int hMinorGridWidth, int vMinorGridWidth) { }
    }

    public class XYChart
    {
        private int width;
        private int height;
        private Axis x = new Axis();
        private Axis y = new Axis();

        public XYChart(int width, int height, int bgColor, int edgeColor, int raisedEffect)
        {
            this.width = width;
            this.height = height;
        }

        public int getWidth() { return width; }
        public int getHeight() { return height; }
        public Axis xAxis() { return x; }
        public Axis yAxis() { return y; }

        public PlotArea setPlotArea(int x, int y, int width, int height, int bgColor, int altBgColor,
            int edgeColor, int hGridColor, int vGridColor)
        {
            return new PlotArea();
        }

        public void addBoxWhiskerLayer(double[] boxTop, double[] boxBottom, double[] maxData, double[] minData,
            double[] midData, int fillColor, int whiskerColor, int edgeColor) { }

        public void setYAxisOnRight() { }
        public void swapXY() { }

        public string getHTMLImageMap(string url, string queryFormat, string extraAttr)
        {
            return "";
        }
    }
}
