public sealed partial class MainForm : FormBase, IAppWindow
{
    public static MessageDispatcher Dispatcher;

    public static bool loggedIn = false;

    public static bool handleCreated = false;

    public static string? defaultSavePath = string.Empty;

    public System.Threading.Timer? RefreshTimer;

    private static bool closeRequested = false;

    private static System.DateTime closeRequestedAt = System.DateTime.Now;

    private System.Drawing.Size urlPanelSize;

    private System.Drawing.Point formatPanelLocation;

    private System.Drawing.Size batchTextSize;

    private System.Drawing.Size saveFolderTextSize;

    private System.Drawing.Size urlTextSize;

    private System.Drawing.Size columnEightSize;

    private System.Drawing.Size columnSixSize;

    private System.Drawing.Point browseButtonLocation;

    private System.Drawing.Point downloadButtonLocation;

    private System.Drawing.Point batchButtonLocation;

    private System.Drawing.Point moveUpButtonLocation;

    private System.Drawing.Point moveDownButtonLocation;

    private System.Drawing.Point columnSevenLocation;

    private System.Drawing.Point columnEightLocation;

    private System.Drawing.Point trialCounterLocation;

    private System.Drawing.Point buyLinkLocation;

    private System.Drawing.Size initialFormSize;

    public static object lockObject = new object();

    public static bool layoutSaved = false;

    private MyDownloader.Extension.SpeedLimit.SpeedLimitExtension speedLimit;

    private char passwordChar;

    public System.Collections.Generic.List<PendingDownload> pendingAdds = new System.Collections.Generic.List<PendingDownload>();

    public System.Collections.Generic.List<PendingDownload> pendingReports = new System.Collections.Generic.List<PendingDownload>();

    private static int hiddenFormCount = 0;

    private static volatile bool firstShow = true;

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.ToolStripMenuItem optionsMenuItem;

    private System.ComponentModel.BackgroundWorker backgroundWorker;

    private System.Windows.Forms.Button downloadButton;

    private System.Windows.Forms.Button browseButton;

    private System.Windows.Forms.Button batchDownloadButton;

    private System.Windows.Forms.CheckBox monitorCheckBox;

    private System.Windows.Forms.CheckBox proxyCheckBox;

    private System.Windows.Forms.CheckBox batchProxyCheckBox;

    private System.Windows.Forms.ToolStripMenuItem monitorMenuItem;

    private System.Windows.Forms.ContextMenuStrip statusContextMenu;

    private System.Windows.Forms.ComboBox formatComboBox;

    private System.Windows.Forms.ToolStripMenuItem propertiesMenuItem;

    protected internal DownloadListView downloadList;

    private System.Windows.Forms.ToolStripMenuItem editMenu;

    private System.Windows.Forms.ToolStripMenuItem speedLimitEnabledMenuItem;

    private System.Windows.Forms.ToolStripMenuItem fileExitMenuItem;

    private System.Windows.Forms.ToolStripMenuItem trayExitMenuItem;

    private FarsiLibrary.Win.FATabStrip statusTabStrip;

    private FarsiLibrary.Win.FATabStrip spareTabStrip;

    private FarsiLibrary.Win.FATabStrip mainTabStrip;

    private FarsiLibrary.Win.FATabStripItem downloadsTabItem;

    private FarsiLibrary.Win.FATabStripItem spareTabItemOne;

    private FarsiLibrary.Win.FATabStripItem spareTabItemTwo;

    private FarsiLibrary.Win.FATabStripItem singleTabItem;

    private FarsiLibrary.Win.FATabStripItem spareTabItemThree;

    private FarsiLibrary.Win.FATabStripItem batchTabItem;

    private FarsiLibrary.Win.FATabStripItem spareTabItemFour;

    private FarsiLibrary.Win.FATabStripItem spareTabItemFive;

    private FarsiLibrary.Win.FATabStripItem settingsTabItem;

    private System.Windows.Forms.ToolStripMenuItem fileMenu;

    private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;

    private System.Windows.Forms.ToolStripMenuItem viewOptionThreeMenuItem;

    private System.Windows.Forms.ToolStripMenuItem helpMenu;

    private System.Windows.Forms.ToolStripMenuItem fileImportMenuItem;

    private System.Windows.Forms.Label urlLabel;

    private System.Windows.Forms.Label columnLabelThree;

    private System.Windows.Forms.Label columnLabelFour;

    private System.Windows.Forms.Label columnLabelFive;

    private System.Windows.Forms.Label columnLabelEdge;

    private System.Windows.Forms.Label columnLabelSeven;

    private System.Windows.Forms.Label columnLabelEight;

    private System.Windows.Forms.Label columnLabelSix;

    private System.Windows.Forms.Label saveFolderLabel;

    private System.Windows.Forms.Label batchLabel;

    private System.Windows.Forms.Label formatLabel;

    private System.Windows.Forms.Label downloadThreadsLabel;

    private System.Windows.Forms.Label columnLabelOne;

    private System.Windows.Forms.Label columnLabelTwo;

    private System.Windows.Forms.Label connectionsLabel;

    private System.Windows.Forms.Label portsLabel;

    private System.Windows.Forms.MenuStrip mainMenu;

    private System.Windows.Forms.ToolStripMenuItem addUrlsMenuItemTwo;

    private System.Windows.Forms.ToolStripMenuItem addUrlsMenuItem;

    private System.Windows.Forms.ToolStripMenuItem fileNewMenuItem;

    private System.Windows.Forms.ToolStripMenuItem newDownloadMenuItem;

    private System.Windows.Forms.ToolStripMenuItem fileNewBatchMenuItem;

    internal System.Windows.Forms.NotifyIcon? trayIcon;

    private System.Windows.Forms.ContextMenuStrip trayMenu;

    private System.Windows.Forms.NumericUpDown connectionsUpDown;

    private System.Windows.Forms.NumericUpDown portsUpDown;

    private System.Windows.Forms.NumericUpDown downloadThreadsUpDown;

    private System.Windows.Forms.ToolStripMenuItem editAboutMenuItem;

    private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;

    private System.Windows.Forms.Panel urlPanel;

    private System.Windows.Forms.Panel singlePanel;

    private System.Windows.Forms.Panel formatPanel;

    private System.Windows.Forms.Panel downloadThreadsPanel;

    private System.Windows.Forms.Panel connectionsPanel;

    private System.Windows.Forms.Panel portsPanel;

    private System.Windows.Forms.Panel batchPanel;

    private System.Windows.Forms.ToolStripMenuItem pauseAllMenuItem;

    public ImageButton startButton;

    public ImageButton pauseButton;

    public ImageButton removeButton;

    public ImageButton selectAllButton;

    public ImageButton removeCompletedButton;

    public ImageButton moveUpButton;

    public ImageButton moveDownButton;

    private System.Windows.Forms.ToolStripMenuItem removeCompletedMenuItem;

    private System.Windows.Forms.ToolStripMenuItem deleteMenuItem;

    private System.Windows.Forms.ToolStripMenuItem viewOptionOneMenuItem;

    private System.Windows.Forms.ToolStripMenuItem selectAllMenuItem;

    private System.Windows.Forms.ToolStripMenuItem speedLimitSettingsMenuItem;

    private System.Windows.Forms.ToolStripMenuItem showHideMenuItem;

    private System.Windows.Forms.SplitContainer downloadsSplit;

    private System.Windows.Forms.StatusStrip statusStrip;

    private System.Windows.Forms.TextBox urlTextBox;

    private System.Windows.Forms.TextBox saveFolderTextBox;

    private System.Windows.Forms.TextBox batchTextBox;

    private System.Windows.Forms.Timer statusTimer;

    private System.Windows.Forms.ToolStripMenuItem viewOptionTwoMenuItem;

    private System.Windows.Forms.ToolStripStatusLabel statusLabel;

    private System.Windows.Forms.ToolStripStatusLabel speedLabel;

    private System.Windows.Forms.ToolStripMenuItem helpMenuItemTwo;

    private System.Windows.Forms.ToolStripMenuItem helpMenuItemOne;

    private System.Windows.Forms.ToolStripMenuItem viewMenu;

    private System.Windows.Forms.ToolStripSeparator helpSeparator;

    private System.Windows.Forms.ToolStripSeparator spareSeparatorOne;

    private System.Windows.Forms.ToolStripSeparator spareSeparatorTwo;

    private System.Windows.Forms.ToolStripSeparator spareSeparatorThree;

    private System.Windows.Forms.ToolStripSeparator traySeparator;

    private System.Windows.Forms.ToolStripSeparator spareSeparatorFour;

    private System.Windows.Forms.ToolStripSeparator fileSeparator;

    private System.Windows.Forms.ToolStripSeparator editSeparatorOne;

    private System.Windows.Forms.ToolStripSeparator spareSeparatorFive;

    private System.Windows.Forms.ToolStripSeparator editSeparatorTwo;

    private System.Windows.Forms.Panel loginPanel;

    private System.Windows.Forms.TextBox loginTextBox;

    private System.Windows.Forms.Label loginLabel;

    private System.Windows.Forms.Button loginButton;

    private System.Windows.Forms.Panel loggedInPanel;

    private System.Windows.Forms.Label loggedInLabel;

    private System.Windows.Forms.Label loggedInUserLabel;

    private TransparentLabel trialCounterLabel;

    private TransparentLabel spareLabelOne;

    private TransparentLabel spareLinkLabel;

    private TransparentLabel spareLabelTwo;

    private TransparentLabel spareLabelThree;

    private TransparentLabel buyLinkLabel;

    private System.Windows.Forms.TextBox passwordTextBox;

    public int portCount;

    public int connectionCount;

    public string? fileNameOverride = string.Empty;

    public string? currentUrl;

    private ResourceHandler currentHandler;

    private MyDownloader.Extension.Video.VideoDownloadExtension videoExtension;

    private System.Threading.Thread workerThread;

    public bool useProxy;

    public bool showOnStart;

    public System.Type handlerType;

    public static bool shownOnce = false;

    public static bool directStart = false;

    public static bool reopenPending = false;

    public static bool balloonEnabled = false;

    public static string balloonText = string.Empty;

    public static object downloadLock = new object();

    [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetForegroundWindow")]
    private static extern int SetForegroundWindow(nint windowHandle);

    public MainForm()
    {
        HandleCreated += OnHandleCreated;
        try
        {
            InitializeComponent();
        }
        catch (System.Exception ex)
        {
            System.Windows.Forms.MessageBox.Show(ex.ToString());
        }

        defaultSavePath = passwordTextBox.Text;
        SaveInitialLayout();
        RestoreWindowBounds(SettingsStore.GetInstance().GetSuffix(), this);
        foreach (string item in formatComboBox.Items)
        {
            downloadList.fileExtensions.Add(item);
        }

        for (int i = 0; i < DownloadManager.GetInstance().GetReadOnlyItems()!.Count; i++)
        {
            downloadList.AddDownloadRow(DownloadManager.GetInstance().GetReadOnlyItems()![i]);
        }

        downloadList.AddDownloadsChangedHandler(new System.EventHandler(OnListSelectionChanged));
        downloadList.UpdateMenuState();
        speedLimit = (MyDownloader.Extension.SpeedLimit.SpeedLimitExtension)MyDownloader.App.App.GetInstance().GetExtensionByType(typeof(MyDownloader.Extension.SpeedLimit.SpeedLimitExtension));
    }

    private void OnListSelectionChanged(object? sender, System.EventArgs e)
    {
        int count = downloadList.GetSelectedCount();
        bool anySelected = count > 0;
        bool oneSelected = count == 1;
        deleteMenuItem.Enabled = anySelected;
        removeCompletedMenuItem.Enabled = anySelected;
        propertiesMenuItem.Enabled = oneSelected;
    }

    private void OnStatusTimerTick(object? sender, System.EventArgs e)
    {
        string speedText;
        bool limited = false;
        try
        {
            limited = speedLimit != null && speedLimit.CurrentEnabled;
        }
        catch
        {
        }

        if (limited)
        {
            speedText = string.Format(StringResources.LookupString(1477056254), speedLimit.CurrentMaxRate / 1024.0, DownloadManager.GetInstance().GetTotalSpeed() / 1024.0);
        }
        else
        {
            speedText = string.Format(StringResources.LookupString(1477056146), DownloadManager.GetInstance().GetTotalSpeed() / 1024.0);
        }

        speedLabel.Text = speedText;
        trayIcon!.Text = Text + StringResources.LookupString(1477056166) + statusLabel.Text + StringResources.LookupString(1477056190) + speedText;
        downloadList.UpdateAllRows();
    }

    public bool TryReadIntSetting(out int value)
    {
        SettingsFile settingsFile = new SettingsFile(StringResources.LookupString(1477056182));
        string text = settingsFile.ReadValue(StringResources.LookupString(1477055815), StringResources.LookupString(1477055830));
        if (int.TryParse(text, out value))
        {
            return true;
        }

        return false;
    }

    public void WriteIntSetting(int value)
    {
        SettingsFile settingsFile = new SettingsFile(StringResources.LookupString(1477056182));
        settingsFile.WriteValue(StringResources.LookupString(1477055815), StringResources.LookupString(1477055830), value.ToString());
    }

    public bool TryReadSecondIntSetting(out int value)
    {
        SettingsFile settingsFile = new SettingsFile(StringResources.LookupString(1477056182));
        string text = settingsFile.ReadValue(StringResources.LookupString(1477065410), StringResources.LookupString(1477055830));
        if (int.TryParse(text, out value))
        {
            return true;
        }

        return false;
    }

    public void WriteSecondIntSetting(int value)
    {
        SettingsFile settingsFile = new SettingsFile(StringResources.LookupString(1477056182));
        settingsFile.WriteValue(StringResources.LookupString(1477065410), StringResources.LookupString(1477055830), value.ToString());
    }

    public bool TryReadTextSetting(out string? value)
    {
        SettingsFile settingsFile = new SettingsFile(StringResources.LookupString(1477056182));
        value = settingsFile.ReadValue(StringResources.LookupString(1477062300), StringResources.LookupString(1477055830));
        if (value.Length > 0)
        {
            return true;
        }

        return false;
    }

    public void WriteTextSetting(string? value)
    {
        SettingsFile settingsFile = new SettingsFile(StringResources.LookupString(1477056182));
        settingsFile.WriteValue(StringResources.LookupString(1477062300), StringResources.LookupString(1477055830), value);
    }

    private void OnBrowseFolder(object? sender, System.EventArgs e)
    {
        if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            saveFolderTextBox.Text = folderBrowserDialog.SelectedPath;
        }
    }

    private void OnRefreshTimer(object? state)
    {
        ProcessPendingDownloads();
    }

    private bool FindTabItem(FarsiLibrary.Win.FATabStrip tabStrip, ref FarsiLibrary.Win.FATabStripItem? found, string name)
    {
        bool result = false;
        foreach (FarsiLibrary.Win.FATabStripItem item in (System.Collections.CollectionBase)tabStrip.Items)
        {
            if (((System.Windows.Forms.Control)item).Name == name)
            {
                found = item;
                result = true;
                break;
            }
        }

        return result;
    }

    private void OnSessionEnding(object? sender, Microsoft.Win32.SessionEndingEventArgs e)
    {
        ExitApplication();
    }

    public static System.DateTime GetTrialEnd()
    {
        try
        {
            string text = StreamResolver.DownloadHelpers.GetPageContent(StringResources.LookupString(1477055844), string.Empty, true);
            if (text != null && text.Length > 0)
            {
                System.DateTime result = System.DateTime.Parse(text);
                return result;
            }
        }
        catch
        {
        }

        return System.DateTime.Now;
    }

    private static bool CheckTrialAllowance(ref string? message)
    {
        if (SettingsStore.GetInstance().GetRetries() <= -1)
        {
            return true;
        }

        if (!SettingsStore.GetInstance().GetFiltered() && SettingsStore.GetInstance().GetPriority() >= SettingsStore.GetInstance().GetRetries())
        {
            message = string.Empty;
            try
            {
                System.DateTime dateTime = SettingsStore.GetInstance().GetCreated().AddHours(168.0);
                System.DateTime dateTime2 = GetTrialEnd();
                System.TimeSpan timeSpan = dateTime - dateTime2;
                message = ((!(timeSpan.TotalDays > 0.0)) ? string.Empty : (System.Convert.ToInt32(timeSpan.TotalDays) + StringResources.LookupString(1477055762)!)) + System.Convert.ToInt32(timeSpan.TotalHours - timeSpan.TotalDays * 24.0) + StringResources.LookupString(1477055779) + timeSpan.Minutes + StringResources.LookupString(1477055944);
            }
            catch
            {
            }

            if (message.Length <= 0)
            {
                message = StringResources.LookupString(1477055961);
            }

            return false;
        }

        return true;
    }

    private void OnTrialTimerTick(object? sender, System.EventArgs e)
    {
        try
        {
            trialCounterLabel.Invalidate();
            trialCounterLabel.Update();
            buyLinkLabel.Invalidate();
            buyLinkLabel.Update();
            if (SettingsStore.GetInstance().GetFiltered() || SettingsStore.GetInstance().GetRetries() < 0)
            {
                buyLinkLabel.Visible = false;
                trialCounterLabel.Visible = false;
            }
            else
            {
                string text = StringResources.LookupString(1477055977) + (SettingsStore.GetInstance().GetRetries() - SettingsStore.GetInstance().GetPriority());
                trialCounterLabel.Text = text;
                if (SettingsStore.GetInstance().GetPriority() >= SettingsStore.GetInstance().GetRetries())
                {
                    bool flag = false;
                    try
                    {
                        SettingsStore.GetInstance().GetCreated();
                    }
                    catch
                    {
                        flag = true;
                    }

                    if (!flag)
                    {
                        if ((GetTrialEnd() - SettingsStore.GetInstance().GetCreated()).TotalHours >= 168.0)
                        {
                            SettingsStore.GetInstance().SetCreated(GetTrialEnd());
                            SettingsStore.GetInstance().SetPriority(0);
                            SettingsStore.GetInstance().Refresh();
                            string text2 = StringResources.LookupString(1477055977) + (SettingsStore.GetInstance().GetRetries() - SettingsStore.GetInstance().GetPriority());
                            trialCounterLabel.Text = text2;
                            trialCounterLabel.Visible = true;
                            buyLinkLabel.Visible = false;
                        }
                        else
                        {
                            buyLinkLabel.Visible = true;
                            trialCounterLabel.Visible = false;
                        }
                    }
                    else
                    {
                        SettingsStore.GetInstance().SetCreated(GetTrialEnd());
                        buyLinkLabel.Visible = true;
                        trialCounterLabel.Visible = false;
                    }
                }
                else
                {
                    buyLinkLabel.Visible = false;
                    trialCounterLabel.Visible = true;
                }
            }

            SettingsStore.GetInstance().Refresh();
        }
        catch
        {
        }
    }

    private void OnMainFormLoad(object? sender, System.EventArgs e)
    {
        buyLinkLabel.Cursor = System.Windows.Forms.Cursors.Hand;
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        timer.Interval = 1000;
        timer.Tick += OnTrialTimerTick;
        timer.Enabled = true;
        buyLinkLabel.Visible = false;
        trialCounterLabel.Visible = false;
        statusTabStrip.Controls.Add(trialCounterLabel);
        statusTabStrip.Controls.SetChildIndex(trialCounterLabel, 1000);
        statusTabStrip.Controls.Add(buyLinkLabel);
        statusTabStrip.Controls.SetChildIndex(buyLinkLabel, 1001);
        OnTrialTimerTick(null, null);
        try
        {
            if (SettingsStore.GetInstance().GetGrouped())
            {
                SettingsStore.GetInstance().SetFiltered(true);
                SettingsStore.GetInstance().SetEncoding(StringResources.LookupString(1477061338));
            }
        }
        catch
        {
        }

        Dispatcher.AddDownloadRequestedHandler(new DownloadRequestedEventHandler(OnDownloadRequested));
        System.Threading.Thread thread = new System.Threading.Thread(WorkerThreads.RunBackgroundWork);
        thread.Start();
        MyDownloader.Core.RemoteFileInfo.LoadingForm.HideDel();
        downloadList.MainWindow = this;
        Focus();
        connectionsUpDown.Value = System.Convert.ToDecimal(int.Parse(SettingsStore.GetInstance().GetPrefix()));
        connectionCount = System.Convert.ToInt32(connectionsUpDown.Value);
        portsUpDown.Value = System.Convert.ToDecimal(int.Parse(SettingsStore.GetInstance().GetTemplate()));
        portCount = System.Convert.ToInt32(portsUpDown.Value);
        monitorCheckBox.Checked = downloadList.IsClipboardMonitoringEnabled();
        System.Threading.TimerCallback timerCallback = OnRefreshTimer;
        System.TimeSpan timeSpan = System.TimeSpan.FromMilliseconds(500.0);
        RefreshTimer = new System.Threading.Timer(timerCallback, null, new System.TimeSpan(-1L), timeSpan);
        urlTextBox.TextChanged += OnUrlTextChanged;
        downloadButton.Enabled = false;
        saveFolderTextBox.Text = SettingsStore.GetInstance().GetSkin();
        if (saveFolderTextBox.Text == null || saveFolderTextBox.Text.Length <= 0)
        {
            saveFolderTextBox.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            SettingsStore.GetInstance().SetSkin(saveFolderTextBox.Text);
            SettingsStore.GetInstance().Refresh();
        }

        formatComboBox.SelectedIndex = int.Parse(SettingsStore.GetInstance().GetShortcut());
        if (int.Parse(SettingsStore.GetInstance().GetMode()) > downloadThreadsUpDown.Maximum)
        {
            SettingsStore.GetInstance().SetMode(downloadThreadsUpDown.Maximum.ToString());
            SettingsStore.GetInstance().Refresh();
        }

        downloadThreadsUpDown.Value = int.Parse(SettingsStore.GetInstance().GetMode());
        batchProxyCheckBox.Checked = bool.Parse(SettingsStore.GetInstance().GetLayout());
        proxyCheckBox.Checked = bool.Parse(SettingsStore.GetInstance().GetTheme());
        downloadList.SetAutoDownloadsActive(proxyCheckBox.Checked);
        SetUseProxy(bool.Parse(SettingsStore.GetInstance().GetTheme()));
        formatComboBox.SelectedValueChanged += OnFormatValueChanged;
        urlTextBox.TextChanged += OnUrlTextLengthChanged;
        videoExtension = (MyDownloader.Extension.Video.VideoDownloadExtension)SessionHolder.GetInstance().GetState().GetExtensionByType(typeof(MyDownloader.Extension.Video.VideoDownloadExtension));
        mainTabStrip.AlwaysShowClose = false;
        mainTabStrip.AlwaysShowMenuGlyph = false;
        singleTabItem.CanClose = false;
        batchTabItem.CanClose = false;
        settingsTabItem.CanClose = false;
        if (((System.Collections.CollectionBase)mainTabStrip.Items).Count == 3)
        {
            if (((System.Windows.Forms.Control)mainTabStrip.Items[0]).Name != StringResources.LookupString(1477055989) || ((System.Windows.Forms.Control)mainTabStrip.Items[1]).Name != StringResources.LookupString(1477055899) || ((System.Windows.Forms.Control)mainTabStrip.Items[2]).Name != StringResources.LookupString(1477055905))
            {
                FarsiLibrary.Win.FATabStripItem firstItem = null;
                bool found = FindTabItem(mainTabStrip, ref firstItem, StringResources.LookupString(1477055989)!);
                if (!found || firstItem == null)
                {
                    System.Windows.Forms.MessageBox.Show(StringResources.LookupString(1477055927));
                }

                FarsiLibrary.Win.FATabStripItem secondItem = null;
                found = FindTabItem(mainTabStrip, ref secondItem, StringResources.LookupString(1477055899)!);
                if (!found || secondItem == null)
                {
                    System.Windows.Forms.MessageBox.Show(StringResources.LookupString(1477055927));
                }

                FarsiLibrary.Win.FATabStripItem thirdItem = null;
                found = FindTabItem(mainTabStrip, ref thirdItem, StringResources.LookupString(1477055905)!);
                if (!found || thirdItem == null)
                {
                    System.Windows.Forms.MessageBox.Show(StringResources.LookupString(1477055927));
                }

                mainTabStrip.Items[0] = firstItem;
                mainTabStrip.Items[1] = secondItem;
                mainTabStrip.Items[2] = thirdItem;
            }
        }
        else
        {
            System.Windows.Forms.MessageBox.Show(StringResources.LookupString(1477055927));
        }

        mainTabStrip.SelectedItem = singleTabItem;
        downloadButton.Click += OnDownloadClick;
        RefreshListView();
        trayIcon.Icon = GetIcon();
        trayIcon.Text = Text;
        try
        {
            trayIcon.Visible = true;
        }
        catch (System.Exception ex)
        {
            System.Windows.Forms.MessageBox.Show(ex.ToString());
        }

        batchDownloadButton.Enabled = false;
        if (balloonEnabled && SessionHolder.GetInstance() != null && SessionHolder.GetInstance().GetState() != null && SessionHolder.GetInstance().GetState().GetTrayIcon() != null && SessionHolder.GetInstance().GetState().GetTrayIcon().Visible)
        {
            SessionHolder.GetInstance().GetState().GetTrayIcon().ShowBalloonTip(5000, SessionHolder.GetInstance().GetState().GetTrayIcon().Text, balloonText, System.Windows.Forms.ToolTipIcon.Info);
        }

        try
        {
            if (SettingsStore.GetInstance().GetFiltered() && SettingsStore.GetInstance().GetEncoding().Length > 0)
            {
                loginButton.Enabled = false;
                loginButton.Visible = false;
                loginTextBox.Visible = false;
                loginLabel.Visible = false;
                loginPanel.Visible = false;
                loggedInPanel.Visible = true;
                loggedInUserLabel.Text = SettingsStore.GetInstance().GetEncoding();
                Text = StringResources.LookupString(1477055578);
            }
        }
        catch
        {
            System.Console.Write(StringResources.LookupString(1477055603));
        }
    }

    private void OnNewDownloadClick(object? sender, System.EventArgs e)
    {
        downloadList.OpenLinkWindow(null, true);
    }

    private void OnStartListClick(object? sender, System.EventArgs e)
    {
        downloadList.StartSelections();
    }

    private void OnPauseListClick(object? sender, System.EventArgs e)
    {
        downloadList.PauseSelections(false);
    }

    private void OnPauseAllClick(object? sender, System.EventArgs e)
    {
        downloadList.PauseAll();
    }

    private void OnDeleteClick(object? sender, System.EventArgs e)
    {
        downloadList.RemoveSelectedDownloads();
    }

    private void OnRemoveCompletedClick(object? sender, System.EventArgs e)
    {
        downloadList.RemoveCompleted();
    }

    private void OnAboutClick(object? sender, System.EventArgs e)
    {
        using AboutDialog dialog = new AboutDialog();
        dialog.ShowDialog();
    }

    private void OnOptionsClick(object? sender, System.EventArgs e)
    {
        using OptionsDialog dialog = new OptionsDialog();
        dialog.ShowDialog();
    }

    public void HandleMessage(MyDownloader.App.SingleInstancing.MessageEventArgs message)
    {
        System.Windows.Forms.MethodInvoker invoker = null;
        SingleInstanceArgs args = new SingleInstanceArgs();
        args.Owner = this;
        args.Args = (string[])message.GetMessage();
        if (args.Args.Length == 2)
        {
            if (args.Args[0] == StringResources.LookupString(1477055506) || args.Args[0] == StringResources.LookupString(1477063345))
            {
                if (invoker == null)
                {
                    invoker = new System.Windows.Forms.MethodInvoker(args.AddUrl);
                }

                BeginInvoke(invoker);
            }
        }
    }

    public void HandleMessage(System.EventArgs e)
    {
        Focus();
    }

    private void RefreshListView()
    {
        downloadList.ApplyLayoutSettings();
    }

    private static bool IsCloseRequested()
    {
        return closeRequested;
    }

    private static void SetCloseRequested(bool value)
    {
        if (value)
        {
            closeRequestedAt = System.DateTime.Now;
        }

        closeRequested = value;
    }

    public static bool IsIdleTooLong()
    {
        if (!IsCloseRequested())
        {
            return false;
        }

        if ((System.DateTime.Now - closeRequestedAt).TotalSeconds <= 120.0)
        {
            return false;
        }

        return true;
    }

    private void OnExitClick(object? sender, System.EventArgs e)
    {
        ExitApplication();
    }

    private void OnAddUrlsClick(object? sender, System.EventArgs e)
    {
        downloadList.ImportFromDialog();
    }

    private void OnViewOptionClick(object? sender, System.EventArgs e)
    {
        System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = (System.Windows.Forms.ToolStripMenuItem)sender;
        toolStripMenuItem.Checked = !toolStripMenuItem.Checked;
        SettingsStore.GetInstance().SetSorted(viewOptionThreeMenuItem.Checked);
        SettingsStore.GetInstance().SetExpanded(viewOptionTwoMenuItem.Checked);
        SettingsStore.GetInstance().SetCompact(viewOptionOneMenuItem.Checked);
        RefreshListView();
    }

    public static int ToIntSafe(decimal value)
    {
        int num = 2;
        try
        {
            return (int)value;
        }
        catch (System.Exception ex)
        {
            num = 2;
            StreamResolver.WriteLog(ex.ToString());
        }

        return num;
    }

    private static bool FitsScreen(System.Drawing.Size size)
    {
        if (size.Height <= System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
        {
            return size.Width <= System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
        }

        return false;
    }

    private static bool FitsScreenAt(System.Drawing.Point location, System.Drawing.Size size)
    {
        bool result;
        if (location.X < 0 || location.Y < 0)
        {
            result = false;
        }
        else if (location.X + size.Width > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width)
        {
            result = false;
        }
        else if (location.Y + size.Height > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
        {
            result = false;
        }
        else
        {
            result = true;
        }

        return result;
    }

    public static void RestoreWindowBounds(string bounds, System.Windows.Forms.Form form)
    {
        if (string.IsNullOrEmpty(bounds))
        {
            return;
        }

        string[] parts = bounds.Split('|');
        string state = parts[4];
        if (state == StringResources.LookupString(1477055532))
        {
            System.Drawing.Point point = new System.Drawing.Point(int.Parse(parts[0]), int.Parse(parts[1]));
            System.Drawing.Size size = new System.Drawing.Size(int.Parse(parts[2]), int.Parse(parts[3]));
            bool fitsAt = FitsScreenAt(point, size);
            bool fits = FitsScreen(size);
            if (fitsAt && fits)
            {
                form.Location = point;
                form.Size = size;
                form.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                form.WindowState = System.Windows.Forms.FormWindowState.Normal;
                return;
            }

            if (fits)
            {
                form.Size = size;
                return;
            }
        }
        else if (state == StringResources.LookupString(1477055545))
        {
            form.Location = new System.Drawing.Point(100, 100);
            form.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            form.WindowState = System.Windows.Forms.FormWindowState.Maximized;
        }
    }

    private void OnMainFormClosing(object? sender, System.Windows.Forms.FormClosingEventArgs e)
    {
        if (!IsCloseRequested())
        {
            Visible = false;
            e.Cancel = true;
            return;
        }

        if (RefreshTimer != null)
        {
            try
            {
                RefreshTimer.Dispose();
                RefreshTimer = null;
            }
            catch
            {
            }
        }

        SettingsStore.GetInstance().SetMode(ToIntSafe(downloadThreadsUpDown.Value).ToString());
        SettingsStore.GetInstance().SetSkin(saveFolderTextBox.Text);
        SettingsStore.GetInstance().SetShortcut(ToIntSafe(formatComboBox.SelectedIndex).ToString());
        StreamResolver.SetFinished();
        StreamResolver.StopRunning();
        SettingsStore.GetInstance().Refresh();
        SettingsStore.GetInstance().SetSuffix(FormatWindowBounds(this));
        SettingsStore.GetInstance().Refresh();
        Dispose();
        try
        {
            System.Threading.Thread[] threads;
            lock (SharedLocks.SyncRoot)
            {
                threads = SharedLocks.NoticeThreads.ToArray();
            }
            foreach (System.Threading.Thread item in threads)
            {
                try
                {
                    if (item.IsAlive)
                    {
                        item.Abort();
                    }
                }
                catch
                {
                }
            }
        }
        catch
        {
        }
    }

    public static string FormatWindowBounds(System.Windows.Forms.Form form)
    {
        return form.Location.X + StringResources.LookupString(1477055689) + form.Location.Y + StringResources.LookupString(1477055689) + form.Size.Width + StringResources.LookupString(1477055689) + form.Size.Height + StringResources.LookupString(1477055689) + form.WindowState;
    }

    private void OnShowHideClick(object? sender, System.EventArgs e)
    {
        ToggleWindow();
    }

    public void ToggleWindow()
    {
        if (Visible)
        {
            HideWindow();
        }
        else
        {
            ShowWindow();
        }
    }

    public void ShowWindow()
    {
        Visible = true;
        ShowInTaskbar = true;
    }

    public void HideWindow()
    {
        Visible = false;
    }

    public static bool IsRunningInDebug()
    {
        return StreamResolver.HasCommandLineArg(StringResources.LookupString(1477055681)!);
    }

    public void ExitApplication()
    {
        SetCloseRequested(true);
        StreamResolver.StopRunning();
        Close();
    }

    public static void RelaunchProcess()
    {
        System.Diagnostics.Process process = new System.Diagnostics.Process();
        process.StartInfo.Verb = StringResources.LookupString(1477062448);
        process.StartInfo.CreateNoWindow = true;
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.Arguments = StringResources.LookupString(1477055711) + System.Diagnostics.Process.GetCurrentProcess().Id + StringResources.LookupString(1477055726) + System.Windows.Forms.Application.ExecutablePath + StringResources.LookupString(1477060820);
        string currentDirectory = System.IO.Directory.GetCurrentDirectory();
        process.StartInfo.FileName = StringResources.LookupString(1477055719);
        process.StartInfo.WorkingDirectory = currentDirectory;
        process.Start();
    }

    private void OnTrayMouseClick(object? sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (e.Button == System.Windows.Forms.MouseButtons.Left)
        {
            MyDownloader.Core.RemoteFileInfo.LoadingForm.ForceHidden(false);
            if (reopenPending)
            {
                reopenPending = false;
                if (SettingsStore.GetInstance().GetEditable())
                {
                    if (WorkerThreads.IsRestartReady())
                    {
                        ExitApplication();
                        RelaunchProcess();
                    }
                }
                else if (SettingsStore.GetInstance().GetWrapped())
                {
                    ExitApplication();
                    RelaunchProcess();
                }
            }

            showOnStart = true;
            ToggleWindow();
        }
    }

    private void OnNewBatchClick(object? sender, System.EventArgs e)
    {
        downloadList.ShowVideoDialog();
    }

    private void OnFileImportClick(object? sender, System.EventArgs e)
    {
        downloadList.AddUrlFromDialog();
    }

    private void OnMoveUpClick(object? sender, System.EventArgs e)
    {
        downloadList.MoveSelectedUp();
    }

    private void OnMoveDownClick(object? sender, System.EventArgs e)
    {
        downloadList.MoveSelectedDown();
    }

    private void OnSpeedLimitSettingsClick(object? sender, System.EventArgs e)
    {
        ((SpeedLimitUIExtension)speedLimit.UIExtension!).ShowSpeedLimitDialog();
    }

    private void OnSpeedLimitToggleClick(object? sender, System.EventArgs e)
    {
        speedLimit.Parameters.SetEnabled(speedLimitEnabledMenuItem.Checked);
    }

    private void OnStatusMenuOpening(object? sender, System.ComponentModel.CancelEventArgs e)
    {
        speedLimitEnabledMenuItem.Checked = speedLimit.Parameters.GetEnabled();
    }

    private void OnSelectAllClick(object? sender, System.EventArgs e)
    {
        downloadList.SelectAllItems();
    }

    private void OnMonitorMenuClick(object? sender, System.EventArgs e)
    {
        monitorCheckBox.Checked = monitorMenuItem.Checked;
        downloadList.SetClipboardMonitoringEnabled(monitorMenuItem.Checked);
    }

    private void OnTrayMenuOpening(object? sender, System.ComponentModel.CancelEventArgs e)
    {
        monitorMenuItem.Checked = downloadList.IsClipboardMonitoringEnabled();
        monitorCheckBox.Checked = downloadList.IsClipboardMonitoringEnabled();
    }

    private void OnDownloadListLoad(object? sender, System.EventArgs e)
    {
    }

    private void OnFileMenuClick(object? sender, System.EventArgs e)
    {
    }

    private void OnMainMenuItemClicked(object? sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
    {
    }

    private void OnStatusTabChanged(FarsiLibrary.Win.TabStripItemChangedEventArgs e)
    {
    }

    private void OnFormatIndexChanged(object? sender, System.EventArgs e)
    {
    }

    private void OnFormatValueChanged(object? sender, System.EventArgs e)
    {
        ApplyFormatExtension();
    }

    private void ApplyFormatExtension()
    {
        string? text = fileNameOverride;
        if (!string.IsNullOrEmpty(text))
        {
            text = System.IO.Path.ChangeExtension(text, StringResources.LookupString(1477062156)! + formatComboBox.Items[formatComboBox.SelectedIndex].ToString().ToLower());
            fileNameOverride = text;
        }
    }

    private void ApplyFormatExtension(string fileName)
    {
        string name = fileName;
        if (!string.IsNullOrEmpty(name))
        {
            name = System.IO.Path.ChangeExtension(name, StringResources.LookupString(1477062156)! + formatComboBox.Items[formatComboBox.SelectedIndex].ToString().ToLower());
            fileNameOverride = name;
        }
    }

    public static bool IsAbsoluteUri(string? text)
    {
        bool result = true;
        try
        {
            new System.Uri(text);
        }
        catch (System.Exception ex)
        {
            result = false;
            StreamResolver.WriteLog(ex.ToString());
        }

        return result;
    }

    private void OnSingleTabChanged(object? sender, System.EventArgs e)
    {
    }

    private void OnUrlTextChanged(object? sender, System.EventArgs e)
    {
        currentUrl = urlTextBox.Text;
    }

    private void OnUrlTextLengthChanged(object? sender, System.EventArgs e)
    {
        if (urlTextBox.Text.Length > 0)
        {
            downloadButton.Enabled = true;
        }
        else
        {
            downloadButton.Enabled = false;
        }
    }

    private void OnUrlDoubleClick(object? sender, System.EventArgs e)
    {
        urlTextBox.SelectAll();
    }

    private void OnUrlTextEdited(object? sender, System.EventArgs e)
    {
    }

    private void SaveInitialLayout()
    {
        lock (lockObject)
        {
            if (!layoutSaved)
            {
                trialCounterLabel.Location = new System.Drawing.Point(Width - 10 - trialCounterLabel.Width, trialCounterLabel.Location.Y);
                buyLinkLabel.Location = new System.Drawing.Point(Width - 10 - buyLinkLabel.Width, buyLinkLabel.Location.Y);
                trialCounterLocation = trialCounterLabel.Location;
                buyLinkLocation = buyLinkLabel.Location;
                layoutSaved = true;
                initialFormSize = Size;
                downloadButtonLocation = downloadButton.Location;
                batchButtonLocation = batchDownloadButton.Location;
                urlTextSize = urlTextBox.Size;
                saveFolderTextSize = saveFolderTextBox.Size;
                urlPanelSize = urlPanel.Size;
                browseButtonLocation = browseButton.Location;
                formatPanelLocation = formatPanel.Location;
                batchTextSize = batchTextBox.Size;
                columnEightSize = columnLabelEight.Size;
                moveUpButtonLocation = moveUpButton.Location;
                moveDownButtonLocation = moveDownButton.Location;
                columnSevenLocation = columnLabelSeven.Location;
                columnEightLocation = columnLabelEight.Location;
                columnSixSize = columnLabelSix.Size;
            }
        }
    }

    private void OnMainFormResize(object? sender, System.EventArgs e)
    {
        trialCounterLabel.Invalidate();
        trialCounterLabel.Update();
        buyLinkLabel.Invalidate();
        buyLinkLabel.Update();
        int width = urlPanelSize.Width;
        int height = urlPanelSize.Height;
        int growth = Size.Width - initialFormSize.Width;
        width += growth;
        System.Drawing.Size size = new System.Drawing.Size(width, height);
        if (size.Width <= urlPanelSize.Width)
        {
            urlPanel.Size = urlPanelSize;
        }
        else
        {
            urlPanel.Size = size;
        }

        System.Drawing.Point point = formatPanelLocation;
        point.X += Size.Width - initialFormSize.Width;
        if (point.X <= formatPanelLocation.X)
        {
            formatPanel.Location = formatPanelLocation;
        }
        else
        {
            formatPanel.Location = point;
        }

        System.Drawing.Point newColumnSevenLocation = columnSevenLocation;
        newColumnSevenLocation.X += Size.Width - initialFormSize.Width;
        if (newColumnSevenLocation.X <= columnSevenLocation.X)
        {
            columnLabelSeven.Location = columnSevenLocation;
        }
        else
        {
            columnLabelSeven.Location = newColumnSevenLocation;
        }

        System.Drawing.Point newBuyLinkLocation = buyLinkLocation;
        newBuyLinkLocation.X += Size.Width - initialFormSize.Width;
        if (newBuyLinkLocation.X <= buyLinkLocation.X)
        {
            buyLinkLabel.Location = buyLinkLocation;
        }
        else
        {
            buyLinkLabel.Location = newBuyLinkLocation;
        }

        System.Drawing.Point newTrialCounterLocation = trialCounterLocation;
        newTrialCounterLocation.X += Size.Width - initialFormSize.Width;
        if (newTrialCounterLocation.X <= trialCounterLocation.X)
        {
            trialCounterLabel.Location = trialCounterLocation;
        }
        else
        {
            trialCounterLabel.Location = newTrialCounterLocation;
        }

        System.Drawing.Point newColumnEightLocation = columnEightLocation;
        newColumnEightLocation.X += Size.Width - initialFormSize.Width;
        if (newColumnEightLocation.X <= columnEightLocation.X)
        {
            columnLabelEight.Location = columnEightLocation;
        }
        else
        {
            columnLabelEight.Location = newColumnEightLocation;
        }

        System.Drawing.Size newSaveFolderTextSize = saveFolderTextSize;
        newSaveFolderTextSize.Width += Size.Width - initialFormSize.Width;
        if (newSaveFolderTextSize.Width <= saveFolderTextSize.Width)
        {
            saveFolderTextBox.Size = saveFolderTextSize;
        }
        else
        {
            saveFolderTextBox.Size = newSaveFolderTextSize;
        }

        System.Drawing.Size newColumnSixSize = columnSixSize;
        newColumnSixSize.Width += Size.Width - initialFormSize.Width;
        if (newColumnSixSize.Width <= columnSixSize.Width)
        {
            columnLabelSix.Size = columnSixSize;
        }
        else
        {
            columnLabelSix.Size = newColumnSixSize;
        }

        System.Drawing.Size newUrlTextSize = urlTextSize;
        newUrlTextSize.Width += Size.Width - initialFormSize.Width;
        if (newUrlTextSize.Width <= urlTextSize.Width)
        {
            urlTextBox.Size = urlTextSize;
        }
        else
        {
            urlTextBox.Size = newUrlTextSize;
        }

        System.Drawing.Size newBatchTextSize = batchTextSize;
        newBatchTextSize.Width += Size.Width - initialFormSize.Width;
        if (newBatchTextSize.Width <= batchTextSize.Width)
        {
            batchTextBox.Size = batchTextSize;
        }
        else
        {
            batchTextBox.Size = newBatchTextSize;
        }

        System.Drawing.Size newColumnEightSize = columnEightSize;
        newColumnEightSize.Width += Size.Width - initialFormSize.Width;
        if (newColumnEightSize.Width <= columnEightSize.Width)
        {
            columnLabelEight.Size = columnEightSize;
        }
        else
        {
            columnLabelEight.Size = newColumnEightSize;
        }

        System.Drawing.Point newBrowseButtonLocation = browseButtonLocation;
        newBrowseButtonLocation.X += Size.Width - initialFormSize.Width;
        if (newBrowseButtonLocation.X <= browseButtonLocation.X)
        {
            browseButton.Location = browseButtonLocation;
        }
        else
        {
            browseButton.Location = newBrowseButtonLocation;
        }

        System.Drawing.Point newMoveUpButtonLocation = moveUpButtonLocation;
        newMoveUpButtonLocation.X += Size.Width - initialFormSize.Width;
        if (newMoveUpButtonLocation.X <= moveUpButtonLocation.X)
        {
            moveUpButton.Location = moveUpButtonLocation;
        }
        else
        {
            moveUpButton.Location = newMoveUpButtonLocation;
        }

        System.Drawing.Point newMoveDownButtonLocation = moveDownButtonLocation;
        newMoveDownButtonLocation.X += Size.Width - initialFormSize.Width;
        if (newMoveDownButtonLocation.X <= moveDownButtonLocation.X)
        {
            moveDownButton.Location = moveDownButtonLocation;
        }
        else
        {
            moveDownButton.Location = newMoveDownButtonLocation;
        }

        System.Drawing.Point newDownloadButtonLocation = downloadButtonLocation;
        newDownloadButtonLocation.X += Size.Width - initialFormSize.Width;
        if (newDownloadButtonLocation.X <= downloadButtonLocation.X)
        {
            downloadButton.Location = downloadButtonLocation;
        }
        else
        {
            downloadButton.Location = newDownloadButtonLocation;
        }

        System.Drawing.Point newBatchButtonLocation = batchButtonLocation;
        newBatchButtonLocation.X += Size.Width - initialFormSize.Width;
        if (newBatchButtonLocation.X <= batchButtonLocation.X)
        {
            batchDownloadButton.Location = batchButtonLocation;
        }
        else
        {
            batchDownloadButton.Location = newBatchButtonLocation;
        }
    }

    private void OnMainFormResizeBegin(object? sender, System.EventArgs e)
    {
        trialCounterLabel.Invalidate();
        trialCounterLabel.Update();
        buyLinkLabel.Invalidate();
        buyLinkLabel.Update();
    }

    private void OnMainFormResizeEnd(object? sender, System.EventArgs e)
    {
        trialCounterLabel.Invalidate();
        trialCounterLabel.Update();
        buyLinkLabel.Invalidate();
        buyLinkLabel.Update();
    }

    private void OnMainTabChanged(FarsiLibrary.Win.TabStripItemChangedEventArgs e)
    {
    }

    private void OnBatchDownload(object? sender, System.EventArgs e)
    {
        string[]? urls = ExtractUrls(batchTextBox.Text);
        if (urls != null && urls.Length > 0)
        {
            foreach (string url in urls)
            {
                QueueDownload(url, string.Empty, string.Empty, true, batchProxyCheckBox.Checked, false);
            }
        }

        batchDownloadButton.Enabled = false;
        batchTextBox.Text = string.Empty;
    }

    public static string[]? ExtractUrls(string? text)
    {
        try
        {
            System.Text.RegularExpressions.MatchCollection matchCollection = System.Text.RegularExpressions.Regex.Matches(text, StringResources.LookupString(1477055625), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
            string[]? result = null;
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            if (matchCollection.Count > 0)
            {
                for (int i = 0; i < matchCollection.Count; i++)
                {
                    list.Add(matchCollection[i].Groups[StringResources.LookupString(1477051009)!].Value.ToString());
                }

                result = new string[list.Count];
                for (int j = 0; j < list.Count; j++)
                {
                    result[j] = list[j];
                }
            }

            return result;
        }
        catch (System.Exception ex)
        {
            StreamResolver.WriteLog(ex.ToString());
        }

        return null;
    }

    private void OnBatchTextChanged(object? sender, System.EventArgs e)
    {
        string[]? urls = ExtractUrls(batchTextBox.Text);
        if (urls != null && urls.Length > 0)
        {
            batchDownloadButton.Enabled = true;
        }
    }

    private void OnMonitorCheckBoxClick(object? sender, System.EventArgs e)
    {
        monitorMenuItem.Checked = monitorCheckBox.Checked;
        downloadList.SetClipboardMonitoringEnabled(monitorMenuItem.Checked);
    }

    private void OnProxyCheckedChanged(object? sender, System.EventArgs e)
    {
        SetUseProxy(proxyCheckBox.Checked);
        SettingsStore.GetInstance().SetTheme(proxyCheckBox.Checked.ToString());
        SettingsStore.GetInstance().Refresh();
    }

    private void OnBatchProxyClick(object? sender, System.EventArgs e)
    {
        SettingsStore.GetInstance().SetLayout(batchProxyCheckBox.Checked.ToString());
        SettingsStore.GetInstance().Refresh();
    }

    private void OnProxyClick(object? sender, System.EventArgs e)
    {
        downloadList.SetAutoDownloadsActive(proxyCheckBox.Checked);
        SettingsStore.GetInstance().SetTheme(proxyCheckBox.Checked.ToString());
        SetUseProxy(proxyCheckBox.Checked);
        SettingsStore.GetInstance().Refresh();
    }

    private void OnConnectionsChanged(object? sender, System.EventArgs e)
    {
        SettingsStore.GetInstance().SetPrefix(System.Convert.ToInt32(connectionsUpDown.Value).ToString());
        connectionCount = System.Convert.ToInt32(connectionsUpDown.Value);
        SettingsStore.GetInstance().Refresh();
    }

    private void OnPortsChanged(object? sender, System.EventArgs e)
    {
        SettingsStore.GetInstance().SetTemplate(System.Convert.ToInt32(portsUpDown.Value).ToString());
        portCount = System.Convert.ToInt32(portsUpDown.Value);
        SettingsStore.GetInstance().Refresh();
    }

    private void OnProxyCheckStateChanged(object? sender, System.EventArgs e)
    {
    }

    private void OnDownloadButtonClick(object? sender, System.EventArgs e)
    {
    }

    private void OnBrowseClick(object? sender, System.EventArgs e)
    {
        OnBrowseFolder(sender, e);
    }

    private void OnBatchButtonClick(object? sender, System.EventArgs e)
    {
        if (SettingsStore.GetInstance().GetFiltered())
        {
            OnBatchDownload(sender, e);
        }
        else
        {
            StartWatchdog();
        }
    }

    private void OnMoveUpButtonClick(object? sender, System.EventArgs e)
    {
        downloadList.MoveSelectedUp();
    }

    private void OnMoveDownButtonClick(object? sender, System.EventArgs e)
    {
        downloadList.MoveSelectedDown();
    }

    private void OnRemoveButtonClick(object? sender, System.EventArgs e)
    {
        downloadList.RemoveSelectedDownloads();
    }

    private void OnRemoveCompletedButtonClick(object? sender, System.EventArgs e)
    {
        downloadList.RemoveCompleted();
    }

    private void OnSelectAllButtonClick(object? sender, System.EventArgs e)
    {
        downloadList.SelectAllItems();
    }

    private void OnPauseButtonClick(object? sender, System.EventArgs e)
    {
        downloadList.PauseSelections(true);
    }

    private void OnStartButtonClick(object? sender, System.EventArgs e)
    {
        downloadList.StartSelections();
    }

    public void OnHandleCreated(object? sender, System.EventArgs e)
    {
        handleCreated = true;
    }

    private void OnLoginTextClick(object? sender, System.EventArgs e)
    {
        if (loginTextBox.Text == StringResources.LookupString(1477055639))
        {
            loginTextBox.Text = string.Empty;
            loginTextBox.ForeColor = System.Drawing.Color.Black;
        }
    }

    private void OnLoginTextLeave(object? sender, System.EventArgs e)
    {
        if (loginTextBox.Text.Length <= 0)
        {
            loginTextBox.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            loginTextBox.Text = StringResources.LookupString(1477055639);
        }
    }

    private void OnPasswordLeave(object? sender, System.EventArgs e)
    {
        if (passwordTextBox.Text.Length <= 0)
        {
            passwordTextBox.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            passwordTextBox.Text = StringResources.LookupString(1477055675);
            passwordTextBox.PasswordChar = passwordChar;
        }
    }

    private void OnPasswordClick(object? sender, System.EventArgs e)
    {
        if (passwordTextBox.Text.ToLower() == StringResources.LookupString(1477055675)!.ToLower())
        {
            passwordTextBox.Text = string.Empty;
            passwordTextBox.PasswordChar = '*';
            passwordTextBox.ForeColor = System.Drawing.Color.Black;
        }
    }

    private static void RunHiddenForm()
    {
        bool started = false;
        try
        {
            if (hiddenFormCount != 0)
            {
                return;
            }

            hiddenFormCount++;
            started = true;
            HiddenApplicationForm value = new HiddenApplicationForm();
            System.Windows.Forms.Application.Run(value);
        }
        catch (System.Threading.ThreadAbortException)
        {
        }
        catch
        {
        }
        finally
        {
            if (started)
            {
                hiddenFormCount--;
            }
        }
    }

    private static void WatchHiddenForm(object thread)
    {
        try
        {
            while (((System.Threading.Thread)thread).IsAlive)
            {
                if (!StreamResolver.GetIsRunning())
                {
                    ((System.Threading.Thread)thread).Abort();
                    break;
                }
            }
        }
        catch (System.Threading.ThreadAbortException)
        {
        }
        catch
        {
        }
    }

    public void StartWatchdog()
    {
        System.Threading.Thread thread = new System.Threading.Thread(RunHiddenForm);
        thread.Start();
        System.Threading.Thread thread2 = new System.Threading.Thread(WatchHiddenForm);
        thread2.Start(thread);
    }

    private int CheckLogin(string user, ref bool failed, string password)
    {
        int result = 0;
        failed = false;
        try
        {
            string text = StreamResolver.DownloadHelpers.GetPageContent(StringResources.LookupString(1477055306) + System.Web.HttpUtility.UrlEncode(user) + StringResources.LookupString(1477053077) + System.Web.HttpUtility.UrlEncode(password), string.Empty, true);
            if (text == null || text.Length <= 0 || (text != StringResources.LookupString(1477064213) && text != StringResources.LookupString(1477064239) && text != StringResources.LookupString(1477055349)))
            {
                failed = true;
                System.Windows.Forms.MessageBox.Show(StringResources.LookupString(1477055246));
            }

            if (text == StringResources.LookupString(1477064213))
            {
                result = 1;
            }

            if (text == StringResources.LookupString(1477055349))
            {
                result = 2;
            }
        }
        catch
        {
        }

        return result;
    }

    private string CreateInstallKey()
    {
        System.IO.File.CreateText(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + StringResources.LookupString(1477064248)).Close();
        string text = fg.azk(ff.Alphanumeric);
        try
        {
            System.IO.File.WriteAllText(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + StringResources.LookupString(1477064248), MarkerA.Encrypt(text, true));
        }
        catch (System.Exception)
        {
        }

        System.DateTime creationTime = System.IO.File.GetCreationTime(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + StringResources.LookupString(1477064248));
        string value = creationTime.ToString();
        value = MarkerA.Encrypt(value, true);
        SettingsStore.GetInstance().SetLocale(value);
        return text;
    }

    private bool RegisterLogin(string user, string password)
    {
        bool flag = false;
        string text = StreamResolver.DownloadHelpers.GetPageContent(StringResources.LookupString(1477055428) + System.Web.HttpUtility.UrlEncode(user), string.Empty, true);
        if (text != StringResources.LookupString(1477064213) && text != StringResources.LookupString(1477064239))
        {
            flag = true;
        }

        if (text == StringResources.LookupString(1477064213))
        {
            flag = true;
        }

        if (!flag)
        {
            LoginDialog dialog = new LoginDialog
            {
                ContactName = user,
                ContactEmail = password
            };
            System.Windows.Forms.DialogResult dialogResult = dialog.ShowDialog();
            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                flag = true;
            }
        }

        if (flag)
        {
            string text2 = CreateInstallKey();
            StreamResolver.DownloadHelpers.GetPageContent(StringResources.LookupString(1477055362) + System.Web.HttpUtility.UrlEncode(user) + StringResources.LookupString(1477055051) + System.Web.HttpUtility.UrlEncode(text2) + StringResources.LookupString(1477053077) + System.Web.HttpUtility.UrlEncode(password), string.Empty, true);
        }

        return flag;
    }

    private void ReportInstallSource(string? user)
    {
        try
        {
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser;
            registryKey = registryKey.OpenSubKey(StringResources.LookupString(1477059269), writable: false);
            if (registryKey != null)
            {
                string? text = (string?)registryKey.GetValue(StringResources.LookupString(1477055067)!);
                if (text != null && text.Length > 0)
                {
                    text = System.IO.Path.GetFileName(text);
                    if (text != null && text.Length > 0)
                    {
                        text = System.Web.HttpUtility.UrlEncode(text);
                        user = System.Web.HttpUtility.UrlEncode(user);
                        string requestUrl = StringResources.LookupString(1477055060) + user + StringResources.LookupString(1477055007) + text;
                        StreamResolver.DownloadHelpers.GetPageContent(requestUrl, string.Empty, true);
                    }
                }
            }
        }
        catch
        {
        }
    }

    private void OnLoginClick(object? sender, System.EventArgs e)
    {
        string text = loginTextBox.Text;
        bool failed = false;
        int num = CheckLogin(text, ref failed, passwordTextBox.Text);
        if (num == 1)
        {
            string text2 = passwordTextBox.Text;
            if (text2 == defaultSavePath)
            {
                text2 = StringResources.LookupString(1477055018);
            }

            if (RegisterLogin(text, text2))
            {
                loginButton.Enabled = false;
                loginButton.Visible = false;
                loginTextBox.Visible = false;
                loginLabel.Visible = false;
                loginPanel.Visible = false;
                loggedInPanel.Visible = true;
                loggedInUserLabel.Text = text;
                Text = StringResources.LookupString(1477055578);
                SettingsStore.GetInstance().SetFiltered(true);
                SettingsStore.GetInstance().SetEncoding(text);
                loggedIn = true;
                ReportInstallSource(text);
                SettingsStore.GetInstance().Refresh();
            }

            return;
        }

        if (!failed)
        {
            if (num == 0)
            {
                StartWatchdog();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(StringResources.LookupString(1477055012));
            }
        }

        loginTextBox.ForeColor = System.Drawing.SystemColors.InactiveCaption;
        loginTextBox.Text = StringResources.LookupString(1477055639);
        loginButton.Enabled = false;
        passwordTextBox.ForeColor = System.Drawing.SystemColors.InactiveCaption;
        passwordTextBox.Text = StringResources.LookupString(1477055183);
        passwordTextBox.PasswordChar = '\0';
        Text = StringResources.LookupString(1477055198);
    }

    private static string EmptyIfNull(string? text)
    {
        if (text != null)
        {
            return text;
        }

        return string.Empty;
    }

    public static bool IsValidUrlText(string? text)
    {
        text = EmptyIfNull(text);
        string pattern = StringResources.LookupString(1477055220);
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pattern);
        if (regex.IsMatch(text))
        {
            return true;
        }

        return false;
    }

    private void OnLoginTextChanged(object? sender, System.EventArgs e)
    {
        if (IsValidUrlText(loginTextBox.Text))
        {
            loginButton.Enabled = true;
        }
        else
        {
            loginButton.Enabled = false;
        }
    }

    private void OnStatusTabPaint(object? sender, System.Windows.Forms.PaintEventArgs e)
    {
        trialCounterLabel.Invalidate();
        trialCounterLabel.Update();
    }

    private void OnBuyLinkClick(object? sender, System.EventArgs e)
    {
        System.Diagnostics.Process.Start(StringResources.LookupString(1477054832));
    }

    private void OnFormVisibleChanged(object? sender, System.EventArgs e)
    {
        if (Visible && firstShow)
        {
            firstShow = false;
        }
    }

    protected override void Dispose(bool disposing)
    {
        MyDownloader.Core.RemoteFileInfo.LoadingForm.SetMainTextDel(StringResources.LookupString(1477054776));
        MyDownloader.Core.RemoteFileInfo.LoadingForm.SetSmallTextDel(string.Empty);
        MyDownloader.Core.RemoteFileInfo.LoadingForm.ShowDel();
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
        MyDownloader.Core.RemoteFileInfo.LoadingForm.HideDel();
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        statusTimer = new System.Windows.Forms.Timer(components);
        trayIcon = new System.Windows.Forms.NotifyIcon(components);
        trayMenu = new System.Windows.Forms.ContextMenuStrip(components);
        monitorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        traySeparator = new System.Windows.Forms.ToolStripSeparator();
        trayExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        addUrlsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        spareSeparatorThree = new System.Windows.Forms.ToolStripSeparator();
        showHideMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        spareSeparatorFour = new System.Windows.Forms.ToolStripSeparator();
        spareSeparatorOne = new System.Windows.Forms.ToolStripSeparator();
        pauseAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        spareSeparatorTwo = new System.Windows.Forms.ToolStripSeparator();
        aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        newDownloadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        mainMenu = new System.Windows.Forms.MenuStrip();
        fileMenu = new System.Windows.Forms.ToolStripMenuItem();
        fileNewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        fileNewBatchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        fileImportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        fileSeparator = new System.Windows.Forms.ToolStripSeparator();
        fileExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        editMenu = new System.Windows.Forms.ToolStripMenuItem();
        deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        removeCompletedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        editSeparatorOne = new System.Windows.Forms.ToolStripSeparator();
        selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        propertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        editSeparatorTwo = new System.Windows.Forms.ToolStripSeparator();
        editAboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        viewMenu = new System.Windows.Forms.ToolStripMenuItem();
        viewOptionOneMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        viewOptionTwoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        viewOptionThreeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        helpMenu = new System.Windows.Forms.ToolStripMenuItem();
        helpMenuItemOne = new System.Windows.Forms.ToolStripMenuItem();
        helpMenuItemTwo = new System.Windows.Forms.ToolStripMenuItem();
        helpSeparator = new System.Windows.Forms.ToolStripSeparator();
        optionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        addUrlsMenuItemTwo = new System.Windows.Forms.ToolStripMenuItem();
        spareSeparatorFive = new System.Windows.Forms.ToolStripSeparator();
        spareTabItemOne = new FarsiLibrary.Win.FATabStripItem();
        statusStrip = new System.Windows.Forms.StatusStrip();
        statusContextMenu = new System.Windows.Forms.ContextMenuStrip(components);
        speedLimitSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        speedLimitEnabledMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
        speedLabel = new System.Windows.Forms.ToolStripStatusLabel();
        urlLabel = new System.Windows.Forms.Label();
        urlTextBox = new System.Windows.Forms.TextBox();
        urlPanel = new System.Windows.Forms.Panel();
        browseButton = new System.Windows.Forms.Button();
        saveFolderLabel = new System.Windows.Forms.Label();
        saveFolderTextBox = new System.Windows.Forms.TextBox();
        formatPanel = new System.Windows.Forms.Panel();
        formatComboBox = new System.Windows.Forms.ComboBox();
        formatLabel = new System.Windows.Forms.Label();
        statusTabStrip = new FarsiLibrary.Win.FATabStrip();
        downloadsTabItem = new FarsiLibrary.Win.FATabStripItem();
        downloadsSplit = new System.Windows.Forms.SplitContainer();
        columnLabelSix = new System.Windows.Forms.Label();
        columnLabelEight = new System.Windows.Forms.Label();
        columnLabelSeven = new System.Windows.Forms.Label();
        columnLabelEdge = new System.Windows.Forms.Label();
        columnLabelFive = new System.Windows.Forms.Label();
        columnLabelFour = new System.Windows.Forms.Label();
        columnLabelThree = new System.Windows.Forms.Label();
        columnLabelTwo = new System.Windows.Forms.Label();
        columnLabelOne = new System.Windows.Forms.Label();
        moveDownButton = new ImageButton();
        moveUpButton = new ImageButton();
        removeCompletedButton = new ImageButton();
        selectAllButton = new ImageButton();
        removeButton = new ImageButton();
        pauseButton = new ImageButton();
        startButton = new ImageButton();
        downloadList = new DownloadListView();
        spareTabStrip = new FarsiLibrary.Win.FATabStrip();
        spareTabItemTwo = new FarsiLibrary.Win.FATabStripItem();
        mainTabStrip = new FarsiLibrary.Win.FATabStrip();
        singleTabItem = new FarsiLibrary.Win.FATabStripItem();
        singlePanel = new System.Windows.Forms.Panel();
        downloadButton = new System.Windows.Forms.Button();
        batchTabItem = new FarsiLibrary.Win.FATabStripItem();
        batchPanel = new System.Windows.Forms.Panel();
        batchDownloadButton = new System.Windows.Forms.Button();
        batchLabel = new System.Windows.Forms.Label();
        batchProxyCheckBox = new System.Windows.Forms.CheckBox();
        batchTextBox = new System.Windows.Forms.TextBox();
        settingsTabItem = new FarsiLibrary.Win.FATabStripItem();
        loggedInPanel = new System.Windows.Forms.Panel();
        loggedInUserLabel = new System.Windows.Forms.Label();
        loggedInLabel = new System.Windows.Forms.Label();
        loginPanel = new System.Windows.Forms.Panel();
        passwordTextBox = new System.Windows.Forms.TextBox();
        loginButton = new System.Windows.Forms.Button();
        loginTextBox = new System.Windows.Forms.TextBox();
        loginLabel = new System.Windows.Forms.Label();
        portsPanel = new System.Windows.Forms.Panel();
        portsUpDown = new System.Windows.Forms.NumericUpDown();
        portsLabel = new System.Windows.Forms.Label();
        connectionsPanel = new System.Windows.Forms.Panel();
        connectionsUpDown = new System.Windows.Forms.NumericUpDown();
        connectionsLabel = new System.Windows.Forms.Label();
        proxyCheckBox = new System.Windows.Forms.CheckBox();
        monitorCheckBox = new System.Windows.Forms.CheckBox();
        downloadThreadsPanel = new System.Windows.Forms.Panel();
        downloadThreadsUpDown = new System.Windows.Forms.NumericUpDown();
        downloadThreadsLabel = new System.Windows.Forms.Label();
        spareLabelThree = new TransparentLabel();
        spareTabItemThree = new FarsiLibrary.Win.FATabStripItem();
        folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
        spareTabItemFour = new FarsiLibrary.Win.FATabStripItem();
        spareTabItemFive = new FarsiLibrary.Win.FATabStripItem();
        backgroundWorker = new System.ComponentModel.BackgroundWorker();
        trialCounterLabel = new TransparentLabel();
        spareLabelOne = new TransparentLabel();
        spareLinkLabel = new TransparentLabel();
        spareLabelTwo = new TransparentLabel();
        buyLinkLabel = new TransparentLabel();
        trayMenu.SuspendLayout();
        statusContextMenu.SuspendLayout();
        urlPanel.SuspendLayout();
        formatPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)statusTabStrip).BeginInit();
        ((System.Windows.Forms.Control)statusTabStrip).SuspendLayout();
        ((System.Windows.Forms.Control)downloadsTabItem).SuspendLayout();
        downloadsSplit.Panel1.SuspendLayout();
        downloadsSplit.Panel2.SuspendLayout();
        downloadsSplit.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)spareTabStrip).BeginInit();
        ((System.ComponentModel.ISupportInitialize)mainTabStrip).BeginInit();
        ((System.Windows.Forms.Control)mainTabStrip).SuspendLayout();
        ((System.Windows.Forms.Control)singleTabItem).SuspendLayout();
        singlePanel.SuspendLayout();
        ((System.Windows.Forms.Control)batchTabItem).SuspendLayout();
        batchPanel.SuspendLayout();
        ((System.Windows.Forms.Control)settingsTabItem).SuspendLayout();
        loggedInPanel.SuspendLayout();
        loginPanel.SuspendLayout();
        portsPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)portsUpDown).BeginInit();
        connectionsPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)connectionsUpDown).BeginInit();
        downloadThreadsPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)downloadThreadsUpDown).BeginInit();
        SuspendLayout();
        statusTimer.Enabled = true;
        statusTimer.Interval = 2500;
        statusTimer.Tick += OnStatusTimerTick;
        trayIcon.ContextMenuStrip = trayMenu;
        trayIcon.Text = StringResources.LookupString(1477054926);
        trayIcon.Visible = true;
        trayIcon.MouseClick += OnTrayMouseClick;
        trayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[3] { monitorMenuItem, traySeparator, trayExitMenuItem });
        trayMenu.Name = StringResources.LookupString(1477054928);
        trayMenu.Size = new System.Drawing.Size(190, 54);
        trayMenu.Opening += OnTrayMenuOpening;
        monitorMenuItem.CheckOnClick = true;
        monitorMenuItem.Name = StringResources.LookupString(1477054972);
        monitorMenuItem.Size = new System.Drawing.Size(189, 22);
        monitorMenuItem.Text = StringResources.LookupString(1477054871);
        monitorMenuItem.Click += OnMonitorMenuClick;
        traySeparator.Name = StringResources.LookupString(1477054898);
        traySeparator.Size = new System.Drawing.Size(186, 6);
        trayExitMenuItem.Name = StringResources.LookupString(1477054557);
        trayExitMenuItem.Size = new System.Drawing.Size(189, 22);
        trayExitMenuItem.Text = StringResources.LookupString(1477054586);
        trayExitMenuItem.Click += OnExitClick;
        addUrlsMenuItem.Name = StringResources.LookupString(1477054581);
        addUrlsMenuItem.Size = new System.Drawing.Size(197, 22);
        addUrlsMenuItem.Text = StringResources.LookupString(1477054510);
        addUrlsMenuItem.Click += OnAddUrlsClick;
        spareSeparatorThree.Name = StringResources.LookupString(1477054666);
        spareSeparatorThree.Size = new System.Drawing.Size(194, 6);
        showHideMenuItem.Name = StringResources.LookupString(1477054677);
        showHideMenuItem.Size = new System.Drawing.Size(197, 22);
        showHideMenuItem.Text = StringResources.LookupString(1477054709);
        showHideMenuItem.Click += OnShowHideClick;
        spareSeparatorFour.Name = StringResources.LookupString(1477054597);
        spareSeparatorFour.Size = new System.Drawing.Size(194, 6);
        spareSeparatorOne.Name = StringResources.LookupString(1477054639);
        spareSeparatorOne.Size = new System.Drawing.Size(194, 6);
        pauseAllMenuItem.Name = StringResources.LookupString(1477058378);
        pauseAllMenuItem.Size = new System.Drawing.Size(197, 22);
        pauseAllMenuItem.Text = StringResources.LookupString(1477058410);
        pauseAllMenuItem.Click += OnPauseAllClick;
        spareSeparatorTwo.Name = StringResources.LookupString(1477058426);
        spareSeparatorTwo.Size = new System.Drawing.Size(194, 6);
        aboutMenuItem.Name = StringResources.LookupString(1477058309);
        aboutMenuItem.Size = new System.Drawing.Size(197, 22);
        aboutMenuItem.Text = StringResources.LookupString(1477058341);
        aboutMenuItem.Click += OnAboutClick;
        newDownloadMenuItem.Name = StringResources.LookupString(1477058358);
        newDownloadMenuItem.Size = new System.Drawing.Size(197, 22);
        newDownloadMenuItem.Text = StringResources.LookupString(1477053906);
        newDownloadMenuItem.Click += OnNewDownloadClick;
        mainMenu.Location = new System.Drawing.Point(0, 0);
        mainMenu.Name = StringResources.LookupString(1477058538);
        mainMenu.Size = new System.Drawing.Size(541, 24);
        mainMenu.TabIndex = 0;
        mainMenu.Text = StringResources.LookupString(1477058557);
        mainMenu.Visible = false;
        mainMenu.ItemClicked += OnMainMenuItemClicked;
        fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { fileNewMenuItem, fileNewBatchMenuItem, fileImportMenuItem, fileSeparator, fileExitMenuItem });
        fileMenu.Name = StringResources.LookupString(1477058446);
        fileMenu.Size = new System.Drawing.Size(37, 20);
        fileMenu.Text = StringResources.LookupString(1477053501);
        fileMenu.Click += OnFileMenuClick;
        fileNewMenuItem.Name = StringResources.LookupString(1477058474);
        fileNewMenuItem.ShortcutKeys = System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control;
        fileNewMenuItem.Size = new System.Drawing.Size(272, 22);
        fileNewMenuItem.Text = StringResources.LookupString(1477053906);
        fileNewMenuItem.Click += OnNewDownloadClick;
        fileNewBatchMenuItem.Name = StringResources.LookupString(1477058126);
        fileNewBatchMenuItem.ShortcutKeys = System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
        fileNewBatchMenuItem.Size = new System.Drawing.Size(272, 22);
        fileNewBatchMenuItem.Text = StringResources.LookupString(1477058150);
        fileNewBatchMenuItem.Click += OnNewBatchClick;
        fileImportMenuItem.Name = StringResources.LookupString(1477058050);
        fileImportMenuItem.Size = new System.Drawing.Size(272, 22);
        fileImportMenuItem.Text = StringResources.LookupString(1477058108);
        fileImportMenuItem.Click += OnFileImportClick;
        fileSeparator.Name = StringResources.LookupString(1477053944);
        fileSeparator.Size = new System.Drawing.Size(269, 6);
        fileExitMenuItem.Name = StringResources.LookupString(1477058246);
        fileExitMenuItem.Size = new System.Drawing.Size(272, 22);
        fileExitMenuItem.Text = StringResources.LookupString(1477054586);
        fileExitMenuItem.Click += OnExitClick;
        editMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[7] { deleteMenuItem, removeCompletedMenuItem, editSeparatorOne, selectAllMenuItem, propertiesMenuItem, editSeparatorTwo, editAboutMenuItem });
        editMenu.Name = StringResources.LookupString(1477058274);
        editMenu.Size = new System.Drawing.Size(39, 20);
        editMenu.Text = StringResources.LookupString(1477058190);
        deleteMenuItem.Name = StringResources.LookupString(1477054007);
        deleteMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
        deleteMenuItem.Size = new System.Drawing.Size(235, 22);
        deleteMenuItem.Text = StringResources.LookupString(1477054165);
        deleteMenuItem.Click += OnDeleteClick;
        removeCompletedMenuItem.Name = StringResources.LookupString(1477058201);
        removeCompletedMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete | System.Windows.Forms.Keys.Shift;
        removeCompletedMenuItem.Size = new System.Drawing.Size(235, 22);
        removeCompletedMenuItem.Text = StringResources.LookupString(1477058224);
        removeCompletedMenuItem.Click += OnRemoveCompletedClick;
        editSeparatorOne.Name = StringResources.LookupString(1477053997);
        editSeparatorOne.Size = new System.Drawing.Size(232, 6);
        selectAllMenuItem.Name = StringResources.LookupString(1477057863);
        selectAllMenuItem.ShortcutKeys = System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control;
        selectAllMenuItem.Size = new System.Drawing.Size(235, 22);
        selectAllMenuItem.Text = StringResources.LookupString(1477057912);
        selectAllMenuItem.Click += OnSelectAllClick;
        propertiesMenuItem.Name = StringResources.LookupString(1477057801);
        propertiesMenuItem.Size = new System.Drawing.Size(235, 22);
        propertiesMenuItem.Text = StringResources.LookupString(1477053782);
        editSeparatorTwo.Name = StringResources.LookupString(1477057828);
        editSeparatorTwo.Size = new System.Drawing.Size(232, 6);
        editAboutMenuItem.Name = StringResources.LookupString(1477057998);
        editAboutMenuItem.Size = new System.Drawing.Size(235, 22);
        editAboutMenuItem.Text = StringResources.LookupString(1477058341);
        editAboutMenuItem.Click += OnAboutClick;
        viewMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[3] { viewOptionOneMenuItem, viewOptionTwoMenuItem, viewOptionThreeMenuItem });
        viewMenu.Name = StringResources.LookupString(1477058029);
        viewMenu.Size = new System.Drawing.Size(44, 20);
        viewMenu.Text = StringResources.LookupString(1477058038);
        viewOptionOneMenuItem.Name = StringResources.LookupString(1477057921);
        viewOptionOneMenuItem.Size = new System.Drawing.Size(126, 22);
        viewOptionOneMenuItem.Text = StringResources.LookupString(1477051882);
        viewOptionOneMenuItem.Click += OnViewOptionClick;
        viewOptionTwoMenuItem.Name = StringResources.LookupString(1477057953);
        viewOptionTwoMenuItem.Size = new System.Drawing.Size(126, 22);
        viewOptionTwoMenuItem.Text = StringResources.LookupString(1477057600);
        viewOptionTwoMenuItem.Click += OnViewOptionClick;
        viewOptionThreeMenuItem.Name = StringResources.LookupString(1477057630);
        viewOptionThreeMenuItem.Size = new System.Drawing.Size(126, 22);
        viewOptionThreeMenuItem.Text = StringResources.LookupString(1477057658);
        viewOptionThreeMenuItem.Click += OnViewOptionClick;
        helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[4] { helpMenuItemOne, helpMenuItemTwo, helpSeparator, optionsMenuItem });
        helpMenu.Name = StringResources.LookupString(1477057653);
        helpMenu.Size = new System.Drawing.Size(44, 20);
        helpMenu.Text = StringResources.LookupString(1477057553);
        helpMenuItemOne.Name = StringResources.LookupString(1477057580);
        helpMenuItemOne.Size = new System.Drawing.Size(223, 22);
        helpMenuItemOne.Text = StringResources.LookupString(1477057589);
        helpMenuItemTwo.Name = StringResources.LookupString(1477057747);
        helpMenuItemTwo.Size = new System.Drawing.Size(223, 22);
        helpMenuItemTwo.Text = StringResources.LookupString(1477057788);
        helpSeparator.Name = StringResources.LookupString(1477057666);
        helpSeparator.Size = new System.Drawing.Size(220, 6);
        optionsMenuItem.Name = StringResources.LookupString(1477057709);
        optionsMenuItem.Size = new System.Drawing.Size(223, 22);
        optionsMenuItem.Text = StringResources.LookupString(1477057354);
        optionsMenuItem.Click += OnOptionsClick;
        addUrlsMenuItemTwo.Name = StringResources.LookupString(1477057369);
        addUrlsMenuItemTwo.Size = new System.Drawing.Size(272, 22);
        addUrlsMenuItemTwo.Text = StringResources.LookupString(1477054510);
        addUrlsMenuItemTwo.Click += OnAddUrlsClick;
        spareSeparatorFive.Name = StringResources.LookupString(1477057393);
        spareSeparatorFive.Size = new System.Drawing.Size(269, 6);
        spareTabItemOne.CanClose = false;
        spareTabItemOne.IsDrawn = true;
        ((System.Windows.Forms.Control)spareTabItemOne).Name = StringResources.LookupString(1477057307);
        spareTabItemOne.Size = new System.Drawing.Size(539, 305);
        ((System.Windows.Forms.Control)spareTabItemOne).TabIndex = 1;
        spareTabItemOne.Title = StringResources.LookupString(1477057313);
        statusStrip.ContextMenuStrip = statusContextMenu;
        statusStrip.Location = new System.Drawing.Point(0, 425);
        statusStrip.Name = StringResources.LookupString(1477057334);
        statusStrip.Size = new System.Drawing.Size(581, 22);
        statusStrip.TabIndex = 3;
        statusStrip.Text = StringResources.LookupString(1477057334);
        statusContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[2] { speedLimitSettingsMenuItem, speedLimitEnabledMenuItem });
        statusContextMenu.Name = StringResources.LookupString(1477057497);
        statusContextMenu.Size = new System.Drawing.Size(175, 48);
        statusContextMenu.Opening += OnStatusMenuOpening;
        speedLimitSettingsMenuItem.Name = StringResources.LookupString(1477057505);
        speedLimitSettingsMenuItem.Size = new System.Drawing.Size(174, 22);
        speedLimitSettingsMenuItem.Text = StringResources.LookupString(1477057410);
        speedLimitSettingsMenuItem.Click += OnSpeedLimitSettingsClick;
        speedLimitEnabledMenuItem.CheckOnClick = true;
        speedLimitEnabledMenuItem.Name = StringResources.LookupString(1477057430);
        speedLimitEnabledMenuItem.Size = new System.Drawing.Size(174, 22);
        speedLimitEnabledMenuItem.Text = StringResources.LookupString(1477057102);
        speedLimitEnabledMenuItem.Click += OnSpeedLimitToggleClick;
        statusLabel.BackColor = System.Drawing.SystemColors.Control;
        statusLabel.Name = StringResources.LookupString(1477057111);
        statusLabel.Size = new System.Drawing.Size(33, 17);
        statusLabel.Text = StringResources.LookupString(1477057150);
        speedLabel.BackColor = System.Drawing.SystemColors.Control;
        speedLabel.Name = StringResources.LookupString(1477057034);
        speedLabel.Size = new System.Drawing.Size(41, 17);
        speedLabel.Text = StringResources.LookupString(1477057044);
        urlLabel.AutoSize = true;
        urlLabel.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 11f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0, true);
        urlLabel.Location = new System.Drawing.Point(7, 6);
        urlLabel.Name = StringResources.LookupString(1477053202);
        urlLabel.Size = new System.Drawing.Size(85, 18);
        urlLabel.TabIndex = 12;
        urlLabel.Text = StringResources.LookupString(1477057057);
        urlTextBox.Location = new System.Drawing.Point(6, 26);
        urlTextBox.Name = StringResources.LookupString(1477057073);
        urlTextBox.Size = new System.Drawing.Size(346, 24);
        urlTextBox.TabIndex = 13;
        urlTextBox.DoubleClick += OnUrlDoubleClick;
        urlTextBox.TextChanged += OnUrlTextEdited;
        urlPanel.BackColor = System.Drawing.Color.Bisque;
        urlPanel.Controls.Add(urlTextBox);
        urlPanel.Controls.Add(urlLabel);
        urlPanel.Location = new System.Drawing.Point(8, 63);
        urlPanel.Name = StringResources.LookupString(1477057216);
        urlPanel.Size = new System.Drawing.Size(361, 59);
        urlPanel.TabIndex = 14;
        browseButton.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        browseButton.Location = new System.Drawing.Point(294, 32);
        browseButton.Name = StringResources.LookupString(1477051410);
        browseButton.Size = new System.Drawing.Size(75, 23);
        browseButton.TabIndex = 16;
        browseButton.Text = StringResources.LookupString(1477057245);
        browseButton.UseVisualStyleBackColor = true;
        browseButton.Click += OnBrowseClick;
        saveFolderLabel.AutoSize = true;
        saveFolderLabel.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        saveFolderLabel.Location = new System.Drawing.Point(11, 10);
        saveFolderLabel.Name = StringResources.LookupString(1477051869);
        saveFolderLabel.Size = new System.Drawing.Size(218, 14);
        saveFolderLabel.TabIndex = 15;
        saveFolderLabel.Text = StringResources.LookupString(1477057261);
        saveFolderTextBox.Enabled = false;
        saveFolderTextBox.Location = new System.Drawing.Point(8, 31);
        saveFolderTextBox.Name = StringResources.LookupString(1477057158);
        saveFolderTextBox.Size = new System.Drawing.Size(280, 24);
        saveFolderTextBox.TabIndex = 15;
        formatPanel.BackColor = System.Drawing.Color.FromArgb(225, 235, 247);
        formatPanel.Controls.Add(formatComboBox);
        formatPanel.Controls.Add(formatLabel);
        formatPanel.Location = new System.Drawing.Point(396, 3);
        formatPanel.Name = StringResources.LookupString(1477057173);
        formatPanel.Size = new System.Drawing.Size(130, 60);
        formatPanel.TabIndex = 18;
        formatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        formatComboBox.FormattingEnabled = true;
        formatComboBox.Items.AddRange(new object[5] { StringResources.LookupString(1477057186), StringResources.LookupString(1477057212), StringResources.LookupString(1477057206), StringResources.LookupString(1477056833), StringResources.LookupString(1477056859) });
        formatComboBox.Location = new System.Drawing.Point(13, 29);
        formatComboBox.Name = StringResources.LookupString(1477056853);
        formatComboBox.Size = new System.Drawing.Size(98, 24);
        formatComboBox.TabIndex = 17;
        formatComboBox.SelectedIndexChanged += OnFormatIndexChanged;
        formatLabel.AutoSize = true;
        formatLabel.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 10f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        formatLabel.Location = new System.Drawing.Point(11, 5);
        formatLabel.Name = StringResources.LookupString(1477051464);
        formatLabel.Size = new System.Drawing.Size(109, 17);
        formatLabel.TabIndex = 15;
        formatLabel.Text = StringResources.LookupString(1477050906);
        statusTabStrip.AlwaysShowClose = false;
        statusTabStrip.AlwaysShowMenuGlyph = false;
        ((System.Windows.Forms.Control)statusTabStrip).Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        ((System.Windows.Forms.Control)statusTabStrip).Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 8.25f);
        statusTabStrip.Items.AddRange(new FarsiLibrary.Win.FATabStripItem[1] { downloadsTabItem });
        ((System.Windows.Forms.Control)statusTabStrip).Location = new System.Drawing.Point(0, 157);
        ((System.Windows.Forms.Control)statusTabStrip).Name = StringResources.LookupString(1477056869);
        statusTabStrip.SelectedItem = downloadsTabItem;
        statusTabStrip.Size = new System.Drawing.Size(581, 290);
        ((System.Windows.Forms.Control)statusTabStrip).TabIndex = 2;
        ((System.Windows.Forms.Control)statusTabStrip).Text = StringResources.LookupString(1477056887);
        statusTabStrip.TabStripItemSelectionChanged += OnStatusTabChanged;
        ((System.Windows.Forms.Control)statusTabStrip).Paint += OnStatusTabPaint;
        downloadsTabItem.CanClose = false;
        ((System.Windows.Forms.Control)downloadsTabItem).Controls.Add(downloadsSplit);
        downloadsTabItem.IsDrawn = true;
        ((System.Windows.Forms.Control)downloadsTabItem).Name = StringResources.LookupString(1477056775);
        downloadsTabItem.Selected = true;
        downloadsTabItem.Size = new System.Drawing.Size(579, 269);
        ((System.Windows.Forms.Control)downloadsTabItem).TabIndex = 0;
        downloadsTabItem.Title = StringResources.LookupString(1477056813);
        downloadsSplit.Dock = System.Windows.Forms.DockStyle.Fill;
        downloadsSplit.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
        downloadsSplit.IsSplitterFixed = true;
        downloadsSplit.Location = new System.Drawing.Point(0, 0);
        downloadsSplit.Name = StringResources.LookupString(1477056828);
        downloadsSplit.Orientation = System.Windows.Forms.Orientation.Horizontal;
        downloadsSplit.Panel1.BackColor = System.Drawing.Color.FromArgb(211, 226, 243);
        downloadsSplit.Panel1.Controls.Add(columnLabelSix);
        downloadsSplit.Panel1.Controls.Add(columnLabelEight);
        downloadsSplit.Panel1.Controls.Add(columnLabelSeven);
        downloadsSplit.Panel1.Controls.Add(columnLabelEdge);
        downloadsSplit.Panel1.Controls.Add(columnLabelFive);
        downloadsSplit.Panel1.Controls.Add(columnLabelFour);
        downloadsSplit.Panel1.Controls.Add(columnLabelThree);
        downloadsSplit.Panel1.Controls.Add(columnLabelTwo);
        downloadsSplit.Panel1.Controls.Add(columnLabelOne);
        downloadsSplit.Panel1.Controls.Add(moveDownButton);
        downloadsSplit.Panel1.Controls.Add(moveUpButton);
        downloadsSplit.Panel1.Controls.Add(removeCompletedButton);
        downloadsSplit.Panel1.Controls.Add(selectAllButton);
        downloadsSplit.Panel1.Controls.Add(removeButton);
        downloadsSplit.Panel1.Controls.Add(pauseButton);
        downloadsSplit.Panel1.Controls.Add(startButton);
        downloadsSplit.Panel2.Controls.Add(downloadList);
        downloadsSplit.Size = new System.Drawing.Size(579, 269);
        downloadsSplit.SplitterDistance = 75;
        downloadsSplit.TabIndex = 1;
        columnLabelSix.BackColor = System.Drawing.Color.Black;
        columnLabelSix.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 8.25f, System.Drawing.FontStyle.Bold);
        columnLabelSix.ForeColor = System.Drawing.SystemColors.ControlLightLight;
        columnLabelSix.Location = new System.Drawing.Point(312, 59);
        columnLabelSix.Name = StringResources.LookupString(1477056962);
        columnLabelSix.Size = new System.Drawing.Size(96, 16);
        columnLabelSix.TabIndex = 17;
        columnLabelSix.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        columnLabelEight.BackColor = System.Drawing.Color.Black;
        columnLabelEight.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 8.25f, System.Drawing.FontStyle.Bold);
        columnLabelEight.ForeColor = System.Drawing.SystemColors.ControlLightLight;
        columnLabelEight.Location = new System.Drawing.Point(560, 59);
        columnLabelEight.Name = StringResources.LookupString(1477056976);
        columnLabelEight.Size = new System.Drawing.Size(19, 16);
        columnLabelEight.TabIndex = 15;
        columnLabelEight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        columnLabelSeven.BackColor = System.Drawing.Color.Black;
        columnLabelSeven.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 8.25f, System.Drawing.FontStyle.Bold);
        columnLabelSeven.ForeColor = System.Drawing.SystemColors.ControlLightLight;
        columnLabelSeven.Location = new System.Drawing.Point(406, 59);
        columnLabelSeven.Name = StringResources.LookupString(1477057006);
        columnLabelSeven.Size = new System.Drawing.Size(155, 16);
        columnLabelSeven.TabIndex = 14;
        columnLabelSeven.Text = StringResources.LookupString(1477057020);
        columnLabelSeven.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        columnLabelEdge.BackColor = System.Drawing.Color.Black;
        columnLabelEdge.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 8.25f, System.Drawing.FontStyle.Bold);
        columnLabelEdge.ForeColor = System.Drawing.SystemColors.ControlLightLight;
        columnLabelEdge.Location = new System.Drawing.Point(0, 59);
        columnLabelEdge.Name = StringResources.LookupString(1477056921);
        columnLabelEdge.Size = new System.Drawing.Size(15, 16);
        columnLabelEdge.TabIndex = 13;
        columnLabelEdge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        columnLabelFive.BackColor = System.Drawing.Color.Black;
        columnLabelFive.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 8.25f, System.Drawing.FontStyle.Bold);
        columnLabelFive.ForeColor = System.Drawing.SystemColors.ControlLightLight;
        columnLabelFive.Location = new System.Drawing.Point(258, 59);
        columnLabelFive.Name = StringResources.LookupString(1477056919);
        columnLabelFive.Size = new System.Drawing.Size(55, 16);
        columnLabelFive.TabIndex = 12;
        columnLabelFive.Text = StringResources.LookupString(1477056933);
        columnLabelFive.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        columnLabelFour.BackColor = System.Drawing.Color.Black;
        columnLabelFour.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 8.25f, System.Drawing.FontStyle.Bold);
        columnLabelFour.ForeColor = System.Drawing.SystemColors.ControlLightLight;
        columnLabelFour.Location = new System.Drawing.Point(191, 59);
        columnLabelFour.Name = StringResources.LookupString(1477056949);
        columnLabelFour.Size = new System.Drawing.Size(70, 16);
        columnLabelFour.TabIndex = 11;
        columnLabelFour.Text = StringResources.LookupString(1477056579);
        columnLabelFour.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        columnLabelThree.BackColor = System.Drawing.Color.Black;
        columnLabelThree.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 8.25f, System.Drawing.FontStyle.Bold);
        columnLabelThree.ForeColor = System.Drawing.SystemColors.ControlLightLight;
        columnLabelThree.Location = new System.Drawing.Point(137, 59);
        columnLabelThree.Name = StringResources.LookupString(1477056596);
        columnLabelThree.Size = new System.Drawing.Size(54, 16);
        columnLabelThree.TabIndex = 10;
        columnLabelThree.Text = StringResources.LookupString(1477054165);
        columnLabelThree.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        columnLabelTwo.BackColor = System.Drawing.Color.Black;
        columnLabelTwo.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 8.25f, System.Drawing.FontStyle.Bold);
        columnLabelTwo.ForeColor = System.Drawing.SystemColors.ControlLightLight;
        columnLabelTwo.Location = new System.Drawing.Point(66, 59);
        columnLabelTwo.Name = StringResources.LookupString(1477051588);
        columnLabelTwo.Size = new System.Drawing.Size(71, 16);
        columnLabelTwo.TabIndex = 9;
        columnLabelTwo.Text = StringResources.LookupString(1477053969);
        columnLabelTwo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        columnLabelOne.BackColor = System.Drawing.Color.Black;
        columnLabelOne.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 8.25f, System.Drawing.FontStyle.Bold);
        columnLabelOne.ForeColor = System.Drawing.SystemColors.ControlLightLight;
        columnLabelOne.Location = new System.Drawing.Point(8, 59);
        columnLabelOne.Name = StringResources.LookupString(1477051475);
        columnLabelOne.Size = new System.Drawing.Size(58, 16);
        columnLabelOne.TabIndex = 8;
        columnLabelOne.Text = StringResources.LookupString(1477054072);
        columnLabelOne.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        moveDownButton.SetScaledImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477056610)!)!);
        moveDownButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        moveDownButton.Cursor = System.Windows.Forms.Cursors.Hand;
        moveDownButton.SetDisabledImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477056519)!)!);
        moveDownButton.SetHoverImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477056570)!)!);
        moveDownButton.SetGrayed(false);
        moveDownButton.Location = new System.Drawing.Point(480, 2);
        moveDownButton.Name = StringResources.LookupString(1477056730);
        moveDownButton.SetNormalImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477056751)!)!);
        moveDownButton.Size = new System.Drawing.Size(61, 54);
        moveDownButton.SetSize(new System.Drawing.Size(61, 54));
        moveDownButton.TabIndex = 6;
        moveDownButton.Click += OnMoveDownButtonClick;
        moveUpButton.SetScaledImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477056641)!)!);
        moveUpButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        moveUpButton.Cursor = System.Windows.Forms.Cursors.Hand;
        moveUpButton.SetDisabledImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477056678)!)!);
        moveUpButton.SetHoverImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076825)!)!);
        moveUpButton.SetGrayed(false);
        moveUpButton.Location = new System.Drawing.Point(416, 3);
        moveUpButton.Name = StringResources.LookupString(1477076857);
        moveUpButton.SetNormalImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076750)!)!);
        moveUpButton.Size = new System.Drawing.Size(61, 54);
        moveUpButton.SetSize(new System.Drawing.Size(61, 54));
        moveUpButton.TabIndex = 5;
        moveUpButton.Click += OnMoveUpButtonClick;
        removeCompletedButton.SetScaledImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076768)!)!);
        removeCompletedButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        removeCompletedButton.Cursor = System.Windows.Forms.Cursors.Hand;
        removeCompletedButton.SetDisabledImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076933)!)!);
        removeCompletedButton.SetHoverImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076984)!)!);
        removeCompletedButton.SetGrayed(false);
        removeCompletedButton.Location = new System.Drawing.Point(252, 3);
        removeCompletedButton.Name = StringResources.LookupString(1477076888);
        removeCompletedButton.SetNormalImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076909)!)!);
        removeCompletedButton.Size = new System.Drawing.Size(61, 54);
        removeCompletedButton.SetSize(new System.Drawing.Size(61, 54));
        removeCompletedButton.TabIndex = 4;
        removeCompletedButton.Click += OnRemoveCompletedButtonClick;
        selectAllButton.SetScaledImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076559)!)!);
        selectAllButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        selectAllButton.Cursor = System.Windows.Forms.Cursors.Hand;
        selectAllButton.SetDisabledImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076580)!)!);
        selectAllButton.SetHoverImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076487)!)!);
        selectAllButton.SetGrayed(false);
        selectAllButton.Location = new System.Drawing.Point(191, 3);
        selectAllButton.Name = StringResources.LookupString(1477076519);
        selectAllButton.SetNormalImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076684)!)!);
        selectAllButton.Size = new System.Drawing.Size(61, 54);
        selectAllButton.SetSize(new System.Drawing.Size(61, 54));
        selectAllButton.TabIndex = 3;
        selectAllButton.Click += OnSelectAllButtonClick;
        removeButton.SetScaledImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076718)!)!);
        removeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        removeButton.Cursor = System.Windows.Forms.Cursors.Hand;
        removeButton.SetDisabledImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076611)!)!);
        removeButton.SetHoverImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076646)!)!);
        removeButton.SetGrayed(false);
        removeButton.Location = new System.Drawing.Point(130, 3);
        removeButton.Name = StringResources.LookupString(1477076294);
        removeButton.SetNormalImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076331)!)!);
        removeButton.Size = new System.Drawing.Size(61, 54);
        removeButton.SetSize(new System.Drawing.Size(61, 54));
        removeButton.TabIndex = 2;
        removeButton.Click += OnRemoveButtonClick;
        pauseButton.SetScaledImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076237)!)!);
        pauseButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        pauseButton.Cursor = System.Windows.Forms.Cursors.Hand;
        pauseButton.SetDisabledImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076258)!)!);
        pauseButton.SetHoverImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076421)!)!);
        pauseButton.SetGrayed(false);
        pauseButton.Location = new System.Drawing.Point(69, 3);
        pauseButton.Name = StringResources.LookupString(1477076453);
        pauseButton.SetNormalImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076362)!)!);
        pauseButton.Size = new System.Drawing.Size(61, 54);
        pauseButton.SetSize(new System.Drawing.Size(61, 54));
        pauseButton.TabIndex = 1;
        pauseButton.Click += OnPauseButtonClick;
        startButton.SetScaledImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076396)!)!);
        startButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        startButton.Cursor = System.Windows.Forms.Cursors.Hand;
        startButton.SetDisabledImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076033)!)!);
        startButton.SetHoverImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076068)!)!);
        startButton.SetGrayed(false);
        startButton.Location = new System.Drawing.Point(5, 3);
        startButton.Name = StringResources.LookupString(1477075972);
        startButton.SetNormalImage((System.Drawing.Image)componentResourceManager.GetObject(StringResources.LookupString(1477076009)!)!);
        startButton.Size = new System.Drawing.Size(61, 54);
        startButton.SetSize(new System.Drawing.Size(61, 54));
        startButton.TabIndex = 16;
        startButton.Click += OnStartButtonClick;
        downloadList.SetClipboardMonitoringEnabled(false);
        downloadList.Dock = System.Windows.Forms.DockStyle.Fill;
        downloadList.Location = new System.Drawing.Point(0, 0);
        downloadList.Name = StringResources.LookupString(1477076171);
        downloadList.Size = new System.Drawing.Size(579, 190);
        downloadList.TabIndex = 0;
        downloadList.Load += OnDownloadListLoad;
        spareTabStrip.AlwaysShowClose = false;
        spareTabStrip.AlwaysShowMenuGlyph = false;
        ((System.Windows.Forms.Control)spareTabStrip).Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        ((System.Windows.Forms.Control)spareTabStrip).Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 8.25f);
        ((System.Windows.Forms.Control)spareTabStrip).Location = new System.Drawing.Point(0, 0);
        ((System.Windows.Forms.Control)spareTabStrip).Name = StringResources.LookupString(1477076191);
        spareTabStrip.Size = new System.Drawing.Size(350, 300);
        ((System.Windows.Forms.Control)spareTabStrip).TabIndex = 0;
        ((System.Windows.Forms.Control)spareTabStrip).Text = StringResources.LookupString(1477056887);
        spareTabItemTwo.CanClose = false;
        spareTabItemTwo.IsDrawn = true;
        ((System.Windows.Forms.Control)spareTabItemTwo).Name = StringResources.LookupString(1477076193);
        spareTabItemTwo.Selected = true;
        spareTabItemTwo.Size = new System.Drawing.Size(526, 143);
        ((System.Windows.Forms.Control)spareTabItemTwo).TabIndex = 0;
        spareTabItemTwo.Title = StringResources.LookupString(1477056887);
        ((System.Windows.Forms.Control)mainTabStrip).Dock = System.Windows.Forms.DockStyle.Fill;
        ((System.Windows.Forms.Control)mainTabStrip).Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 10f);
        mainTabStrip.Items.AddRange(new FarsiLibrary.Win.FATabStripItem[3] { singleTabItem, batchTabItem, settingsTabItem });
        ((System.Windows.Forms.Control)mainTabStrip).Location = new System.Drawing.Point(0, 0);
        ((System.Windows.Forms.Control)mainTabStrip).Name = StringResources.LookupString(1477076215);
        mainTabStrip.SelectedItem = batchTabItem;
        mainTabStrip.Size = new System.Drawing.Size(581, 447);
        ((System.Windows.Forms.Control)mainTabStrip).TabIndex = 2;
        ((System.Windows.Forms.Control)mainTabStrip).Text = StringResources.LookupString(1477076215);
        mainTabStrip.TabStripItemSelectionChanged += OnMainTabChanged;
        singleTabItem.CanClose = false;
        ((System.Windows.Forms.Control)singleTabItem).Controls.Add(singlePanel);
        singleTabItem.IsDrawn = true;
        ((System.Windows.Forms.Control)singleTabItem).Name = StringResources.LookupString(1477055989);
        singleTabItem.Size = new System.Drawing.Size(579, 426);
        ((System.Windows.Forms.Control)singleTabItem).TabIndex = 0;
        singleTabItem.Title = StringResources.LookupString(1477056887);
        singleTabItem.Changed += OnSingleTabChanged;
        singlePanel.BackColor = System.Drawing.Color.FromArgb(225, 235, 247);
        singlePanel.Controls.Add(saveFolderLabel);
        singlePanel.Controls.Add(browseButton);
        singlePanel.Controls.Add(downloadButton);
        singlePanel.Controls.Add(urlPanel);
        singlePanel.Controls.Add(saveFolderTextBox);
        singlePanel.Controls.Add(formatPanel);
        singlePanel.Dock = System.Windows.Forms.DockStyle.Fill;
        singlePanel.Location = new System.Drawing.Point(0, 0);
        singlePanel.Name = StringResources.LookupString(1477076121);
        singlePanel.Size = new System.Drawing.Size(579, 426);
        singlePanel.TabIndex = 20;
        downloadButton.BackColor = System.Drawing.Color.Bisque;
        downloadButton.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 10f);
        downloadButton.Location = new System.Drawing.Point(401, 89);
        downloadButton.Name = StringResources.LookupString(1477051453);
        downloadButton.Size = new System.Drawing.Size(125, 24);
        downloadButton.TabIndex = 19;
        downloadButton.Text = StringResources.LookupString(1477076118);
        downloadButton.UseVisualStyleBackColor = false;
        downloadButton.Click += OnDownloadButtonClick;
        ((System.Windows.Forms.Control)batchTabItem).Controls.Add(batchPanel);
        batchTabItem.IsDrawn = true;
        ((System.Windows.Forms.Control)batchTabItem).Name = StringResources.LookupString(1477055899);
        batchTabItem.Selected = true;
        batchTabItem.Size = new System.Drawing.Size(579, 426);
        ((System.Windows.Forms.Control)batchTabItem).TabIndex = 1;
        batchTabItem.Title = StringResources.LookupString(1477057313);
        batchPanel.BackColor = System.Drawing.Color.FromArgb(236, 241, 253);
        batchPanel.Controls.Add(batchDownloadButton);
        batchPanel.Controls.Add(batchLabel);
        batchPanel.Controls.Add(batchProxyCheckBox);
        batchPanel.Controls.Add(batchTextBox);
        batchPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        batchPanel.Location = new System.Drawing.Point(0, 0);
        batchPanel.Name = StringResources.LookupString(1477076153);
        batchPanel.Size = new System.Drawing.Size(579, 426);
        batchPanel.TabIndex = 24;
        batchDownloadButton.Location = new System.Drawing.Point(412, 102);
        batchDownloadButton.Name = StringResources.LookupString(1477076150);
        batchDownloadButton.Size = new System.Drawing.Size(132, 29);
        batchDownloadButton.TabIndex = 24;
        batchDownloadButton.Text = StringResources.LookupString(1477075780);
        batchDownloadButton.UseVisualStyleBackColor = true;
        batchDownloadButton.Click += OnBatchButtonClick;
        batchLabel.AutoSize = true;
        batchLabel.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 9f, System.Drawing.FontStyle.Bold);
        batchLabel.Location = new System.Drawing.Point(10, 11);
        batchLabel.Name = StringResources.LookupString(1477051798);
        batchLabel.Size = new System.Drawing.Size(231, 14);
        batchLabel.TabIndex = 0;
        batchLabel.Text = StringResources.LookupString(1477075795);
        batchProxyCheckBox.AutoSize = true;
        batchProxyCheckBox.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 10f, System.Drawing.FontStyle.Bold);
        batchProxyCheckBox.Location = new System.Drawing.Point(13, 110);
        batchProxyCheckBox.Name = StringResources.LookupString(1477075726);
        batchProxyCheckBox.Size = new System.Drawing.Size(176, 21);
        batchProxyCheckBox.TabIndex = 23;
        batchProxyCheckBox.Text = StringResources.LookupString(1477075742);
        batchProxyCheckBox.UseVisualStyleBackColor = true;
        batchProxyCheckBox.Click += OnBatchProxyClick;
        batchTextBox.Location = new System.Drawing.Point(13, 28);
        batchTextBox.Multiline = true;
        batchTextBox.Name = StringResources.LookupString(1477075768);
        batchTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
        batchTextBox.Size = new System.Drawing.Size(531, 68);
        batchTextBox.TabIndex = 1;
        batchTextBox.TextChanged += OnBatchTextChanged;
        ((System.Windows.Forms.Control)settingsTabItem).Controls.Add(loggedInPanel);
        ((System.Windows.Forms.Control)settingsTabItem).Controls.Add(loginPanel);
        ((System.Windows.Forms.Control)settingsTabItem).Controls.Add(portsPanel);
        ((System.Windows.Forms.Control)settingsTabItem).Controls.Add(connectionsPanel);
        ((System.Windows.Forms.Control)settingsTabItem).Controls.Add(proxyCheckBox);
        ((System.Windows.Forms.Control)settingsTabItem).Controls.Add(monitorCheckBox);
        ((System.Windows.Forms.Control)settingsTabItem).Controls.Add(downloadThreadsPanel);
        settingsTabItem.IsDrawn = true;
        ((System.Windows.Forms.Control)settingsTabItem).Name = StringResources.LookupString(1477055905);
        settingsTabItem.Selected = true;
        settingsTabItem.Size = new System.Drawing.Size(579, 426);
        ((System.Windows.Forms.Control)settingsTabItem).TabIndex = 2;
        settingsTabItem.Title = StringResources.LookupString(1477075767);
        loggedInPanel.BackColor = System.Drawing.Color.PeachPuff;
        loggedInPanel.Controls.Add(loggedInUserLabel);
        loggedInPanel.Controls.Add(loggedInLabel);
        loggedInPanel.Location = new System.Drawing.Point(283, 76);
        loggedInPanel.Name = StringResources.LookupString(1477075910);
        loggedInPanel.Size = new System.Drawing.Size(275, 56);
        loggedInPanel.TabIndex = 46;
        loggedInPanel.Visible = false;
        loggedInUserLabel.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 11f, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
        loggedInUserLabel.Location = new System.Drawing.Point(8, 31);
        loggedInUserLabel.Name = StringResources.LookupString(1477075923);
        loggedInUserLabel.Size = new System.Drawing.Size(250, 17);
        loggedInUserLabel.TabIndex = 41;
        loggedInUserLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        loggedInLabel.AutoSize = true;
        loggedInLabel.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 10f, System.Drawing.FontStyle.Bold);
        loggedInLabel.Location = new System.Drawing.Point(8, 8);
        loggedInLabel.Name = StringResources.LookupString(1477075940);
        loggedInLabel.Size = new System.Drawing.Size(223, 17);
        loggedInLabel.TabIndex = 40;
        loggedInLabel.Text = StringResources.LookupString(1477075954);
        loginPanel.BackColor = System.Drawing.Color.PeachPuff;
        loginPanel.Controls.Add(passwordTextBox);
        loginPanel.Controls.Add(loginButton);
        loginPanel.Controls.Add(loginTextBox);
        loginPanel.Controls.Add(loginLabel);
        loginPanel.Location = new System.Drawing.Point(283, 76);
        loginPanel.Name = StringResources.LookupString(1477075863);
        loginPanel.Size = new System.Drawing.Size(275, 56);
        loginPanel.TabIndex = 45;
        passwordTextBox.ForeColor = System.Drawing.SystemColors.InactiveCaption;
        passwordTextBox.Location = new System.Drawing.Point(126, 29);
        passwordTextBox.Name = StringResources.LookupString(1477075876);
        passwordTextBox.Size = new System.Drawing.Size(63, 24);
        passwordTextBox.TabIndex = 42;
        passwordTextBox.Text = StringResources.LookupString(1477055183);
        passwordTextBox.Click += OnPasswordClick;
        passwordTextBox.Leave += OnPasswordLeave;
        loginButton.Enabled = false;
        loginButton.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 9f, System.Drawing.FontStyle.Bold);
        loginButton.Location = new System.Drawing.Point(195, 29);
        loginButton.Name = StringResources.LookupString(1477075903);
        loginButton.Size = new System.Drawing.Size(75, 23);
        loginButton.TabIndex = 43;
        loginButton.Text = StringResources.LookupString(1477075531);
        loginButton.UseVisualStyleBackColor = true;
        loginButton.Click += OnLoginClick;
        loginTextBox.ForeColor = System.Drawing.SystemColors.InactiveCaption;
        loginTextBox.Location = new System.Drawing.Point(11, 28);
        loginTextBox.Name = StringResources.LookupString(1477075544);
        loginTextBox.Size = new System.Drawing.Size(109, 24);
        loginTextBox.TabIndex = 41;
        loginTextBox.Text = StringResources.LookupString(1477055639);
        loginTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        loginTextBox.TextChanged += OnLoginTextChanged;
        loginTextBox.Click += OnLoginTextClick;
        loginTextBox.Leave += OnLoginTextLeave;
        loginLabel.AutoSize = true;
        loginLabel.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 10f, System.Drawing.FontStyle.Bold);
        loginLabel.Location = new System.Drawing.Point(8, 8);
        loginLabel.Name = StringResources.LookupString(1477075540);
        loginLabel.Size = new System.Drawing.Size(246, 17);
        loginLabel.TabIndex = 40;
        loginLabel.Text = StringResources.LookupString(1477075554);
        portsPanel.BackColor = System.Drawing.Color.Bisque;
        portsPanel.Controls.Add(portsUpDown);
        portsPanel.Controls.Add(portsLabel);
        portsPanel.Location = new System.Drawing.Point(366, 13);
        portsPanel.Name = StringResources.LookupString(1477075483);
        portsPanel.Size = new System.Drawing.Size(192, 56);
        portsPanel.TabIndex = 44;
        portsUpDown.Location = new System.Drawing.Point(6, 28);
        portsUpDown.Maximum = new decimal(new int[4] { 30, 0, 0, 0 });
        portsUpDown.Minimum = new decimal(new int[4] { 2, 0, 0, 0 });
        portsUpDown.Name = StringResources.LookupString(1477075496);
        portsUpDown.Size = new System.Drawing.Size(75, 24);
        portsUpDown.TabIndex = 39;
        portsUpDown.Value = new decimal(new int[4] { 2, 0, 0, 0 });
        portsUpDown.ValueChanged += OnPortsChanged;
        portsLabel.AutoSize = true;
        portsLabel.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 10f, System.Drawing.FontStyle.Bold);
        portsLabel.Location = new System.Drawing.Point(3, 3);
        portsLabel.Name = StringResources.LookupString(1477075517);
        portsLabel.Size = new System.Drawing.Size(164, 17);
        portsLabel.TabIndex = 40;
        portsLabel.Text = StringResources.LookupString(1477075658);
        connectionsPanel.BackColor = System.Drawing.Color.Bisque;
        connectionsPanel.Controls.Add(connectionsUpDown);
        connectionsPanel.Controls.Add(connectionsLabel);
        connectionsPanel.Location = new System.Drawing.Point(130, 13);
        connectionsPanel.Name = StringResources.LookupString(1477075670);
        connectionsPanel.Size = new System.Drawing.Size(213, 56);
        connectionsPanel.TabIndex = 44;
        connectionsUpDown.Location = new System.Drawing.Point(6, 28);
        connectionsUpDown.Maximum = new decimal(new int[4] { 30, 0, 0, 0 });
        connectionsUpDown.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
        connectionsUpDown.Name = StringResources.LookupString(1477075683);
        connectionsUpDown.Size = new System.Drawing.Size(75, 24);
        connectionsUpDown.TabIndex = 39;
        connectionsUpDown.Value = new decimal(new int[4] { 2, 0, 0, 0 });
        connectionsUpDown.ValueChanged += OnConnectionsChanged;
        connectionsLabel.AutoSize = true;
        connectionsLabel.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 10f, System.Drawing.FontStyle.Bold);
        connectionsLabel.Location = new System.Drawing.Point(3, 3);
        connectionsLabel.Name = StringResources.LookupString(1477051533);
        connectionsLabel.Size = new System.Drawing.Size(199, 17);
        connectionsLabel.TabIndex = 40;
        connectionsLabel.Text = StringResources.LookupString(1477075592);
        proxyCheckBox.AutoSize = true;
        proxyCheckBox.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 10f, System.Drawing.FontStyle.Bold);
        proxyCheckBox.Location = new System.Drawing.Point(17, 111);
        proxyCheckBox.Name = StringResources.LookupString(1477075624);
        proxyCheckBox.Size = new System.Drawing.Size(176, 21);
        proxyCheckBox.TabIndex = 45;
        proxyCheckBox.Text = StringResources.LookupString(1477075742);
        proxyCheckBox.UseVisualStyleBackColor = true;
        proxyCheckBox.Click += OnProxyClick;
        proxyCheckBox.CheckedChanged += OnProxyCheckStateChanged;
        monitorCheckBox.AutoSize = true;
        monitorCheckBox.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 10f, System.Drawing.FontStyle.Bold);
        monitorCheckBox.Location = new System.Drawing.Point(17, 84);
        monitorCheckBox.Name = StringResources.LookupString(1477052790);
        monitorCheckBox.Size = new System.Drawing.Size(173, 21);
        monitorCheckBox.TabIndex = 44;
        monitorCheckBox.Text = StringResources.LookupString(1477054871);
        monitorCheckBox.UseVisualStyleBackColor = true;
        monitorCheckBox.Click += OnMonitorCheckBoxClick;
        downloadThreadsPanel.BackColor = System.Drawing.Color.Bisque;
        downloadThreadsPanel.Controls.Add(downloadThreadsUpDown);
        downloadThreadsPanel.Controls.Add(downloadThreadsLabel);
        downloadThreadsPanel.Location = new System.Drawing.Point(17, 13);
        downloadThreadsPanel.Name = StringResources.LookupString(1477075640);
        downloadThreadsPanel.Size = new System.Drawing.Size(88, 56);
        downloadThreadsPanel.TabIndex = 43;
        downloadThreadsUpDown.Location = new System.Drawing.Point(6, 28);
        downloadThreadsUpDown.Maximum = new decimal(new int[4] { 5, 0, 0, 0 });
        downloadThreadsUpDown.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
        downloadThreadsUpDown.Name = StringResources.LookupString(1477051851);
        downloadThreadsUpDown.Size = new System.Drawing.Size(75, 24);
        downloadThreadsUpDown.TabIndex = 39;
        downloadThreadsUpDown.Value = new decimal(new int[4] { 2, 0, 0, 0 });
        downloadThreadsLabel.AutoSize = true;
        downloadThreadsLabel.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 10f, System.Drawing.FontStyle.Bold);
        downloadThreadsLabel.Location = new System.Drawing.Point(3, 3);
        downloadThreadsLabel.Name = StringResources.LookupString(1477075637);
        downloadThreadsLabel.Size = new System.Drawing.Size(64, 17);
        downloadThreadsLabel.TabIndex = 40;
        downloadThreadsLabel.Text = StringResources.LookupString(1477053882);
        spareLabelThree.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 10f, System.Drawing.FontStyle.Bold);
        spareLabelThree.Location = new System.Drawing.Point(380, 4);
        spareLabelThree.Name = StringResources.LookupString(1477075266);
        spareLabelThree.Size = new System.Drawing.Size(201, 13);
        spareLabelThree.TabIndex = 20;
        spareLabelThree.TabStop = false;
        spareLabelThree.Text = StringResources.LookupString(1477075306);
        spareLabelThree.SetTextAlignment(System.Drawing.ContentAlignment.MiddleCenter);
        spareTabItemThree.IsDrawn = true;
        ((System.Windows.Forms.Control)spareTabItemThree).Name = StringResources.LookupString(1477075208);
        spareTabItemThree.Selected = true;
        spareTabItemThree.Size = new System.Drawing.Size(542, 212);
        ((System.Windows.Forms.Control)spareTabItemThree).TabIndex = 1;
        spareTabItemThree.Title = StringResources.LookupString(1477075230);
        spareTabItemFour.IsDrawn = true;
        ((System.Windows.Forms.Control)spareTabItemFour).Name = StringResources.LookupString(1477075236);
        spareTabItemFour.Size = new System.Drawing.Size(560, 173);
        ((System.Windows.Forms.Control)spareTabItemFour).TabIndex = 2;
        spareTabItemFour.Title = StringResources.LookupString(1477075402);
        spareTabItemFive.IsDrawn = true;
        ((System.Windows.Forms.Control)spareTabItemFive).Name = StringResources.LookupString(1477075408);
        spareTabItemFive.Size = new System.Drawing.Size(560, 173);
        ((System.Windows.Forms.Control)spareTabItemFive).TabIndex = 2;
        spareTabItemFive.Title = StringResources.LookupString(1477075767);
        trialCounterLabel.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 9.25f, System.Drawing.FontStyle.Bold);
        trialCounterLabel.Location = new System.Drawing.Point(381, 0);
        trialCounterLabel.Name = StringResources.LookupString(1477075430);
        trialCounterLabel.Size = new System.Drawing.Size(190, 23);
        trialCounterLabel.TabIndex = 1;
        trialCounterLabel.TabStop = false;
        trialCounterLabel.Text = StringResources.LookupString(1477075306);
        trialCounterLabel.SetTextAlignment(System.Drawing.ContentAlignment.MiddleCenter);
        spareLabelOne.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 9.25f, System.Drawing.FontStyle.Bold);
        spareLabelOne.ForeColor = System.Drawing.Color.Black;
        spareLabelOne.Location = new System.Drawing.Point(376, 0);
        spareLabelOne.Name = StringResources.LookupString(1477075442);
        spareLabelOne.Size = new System.Drawing.Size(195, 23);
        spareLabelOne.TabIndex = 2;
        spareLabelOne.TabStop = false;
        spareLabelOne.Text = StringResources.LookupString(1477075306);
        spareLabelOne.SetTextAlignment(System.Drawing.ContentAlignment.MiddleCenter);
        spareLinkLabel.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 9.25f, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
        spareLinkLabel.ForeColor = System.Drawing.Color.Blue;
        spareLinkLabel.Location = new System.Drawing.Point(270, 0);
        spareLinkLabel.Name = StringResources.LookupString(1477075354);
        spareLinkLabel.Size = new System.Drawing.Size(300, 23);
        spareLinkLabel.TabIndex = 3;
        spareLinkLabel.TabStop = false;
        spareLinkLabel.Text = StringResources.LookupString(1477075362);
        spareLinkLabel.SetTextAlignment(System.Drawing.ContentAlignment.MiddleCenter);
        spareLabelTwo.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 9.25f, System.Drawing.FontStyle.Bold);
        spareLabelTwo.Location = new System.Drawing.Point(386, 0);
        spareLabelTwo.Name = StringResources.LookupString(1477075028);
        spareLabelTwo.Size = new System.Drawing.Size(185, 17);
        spareLabelTwo.TabIndex = 1;
        spareLabelTwo.TabStop = false;
        spareLabelTwo.Text = StringResources.LookupString(1477075306);
        spareLabelTwo.SetTextAlignment(System.Drawing.ContentAlignment.MiddleCenter);
        buyLinkLabel.Font = new System.Drawing.Font(StringResources.LookupString(1477059588), 8.25f, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
        buyLinkLabel.ForeColor = System.Drawing.Color.Blue;
        buyLinkLabel.Location = new System.Drawing.Point(308, 0);
        buyLinkLabel.Name = StringResources.LookupString(1477075045);
        buyLinkLabel.Size = new System.Drawing.Size(272, 17);
        buyLinkLabel.TabIndex = 1;
        buyLinkLabel.TabStop = false;
        buyLinkLabel.Text = StringResources.LookupString(1477075362);
        buyLinkLabel.SetTextAlignment(System.Drawing.ContentAlignment.MiddleCenter);
        buyLinkLabel.Click += OnBuyLinkClick;
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackColor = System.Drawing.Color.FromArgb(236, 241, 253);
        base.ClientSize = new System.Drawing.Size(581, 447);
        base.Controls.Add(statusTabStrip);
        base.Controls.Add(statusStrip);
        base.Controls.Add(mainTabStrip);
        base.Controls.Add(mainMenu);
        DoubleBuffered = true;
        base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
        SetIcon((System.Drawing.Icon)componentResourceManager.GetObject(StringResources.LookupString(1477052972)!)!);
        base.MainMenuStrip = mainMenu;
        SetMaximizeBox(false);
        SetMinimizeBox(false);
        MinimumSize = new System.Drawing.Size(587, 315);
        base.Name = StringResources.LookupString(1477075058);
        base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = StringResources.LookupString(1477055198);
        base.Load += OnMainFormLoad;
        base.ResizeBegin += OnMainFormResizeBegin;
        base.VisibleChanged += OnFormVisibleChanged;
        base.FormClosing += OnMainFormClosing;
        base.Resize += OnMainFormResize;
        base.ResizeEnd += OnMainFormResizeEnd;
        trayMenu.ResumeLayout(performLayout: false);
        statusContextMenu.ResumeLayout(performLayout: false);
        urlPanel.ResumeLayout(performLayout: false);
        urlPanel.PerformLayout();
        formatPanel.ResumeLayout(performLayout: false);
        formatPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)statusTabStrip).EndInit();
        ((System.Windows.Forms.Control)statusTabStrip).ResumeLayout(false);
        ((System.Windows.Forms.Control)downloadsTabItem).ResumeLayout(false);
        downloadsSplit.Panel1.ResumeLayout(false);
        downloadsSplit.Panel2.ResumeLayout(false);
        downloadsSplit.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)spareTabStrip).EndInit();
        ((System.ComponentModel.ISupportInitialize)mainTabStrip).EndInit();
        ((System.Windows.Forms.Control)mainTabStrip).ResumeLayout(false);
        ((System.Windows.Forms.Control)singleTabItem).ResumeLayout(false);
        singlePanel.ResumeLayout(performLayout: false);
        singlePanel.PerformLayout();
        ((System.Windows.Forms.Control)batchTabItem).ResumeLayout(false);
        batchPanel.ResumeLayout(performLayout: false);
        batchPanel.PerformLayout();
        ((System.Windows.Forms.Control)settingsTabItem).ResumeLayout(false);
        ((System.Windows.Forms.Control)settingsTabItem).PerformLayout();
        loggedInPanel.ResumeLayout(performLayout: false);
        loggedInPanel.PerformLayout();
        loginPanel.ResumeLayout(performLayout: false);
        loginPanel.PerformLayout();
        portsPanel.ResumeLayout(performLayout: false);
        portsPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)portsUpDown).EndInit();
        connectionsPanel.ResumeLayout(performLayout: false);
        connectionsPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)connectionsUpDown).EndInit();
        downloadThreadsPanel.ResumeLayout(performLayout: false);
        downloadThreadsPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)downloadThreadsUpDown).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    protected override void WndProc(ref System.Windows.Forms.Message message)
    {
        switch (message.Msg)
        {
            case 16:
                if (message.LParam == new System.IntPtr(111))
                {
                    SetCloseRequested(true);
                    StreamResolver.StopRunning();
                    DownloadManager.GetInstance().PauseAll(false);
                    Close();
                    return;
                }

                break;
            case 17:
                message.Result = new System.IntPtr(1);
                break;
            case 22:
                message.Result = new System.IntPtr(0);
                if (message.WParam == System.IntPtr.Zero)
                    break;
                SetCloseRequested(true);
                StreamResolver.StopRunning();
                DownloadManager.GetInstance().PauseAll(false);
                Close();
                Close();
                break;
        }

        base.WndProc(ref message);
    }

    public static bool GetForceClose()
    {
        return shownOnce;
    }

    public static bool ShouldHideOnStart()
    {
        return StreamResolver.HasCommandLineArg(StringResources.LookupString(1477074945)!) || directStart;
    }

    protected override void OnVisibleChanged(System.EventArgs e)
    {
        if (ShouldHideOnStart() && !showOnStart)
        {
            Visible = false;
            return;
        }

        base.OnVisibleChanged(e);
        if (Visible)
        {
            shownOnce = true;
            SetForegroundWindow(Handle);
        }
    }

    private void AbortWorkerThread()
    {
        if (workerThread != null && workerThread.IsAlive)
        {
            workerThread.Abort();
            workerThread = null;
        }
    }

    public MyDownloader.Core.ResourceLocation BuildResourceLocation()
    {
        return new MyDownloader.Core.ResourceLocation
        {
            URL = currentUrl,
            ProtocolProviderType = currentHandler.GetTargetType().AssemblyQualifiedName
        };
    }

    public void ApplyResourceLocation(MyDownloader.Core.ResourceLocation location)
    {
        if (location == null)
        {
            urlTextBox.Clear();
        }
        else
        {
            urlTextBox.Text = location.URL;
        }
    }

    public string GetSavePath()
    {
        return PathHelper.NormalizeFolder(saveFolderTextBox.Text) + fileNameOverride;
    }

    public int GetThreadCount()
    {
        return (int)downloadThreadsUpDown.Value;
    }

    public bool GetUseProxy()
    {
        return useProxy;
    }

    public void SetUseProxy(bool value)
    {
        useProxy = value;
    }

    private void OnDownloadRequested(object? sender, DownloadRequestedEventArgs e)
    {
        QueueDownload(e.Url, e.FileName, e.Format, false, false, e.Hidden);
    }

    public void QueueDownload(string url, string fileName, string format, bool startImmediately, bool queued, bool hidden)
    {
        DownloadRequestHandler handler = StartDownloadCore;
        object[] args = new object[9] { url, fileName, format, false, true, startImmediately, queued, hidden, false };
        BeginInvoke(handler, args);
    }

    public void AddPendingReport(string? url)
    {
        lock (SharedLocks.SyncRoot)
        {
            PendingDownload item = default(PendingDownload);
            item.Url = url;
            pendingReports.Add(item);
        }
    }

    public void ProcessPendingDownloads()
    {
        try
        {
            System.Collections.Generic.List<PendingDownload>? downloads = null;
            lock (SharedLocks.SyncRoot)
            {
                downloads = pendingAdds.GetRange(0, pendingAdds.Count);
                pendingAdds.Clear();
            }

            System.Collections.Generic.List<PendingDownload>? reports = null;
            lock (SharedLocks.SyncRoot)
            {
                reports = pendingReports.GetRange(0, pendingReports.Count);
                pendingReports.Clear();
            }

            foreach (PendingDownload report in reports)
            {
                try
                {
                    StreamResolver.DownloadHelpers.GetPageContent(StringResources.LookupString(1477061081) + StreamResolver.ProxyBaseUrl + StringResources.LookupString(1477074974) + System.Web.HttpUtility.UrlEncode(report.Url), string.Empty, false);
                }
                catch
                {
                }
            }

            foreach (PendingDownload download in downloads)
            {
                if (!download.IsHidden)
                {
                    string text = StreamResolver.DownloadHelpers.GetPageContent(download.Url, string.Empty, false).ToLower();
                    System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(text, StringResources.LookupString(1477075003), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
                    System.Text.RegularExpressions.Match secondMatch = System.Text.RegularExpressions.Regex.Match(text, StringResources.LookupString(1477075137), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
                    if (!match.Success && !secondMatch.Success)
                    {
                        continue;
                    }
                }

                try
                {
                    DownloadRequestHandler handler = StartDownloadCore;
                    object[] args = new object[9]
                    {
                        download.Url,
                        download.FileName,
                        download.Format,
                        false,
                        false,
                        download.StartImmediately,
                        download.Queued,
                        false,
                        download.IsHidden
                    };
                    BeginInvoke(handler, args);
                }
                catch (System.Exception ex)
                {
                    StreamResolver.WriteLog(ex.ToString());
                }
            }
        }
        catch
        {
        }
    }

    private void RunThreadedForm(object? state)
    {
        try
        {
            SlidePopupForm form = new SlidePopupForm();
            form.messageText = (string?)state;
            System.Windows.Forms.Application.Run(form);
            lock (SharedLocks.SyncRoot)
            {
                foreach (System.Threading.Thread item in SharedLocks.NoticeThreads)
                {
                    if (item.ManagedThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId)
                    {
                        SharedLocks.NoticeThreads.Remove(item);
                        break;
                    }
                }
            }
        }
        catch (System.Threading.ThreadAbortException)
        {
        }
        catch
        {
        }
    }

    public void StartDownloadThread(string message)
    {
        try
        {
            System.Threading.ParameterizedThreadStart parameterizedThreadStart = RunThreadedForm;
            System.Threading.Thread thread = new System.Threading.Thread(parameterizedThreadStart);
            lock (SharedLocks.SyncRoot)
            {
                SharedLocks.NoticeThreads.Add(thread);
            }

            thread.Start(message);
        }
        catch
        {
        }
    }

    public void StartDownloadCore(string url, string fileName, string format, bool interactive, bool enqueue, bool startImmediately, bool queued, bool hidden, bool withList)
    {
        string message = string.Empty;
        if (!CheckTrialAllowance(ref message))
        {
            StartDownloadThread(message);
            return;
        }

        try
        {
            if (enqueue)
            {
                lock (SharedLocks.SyncRoot)
                {
                    if (urlTextBox.Text != url)
                    {
                        PendingDownload item = default(PendingDownload);
                        item.Queued = (queued ? true : hidden);
                        item.StartImmediately = startImmediately;
                        item.Url = url;
                        item.Format = format;
                        item.IsHidden = hidden;
                        item.FileName = fileName;
                        pendingAdds.Add(item);
                    }
                }

                return;
            }

            lock (downloadLock)
            {
                if (!interactive)
                {
                    urlTextBox.Enabled = false;
                }

                try
                {
                    currentUrl = url;
                    currentHandler = null;
                    if (IsAbsoluteUri(url))
                    {
                        currentHandler = videoExtension.GetHandlerByURL(url);
                    }

                    if (currentHandler == null)
                    {
                        if (interactive)
                        {
                            fileNameOverride = string.Empty;
                        }

                        urlTextBox.Enabled = true;
                        return;
                    }

                    System.Type type = currentHandler.GetTargetType();
                    handlerType = type;
                    _ = (ProtocolPlugin)System.Activator.CreateInstance(handlerType);
                    if (interactive)
                    {
                        ApplyFormatExtension();
                    }

                    AddDownload(startImmediately, queued, format, withList, fileName);
                    SettingsStore.GetInstance().SetPriority(SettingsStore.GetInstance().GetPriority() + 1);
                    SettingsStore.GetInstance().Refresh();
                    if (interactive)
                    {
                        urlTextBox.Text = string.Empty;
                        fileNameOverride = string.Empty;
                        urlTextBox.Enabled = true;
                        urlTextBox.Text = string.Empty;
                    }
                }
                catch (System.Exception ex2)
                {
                    StreamResolver.WriteLog(ex2.ToString());
                }

                if (!interactive)
                {
                    urlTextBox.Enabled = true;
                }
            }
        }
        catch (System.Exception ex3)
        {
            StreamResolver.WriteLog(ex3.ToString());
        }
    }

    private void OnDownloadClick(object? sender, System.EventArgs e)
    {
        currentHandler = null;
        if (IsAbsoluteUri(urlTextBox.Text))
        {
            currentHandler = videoExtension.GetHandlerByURL(urlTextBox.Text);
        }

        if (currentHandler == null)
        {
            fileNameOverride = string.Empty;
            urlTextBox.Enabled = true;
            return;
        }

        currentHandler.GetTargetType();
        DownloadRequestHandler handler = StartDownloadCore;
        object[] args = new object[9] { urlTextBox.Text, string.Empty, string.Empty, true, false, false, false, false, false };
        BeginInvoke(handler, args);
    }

    private void AddDownload(bool startImmediately, bool queued, string format, bool withList, string? fileName)
    {
        DownloadTask task = DownloadManager.GetInstance().AddDownload(BuildResourceLocation(), null, GetSavePath(), GetThreadCount(), false, startImmediately ? queued : GetUseProxy(), (format.Length <= 0) ? formatComboBox.Items[formatComboBox.SelectedIndex].ToString()!.ToLower() : format.ToLower(), handlerType, string.Empty, startImmediately, queued, withList ? new System.Collections.Generic.List<string>() : null, fileName);
        DownloadQueue.SetFormat(task, (format.Length <= 0) ? formatComboBox.Items[formatComboBox.SelectedIndex].ToString()!.ToLower() : format.ToLower());
    }

    private sealed partial class SingleInstanceArgs
    {
        public string[] Args;

        public MainForm Owner;
    }

    public delegate void DownloadRequestHandler(string url, string fileName, string format, bool interactive, bool enqueue, bool startImmediately, bool queued, bool hidden, bool withList);

    public struct PendingDownload
    {
        public string Url;

        public string FileName;

        public bool Queued;

        public bool StartImmediately;

        public string Format;

        public bool IsHidden;
    }
}
