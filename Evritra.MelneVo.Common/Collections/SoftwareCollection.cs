/*
 * Holds one shared instance, created when the type is first used, with the list of downloaded
 * software and a static dictionary of running processes keyed by an integer. Both setters replace
 * the whole object, so callers that kept the old reference go on using the old list or dictionary.
 */
using System.Collections.Generic;
using Evritra.MelneVo.Entity;

namespace Evritra.MelneVo.Common.Collections
{
    public sealed class SoftwareCollection
    {
        static readonly SoftwareCollection softwareCollection=new SoftwareCollection();
        static Dictionary<int, string> runningProcessList = new Dictionary<int, string>();
        private List<DownloadedSoftware> downloadSoftwares = new List<DownloadedSoftware>();

        private SoftwareCollection()
        {

        }


        public static SoftwareCollection Instance
        {
            get { return softwareCollection; }
        }
        public List<DownloadedSoftware> DownloadSoftwares
        {
            get { return downloadSoftwares; }
            set { downloadSoftwares = value; }
        }

        public static Dictionary<int, string> RunningProcessList
        {
            get { return runningProcessList; }
            set { runningProcessList = value; }
        }
    }
}
