// Stand-in for System.Management (WMI), whose Mono build throws NotImplementedException on every
// query. It holds only what HardwareHelper uses and answers the WMI classes it asks for
// (Win32_Processor, Win32_NetworkAdapterConfiguration, Win32_OperatingSystem) from this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Management
{
    public class ConnectionOptions
    {
    }

    public class ManagementScope
    {
        /// <summary>
        /// The path and options are ignored here, so every query reads the local machine; a real
        /// ManagementScope can point at another namespace or machine.
        /// </summary>
        public ManagementScope(string path, ConnectionOptions options)
        {
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; private set; }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> _properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            _properties = properties;
        }

        /// <summary>
        /// Null for a property this machine has no value for.
        /// </summary>
        public object this[string propertyName]
        {
            // The real ManagementBaseObject indexer throws ManagementException for a name the
            // class does not define; this stub returns null instead.
            get
            {
                object value;
                return _properties.TryGetValue(propertyName, out value) ? value : null;
            }
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(string className)
        {
            _objects = Instances(className).Select(p => new ManagementObject(p)).ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return _objects.GetEnumerator();
        }

        public void Dispose()
        {
        }

        private static IEnumerable<Dictionary<string, object>> Instances(string className)
        {
            switch (className.ToLowerInvariant())
            {
                case "win32_processor":
                    // Win32_Processor's real ProcessorId is a hex string. This stub builds it from
                    // /proc/cpuinfo as vendor plus family-model-stepping.
                    yield return new Dictionary<string, object>
                    {
                        { "ProcessorId", CpuInfo("vendor_id") + " " + CpuInfo("cpu family") + "-" + CpuInfo("model") + "-" + CpuInfo("stepping") },
                        { "AddressWidth", (ushort)(IntPtr.Size * 8) },
                    };
                    break;
                case "win32_networkadapterconfiguration":
                    foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces()
                        .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback))
                    {
                        byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
                        bool ipEnabled = nic.OperationalStatus == OperationalStatus.Up && nic.GetIPProperties().UnicastAddresses
                            .Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                        yield return new Dictionary<string, object>
                        {
                            { "IPEnabled", ipEnabled },
                            { "MacAddress", string.Join(":", mac.Select(b => b.ToString("X2"))) },
                        };
                    }
                    break;
                case "win32_operatingsystem":
                    DateTime boot = DateTime.Now.AddMilliseconds(-Environment.TickCount);
                    yield return new Dictionary<string, object>
                    {
                        { "Caption", Environment.OSVersion.VersionString },
                        { "Version", Environment.OSVersion.Version.ToString() },
                        { "SystemDirectory", Environment.SystemDirectory },
                        { "LastBootUpTime", boot.ToString("yyyyMMddHHmmss") + ".000000+000" },
                        { "TotalVisibleMemorySize", (ulong)MemInfoKilobytes("MemTotal") },
                    };
                    break;
            }
        }

        private static string CpuInfo(string key)
        {
            return ProcValue("/proc/cpuinfo", key) ?? string.Empty;
        }

        private static long MemInfoKilobytes(string key)
        {
            string value = ProcValue("/proc/meminfo", key);
            return value == null ? 0 : long.Parse(value.Split(' ')[0]);
        }

        private static string ProcValue(string file, string key)
        {
            if (!File.Exists(file))
            {
                return null;
            }
            return File.ReadLines(file).Where(line => line.Split(':')[0].Trim() == key)
                .Select(line => line.Substring(line.IndexOf(':') + 1).Trim()).FirstOrDefault();
        }
    }

    public class ManagementClass : IDisposable
    {
        private readonly string _className;

        public ManagementClass(string path)
        {
            _className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(_className);
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string _query;

        public ManagementObjectSearcher(string queryString)
        {
            _query = queryString;
        }

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            _query = query.QueryString;
        }

        /// <summary>
        /// The instances of the class named after FROM in the query.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            // Any WHERE clause is ignored and only the word after FROM counts. For example, a
            // query on Win32_NetworkAdapterConfiguration WHERE IPEnabled = TRUE also returns
            // adapters that are not enabled, unlike WMI.
            string[] words = _query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int from = Array.FindIndex(words, w => string.Equals(w, "from", StringComparison.OrdinalIgnoreCase));
            return new ManagementObjectCollection(words[from + 1]);
        }

        public void Dispose()
        {
        }
    }
}
