// Stand-in for MHControl's ApplicationHost: LoadProcess starts File with Arguments in the current folder
// as a window of its own, and disposing the control ends that process.
namespace MHControl
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;

    public class ApplicationHost : Panel
    {
        private Process process;

        public string File { get; set; }
        public string Arguments { get; set; }
        public bool AutoLoadProcess { get; set; }
        public bool HideApplicationTitleBar { get; set; }
        public int WindowStyle { get; set; }

        public void LoadProcess()
        {
            ProcessStartInfo start = new ProcessStartInfo(Path.GetFullPath(this.File.Replace('\\', '/')), this.Arguments);
            start.WorkingDirectory = Environment.CurrentDirectory;
            start.UseShellExecute = false;
            this.process = Process.Start(start);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.process != null && !this.process.HasExited)
                this.process.Kill();
            base.Dispose(disposing);
        }
    }
}
