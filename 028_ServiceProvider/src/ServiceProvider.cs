using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

using LandetroLogging;
using OpCommon;

namespace ServiceProvider
{
    /// <summary>
    /// The service's plug-in host. StartSp creates the plug-ins found in the install folder's
    /// assemblies (every class implementing OpCommon.IPlugin: OpAutoProtect, OpDeployment,
    /// OpStatusMonitor) and initializes them with the list each fills with the protocol names it
    /// handles; SendData hands data to the plug-ins that registered its name and returns their
    /// answer; the host itself keeps the objects the plug-ins share (GetSharedObject,
    /// SetSharedObject); StopSp uninitializes the plug-ins.
    /// </summary>
    public class ServiceProvider : OpCommon.IServiceProvider
    {
        #region Private Members

        /// <summary>
        /// The service plug-ins the install folder should hold.
        /// </summary>
        private static readonly string[] ServicePlugins = { "OpAutoProtect", "OpDeployment", "OpStatusMonitor" };

        private readonly object syncRoot = new object();

        /// <summary>
        /// The plug-ins in the order they were started.
        /// </summary>
        private List<IPlugin> plugins = new List<IPlugin>();

        /// <summary>
        /// For each protocol name the plug-ins that handle it.
        /// </summary>
        private Dictionary<string, List<IPlugin>> protocols = new Dictionary<string, List<IPlugin>>();

        /// <summary>
        /// The objects the plug-ins share, by name.
        /// </summary>
        private Dictionary<string, object> sharedObjects = new Dictionary<string, object>();

        /// <summary>
        /// The data sent without waiting, handed over in order by one pool thread at a time.
        /// </summary>
        private Queue<KeyValuePair<string, object>> pendingData = new Queue<KeyValuePair<string, object>>();
        private bool dispatching;

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts the host.
        /// </summary>
        /// <param name="loadPlugins">True: the plug-ins of the install folder are loaded and initialized.</param>
        public void StartSp(bool loadPlugins)
        {
            LANDETROLog.LogInfo(">> Start the service provider.");

            if (loadPlugins)
            {
                string folder = Path.GetDirectoryName(typeof(ServiceProvider).Assembly.Location);
                string[] files = Directory.GetFiles(folder, "*.dll");
                Array.Sort(files, StringComparer.OrdinalIgnoreCase);
                foreach (string file in files)
                    LoadPlugins(file);

                foreach (string name in ServicePlugins)
                {
                    if (!plugins.Exists(p => p.PluginName == name))
                        LANDETROLog.LogWarning("The plug-in {0} is not loaded.", name);
                }
            }

            LANDETROLog.LogInfo("<< Service provider started with {0} plug-in(s).", plugins.Count);
        }

        /// <summary>
        /// Uninitializes the plug-ins (the last started first) and forgets the shared objects.
        /// </summary>
        public void StopSp()
        {
            LANDETROLog.LogInfo(">> Stop the service provider.");

            List<IPlugin> started;
            lock (syncRoot)
            {
                started = new List<IPlugin>(plugins);
                plugins.Clear();
            }

            for (int i = started.Count - 1; i >= 0; i--)
            {
                IPlugin plugin = started[i];
                lock (syncRoot)
                {
                    foreach (List<IPlugin> handlers in protocols.Values)
                        handlers.Remove(plugin);
                }
                try
                {
                    plugin.Uninitialize();
                    LANDETROLog.LogInfo("Plug-in {0} uninitialized.", plugin.PluginName);
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogError("Plug-in {0} failed to uninitialize: {1}", plugin.PluginName, ex.ToString());
                }
            }

            lock (syncRoot)
            {
                protocols.Clear();
                sharedObjects.Clear();
            }

            LANDETROLog.LogInfo("<< Service provider stopped.");
        }

        /// <summary>
        /// Hands data to the plug-ins that handle the protocol name (or to the shared-object store).
        /// </summary>
        /// <returns>The answer of the last plug-in that gave one, null when none did or with noWait.</returns>
        public object SendData(string protocolName, object data, bool noWait)
        {
            switch (protocolName)
            {
                case "GetSharedObject":
                    lock (syncRoot)
                    {
                        object shared;
                        return sharedObjects.TryGetValue((string)data, out shared) ? shared : null;
                    }

                case "SetSharedObject":
                    KeyValuePair<string, object> entry = (KeyValuePair<string, object>)data;
                    lock (syncRoot)
                    {
                        sharedObjects[entry.Key] = entry.Value;
                    }
                    return null;
            }

            if (noWait)
            {
                lock (pendingData)
                {
                    pendingData.Enqueue(new KeyValuePair<string, object>(protocolName, data));
                    if (!dispatching)
                    {
                        dispatching = true;
                        ThreadPool.QueueUserWorkItem(new WaitCallback(DispatchPendingData));
                    }
                }
                return null;
            }

            return Dispatch(protocolName, data);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Starts the plug-ins of one assembly of the install folder.
        /// </summary>
        private void LoadPlugins(string file)
        {
            Assembly assembly;
            Type[] types;
            try
            {
                assembly = Assembly.LoadFrom(file);
                if (!Array.Exists(assembly.GetReferencedAssemblies(), n => n.Name == typeof(IPlugin).Assembly.GetName().Name))
                    return;
            }
            catch (Exception ex)
            {
                // not a managed assembly (or not one of this runtime)
                LANDETROLog.LogEntry(LANDETROLogType.Debug, "{0} is not loaded: {1}", Path.GetFileName(file), ex.Message);
                return;
            }

            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                LANDETROLog.LogError("Some types of {0} failed to load: {1}", Path.GetFileName(file),
                    ex.LoaderExceptions.Length > 0 ? ex.LoaderExceptions[0].Message : ex.Message);
                types = ex.Types;
            }

            foreach (Type type in types)
            {
                if (type == null || !type.IsClass || type.IsAbstract || !typeof(IPlugin).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                    continue;

                try
                {
                    IPlugin plugin = (IPlugin)Activator.CreateInstance(type);
                    List<string> usedProtocols = new List<string>();
                    if (!plugin.Initialize(this, usedProtocols))
                    {
                        LANDETROLog.LogWarning("Plug-in {0} ({1}) did not initialize.", plugin.PluginName, type.FullName);
                        continue;
                    }

                    lock (syncRoot)
                    {
                        plugins.Add(plugin);
                        foreach (string protocolName in usedProtocols)
                        {
                            List<IPlugin> handlers;
                            if (!protocols.TryGetValue(protocolName, out handlers))
                                protocols[protocolName] = handlers = new List<IPlugin>();
                            if (!handlers.Contains(plugin))
                                handlers.Add(plugin);
                        }
                    }
                    LANDETROLog.LogInfo("Plug-in {0} loaded from {1}, protocols: {2}", plugin.PluginName, Path.GetFileName(file), String.Join(", ", usedProtocols.ToArray()));
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogError("Plug-in {0} of {1} failed to load: {2}", type.FullName, Path.GetFileName(file), ex.ToString());
                }
            }
        }

        /// <summary>
        /// Hands data to the plug-ins that registered the protocol name.
        /// </summary>
        private object Dispatch(string protocolName, object data)
        {
            List<IPlugin> handlers;
            lock (syncRoot)
            {
                if (!protocols.TryGetValue(protocolName, out handlers) || handlers.Count == 0)
                {
                    LANDETROLog.LogEntry(LANDETROLogType.Debug, "No plug-in handles {0}.", protocolName);
                    return null;
                }
                handlers = new List<IPlugin>(handlers);
            }

            object result = null;
            foreach (IPlugin plugin in handlers)
            {
                try
                {
                    object answer = plugin.ProcessData(protocolName, data);
                    if (answer != null)
                        result = answer;
                }
                catch (Exception ex)
                {
                    LANDETROLog.LogError("Plug-in {0} failed on {1}: {2}", plugin.PluginName, protocolName, ex.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Hands over the data sent without waiting, in the order it was sent.
        /// </summary>
        private void DispatchPendingData(object state)
        {
            while (true)
            {
                KeyValuePair<string, object> item;
                lock (pendingData)
                {
                    if (pendingData.Count == 0)
                    {
                        dispatching = false;
                        return;
                    }
                    item = pendingData.Dequeue();
                }
                Dispatch(item.Key, item.Value);
            }
        }

        #endregion
    }
}
