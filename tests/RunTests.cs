/*
 * Checks the brick builder on tiny pictures written as letter rows, either through LegoBuilder
 * directly or through the form's run button. Build packs the letters into a colour image and a
 * mask and runs one build; Cell reads a colour back as 0xRRGGBB, and Bricks turns the Lego.ldr
 * left by the last build into brick spans per row. The tests cover a run's statistics and output,
 * the colour modes, neighbour replacement, path filling, segmentation, the Mode list and the size
 * limit.
 */
namespace ImageToLEGO.Tests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Telerik.WinControls.UI;
    using Telerik.WinControls.UI.Docking;
    using Xunit;

    public class RunTests
    {
        // Cells by letter: palette red, orange, white and black, an orange-ish red, and '.' for no cell.
        private static readonly Dictionary<char, int> Colours = new Dictionary<char, int>
        {
            { 'R', 0xB40000 }, { 'O', 0xD67923 }, { 'W', 0xF4F4F4 }, { 'K', 0x1B2A34 }, { 'o', 0xC85A1E },
        };

        /// <summary>
        /// Every row must be as long as the first. Mode is the name's index in LegoBuilder.Modes,
        /// so an unknown name gives -1; Wp and Wo stay at 1, and the statistics are dropped.
        /// </summary>
        private static unsafe LegoBuilder Build(string[] rows, string mode = "Nearest_Lab", float alpha = 0.5f, float ws = 0.5f, float wc = 1, float wd = 1000)
        {
            CvSize size;
            size.width = rows[0].Length;
            size.height = rows.Length;
            _IplImage* image = OpenCV.cvCreateImage(size, 8, 3);
            _IplImage* mask = OpenCV.cvCreateImage(size, 8, 1);
            for (int y = 0; y < size.height; y++)
            {
                for (int x = 0; x < size.width; x++)
                {
                    // A '.' leaves the colour black and sets the mask to 0; every other letter
                    // gets mask 255.
                    int rgb = rows[y][x] == '.' ? 0 : Colours[rows[y][x]];
                    // Rows are found through widthStep, which can exceed three times the width,
                    // and channels are stored blue first: 'O', 0xD67923, gives the bytes 0x23,
                    // 0x79 and 0xD6.
                    byte* bgr = (byte*)image->imageData + y * image->widthStep + 3 * x;
                    bgr[0] = (byte)rgb;
                    bgr[1] = (byte)(rgb >> 8);
                    bgr[2] = (byte)(rgb >> 16);
                    ((byte*)mask->imageData)[y * mask->widthStep + x] = (byte)(rows[y][x] == '.' ? 0 : 255);
                }
            }
            _LEGOParametes para = new _LEGOParametes { Mode = Array.IndexOf(LegoBuilder.Modes, mode), Alpha = alpha, Wc = wc, Ws = ws, Wp = 1, Wo = 1, Wd = wd };
            _LEGOStatistics stat;
            LegoBuilder builder = new LegoBuilder();
            builder.Build(image, mask, &para, &stat);
            return builder;
        }

        private static unsafe int Cell(_IplImage* image, int x, int y)
        {
            byte* bgr = (byte*)image->imageData + y * image->widthStep + 3 * x;
            return (bgr[2] << 16) | (bgr[1] << 8) | bgr[0];
        }

        /// <summary>The bricks of Lego.ldr in a row, as start and length.</summary>
        private static List<int[]> Bricks(int row)
        {
            // A part's index in this table is its length in cells, and zeros fill lengths that
            // have no part. For the line ending in 3010.dat with fields 40 and 24, field 3 is 24,
            // so the brick is in row 1; part 3010 gives length 4, and field 2 gives start (40 / 10
            // - 4) / 2 = 0.
            int[] lengths = { 0, 3005, 3004, 3622, 3010, 0, 3009, 0, 3008 };
            return File.ReadAllLines("Lego.ldr").Skip(1).Select(line => line.Split(' '))
                .Where(f => int.Parse(f[3]) == 24 * row)
                .Select(f => new[] { (int.Parse(f[2]) / 10 - Array.IndexOf(lengths, int.Parse(f[14].Replace(".dat", "")))) / 2, Array.IndexOf(lengths, int.Parse(f[14].Replace(".dat", ""))) })
                .OrderBy(b => b[0]).ToList();
        }

        [Fact]
        public unsafe void RunConvertsTheLoadedArt()
        {
            using (FormHelper helper = new FormHelper())
            {
                Color r = Color.FromArgb(180, 0, 0);
                helper.Call("LoadImage", FormHelper.WriteImage(new[] { new Color?[] { r, r, null, null }, new Color?[] { r, r, r, r } }));
                Action run = () =>
                {
                    helper.Call("LEGOBtn_Click", null, EventArgs.Empty);
                    DateTime start = DateTime.Now;
                    // The worker reports back through the message loop, so messages are pumped
                    // until the waiting bar hides, for at most 30 seconds.
                    while (helper.Get<RadWaitingBar>("radWaitingBar1").Visible && DateTime.Now - start < TimeSpan.FromSeconds(30))
                        Application.DoEvents();
                };
                run();

                RadPropertyStore stat = helper.Get<RadPropertyStore>("StatStore");
                // The two red rows give one 1 x 2 and one 1 x 4, two bricks in all. The file lists
                // the bottom row first: part 3010 at height 24, then part 3004 at height 0.
                Assert.Equal(new object[] { 0, 1, 0, 1, 0, 0, 2 }, new[] { "1 x 1", "1 x 2", "1 x 3", "1 x 4", "1 x 6", "1 x 8", "Total" }.Select(name => stat[name].Value));
                Assert.True((float)stat["Time"].Value > 0);
                Assert.Equal(new[] { "0 Pixel2Brick", "1 4 40 24 0 1 0 0 0 1 0 0 0 1 3010.dat", "1 4 20 0 0 1 0 0 0 1 0 0 0 1 3004.dat" }, File.ReadAllLines("Lego.ldr"));
                Assert.Equal(0xB40000, Cell(helper.Image("colorImg"), 1, 0));
                // Empty cell (2, 0) reads 0xC8C8C8, while a covered cell keeps the input red.
                Assert.Equal(0xC8C8C8, Cell(helper.Image("colorImg"), 2, 0));
                Assert.Same(helper.Get<RadDock>("radDock")["LEGOModel"], helper.Get<RadDock>("radDock").ActiveWindow);

                // A Lego.ldr that can't be written ends the run with a message, and the waiting bar stops.
                File.Delete("Lego.ldr");
                // A directory named Lego.ldr makes the file unwritable; the finally block removes
                // it so later tests can write there again.
                Directory.CreateDirectory("Lego.ldr");
                try
                {
                    FormHelper.ExpectMessage("Error", run);
                    Assert.False(helper.Get<RadWaitingBar>("radWaitingBar1").Visible);
                }
                finally
                {
                    Directory.Delete("Lego.ldr");
                }
            }
        }

        [Fact]
        public unsafe void GraphCutMergesCloseColoursWithALargeAlphaAndKeepsDistantOnes()
        {
            // Cell (2, 0) holds the orange-ish red between palette reds, and row 1 puts white
            // between blacks. The Nearest modes and a small alpha turn it orange, while GraphCut
            // with alpha 1 merges it into red yet keeps the distant white.
            string[] art = { "RRoRR", "KKWKK" };
            Assert.Equal(0xD67923, Cell(Build(art, "Nearest_Lab", 1).colorImg, 2, 0));
            Assert.Equal(0xD67923, Cell(Build(art, "GraphCut_Lab", 0.05f).colorImg, 2, 0));
            LegoBuilder merged = Build(art, "GraphCut_Lab", 1);
            Assert.Equal(0xB40000, Cell(merged.colorImg, 2, 0));
            Assert.Equal(0xF4F4F4, Cell(merged.colorImg, 2, 1));
            Assert.Equal(0xD67923, Cell(Build(art, "Nearest_RGB", 1).colorImg, 2, 0));
            Assert.Equal(0xB40000, Cell(Build(art, "GraphCut_RGB", 1).colorImg, 2, 0));
        }

        [Fact]
        public unsafe void ReplaceTakesTheNeighboursColourOnlyWhenCheap()
        {
            // At Ws 0.5 the orange middle takes its neighbours' red; at 0.3 it stays orange.
            Assert.Equal(0xB40000, Cell(Build(new[] { "ROR" }, ws: 0.5f).modifiedImg, 1, 0));
            Assert.Equal(0xD67923, Cell(Build(new[] { "ROR" }, ws: 0.3f).modifiedImg, 1, 0));
        }

        [Fact]
        public unsafe void AddFillsTheShortestPathOrGivesThePartUp()
        {
            string[] art = { "R...", "....", "....", "RRRR" };
            // With Wc 1, the two cells below the lone corner are filled red, joining it to the
            // bottom row, while cell (1, 1) stays 0xC8C8C8. With Wc 600, cell (0, 1) is left
            // unfilled.
            LegoBuilder joined = Build(art, wc: 1);
            Assert.Equal(0xB40000, Cell(joined.modifiedImg, 0, 1));
            Assert.Equal(0xB40000, Cell(joined.modifiedImg, 0, 2));
            Assert.Equal(0xC8C8C8, Cell(joined.modifiedImg, 1, 1));
            Assert.Equal(0xC8C8C8, Cell(Build(art, wc: 600).modifiedImg, 0, 1));
        }

        [Fact]
        public void SegmentationBridgesJointsAndAvoidsFreeBricks()
        {
            Build(new[] { "RRRRRRRRRR", "RRRRRRRRRR" });
            // Every brick start after a row's first is a joint, and no joint in row 0 may line up
            // with one in row 1. The 10 by 2 block must take four bricks.
            IEnumerable<int> joints = Bricks(1).Skip(1).Select(b => b[0]);
            Assert.Empty(Bricks(0).Skip(1).Select(b => b[0]).Intersect(joints));
            Assert.Equal(4, File.ReadAllLines("Lego.ldr").Length - 1);

            // The middle row spans the whole width while the rows around it cover only cells 0 to
            // 3, and it must split into lengths 2 and 8.
            Build(new[] { "RRRR......", "RRRRRRRRRR", "RRRR......" });
            Assert.Equal(new[] { new[] { 0, 2 }, new[] { 2, 8 } }, Bricks(1));
        }

        [Fact]
        public void ModeOffersTheFourMethods()
        {
            using (FormHelper helper = new FormHelper())
            {
                object shown = ((PropertyGrid)helper.Get<RadPropertyGrid>("radPropertyGrid1")).SelectedObject;
                // The Mode property's converter must offer exactly LegoBuilder.Modes, in order,
                // and allow no other value.
                TypeConverter mode = TypeDescriptor.GetProperties(shown)["Mode"].Converter;
                Assert.Equal(LegoBuilder.Modes, mode.GetStandardValues().Cast<string>());
                Assert.True(mode.GetStandardValuesExclusive());
            }
        }

        [Fact]
        public void ImagesOver128PixelsAreRefused()
        {
            using (FormHelper helper = new FormHelper())
            {
                // A single row 130 pixels wide is refused with an error, and the worker must not
                // be busy afterwards.
                helper.Call("LoadImage", FormHelper.WriteImage(new[] { Enumerable.Repeat<Color?>(Color.Red, 130).ToArray() }));
                FormHelper.ExpectMessage("Error", () => helper.Call("LEGOBtn_Click", null, EventArgs.Empty));
                Assert.False(helper.Get<BackgroundWorker>("LEGOWorker").IsBusy);
            }
        }
    }
}
