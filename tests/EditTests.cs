/*
 * Drives the form's image-editing handlers by name through FormHelper and checks single bytes of
 * the result and mask images afterwards. Each test builds its form with Loaded, which loads the
 * 4×3 Art picture, sets the colour picker to red and switches on one tool button. The tests then
 * replay mouse calls through Drag or Click at pixel positions and read pixels back with Pixel.
 * Paint checks read channels of pixelImgResult; mask checks read the single byte of pixelImgMask,
 * where untouched pixels are expected to be 255 and cleared ones 0.
 */
namespace ImageToLEGO.Tests
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Telerik.WinControls.Enumerations;
    using Telerik.WinControls.UI;
    using Xunit;

    public class EditTests
    {
        /// <summary>
        /// N is 3 below white in every channel, so the threshold the form starts with counts it as
        /// white, but the negative threshold does not; K is never joined.
        /// </summary>
        private static readonly Color W = Color.White, N = Color.FromArgb(252, 252, 252), K = Color.Black;

        // White on the left, near white (within the threshold) then black on the right.
        private static readonly Color?[][] Art =
        {
            new Color?[] { W, W, N, K },
            new Color?[] { W, W, N, K },
            new Color?[] { W, W, N, K },
        };

        private static FormHelper Loaded(string tool)
        {
            FormHelper helper = new FormHelper();
            helper.Call("LoadImage", FormHelper.WriteImage(Art));
            helper.Get<RadColorBox>("ColorPicker").Value = Color.Red;
            if (tool != null)
                helper.Get<RadToggleButtonElement>(tool).ToggleState = ToggleState.On;
            return helper;
        }

        /// <summary>
        /// Pixel (x, y) starts y rows of widthStep bytes and x pixels of nChannels bytes into the
        /// data. With widthStep 12 and 3 channels, (2, 1) starts at byte 12 + 6 = 18. Indexes 0 to
        /// 2 are blue, green and red in OpenCV's order.
        /// </summary>
        private static unsafe byte* Pixel(FormHelper helper, string image, int x, int y)
        {
            _IplImage* img = helper.Image(image);
            return (byte*)img->imageData + y * img->widthStep + x * img->nChannels;
        }

        private static void Drag(FormHelper helper, int fromX, int toX, int y)
        {
            helper.Call("pixelartImg_MouseDown", null, helper.At(fromX, y, 4, 3));
            helper.Call("pixelartImg_MouseMove", null, helper.At(toX, y, 4, 3));
            helper.Call("pixelartImg_MouseUp", null, helper.At(toX, y, 4, 3));
        }

        private static void Click(FormHelper helper, int x, int y)
        {
            helper.Call("pixelartImg_MouseClick", null, helper.At(x, y, 4, 3));
        }

        [Fact]
        public unsafe void StrokePaintsEveryPixelTheDragPassesOver()
        {
            using (FormHelper helper = Loaded("StrokeBtn"))
            {
                // The drag reports only x 0 and 3, so pixels 1 and 2 pass only if the stroke
                // covers the line between the two positions.
                Drag(helper, 0, 3, 1);
                // For x 0 and 1, white already has red 255, so the blue check at (0, 1) is what
                // shows the paint; row 0 is untouched, and the move after release must leave it
                // that way.
                for (int x = 0; x < 4; x++)
                    Assert.Equal(255, Pixel(helper, "pixelImgResult", x, 1)[2]);
                Assert.Equal(0, Pixel(helper, "pixelImgResult", 0, 1)[0]);
                Assert.Equal(255, Pixel(helper, "pixelImgResult", 0, 0)[0]);
                helper.Call("pixelartImg_MouseMove", null, helper.At(0, 0, 4, 3));
                Assert.Equal(255, Pixel(helper, "pixelImgResult", 0, 0)[0]);

                // Every step of a drag redraws the previews; the images of the last drawing are
                // released, so memory stays flat.
                helper.Call("LoadImage", FormHelper.WriteImage(Enumerable.Repeat(Enumerable.Repeat<Color?>(W, 128).ToArray(), 128).ToArray()));
                helper.Call("pixelartImg_MouseDown", null, helper.At(0, 0, 128, 128));
                // 16 << 20 allows 16 MiB of working-set growth over 400 moves, which sweep x
                // through 0 to 127 about three times.
                long before = Process.GetCurrentProcess().WorkingSet64;
                for (int i = 0; i < 400; i++)
                    helper.Call("pixelartImg_MouseMove", null, helper.At(i % 128, 0, 128, 128));
                Assert.True(Process.GetCurrentProcess().WorkingSet64 - before < 16 << 20);
            }
        }

        [Fact]
        public unsafe void EraseClearsTheMaskUnderTheDrag()
        {
            using (FormHelper helper = Loaded("EraseBtn"))
            {
                // Only x 1 and 2 of row 2 may be cleared; the pixel to their left and the one
                // above must keep 255.
                Drag(helper, 1, 2, 2);
                Assert.Equal(255, *Pixel(helper, "pixelImgMask", 0, 2));
                Assert.Equal(0, *Pixel(helper, "pixelImgMask", 1, 2));
                Assert.Equal(0, *Pixel(helper, "pixelImgMask", 2, 2));
                Assert.Equal(255, *Pixel(helper, "pixelImgMask", 1, 1));
            }
        }

        [Fact]
        public unsafe void PaintBucketFillsTheAreaWithinTheThreshold()
        {
            using (FormHelper helper = Loaded("PaintBucketBtn"))
            {
                // Clicking white fills white and near white red, so (2, 2) gets green 0 and red
                // 255, while black (3, 2) stays outside the threshold with red 0.
                Click(helper, 0, 0);
                Assert.Equal(0, Pixel(helper, "pixelImgResult", 2, 2)[1]);
                Assert.Equal(255, Pixel(helper, "pixelImgResult", 2, 2)[2]);
                Assert.Equal(0, Pixel(helper, "pixelImgResult", 3, 2)[2]);

                // A negative threshold fills only the clicked colour.
                helper.Call("ResetBtn_Click", null, EventArgs.Empty);
                helper.Get<RadMaskedEditBox>("ColorThreshold").Text = "-0.02";
                Click(helper, 0, 0);
                // With -0.02 the white at (1, 2) is still filled, but the near white at (2, 2)
                // keeps its green 252.
                Assert.Equal(0, Pixel(helper, "pixelImgResult", 1, 2)[1]);
                Assert.Equal(252, Pixel(helper, "pixelImgResult", 2, 2)[1]);
            }
        }

        [Fact]
        public unsafe void RemoveBackgroundClearsTheSameAreaFromTheMask()
        {
            using (FormHelper helper = Loaded("RemoveBackgroundBtn"))
            {
                // Clicking white at (1, 1) clears white and near white from the mask, such as (0,
                // 0) and (2, 2), but not the black at (3, 1).
                Click(helper, 1, 1);
                Assert.Equal(0, *Pixel(helper, "pixelImgMask", 0, 0));
                Assert.Equal(0, *Pixel(helper, "pixelImgMask", 2, 2));
                Assert.Equal(255, *Pixel(helper, "pixelImgMask", 3, 1));
                Assert.Equal(255, Pixel(helper, "pixelImgResult", 0, 0)[2]);
            }
        }

        [Fact]
        public unsafe void LoadMaskTakesTheNonBlackPixelsOfAnImageOfTheSameSize()
        {
            using (FormHelper helper = Loaded(null))
            {
                // d differs from black by 1 in one channel, which is enough for mask byte 255 at
                // (1, 0), while exact black gives 0.
                Color d = Color.FromArgb(0, 0, 1);
                helper.Call("LoadMask", FormHelper.WriteImage(new[] { new Color?[] { K, d, K, W }, new Color?[] { W, W, W, W }, new Color?[] { W, W, W, K } }));
                Assert.Equal(0, *Pixel(helper, "pixelImgMask", 0, 0));
                Assert.Equal(255, *Pixel(helper, "pixelImgMask", 1, 0));
                Assert.Equal(0, *Pixel(helper, "pixelImgMask", 3, 2));

                // A 2×1 image does not match the 4×3 picture, so an Error message is expected and
                // the mask keeps the values from the first load.
                FormHelper.ExpectMessage("Error", () => helper.Call("LoadMask", FormHelper.WriteImage(new[] { new Color?[] { W, W } })));
                Assert.Equal(0, *Pixel(helper, "pixelImgMask", 0, 0));
                Assert.Equal(255, *Pixel(helper, "pixelImgMask", 0, 1));
            }
        }

        [Fact]
        public unsafe void UndoTwiceTakesBackBothEdits()
        {
            using (FormHelper helper = Loaded("StrokeBtn"))
            {
                Drag(helper, 0, 0, 0);
                helper.Get<RadToggleButtonElement>("StrokeBtn").ToggleState = ToggleState.Off;
                helper.Get<RadToggleButtonElement>("EraseBtn").ToggleState = ToggleState.On;
                Drag(helper, 1, 1, 1);

                // The first undo takes back only the erase, so (0, 0) is still painted; the second
                // undo restores it and leaves nothing more to undo.
                helper.Call("UndoBtn_Click", null, EventArgs.Empty);
                Assert.Equal(255, *Pixel(helper, "pixelImgMask", 1, 1));
                Assert.Equal(0, Pixel(helper, "pixelImgResult", 0, 0)[0]);
                helper.Call("UndoBtn_Click", null, EventArgs.Empty);
                Assert.Equal(255, Pixel(helper, "pixelImgResult", 0, 0)[0]);
                Assert.False(helper.Get<RadButtonElement>("UndoBtn").Enabled);
            }
        }

        [Fact]
        public unsafe void ResetGoesBackToTheLoadedImage()
        {
            using (FormHelper helper = Loaded("StrokeBtn"))
            {
                Drag(helper, 0, 1, 0);
                // After a reset the painted (1, 0) must be white again, and back1 must hold no
                // image.
                helper.Call("ResetBtn_Click", null, EventArgs.Empty);
                Assert.Equal(255, Pixel(helper, "pixelImgResult", 1, 0)[0]);
                Assert.False(helper.Get<RadButtonElement>("UndoBtn").Enabled);
                Assert.True(helper.Pointer("back1") == null);
            }
        }

        [Fact]
        public unsafe void ImagePosFindsThePixelUnderTheCursor()
        {
            using (FormHelper helper = new FormHelper())
            {
                int x, y;
                CvSize size;
                size.width = 120;
                size.height = 90;
                _IplImage* image = OpenCV.cvCreateImage(size, 8, 3);
                // 583 / 120 ≈ 4.858 is below 448 / 90 ≈ 4.978, so the width sets the scale. The
                // image is drawn 90 × 4.858 ≈ 437 high, leaving (448 − 437) / 2 ≈ 5 above it. Then
                // 582 / 4.858 ≈ 119.8 and (54 − 5) / 4.858 ≈ 10.1 come out as 119 and 10, and 18 /
                // 4.858 ≈ 3.7 gives 3. A y of 2 lies in the band above the image, so the y result
                // is negative.
                MHControl.PictureBoxWithInterpolationMode box = new MHControl.PictureBoxWithInterpolationMode { Width = 583, Height = 448 };

                // The width side fits: ratio 4.858, offset 5 above the image.
                helper.Call("ImagePos", new IntPtr(&x), new IntPtr(&y), 582, 54, new IntPtr(image), box);
                Assert.Equal(new[] { 119, 10 }, new[] { x, y });
                helper.Call("ImagePos", new IntPtr(&x), new IntPtr(&y), 18, 54, new IntPtr(image), box);
                Assert.Equal(3, x);
                helper.Call("ImagePos", new IntPtr(&x), new IntPtr(&y), 18, 2, new IntPtr(image), box);
                Assert.True(y < 0);
            }
        }
    }
}
