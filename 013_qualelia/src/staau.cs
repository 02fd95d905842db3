/*
 * Runs a tray-resident status window for a local server and its Windows service. Main allows one
 * instance, sets up a file logger and the UI culture, then runs the form. The constructor builds
 * the tray icon, four tab pages and a server manager whose connect and disconnect events swap the
 * icons and titles and notify the pages. A one-shot threading timer retries the connection about
 * every second until it connects. Menu items and command-line switches all lead into
 * miStartService_Click, which either controls the service in-process for an administrator or
 * relaunches the executable with matching switches and exits. Closing a shown window only sends it
 * back to the tray.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using qualelia;
using qualelia.Client;
using ChangeCfg;
using qualelia.Logging;
using qualelia.Utility;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using System.ServiceProcess;
using System.Security.Principal;
using System.Reflection;
using Microsoft.Win32;
using System.Security.AccessControl;
using qualelia.Utility.Win32;
using cytaRio.Client.ServerManager;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

/// <summary>
/// The window starts minimised and hidden, so the tray icon's context menu is the usual way in.
/// </summary>
internal class staau : Form, staat
{
 private TabControl tabControl1;
 private NotifyIcon notifyIcon;
 private System.ComponentModel.IContainer components;
 private staaf m_logfrm;
 /// <summary>
 /// Static so the static Client property can hand the same manager to other code.
 /// </summary>
 private static cytaRioServerManager serverStarter;
 /// <summary>
 /// Holds the four tab page controls in tab order; StartServer and StopServer compare each index
 /// with tabControl1.SelectedIndex, so this order must match the order the tabs are added.
 /// </summary>
 private staas[] m_pages;
 private StatusCloseWindow m_formQuit;
 /// <summary>
 /// Set in OnLoad; until then the menu's Opening handler skips the service status query.
 /// </summary>
 private bool m_bIsLoaded;
 private Icon m_stoppedIcon;
 private Icon m_smallStoppedIcon;
 private Icon m_runningIcon;
 private Icon m_smallRunningIcon;
 private Icon m_notConnectedIcon;
 private Icon m_smallNotConnectedIcon;
 private string m_titleText;
 private ImageList m_imageList;
 private ContextMenuStrip contextMenuStrip1;
 private ToolStripMenuItem miStatus;
 private ToolStripSeparator toolStripSeparator1;
 private ToolStripMenuItem miStartService;
 private ToolStripMenuItem miStopService;
 private ToolStripSeparator toolStripSeparator2;
 private ToolStripMenuItem miAbout;
 private ToolStripMenuItem miExit;
 private ToolStripMenuItem miRestartService;
 public static staaq Settings;
 /// <summary>
 /// Computed once in Main, before the form is built, because the constructor already reads IsAdmin.
 /// </summary>
 private static bool isAdmin;
 /// <summary>
 /// Set when a service switch comes in on the command line, so that a relaunch from such an
 /// instance asks for credentials instead of using the runas verb again.
 /// </summary>
 private bool m_showUserLogin;

 [STAThread]static void Main(string[] a){
 Application.EnableVisualStyles();
 Application.SetCompatibleTextRenderingDefault(false);
 Thread.CurrentThread.Name = "Main UI thread";
 // Without /force a second start just returns. With /force it waits up to 5000 ms for the running
 // instance to release the mutex, as happens when an instance relaunches itself with /force and
 // then exits.
 if(SingleInstance.IsAlreadyRunning())
 {
 // there's already an instance running
 if(Environment.CommandLine.Contains("/force"))
 {
 if (!SingleInstance.WaitForClosing(5000))
 {
 return;
 }
 }
 else
 {
 return;
 }
 }
 // Must run before the form is constructed, since the constructor marks the service items with a
 // shield for non-admins.
 isAdmin = IsUserInPrivilegedGroup();
 try
 {
 // A failure to open the log does not stop startup; Logger is left null and the final Close is
 // skipped.
 qualeliaLogger.Logger = Logger.CreateFileLogger(ClientPath.GetAbsolutePath("log\\renleNix.log"), "{ts} [{ln}] [{ti}: {tn}] : {msg}");
 qualeliaLogger.Logger.IsBufferingEnabled = false;
 qualeliaLogger.Logger.IsContextEnabled = true;
 qualeliaLogger.Logger.Level = Level.Debug;
 qualeliaLogger.Logger.Open();
 }
 catch (Exception)
 {
 qualeliaLogger.Logger = null;
 }
 try
 {
 Settings = staaq.fx();
 bool maximize = false;
 // Switches are matched case-insensitively. The language value is cut from the original argument
 // so its case is kept, e.g. "/ChangeLanguage:nl-BE" gives "nl-BE". OnLoad handles the same switch
 // again through SetLanguage.
 foreach (string s in a)
 {
 string str = s.ToLower();
 if (str == "/max")
 maximize = true;
 else if (str.StartsWith("/changelanguage:"))
 Settings.Language = s.Substring("/changelanguage:".Length);
 }
 if (!string.IsNullOrEmpty(Settings.Language))
 {
 // An unknown culture name is only logged, and startup continues with the default UI culture.
 try
 {
 CultureInfo culture = new CultureInfo(Settings.Language);
 Thread.CurrentThread.CurrentUICulture = culture;
 // Also set as the default so threads created later, such as timer callbacks, use the same UI
 // culture.
 CultureInfo.DefaultThreadCurrentUICulture = culture;
 }
 catch (Exception ex)
 {
 qualeliaLogger.LogFormat(Level.Exception, "Failed to set language {0}: {1}", Settings.Language, ex.Message);
 }
 }
 qualeliaLogger.Log("Before constructor");
 staau status = new staau(maximize);
 Application.Run(status);
 }
 catch (Exception e)
 {
 qualeliaLogger.Log(Level.Exception, e.Message + "\r\n" + e.StackTrace);
 }
 try{
 if(qualeliaLogger.Logger != null)
 qualeliaLogger.Logger.Close();
 }catch(Exception){}
 }//main
 /// <summary>
 /// Builds the UI in the not-connected state, wires the server manager's events, and schedules the
 /// first connection attempt 10 ms later on a timer thread.
 /// </summary>
 public staau(bool maximize)
 {
 InitializeComponent();
 // When the qualeliaDAQS registry key exists, the start, stop and restart items and their
 // separator are removed from the tray menu.
 if(IsInstalledAsService())
 {
 contextMenuStrip1.Items.Remove(toolStripSeparator1);
 contextMenuStrip1.Items.Remove(miStartService);
 contextMenuStrip1.Items.Remove(miStopService);
 contextMenuStrip1.Items.Remove(miRestartService);
 }
 //DevExpress stuff
 DefaultLookAndFeel lookAndFeel = new DefaultLookAndFeel();
 lookAndFeel.LookAndFeel.Style = LookAndFeelStyle.Flat;
 lookAndFeel.LookAndFeel.UseWindowsXPTheme = true;
 ToolStripManager.VisualStylesEnabled = true;
 ToolStripManager.Renderer = new AppThemeRenderer();
 
 this.Text += " v"+Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
 m_titleText = this.Text;
 m_stoppedIcon = StatusResources.LoadClientIconResource("ServerIconStop.ico");
 m_runningIcon = StatusResources.LoadClientIconResource("ServerIconRun.ico");
 m_notConnectedIcon = StatusResources.LoadClientIconResource("ServerIconDisconnect.ico");
 // The small copies are for the tray icon; the full-size icons are for the window.
 m_smallStoppedIcon = new Icon(m_stoppedIcon, SystemInformation.SmallIconSize);
 m_smallRunningIcon = new Icon(m_runningIcon, SystemInformation.SmallIconSize);
 m_smallNotConnectedIcon = new Icon(m_notConnectedIcon, SystemInformation.SmallIconSize);
 //icon de notify icon
 qualeliaLogger.Log(Level.Debug, "Notify icon");
 notifyIcon = new NotifyIcon();
 notifyIcon.ContextMenuStrip = contextMenuStrip1;
 notifyIcon.Icon = m_smallNotConnectedIcon;
 notifyIcon.Text = "cytaRio: " + StatusResources.GetString("strNotConnected");
 notifyIcon.DoubleClick +=new EventHandler(notifyIcon_Click);
 notifyIcon.Visible = true;
 Icon = m_notConnectedIcon;
 Text = m_titleText + " (" + StatusResources.GetString("strNotConnected") + ")";
 // For non-admins these items relaunch the program with elevation, so they get the shield image.
 if (!IsAdmin)
 {
 Bitmap shield = ClientResources.LoadClientImageResource("shield.png");
 miStartService.Image = shield;
 miStopService.Image = shield;
 miRestartService.Image = shield;
 }
 //controleren of cytaRio Server is gestart
 qualeliaLogger.Log(Level.Debug, "Before server instantiation");
 string strUser = System.Environment.UserName; 
 string strMachine = System.Environment.MachineName;
 cytaRioServerManager.diagnoseOverrideUsername = string.Format(@"{0}\\{1} (Status)",strMachine, strUser);
 // Connects to localhost on the configured port. Connect and disconnect events drive StartServer
 // and StopServer; server-initiated start and stop events drive startServer and stopServer.
 serverStarter = new cytaRioServerManager(new ServerInfo("localhost", Settings.Port));
 serverStarter.ServerConnected+=new ClientEventHandler(this.StartServer);
 serverStarter.ServerDisconnected+=new ClientEventHandler(this.StopServer);
 serverStarter.OnStarted_client+=new ServerInitiatedEventHandler(this.startServer);
 serverStarter.OnStopped_client+=new ServerInitiatedEventHandler(this.stopServer);
 serverStarter.IoConfigChanged_client+=new IoConfigChangedHandler(this.ioConfigChanged);

 // ImageSize attribute default value is 16, 16. 
 m_imageList = new ImageList();
 // AddStrip cuts the bitmap into 16x16 images, with magenta as transparent; a 64-pixel-wide strip
 // gives four images. The last argument of each TabPage below picks one of them.
 m_imageList.ColorDepth = ColorDepth.Depth24Bit;
 m_imageList.TransparentColor = Color.FromArgb(255,0,255);
 m_imageList.ImageSize = new Size(16,16);
 Bitmap bmp = StatusResources.LoadClientImageResource("tabs.bmp");
 m_imageList.Images.AddStrip(bmp);
 tabControl1.ImageList = m_imageList;

 //de tabs aanmaken
 //eerste tab is General
 qualeliaLogger.Log(Level.Debug, "General tab");
 m_pages = new staas[4];
 GeneralTab sgfrm = new GeneralTab();
 // The general tab's design size is taken before the tab control lays it out. Any shrink is added
 // back to the form, e.g. a design width of 500 shown at 460 widens the form by 40.
 Size szgfrm = sgfrm.Size;
 m_pages[0] = sgfrm;
 TabPage tpgf = new TabPage(StatusResources.GetString("strGeneral"), m_pages[0] as System.Windows.Forms.Control, 3);
 //tweede tab is IoManager
 qualeliaLogger.Log(Level.Debug, "IoManager tab");
 m_pages[1] = new IoManagerTab();
 TabPage tpIo = new TabPage(StatusResources.GetString("strIoManager"), m_pages[1] as System.Windows.Forms.Control, 2);
 //derde tab is Archiver
 qualeliaLogger.Log(Level.Debug, "Archiver tab");
 m_pages[2] = m_logfrm = new staaf();
 TabPage tparc = new TabPage(StatusResources.GetString("strArchiver"), m_pages[2] as System.Windows.Forms.Control, 1);
 //vierde tab is Events
 qualeliaLogger.Log(Level.Debug, "Events tab");
 m_pages[3] = new EventsTab();
 TabPage tpe = new TabPage(StatusResources.GetString("strEventLog"), m_pages[3] as System.Windows.Forms.Control, 0);
 /*laatste tab eraan pakken*/
 tabControl1.TabPages.AddRange(new TabPage[]{tpgf,tpIo,tparc,tpe});
 //de size aanpassen zodat alles in 1 zicht komt tenzij er minder plaats voorzien is dan 
 //de design waarden voorzien
 Size sz = this.Size;
 if (sgfrm.Width < szgfrm.Width)
 sz.Width += (szgfrm.Width - sgfrm.Width);
 if (sgfrm.Height < szgfrm.Height)
 sz.Height += (szgfrm.Height- sgfrm.Height);
 if (sz!=this.Size)
 this.Size = sz;
 //zijn er argumenten geeven meegegeven met /max uit de startmenu groep gehaald
 //maximizeren door de instelling aan te passen. 
 if (maximize)
 WindowState = FormWindowState.Normal;
 qualeliaLogger.Log(Level.Debug, "Creating quit form");
 // The quit window gets a native handle without being shown; Dispose destroys that handle.
 m_formQuit = new StatusCloseWindow(this) ;
 m_formQuit.CreateHandle(new CreateParams());
 //de timer starten om de er voor te zorgen dat er connectie gemaakt wordt met de server
 StartTimer(10);
}
protected override void Dispose(bool disposing)
{
 if (disposing)
 {
 m_formQuit.DestroyHandle();
 if (components != null) 
 {
 components.Dispose();
 }
 }
 base.Dispose(disposing);
}
 /// <summary>
 /// Besides the controls, sets WindowState to Minimized and ShowInTaskbar to false, which makes the
 /// program start in the tray only.
 /// </summary>
 private void InitializeComponent()
 {
  components = new System.ComponentModel.Container();
  System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(staau));
  this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
  this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
  this.miStatus = new System.Windows.Forms.ToolStripMenuItem(); 
  this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
  this.miStartService = new System.Windows.Forms.ToolStripMenuItem();
  this.miStopService = new System.Windows.Forms.ToolStripMenuItem();
  this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
  this.miAbout = new System.Windows.Forms.ToolStripMenuItem();
  this.miExit = new System.Windows.Forms.ToolStripMenuItem();
  this.miRestartService = new System.Windows.Forms.ToolStripMenuItem();
  this.contextMenuStrip1.SuspendLayout();
  this.SuspendLayout();
  // 
  // tabControl1
  // 
  this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
  resources.ApplyResources(this.tabControl1, "tabControl1");
  this.tabControl1.IDE2005HeaderBorder = true;
  this.tabControl1.IDE2005PixelBorder = false;
  this.tabControl1.MediaPlayerDockSides = false;
  this.tabControl1.Name = "tabControl1";
  this.tabControl1.OfficeDockSides = false;
  this.tabControl1.OfficePixelBorder = false;
  this.tabControl1.ShowArrows = false;
  this.tabControl1.ShowClose = false;
  this.tabControl1.ShowDropSelect = false;
  this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE2005;
  this.tabControl1.TextTips = true;
  this.tabControl1.SelectionChanging += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanging);
  // 
  // contextMenuStrip1
  // 
  this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.miStatus,
    this.toolStripSeparator1,
    this.miStartService,
    this.miStopService,
    this.miRestartService,
    this.toolStripSeparator2,
    this.miAbout,
    this.miExit});
  this.contextMenuStrip1.Name = "contextMenuStrip1";
  resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
  this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
  // 
  // miStatus
  // 
  resources.ApplyResources(this.miStatus, "miStatus");
  this.miStatus.Name = "miStatus";
  this.miStatus.Click += new System.EventHandler(this.miStatus_Click);

  // 
  // toolStripSeparator1
  // 
  this.toolStripSeparator1.Name = "toolStripSeparator1";
  resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
  // 
  // miStartService
  // 
  resources.ApplyResources(this.miStartService, "miStartService");
  this.miStartService.Name = "miStartService";
  this.miStartService.Click += new System.EventHandler(this.miStartService_Click);
  // 
  // miStopService
  // 
  resources.ApplyResources(this.miStopService, "miStopService");
  this.miStopService.Name = "miStopService";
  this.miStopService.Click += new System.EventHandler(this.miStopService_Click);
  // 
  // toolStripSeparator2
  // 
  this.toolStripSeparator2.Name = "toolStripSeparator2";
  resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
  // 
  // miAbout
  // 
  resources.ApplyResources(this.miAbout, "miAbout");
  this.miAbout.Name = "miAbout";
  this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
  // 
  // miExit
  // 
  resources.ApplyResources(this.miExit, "miExit");
  this.miExit.Name = "miExit";
  this.miExit.Click += new System.EventHandler(this.miExit_Click);
  // 
  // miRestartService
  // 
  resources.ApplyResources(this.miRestartService, "miRestartService");
  this.miRestartService.Name = "miRestartService";
  this.miRestartService.Click += new System.EventHandler(this.miRestartService_Click);
  // 
  // Statusfrm
  // 
  resources.ApplyResources(this, "$this");
  AutoScaleMode = AutoScaleMode.Font;
  this.Controls.Add(this.tabControl1);
  this.MaximizeBox = false;
  this.Name = "Statusfrm";
  ShowInTaskbar = false;
  SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
  WindowState = System.Windows.Forms.FormWindowState.Minimized;
  this.Closing += new System.ComponentModel.CancelEventHandler(this.Statusfrm_Closing);
  this.contextMenuStrip1.ResumeLayout(false);
  this.ResumeLayout(false);
 }
 /// <summary>
 /// Only passes every message on to the base form.
 /// </summary>
 protected override void WndProc(ref Message m)
 {
 base.WndProc (ref m);
 }
protected override void OnLoad(EventArgs e)
{
 base.OnLoad (e);
 m_bIsLoaded = true;
 miAbout.Enabled = true;
 miExit.Enabled = true;
 miStatus.Enabled = true;
 if (WindowState == FormWindowState.Minimized)
 {
 this.Hide();
 }
 // Switches run in command-line order, so "/stop /changeport:8080 /start" stops, sets the port,
 // then starts. Service switches pass false to skip the confirmation dialog, and their results are
 // ignored.
 string[] sArgs = System.Environment.GetCommandLineArgs();
 foreach(string str in sArgs)
 {
 string strtje = str.ToLower();
 if (strtje=="/show")
 {
 miStatus_Click(this,EventArgs.Empty);
 this.Update();
 }
 else if (strtje=="/start")
 {
 m_showUserLogin = true;
 miStartService_Click(staar.staa,false);
 }
 else if (strtje=="/stop")
 {
 m_showUserLogin = true;
 miStartService_Click(staar.stad,false);
 }
 else if (strtje=="/restart")
 {
 m_showUserLogin = true;
 miStartService_Click(staar.stae,false);
 }
 else if (strtje=="/enableautostart")
 {
 m_showUserLogin = true;
 miStartService_Click(staar.staf,false);
 }
 else if (strtje=="/disableautostart")
 {
 m_showUserLogin = true;
 miStartService_Click(staar.stag,false);
 }
 else if (strtje.StartsWith("/changeport:"))
 {
 // The argument was lower-cased, which leaves a port number unchanged. A quoted argument such as
 // /changePort:"8080" arrives here without its quotes.
 string port = strtje.Substring("/changeport:".Length);
 SetPort(port);
 }
 else if (strtje.StartsWith("/changelanguage:"))
 {
 // Cut from the original argument so the culture name keeps its case.
 string l = str.Substring("/changelanguage:".Length);
 SetLanguage(l);
 }
 }
}

 /// <summary>
 /// Null when no tab is selected or the selected control is not a staas.
 /// </summary>
 private staas ActivePage
 {
  get
  {
   if (tabControl1 == null)
    return null;
   if (tabControl1.SelectedTab == null)
    return null;
   return tabControl1.SelectedTab.Control as staas;
  }
 }
 /// <summary>
 /// Closing a shown window only minimises it and cancels the close. Only a close from the minimised
 /// state goes ahead, disconnecting and removing the tray icon.
 /// </summary>
 private void Statusfrm_Closing(object sender, CancelEventArgs e)
 {
 if(WindowState != FormWindowState.Minimized)
 {
 WindowState = FormWindowState.Minimized;
 ShowInTaskbar = false;
 e.Cancel = true;
 return;
 }
 serverStarter.Disconnect();
 notifyIcon.Dispose();
 }
protected override void OnResize(EventArgs e)
{
 qualeliaLogger.Log(Level.Debug, "In resize and size is "+Size.ToString());
 // Minimising hides the window and calls stai on the active page, the same call a page gets when
 // its tab is left.
 if (WindowState == FormWindowState.Minimized)
 {
 ShowInTaskbar = false;
 this.Hide();
 if (ActivePage!= null)
  ActivePage.stai();
 }
 base.OnResize (e);
}
private void miStatus_Click(object sender, EventArgs e) 
{
 Show();
 Activate();
 // The pair of stai: the active page gets stah when the window is shown, as a newly selected tab
 // does.
 if (ActivePage != null)
  ActivePage.stah();
 WindowState = FormWindowState.Normal;
 ShowInTaskbar = true;
}

 private void miStartService_Click(object sender, EventArgs e)
 {
  miStartService_Click(staar.staa, true);
 }
 private void miStopService_Click(object sender, EventArgs e)
 {
  // The retry timer is paused during the command. It is restarted after 1000 ms only if the
  // command was carried out in-process and the connection was lost.
  StopTimer();
  if (!miStartService_Click(staar.stad, true))
   return;
  if (!serverStarter.Connected)
   StartTimer(1000);
 }
 private void miRestartService_Click(object sender, EventArgs e)
 {
  StopTimer();
  if (!miStartService_Click(staar.stae, true))
   return;
  if (!serverStarter.Connected)
   StartTimer(1000);
 }
 private void miAbout_Click(object sender, EventArgs e)
 {
 // Gets the shared server manager and the same three-part version shown in the title.
 using (AboutForm fom = new AboutForm(serverStarter, Assembly.GetExecutingAssembly().GetName().Version.ToString(3)))
 {
 fom.StartPosition = FormStartPosition.CenterScreen;
 fom.Icon = Icon;
 fom.ShowDialog(this);
 }
 }
 private void miExit_Click(object sender, EventArgs e)
 {
 serverStarter.Disconnect();
 notifyIcon.Dispose();
 // Exit ends the monitor: the closing rule (a shown window only goes to the tray) is for closing the window.
 // It reads WindowState, which under Mono, once the window was shown (/max), is the X server's and stays Normal.
 Closing -= Statusfrm_Closing;
 Application.Exit();
 }
 private void notifyIcon_Click(object sender, EventArgs e)
 {
  // Goes through miStatus only while it is enabled, which OnLoad ensures.
  if (miStatus.Enabled)
   miStatus.PerformClick();
 }
private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
{
 if (!m_bIsLoaded)
  return;
 //Controleren of renleNix(De service) gestart is.

 PdaServiceControl sc = new PdaServiceControl();
 try
 {
 // The service status is read on every menu open. Stopped allows only Start; any other state
 // allows Stop and Restart. If the query throws, all three items are disabled.
 if (sc.Status == ServiceControllerStatus.Stopped)
 {
 //De service is zeker gestopt
 miStartService.Enabled = true;
 miStopService.Enabled = false;
 miRestartService.Enabled = false;
 }
 else
 {
 miStartService.Enabled = false;
 miStopService.Enabled = true;
 miRestartService.Enabled = true;
 }
 }
 catch(Exception)
 {
 miStartService.Enabled = false;
 miStopService.Enabled = false;
 miRestartService.Enabled = false;
 }
 sc.Close();
}
 public static cytaRioServerManager Client
 {
  get { return serverStarter; }
 }

 private void StartServer(object sender, EventArgsClient st)
 {//wordt tegelijk in main thread en in ev processing thread uitgevoerd

 // Chooses the running or stopped look from the server's IsRunning. Each page then gets stac, with
 // true only for the selected page while the window is not minimised.
 if(serverStarter.IsRunning())
 {
 notifyIcon.Icon = m_smallRunningIcon;
 Icon = m_runningIcon;
 Text = m_titleText + " (" + StatusResources.GetString("strAcquisitionRunning") + ")";
 notifyIcon.Text = "cytaRio: " + StatusResources.GetString("strAcquisitionRunning");
 }
 else
 {
 notifyIcon.Icon = m_smallStoppedIcon;
 Icon = m_stoppedIcon;
 Text = m_titleText + " (" + StatusResources.GetString("strAcquisitionStopped") + ")";
 notifyIcon.Text = "cytaRio: " + StatusResources.GetString("strAcquisitionStopped");
 }
 bool bVisible = WindowState != FormWindowState.Minimized;
 if (m_pages != null)
 {
 for (int i = 0; i < m_pages.Length; ++i)
 {
 m_pages[i].stac(bVisible && i == tabControl1.SelectedIndex);
 }
 }
}
private void StopServer(object sender, EventArgsClient st)
{//wordt tegelijker tijd in main thread en in ev processing thread uitgevoerd
 // Re-enters itself on the UI thread through Invoke before touching the form.
 if (this.InvokeRequired)
 {
 Invoke(new ClientEventHandler(this.StopServer), new object[] { sender, st });
 return;
 }
 Icon = m_notConnectedIcon;
 Text = m_titleText + " (" + StatusResources.GetString("strNotConnected") + ")";
 notifyIcon.Icon = m_smallNotConnectedIcon;
 notifyIcon.Text = "cytaRio: " + StatusResources.GetString("strNotConnected");
 bool bVisible = WindowState!=FormWindowState.Minimized;
 for (int i = 0; i < m_pages.Length; ++i)
 {
 m_pages[i].stab(bVisible && i==tabControl1.SelectedIndex);
 }
 //starttimer opnieuw
 StartTimer();
}
//events
private void startServer(string sIpAdress, string sPort)
{//wordt tegelijk in main thread en in ev processing thread uitgevoerd
 // Reacts to server-initiated start and stop events with only the icon and title changes, without
 // notifying the pages.
 Icon = m_runningIcon;
 Text = m_titleText + " (" + StatusResources.GetString("strAcquisitionRunning") + ")";
 notifyIcon.Icon = m_smallRunningIcon;
 notifyIcon.Text = "cytaRio: " + StatusResources.GetString("strAcquisitionRunning");
}
 
private void stopServer(string sIpAdress, string sPort)
{//wordt tegelijk in main thread en in ev processing thread uitgevoerd
 Icon = m_stoppedIcon;
 Text = m_titleText + " (" + StatusResources.GetString("strAcquisitionStopped") + ")";
 notifyIcon.Icon = m_smallStoppedIcon;
 notifyIcon.Text = "cytaRio: " + StatusResources.GetString("strAcquisitionStopped");
}
 
private void ioConfigChanged(string sIpAdress, string sPort,CIoConfig iocConfig)
{//wordt tegelijk in main thread en in ev processing thread uitgevoerd

}
//timer methodes
private System.Threading.Timer m_oTimer;
/// <summary>
/// Guards m_oTimer, which is replaced from the UI thread and from the timer's own callback on a
/// thread-pool thread.
/// </summary>
private object m_oTimerLock = new object();
/// <summary>
/// Replaces any pending timer with a new one that fires once after ms milliseconds; the Infinite
/// period keeps it from repeating.
/// </summary>
public void StartTimer(int ms = 1000)
{
 lock (m_oTimerLock)
 {
  if (m_oTimer != null)
   m_oTimer.Dispose();
  m_oTimer = new System.Threading.Timer(tryReconnect, null, ms, System.Threading.Timeout.Infinite);
 }
}
public void StopTimer()
{
 lock (m_oTimerLock)
 {
  if (m_oTimer != null)
  {
   m_oTimer.Dispose();
   m_oTimer = null;
  }
 }
}
HiResTimer timer = new HiResTimer();
private void tryReconnect(object o)
{
try
 {
  timer.Start();
  //timer is gestopt omdat we hier een server event kunnen op gooien dat de statusfrm heropent na een exitservices
  if (!serverStarter.Connected)
  {
   serverStarter.Connect(true);
  }
  //controleer als de verbinding is gelukt
  timer.Stop();
  // Once connected, the timer is dropped. Otherwise it is rearmed for another single shot in 1000
  // ms, unless StopTimer cleared it while Connect was running.
  lock (m_oTimerLock)
  {
   if (serverStarter.Connected)
   {
    m_oTimer.Dispose();
    m_oTimer = null;
   }
   else if (m_oTimer != null)
   {
    m_oTimer.Change(1000,System.Threading.Timeout.Infinite);
   }
  }
 }
 catch (Exception ex)
 {
  qualeliaLogger.DebugFormat("Unexpected error in StatusFrm.TryReconnect: {0}", ex);
 }
}
/// <summary>
/// The leaving page gets stai and the entering page gets stah; the casts expect every tab control
/// to be a staas.
/// </summary>
private void tabControl1_SelectionChanging(TabControl sender, TabPage oldPage, TabPage newPage)
{
 if(oldPage != null)
  (oldPage.Control as staas).stai();
 if(newPage != null)
  (newPage.Control as staas).stah();
}

 public void Status()
 {
  this.miStatus_Click(this, EventArgs.Empty);
 }

 public void Quit()
 {
  // Called from other threads, so it queues itself onto the UI thread with BeginInvoke and returns
  // at once.
  if (InvokeRequired)
  {
   BeginInvoke(new MethodInvoker(Quit));
   return;
  }
  serverStarter.Disconnect();
  notifyIcon.Dispose();
  // As Exit, a quit leaves out the closing rule that only sends a shown window to the tray.
  Closing -= Statusfrm_Closing;
  Application.Exit();
 }

 public void StartStop()
 {
  this.miStartService_Click(this, EventArgs.Empty);
 }

 #region Service control

 public static bool IsAdmin
 {
  get { return isAdmin; }
 }

 private static bool IsVistaOrHigher()
 {
  // Major version 6 or higher is Vista or later.
  return Environment.OSVersion.Version.Major >= 6;
 }

 private static bool IsUserInPrivilegedGroup()
 {
  if (IsVistaOrHigher())
  {
   WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
   return principal.IsInRole(WindowsBuiltInRole.Administrator);
  }
  else
  {
   // on XP, check for write permissions on service registry key -> admin
   try
   {
    // On older systems, being able to open the services registry key for writing is taken as admin
    // rights.
    RegistryKey key = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Services", true);
    if (key == null)
     return false;
    key.Close();
    return true;
   }
   catch (Exception)
   {
    // can't open with write permissions -> no admin
   }
   return false;
  }
 }

 public static bool IsInstalledAsService()
 {
  // Any exception counts as not installed; finally closes the key whenever it was opened.
  RegistryKey key = null;
  try
  {
   key = Registry.LocalMachine.OpenSubKey(@"Software\qualelia\qualeliaDAQS");
   return key != null;
  }
  catch (Exception)
  { }
  finally
  {
   key?.Close();
  }
  return false;
 }

 private static string QuoteArgument(string value)
 {
  // Strips double quotes and backslashes and then wraps the value in quotes, so it stays one
  // argument: 8080 becomes "8080", and null becomes "".
  return "\"" + (value ?? string.Empty).Replace("\"", string.Empty).Replace("\\", string.Empty) + "\"";
 }

 /// <summary>
 /// With isManual, commands whose value is at least 10 first ask for confirmation. An admin runs
 /// every command except the two language ones in-process and gets true, or false if the start-mode
 /// change fails. Everything else relaunches this executable with matching switches and exits.
 /// </summary>
 public bool miStartService_Click(staar command, bool isManual, string parameter = null)
 {
  if (isManual && (int)command >= 10)
  {
   if(MessageBox.Show(this, StatusResources.GetString("StopServiceMessage"), StatusResources.GetString("StopServiceCaption"),
    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
    return false;
  }

  if (IsAdmin && command != staar.stac && command != staar.stai)
  {
   if (command == staar.staf || command == staar.stag)
   {
    // just change start mode
    bool success = false;
    PdaServiceControl sc = new PdaServiceControl();
    try
    {
     if (command == staar.staf)
      sc.StartMode = ServiceStartType.Automatic;
     else
      sc.StartMode = ServiceStartType.Manual;
     success = true;
    }
    catch (Exception ex)
    {
     string message = ex.Message;
     if (ex.InnerException != null)
      message += "\r\n" + ex.InnerException.Message;
     MessageBox.Show(this, message, "",
      MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
    sc.Close();
    return success;
   }
   else if (command == staar.stab || command == staar.stah)
   {
    // A port change with restart is wrapped between a stop dialog and a start dialog; the plain
    // port change only stores the port.
    if (command == staar.stah)
    {
     ServiceControlForm fom = new ServiceControlForm(staar.stad);
     fom.ShowDialog(this);
     fom.Dispose();
    }
    this.SetPort(parameter);
    if (command == staar.stah)
    {
     ServiceControlForm fom = new ServiceControlForm(staar.staa);
     fom.ShowDialog(this);
     fom.Dispose();
    }
    return true;
   }

   ServiceControlForm form = new ServiceControlForm(command);
   form.ShowDialog(this);
   form.Dispose();
   return true;
  }
  else
  {
   ProcessStartInfo psi = new ProcessStartInfo();
   psi.ErrorDialog = true;
   psi.WorkingDirectory = Path.GetDirectoryName(Application.ExecutablePath);
   psi.FileName = Application.ExecutablePath;
   // /force makes the new instance wait for this one's mutex instead of quitting at once.
   psi.Arguments = "/force";
   // A shown window is reopened in the relaunched instance.
   if (this.WindowState != FormWindowState.Minimized)
    psi.Arguments += " /show";
   switch (command)
   {
   case staar.staa:
    psi.Arguments += " /start";
    break;
   case staar.stad:
    psi.Arguments += " /stop";
    break;
   case staar.stae:
    psi.Arguments += " /restart";
    break;
   case staar.staf:
    psi.Arguments += " /enableautostart";
    break;
   case staar.stag:
    psi.Arguments += " /disableautostart";
    break;
   case staar.stab:
    psi.Arguments += " /changePort:" + QuoteArgument(parameter);
    break;
   case staar.stah:
    // Example: port 8080 gives "/force /stop /changePort:"8080" /start", which the new instance's
    // OnLoad handles left to right.
    psi.Arguments += " /stop /changePort:" + QuoteArgument(parameter) + " /start";
    break;
   case staar.stac:
    psi.Arguments += " /changeLanguage:" + QuoteArgument(parameter);
    break;
   case staar.stai:
    psi.Arguments += " /stop /changeLanguage:" + QuoteArgument(parameter) + " /start";
    break;
   }

   // An admin reaches this point only for the language commands and relaunches without any
   // elevation step.
   if (!IsAdmin)
   {
    // use credentials to restart as Administrator...
    if (!IsVistaOrHigher() || m_showUserLogin)
    {
     // Used on pre-Vista systems or when this instance came from a service switch. Cancelling the
     // dialog aborts with false.
     staaj login = new staaj();
     login.stae = StatusResources.GetString("AdminCredentialsCaption");
     login.stad = StatusResources.GetString("AdminCredentialsMessage");
     if (login.ShowDialog() != DialogResult.OK)
     {
      return false;
     }

     // Starting a process under another user's name and password requires UseShellExecute to be
     // false.
     psi.UseShellExecute = false;
     psi.LoadUserProfile = true;
     psi.UserName = login.UserName;
     psi.Password = login.Password;
    }
    else
    {
     // vista -> use RunAs "User Account Control"
     psi.UseShellExecute = true;
     // The runas verb through the shell brings up the UAC elevation prompt.
     psi.Verb = "runas";
    }
   }

   try
   {
    // Once the new process starts, this instance disconnects, removes its tray icon, detaches the
    // minimise-on-close rule and exits. If the start fails, for example when the UAC prompt is
    // refused, only an error box is shown.
    Process.Start(psi);
    serverStarter.Disconnect();
    notifyIcon.Dispose();
    Closing -= Statusfrm_Closing;
    Application.Exit();
   }
   catch (Exception)
   {
    MessageBox.Show(this, StatusResources.GetString("StopNoAdminError"), StatusResources.GetString("ControlServiceCaption"),
     MessageBoxButtons.OK, MessageBoxIcon.Error);
   }
   // False whether the relaunch started or failed, so callers such as miStopService_Click do not
   // rearm the retry timer.
   return false;
  }
 }

 private bool SetPort(string port)
 {
  // A null or non-numeric value returns false without changing anything. For "8080" it reloads
  // settings, sets the port, pushes it to the client, calls stab and refreshes the general tab if
  // that tab is active.
  if (Int32.TryParse(port, out int p))
  {
   Settings = staaq.fx();
   Settings.Port = p;
   Client.PortNr = p;
   Settings.stab();
   (ActivePage as GeneralTab)?.UpdatePortNumber();
   return true;
  }
  return false;
 }

 private bool SetLanguage(string lang)
 {
  try
  {
   // test the culture (exception if wrong name)
   var ci = CultureInfo.GetCultureInfo(lang);
   // An unknown name throws and is caught, giving false. The running UI culture is not changed
   // here; Main applies Settings.Language at the next start.
   if (ci != null)
   {
    Settings = staaq.fx();
    Settings.Language = lang;
    Settings.stab();
    return true;
   }
  }
  catch (Exception)
  {
   //not found
  }
  return false;
 }
 #endregion

}//klasse staau
