using System;
using System.Threading;
using Evritra.Portal.Controlers;
using Evritra.Portal.Log;
using Evritra.Portal.Models;

namespace Evritra.Portal
{
    /// <summary>
    /// Starts the portal's controllers and prints what they report, until Enter or for the
    /// number of seconds given as the first argument.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Logger.GetInstance().CleanLogDirectory();
            Logger.GetInstance().WriteLog(LogType.Info, "门户启动");
            Console.WriteLine("Machine id: {0}", AppHelper.MachineId);
            UserActionLogger.GetInstance().WriteLog("Portal", "Start", Environment.UserName);

            Console.WriteLine("AES key usable: {0}", CryptoController.GetInstance().CanUseEncrypt);

            SpController spController = SpController.GetInstance();
            spController.SpListChanged += (s, e) => PrintSpList(spController);
            spController.GotPromptTexts += (s, e) => Console.WriteLine("SP prompts: {0}", string.Join(" | ", e.PromptTexts));
            PrintSpList(spController);

            foreach (ToolInfo tool in ToolController.GetInstance().Items)
            {
                Console.WriteLine("Tool {0}: {1} {2}", tool.Index, tool.Name, tool.FileName ?? tool.Url);
            }

            if (YangtianAppController.GetInstance().Menus != null)
            {
                foreach (YangtianMenu menu in YangtianAppController.GetInstance().Menus)
                {
                    Console.WriteLine("Menu {0} ({1}):", menu.DisplayName, menu.Icon);
                    foreach (YangtianSubMenu subMenu in menu.YangtianSubMenus)
                    {
                        Console.WriteLine("  {0} [{1}] {2}", subMenu.DisplayName, subMenu.ActionType, subMenu.FileName ?? subMenu.KeyName);
                    }
                }
            }

            AdController adController = new AdController();
            adController.AdListChanged += (s, e) => Console.WriteLine("Ad list changed");
            adController.AdItemChanging += (s, e) => Console.WriteLine("Ad shown: {0}", adController.CurrentAdItem);

            WanlikaController wanlikaController = new WanlikaController();
            wanlikaController.SettingChanged += (s, e) => Console.WriteLine("Wanlika setting changed");

            PopupMessageManager.GetInstance().PopupingMessage += (s, e) => Console.WriteLine("Popup message: {0}", e.PopupMessageInfo.MessageText);
            SoftLogManager.GetInstance();
            ProgramCollector.GetInstance();

            int seconds;
            if (args.Length > 0 && int.TryParse(args[0], out seconds))
            {
                Thread.Sleep(seconds * 1000);
            }
            else
            {
                Console.WriteLine("Press Enter to exit.");
                Console.ReadLine();
            }

            Logger.GetInstance().WriteLog(LogType.Info, "门户退出");
            UserActionLogger.GetInstance().Dispose();
            Logger.GetInstance().Dispose();
            Environment.Exit(0);
        }

        private static void PrintSpList(SpController spController)
        {
            foreach (SpInfo sp in spController.Items)
            {
                Console.WriteLine("SP {0}: {1} (order {2})", sp.ServiceId, sp.ServiceDisplayName, sp.UserOrderIndex);
            }
        }
    }
}
