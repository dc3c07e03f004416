// Stand-in for IdeaCommLib, the COM interop of the desktop client that the app shop notifies
// after an install. No desktop client runs here: it reports the client as not installed, so no
// notification is made.
namespace IdeaCommLib
{
    public interface ICommonInterface
    {
        void CheckMelneVoInstalled(ref int isInstalled);

        void NotifyApplicationInstalled(string source, string lnkFileName, string version, string installDir,
            string mainAppPath, string arguments, string iconPath, string reserved, ref int result);
    }

    public class ICommonInterfaceClass : ICommonInterface
    {
        public void CheckMelneVoInstalled(ref int isInstalled)
        {
            isInstalled = 0;
        }

        public void NotifyApplicationInstalled(string source, string lnkFileName, string version, string installDir,
            string mainAppPath, string arguments, string iconPath, string reserved, ref int result)
        {
            result = 0;
        }
    }
}
