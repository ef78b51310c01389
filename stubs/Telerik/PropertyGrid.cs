// Stand-in for Telerik UI for WinForms: RadPropertyGrid and RadPropertyStore, built on the WinForms PropertyGrid.
namespace Telerik.WinControls.UI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class PropertyStoreItem
    {
        private object value;

        public PropertyStoreItem(Type propertyType, string name, object value, string description, string category, bool readOnly = false)
        {
            this.PropertyType = propertyType;
            this.Name = name;
            this.value = value;
            this.Description = description;
            this.Category = category;
            this.ReadOnly = readOnly;
        }

        internal event EventHandler ValueChanged;

        public Type PropertyType { get; }
        public string Name { get; }
        public string Description { get; }
        public string Category { get; }
        public bool ReadOnly { get; }
        public object Value { get { return this.value; } set { this.value = value; this.ValueChanged?.Invoke(this, EventArgs.Empty); } }
    }

    /// <summary>Items found by name.</summary>
    public class RadPropertyStore : IEnumerable<PropertyStoreItem>
    {
        private readonly List<PropertyStoreItem> items = new List<PropertyStoreItem>();

        internal event EventHandler ValueChanged;

        public PropertyStoreItem this[string name] { get { return this.items.Find(item => item.Name == name); } }

        public void Add(PropertyStoreItem item)
        {
            this.items.Add(item);
            item.ValueChanged += (sender, e) => this.ValueChanged?.Invoke(sender, e);
        }

        public IEnumerator<PropertyStoreItem> GetEnumerator() { return this.items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return this.items.GetEnumerator(); }
    }

    /// <summary>An editor that offers Items as a drop-down.</summary>
    public class PropertyGridDropDownListEditor
    {
        public List<string> Items { get; } = new List<string>();
    }

    public class PropertyGridEditorRequiredEventArgs : EventArgs
    {
        internal PropertyGridEditorRequiredEventArgs(PropertyStoreItem item) { this.Item = item; }
        public PropertyStoreItem Item { get; }
        public Type EditorType { get; set; }
    }

    public class PropertyGridItemEditorInitializedEventArgs : EventArgs
    {
        internal PropertyGridItemEditorInitializedEventArgs(PropertyStoreItem item, object editor) { this.Item = item; this.Editor = editor; }
        public PropertyStoreItem Item { get; }
        public object Editor { get; }
    }

    public class PropertyGridItemEditedEventArgs : EventArgs
    {
        internal PropertyGridItemEditedEventArgs(PropertyStoreItem item) { this.Item = item; }
        public PropertyStoreItem Item { get; }
    }

    public delegate void PropertyGridEditorRequiredEventHandler(object sender, PropertyGridEditorRequiredEventArgs e);
    public delegate void PropertyGridItemEditorInitializedEventHandler(object sender, PropertyGridItemEditorInitializedEventArgs e);
    public delegate void PropertyGridItemEditedEventHandler(object sender, PropertyGridItemEditedEventArgs e);

    /// <summary>Shows a RadPropertyStore by category, with descriptions; items are edited in place.</summary>
    public class RadPropertyGrid : PropertyGrid, ISupportInitialize
    {
        private RadPropertyStore store;
        private bool readOnly;

        public event PropertyGridEditorRequiredEventHandler EditorRequired;
        public event PropertyGridItemEditorInitializedEventHandler EditorInitialized;
        public event PropertyGridItemEditedEventHandler Edited;

        public new RadPropertyStore SelectedObject
        {
            get { return this.store; }
            set
            {
                if (this.store != null)
                    this.store.ValueChanged -= this.StoreValueChanged;
                this.store = value;
                if (value != null)
                    value.ValueChanged += this.StoreValueChanged;
                base.SelectedObject = value == null ? null : new StoreView(this, value);
            }
        }

        /// <summary>While set, no item can be edited.</summary>
        public bool ReadOnly { get { return this.readOnly; } set { this.readOnly = value; this.SelectedObject = this.store; } }
        /// <summary>
        /// EnableSorting and SortOrder are only stored here, so rows keep the order the WinForms
        /// PropertyGrid gives them, whereas Telerik sorts its items by these settings.
        /// </summary>
        public bool EnableSorting { get; set; }
        public SortOrder SortOrder { get; set; }
        /// <summary>
        /// ThemeName is only stored here, unlike Telerik, where it applies the named theme.
        /// </summary>
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }

        private void StoreValueChanged(object sender, EventArgs e)
        {
            this.Refresh();
        }

        private class StoreView : CustomTypeDescriptor
        {
            private readonly PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);

            public StoreView(RadPropertyGrid grid, RadPropertyStore store)
            {
                foreach (PropertyStoreItem item in store)
                    this.properties.Add(new ItemDescriptor(grid, item));
            }

            public override PropertyDescriptorCollection GetProperties() { return this.properties; }
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) { return this.properties; }
            public override object GetPropertyOwner(PropertyDescriptor pd) { return this; }
        }

        /// <summary>One item as the grid shows it. Its converter offers the choices of a drop-down editor.</summary>
        private class ItemDescriptor : PropertyDescriptor
        {
            private readonly RadPropertyGrid grid;
            private readonly PropertyStoreItem item;
            private TypeConverter converter;

            public ItemDescriptor(RadPropertyGrid grid, PropertyStoreItem item)
                : base(item.Name, new Attribute[] { new CategoryAttribute(item.Category), new DescriptionAttribute(item.Description) })
            {
                this.grid = grid;
                this.item = item;
            }

            public override Type ComponentType { get { return typeof(StoreView); } }
            public override bool IsReadOnly { get { return this.item.ReadOnly || this.grid.ReadOnly; } }
            public override Type PropertyType { get { return this.item.PropertyType; } }

            public override TypeConverter Converter
            {
                get
                {
                    // In this stub EditorRequired is raised only once per item, the first time the
                    // grid asks for its converter, and the chosen converter is kept. Telerik
                    // raises it each time an item is about to be edited, so a handler there can
                    // pick another editor later.
                    if (this.converter == null)
                    {
                        PropertyGridEditorRequiredEventArgs required = new PropertyGridEditorRequiredEventArgs(this.item);
                        this.grid.EditorRequired?.Invoke(this.grid, required);
                        this.converter = base.Converter;
                        if (required.EditorType == typeof(PropertyGridDropDownListEditor))
                        {
                            PropertyGridDropDownListEditor editor = new PropertyGridDropDownListEditor();
                            this.grid.EditorInitialized?.Invoke(this.grid, new PropertyGridItemEditorInitializedEventArgs(this.item, editor));
                            this.converter = new ChoiceConverter(editor.Items);
                        }
                    }
                    return this.converter;
                }
            }

            public override bool CanResetValue(object component) { return false; }
            public override object GetValue(object component) { return this.item.Value; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }

            public override void SetValue(object component, object value)
            {
                this.item.Value = value;
                this.grid.Edited?.Invoke(this.grid, new PropertyGridItemEditedEventArgs(this.item));
            }
        }

        private class ChoiceConverter : StringConverter
        {
            private readonly List<string> choices;

            public ChoiceConverter(List<string> choices) { this.choices = choices; }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) { return new StandardValuesCollection(this.choices); }
        }
    }
}
