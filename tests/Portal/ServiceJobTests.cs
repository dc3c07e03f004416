/*
 * Checks the portal's background jobs against the local test server and registry: the app log, the
 * AES key and encrypted uploads, refusal of a key, uploads of product logs, the user-action log,
 * parsing of command lines, machine facts and the external encryption cache. The services are
 * singletons that share app.ini and the registry, so each setting a test changes is put back in a
 * finally block or by a later write.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using Evritra.Portal;
using Evritra.Portal.Controlers;
using Evritra.Portal.Cryptography;
using Evritra.Portal.Log;
using Evritra.Portal.PortalServerServices;
using Evritra.Portal.Security;
using Evritra.Portal.Settings;
using Microsoft.Win32;
using Xunit;

namespace Evritra.Tests.Portal
{
    /// <summary>
    /// Logs, keys and uploads, and the facts the portal reads about this machine.
    /// </summary>
    public class ServiceJobTests
    {
        public ServiceJobTests()
        {
            // Touching PortalData.Folder makes sure the portal's test folder exists before any
            // service starts.
            Assert.NotNull(PortalData.Folder);
        }

        [Fact]
        public void AppLogIsCleanedWrittenAndRolledOverBySize()
        {
            string dir = Path.Combine(PortalData.Folder, "log");
            Logger.GetInstance().WriteLog(LogType.Error, "before clean");
            // Cleaning removes every file in the log folder, including the one just written.
            Logger.GetInstance().CleanLogDirectory();
            Assert.Empty(Directory.GetFiles(dir));

            // A 1 KB limit with 40 lines forces several rollovers. The newest lines stay in
            // app.log while older content moves to numbered files, so app(2).log shows at least
            // two rollovers.
            IniSetting.WriteSetting("system", "LogLimitSize", "1k");
            for (int i = 0; i < 40; i++)
            {
                Logger.GetInstance().WriteLog(LogType.Error, "line {0} of the rollover test", i);
            }
            // The limit is put back before the checks so that later logging does not roll over
            // again.
            IniSetting.WriteSetting("system", "LogLimitSize", "1mb");
            Assert.True(File.Exists(Path.Combine(dir, "app(2).log")));
            Assert.Contains("line 39 of the rollover test", File.ReadAllText(Path.Combine(dir, "app.log")));

            // At level Error, errors are written and warnings are dropped.
            IniSetting.WriteSetting("system", "LogLevel", "Error");
            Logger.GetInstance().WriteLog(LogType.Error, "an error at the level");
            Logger.GetInstance().WriteLog(LogType.Warn, "a warning below it");
            IniSetting.WriteSetting("system", "LogLevel", "All");
            Assert.Contains("an error at the level", File.ReadAllText(Path.Combine(dir, "app.log")));
            Assert.DoesNotContain("a warning below it", File.ReadAllText(Path.Combine(dir, "app.log")));
        }

        [Fact]
        public void AesKeyIsUploadedAndEncryptedUploadsDecodeWithIt()
        {
            IniSetting.WriteSetting("system", "EnableCompressEncrypt", "true");
            try
            {
                // Turning encryption on lets the controller create a key, upload it to the
                // server's NewKeys and record today as the key's date.
                Assert.True(CryptoController.GetInstance().CanUseEncrypt);
                Assert.NotEmpty(PortalData.Uploads("NewKeys"));
                Assert.Equal(DateTime.Today, AppSetting.AesKeyCreateDate.Value.Date);

                Assert.Equal(ServiceUploadResult.Success, ServiceVisitor.UploadUserActionText("2026-12-01,Portal,Start"));
                // The server stores each upload as space-separated fields. The third field is not
                // the plain machine ID, and the fourth is Base64 of the AES-encrypted data.
                string[] sent = PortalData.Uploads("UserActions").Last().Split(' ');
                Assert.NotEqual(AppHelper.MachineId, sent[2]);
                CryptoAES aes = new CryptoAES { Key = Convert.FromBase64String(AppSetting.AesKey), EncryptedData = Convert.FromBase64String(sent[3]) };
                Assert.True(aes.DecodeString());
                // The upload is the gzipped text encrypted with the stored key, so decrypting and
                // then decompressing gives back the original line.
                Assert.Equal("2026-12-01,Portal,Start", GZipCompress.DecompressString(aes.DecryptedData));
            }
            finally
            {
                IniSetting.WriteSetting("system", "EnableCompressEncrypt", "false");
            }

            CryptoMD5 md5 = new CryptoMD5();
            md5.EncodeString(string.Empty);
            // The result is the MD5 digest of empty input written as upper-case hex.
            Assert.Equal("D41D8CD98F00B204E9800998ECF8427E", md5.EncryptedData);
        }

        [Fact]
        public void AKeyTheServerRefusesIsNeitherKeptNorUsed()
        {
            string key = AppSetting.AesKey;
            // An old creation date makes a newly built controller try to replace the key.
            IniSetting.WriteSetting("system", "AesKeyCreateDate", "2020-01-01 00:00:00");
            // The local listener answers every request with a NewKeyUploadResult whose Error is 1.
            // Its thread ends when Close makes GetContext throw.
            HttpListener refusing = new HttpListener();
            refusing.Prefixes.Add("http://127.0.0.1:8766/");
            refusing.Start();
            new System.Threading.Thread(() =>
            {
                byte[] answer = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><m:NewKeyUploadResponse xmlns:m=\""
                    + MachineAPI.ServiceNamespace + "\"><m:NewKeyUploadResult><Result><Error>1</Error></Result></m:NewKeyUploadResult></m:NewKeyUploadResponse></s:Body></s:Envelope>");
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = refusing.GetContext();
                        context.Response.ContentType = "text/xml; charset=utf-8";
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // The listener was closed.
                }
            }) { IsBackground = true }.Start();
            const string service = "Evritra_Portal_Logical_PortalServerServices_MachineAPI";
            object address = PortalData.Settings[service];
            // The service address setting is pointed at the refusing listener, and the original is
            // restored in the finally block.
            PortalData.Settings[service] = "http://127.0.0.1:8766/MachineAPI.asmx";
            try
            {
                // The non-public constructor builds a separate controller, so the shared instance
                // from GetInstance is not touched. After the refusal, encryption stays off and
                // both the key and its date are left unchanged.
                CryptoController controller = (CryptoController)Activator.CreateInstance(typeof(CryptoController), true);
                Assert.False(controller.CanUseEncrypt);
                Assert.Equal(key, AppSetting.AesKey);
                Assert.Equal(new DateTime(2020, 1, 1), AppSetting.AesKeyCreateDate);
            }
            finally
            {
                PortalData.Settings[service] = address;
                refusing.Close();
                // A current date stops later controllers from trying to replace the key.
                IniSetting.WriteSetting("system", "AesKeyCreateDate", DateTime.Now);
            }
        }

        [Fact]
        public void SoftLogsOfPastDaysAreUploadedAndDeletedExpiredOnesOnlyDeleted()
        {
            string logs = Path.Combine(PortalData.Scratch, "softlogs");
            Directory.CreateDirectory(logs);
            // The registry value tells SoftLogManager where this product writes its dated logs.
            Registry.LocalMachine.CreateSubKey(@"Software\Evritra\Demo").SetValue("LogDirectory", logs);
            string yesterday = Path.Combine(logs, "demo_" + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + ".log");
            string expired = Path.Combine(logs, "demo_2020-01-01.log");
            string today = Path.Combine(logs, "demo_" + DateTime.Today.ToString("yyyy-MM-dd") + ".log");
            string undated = Path.Combine(logs, "demo.log");
            // Yesterday's log should be uploaded and then deleted, the old one deleted without
            // upload, and today's and the undated log left in place.
            foreach (string file in new[] { yesterday, expired, today, undated }) File.WriteAllText(file, "log of " + Path.GetFileName(file));
            // One to two seconds between runs lets the wait below finish.
            IniSetting.WriteSetting("system", "SoftLogUploadIntervalRange", "1-2");

            SoftLogManager.GetInstance();
            Assert.True(PortalData.WaitFor(() => !File.Exists(yesterday), 10));
            Assert.False(File.Exists(expired));
            Assert.True(File.Exists(today) && File.Exists(undated));
            // Only one upload arrives, yesterday's. After its first 20 characters it holds the
            // machine ID, a space and the file's text.
            Assert.Equal(AppHelper.MachineId + " log of " + Path.GetFileName(yesterday), PortalData.Uploads("SoftLogs").Single().Substring(20));
        }

        [Fact]
        public void UserActionsAreWrittenWhenEnabledAndRollOverBySize()
        {
            string file = Path.Combine(PortalData.Folder, "Actions", "Actions_" + DateTime.Today.ToString("yyyyMMdd") + ".db");
            // While disabled, writes leave no record.
            AppSetting.EnableUserActionLogger = false;
            UserActionLogger.GetInstance().WriteLog("Portal", "hidden");
            Assert.False(File.Exists(file) && File.ReadAllText(file).Contains("hidden"));

            AppSetting.EnableUserActionLogger = true;
            IniSetting.WriteSetting("system", "UserActionLimitSize", "1k");
            // A 1 KB limit makes the 40 records roll over to a "(2)" file, while the newest stays
            // in the file of the day. Dispose flushes them before the file is read.
            for (int i = 0; i < 40; i++)
            {
                UserActionLogger.GetInstance().WriteLog("Portal", "Ad", "Click", "item " + i);
            }
            UserActionLogger.GetInstance().Dispose();
            Assert.EndsWith(",Portal,Ad,Click,item 39", File.ReadAllLines(file).Last());
            Assert.True(File.Exists(file.Replace(".db", "(2).db")));

            // The day changes while the file of the day before is gone.
            typeof(UserActionLogger).GetField("_dayCurrent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(UserActionLogger.GetInstance(), DateTime.Today.AddDays(-1));
            File.Delete(file);
            UserActionLogger.GetInstance().WriteLog("Portal", "Ad", "Click", "next day");
            UserActionLogger.GetInstance().Dispose();
            Assert.EndsWith(",Portal,Ad,Click,next day", File.ReadAllLines(file).Single());
        }

        [Fact]
        public void CommandLinesSplitIntoTheFileAndItsArguments()
        {
            string filename, args;
            // A quoted first token is the file name without its quotes, and everything after it is
            // kept as written, quotes included.
            CommandLineParser.ParseFileNameArgs(@"""C:\Program Files\Tool\tool.exe"" /out C:\temp\out ""a b""", out filename, out args);
            Assert.Equal(@"C:\Program Files\Tool\tool.exe", filename);
            Assert.Equal(@"/out C:\temp\out ""a b""", args);
            // Without quotes the file name still runs through "tool.exe" although its path has a
            // space.
            CommandLineParser.ParseFileNameArgs(@"C:\Program Files\Tool\tool.exe /out C:\temp\out", out filename, out args);
            Assert.Equal(@"C:\Program Files\Tool\tool.exe", filename);
            Assert.Equal(@"/out C:\temp\out", args);
        }

        [Fact]
        public void MachineFactsComeFromSettingsRegistryAndTheNspService()
        {
            // The machine ID is the content of /etc/machine-id when that file exists, otherwise
            // the machine name.
            string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
            Assert.Equal(id, AppHelper.MachineId);

            // With CpuType on Auto the CPU check reads the registry's vendor value, and a CpuType
            // setting overrides it. The weather check follows the CPU check.
            Registry.LocalMachine.CreateSubKey(@"Hardware\Description\System\CentralProcessor\0").SetValue("VendorIdentifier", "GenuineIntel");
            Assert.True(AppHelper.IsIntelCpu());
            Assert.True(AppHelper.IsShowWeather());
            IniSetting.WriteSetting("system", "CpuType", "AMD");
            Assert.False(AppHelper.IsIntelCpu());
            Assert.False(AppHelper.IsShowWeather());
            IniSetting.WriteSetting("system", "CpuType", "Auto");
            // "yes" is not a boolean text, so this check reads false instead of throwing.
            IniSetting.WriteSetting("system", "IsShowAlibaba", "yes");
            Assert.False(AppHelper.IsShowAlibaba());
            IniSetting.WriteSetting("system", "IsShowAlibaba", "false");

            // The MachineType registry value decides this check.
            Assert.False(AppHelper.IsYangtian());
            Registry.LocalMachine.CreateSubKey(@"Software\Evritra").SetValue("MachineType", "Yangtian");
            Assert.True(AppHelper.IsYangtian());

            // Registration is read from the server's nsp Registered.txt. A positive answer also
            // sets RegistFlag.
            Assert.False(AppHelper.IsUserRegisted());
            File.WriteAllText(Path.Combine(PortalData.ServerFolder, "nsp", "Registered.txt"), AppHelper.MachineId + "\n");
            Assert.True(AppHelper.IsUserRegisted());
            Assert.True(AppSetting.RegistFlag);

            Assert.Equal("120040000", AppHelper.GetSkinInfoString(AppHelper.GetSkinInfo(2)));
            Assert.Equal("000040120", AppHelper.GetSkinInfoString(AppHelper.GetSkinInfo(7)));
        }

        [Fact]
        public void ExternalEncryptionResultsAreCachedByInput()
        {
            // Different inputs give different results, and each result is kept in
            // CryptResultCache.xml. The external program's result.txt is not left in the folder.
            string first = AliCryptWrapper.Encrypt("member 1001");
            Assert.NotEmpty(first);
            Assert.NotEqual(first, AliCryptWrapper.Encrypt("member 1002"));
            string cache = File.ReadAllText(Path.Combine(PortalData.Folder, "CryptResultCache.xml"));
            Assert.Contains(first, cache);
            Assert.False(File.Exists(Path.Combine(PortalData.Folder, "result.txt")));

            // With the external program moved away, an input already seen still gets its result,
            // so the cache answers without running the program.
            File.Move(Path.Combine(PortalData.Output, "AlibabaEncryptApp.exe"), Path.Combine(PortalData.Scratch, "AlibabaEncryptApp.exe"));
            try
            {
                Assert.Equal(first, AliCryptWrapper.Encrypt("member 1001"));
            }
            finally
            {
                File.Move(Path.Combine(PortalData.Scratch, "AlibabaEncryptApp.exe"), Path.Combine(PortalData.Output, "AlibabaEncryptApp.exe"));
            }
        }
    }
}
