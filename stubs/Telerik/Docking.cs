// Stand-in for Telerik UI for WinForms: RadDock and its windows, built on WinForms tab controls.
namespace Telerik.WinControls.UI.Docking
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    public enum DockWindowCloseAction { Close, CloseAndDispose, Hide }

    public enum DockState { Docked, TabbedDocument, Hidden, AutoHide, Floating }

    public enum SplitPanelSizeMode { Auto, Absolute, Relative, Fill }

    public delegate void DockWindowEventHandler(object sender, DockWindowEventArgs e);

    public class DockWindowEventArgs : EventArgs
    {
        public DockWindowEventArgs(DockWindow window)
        {
            this.DockWindow = window;
        }

        public DockWindow DockWindow { get; }
    }

    /// <summary>A window shown as a tab of its strip. Close removes the tab; Show brings it back.</summary>
    public class DockWindow : TabPage
    {
        internal DockTabStrip Strip;

        public DockWindowCloseAction CloseAction { get; set; }
        public DockState PreviousDockState { get; set; }

        public new void Show()
        {
            if (!this.Strip.TabPages.Contains(this))
                this.Strip.TabPages.Add(this);
            this.Strip.Visible = true;
        }

        public void Close()
        {
            this.Strip.TabPages.Remove(this);
            this.Strip.Visible = this.Strip.TabCount > 0;
            if (this.CloseAction == DockWindowCloseAction.CloseAndDispose)
                this.Dispose();
        }
    }

    public class DocumentWindow : DockWindow
    {
    }

    public class ToolWindow : DockWindow
    {
        public ToolWindow()
        {
            this.CloseAction = DockWindowCloseAction.Hide;
        }

        public string Caption { get; set; }
    }

    /// <summary>Tabs of dock windows. Picking a tab activates its window; the tab's menu closes it.</summary>
    public class DockTabStrip : TabControl, ISupportInitialize
    {
        internal readonly List<DockWindow> Windows = new List<DockWindow>();

        public DockTabStrip()
        {
            this.Dock = DockStyle.Fill;
            this.ContextMenuStrip = new ContextMenuStrip();
            this.ContextMenuStrip.Items.Add("Close", null, (sender, e) => (this.SelectedTab as DockWindow)?.Close());
            this.SelectedIndexChanged += (sender, e) => this.Activate();
            this.MouseDown += (sender, e) => this.Activate();
        }

        public bool CanUpdateChildIndex { get; set; }
        public SplitPanelSizeInfo SizeInfo { get; } = new SplitPanelSizeInfo();
        public RootElement RootElement { get; } = new RootElement();
        /// <summary>
        /// ThemeName is only stored in this stub and changes nothing on screen, unlike Telerik,
        /// where setting it applies the named theme to the control.
        /// </summary>
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            DockWindow window = (DockWindow)e.Control;
            window.Strip = this;
            if (!this.Windows.Contains(window))
                this.Windows.Add(window);
        }

        private void Activate()
        {
            Control dock = this.Parent;
            while (dock != null && !(dock is RadDock))
                dock = dock.Parent;
            if (dock != null && this.IsHandleCreated && this.SelectedTab != null)
                ((RadDock)dock).ActiveWindow = (DockWindow)this.SelectedTab;
        }
    }

    public class ToolTabStrip : DockTabStrip
    {
    }

    public class DocumentTabStrip : DockTabStrip
    {
    }

    public class DocumentContainer : RadSplitContainer
    {
        public SplitPanelSizeInfo SizeInfo { get; } = new SplitPanelSizeInfo();
        public int SplitterWidth { get; set; }
    }

    /// <summary>Tool windows on the left, the document container filling the rest.</summary>
    public class RadDock : Panel, ISupportInitialize
    {
        private DockWindow activeWindow;

        public event DockWindowEventHandler ActiveWindowChanged;

        public DockWindow ActiveWindow
        {
            get { return this.activeWindow; }
            set
            {
                if (this.activeWindow == value)
                    return;
                this.activeWindow = value;
                if (value?.Strip != null)
                {
                    value.Show();
                    value.Strip.SelectedTab = value;
                }
                this.ActiveWindowChanged?.Invoke(this, new DockWindowEventArgs(value));
            }
        }

        /// <summary>The window of that Name, shown or hidden, or null.</summary>
        public DockWindow this[string name]
        {
            get
            {
                foreach (DockTabStrip strip in Strips(this))
                    foreach (DockWindow window in strip.Windows)
                        if (window.Name == name)
                            return window;
                return null;
            }
        }

        public DocumentContainer MainDocumentContainer { get; set; }
        public bool IsCleanUpTarget { get; set; }
        public int SplitterWidth { get; set; }
        public RootElement RootElement { get; } = new RootElement();
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is DocumentContainer)
            {
                e.Control.Dock = DockStyle.Fill;
                e.Control.BringToFront();
            }
            else
            {
                // Every added control except a document container is docked to the left here,
                // whatever its DockState, whereas Telerik places docked windows according to their
                // dock state.
                e.Control.Dock = DockStyle.Left;
                e.Control.SendToBack();
            }
        }

        private static IEnumerable<DockTabStrip> Strips(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is DockTabStrip)
                    yield return (DockTabStrip)child;
                foreach (DockTabStrip strip in Strips(child))
                    yield return strip;
            }
        }
    }
}
