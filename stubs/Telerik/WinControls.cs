// Stand-in for Telerik UI for WinForms: the common types that Pixel2Brick uses, built on WinForms.
namespace Telerik.WinControls
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public enum ElementVisibility { Visible, Hidden, Collapsed }

    /// <summary>Settings of a control's root element that only change its looks.</summary>
    public class RootElement
    {
        public Size MinSize { get; set; }
        public bool ApplyShapeToControl { get; set; }
    }

    public static class ThemeResolutionService
    {
        private static string applicationThemeName;

        /// <summary>"Office2010Black" gives the open windows a dark look, any other name a blue one.</summary>
        public static string ApplicationThemeName
        {
            get { return applicationThemeName; }
            set
            {
                applicationThemeName = value;
                bool dark = value == "Office2010Black";
                // Only forms open when the name is set are recoloured here, and forms or controls
                // created later keep their default colours, unlike Telerik, where the application
                // theme also applies to controls created afterwards.
                foreach (Form form in Application.OpenForms)
                    Apply(form, dark ? Color.FromArgb(64, 64, 64) : Color.FromArgb(213, 228, 242), dark ? Color.White : Color.Black);
            }
        }

        private static void Apply(Control control, Color back, Color fore)
        {
            control.BackColor = back;
            control.ForeColor = fore;
            foreach (Control child in control.Controls)
                Apply(child, back, fore);
        }
    }

    /// <summary>An element of a ribbon or menu, shown by a WinForms control (View) that holds its children.</summary>
    public class RadItem : Component
    {
        internal readonly Control View;
        internal Control Host;

        public RadItem() : this(new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false })
        {
        }

        internal RadItem(Control view)
        {
            this.View = this.Host = view;
            this.Items = new ItemList<RadItem>(item => this.Host.Controls.Add(item.View));
        }

        public event EventHandler Click;

        public ItemList<RadItem> Items { get; }
        public string Name { get; set; }
        public string AccessibleDescription { get; set; }
        public string AccessibleName { get; set; }
        /// <summary>
        /// This stub only stores the value, so Hidden or Collapsed leaves View shown, unlike
        /// Telerik, where both hide the item and Collapsed also frees its space.
        /// </summary>
        public ElementVisibility Visibility { get; set; }
        public ContentAlignment ImageAlignment { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public string ToolTipText { get; set; }
        public virtual string Text { get { return this.View.Text; } set { this.View.Text = value; } }
        public virtual bool Enabled { get { return this.View.Enabled; } set { this.View.Enabled = value; } }
        public virtual Image Image { get; set; }

        protected virtual void OnClick(EventArgs e)
        {
            if (this.Enabled)
                this.Click?.Invoke(this, e);
        }
    }

    /// <summary>A list that hands each item added to its owner, to be shown.</summary>
    public class ItemList<T> : Collection<T>
    {
        private readonly Action<T> added;

        internal ItemList(Action<T> added)
        {
            this.added = added;
        }

        public void AddRange(T[] items)
        {
            foreach (T item in items)
                this.Add(item);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            this.added(item);
        }
    }
}

namespace Telerik.WinControls.Enumerations
{
    public enum ToggleState { Off, On, Indeterminate }

    public enum WaitingBarStyles { Indeterminate, Throbber, Dash }
}

namespace Telerik.WinControls.Themes
{
    public class Office2010BlackTheme : System.ComponentModel.Component
    {
    }

    public class Office2010BlueTheme : System.ComponentModel.Component
    {
    }
}
