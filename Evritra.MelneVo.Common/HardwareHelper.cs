/*
 * Reads machine details, partly through WMI queries in System.Management and partly through
 * kernel32 calls that fill native structs. Each public method queries on demand and returns a
 * string, a struct or a DataTable; only the CPU identifier is read once and kept in a static
 * field. The WMI methods create their query objects and dispose them after reading.
 * GetCPUSerialNumber swallows WMI exceptions, while the other WMI methods let them reach the
 * caller.
 */
using System;
using System.Linq;
using System.Text;
using System.Management;
using System.Net;
using System.Data;
using System.Runtime.InteropServices;

namespace Evritra.MelneVo.Common
{
    /// <summary>    
    /// 获取硬件信息辅助功能  
    /// </summary>    
    public static class HardwareHelper
    {        

        /// <summary>
        /// Each import writes its result into the StringBuilder or struct the caller passes.
        /// Structs go by ref so the native side fills the caller's copy, and the void signatures
        /// discard any native return value.
        /// </summary>
        [DllImport("kernel32")]
        private static extern void GetWindowsDirectory(StringBuilder WinDir, int count);

        [DllImport("kernel32")]
        private static extern void GetSystemDirectory(StringBuilder SysDir, int count);

        [DllImport("kernel32")]
        private static extern void GetSystemInfo(ref CPU_INFO cpuinfo);

        [DllImport("kernel32")]
        private static extern void GlobalMemoryStatus(ref MEMORY_INFO meminfo);

        [DllImport("kernel32")]
        private static extern void GetSystemTime(ref SYSTEMTIME_INFO stinfo);
        /// <summary>  
        /// 获取CPUID  
        /// </summary>  
        /// <returns></returns>  
        private static string GetCPUSerialNumber()
        {
            // Stays empty when WMI fails or reports no processor. Because the catch swallows every
            // exception, the static CPUSerialNumber initializer cannot fail through this call.
            string CpuID = string.Empty;

            ManagementClass MClass = null;
            ManagementObjectCollection ObjCol = null;

            try
            {
                MClass = new ManagementClass("Win32_Processor");
                ObjCol = MClass.GetInstances();
              
                // Only the first processor instance is read, so any further sockets are ignored. A
                // null ProcessorId throws inside the try and leaves the result empty.
                foreach (ManagementObject MObject in ObjCol)
                {
                    CpuID = MObject["ProcessorId"].ToString();
                    break;
                }


            }
            catch
            {
            }
            finally {
                if (MClass != null) MClass.Dispose();
                if (ObjCol != null) ObjCol.Dispose();
            }

            return CpuID;
        }

        /// <summary>
        /// 获取内存占用率   
        /// </summary>       
        public static string GetMemLoadPrecent()
        {
            // dwMemoryLoad is the percentage of physical memory in use, 0 to 100, so the result is
            // a bare number such as "57" with no percent sign.
            MEMORY_INFO meminfo = new MEMORY_INFO();

            GlobalMemoryStatus(ref meminfo);

            return meminfo.dwMemoryLoad.ToString();
        }

        /// <summary>  
        /// 获取MAC地址信息  
        /// </summary>  
        /// <returns></returns>  
        public static string GetLocalMac()
        {
            // Stays null, and is returned as null, when no adapter has IP enabled.
            string _mac = null;
            ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection queryCollection = query.Get();
            foreach (ManagementObject mo in queryCollection)
            {
                // IPEnabled is a WMI boolean, and the comparison relies on Boolean.ToString
                // producing "True".
                if (mo["IPEnabled"].ToString() == "True")
                {
                    _mac = mo["MacAddress"].ToString();
                    break;
                }
            }
            queryCollection.Dispose();
            query.Dispose();

            return _mac;
        }

        /// <summary>  
        /// 获取客户端的IP地址  
        /// </summary>  
        /// <returns></returns>  
        public static string GetLocalIp()
        {
            // Returns whichever address the resolver lists first for the host name, so the address
            // family depends on that ordering; an empty address list throws.
            string _HostName = Dns.GetHostName();  //获取计算机名  
            IPHostEntry _IpEntry = Dns.GetHostByName(_HostName); //会返回所有地址、别名和ip地址  
            return _IpEntry.AddressList[0].ToString(); //得到本地IpV4地址，另一个是IPV6  
        }

        /// <summary>   
        /// 获取操作系统   
        /// </summary>   
        /// <returns></returns>   
        public static System.Data.DataTable GetOperatingSystem()
        {
            // Builds rows of English label, Chinese label and value. A row is added only for each
            // property WMI reports as non-null, so rows can be missing, and each
            // Win32_OperatingSystem instance adds its own set.
            System.Data.DataTable rtnTable = new DataTable();
            rtnTable.Columns.Add("EnglishKey", typeof(string));
            rtnTable.Columns.Add("ChineseKey", typeof(string));
            rtnTable.Columns.Add("Value", typeof(string));

            System.Management.ManagementClass mgmt = new System.Management.ManagementClass("Win32_OperatingSystem");
            System.Management.ManagementObjectCollection mgmtCollection = mgmt.GetInstances();
            foreach (System.Management.ManagementObject mo in mgmtCollection)
            {
                System.Data.DataRow row = null;

                // The value joins Caption, then OtherTypeDescription and CSDVersion when present,
                // then Version in parentheses. For example, Caption X with no
                // OtherTypeDescription, CSDVersion Y and Version Z gives "X Y (Z)".
                if (mo["Caption"] != null)
                {
                    row = rtnTable.NewRow();
                    row["EnglishKey"] = "Operating System";
                    row["ChineseKey"] = "操作系统";
                    row["Value"] = mo["Caption"].ToString();

                    if (mo["OtherTypeDescription"] != null)
                    {
                        row["Value"] = string.Format("{0} {1}", row["Value"].ToString(), mo["OtherTypeDescription"].ToString());
                    }

                    if (mo["CSDVersion"] != null)
                    {
                        row["Value"] = string.Format("{0} {1}", row["Value"].ToString(), mo["CSDVersion"].ToString());
                    }

                    if (mo["Version"] != null)
                    {
                        row["Value"] = string.Format("{0} ({1})", row["Value"].ToString(), mo["Version"].ToString());
                    }

                    rtnTable.Rows.Add(row);
                }

                if (mo["WindowsDirectory"] != null)
                {
                    row = rtnTable.NewRow();
                    row["EnglishKey"] = "Windows Directory";
                    row["ChineseKey"] = "Windows目录";
                    row["Value"] = mo["WindowsDirectory"].ToString();

                    rtnTable.Rows.Add(row);
                }

                if (mo["SystemDirectory"] != null)
                {
                    row = rtnTable.NewRow();
                    row["EnglishKey"] = "System Directory";
                    row["ChineseKey"] = "系统目录";
                    row["Value"] = mo["SystemDirectory"].ToString();

                    rtnTable.Rows.Add(row);
                }

                if (mo["LastBootUpTime"] != null)
                {
                    row = rtnTable.NewRow();
                    row["EnglishKey"] = "Last Boot Up Time";
                    row["ChineseKey"] = "上次启动日期";
                    // LastBootUpTime arrives as a WMI datetime string, which
                    // FormatNativeDateTimeString cuts into date and time parts.
                    row["Value"] = FormatNativeDateTimeString(mo["LastBootUpTime"].ToString());

                    rtnTable.Rows.Add(row);
                }

                if (mo["TotalVisibleMemorySize"] != null)
                {
                    row = rtnTable.NewRow();
                    row["EnglishKey"] = "Total Visible Memory Size";
                    row["ChineseKey"] = "Windows可见内存";
                    // The property is a UInt64 count of kilobytes, so the cast unboxes it. The
                    // pattern groups digits, so 8388608 becomes "8,388,608KB" with the current
                    // culture's separator, and 0 prints as just "KB".
                    row["Value"] = string.Format("{0:###,###,###}KB", (ulong)mo["TotalVisibleMemorySize"]);

                    rtnTable.Rows.Add(row);
                }
            }
            mgmtCollection.Dispose();
            mgmt.Dispose();
            return rtnTable;

        }

        /// <summary> 
        /// 格式化会话参数中的时间值,如:20080728153133.56 => 2008-07-28 15:31:33
        /// </summary> 
        /// <param name="DateTimeString"> 格式如20080728153133.56 </param> 
        /// <returns> 格式化后的时间值如：2008-07-28 15:31:33 </returns> 
        public static string FormatNativeDateTimeString(string DateTimeString)
        {
            // Takes fixed character positions: 0–3 year, 4–5 month, 6–7 day, 8–9 hour, 10–11
            // minute, 12–13 second, and drops everything after them. Input shorter than 14
            // characters throws ArgumentOutOfRangeException, and the characters are not checked to
            // be digits.
            return string.Format("{0}-{1}-{2} {3}:{4}:{5}", DateTimeString.Substring(0, 4), DateTimeString.Substring(4, 2), DateTimeString.Substring(6, 2), DateTimeString.Substring(8, 2), DateTimeString.Substring(10, 2), DateTimeString.Substring(12, 2));
        }

        /// <summary>   
        /// 获取内存信息   
        /// </summary>   
        /// <returns></returns>   
        public static MEMORY_INFO MemoryInfo()
        {
            // The native call fills the struct, which is returned by value, so the caller gets a
            // snapshot that does not update.
            MEMORY_INFO MemInfo = new MEMORY_INFO();
            GlobalMemoryStatus(ref MemInfo);

            return MemInfo;

        }

        /// <summary>   
        /// 获取CPU信息   
        /// </summary>   
        /// <returns></returns>   
        public static CPU_INFO CPUInfo()
        {
            // The struct is filled by the native call and returned as a copy, so later changes to
            // the system are not reflected in it.
            CPU_INFO CpuInfo = new CPU_INFO();
            GetSystemInfo(ref CpuInfo);//获取系统信息   

            return CpuInfo;
        }

        /// <summary>  
        /// 检测系统  
        /// </summary>  
        /// <returns></returns>  
        public static string Detect3264()
        {
            // The query is sent to the local machine with default connection options.
            System.Management.ConnectionOptions conntOpt = new System.Management.ConnectionOptions();

            System.Management.ManagementScope mgtScope = new System.Management.ManagementScope("\\\\localhost", conntOpt);

            System.Management.ObjectQuery objQuery = new System.Management.ObjectQuery("select AddressWidth from Win32_Processor");

            System.Management.ManagementObjectSearcher mgts = new System.Management.ManagementObjectSearcher(mgtScope, objQuery);
            System.Management.ManagementObjectCollection getCol = mgts.Get();

            string detectResult = null;

            // There is no break, so with several processors the last one's AddressWidth wins. The
            // result is a string such as "32" or "64", or null when WMI returns no processor.
            foreach (System.Management.ManagementObject mgt in getCol)
            {
                detectResult = mgt["AddressWidth"].ToString();
            }
            getCol.Dispose();
            mgts.Dispose();

            return detectResult;
        }  
      

        /// <summary>
        /// CPU ID
        /// </summary>
        public static readonly string CPUSerialNumber = GetCPUSerialNumber(); 
        
    }
} 
