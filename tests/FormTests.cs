/*
 * Drives Form1 through FormHelper, calling its private handlers by name and checking the dock
 * windows, which store the grid shows for each, the themes, the About box and Exit. Parallel runs
 * are turned off for the whole assembly, since every test sets the thread's synchronization
 * context and shows a form, and the run tests share one Lego.ldr in the working directory.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ImageToLEGO.Tests
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using Telerik.WinControls.UI;
    using Telerik.WinControls.UI.Docking;
    using Xunit;

    public class FormTests
    {
        [Fact]
        public void StartShowsTheWindowsAndTheParameters()
        {
            using (FormHelper helper = new FormHelper())
            {
                RadDock dock = helper.Get<RadDock>("radDock");
                RadPropertyGrid grid = helper.Get<RadPropertyGrid>("radPropertyGrid1");
                Assert.Equal("Pixel2Brick", helper.Form.Text);
                // A window counts as present when it is visible or still docked, that is, when its
                // Parent is set.
                Assert.All(new[] { "PixelArt", "PixelArtMask", "ColorTransform", "AddBrick", "LEGOModel", "inspector" }, name => Assert.True(dock[name].Visible || dock[name].Parent != null));
                Assert.Same(helper.Get<RadPropertyStore>("LEGOStore"), grid.SelectedObject);
                Assert.Equal("Height Width Mode Alpha Wc Ws Wp Wo Wd", string.Join(" ", grid.SelectedObject.Select(item => item.Name)));
                // Distinct keeps first appearances, so the categories must come in the same order
                // as the items listed above.
                Assert.Equal("ImageInfo ColorTransform Connection Segmentation", string.Join(" ", grid.SelectedObject.Select(item => item.Category).Distinct()));
            }
        }

        [Fact]
        public void InspectorComesBackAndItsListActivatesWindows()
        {
            using (FormHelper helper = new FormHelper())
            {
                RadDock dock = helper.Get<RadDock>("radDock");
                RadListView list = helper.Get<RadListView>("TabList");
                RadPropertyGrid grid = helper.Get<RadPropertyGrid>("radPropertyGrid1");
                // Closing a dock window detaches it and leaves Parent null; the Inspector button
                // must dock it again.
                dock["inspector"].Close();
                Assert.Null(dock["inspector"].Parent);
                helper.Call("InspectorBtn_Click", null, EventArgs.Empty);
                Assert.NotNull(dock["inspector"].Parent);

                dock["LEGOModel"].Close();
                // The list follows the dock window order checked above, so index 4 is LEGOModel,
                // closed just before, and clicking it must bring it back as the active window.
                list.SelectedIndex = 4;
                helper.Call("TabList_ItemMouseClick", list, null);
                Assert.Same(dock["LEGOModel"], dock.ActiveWindow);
                // The model window shows the statistics store read-only; switching to any other
                // window below brings back the editable LEGOStore.
                Assert.Same(helper.Get<RadPropertyStore>("StatStore"), grid.SelectedObject);
                Assert.True(grid.ReadOnly);

                list.SelectedIndex = 1;
                helper.Call("TabList_ItemMouseClick", list, null);
                Assert.Same(dock["PixelArtMask"], dock.ActiveWindow);
                Assert.Same(helper.Get<RadPropertyStore>("LEGOStore"), grid.SelectedObject);
                Assert.False(grid.ReadOnly);
            }
        }

        [Fact]
        public void ThemesChangeTheLook()
        {
            using (FormHelper helper = new FormHelper())
            {
                helper.Call("Office2010Black_Click", null, EventArgs.Empty);
                // Black gives a dark form colour, Blue a light one with more blue than red in it.
                Assert.True(helper.Form.BackColor.GetBrightness() < 0.5);
                helper.Call("Office2010Blue_Click", null, EventArgs.Empty);
                Assert.True(helper.Form.BackColor.GetBrightness() > 0.5);
                Assert.True(helper.Form.BackColor.B > helper.Form.BackColor.R);
            }
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            // ExpectMessage's timer closes the box the handler shows, and the test fails if no box
            // captioned About appears.
            using (FormHelper helper = new FormHelper())
                FormHelper.ExpectMessage("About", () => helper.Call("AboutBtn_Click", null, EventArgs.Empty));
        }

        [Fact]
        public void ExitEndsTheProgram()
        {
            using (FormHelper helper = new FormHelper())
            {
                helper.Call("ExitButton_Click", null, EventArgs.Empty);
                // One message pump lets the close take effect before the open forms are checked.
                Application.DoEvents();
                Assert.DoesNotContain(helper.Form, Application.OpenForms.Cast<Form>());
            }
        }
    }
}
