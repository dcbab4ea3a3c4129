/*
 * Shows the log entries that arrive over the named pipe P_ICHECK, started on load. Each JSON
 * message becomes a LogInfo in Logs, and the list binds to the collection's default view. That
 * view is filtered by one checkbox per log type, created the first time each type appears, and
 * every message is also offered to PerformanceHelper for the chart. Menu clicks open the tool
 * dialogs, pause or resume the pipe, or switch between client mode, which searches the local
 * entries, and server mode, which downloads log text from a URL. Texts and font follow
 * Setting.LanguageCode.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using iCheck.Helper;
using iCheck.Resources;
using Newtonsoft.Json.Linq;
using PipeMessage;

namespace iCheck
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created in OnLoad and disposed in OnClosed. A start or stop click before then throws,
        /// and btn_Click's catch swallows the exception.
        /// </summary>
        private PipeServerEx pipeServer = null;

        /// <summary>
        /// Holds every received entry, shown or not; the filter works on its default view.
        /// </summary>
        public ObservableCollection<LogInfo> Logs { get; } = new ObservableCollection<LogInfo>();
        /// <summary>
        /// One checkbox per distinct LogType, added by OnMessage the first time that type is seen.
        /// </summary>
        public ObservableCollection<CheckBoxFilter> Filters { get; } = new ObservableCollection<CheckBoxFilter>();
        /// <summary>
        /// Bound to Enter in both search boxes; it runs the search of the current mode.
        /// </summary>
        public ICommand SearchCommand { get; }
        /// <summary>
        /// Starts true, so Enter searches the local entries until the server mode item is chosen.
        /// </summary>
        public bool IsClientMode { get; private set; } = true;

        public MainWindow()
        {
            InitializeComponent();
            SearchCommand = new KeyCommand(arg => {
                if (IsClientMode) SearchText(txtSearch.Text);
                else ServerLogSearch(txtServerLog.Text);
            }, null);
            // The search buttons in LogSearchTextBoxStyle find this window through DataContext.
            this.DataContext = this;
            // An entry is shown only when a checked filter has exactly its LogType. With no
            // filters, nothing passes, so OnMessage adds the filter before the entry.
            CollectionViewSource.GetDefaultView(Logs).Filter = item =>
                Filters.Any(x => x.IsChecked && x.FilterString == ((LogInfo)item).LogType);
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // Texts and font are set before the pipe starts, so they are in place before the first
            // message arrives.
            initLocalization();

            // OnMessage is called for each message received on the pipe.
            pipeServer = new PipeServerEx("P_ICHECK", OnMessage);
            pipeServer.Start();
        }

        private void OnClosed(object sender, EventArgs e)
        {
            if (pipeServer != null) pipeServer.Dispose();
        }

        /// <summary>
        /// Runs on a pipe thread for each message; the lists change on the UI thread. A message
        /// that is not a log entry is dropped.
        /// </summary>
        private void OnMessage(object data)
        {
            try
            {
                // data is cast with as, and any exception while parsing or mapping lands in the
                // outer catch, which drops the message.
                JObject json = JsonParser.ToJson(data as string);
                LogInfo info = json.ToObject<LogInfo>();

                // BeginInvoke queues the update without waiting, so the pipe thread goes on. The
                // collections bound to the view are changed only on the UI thread.
                this.Dispatcher.BeginInvoke(new Action(() => {
                    try
                    {
                        // A new log type gets its filter, checked, before its first entry is shown.
                        if (!Filters.Any(x => x.FilterString == info.LogType))
                        {
                            CheckBoxFilter filter = new CheckBoxFilter();
                            filter.FilterString = info.LogType;
                            filter.IsChecked = true;
                            // Ticking or unticking a box refreshes the view, so the filter
                            // predicate runs again for every entry.
                            filter.PropertyChanged += (s, args) => CollectionViewSource.GetDefaultView(Logs).Refresh();
                            Filters.Add(filter);
                        }
                        Logs.Add(info);
                        // Receives the raw JSON, not the LogInfo. The entry is already in Logs if
                        // AddJob throws, and the catch below then ends this update quietly.
                        PerformanceHelper.AddJob(json);
                    }
                    catch
                    {
                        return;
                    }
                }));
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Marks the entries whose Message or ModuleName holds the keyword; an empty keyword clears
        /// the marks.
        /// </summary>
        public void SearchText(string keyword)
        {
            foreach (LogInfo info in Logs)
            {
                // Contains compares ordinally and is case-sensitive. For example, the keyword
                // "Err" marks "Error in load" but not "error in load".
                info.SearchResult = !string.IsNullOrEmpty(keyword)
                    && ((info.Message != null && info.Message.Contains(keyword))
                        || (info.ModuleName != null && info.ModuleName.Contains(keyword)));
            }
            // LogInfo raises no change notice, so the rows are rebuilt to show the marks.
            CollectionViewSource.GetDefaultView(Logs).Refresh();
        }

        /// <summary>
        /// Lists the lines of the log text at the server URL that hold the keyword, every line when
        /// it is empty.
        /// </summary>
        public void ServerLogSearch(string keyword)
        {
            try
            {
                string text = null;
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    // The whole text at the URL is downloaded again on each search and decoded as
                    // UTF-8. This happens on the UI thread, which waits for the download.
                    text = client.DownloadString(txtServerURL.Text);
                }
                // Splitting on both CRLF and LF handles either line ending. A null keyword becomes
                // the empty string, which every line contains.
                lstServerLog.ItemsSource = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)
                    .Where(line => line.Contains(keyword ?? string.Empty)).ToList();
            }
            catch
            {
                // Any failure in the download or the split shows the localised error, and the list
                // keeps what it showed before.
                MessageBox.Show(this, ResourceManager.getLanguage("msgServerLogErr", Setting.LanguageCode), "i-CHECK", MessageBoxButton.OK);
            }
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var obj = (FrameworkElement)sender;

                // The sender's element name picks the action, so all menu items and both buttons
                // share this handler. A name not listed does nothing.
                switch (obj.Name)
                {
                    case "mnuCheck":
                        // Each tool window opens modally with this window as owner, so the log
                        // window waits until the tool window closes.
                        new CheckWindow() { Owner = this }.ShowDialog();
                        break;
                    case "mnuCompare":
                        new CompareWindow() { Owner = this }.ShowDialog();
                        break;
                    case "mnuPerformance":
                        new UI.GanttChartWindow() { Owner = this }.ShowDialog();
                        break;
                    case "mnuInstallInfo":
                        new SystemInfoWindow() { Owner = this }.ShowDialog();
                        break;
                    case "mnuUninstall":
                        // The uninstall window opens only when the user answers Yes.
                        if (MessageBox.Show(this, ResourceManager.getLanguage("msgDeleteConfirm", Setting.LanguageCode), "i-CHECK", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            new UninstallWindow() { Owner = this }.ShowDialog();
                        break;
                    case "mnuInfo":
                        new InfoWindow() { Owner = this }.ShowDialog();
                        break;
                    case "mnuClientMode":
                    case "mnuServerMode":
                        // Both mode items share this case. The clicked name sets the mode, the two
                        // panels swap visibility, and SearchCommand switches to the other search.
                        IsClientMode = obj.Name == "mnuClientMode";
                        clientPanel.Visibility = IsClientMode ? Visibility.Visible : Visibility.Collapsed;
                        serverPanel.Visibility = IsClientMode ? Visibility.Collapsed : Visibility.Visible;
                        break;
                    case "btnStart":
                        // Resumes the pipe server started in OnLoad; btnStop suspends it.
                        pipeServer.Resume();
                        break;
                    case "btnStop":
                        pipeServer.Suspend();
                        break;
                }
            }
            catch
            {
                return;
            }
        }

        private void lstLog_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            LogInfo info = lstLog.SelectedItem as LogInfo;
            // With no entry selected, nothing opens.
            if (info == null) return;

            // DetailWindow docks against its owner, so the owner is set before Show.
            DetailWindow detail = new DetailWindow();
            detail.Owner = this;
            detail.ExcuteTime = info.Time;
            detail.TimeSpan = info.TimeSpan.ToString();
            detail.ModuleName = info.ModuleName;
            detail.DetailMessage = info.Message;
            // Show is modeless, so several detail windows can stay open next to the log.
            detail.Show();
        }

        private void initLocalization()
        {
            // The code "jp" gets Meiryo UI, and every other code gets Malgun Gothic.
            if (Setting.LanguageCode == "jp") this.FontFamily = new System.Windows.Media.FontFamily("Meiryo UI");
            else this.FontFamily = new System.Windows.Media.FontFamily("Malgun Gothic");

            // Each header and label is looked up by its resource key in the current language.
            this.mnuTool.Header = ResourceManager.getLanguage("lblTool", Setting.LanguageCode);
            this.mnuCheck.Header = ResourceManager.getLanguage("lblEnvDiagnostics", Setting.LanguageCode);
            this.mnuCompare.Header = ResourceManager.getLanguage("lblEnvCompare", Setting.LanguageCode);
            this.mnuPerformance.Header = ResourceManager.getLanguage("lblPerDiagnostics", Setting.LanguageCode);
            this.mnuInstallInfo.Header = ResourceManager.getLanguage("lblInstallInfoMenu", Setting.LanguageCode);
            this.mnuUninstall.Header = ResourceManager.getLanguage("lblDeleteMenu", Setting.LanguageCode);
            this.mnuInfo.Header = ResourceManager.getLanguage("lblInfo", Setting.LanguageCode);
            this.mnuMode.Header = ResourceManager.getLanguage("lblMode", Setting.LanguageCode);
            this.mnuClientMode.Header = ResourceManager.getLanguage("lblClientMode", Setting.LanguageCode);
            this.mnuServerMode.Header = ResourceManager.getLanguage("lblServerMode", Setting.LanguageCode);
            this.btnStart.Content = ResourceManager.getLanguage("lblStart", Setting.LanguageCode);
            this.btnStop.Content = ResourceManager.getLanguage("lblStop", Setting.LanguageCode);
            this.lblSearchFilter.Text = ResourceManager.getLanguage("lblSearchFilter", Setting.LanguageCode);
            this.lblServerURL.Text = ResourceManager.getLanguage("lblServerURL", Setting.LanguageCode);
        }
    }
}
