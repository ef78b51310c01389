// Stand-in for Telerik UI for WinForms: split container, list view, page view, label, colour box,
// masked edit box and waiting bar, each built on the WinForms control that does the same.
namespace Telerik.WinControls.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using Telerik.WinControls.Enumerations;

    public enum PageViewMode { Strip, Stack, Outlook, ExplorerBar, Backstage }

    public enum MaskType { None, DateTime, Numeric, Standard, Regex, IP, EMail }

    /// <summary>Sizing settings of a split panel; the stand-in docks its panels instead.</summary>
    public class SplitPanelSizeInfo
    {
        public SizeF AutoSizeScale { get; set; }
        public Size SplitterCorrection { get; set; }
        public Size AbsoluteSize { get; set; }
        public Docking.SplitPanelSizeMode SizeMode { get; set; }
    }

    /// <summary>The first SplitPanel fills, the second stands on the right behind a splitter.</summary>
    public class RadSplitContainer : Panel, ISupportInitialize
    {
        public RootElement RootElement { get; } = new RootElement();
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (!(e.Control is SplitPanel))
                return;
            if (this.Controls.IndexOf(e.Control) == 0)
            {
                e.Control.Dock = DockStyle.Fill;
                return;
            }
            e.Control.Dock = DockStyle.Right;
            Splitter splitter = new Splitter { Dock = DockStyle.Right };
            this.Controls.Add(splitter);
            this.Controls.SetChildIndex(splitter, 1);
        }
    }

    public class SplitPanel : Panel, ISupportInitialize
    {
        public SplitPanelSizeInfo SizeInfo { get; } = new SplitPanelSizeInfo();
        public RootElement RootElement { get; } = new RootElement();
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ListViewDataItemGroup
    {
        internal readonly ListViewGroup Group = new ListViewGroup();

        public ListViewDataItemGroup(string text)
        {
            this.Text = text;
        }

        public string Text { get { return this.Group.Header; } set { this.Group.Header = value; } }
    }

    public class ListViewDataItem
    {
        internal readonly ListViewItem Item = new ListViewItem();
        private ListViewDataItemGroup group;

        public ListViewDataItem(string text)
        {
            this.Text = text;
        }

        public string Text { get { return this.Item.Text; } set { this.Item.Text = value; } }
        public ListViewDataItemGroup Group { get { return this.group; } set { this.group = value; this.Item.Group = value.Group; } }
    }

    public class ListViewItemEventArgs : EventArgs
    {
        public ListViewItemEventArgs(ListViewDataItem item)
        {
            this.Item = item;
        }

        public ListViewDataItem Item { get; }
    }

    public delegate void ListViewItemEventHandler(object sender, ListViewItemEventArgs e);

    /// <summary>Items shown under their groups. A click raises ItemMouseClick with SelectedIndex the item's index.</summary>
    public class RadListView : ListView, ISupportInitialize
    {
        public RadListView()
        {
            this.View = View.Details;
            this.HeaderStyle = ColumnHeaderStyle.None;
            this.FullRowSelect = true;
            this.MultiSelect = false;
            this.Columns.Add("", 140);
            this.Items = new ItemList<ListViewDataItem>(item => base.Items.Add(item.Item));
            this.Groups = new ItemList<ListViewDataItemGroup>(group => base.Groups.Add(group.Group));
            this.MouseClick += (sender, e) =>
            {
                ListViewItem hit = this.GetItemAt(e.X, e.Y);
                for (int i = 0; i < this.Items.Count; i++)
                {
                    if (this.Items[i].Item == hit)
                    {
                        this.SelectedIndex = i;
                        this.ItemMouseClick?.Invoke(this, new ListViewItemEventArgs(this.Items[i]));
                    }
                }
            };
        }

        public event ListViewItemEventHandler ItemMouseClick;

        public new ItemList<ListViewDataItem> Items { get; }
        public new ItemList<ListViewDataItemGroup> Groups { get; }
        public int SelectedIndex { get; set; } = -1;
        public bool AllowEdit { get; set; }
        public bool AllowRemove { get; set; }
        public bool EnableCustomGrouping { get; set; }
        public bool EnableGrouping { get; set; }
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadPageView : TabControl, ISupportInitialize
    {
        public RadPageViewPage DefaultPage { get; set; }
        public RadPageViewPage SelectedPage { get { return (RadPageViewPage)this.SelectedTab; } set { this.SelectedTab = value; } }
        public PageViewMode ViewMode { get; set; }
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadPageViewPage : TabPage
    {
    }

    public class RadLabel : Label, ISupportInitialize
    {
        public RadLabel()
        {
            this.AutoSize = true;
        }

        public ContentAlignment ImageAlignment { get { return this.ImageAlign; } set { this.ImageAlign = value; } }
        public ContentAlignment TextAlignment { get { return this.TextAlign; } set { this.TextAlign = value; } }
        public TextImageRelation TextImageRelation { get; set; }
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// With MaskType Numeric, Text is the last number the box held, in Mask's format and the invariant
    /// culture; what is typed that is not a number shows until the box loses the focus, but is not the value.
    /// </summary>
    public class RadMaskedEditBox : TextBox, ISupportInitialize
    {
        private double value;
        private bool setting;

        public string Mask { get; set; }
        public MaskType MaskType { get; set; }
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }

        /// <remarks>While it is set, Text reads what the box shows, which TextBox's setter compares with the new text.</remarks>
        public override string Text
        {
            get { return this.MaskType == MaskType.Numeric && !this.setting ? this.value.ToString(this.Mask, CultureInfo.InvariantCulture) : base.Text; }
            set { this.setting = true; base.Text = value; this.setting = false; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            double number;
            if (double.TryParse(base.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && !double.IsNaN(number) && !double.IsInfinity(number))
                this.value = number;
            base.OnTextChanged(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            this.Text = this.Text;
        }
    }

    /// <summary>A swatch of Value along its top; a click there lets the user pick another colour.</summary>
    public class RadColorBox : Control, ISupportInitialize
    {
        private Color value;

        public Color Value { get { return this.value; } set { this.value = value; this.Invalidate(); } }
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Brush brush = new SolidBrush(this.value))
                e.Graphics.FillRectangle(brush, 0, 0, this.Width - 1, 24);
            e.Graphics.DrawRectangle(Pens.Gray, 0, 0, this.Width - 1, 24);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            using (ColorDialog dialog = new ColorDialog { Color = this.value })
                if (e.Y <= 24 && dialog.ShowDialog(this) == DialogResult.OK)
                    this.Value = dialog.Color;
        }
    }

    public class RadWaitingBar : ProgressBar, ISupportInitialize
    {
        public int WaitingSpeed { get { return this.MarqueeAnimationSpeed; } set { this.MarqueeAnimationSpeed = value; } }
        public WaitingBarStyles WaitingStyle { get; set; }
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
        public void StartWaiting() { this.Style = ProgressBarStyle.Marquee; }
        public void StopWaiting() { this.Style = ProgressBarStyle.Blocks; }
    }
}
