namespace ImageToLEGO.Tests
{
    using System;
    using System.Linq;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Reflection;
    using System.Reflection.Emit;
    using System.Threading;
    using System.Windows.Forms;
    using Xunit;

    /// <summary>Form1 shown as the program shows it, with its private members reached by name.</summary>
    public sealed class FormHelper : IDisposable
    {
        public readonly Form1 Form = new Form1();

        public FormHelper()
        {
            // The worker posts its completion to the context of the thread that starts it, as in the program.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            this.Form.Show();
            Application.DoEvents();
        }

        public object Call(string name, params object[] args)
        {
            return typeof(Form1).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(this.Form, args);
        }

        public T Get<T>(string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Form);
        }

        /// <summary>A pointer field's value, read by IL: Mono's FieldInfo.GetValue boxes the pointee instead.</summary>
        public unsafe void* Pointer(string name)
        {
            DynamicMethod read = new DynamicMethod(name, typeof(IntPtr), new[] { typeof(Form1) }, typeof(Form1), true);
            ILGenerator il = read.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance));
            il.Emit(OpCodes.Ret);
            return ((Func<Form1, IntPtr>)read.CreateDelegate(typeof(Func<Form1, IntPtr>)))(this.Form).ToPointer();
        }

        public unsafe _IplImage* Image(string name)
        {
            return (_IplImage*)this.Pointer(name);
        }

        /// <summary>Runs act, closing the message box with that caption that it shows; fails when none is shown.</summary>
        public static void ExpectMessage(string caption, Action act)
        {
            bool shown = false;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (form.Text == caption && form.Modal)
                        {
                            shown = true;
                            form.Close();
                        }
                    }
                };
                timer.Start();
                act();
            }
            Assert.True(shown, "no message box " + caption);
        }

        /// <summary>The mouse at the centre of pixel (x, y) of an image of that size, as pixelartImg zooms it.</summary>
        public MouseEventArgs At(int x, int y, int width, int height)
        {
            Control box = this.Get<Control>("pixelartImg");
            float ratio = Math.Min((float)box.Width / width, (float)box.Height / height);
            return new MouseEventArgs(MouseButtons.Left, 1, (int)((box.Width - width * ratio) / 2 + (x + 0.5) * ratio), (int)((box.Height - height * ratio) / 2 + (y + 0.5) * ratio), 0);
        }

        /// <summary>Writes an image whose pixels are given by rows of colours; null is transparent.</summary>
        public static string WriteImage(Color?[][] rows)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (Bitmap bitmap = new Bitmap(rows[0].Length, rows.Length, PixelFormat.Format32bppArgb))
            {
                for (int y = 0; y < rows.Length; y++)
                    for (int x = 0; x < rows[y].Length; x++)
                        bitmap.SetPixel(x, y, rows[y][x] ?? Color.Transparent);
                bitmap.Save(file, ImageFormat.Png);
            }
            return file;
        }

        public void Dispose()
        {
            this.Form.Dispose();
        }
    }
}
