/*
 * Loads a 3 by 2 picture with transparent cells through drag and drop or through LoadImage, then
 * checks the pixel buffers, the mask, the sizes in the property store and the saved file. It also
 * checks the error boxes for a file that isn't an image and for a save with nothing loaded.
 */
namespace ImageToLEGO.Tests
{
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Telerik.WinControls.UI;
    using Xunit;

    public class LoadSaveTests
    {
        /// <summary>
        /// Three cells wide and two high; null cells are written transparent, so they must land as
        /// 0 in the mask.
        /// </summary>
        private static readonly Color?[][] Art =
        {
            new Color?[] { Color.Red, Color.Blue, null },
            new Color?[] { null, Color.Green, Color.White },
        };

        [Fact]
        public unsafe void DropLoadsTheImageAndActivatesPixelArt()
        {
            using (FormHelper helper = new FormHelper())
            {
                DataObject data = new DataObject(DataFormats.FileDrop, new[] { FormHelper.WriteImage(Art) });
                helper.Call("pixelartImg_DragDrop", helper.Form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));

                _IplImage* result = helper.Image("pixelImgResult");
                _IplImage* mask = helper.Image("pixelImgMask");
                // Row 0 starts the buffer, so with three bytes per pixel cell (1, 0) begins at
                // byte 3. The bytes run blue, green, red, so Color.Blue reads FF, 0, 0.
                byte* blue = (byte*)result->imageData + 3;
                Assert.Equal(new byte[] { 0xFF, 0, 0 }, new[] { blue[0], blue[1], blue[2] });
                // The mask has one byte per cell: cell (2, 0) is transparent and gives 0, and cell
                // (1, 0) is blue and gives 255.
                Assert.Equal(0, ((byte*)mask->imageData)[2]);
                Assert.Equal(255, ((byte*)mask->imageData)[1]);
                Assert.Equal(3, helper.Get<RadPropertyStore>("LEGOStore")["Width"].Value);
                Assert.Equal(2, helper.Get<RadPropertyStore>("LEGOStore")["Height"].Value);
                Assert.True(helper.Get<RadButtonElement>("LEGOBtn").Enabled);
            }
        }

        [Fact]
        public void SaveWritesThePixelArtWithTheMaskAsAlpha()
        {
            using (FormHelper helper = new FormHelper())
            {
                string saved = Path.Combine(Path.GetTempPath(), "saved.png");
                helper.Call("LoadImage", FormHelper.WriteImage(Art));
                helper.Call("SaveImage", saved);

                // A fully transparent saved pixel compares as 0 whatever its colour channels hold,
                // matching a null cell's 0; every other pixel must match the full ARGB value of
                // its source colour.
                using (Bitmap bitmap = new Bitmap(saved))
                    for (int y = 0; y < 2; y++)
                        for (int x = 0; x < 3; x++)
                            Assert.Equal(Art[y][x]?.ToArgb() ?? 0, bitmap.GetPixel(x, y).A == 0 ? 0 : bitmap.GetPixel(x, y).ToArgb());
            }
        }

        [Fact]
        public unsafe void AFileThatIsNotAnImageAndSavingWithoutImageAreRefused()
        {
            using (FormHelper helper = new FormHelper())
            {
                string file = Path.Combine(Path.GetTempPath(), "text.png");
                File.WriteAllText(file, "not an image");
                DataObject data = new DataObject(DataFormats.FileDrop, new[] { file });
                FormHelper.ExpectMessage("Error", () => helper.Call("pixelartImg_DragDrop", helper.Form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.All)));
                // The refused file leaves no pixel art loaded, so the save that follows has
                // nothing to write and must show an error too.
                Assert.True(helper.Image("pixelImg") == null);

                FormHelper.ExpectMessage("Error", () => helper.Call("savebtn_Click", null, System.EventArgs.Empty));
            }
        }
    }
}
