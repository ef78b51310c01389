/*
 * Drives an editor that turns a pixel-art image into a brick model. A loaded file becomes a BGRA
 * native image, from which Reset derives an editable 3-channel colour image and a 1-channel keep
 * mask. The stroke, paint-bucket, erase, remove-background and load-mask tools edit those two
 * images, each edit first saving a snapshot for a two-step undo, and RefreshImg redraws both
 * previews after every change. Run copies the grid parameters into native structures on a
 * background worker, which hands the colour image and mask to the native builder; the completion
 * handler, back on the UI thread, shows the builder's output images and brick counts and brings up
 * the hosted model viewer. The active docking window decides which tools are enabled and which
 * property store the grid shows.
 */
namespace ImageToLEGO
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Telerik.WinControls;
    using Telerik.WinControls.Enumerations;
    using Telerik.WinControls.Themes;
    using Telerik.WinControls.UI;
    using Telerik.WinControls.UI.Docking;

    public partial class Form1 : RadRibbonForm
    {
        private RadRibbonBar radRibbonBar1;
        private RibbonTab EditTab;
        /// <summary>
        /// Hosts an external viewer process inside the LEGO Model window; it is started from the
        /// completion handler, not with the form.
        /// </summary>
        private MHControl.ApplicationHost LegoViewer;
        private RadMenuItem loadbtn;
        private RadMenuItem savebtn;
        private Office2010BlackTheme office2010BlackTheme1;
        private RadPropertyGrid radPropertyGrid1;
        private RadSplitContainer radSplitContainer1;
        private SplitPanel splitPanel1;
        private SplitPanel splitPanel2;
        private RadDock radDock;
        private ToolWindow inspector;
        private DocumentContainer documentContainer1;
        private DocumentWindow ColorTransform;
        private MHControl.PictureBoxWithInterpolationMode colortransformImg;
        private DocumentWindow AddBrick;
        private MHControl.PictureBoxWithInterpolationMode addbrickImg;
        private ToolTabStrip toolTabStrip1;
        private DocumentTabStrip documentTabStrip1;
        private RadListView TabList;
        private RibbonTab ConvertTab;
        private RibbonTab OtherTab;
        private RadRibbonBarGroup radRibbonBarGroup1;
        private Office2010BlueTheme office2010BlueTheme1;
        private DocumentWindow LEGOModel;
        private RadRibbonBarGroup radRibbonBarGroup2;
        private DocumentWindow PixelArt;
        private MHControl.PictureBoxWithInterpolationMode pixelartImg;
        private RadButtonElement InspectorBtn;
        private RadRibbonBarGroup radRibbonBarGroup3;
        private RadButtonElement AboutBtn;
        private RadWaitingBar radWaitingBar1;
        private RadButtonElement LEGOBtn;
        private RadButtonElement Office2010Black;
        private RadButtonElement Office2010Blue;
        private RadLabel radLabel2;
        /// <summary>
        /// Created and wired in Form1_Load, not in InitializeComponent.
        /// </summary>
        private BackgroundWorker LEGOWorker;
        private RadLabel radLabel1;
        private RadRibbonBarGroup radRibbonBarGroup4;
        private RadRibbonBarGroup radRibbonBarGroup5;
        private RadToggleButtonElement StrokeBtn;
        private RadRibbonBarGroup radRibbonBarGroup6;
        private RadButtonElement ResetBtn;
        private RadButtonElement UndoBtn;
        private RadToggleButtonElement RemoveBackgroundBtn;
        /// <summary>
        /// Image size and build parameters, shown for every document window but LEGO Model.
        /// </summary>
        private RadPropertyStore LEGOStore;
        /// <summary>
        /// Brick counts and run time, shown read-only for the LEGO Model window.
        /// </summary>
        private RadPropertyStore StatStore;
        /// <summary>
        /// The image as loaded, 4 channels in B, G, R, A order; null until a file is loaded, and
        /// the enabled tools depend on that.
        /// </summary>
        private unsafe _IplImage* pixelImg;
        /// <summary>
        /// The editable colour image, 3 channels B, G, R, with the size of pixelImg.
        /// </summary>
        private unsafe _IplImage* pixelImgResult;
        /// <summary>
        /// The keep mask, 1 channel: 255 keeps a pixel and 0 removes it.
        /// </summary>
        private unsafe _IplImage* pixelImgMask;
        // The 4-channel image under the Pixel Art window's Bitmap.
        private unsafe _IplImage* pixelImgMerged;
        /// <summary>
        /// Undo snapshots: each is a clone of either pixelImgResult or pixelImgMask, told apart
        /// only by channel count.
        /// </summary>
        private unsafe _IplImage* back1;
        private unsafe _IplImage* back2;
        /// <summary>
        /// Output images of the builder, taken from it at the end of each run.
        /// </summary>
        private unsafe _IplImage* colorImg;
        private unsafe _IplImage* modifiedImg;
        /// <summary>
        /// Wall-clock start and end of a run, used for the Time statistic.
        /// </summary>
        private DateTime begin;
        private DateTime end;
        private DocumentWindow PixelArtMask;
        private MHControl.PictureBoxWithInterpolationMode pixelartmaskImg;
        private RadButtonElement LoadMaskBtn;
        private RadPageView PageView;
        private RadPageViewPage ParameterView;
        private RadPageViewPage PaintView;
        private RadColorBox ColorPicker;
        private RadToggleButtonElement PaintBucketBtn;
        private RadToggleButtonElement EraseBtn;
        private RadRibbonBarButtonGroup radRibbonBarButtonGroup1;
        private RadLabel radLabel3;
        private RadMaskedEditBox ColorThreshold;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Native builder state and its parameter and statistics blocks, allocated once in
        /// Form1_Load.
        /// </summary>
        private unsafe LegoBuilder* mBuilder;
        private unsafe _LEGOParametes* LEGOPara;
        private unsafe _LEGOStatistics* LEGOStat;
        /// <summary>
        /// True during a drag with the Stroke or Erase tool; MouseDown sets them and MouseUp clears
        /// both.
        /// </summary>
        private bool StrokeOn;
        private bool EraseOn;
        /// <summary>
        /// True until the hosted viewer has been started after the first successful run.
        /// </summary>
        private bool firstTime;
        /// <summary>
        /// Cursors for the four tool buttons, assigned in Form1_Load and set on pixelartImg by
        /// ToggleBtn_Click.
        /// </summary>
        private Cursor StrokeCursor;
        private Cursor PaintCursor;
        private Cursor EraseCursor;
        private Cursor RemoveCursor;
        // The pixel that a stroke or erase drag reached last.
        private int lastX;
        private int lastY;

        public Form1()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the ribbon, docking windows, property grid and paint panel, and wires their
        /// events. Run, the edit tools, Undo and Reset start disabled; radDock_ActiveWindowChanged
        /// enables them once an image exists. The order of TabList's five items is the order
        /// TabList_ItemMouseClick switches on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            Telerik.WinControls.UI.ListViewDataItemGroup listViewDataItemGroup1 = new Telerik.WinControls.UI.ListViewDataItemGroup("Image");
            Telerik.WinControls.UI.ListViewDataItemGroup listViewDataItemGroup2 = new Telerik.WinControls.UI.ListViewDataItemGroup("PixelArtToLEGO");
            Telerik.WinControls.UI.ListViewDataItem listViewDataItem1 = new Telerik.WinControls.UI.ListViewDataItem("Pixel Art");
            Telerik.WinControls.UI.ListViewDataItem listViewDataItem2 = new Telerik.WinControls.UI.ListViewDataItem("Pixel Art Mask");
            Telerik.WinControls.UI.ListViewDataItem listViewDataItem3 = new Telerik.WinControls.UI.ListViewDataItem("Color Transform");
            Telerik.WinControls.UI.ListViewDataItem listViewDataItem4 = new Telerik.WinControls.UI.ListViewDataItem("Add/Modify Bricks");
            Telerik.WinControls.UI.ListViewDataItem listViewDataItem5 = new Telerik.WinControls.UI.ListViewDataItem("LEGO Model");
            this.radRibbonBar1 = new Telerik.WinControls.UI.RadRibbonBar();
            this.ConvertTab = new Telerik.WinControls.UI.RibbonTab();
            this.radRibbonBarGroup2 = new Telerik.WinControls.UI.RadRibbonBarGroup();
            this.InspectorBtn = new Telerik.WinControls.UI.RadButtonElement();
            this.radRibbonBarGroup4 = new Telerik.WinControls.UI.RadRibbonBarGroup();
            this.LEGOBtn = new Telerik.WinControls.UI.RadButtonElement();
            this.EditTab = new Telerik.WinControls.UI.RibbonTab();
            this.radRibbonBarGroup5 = new Telerik.WinControls.UI.RadRibbonBarGroup();
            this.radRibbonBarButtonGroup1 = new Telerik.WinControls.UI.RadRibbonBarButtonGroup();
            this.StrokeBtn = new Telerik.WinControls.UI.RadToggleButtonElement();
            this.PaintBucketBtn = new Telerik.WinControls.UI.RadToggleButtonElement();
            this.EraseBtn = new Telerik.WinControls.UI.RadToggleButtonElement();
            this.RemoveBackgroundBtn = new Telerik.WinControls.UI.RadToggleButtonElement();
            this.LoadMaskBtn = new Telerik.WinControls.UI.RadButtonElement();
            this.radRibbonBarGroup6 = new Telerik.WinControls.UI.RadRibbonBarGroup();
            this.UndoBtn = new Telerik.WinControls.UI.RadButtonElement();
            this.ResetBtn = new Telerik.WinControls.UI.RadButtonElement();
            this.OtherTab = new Telerik.WinControls.UI.RibbonTab();
            this.radRibbonBarGroup1 = new Telerik.WinControls.UI.RadRibbonBarGroup();
            this.Office2010Black = new Telerik.WinControls.UI.RadButtonElement();
            this.Office2010Blue = new Telerik.WinControls.UI.RadButtonElement();
            this.radRibbonBarGroup3 = new Telerik.WinControls.UI.RadRibbonBarGroup();
            this.AboutBtn = new Telerik.WinControls.UI.RadButtonElement();
            this.loadbtn = new Telerik.WinControls.UI.RadMenuItem();
            this.savebtn = new Telerik.WinControls.UI.RadMenuItem();
            this.office2010BlackTheme1 = new Telerik.WinControls.Themes.Office2010BlackTheme();
            this.radPropertyGrid1 = new Telerik.WinControls.UI.RadPropertyGrid();
            this.radSplitContainer1 = new Telerik.WinControls.UI.RadSplitContainer();
            this.splitPanel1 = new Telerik.WinControls.UI.SplitPanel();
            this.radDock = new Telerik.WinControls.UI.Docking.RadDock();
            this.PixelArt = new Telerik.WinControls.UI.Docking.DocumentWindow();
            this.pixelartImg = new MHControl.PictureBoxWithInterpolationMode();
            this.toolTabStrip1 = new Telerik.WinControls.UI.Docking.ToolTabStrip();
            this.inspector = new Telerik.WinControls.UI.Docking.ToolWindow();
            this.TabList = new Telerik.WinControls.UI.RadListView();
            this.documentContainer1 = new Telerik.WinControls.UI.Docking.DocumentContainer();
            this.documentTabStrip1 = new Telerik.WinControls.UI.Docking.DocumentTabStrip();
            this.PixelArtMask = new Telerik.WinControls.UI.Docking.DocumentWindow();
            this.pixelartmaskImg = new MHControl.PictureBoxWithInterpolationMode();
            this.ColorTransform = new Telerik.WinControls.UI.Docking.DocumentWindow();
            this.colortransformImg = new MHControl.PictureBoxWithInterpolationMode();
            this.AddBrick = new Telerik.WinControls.UI.Docking.DocumentWindow();
            this.radLabel2 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.addbrickImg = new MHControl.PictureBoxWithInterpolationMode();
            this.LEGOModel = new Telerik.WinControls.UI.Docking.DocumentWindow();
            this.LegoViewer = new MHControl.ApplicationHost();
            this.splitPanel2 = new Telerik.WinControls.UI.SplitPanel();
            this.PageView = new Telerik.WinControls.UI.RadPageView();
            this.ParameterView = new Telerik.WinControls.UI.RadPageViewPage();
            this.PaintView = new Telerik.WinControls.UI.RadPageViewPage();
            this.ColorThreshold = new Telerik.WinControls.UI.RadMaskedEditBox();
            this.radLabel3 = new Telerik.WinControls.UI.RadLabel();
            this.ColorPicker = new Telerik.WinControls.UI.RadColorBox();
            this.office2010BlueTheme1 = new Telerik.WinControls.Themes.Office2010BlueTheme();
            this.radWaitingBar1 = new Telerik.WinControls.UI.RadWaitingBar();
            ((System.ComponentModel.ISupportInitialize)(this.radRibbonBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radPropertyGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radSplitContainer1)).BeginInit();
            this.radSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitPanel1)).BeginInit();
            this.splitPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radDock)).BeginInit();
            this.radDock.SuspendLayout();
            this.PixelArt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pixelartImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolTabStrip1)).BeginInit();
            this.toolTabStrip1.SuspendLayout();
            this.inspector.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TabList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.documentContainer1)).BeginInit();
            this.documentContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.documentTabStrip1)).BeginInit();
            this.documentTabStrip1.SuspendLayout();
            this.PixelArtMask.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pixelartmaskImg)).BeginInit();
            this.ColorTransform.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colortransformImg)).BeginInit();
            this.AddBrick.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addbrickImg)).BeginInit();
            this.LEGOModel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitPanel2)).BeginInit();
            this.splitPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageView)).BeginInit();
            this.PageView.SuspendLayout();
            this.ParameterView.SuspendLayout();
            this.PaintView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ColorThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radWaitingBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // radRibbonBar1
            // 
            this.radRibbonBar1.CommandTabs.AddRange(new Telerik.WinControls.RadItem[] {
            this.ConvertTab,
            this.EditTab,
            this.OtherTab});
            this.radRibbonBar1.Location = new System.Drawing.Point(0, 0);
            this.radRibbonBar1.Name = "radRibbonBar1";
            this.radRibbonBar1.Size = new System.Drawing.Size(992, 181);
            this.radRibbonBar1.StartButtonImage = ((System.Drawing.Image)(resources.GetObject("radRibbonBar1.StartButtonImage")));
            this.radRibbonBar1.StartMenuItems.AddRange(new Telerik.WinControls.RadItem[] {
            this.loadbtn,
            this.savebtn});
            this.radRibbonBar1.TabIndex = 0;
            this.radRibbonBar1.Text = "Pixel2Brick";
            this.radRibbonBar1.ThemeName = "Office2010Black";
            this.radRibbonBar1.OptionsButton.Visibility = Telerik.WinControls.ElementVisibility.Hidden;
            this.radRibbonBar1.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            this.radRibbonBar1.RibbonBarElement.ApplicationButtonElement.ShowTwoColumnDropDownMenu = false;
            // 
            // ConvertTab
            // 
            this.ConvertTab.AccessibleDescription = "Convert";
            this.ConvertTab.AccessibleName = "Convert";
            this.ConvertTab.IsSelected = true;
            this.ConvertTab.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.radRibbonBarGroup2,
            this.radRibbonBarGroup4});
            this.ConvertTab.Name = "ConvertTab";
            this.ConvertTab.Text = "Convert";
            this.ConvertTab.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // radRibbonBarGroup2
            // 
            this.radRibbonBarGroup2.AccessibleDescription = "Common";
            this.radRibbonBarGroup2.AccessibleName = "Common";
            this.radRibbonBarGroup2.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.InspectorBtn});
            this.radRibbonBarGroup2.Name = "radRibbonBarGroup2";
            this.radRibbonBarGroup2.Text = "Common";
            this.radRibbonBarGroup2.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // InspectorBtn
            // 
            this.InspectorBtn.AccessibleDescription = "Inspector";
            this.InspectorBtn.AccessibleName = "Inspector";
            this.InspectorBtn.Image = ((System.Drawing.Image)(resources.GetObject("InspectorBtn.Image")));
            this.InspectorBtn.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.InspectorBtn.Name = "InspectorBtn";
            this.InspectorBtn.Text = "Inspector";
            this.InspectorBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.InspectorBtn.ToolTipText = "Show the Inspector.";
            this.InspectorBtn.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.InspectorBtn.Click += new System.EventHandler(this.InspectorBtn_Click);
            // 
            // radRibbonBarGroup4
            // 
            this.radRibbonBarGroup4.AccessibleDescription = "Image To LEGO";
            this.radRibbonBarGroup4.AccessibleName = "Image To LEGO";
            this.radRibbonBarGroup4.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.LEGOBtn});
            this.radRibbonBarGroup4.Name = "radRibbonBarGroup4";
            this.radRibbonBarGroup4.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.radRibbonBarGroup4.Text = "PixelArt To LEGO";
            this.radRibbonBarGroup4.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // LEGOBtn
            // 
            this.LEGOBtn.AccessibleDescription = "Execute";
            this.LEGOBtn.AccessibleName = "Execute";
            this.LEGOBtn.Enabled = false;
            this.LEGOBtn.Image = ((System.Drawing.Image)(resources.GetObject("LEGOBtn.Image")));
            this.LEGOBtn.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.LEGOBtn.Name = "LEGOBtn";
            this.LEGOBtn.Text = "Run";
            this.LEGOBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.LEGOBtn.ToolTipText = "Convert Pixel Art to LEGO.\r\n(Should generate Pixel Art first.)";
            this.LEGOBtn.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.LEGOBtn.Click += new System.EventHandler(this.LEGOBtn_Click);
            // 
            // EditTab
            // 
            this.EditTab.AccessibleDescription = "Edit";
            this.EditTab.AccessibleName = "Edit";
            this.EditTab.IsSelected = false;
            this.EditTab.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.radRibbonBarGroup5,
            this.radRibbonBarGroup6});
            this.EditTab.Name = "EditTab";
            this.EditTab.Text = "Edit";
            this.EditTab.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // radRibbonBarGroup5
            // 
            this.radRibbonBarGroup5.AccessibleDescription = "Tool";
            this.radRibbonBarGroup5.AccessibleName = "Tool";
            this.radRibbonBarGroup5.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.radRibbonBarButtonGroup1,
            this.LoadMaskBtn});
            this.radRibbonBarGroup5.Name = "radRibbonBarGroup5";
            this.radRibbonBarGroup5.Text = "Tools";
            this.radRibbonBarGroup5.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // radRibbonBarButtonGroup1
            // 
            this.radRibbonBarButtonGroup1.AccessibleDescription = "radRibbonBarButtonGroup1";
            this.radRibbonBarButtonGroup1.AccessibleName = "radRibbonBarButtonGroup1";
            this.radRibbonBarButtonGroup1.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.StrokeBtn,
            this.PaintBucketBtn,
            this.EraseBtn,
            this.RemoveBackgroundBtn});
            this.radRibbonBarButtonGroup1.Name = "radRibbonBarButtonGroup1";
            this.radRibbonBarButtonGroup1.Padding = new System.Windows.Forms.Padding(1);
            this.radRibbonBarButtonGroup1.ShouldPaint = false;
            this.radRibbonBarButtonGroup1.ShowBackColor = false;
            this.radRibbonBarButtonGroup1.ShowBorder = false;
            this.radRibbonBarButtonGroup1.Text = "radRibbonBarButtonGroup1";
            this.radRibbonBarButtonGroup1.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // StrokeBtn
            // 
            this.StrokeBtn.AccessibleDescription = "Stroke";
            this.StrokeBtn.AccessibleName = "Stroke";
            this.StrokeBtn.Enabled = false;
            this.StrokeBtn.Image = ((System.Drawing.Image)(resources.GetObject("StrokeBtn.Image")));
            this.StrokeBtn.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.StrokeBtn.Name = "StrokeBtn";
            this.StrokeBtn.ReadOnly = false;
            this.StrokeBtn.Text = "Stroke";
            this.StrokeBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.StrokeBtn.ToolTipText = "Use the color to draw a stroke.";
            this.StrokeBtn.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.StrokeBtn.Click += new System.EventHandler(this.ToggleBtn_Click);
            // 
            // PaintBucketBtn
            // 
            this.PaintBucketBtn.AccessibleDescription = "Paint Bucket";
            this.PaintBucketBtn.AccessibleName = "Paint Bucket";
            this.PaintBucketBtn.Enabled = false;
            this.PaintBucketBtn.Image = ((System.Drawing.Image)(resources.GetObject("PaintBucketBtn.Image")));
            this.PaintBucketBtn.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.PaintBucketBtn.Name = "PaintBucketBtn";
            this.PaintBucketBtn.ReadOnly = false;
            this.PaintBucketBtn.Text = "Paint Bucket";
            this.PaintBucketBtn.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.PaintBucketBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.PaintBucketBtn.ToolTipText = "Use the color to fill the area.";
            this.PaintBucketBtn.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.PaintBucketBtn.Click += new System.EventHandler(this.ToggleBtn_Click);
            // 
            // EraseBtn
            // 
            this.EraseBtn.AccessibleDescription = "Erase";
            this.EraseBtn.AccessibleName = "Erase";
            this.EraseBtn.Enabled = false;
            this.EraseBtn.Image = ((System.Drawing.Image)(resources.GetObject("EraseBtn.Image")));
            this.EraseBtn.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.EraseBtn.Name = "EraseBtn";
            this.EraseBtn.ReadOnly = false;
            this.EraseBtn.Text = "Erase";
            this.EraseBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.EraseBtn.ToolTipText = "Remove one pixel.";
            this.EraseBtn.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.EraseBtn.Click += new System.EventHandler(this.ToggleBtn_Click);
            // 
            // RemoveBackgroundBtn
            // 
            this.RemoveBackgroundBtn.AccessibleDescription = "RemoveBackground";
            this.RemoveBackgroundBtn.AccessibleName = "RemoveBackground";
            this.RemoveBackgroundBtn.Enabled = false;
            this.RemoveBackgroundBtn.Image = ((System.Drawing.Image)(resources.GetObject("RemoveBackgroundBtn.Image")));
            this.RemoveBackgroundBtn.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.RemoveBackgroundBtn.Name = "RemoveBackgroundBtn";
            this.RemoveBackgroundBtn.ReadOnly = false;
            this.RemoveBackgroundBtn.Text = "Remove Background";
            this.RemoveBackgroundBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.RemoveBackgroundBtn.ToolTipText = "Remove the Pixel Art background by clicking the image.";
            this.RemoveBackgroundBtn.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.RemoveBackgroundBtn.Click += new System.EventHandler(this.ToggleBtn_Click);
            // 
            // LoadMaskBtn
            // 
            this.LoadMaskBtn.AccessibleDescription = "Load Mask";
            this.LoadMaskBtn.AccessibleName = "Load Mask";
            this.LoadMaskBtn.Enabled = false;
            this.LoadMaskBtn.Image = ((System.Drawing.Image)(resources.GetObject("LoadMaskBtn.Image")));
            this.LoadMaskBtn.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.LoadMaskBtn.Name = "LoadMaskBtn";
            this.LoadMaskBtn.Text = "Load Mask";
            this.LoadMaskBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.LoadMaskBtn.ToolTipText = "Load User defined Mask from file.";
            this.LoadMaskBtn.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.LoadMaskBtn.Click += new System.EventHandler(this.LoadMaskBtn_Click);
            // 
            // radRibbonBarGroup6
            // 
            this.radRibbonBarGroup6.AccessibleDescription = "Edit";
            this.radRibbonBarGroup6.AccessibleName = "Edit";
            this.radRibbonBarGroup6.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.UndoBtn,
            this.ResetBtn});
            this.radRibbonBarGroup6.Name = "radRibbonBarGroup6";
            this.radRibbonBarGroup6.Text = "Edit";
            this.radRibbonBarGroup6.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // UndoBtn
            // 
            this.UndoBtn.AccessibleDescription = "Undo";
            this.UndoBtn.AccessibleName = "Undo";
            this.UndoBtn.Enabled = false;
            this.UndoBtn.Image = ((System.Drawing.Image)(resources.GetObject("UndoBtn.Image")));
            this.UndoBtn.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.UndoBtn.Name = "UndoBtn";
            this.UndoBtn.Text = "Undo";
            this.UndoBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.UndoBtn.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.UndoBtn.Click += new System.EventHandler(this.UndoBtn_Click);
            // 
            // ResetBtn
            // 
            this.ResetBtn.AccessibleDescription = "Reset";
            this.ResetBtn.AccessibleName = "Reset";
            this.ResetBtn.Enabled = false;
            this.ResetBtn.Image = ((System.Drawing.Image)(resources.GetObject("ResetBtn.Image")));
            this.ResetBtn.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.ResetBtn.Name = "ResetBtn";
            this.ResetBtn.Text = "Reset";
            this.ResetBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ResetBtn.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.ResetBtn.Click += new System.EventHandler(this.ResetBtn_Click);
            // 
            // OtherTab
            // 
            this.OtherTab.AccessibleDescription = "Other";
            this.OtherTab.AccessibleName = "Other";
            this.OtherTab.IsSelected = false;
            this.OtherTab.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.radRibbonBarGroup1,
            this.radRibbonBarGroup3});
            this.OtherTab.Name = "OtherTab";
            this.OtherTab.Text = "Other";
            this.OtherTab.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // radRibbonBarGroup1
            // 
            this.radRibbonBarGroup1.AccessibleDescription = "Theme";
            this.radRibbonBarGroup1.AccessibleName = "Theme";
            this.radRibbonBarGroup1.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.Office2010Black,
            this.Office2010Blue});
            this.radRibbonBarGroup1.Name = "radRibbonBarGroup1";
            this.radRibbonBarGroup1.Text = "Theme";
            this.radRibbonBarGroup1.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // Office2010Black
            // 
            this.Office2010Black.AccessibleDescription = "Office2010Black";
            this.Office2010Black.AccessibleName = "Office2010Black";
            this.Office2010Black.Image = ((System.Drawing.Image)(resources.GetObject("Office2010Black.Image")));
            this.Office2010Black.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.Office2010Black.Name = "Office2010Black";
            this.Office2010Black.Text = "Office2010Black";
            this.Office2010Black.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.Office2010Black.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.Office2010Black.Click += new System.EventHandler(this.Office2010Black_Click);
            // 
            // Office2010Blue
            // 
            this.Office2010Blue.AccessibleDescription = "Office2010Blue";
            this.Office2010Blue.AccessibleName = "Office2010Blue";
            this.Office2010Blue.Image = ((System.Drawing.Image)(resources.GetObject("Office2010Blue.Image")));
            this.Office2010Blue.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.Office2010Blue.Name = "Office2010Blue";
            this.Office2010Blue.Text = "Office2010Blue";
            this.Office2010Blue.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.Office2010Blue.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.Office2010Blue.Click += new System.EventHandler(this.Office2010Blue_Click);
            // 
            // radRibbonBarGroup3
            // 
            this.radRibbonBarGroup3.AccessibleDescription = "Info";
            this.radRibbonBarGroup3.AccessibleName = "Info";
            this.radRibbonBarGroup3.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.AboutBtn});
            this.radRibbonBarGroup3.Name = "radRibbonBarGroup3";
            this.radRibbonBarGroup3.Text = "Info";
            this.radRibbonBarGroup3.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            // 
            // AboutBtn
            // 
            this.AboutBtn.AccessibleDescription = "About";
            this.AboutBtn.AccessibleName = "About";
            this.AboutBtn.Image = ((System.Drawing.Image)(resources.GetObject("AboutBtn.Image")));
            this.AboutBtn.Name = "AboutBtn";
            this.AboutBtn.Text = "About";
            this.AboutBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.AboutBtn.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.AboutBtn.Click += new System.EventHandler(this.AboutBtn_Click);
            // 
            // loadbtn
            // 
            this.loadbtn.AccessibleDescription = "Load";
            this.loadbtn.AccessibleName = "Load";
            this.loadbtn.Image = ((System.Drawing.Image)(resources.GetObject("loadbtn.Image")));
            this.loadbtn.Name = "loadbtn";
            this.loadbtn.Text = "Load File";
            this.loadbtn.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.loadbtn.Click += new System.EventHandler(this.loadbtn_Click);
            // 
            // savebtn
            // 
            this.savebtn.AccessibleDescription = "Save";
            this.savebtn.AccessibleName = "Save";
            this.savebtn.Image = ((System.Drawing.Image)(resources.GetObject("savebtn.Image")));
            this.savebtn.Name = "savebtn";
            this.savebtn.Text = "Save File";
            this.savebtn.Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.savebtn.Click += new System.EventHandler(this.savebtn_Click);
            // 
            // radPropertyGrid1
            // 
            this.radPropertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radPropertyGrid1.EnableSorting = false;
            this.radPropertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.radPropertyGrid1.Name = "radPropertyGrid1";
            this.radPropertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.radPropertyGrid1.Size = new System.Drawing.Size(212, 373);
            this.radPropertyGrid1.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.radPropertyGrid1.TabIndex = 1;
            this.radPropertyGrid1.Text = "radPropertyGrid1";
            this.radPropertyGrid1.ThemeName = "Office2010Black";
            this.radPropertyGrid1.EditorRequired += new Telerik.WinControls.UI.PropertyGridEditorRequiredEventHandler(this.radPropertyGrid1_EditorRequired);
            this.radPropertyGrid1.EditorInitialized += new Telerik.WinControls.UI.PropertyGridItemEditorInitializedEventHandler(this.radPropertyGrid1_EditorInitialized);
            this.radPropertyGrid1.Edited += new Telerik.WinControls.UI.PropertyGridItemEditedEventHandler(this.radPropertyGrid1_Edited);
            // 
            // radSplitContainer1
            // 
            this.radSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radSplitContainer1.Controls.Add(this.splitPanel1);
            this.radSplitContainer1.Controls.Add(this.splitPanel2);
            this.radSplitContainer1.Location = new System.Drawing.Point(0, 181);
            this.radSplitContainer1.Name = "radSplitContainer1";
            this.radSplitContainer1.RootElement.MinSize = new System.Drawing.Size(25, 25);
            this.radSplitContainer1.Size = new System.Drawing.Size(992, 485);
            this.radSplitContainer1.TabIndex = 2;
            this.radSplitContainer1.TabStop = false;
            this.radSplitContainer1.Text = "radSplitContainer1";
            this.radSplitContainer1.ThemeName = "Office2010Black";
            // 
            // splitPanel1
            // 
            this.splitPanel1.Controls.Add(this.radDock);
            this.splitPanel1.Location = new System.Drawing.Point(0, 0);
            this.splitPanel1.Name = "splitPanel1";
            this.splitPanel1.RootElement.MinSize = new System.Drawing.Size(25, 25);
            this.splitPanel1.Size = new System.Drawing.Size(749, 485);
            this.splitPanel1.SizeInfo.AutoSizeScale = new System.Drawing.SizeF(0.2573307F, 0F);
            this.splitPanel1.SizeInfo.SplitterCorrection = new System.Drawing.Size(174, 0);
            this.splitPanel1.TabIndex = 0;
            this.splitPanel1.TabStop = false;
            this.splitPanel1.Text = "splitPanel1";
            this.splitPanel1.ThemeName = "Office2010Black";
            // 
            // radDock
            // 
            this.radDock.ActiveWindow = this.inspector;
            this.radDock.CausesValidation = false;
            this.radDock.Controls.Add(this.toolTabStrip1);
            this.radDock.Controls.Add(this.documentContainer1);
            this.radDock.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radDock.IsCleanUpTarget = true;
            this.radDock.Location = new System.Drawing.Point(0, 0);
            this.radDock.MainDocumentContainer = this.documentContainer1;
            this.radDock.Name = "radDock";
            this.radDock.Padding = new System.Windows.Forms.Padding(0);
            this.radDock.RootElement.MinSize = new System.Drawing.Size(25, 25);
            this.radDock.Size = new System.Drawing.Size(749, 485);
            this.radDock.SplitterWidth = 3;
            this.radDock.TabIndex = 0;
            this.radDock.TabStop = false;
            this.radDock.Text = "radDock1";
            this.radDock.ThemeName = "Office2010Black";
            this.radDock.ActiveWindowChanged += new Telerik.WinControls.UI.Docking.DockWindowEventHandler(this.radDock_ActiveWindowChanged);
            // 
            // PixelArt
            // 
            this.PixelArt.CloseAction = Telerik.WinControls.UI.Docking.DockWindowCloseAction.Hide;
            this.PixelArt.Controls.Add(this.pixelartImg);
            this.PixelArt.Location = new System.Drawing.Point(5, 32);
            this.PixelArt.Name = "PixelArt";
            this.PixelArt.PreviousDockState = Telerik.WinControls.UI.Docking.DockState.TabbedDocument;
            this.PixelArt.Size = new System.Drawing.Size(583, 448);
            this.PixelArt.Text = "Pixel Art";
            // 
            // pixelartImg
            // 
            this.pixelartImg.AllowDrop = true;
            this.pixelartImg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pixelartImg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pixelartImg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            this.pixelartImg.Location = new System.Drawing.Point(0, 0);
            this.pixelartImg.Name = "pixelartImg";
            this.pixelartImg.Size = new System.Drawing.Size(583, 448);
            this.pixelartImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pixelartImg.TabIndex = 0;
            this.pixelartImg.TabStop = false;
            this.pixelartImg.DragDrop += new System.Windows.Forms.DragEventHandler(this.pixelartImg_DragDrop);
            this.pixelartImg.DragEnter += new System.Windows.Forms.DragEventHandler(this.pixelartImg_DragEnter);
            this.pixelartImg.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pixelartImg_MouseClick);
            this.pixelartImg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pixelartImg_MouseDown);
            this.pixelartImg.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pixelartImg_MouseMove);
            this.pixelartImg.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pixelartImg_MouseUp);
            // 
            // toolTabStrip1
            // 
            this.toolTabStrip1.CanUpdateChildIndex = true;
            this.toolTabStrip1.CausesValidation = false;
            this.toolTabStrip1.Controls.Add(this.inspector);
            this.toolTabStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolTabStrip1.Name = "toolTabStrip1";
            this.toolTabStrip1.RootElement.MinSize = new System.Drawing.Size(25, 25);
            this.toolTabStrip1.SelectedIndex = 0;
            this.toolTabStrip1.Size = new System.Drawing.Size(153, 485);
            this.toolTabStrip1.SizeInfo.AbsoluteSize = new System.Drawing.Size(153, 200);
            this.toolTabStrip1.SizeInfo.AutoSizeScale = new System.Drawing.SizeF(0.03828031F, 0F);
            this.toolTabStrip1.SizeInfo.SplitterCorrection = new System.Drawing.Size(-15, 0);
            this.toolTabStrip1.TabIndex = 1;
            this.toolTabStrip1.TabStop = false;
            this.toolTabStrip1.ThemeName = "Office2010Black";
            // 
            // inspector
            // 
            this.inspector.Caption = null;
            this.inspector.Controls.Add(this.TabList);
            this.inspector.Location = new System.Drawing.Point(1, 26);
            this.inspector.Name = "inspector";
            this.inspector.PreviousDockState = Telerik.WinControls.UI.Docking.DockState.Hidden;
            this.inspector.Size = new System.Drawing.Size(151, 457);
            this.inspector.Text = "inspector";
            // 
            // TabList
            // 
            this.TabList.AllowEdit = false;
            this.TabList.AllowRemove = false;
            this.TabList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabList.EnableCustomGrouping = true;
            this.TabList.EnableGrouping = true;
            listViewDataItemGroup1.Text = "Image";
            listViewDataItemGroup2.Text = "PixelArtToLEGO";
            this.TabList.Groups.AddRange(new Telerik.WinControls.UI.ListViewDataItemGroup[] {
            listViewDataItemGroup1,
            listViewDataItemGroup2});
            listViewDataItem1.Group = listViewDataItemGroup1;
            listViewDataItem1.Text = "Pixel Art";
            listViewDataItem2.Group = listViewDataItemGroup1;
            listViewDataItem2.Text = "Pixel Art Mask";
            listViewDataItem3.Group = listViewDataItemGroup2;
            listViewDataItem3.Text = "Color Transform";
            listViewDataItem4.Group = listViewDataItemGroup2;
            listViewDataItem4.Text = "Add/Modify Bricks";
            listViewDataItem5.Group = listViewDataItemGroup2;
            listViewDataItem5.Text = "LEGO Model";
            this.TabList.Items.AddRange(new Telerik.WinControls.UI.ListViewDataItem[] {
            listViewDataItem1,
            listViewDataItem2,
            listViewDataItem3,
            listViewDataItem4,
            listViewDataItem5});
            this.TabList.Location = new System.Drawing.Point(0, 0);
            this.TabList.Name = "TabList";
            this.TabList.ShowGroups = true;
            this.TabList.Size = new System.Drawing.Size(151, 457);
            this.TabList.TabIndex = 0;
            this.TabList.Text = "radListView1";
            this.TabList.ThemeName = "Office2010Black";
            this.TabList.ItemMouseClick += new Telerik.WinControls.UI.ListViewItemEventHandler(this.TabList_ItemMouseClick);
            // 
            // documentContainer1
            // 
            this.documentContainer1.CausesValidation = false;
            this.documentContainer1.Controls.Add(this.documentTabStrip1);
            this.documentContainer1.Name = "documentContainer1";
            this.documentContainer1.RootElement.MinSize = new System.Drawing.Size(25, 25);
            this.documentContainer1.SizeInfo.AbsoluteSize = new System.Drawing.Size(605, 200);
            this.documentContainer1.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Fill;
            this.documentContainer1.SizeInfo.SplitterCorrection = new System.Drawing.Size(26, 0);
            this.documentContainer1.SplitterWidth = 3;
            this.documentContainer1.TabIndex = 2;
            this.documentContainer1.ThemeName = "Office2010Black";
            // 
            // documentTabStrip1
            // 
            this.documentTabStrip1.CanUpdateChildIndex = true;
            this.documentTabStrip1.CausesValidation = false;
            this.documentTabStrip1.Controls.Add(this.PixelArt);
            this.documentTabStrip1.Controls.Add(this.PixelArtMask);
            this.documentTabStrip1.Controls.Add(this.ColorTransform);
            this.documentTabStrip1.Controls.Add(this.AddBrick);
            this.documentTabStrip1.Controls.Add(this.LEGOModel);
            this.documentTabStrip1.Location = new System.Drawing.Point(0, 0);
            this.documentTabStrip1.Name = "documentTabStrip1";
            this.documentTabStrip1.RootElement.MinSize = new System.Drawing.Size(25, 25);
            this.documentTabStrip1.SelectedIndex = 0;
            this.documentTabStrip1.Size = new System.Drawing.Size(593, 485);
            this.documentTabStrip1.TabIndex = 0;
            this.documentTabStrip1.TabStop = false;
            this.documentTabStrip1.ThemeName = "Office2010Black";
            // 
            // PixelArtMask
            // 
            this.PixelArtMask.CloseAction = Telerik.WinControls.UI.Docking.DockWindowCloseAction.Hide;
            this.PixelArtMask.Controls.Add(this.pixelartmaskImg);
            this.PixelArtMask.Location = new System.Drawing.Point(5, 32);
            this.PixelArtMask.Name = "PixelArtMask";
            this.PixelArtMask.PreviousDockState = Telerik.WinControls.UI.Docking.DockState.TabbedDocument;
            this.PixelArtMask.Size = new System.Drawing.Size(583, 448);
            this.PixelArtMask.Text = "Pixel Art Mask";
            // 
            // pixelartmaskImg
            // 
            this.pixelartmaskImg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pixelartmaskImg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pixelartmaskImg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            this.pixelartmaskImg.Location = new System.Drawing.Point(0, 0);
            this.pixelartmaskImg.Name = "pixelartmaskImg";
            this.pixelartmaskImg.Size = new System.Drawing.Size(583, 448);
            this.pixelartmaskImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pixelartmaskImg.TabIndex = 0;
            this.pixelartmaskImg.TabStop = false;
            // 
            // ColorTransform
            // 
            this.ColorTransform.CloseAction = Telerik.WinControls.UI.Docking.DockWindowCloseAction.Hide;
            this.ColorTransform.Controls.Add(this.colortransformImg);
            this.ColorTransform.Location = new System.Drawing.Point(5, 32);
            this.ColorTransform.Name = "ColorTransform";
            this.ColorTransform.PreviousDockState = Telerik.WinControls.UI.Docking.DockState.TabbedDocument;
            this.ColorTransform.Size = new System.Drawing.Size(583, 448);
            this.ColorTransform.Text = "Color Transform";
            // 
            // colortransformImg
            // 
            this.colortransformImg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colortransformImg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.colortransformImg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            this.colortransformImg.Location = new System.Drawing.Point(0, 0);
            this.colortransformImg.Name = "colortransformImg";
            this.colortransformImg.Size = new System.Drawing.Size(583, 448);
            this.colortransformImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.colortransformImg.TabIndex = 0;
            this.colortransformImg.TabStop = false;
            // 
            // AddBrick
            // 
            this.AddBrick.CloseAction = Telerik.WinControls.UI.Docking.DockWindowCloseAction.Hide;
            this.AddBrick.Controls.Add(this.radLabel2);
            this.AddBrick.Controls.Add(this.radLabel1);
            this.AddBrick.Controls.Add(this.addbrickImg);
            this.AddBrick.Location = new System.Drawing.Point(5, 32);
            this.AddBrick.Name = "AddBrick";
            this.AddBrick.PreviousDockState = Telerik.WinControls.UI.Docking.DockState.TabbedDocument;
            this.AddBrick.Size = new System.Drawing.Size(583, 448);
            this.AddBrick.Text = "Add/Modify bricks";
            // 
            // radLabel2
            // 
            this.radLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.radLabel2.Image = ((System.Drawing.Image)(resources.GetObject("radLabel2.Image")));
            this.radLabel2.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.radLabel2.Location = new System.Drawing.Point(328, 425);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(106, 22);
            this.radLabel2.TabIndex = 2;
            this.radLabel2.Text = "Replace Brick";
            this.radLabel2.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.radLabel2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // radLabel1
            // 
            this.radLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.radLabel1.Image = ((System.Drawing.Image)(resources.GetObject("radLabel1.Image")));
            this.radLabel1.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.radLabel1.Location = new System.Drawing.Point(150, 425);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(83, 22);
            this.radLabel1.TabIndex = 1;
            this.radLabel1.Text = "Add Brick";
            this.radLabel1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.radLabel1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            // 
            // addbrickImg
            // 
            this.addbrickImg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.addbrickImg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.addbrickImg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            this.addbrickImg.Location = new System.Drawing.Point(0, 0);
            this.addbrickImg.Name = "addbrickImg";
            this.addbrickImg.Size = new System.Drawing.Size(583, 419);
            this.addbrickImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.addbrickImg.TabIndex = 0;
            this.addbrickImg.TabStop = false;
            // 
            // LEGOModel
            // 
            this.LEGOModel.CloseAction = Telerik.WinControls.UI.Docking.DockWindowCloseAction.Hide;
            this.LEGOModel.Controls.Add(this.LegoViewer);
            this.LEGOModel.Location = new System.Drawing.Point(5, 32);
            this.LEGOModel.Name = "LEGOModel";
            this.LEGOModel.PreviousDockState = Telerik.WinControls.UI.Docking.DockState.TabbedDocument;
            this.LEGOModel.Size = new System.Drawing.Size(583, 448);
            this.LEGOModel.Text = "LEGO Model";
            // 
            // LegoViewer
            // 
            this.LegoViewer.Arguments = "Lego.ldr -DefaultMatrix=1,0,0,0,1,0,0,0,1 -Toolbar=0 -StatusBar=0 -BackgroundColor3=0xC8C8C8  -Antialias=4 -ConditionalHighlights=1 -PolygonOffset=1 -ShowHighlightLines=1 -Lighting=0 -Poll=3";
            this.LegoViewer.AutoLoadProcess = false;
            this.LegoViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LegoViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LegoViewer.File = "LDView\\LDView.exe";
            this.LegoViewer.HideApplicationTitleBar = true;
            this.LegoViewer.Location = new System.Drawing.Point(0, 0);
            this.LegoViewer.Name = "LegoViewer";
            this.LegoViewer.Size = new System.Drawing.Size(583, 448);
            this.LegoViewer.TabIndex = 10;
            this.LegoViewer.WindowStyle = 1073741824;
            // 
            // splitPanel2
            // 
            this.splitPanel2.Controls.Add(this.PageView);
            this.splitPanel2.Location = new System.Drawing.Point(752, 0);
            this.splitPanel2.Name = "splitPanel2";
            this.splitPanel2.RootElement.MinSize = new System.Drawing.Size(25, 25);
            this.splitPanel2.Size = new System.Drawing.Size(240, 485);
            this.splitPanel2.SizeInfo.AutoSizeScale = new System.Drawing.SizeF(0.2573307F, 0F);
            this.splitPanel2.SizeInfo.SplitterCorrection = new System.Drawing.Size(-174, 0);
            this.splitPanel2.TabIndex = 1;
            this.splitPanel2.TabStop = false;
            this.splitPanel2.Text = "splitPanel2";
            this.splitPanel2.ThemeName = "Office2010Black";
            // 
            // PageView
            // 
            this.PageView.Controls.Add(this.ParameterView);
            this.PageView.Controls.Add(this.PaintView);
            this.PageView.DefaultPage = this.ParameterView;
            this.PageView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PageView.Location = new System.Drawing.Point(0, 0);
            this.PageView.Name = "PageView";
            this.PageView.SelectedPage = this.ParameterView;
            this.PageView.Size = new System.Drawing.Size(240, 485);
            this.PageView.TabIndex = 2;
            this.PageView.Text = "PageView";
            this.PageView.ThemeName = "Office2010Black";
            this.PageView.ViewMode = Telerik.WinControls.UI.PageViewMode.Stack;
            // 
            // ParameterView
            // 
            this.ParameterView.Controls.Add(this.radPropertyGrid1);
            this.ParameterView.Location = new System.Drawing.Point(14, 34);
            this.ParameterView.Name = "ParameterView";
            this.ParameterView.Size = new System.Drawing.Size(212, 373);
            this.ParameterView.Text = "Parameter";
            // 
            // PaintView
            // 
            this.PaintView.Controls.Add(this.ColorThreshold);
            this.PaintView.Controls.Add(this.radLabel3);
            this.PaintView.Controls.Add(this.ColorPicker);
            this.PaintView.Location = new System.Drawing.Point(14, 34);
            this.PaintView.Name = "PaintView";
            this.PaintView.Size = new System.Drawing.Size(212, 373);
            this.PaintView.Text = "Paint Property";
            // 
            // ColorThreshold
            // 
            this.ColorThreshold.Location = new System.Drawing.Point(0, 70);
            this.ColorThreshold.Mask = "F3";
            this.ColorThreshold.MaskType = Telerik.WinControls.UI.MaskType.Numeric;
            this.ColorThreshold.Name = "ColorThreshold";
            this.ColorThreshold.Size = new System.Drawing.Size(212, 24);
            this.ColorThreshold.TabIndex = 2;
            this.ColorThreshold.TabStop = false;
            this.ColorThreshold.Text = "0.020";
            this.ColorThreshold.ThemeName = "Office2010Black";
            // 
            // radLabel3
            // 
            this.radLabel3.Location = new System.Drawing.Point(52, 42);
            this.radLabel3.Name = "radLabel3";
            this.radLabel3.Size = new System.Drawing.Size(107, 22);
            this.radLabel3.TabIndex = 1;
            this.radLabel3.Text = "Color Threshold";
            // 
            // ColorPicker
            // 
            this.ColorPicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ColorPicker.Location = new System.Drawing.Point(0, 0);
            this.ColorPicker.Name = "ColorPicker";
            this.ColorPicker.Size = new System.Drawing.Size(212, 373);
            this.ColorPicker.TabIndex = 0;
            this.ColorPicker.Text = "radColorBox1";
            this.ColorPicker.ThemeName = "Office2010Black";
            this.ColorPicker.Value = System.Drawing.Color.Black;
            // 
            // radWaitingBar1
            // 
            this.radWaitingBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radWaitingBar1.Location = new System.Drawing.Point(1, 665);
            this.radWaitingBar1.Name = "radWaitingBar1";
            this.radWaitingBar1.Size = new System.Drawing.Size(990, 30);
            this.radWaitingBar1.TabIndex = 3;
            this.radWaitingBar1.Text = "radWaitingBar1";
            this.radWaitingBar1.ThemeName = "Office2010Black";
            this.radWaitingBar1.Visible = false;
            this.radWaitingBar1.WaitingSpeed = 100;
            this.radWaitingBar1.WaitingStyle = Telerik.WinControls.Enumerations.WaitingBarStyles.Dash;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(992, 695);
            this.Controls.Add(this.radWaitingBar1);
            this.Controls.Add(this.radSplitContainer1);
            this.Controls.Add(this.radRibbonBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Pixel2Brick";
            this.ThemeName = "Office2010Black";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.radRibbonBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radPropertyGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radSplitContainer1)).EndInit();
            this.radSplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitPanel1)).EndInit();
            this.splitPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radDock)).EndInit();
            this.radDock.ResumeLayout(false);
            this.PixelArt.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pixelartImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolTabStrip1)).EndInit();
            this.toolTabStrip1.ResumeLayout(false);
            this.inspector.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TabList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.documentContainer1)).EndInit();
            this.documentContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.documentTabStrip1)).EndInit();
            this.documentTabStrip1.ResumeLayout(false);
            this.PixelArtMask.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pixelartmaskImg)).EndInit();
            this.ColorTransform.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.colortransformImg)).EndInit();
            this.AddBrick.ResumeLayout(false);
            this.AddBrick.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addbrickImg)).EndInit();
            this.LEGOModel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitPanel2)).EndInit();
            this.splitPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PageView)).EndInit();
            this.PageView.ResumeLayout(false);
            this.ParameterView.ResumeLayout(false);
            this.PaintView.ResumeLayout(false);
            this.PaintView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ColorThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorPicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radWaitingBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Builds the two stores the grid switches between. LEGOWorker_DoWork reads the build
        /// parameters by these exact names and unboxes them as the declared types, so renaming an
        /// entry or changing its type breaks that handler. Height and Width are read-only and are
        /// filled by LoadImage. The fifth argument is the category the grid groups each item under.
        /// </summary>
        private void Initial_Store()
        {
            #region Build LEGO
            PropertyStoreItem height
               = new PropertyStoreItem(typeof(int), "Height", 0, "Image height", "ImageInfo", true);
            PropertyStoreItem width
                = new PropertyStoreItem(typeof(int), "Width", 0, "Image width", "ImageInfo", true);
            // The default must be one of LegoBuilder.Modes: DoWork looks it up with Array.IndexOf,
            // which gives -1 for a string not in the list.
            PropertyStoreItem colormode
               = new PropertyStoreItem(typeof(string), "Mode", "GraphCut_Lab", "Method and Color space", "ColorTransform");
            PropertyStoreItem alpha
                = new PropertyStoreItem(typeof(float), "Alpha", 0.5f, "Graph Cuts smoothing term", "ColorTransform");

            PropertyStoreItem Wc
               = new PropertyStoreItem(typeof(float), "Wc", 1.0f, "Weight of Adding bricks", "Connection");
            PropertyStoreItem Ws
                = new PropertyStoreItem(typeof(float), "Ws", 0.5f, "Weight of Singularity", "Connection");
            PropertyStoreItem Wp
                = new PropertyStoreItem(typeof(float), "Wp", 1.0f, "Weight of Pattern Similarity", "Connection");

            PropertyStoreItem Wo
                = new PropertyStoreItem(typeof(float), "Wo", 1.0f, "Weight of coverage", "Segmentation");
            PropertyStoreItem Wd
                = new PropertyStoreItem(typeof(float), "Wd", 1000f, "Weight of Dangling", "Segmentation");

            this.LEGOStore = new RadPropertyStore();
            LEGOStore.Add(height);
            LEGOStore.Add(width);
            LEGOStore.Add(colormode);
            LEGOStore.Add(alpha);

            LEGOStore.Add(Wc);
            LEGOStore.Add(Ws);
            LEGOStore.Add(Wp);

            LEGOStore.Add(Wo);
            LEGOStore.Add(Wd);
            #endregion

            #region statistics
            // Only Time is marked read-only here; the other statistics are protected because the
            // grid is set read-only whenever StatStore is selected.
            PropertyStoreItem Time
                = new PropertyStoreItem(typeof(float), "Time", 0.0f, "LEGO execution time in seconds", "Info", true);
            PropertyStoreItem bricks1x8
                = new PropertyStoreItem(typeof(int), "1 x 8", 0, "1 x 8 Bricks", "Statistics");
            PropertyStoreItem bricks1x6
               = new PropertyStoreItem(typeof(int), "1 x 6", 0, "1 x 6 Bricks", "Statistics");
            PropertyStoreItem bricks1x4
               = new PropertyStoreItem(typeof(int), "1 x 4", 0, "1 x 4 Bricks", "Statistics");
            PropertyStoreItem bricks1x3
               = new PropertyStoreItem(typeof(int), "1 x 3", 0, "1 x 3 Bricks", "Statistics");
            PropertyStoreItem bricks1x2
               = new PropertyStoreItem(typeof(int), "1 x 2", 0, "1 x 2 Bricks", "Statistics");
            PropertyStoreItem bricks1x1
               = new PropertyStoreItem(typeof(int), "1 x 1", 0, "1 x 1 Bricks", "Statistics");
            PropertyStoreItem Total
               = new PropertyStoreItem(typeof(int), "Total", 0, "Total Bricks", "Statistics");

            this.StatStore = new RadPropertyStore();
            StatStore.Add(bricks1x1);
            StatStore.Add(bricks1x2);
            StatStore.Add(bricks1x3);
            StatStore.Add(bricks1x4);
            StatStore.Add(bricks1x6);
            StatStore.Add(bricks1x8);
            StatStore.Add(Total);
            StatStore.Add(Time);
            
            #endregion

        }

        /// <summary>
        /// Rebuilds both previews from the native buffers. The Bitmaps wrap the image memory
        /// without copying, so each IplImage must stay alive while its Bitmap is shown. The
        /// Bitmaps replaced and the merged image of the last call are released.
        /// </summary>
        private unsafe void RefreshImg()
        {
            _IplImage* temp;
            _IplImage* Rtemp; _IplImage* Gtemp; _IplImage* Btemp;

            #region show pixel img
            // temp gets B, G and R from pixelImgResult and the mask as its fourth channel. Read as
            // 32-bit ARGB, whose memory order is B, G, R, A, the masked-out pixels show as
            // transparent.
            temp = OpenCV.cvCreateImage(OpenCV.cvGetSize(pixelImg), 8, 4);
            Btemp = OpenCV.cvCreateImage(OpenCV.cvGetSize(pixelImg), 8, 1);
            Gtemp = OpenCV.cvCreateImage(OpenCV.cvGetSize(pixelImg), 8, 1);
            Rtemp = OpenCV.cvCreateImage(OpenCV.cvGetSize(pixelImg), 8, 1);

            // A 3-channel source needs no fourth destination, hence null.
            OpenCV.cvSplit(pixelImgResult, Btemp, Gtemp, Rtemp, null);
            OpenCV.cvMerge(Btemp, Gtemp, Rtemp, pixelImgMask, temp);
            // The single channels only carry data into cvMerge; temp is kept as the Bitmap's
            // memory.
            OpenCV.cvReleaseImage(ref Btemp);
            OpenCV.cvReleaseImage(ref Gtemp);
            OpenCV.cvReleaseImage(ref Rtemp);

            var pixelmap = new Bitmap(temp->width, temp->height, temp->widthStep, PixelFormat.Format32bppArgb, temp->imageData);
            // using disposes the Bitmap that was shown before.
            using (this.pixelartImg.Image)
                this.pixelartImg.Image = pixelmap;
            // This comes after the using block has disposed the old Bitmap, so the buffer freed
            // here is no longer displayed.
            OpenCV.cvReleaseImage(ref this.pixelImgMerged);
            this.pixelImgMerged = temp;
            #endregion

            #region show pixel img mask

            // This Bitmap wraps pixelImgMask itself, so after Undo or Reset replaces pixelImgMask,
            // this line is what points the mask preview at the new buffer.
            var colormap = new Bitmap(pixelImgMask->width, pixelImgMask->height, pixelImgMask->widthStep, PixelFormat.Format8bppIndexed, pixelImgMask->imageData);
            using (this.pixelartmaskImg.Image)
                this.pixelartmaskImg.Image = colormap;
            #endregion

        }

        /// <summary>
        /// Maps a click in a Zoom-mode picture box to an image pixel. The image is scaled to fit
        /// one side and centred on the other, so the margin is subtracted first. Example: window
        /// 583x448, image 64x32. Ratios 9.109 &lt; 14, so the width side fits: scaled height 291,
        /// offset 78. Click (300,200) gives (32,13). Pixel i covers [i x ratio, (i+1) x ratio), so
        /// the position is rounded down; one left of or above the image is negative. The image
        /// must have a non-zero width and height.
        /// </summary>
        private unsafe void ImagePos(int* posX, int* posY, int x, int y, _IplImage* image, MHControl.PictureBoxWithInterpolationMode window)
        {
            float ratio;
            int offset, scalewidth, scaleheight;

            // The side with the smaller ratio fits the window.
            if ((float)window.Width / image->width < (float)window.Height / image->height)
            {
                #region width > height
                ratio = (float)window.Width / image->width;
                scaleheight = (int)(image->height * ratio);
                offset = (window.Height - scaleheight) / 2;

                *posX = (int)Math.Floor((double)x / ratio);
                *posY = (int)Math.Floor((double)(y - offset) / ratio);
                #endregion
            }
            else
            {
                #region height > width
                ratio = (float)window.Height / image->height;
                scalewidth = (int)(image->width * ratio);
                // Example for this branch: window 583x448, image 32x32. The ratios are 18.22 and
                // 14, so the height fits: ratio 14, scaled width 448, offset 67. Click (100,50)
                // gives (2,3). Math.Floor rather than a cast makes click x = 60 give floor(-0.5) =
                // -1, outside, instead of 0.
                offset = (window.Width - scalewidth) / 2;

                *posX = (int)Math.Floor((double)(x - offset) / ratio);
                *posY = (int)Math.Floor((double)y / ratio);
                #endregion
            }
        }

        /// <summary>
        /// Keeps a two-step undo history. back1 is the newest snapshot and back2 the one before it.
        /// Whatever back2 held before is released, so only the last two edits can be undone.
        /// </summary>
        private unsafe void RestoreState(_IplImage* image)
        {
            this.UndoBtn.Enabled = true;
            // With back1 still null, as after Reset, only back1 is filled and back2 stays as it
            // was.
            if (this.back1 != null)
            {
                OpenCV.cvReleaseImage(ref this.back2);
                this.back2 = back1;
            }
            // A clone, because the caller goes on to change the image in place and the snapshot
            // must keep its state from before the edit.
            this.back1 = OpenCV.cvCloneImage(image);
        }

        /// <summary>
        /// BackgroundWorker raises this on the UI thread, so controls and stores can be updated
        /// directly. The waiting bar stops in every case; nothing else is updated when the run was
        /// cancelled or failed, and a failure is shown in a message.
        /// </summary>
        private unsafe void LEGOWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.radWaitingBar1.StopWaiting();
            this.radWaitingBar1.Visible = false;
            if (!e.Cancelled)
            {
                if (e.Error == null)
                {
                    DockWindow LEGOview;

                    #region RunWorkerComplete Status
                    end = DateTime.Now;
                    TimeSpan elapsed;
                    elapsed = end - begin;
                    // The seconds from the click on Run to this handler, stored as float; for
                    // example, 2.5 seconds becomes 2.5f.
                    this.StatStore["Time"].Value = (float)(elapsed.TotalSeconds);
                    #endregion

                    #region Load LEGOWorker result & Display
                    // AutoLoadProcess is off in the designer, so the viewer is started here after
                    // the first successful run; later runs leave the running viewer as it is.
                    if (firstTime == true)
                    {
                        this.LegoViewer.LoadProcess();
                        firstTime = false;                        
                    }
                    // Num is indexed by the brick length for the six sizes shown, and index 20 is
                    // read as the total.
                    this.StatStore["1 x 1"].Value = this.LEGOStat->Num[1];
                    this.StatStore["1 x 2"].Value = this.LEGOStat->Num[2];
                    this.StatStore["1 x 3"].Value = this.LEGOStat->Num[3];
                    this.StatStore["1 x 4"].Value = this.LEGOStat->Num[4];
                    this.StatStore["1 x 6"].Value = this.LEGOStat->Num[6];
                    this.StatStore["1 x 8"].Value = this.LEGOStat->Num[8];
                    this.StatStore["Total"].Value = this.LEGOStat->Num[20];
                    // Both images were taken from the builder in DoWork; ShowImage gives 4-channel
                    // copies for display.
                    this.colortransformImg.Image = ShowImage(this.colorImg);
                    this.addbrickImg.Image = ShowImage(this.modifiedImg);


                    this.LEGOModel.Show();
                    // The window is looked up by name, and the null check covers a name the dock
                    // does not hold.
                    LEGOview = radDock["LEGOModel"];
                    if (LEGOview != null)
                        this.radDock.ActiveWindow = LEGOview;
                    #endregion
                }
                else
                {
                    // e.Error carries the exception thrown in DoWork; only its message is shown.
                    MessageBox.Show(e.Error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// A Bitmap over a 4-channel copy of a 3-channel image: libgdiplus does not draw a
        /// 24-bit Bitmap over outside memory.
        /// </summary>
        private static unsafe Bitmap ShowImage(_IplImage* image)
        {
            _IplImage* bgra = OpenCV.cvCreateImage(OpenCV.cvGetSize(image), 8, 4);
            // CV_BGR2BGRA fills the added alpha with 255, so the copy is fully opaque.
            OpenCV.cvCvtColor(image, bgra, OpenCV.CV_BGR2BGRA);
            return new Bitmap(bgra->width, bgra->height, bgra->widthStep, PixelFormat.Format32bppArgb, bgra->imageData);
        }

        private void InspectorBtn_Click(object sender, EventArgs e)
        {
            // Brings back the inspector, whose list switches between the document windows.
            inspector.Show();
        }

        /// <summary>
        /// Run is only enabled once an image is loaded, so pixelImg is set here. Images over 128
        /// pixels on either side are refused: 128x128 runs, but 129x64 does not. A click while a
        /// run is busy does nothing.
        /// </summary>
        private unsafe void LEGOBtn_Click(object sender, EventArgs e)
        {
            if (this.pixelImg->width <= 128 && this.pixelImg->height <= 128)
            {
                if (this.LEGOWorker.IsBusy != true)
                {
                    this.LEGOWorker.RunWorkerAsync();
                    this.radWaitingBar1.Visible = true;
                    this.radWaitingBar1.StartWaiting();

                    // Set after RunWorkerAsync, but still before the completion handler reads it,
                    // because that handler is also raised on this UI thread and cannot run until
                    // this method returns.
                    begin = System.DateTime.Now;
                }
            }
            else
            {
                MessageBox.Show("Pixel Art image is too large!!\nCan't support image larger than 128 pixel wide.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// All four tool buttons share this handler. When the clicked button reads Off, every other
        /// tool button is set Off and pixelartImg takes the clicked tool's cursor. When it reads
        /// On, the cursor goes back to the default.
        /// </summary>
        private void ToggleBtn_Click(object sender, EventArgs e)
        {
            if (((RadToggleButtonElement)sender).ToggleState == ToggleState.Off)
            {
                if (this.StrokeBtn != sender) this.StrokeBtn.ToggleState = ToggleState.Off;
                else this.pixelartImg.Cursor = this.StrokeCursor;
                if (this.PaintBucketBtn != sender) this.PaintBucketBtn.ToggleState = ToggleState.Off;
                else this.pixelartImg.Cursor = this.PaintCursor;
                if (this.EraseBtn != sender) this.EraseBtn.ToggleState = ToggleState.Off;
                else this.pixelartImg.Cursor = this.EraseCursor;
                if (this.RemoveBackgroundBtn != sender) this.RemoveBackgroundBtn.ToggleState = ToggleState.Off;
                else this.pixelartImg.Cursor = this.RemoveCursor;

            }
            else
            {
                this.pixelartImg.Cursor = Cursors.Default;
            }

        }

        private unsafe void UndoBtn_Click(object sender, EventArgs e)
        {
            if (this.back1 != null)
            {
                // The snapshot does not record which image it came from. A 1-channel snapshot goes
                // back into the mask, and any other snapshot into the colour result. The image it
                // replaces is released unless a run may still be reading it.
                if (this.back1->nChannels == 1)
                {
                    if (!this.LEGOWorker.IsBusy) OpenCV.cvReleaseImage(ref this.pixelImgMask);
                    this.pixelImgMask = back1;
                }
                else
                {
                    if (!this.LEGOWorker.IsBusy) OpenCV.cvReleaseImage(ref this.pixelImgResult);
                    this.pixelImgResult = back1;
                }
                // The older snapshot moves up and back2 is emptied. Example: edits A then B leave
                // back1 = the state before B and back2 = the state before A. The first Undo
                // restores the state before B; the second restores the state before A and disables
                // the button.
                this.back1 = this.back2;
                this.back2 = null;
                if (back1 == null)
                {
                    this.UndoBtn.Enabled = false;
                }
            }
            // Also runs when there was nothing to undo, in which case it only redraws.
            this.RefreshImg();
        }

        private void Office2010Black_Click(object sender, EventArgs e)
        {
            ThemeResolutionService.ApplicationThemeName = "Office2010Black";
        }

        private void Office2010Blue_Click(object sender, EventArgs e)
        {
            ThemeResolutionService.ApplicationThemeName = "Office2010Blue";
        }

        private void AboutBtn_Click(object sender, EventArgs e)
        {
            MessageBox.Show("\nVersion 1.0 in 2015.05", "About", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Only Mode gets a drop-down; the other entries keep the grid's default editor for their
        /// type.
        /// </summary>
        private void radPropertyGrid1_EditorRequired(object sender, PropertyGridEditorRequiredEventArgs e)
        {
            if (e.Item.Name == "Mode")
            {
                e.EditorType = typeof(PropertyGridDropDownListEditor);
            }
        }

        private void radPropertyGrid1_Edited(object sender, PropertyGridItemEditedEventArgs e)
        {
        }

        /// <summary>
        /// SelectedIndex follows the item order set in InitializeComponent, 0 = Pixel Art to 4 =
        /// LEGO Model. With no selection (-1), Pixel Art is activated without calling Show.
        /// </summary>
        private void TabList_ItemMouseClick(object sender, ListViewItemEventArgs e)
        {
            String DocumentWindowName;

            switch (this.TabList.SelectedIndex)
            {
                case 0:
                    this.PixelArt.Show();
                    DocumentWindowName = "PixelArt";
                    break;
                case 1:
                    this.PixelArtMask.Show();
                    DocumentWindowName = "PixelArtMask";
                    break;
                case 2:
                    this.ColorTransform.Show();
                    DocumentWindowName = "ColorTransform";
                    break;
                case 3:
                    this.AddBrick.Show();
                    DocumentWindowName = "AddBrick";
                    break;
                case 4:
                    this.LEGOModel.Show();
                    DocumentWindowName = "LEGOModel";
                    break;
                default:
                    DocumentWindowName = "PixelArt";
                    break;
            }

            DockWindow window;
            // The names in the switch are the windows' Name values, which the dock indexer looks
            // up.
            window = this.radDock[DocumentWindowName];
            if (window != null)
                this.radDock.ActiveWindow = window;
        }

        /// <summary>
        /// Pixel Art enables the edit tools and Run when an image exists; any other window disables
        /// them, Undo included. The grid shows LEGOStore, which can be edited, for the four image
        /// windows and StatStore, read-only, for LEGO Model. For the inspector, the grid keeps its
        /// last selection.
        /// </summary>
        private unsafe void radDock_ActiveWindowChanged(object sender, DockWindowEventArgs e)
        {
            if (this.radDock.ActiveWindow == radDock["PixelArt"])
            {
                this.radPropertyGrid1.SelectedObject = this.LEGOStore;
                this.radPropertyGrid1.ReadOnly = false;

                if (this.pixelImg != null)
                {
                    this.LEGOBtn.Enabled = true;
                    this.StrokeBtn.Enabled = true;
                    this.PaintBucketBtn.Enabled = true;
                    this.EraseBtn.Enabled = true;
                    this.RemoveBackgroundBtn.Enabled = true;
                    this.LoadMaskBtn.Enabled = true;
                    this.ResetBtn.Enabled = true;
                    // Undo comes back only if a snapshot is waiting.
                    if (this.back1 != null) this.UndoBtn.Enabled = true;
                }
               
            }
            else
            {
                if (this.pixelImg != null)
                {
                    this.LEGOBtn.Enabled = false;
                    this.StrokeBtn.Enabled = false;
                    this.PaintBucketBtn.Enabled = false;
                    this.EraseBtn.Enabled = false;
                    this.RemoveBackgroundBtn.Enabled = false;
                    this.LoadMaskBtn.Enabled = false;
                    this.ResetBtn.Enabled = false;
                    this.UndoBtn.Enabled = false;                                       
                }
            }
            if (this.radDock.ActiveWindow == radDock["PixelArtMask"])
            {
                this.radPropertyGrid1.SelectedObject = this.LEGOStore;
                this.radPropertyGrid1.ReadOnly = false;
            }

            if (this.radDock.ActiveWindow == radDock["ColorTransform"])
            {
                this.radPropertyGrid1.SelectedObject = this.LEGOStore;
                this.radPropertyGrid1.ReadOnly = false;
            }

            if (this.radDock.ActiveWindow == radDock["AddBrick"])
            {
                this.radPropertyGrid1.SelectedObject = this.LEGOStore;
                this.radPropertyGrid1.ReadOnly = false;
            }

            if (this.radDock.ActiveWindow == radDock["LEGOModel"])
            {
                this.radPropertyGrid1.SelectedObject = this.StatStore;
                this.radPropertyGrid1.ReadOnly = true;
            }
        }

        private void pixelartImg_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; for other data Effect is left unset, so DragDrop is
            // not raised.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.All;
        }

        private void pixelartImg_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends any stroke or erase drag, so MouseMove stops drawing.
            this.EraseOn = false;
            this.StrokeOn = false;
        }

        private unsafe void Form1_Load(object sender, EventArgs e)
        {
            // Must come first, because the grid is given LEGOStore on the next line.
            this.Initial_Store();
            this.radPropertyGrid1.SelectedObject = this.LEGOStore;

            this.LEGOWorker = new BackgroundWorker();
            this.LEGOWorker.DoWork += new DoWorkEventHandler(this.LEGOWorker_DoWork);
            this.LEGOWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.LEGOWorker_RunWorkerCompleted);

            // Memory from AllocHGlobal is not zeroed. The builder is set to a new value here,
            // LEGOPara is filled by DoWork before each Build, and LEGOStat is handed to Build and
            // read after the run.
            this.mBuilder = (LegoBuilder*)Marshal.AllocHGlobal(sizeof(LegoBuilder));
            *this.mBuilder = new LegoBuilder();
            this.LEGOPara = (_LEGOParametes*)Marshal.AllocHGlobal(sizeof(_LEGOParametes));
            this.LEGOStat = (_LEGOStatistics*)Marshal.AllocHGlobal(sizeof(_LEGOStatistics));
            // Makes the first successful run start the hosted viewer.
            firstTime = true;

            // Each tool button shows its cursor over the image: Cross for Stroke, Hand for Paint
            // Bucket, No for Erase and UpArrow for Remove Background.
            this.StrokeCursor = Cursors.Cross;
            this.PaintCursor = Cursors.Hand;
            this.EraseCursor = Cursors.No;
            this.RemoveCursor = Cursors.UpArrow;
        }

        /// <summary>
        /// Runs on the worker thread: reads the parameters from LEGOStore and touches no control.
        /// </summary>
        private unsafe void LEGOWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Mode is passed to the builder as its index in LegoBuilder.Modes.
            this.LEGOPara->Mode = Array.IndexOf(LegoBuilder.Modes, (string)this.LEGOStore["Mode"].Value);
            this.LEGOPara->Alpha = (float)this.LEGOStore["Alpha"].Value;
            this.LEGOPara->Wc = (float)this.LEGOStore["Wc"].Value;
            this.LEGOPara->Ws = (float)this.LEGOStore["Ws"].Value;
            this.LEGOPara->Wp = (float)this.LEGOStore["Wp"].Value;
            this.LEGOPara->Wo = (float)this.LEGOStore["Wo"].Value;
            this.LEGOPara->Wd = (float)this.LEGOStore["Wd"].Value;

            // Build reads pixelImgResult and pixelImgMask; Undo does not release these two while
            // the worker is busy for this reason.
            this.mBuilder->Build(this.pixelImgResult, this.pixelImgMask, this.LEGOPara, this.LEGOStat);
            // The pointers are copied here and shown by the completion handler on the UI thread.
            this.colorImg = this.mBuilder->colorImg;
            this.modifiedImg = this.mBuilder->modifiedImg;
        }

        private void radPropertyGrid1_EditorInitialized(object sender, PropertyGridItemEditorInitializedEventArgs e)
        {
            // Fills any drop-down editor the grid creates with the mode names; EditorRequired asks
            // for one only for Mode.
            PropertyGridDropDownListEditor editor = e.Editor as PropertyGridDropDownListEditor;
            if (editor != null)
            {
                editor.Items.AddRange(LegoBuilder.Modes);
            }
        }

        private void loadbtn_Click(object sender, EventArgs e)
        {
            // A cancelled dialog gives null and loads nothing.
            string file = AskImageFile();
            if (file != null)
                this.LoadImage(file);
        }

        /// <summary>
        /// The image file that the user picks, or null.
        /// </summary>
        private static string AskImageFile()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // The filter lists PNG, BMP, GIF and JPEG files under one entry.
            dialog.Filter = "Image files|*.png;*.bmp;*.gif;*.jpg";
            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
        }

        private void pixelartImg_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            // Only the first of several dropped files is loaded.
            this.LoadImage(files[0]);
        }

        /// <summary>
        /// pixelImg keeps the image as loaded (4 channels, BGRA) for Reset, which derives
        /// pixelImgResult and pixelImgMask from it.
        /// </summary>
        private unsafe void LoadImage(string file)
        {
            _IplImage* image = ReadImage(file);
            if (image == null)
                return;
            // Assigned before Reset, which derives the working images from pixelImg.
            this.pixelImg = image;
            this.ResetBtn_Click(this, EventArgs.Empty);
            // These two entries show read-only in the grid under ImageInfo.
            this.LEGOStore["Height"].Value = image->height;
            this.LEGOStore["Width"].Value = image->width;

            // The handler is called also when Pixel Art was active already, to enable the tools.
            this.PixelArt.Show();
            this.radDock.ActiveWindow = this.PixelArt;
            // The handler is also called when Pixel Art was already active, so that the tools are
            // enabled.
            this.radDock_ActiveWindowChanged(this.radDock, new DockWindowEventArgs(this.PixelArt));
        }

        /// <summary>
        /// Reads an image file as 4 channels, BGRA. A file that is not a readable image shows an
        /// error message and gives null.
        /// </summary>
        private static unsafe _IplImage* ReadImage(string file)
        {
            Bitmap bitmap;
            try
            {
                // A missing file or one GDI+ cannot decode ends up in the catch block.
                bitmap = new Bitmap(file);
            }
            catch (Exception)
            {
                MessageBox.Show("Can't read the image file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }
            CvSize size;
            size.width = bitmap.Width;
            size.height = bitmap.Height;
            _IplImage* image = OpenCV.cvCreateImage(size, 8, 4);
            // Locking as Format32bppArgb makes GDI+ convert any source format to B, G, R, A bytes,
            // which is the channel order of the 4-channel image.
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, size.width, size.height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            // The rows are copied one by one because the Bitmap stride and the image widthStep may
            // differ; each copy is 4 x width bytes, for example 120 bytes for a 30-pixel row.
            for (int y = 0; y < size.height; y++)
                Buffer.MemoryCopy((byte*)data.Scan0 + y * data.Stride, (byte*)image->imageData + y * image->widthStep, image->widthStep, 4 * size.width);
            bitmap.UnlockBits(data);
            bitmap.Dispose();
            return image;
        }

        private unsafe void savebtn_Click(object sender, EventArgs e)
        {
            // Without a loaded image there is no Pixel Art Bitmap to write.
            if (this.pixelImg == null)
            {
                MessageBox.Show("There is no Pixel Art image to save.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "PNG image|*.png";
            if (dialog.ShowDialog() == DialogResult.OK)
                this.SaveImage(dialog.FileName);
        }

        /// <summary>
        /// Writes the Pixel Art window's image: pixelImgResult with pixelImgMask as alpha.
        /// </summary>
        private void SaveImage(string file)
        {
            // Saving the displayed Bitmap keeps the mask as alpha, so removed pixels are
            // transparent in the PNG.
            this.pixelartImg.Image.Save(file, ImageFormat.Png);
        }

        private unsafe void LoadMaskBtn_Click(object sender, EventArgs e)
        {
            string file = AskImageFile();
            if (file != null)
                this.LoadMask(file);
        }

        /// <summary>
        /// The mask becomes 255 where the image is not black and 0 elsewhere. It must have the
        /// pixel art's size.
        /// </summary>
        private unsafe void LoadMask(string file)
        {
            _IplImage* image = ReadImage(file);
            if (image == null)
                return;
            // Load Mask is only enabled after an image is loaded, so pixelImg is set here.
            if (image->width != this.pixelImg->width || image->height != this.pixelImg->height)
            {
                MessageBox.Show("The mask must have the size of the Pixel Art image.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // The snapshot is taken after the size check, so a rejected file leaves the undo
            // history as it was.
            this.RestoreState(this.pixelImgMask);
            for (int y = 0; y < image->height; y++)
            {
                for (int x = 0; x < image->width; x++)
                {
                    // Each pixel's B, G and R are ORed, so a pixel with B=0, G=0, R=1 gives 255.
                    // Only pure black gives 0, and the file's alpha is ignored.
                    byte* bgra = (byte*)image->imageData + y * image->widthStep + 4 * x;
                    ((byte*)this.pixelImgMask->imageData)[y * this.pixelImgMask->widthStep + x] = (byte)((bgra[0] | bgra[1] | bgra[2]) != 0 ? 255 : 0);
                }
            }
            this.RefreshImg();
        }

        /// <summary>
        /// pixelImgResult and pixelImgMask go back to the loaded image: its B, G and R, and 255
        /// where its alpha is 128 or more. The undo history is emptied.
        /// </summary>
        private unsafe void ResetBtn_Click(object sender, EventArgs e)
        {
            // New images replace the working pair each time; the snapshots are dropped from the
            // history, since they may refer to images of an earlier file.
            CvSize size = OpenCV.cvGetSize(this.pixelImg);
            this.pixelImgResult = OpenCV.cvCreateImage(size, 8, 3);
            // CV_BGRA2BGR drops the alpha, leaving the colours as loaded.
            OpenCV.cvCvtColor(this.pixelImg, this.pixelImgResult, OpenCV.CV_BGRA2BGR);
            this.pixelImgMask = OpenCV.cvCreateImage(size, 8, 1);
            // Only the alpha channel is extracted, into the mask.
            OpenCV.cvSplit(this.pixelImg, null, null, null, this.pixelImgMask);
            // Alpha values above 127 become 255 and the rest 0; for example, 200 becomes 255 and
            // 100 becomes 0.
            OpenCV.cvThreshold(this.pixelImgMask, this.pixelImgMask, 127, 255, OpenCV.CV_THRESH_BINARY);

            this.back1 = null;
            this.back2 = null;
            this.UndoBtn.Enabled = false;
            this.RefreshImg();
        }

        /// <summary>
        /// The pixel under a mouse position in pixelartImg; false when it is outside the image.
        /// </summary>
        private unsafe bool PixelUnder(MouseEventArgs e, int* x, int* y)
        {
            // ImagePos and the bounds check both use pixelImgResult, which has the size of
            // pixelImg.
            this.ImagePos(x, y, e.X, e.Y, this.pixelImgResult, this.pixelartImg);
            return *x >= 0 && *y >= 0 && *x < this.pixelImgResult->width && *y < this.pixelImgResult->height;
        }

        /// <summary>
        /// Stroke and Erase start here, on the pixel under the cursor; a position outside the
        /// image is ignored.
        /// </summary>
        private unsafe void pixelartImg_MouseDown(object sender, MouseEventArgs e)
        {
            int x, y;
            if (this.pixelImg == null)
                return;
            if (!this.PixelUnder(e, &x, &y))
                return;

            if (this.StrokeBtn.ToggleState == ToggleState.On)
            {
                // One snapshot per drag, so a single Undo reverses the whole stroke rather than
                // one segment.
                this.RestoreState(this.pixelImgResult);
                this.StrokeOn = true;
            }
            else if (this.EraseBtn.ToggleState == ToggleState.On)
            {
                this.RestoreState(this.pixelImgMask);
                this.EraseOn = true;
            }
            // The drag starts at this pixel, so the first line segment runs from the pixel to
            // itself.
            this.lastX = x;
            this.lastY = y;
            // Draws the first pixel straight away; with neither Stroke nor Erase on, MouseMove
            // returns at once.
            this.pixelartImg_MouseMove(sender, e);
        }

        /// <summary>
        /// While a stroke or erase drag is on, every pixel from the last one reached to the one
        /// under the cursor is painted in ColorPicker's colour, or erased from the mask.
        /// </summary>
        private unsafe void pixelartImg_MouseMove(object sender, MouseEventArgs e)
        {
            int x, y;
            if (!this.StrokeOn && !this.EraseOn)
                return;
            if (!this.PixelUnder(e, &x, &y))
                return;

            Color color = this.ColorPicker.Value;
            // A line from the last pixel reached, 1 pixel thick and 4-connected, so a fast drag
            // leaves no gaps. Colours go in B, G, R order to match the image.
            if (this.StrokeOn)
                OpenCV.cvLine(this.pixelImgResult, new CvPoint(this.lastX, this.lastY), new CvPoint(x, y), new CvScalar(color.B, color.G, color.R), 1, 4, 0);
            else
                OpenCV.cvLine(this.pixelImgMask, new CvPoint(this.lastX, this.lastY), new CvPoint(x, y), new CvScalar(0), 1, 4, 0);
            // Only a position inside the image moves the end point, so after the cursor leaves and
            // re-enters, the next line joins the last pixel inside.
            this.lastX = x;
            this.lastY = y;
            this.RefreshImg();
        }

        /// <summary>
        /// Paint Bucket and Remove Background act on the area around the clicked pixel whose
        /// channels stay within ColorThreshold x 255 of the clicked pixel's in pixelImgResult; a negative
        /// threshold counts as 0.
        /// </summary>
        private unsafe void pixelartImg_MouseClick(object sender, MouseEventArgs e)
        {
            int x, y;
            bool paint = this.PaintBucketBtn.ToggleState == ToggleState.On;
            if (this.pixelImg == null || (!paint && this.RemoveBackgroundBtn.ToggleState != ToggleState.On))
                return;
            if (!this.PixelUnder(e, &x, &y))
                return;

            // The text is parsed in invariant culture to match the mask's format "F3". The default
            // 0.020 gives 0.02 x 255 = 5.1, so a neighbour joins the area when each of its B, G
            // and R differs from the clicked pixel's by at most 5.1.
            double range = Math.Max(0, double.Parse(this.ColorThreshold.Text, CultureInfo.InvariantCulture)) * 255;
            CvScalar diff = new CvScalar(range, range, range);
            if (paint)
            {
                Color color = this.ColorPicker.Value;
                this.RestoreState(this.pixelImgResult);
                // 4-connected fill; FIXED_RANGE compares each pixel with the clicked pixel rather
                // than with its neighbour, so colour cannot drift across a gradient.
                OpenCV.cvFloodFill(this.pixelImgResult, new CvPoint(x, y), new CvScalar(color.B, color.G, color.R), diff, diff, null, 4 | OpenCV.CV_FLOODFILL_FIXED_RANGE, null);
            }
            else
            {
                // The area is marked in a mask one pixel larger on each side, as cvFloodFill needs,
                // and then cleared from pixelImgMask.
                CvSize size = OpenCV.cvGetSize(this.pixelImgResult);
                size.width += 2;
                size.height += 2;
                _IplImage* area = OpenCV.cvCreateImage(size, 8, 1);
                OpenCV.cvSetZero(area);
                this.RestoreState(this.pixelImgMask);
                // MASK_ONLY leaves pixelImgResult unchanged, and (255 << 8) writes 255 into area
                // for each pixel that is reached.
                OpenCV.cvFloodFill(this.pixelImgResult, new CvPoint(x, y), new CvScalar(0), diff, diff, null, 4 | (255 << 8) | OpenCV.CV_FLOODFILL_FIXED_RANGE | OpenCV.CV_FLOODFILL_MASK_ONLY, area);
                // The ROI drops the one-pixel border, so area lines up with pixelImgMask and the
                // cvSet below clears exactly the filled pixels.
                OpenCV.cvSetImageROI(area, new CvRect(1, 1, size.width - 2, size.height - 2));
                OpenCV.cvSet(this.pixelImgMask, new CvScalar(0), area);
            }
            this.RefreshImg();
        }

        private void ExitButton_Click(object sender, EventArgs e)
        {
            // Ends the application's message loop from the ribbon's exit button.
            Application.Exit();
        }

    }
}
