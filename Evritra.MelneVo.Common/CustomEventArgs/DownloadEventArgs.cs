/*
 * Carries one download update to event handlers: each constructor sets only its own value, so the
 * other two keep their defaults (null, 0 or DownloadState's zero value). Speed and TotalSize are
 * set separately after construction.
 */
using System;
using Evritra.MelneVo.Entity.Enum;

namespace Evritra.MelneVo.Common.CustomEventArgs
{
    public class DownloadEventArgs : EventArgs
    {
        private string message;
        private double progress;
        private DownloadState state;
        public DownloadEventArgs(string message)
        {
            this.message = message;
        }
        public DownloadEventArgs(double progress)
        {
            this.progress = progress;
        }
        public DownloadEventArgs(DownloadState state)
        {
            this.state = state;
        }

        public string Message
        {
            get { return message; }
        }

        public double Speed { get; set; }

        public double TotalSize { get; set; }

        public double Progress
        {
            get { return progress; }
        }

        public DownloadState State
        {
            get { return state; }
        }
    }
}
