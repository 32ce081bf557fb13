using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LandetroAppFramework.UI;
using LandetroLogging;

namespace LandetroAppFramework
{
    /// <summary>
    /// One node of the navigation tree: a group or a page.
    /// </summary>
    internal class PageInfo
    {
        public string Id;
        public string ParentId;
        public string Caption;
        public string IconName;
        public string TypeName;

        /// <summary>
        /// The page class found in the plug-in assemblies, null for a group.
        /// </summary>
        public Type Type;

        /// <summary>
        /// The page, once loaded.
        /// </summary>
        public PageControl Page;

        public System.Windows.Forms.TreeNode Node;

        public bool IsGroup
        {
            get { return TypeName == null; }
        }

        public PageInfo(string id, string parentId, string caption, string iconName, string typeName)
        {
            Id = id;
            ParentId = parentId;
            Caption = caption;
            IconName = iconName;
            TypeName = typeName;
        }
    }

    /// <summary>
    /// The pages of the application: [Page] carries no data, so ids, captions, icons and places
    /// in the navigation tree come from this table; the page classes are found in the plug-in
    /// assemblies of the install folder.
    /// </summary>
    internal static class PageTable
    {
        #region Constants

        /// <summary>
        /// The page shown at start.
        /// </summary>
        public const string StartPageId = "idMonitorGeneral";

        #endregion

        #region Public Methods

        /// <summary>
        /// The default navigation tree, in display order: id, parent id, caption, icon resource
        /// name, page class (null for a group).
        /// </summary>
        public static List<PageInfo> CreateDefaultTable()
        {
            List<PageInfo> table = new List<PageInfo>();
            table.Add(new PageInfo("idMonitorMain", null, "Status", "icoMonitor", null));
            table.Add(new PageInfo("idMonitorGeneral", "idMonitorMain", "General", "icoMonitor", "StatusGeneral.GeneralStatusPage"));
            table.Add(new PageInfo("idMonitorRiskAssessment", "idMonitorMain", "Risk assessment", "icoMonitor", "StatusRiskAssessment.RiskAssessmentStatusPage"));
            table.Add(new PageInfo("idMonitorStatistics", "idMonitorMain", "Statistics", "icoMonitor", "StatusStatistics.StatisticsStatusPage"));
            table.Add(new PageInfo("idMonitorAgents", "idMonitorMain", "Agents", "icoMonitor", "StatusAgents.AgentsStatusPage"));
            table.Add(new PageInfo("idMonitorDeployment", "idMonitorMain", "Deployment", "icoMonitor", "StatusGeneral.DeploymentStatusPage"));
            table.Add(new PageInfo("idActivity", null, "Activity", "icoBrowser", null));
            table.Add(new PageInfo("idActivityLog", "idActivity", "Activity log", "icoBrowser", "ActivityLog.ActivityLogPage"));
            table.Add(new PageInfo("idBrowser", "idActivity", "Logs browser", "icoBrowser", "LogsBrowser.LogsBrowserPlugin"));
            table.Add(new PageInfo("idConfiguration", null, "Configuration", "icoOptions", null));
            table.Add(new PageInfo("idComputers", "idConfiguration", "Computers", "icoComputer", "Computers.ComputersPlugIn"));
            table.Add(new PageInfo("idPolicies", "idConfiguration", "Protection policies", "icoPolicy", "ProtectionPolicies.ProtectionPoliciesPlugin"));
            table.Add(new PageInfo("idConfigAlerts", "idConfiguration", "Alerting options", "icoOptions", "StatusGeneral.AlertingOptionsPage"));
            table.Add(new PageInfo("idConfigDatabase", "idConfiguration", "Database backend", "icoOptions", "ConfigDatabase.ConfigDatabasePage"));
            table.Add(new PageInfo("idDeviceScan", null, "Scanning", "icoDeviceScan", "DeviceScan.DeviceScanPage"));
            table.Add(new PageInfo("idGeneral", null, "General", null, "General.GeneralPage"));
            return table;
        }

        /// <summary>
        /// Finds the [Page] classes in the given assemblies and in the *.dll files of the folder,
        /// fills the classes of the table and appends the classes the table does not name,
        /// under their full type names; entries without a class are removed.
        /// </summary>
        public static void Discover(List<PageInfo> table, string folder, IEnumerable<Assembly> ownAssemblies)
        {
            List<Assembly> assemblies = new List<Assembly>();
            foreach (Assembly assembly in ownAssemblies)
            {
                if (!assemblies.Contains(assembly))
                    assemblies.Add(assembly);
            }
            foreach (Assembly assembly in LoadPlugins(folder))
            {
                if (!assemblies.Contains(assembly))
                    assemblies.Add(assembly);
            }

            List<Type> otherPages = new List<Type>();
            foreach (Assembly assembly in assemblies)
            {
                foreach (Type type in GetTypes(assembly))
                {
                    if (type == null || type.IsAbstract || !type.IsSubclassOf(typeof(PageControl)) ||
                        !type.IsDefined(typeof(PageAttribute), false))
                        continue;

                    PageInfo info = table.Find(delegate(PageInfo p) { return p.TypeName == type.FullName; });
                    if (info == null)
                    {
                        if (!otherPages.Exists(delegate(Type t) { return t.FullName == type.FullName; }))
                            otherPages.Add(type);
                    }
                    else if (info.Type == null)
                    {
                        info.Type = type;
                    }
                }
            }

            // the pages the table does not name follow, in the order of their names
            otherPages.Sort(delegate(Type a, Type b) { return string.CompareOrdinal(a.FullName, b.FullName); });
            foreach (Type type in otherPages)
            {
                PageInfo info = new PageInfo(type.FullName, null, type.Name, null, type.FullName);
                info.Type = type;
                table.Add(info);
            }

            // ids without a class are left out of the tree, and so are groups left empty
            table.RemoveAll(delegate(PageInfo p) { return !p.IsGroup && p.Type == null; });
            table.RemoveAll(delegate(PageInfo p)
            {
                return p.IsGroup && !table.Exists(delegate(PageInfo c) { return c.ParentId == p.Id; });
            });
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Loads the assemblies of the folder that reference the framework.
        /// </summary>
        private static List<Assembly> LoadPlugins(string folder)
        {
            List<Assembly> plugins = new List<Assembly>();
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return plugins;

            string frameworkName = typeof(PageTable).Assembly.GetName().Name;
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                try
                {
                    AssemblyName name = AssemblyName.GetAssemblyName(file);
                    Assembly assembly = null;
                    foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (loaded.FullName == name.FullName)
                        {
                            assembly = loaded;
                            break;
                        }
                    }
                    if (assembly == null)
                    {
                        bool referencesFramework = false;
                        Assembly probe = null;
                        foreach (Assembly inspected in AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies())
                        {
                            if (inspected.FullName == name.FullName)
                                probe = inspected;
                        }
                        if (probe == null)
                            probe = Assembly.ReflectionOnlyLoadFrom(file);
                        foreach (AssemblyName reference in probe.GetReferencedAssemblies())
                        {
                            if (reference.Name == frameworkName)
                            {
                                referencesFramework = true;
                                break;
                            }
                        }
                        if (!referencesFramework)
                            continue;
                        assembly = Assembly.LoadFrom(file);
                    }
                    plugins.Add(assembly);
                }
                catch (Exception ex)
                {
                    // not a .NET assembly, or one that cannot be loaded here
                    LANDETROLog.LogEntry(LANDETROLogType.Debug, "Skipped {0}: {1}", Path.GetFileName(file), ex.Message);
                }
            }
            return plugins;
        }

        private static Type[] GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // the classes whose dependencies are missing are left out
                return ex.Types;
            }
            catch (Exception ex)
            {
                LANDETROLog.LogWarning("Cannot read the types of {0}: {1}", assembly.FullName, ex.Message);
                return new Type[0];
            }
        }

        #endregion
    }
}
