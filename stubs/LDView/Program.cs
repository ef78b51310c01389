// Stand-in for the LDView viewer (a renderer, not rebuilt): a window that lists the brick lines of the
// .ldr file named by the first argument and reads the file again every -Poll seconds.
namespace LDView
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string file = args[0];
            string poll = args.FirstOrDefault(arg => arg.StartsWith("-Poll="));
            Form form = new Form { Text = "LDView stand-in - " + file, Width = 640, Height = 480 };
            ListBox bricks = new ListBox { Dock = DockStyle.Fill };
            form.Controls.Add(bricks);
            Action read = () =>
            {
                bricks.Items.Clear();
                if (File.Exists(file))
                    bricks.Items.AddRange(File.ReadAllLines(file).Where(line => line.StartsWith("1 ")).ToArray());
            };
            read();
            Timer timer = new Timer { Interval = 1000 * (poll == null ? 1 : int.Parse(poll.Substring(6))) };
            timer.Tick += (sender, e) => read();
            timer.Start();
            Application.Run(form);
        }
    }
}
