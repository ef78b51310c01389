// Stand-in for Telerik UI for WinForms: the ribbon form, ribbon bar, its tabs, groups, buttons and start menu.
namespace Telerik.WinControls.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Telerik.WinControls.Enumerations;

    public class RadRibbonForm : Form, ISupportInitialize
    {
        public string ThemeName { get; set; }
        public RootElement RootElement { get; } = new RootElement();
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A title row with the start button, the text and the exit button, over one tab page per RibbonTab.</summary>
    public class RadRibbonBar : Control, ISupportInitialize
    {
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly Button startButton = new Button { Text = "File", Dock = DockStyle.Left, TextImageRelation = TextImageRelation.ImageBeforeText, AutoSize = true };
        private readonly Label title = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        private readonly ContextMenuStrip startMenu = new ContextMenuStrip();

        public RadRibbonBar()
        {
            this.Dock = DockStyle.Top;
            this.ExitButton.Text = "X";
            this.ExitButton.View.Dock = DockStyle.Right;
            this.ExitButton.View.MinimumSize = Size.Empty;
            Panel titleRow = new Panel { Dock = DockStyle.Top, Height = 28 };
            titleRow.Controls.AddRange(new Control[] { this.title, this.startButton, this.ExitButton.View });
            this.Controls.AddRange(new Control[] { this.tabs, titleRow });
            this.CommandTabs = new ItemList<RadItem>(item => this.tabs.TabPages.Add((TabPage)item.View));
            this.StartMenuItems = new ItemList<RadItem>(item => this.startMenu.Items.Add(((RadMenuItem)item).MenuItem));
            this.startButton.Click += (sender, e) => this.startMenu.Show(this.startButton, 0, this.startButton.Height);
        }

        public ItemList<RadItem> CommandTabs { get; }
        public ItemList<RadItem> StartMenuItems { get; }
        public RadButtonElement ExitButton { get; } = new RadButtonElement();
        public RadButtonElement OptionsButton { get; } = new RadButtonElement();
        public RadRibbonBarElement RibbonBarElement { get; } = new RadRibbonBarElement();
        public string ThemeName { get; set; }
        public Image StartButtonImage { get { return this.startButton.Image; } set { this.startButton.Image = value; } }
        public override string Text { get { return this.title.Text; } set { this.title.Text = value; } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadRibbonBarElement
    {
        public RadApplicationButtonElement ApplicationButtonElement { get; } = new RadApplicationButtonElement();
    }

    public class RadApplicationButtonElement
    {
        /// <summary>
        /// ShowTwoColumnDropDownMenu is only stored here, and the start menu is a single-column
        /// context menu, whereas Telerik shows its application menu in two columns when this is
        /// set.
        /// </summary>
        public bool ShowTwoColumnDropDownMenu { get; set; }
    }

    /// <summary>A tab page whose groups stand side by side.</summary>
    public class RibbonTab : RadItem
    {
        public RibbonTab() : base(new TabPage())
        {
            this.Host = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            this.View.Controls.Add(this.Host);
        }

        /// <summary>
        /// IsSelected is only stored here and selects no tab page, unlike Telerik, where setting it
        /// makes that ribbon tab the selected one.
        /// </summary>
        public bool IsSelected { get; set; }
    }

    /// <summary>A titled box whose items stand in a row, or in a column when Orientation is Vertical.</summary>
    public class RadRibbonBarGroup : RadItem
    {
        public RadRibbonBarGroup() : base(new GroupBox())
        {
            this.Host = new FlowLayoutPanel { Location = new Point(6, 18), AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false };
            EventHandler fit = (sender, e) => this.View.Size = new Size(Math.Max(this.Host.Width, TextRenderer.MeasureText(this.View.Text, this.View.Font).Width) + 12, this.Host.Height + 24);
            this.Host.SizeChanged += fit;
            this.View.TextChanged += fit;
            this.View.Controls.Add(this.Host);
        }

        public Orientation Orientation
        {
            get { return ((FlowLayoutPanel)this.Host).FlowDirection == FlowDirection.TopDown ? Orientation.Vertical : Orientation.Horizontal; }
            set { ((FlowLayoutPanel)this.Host).FlowDirection = value == Orientation.Vertical ? FlowDirection.TopDown : FlowDirection.LeftToRight; }
        }
    }

    public class RadRibbonBarButtonGroup : RadItem
    {
        public Padding Padding { get { return this.View.Padding; } set { this.View.Padding = value; } }
        public bool ShouldPaint { get; set; }
        public bool ShowBackColor { get; set; }
        public bool ShowBorder { get; set; }
    }

    /// <summary>A push button that raises Click when pressed while enabled.</summary>
    public class RadButtonElement : RadItem
    {
        public RadButtonElement() : this(new Button { AutoSize = true, MinimumSize = new Size(60, 60) })
        {
        }

        internal RadButtonElement(ButtonBase button) : base(button)
        {
            button.Click += (sender, e) => this.OnClick(e);
        }

        public override Image Image { get { return ((ButtonBase)this.View).Image; } set { ((ButtonBase)this.View).Image = value; } }
        public TextImageRelation TextImageRelation { get { return ((ButtonBase)this.View).TextImageRelation; } set { ((ButtonBase)this.View).TextImageRelation = value; } }
    }

    /// <summary>A button that stays pressed while On. Click is raised before the state flips.</summary>
    public class RadToggleButtonElement : RadButtonElement
    {
        public RadToggleButtonElement() : base(new CheckBox { Appearance = Appearance.Button, AutoCheck = false, AutoSize = true, MinimumSize = new Size(60, 60) })
        {
        }

        /// <summary>
        /// ReadOnly is stored, but OnClick below never checks it, so a click still flips the state;
        /// in Telerik a read-only toggle button keeps its state when clicked.
        /// </summary>
        public bool ReadOnly { get; set; }

        public ToggleState ToggleState
        {
            get { return ((CheckBox)this.View).Checked ? ToggleState.On : ToggleState.Off; }
            set { ((CheckBox)this.View).Checked = value == ToggleState.On; }
        }

        protected override void OnClick(EventArgs e)
        {
            if (!this.Enabled)
                return;
            base.OnClick(e);
            this.ToggleState = this.ToggleState == ToggleState.On ? ToggleState.Off : ToggleState.On;
        }
    }

    /// <summary>An entry of the start menu.</summary>
    public class RadMenuItem : RadItem
    {
        internal readonly ToolStripMenuItem MenuItem = new ToolStripMenuItem();

        public RadMenuItem() : base(null)
        {
            this.MenuItem.Click += (sender, e) => this.OnClick(e);
        }

        public override string Text { get { return this.MenuItem.Text; } set { this.MenuItem.Text = value; } }
        public override bool Enabled { get { return this.MenuItem.Enabled; } set { this.MenuItem.Enabled = value; } }
        public override Image Image { get { return this.MenuItem.Image; } set { this.MenuItem.Image = value; } }
    }
}
