using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security.Principal;
using System.Windows.Forms;
using LandetroAppFramework.Exceptions;
using LandetroAppFramework.Interfaces;
using LandetroAppFramework.Services;
using LandetroAppFramework.UI;
using LandetroLogging;

namespace LandetroAppFramework
{
    /// <summary>
    /// The host of a Windows Forms application made of pages: the main window with the
    /// navigation tree, page discovery and loading, requests between the pages, shared objects,
    /// the status bar, the bottom note bar and the host services.
    /// </summary>
    /// <typeparam name="T">the product information</typeparam>
    public class FormApplication<T> : IFramework where T : IProductInformation, new()
    {
        #region Private Members

        private readonly Dictionary<string, object> sharedObjects = new Dictionary<string, object>();
        private readonly ServicesManager servicesManager = new ServicesManager();
        private List<PageInfo> pages = new List<PageInfo>();
        private MainForm mainForm;
        private PageInfo currentPage;
        private bool selectingNode;

        private Size mainFormSize = new Size(1024, 768);
        private Size minMainFormSize = new Size(600, 480);
        private Icon mainFormIcon;
        private SplashScreen splashScreen;
        private bool checkForNewerBuilds;
        private ResourceManager resourceManager;
        private IAppInitializer applicationInitializer;
        private bool checkForUpdates;
        private bool installUpdates;

        #endregion

        #region Constructors

        static FormApplication()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
            }
            catch (Exception)
            {
                // a window was created before and the defaults are already in place, or there
                // is no display; the windows report it when they are created
            }
        }

        public FormApplication()
        {
            servicesManager.AddService(typeof(CheckForUpdatesService), new CheckForUpdatesService());
        }

        #endregion

        #region Properties

        /// <summary>
        /// True when the user is an administrator (root on Unix).
        /// </summary>
        public bool HasAdminPrivileges
        {
            get
            {
                try
                {
                    WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                    return principal.IsInRole(WindowsBuiltInRole.Administrator);
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogWarning("Cannot read the user's role: {0}", ex.Message);
                    return false;
                }
            }
        }

        public Size MainFormSize
        {
            get { return mainFormSize; }
            set { mainFormSize = value; }
        }

        public Size MinMainFormSize
        {
            get { return minMainFormSize; }
            set { minMainFormSize = value; }
        }

        public Icon MainFormIcon
        {
            get { return mainFormIcon; }
            set { mainFormIcon = value; }
        }

        public SplashScreen SplashScreen
        {
            get { return splashScreen; }
            set { splashScreen = value; }
        }

        /// <summary>
        /// True to ask the General page to check for newer builds once the application started.
        /// </summary>
        public bool CheckForNewerBuilds
        {
            get { return checkForNewerBuilds; }
            set { checkForNewerBuilds = value; }
        }

        /// <summary>
        /// The host's resources: the splash image and the navigation icons.
        /// </summary>
        public ResourceManager ResourceManager
        {
            get { return resourceManager; }
            set { resourceManager = value; }
        }

        public IAppInitializer ApplicationInitializer
        {
            get { return applicationInitializer; }
            set { applicationInitializer = value; }
        }

        public bool CheckForUpdates
        {
            get { return checkForUpdates; }
            set { checkForUpdates = value; }
        }

        public bool InstallUpdates
        {
            get { return installUpdates; }
            set { installUpdates = value; }
        }

        public ServicesManager ServicesManager
        {
            get { return servicesManager; }
        }

        #endregion

        #region Run

        /// <summary>
        /// Shows the splash screen and the main window, runs the application initializer and
        /// blocks until the main window closes.
        /// </summary>
        /// <exception cref="FailedToInitializeException">the initializer refused the start</exception>
        public void Run()
        {
            ShowSplashScreen();

            string title = "";
            try
            {
                title = new T().ShortName;
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Cannot read the product information: {0}", ex.Message);
            }

            mainForm = new MainForm();
            mainForm.Size = mainFormSize;
            mainForm.MinimumSize = minMainFormSize;
            if (mainFormIcon != null)
                mainForm.Icon = mainFormIcon;
            mainForm.Text = title;
            mainForm.FormClosed += new FormClosedEventHandler(mainForm_FormClosed);
            mainForm.NavigationTree.AfterSelect += new TreeViewEventHandler(navigationTree_AfterSelect);

            BuildNavigation();
            // the wizards, which the general status page runs
            mainForm.AddToolsMenuItem("&Quick Start Wizard...", delegate { SendRequest("framework", "idMonitorGeneral", "select", false, true, "initWizard"); });
            mainForm.AddToolsMenuItem("&Import/Export Wizard...", delegate { SendRequest("framework", "idMonitorGeneral", "select", false, true, "importExportWizard"); });

            mainForm.Show();
            Application.DoEvents();
            HideSplashScreen();

            PageInfo startPage = FindPage(PageTable.StartPageId);
            if (startPage == null)
                startPage = pages.Find(delegate(PageInfo p) { return !p.IsGroup; });
            if (startPage != null)
                SelectPage(startPage);

            if (applicationInitializer != null)
            {
                bool initialized;
                try
                {
                    initialized = applicationInitializer.RunInitialization(this);
                }
                catch
                {
                    CloseMainForm();
                    throw;
                }
                if (!initialized)
                {
                    CloseMainForm();
                    throw new FailedToInitializeException();
                }
            }

            if (checkForNewerBuilds)
                SendRequest("framework", "idGeneral", "select", false, true, "checkNewVersion");

            if (!mainForm.IsDisposed)
                Application.Run(mainForm);
            CloseMainForm();
        }

        /// <summary>
        /// Hides the splash screen.
        /// </summary>
        public void HideSplashScreen()
        {
            try
            {
                if (splashScreen != null && !splashScreen.IsDisposed)
                    splashScreen.Hide();
            }
            catch (Exception ex)
            {
                LANDETROLog.LogWarning("Cannot hide the splash screen: {0}", ex.Message);
            }
        }

        #endregion

        #region IFramework

        public object SendRequest(string senderId, string recipientId, string method, bool bringToFront, params object[] list)
        {
            return SendRequest(senderId, recipientId, method, bringToFront, true, list);
        }

        public object SendRequest(string senderId, string recipientId, string method, bool bringToFront, bool loadPlugin, params object[] list)
        {
            if (mainForm != null && !mainForm.IsDisposed && mainForm.InvokeRequired)
            {
                return mainForm.Invoke(new Func<object>(delegate
                {
                    return SendRequest(senderId, recipientId, method, bringToFront, loadPlugin, list);
                }));
            }

            try
            {
                PageInfo info = FindPage(recipientId);
                if (info == null || info.IsGroup)
                {
                    LANDETROLog.LogWarning("Request {0} from {1}: there is no page {2}", method, senderId, recipientId);
                    return null;
                }
                if (info.Page == null)
                {
                    if (!loadPlugin)
                        return null;
                    if (LoadPage(info) == null)
                        return null;
                }
                if (bringToFront)
                    SelectPage(info);

                return info.Page.OnRequest(senderId, method, list);
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Request {0} from {1} to {2} failed: {3}", method, senderId, recipientId, ex.ToString());
                return null;
            }
        }

        public void BroadcastRequest(string senderId, string method, params object[] list)
        {
            if (mainForm != null && !mainForm.IsDisposed && mainForm.InvokeRequired)
            {
                mainForm.Invoke(new MethodInvoker(delegate { BroadcastRequest(senderId, method, list); }));
                return;
            }

            foreach (PageInfo info in pages.ToArray())
            {
                if (info.Page == null || info.Id == senderId)
                    continue;
                try
                {
                    info.Page.OnRequest(senderId, method, list ?? new object[0]);
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogError("Broadcast {0} from {1} to {2} failed: {3}", method, senderId, info.Id, ex.ToString());
                }
            }
        }

        public object GetSharedObject(string name)
        {
            lock (sharedObjects)
            {
                object value;
                return sharedObjects.TryGetValue(name, out value) ? value : null;
            }
        }

        public void SetSharedObject(string name, object value)
        {
            lock (sharedObjects)
            {
                sharedObjects[name] = value;
            }
        }

        public void ShowBottomNoteBar(string message, BottomNoteType type, EventHandler onClick)
        {
            if (mainForm == null || mainForm.IsDisposed)
                return;
            if (mainForm.InvokeRequired)
            {
                mainForm.Invoke(new MethodInvoker(delegate { ShowBottomNoteBar(message, type, onClick); }));
                return;
            }
            mainForm.ShowBottomNote(message, type, onClick);
        }

        public void SetStatusBar(string text, int progress, bool showProgress)
        {
            if (mainForm == null || mainForm.IsDisposed)
                return;
            if (mainForm.InvokeRequired)
            {
                mainForm.Invoke(new MethodInvoker(delegate { SetStatusBar(text, progress, showProgress); }));
                return;
            }
            mainForm.SetStatus(text, progress, showProgress);
        }

        #endregion

        #region Pages

        /// <summary>
        /// Finds the pages and fills the navigation tree.
        /// </summary>
        private void BuildNavigation()
        {
            pages = PageTable.CreateDefaultTable();
            List<Assembly> ownAssemblies = new List<Assembly>();
            ownAssemblies.Add(GetType().Assembly);
            ownAssemblies.Add(typeof(T).Assembly);
            PageTable.Discover(pages, GetInstallFolder(), ownAssemblies);

            TreeView tree = mainForm.NavigationTree;
            tree.BeginUpdate();
            foreach (PageInfo info in pages)
            {
                TreeNode node = new TreeNode(info.Caption.Replace("&", ""));
                node.Name = info.Id;
                node.Tag = info;
                int imageIndex = GetNavigationImage(info.IconName);
                if (imageIndex >= 0)
                {
                    node.ImageIndex = imageIndex;
                    node.SelectedImageIndex = imageIndex;
                }
                PageInfo parent = (info.ParentId == null) ? null : FindPage(info.ParentId);
                if (parent != null && parent.Node != null)
                    parent.Node.Nodes.Add(node);
                else
                    tree.Nodes.Add(node);
                info.Node = node;
            }
            tree.ExpandAll();
            tree.EndUpdate();
        }

        /// <summary>
        /// The folder of the executable, where the plug-in assemblies are.
        /// </summary>
        private static string GetInstallFolder()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null && !string.IsNullOrEmpty(entry.Location))
                return Path.GetDirectoryName(entry.Location);
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        private int GetNavigationImage(string name)
        {
            if (string.IsNullOrEmpty(name) || resourceManager == null)
                return -1;

            ImageList images = mainForm.NavigationImages;
            if (images.Images.ContainsKey(name))
                return images.Images.IndexOfKey(name);
            try
            {
                object resource = resourceManager.GetObject(name);
                if (resource is Icon)
                    images.Images.Add(name, (Icon)resource);
                else if (resource is Image)
                    images.Images.Add(name, (Image)resource);
                else
                    return -1;
                return images.Images.IndexOfKey(name);
            }
            catch (Exception ex)
            {
                LANDETROLog.LogWarning("Navigation icon {0} is missing: {1}", name, ex.Message);
                return -1;
            }
        }

        private PageInfo FindPage(string id)
        {
            return pages.Find(delegate(PageInfo p) { return p.Id == id; });
        }

        /// <summary>
        /// Creates the page, gives it its id and the framework, puts it in the page host and
        /// runs its Load.
        /// </summary>
        private PageControl LoadPage(PageInfo info)
        {
            PageControl page;
            try
            {
                page = (PageControl)Activator.CreateInstance(info.Type);
            }
            catch (Exception ex)
            {
                Exception inner = (ex is TargetInvocationException && ex.InnerException != null) ? ex.InnerException : ex;
                LANDETROLog.LogError("Cannot create the page {0}: {1}", info.Id, inner.ToString());
                return null;
            }

            page.ID = info.Id;
            page.Framework = this;
            if (string.IsNullOrEmpty(page.Caption))
                page.Caption = info.Caption;
            if (page.Icon == null && resourceManager != null && !string.IsNullOrEmpty(info.IconName))
            {
                try
                {
                    page.Icon = resourceManager.GetObject(info.IconName) as Icon;
                }
                catch (MissingManifestResourceException)
                {
                }
            }
            if (page.Icon != null && info.Node != null && info.Node.ImageIndex < 0)
            {
                mainForm.NavigationImages.Images.Add(info.Id, page.Icon);
                info.Node.ImageIndex = info.Node.SelectedImageIndex = mainForm.NavigationImages.Images.IndexOfKey(info.Id);
            }

            info.Page = page;
            page.Dock = DockStyle.Fill;
            mainForm.PageHost.Controls.Add(page);

            // pages stay visible, so that each reads its own controls' state; the selected page is in front
            if (currentPage != info)
                page.SendToBack();
            try
            {
                page.CreateControl();
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Loading the page {0} failed: {1}", info.Id, ex.ToString());
            }
            LANDETROLog.LogInfo("Page {0} loaded", info.Id);
            return page;
        }

        /// <summary>
        /// Shows a page, loading it first if needed; a group shows its first page.
        /// </summary>
        private void SelectPage(PageInfo info)
        {
            while (info != null && info.IsGroup)
                info = (info.Node != null && info.Node.Nodes.Count > 0) ? info.Node.Nodes[0].Tag as PageInfo : null;
            if (info == null)
                return;
            if (info.Page == null && LoadPage(info) == null)
                return;

            if (info.Node != null && mainForm.NavigationTree.SelectedNode != info.Node)
            {
                selectingNode = true;
                try
                {
                    mainForm.NavigationTree.SelectedNode = info.Node;
                }
                finally
                {
                    selectingNode = false;
                }
            }
            if (currentPage == info)
                return;

            PageInfo previous = currentPage;
            currentPage = info;
            if (previous != null && previous.Page != null)
            {
                previous.Page.isActive = false;
                try
                {
                    previous.Page.OnLeave();
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogError("Leaving the page {0} failed: {1}", previous.Id, ex.ToString());
                }
            }

            info.Page.BringToFront();
            info.Page.isActive = true;
            try
            {
                info.Page.OnSelect();
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Selecting the page {0} failed: {1}", info.Id, ex.ToString());
            }
        }

        private void navigationTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (selectingNode || e.Node == null)
                return;
            PageInfo info = e.Node.Tag as PageInfo;
            if (info != null)
                SelectPage(info);
        }

        #endregion

        #region Closing

        private void mainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (PageInfo info in pages)
            {
                if (info.Page == null)
                    continue;
                try
                {
                    info.Page.OnClose();
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogError("Closing the page {0} failed: {1}", info.Id, ex.ToString());
                }
            }
        }

        private void CloseMainForm()
        {
            if (mainForm == null || mainForm.IsDisposed)
                return;
            if (mainForm.Visible)
                mainForm.Close();
            mainForm.Dispose();
        }

        private void ShowSplashScreen()
        {
            if (splashScreen == null)
                return;
            try
            {
                if (resourceManager != null)
                {
                    Image image = resourceManager.GetObject("Splash") as Image;
                    if (image != null)
                        splashScreen.Image = image;
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogWarning("The splash image is missing: {0}", ex.Message);
            }
            try
            {
                splashScreen.Show();
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                LANDETROLog.LogWarning("Cannot show the splash screen: {0}", ex.Message);
            }
        }

        #endregion
    }
}
