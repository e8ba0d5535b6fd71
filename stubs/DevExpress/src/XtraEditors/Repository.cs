// Stands in for DevExpress.XtraEditors.Repository (DevExpress.XtraEditors.dll): an editor's Properties object;
// each setting is handed on to the WinForms control that the editor is.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Editor settings are handed on to the WinForms control passed in, or are only stored where no
    /// control property matches. Colours reach the control through AppearanceObject.Apply, which
    /// runs on each colour or Use change. Buttons added to a spin or combo editor are dropped.
    /// </summary>
    public class AppearanceOptions
    {
        private readonly Action _changed;
        private bool _useBackColor;
        private bool _useForeColor;

        internal AppearanceOptions(Action changed)
        {
            _changed = changed;
        }

        public bool UseBackColor
        {
            get { return _useBackColor; }
            set { _useBackColor = value; _changed(); }
        }

        public bool UseForeColor
        {
            get { return _useForeColor; }
            set { _useForeColor = value; _changed(); }
        }
    }

    // Colours of an editor or label; they reach the control once their Use option is on.
    public class AppearanceObject
    {
        private readonly Control _owner;
        private Color _backColor;
        private Color _foreColor;

        internal AppearanceObject(Control owner)
        {
            _owner = owner;
            Options = new AppearanceOptions(Apply);
        }

        public AppearanceOptions Options { get; private set; }

        public Color BackColor
        {
            get { return _backColor; }
            // Setting a colour here leaves UseBackColor as it was, so the control keeps its colour
            // until the option is turned on. DevExpress, by contrast, turns the Use option on when
            // the colour is set.
            set { _backColor = value; Apply(); }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; Apply(); }
        }

        private void Apply()
        {
            if (Options.UseBackColor && !_backColor.IsEmpty)
                _owner.BackColor = _backColor;
            if (Options.UseForeColor && !_foreColor.IsEmpty)
                _owner.ForeColor = _foreColor;
        }
    }

    public class RepositoryItem : ISupportInitialize
    {
        protected readonly Control Owner;

        internal RepositoryItem(Control owner)
        {
            Owner = owner;
            Appearance = new AppearanceObject(owner);
        }

        public AppearanceObject Appearance { get; private set; }
        public BorderStyles BorderStyle { get; set; }

        public event EventHandler EditValueChanged;

        internal void RaiseEditValueChanged(object sender)
        {
            EditValueChanged?.Invoke(sender, EventArgs.Empty);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        internal RepositoryItemTextEdit(TextBox owner) : base(owner)
        {
            Mask = new MaskProperties();
        }

        private TextBox Box
        {
            get { return (TextBox)Owner; }
        }

        public MaskProperties Mask { get; private set; }
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }

        public int MaxLength
        {
            get { return Box.MaxLength; }
            set { Box.MaxLength = value; }
        }

        public char PasswordChar
        {
            get { return Box.PasswordChar; }
            set { Box.PasswordChar = value; }
        }

        public bool ReadOnly
        {
            get { return Box.ReadOnly; }
            set { Box.ReadOnly = value; }
        }
    }

    public class EditorButtonCollection : List<EditorButton>
    {
        private readonly Action<EditorButton> _added;

        internal EditorButtonCollection(Action<EditorButton> added)
        {
            _added = added;
        }

        public new void AddRange(IEnumerable<EditorButton> buttons)
        {
            foreach (var button in buttons)
            {
                Add(button);
                _added(button);
            }
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        internal RepositoryItemButtonEdit(TextBox owner, Action<EditorButton> buttonAdded) : base(owner)
        {
            Buttons = new EditorButtonCollection(buttonAdded);
        }

        public EditorButtonCollection Buttons { get; private set; }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        internal RepositoryItemSpinEdit(TextBox owner) : base(owner, b => { })
        {
        }

        /// <summary>
        /// MinValue and MaxValue are only stored; nothing in this stub keeps the value within them,
        /// unlike the DevExpress spin editor.
        /// </summary>
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
    }

    public class ComboBoxItemCollection
    {
        private readonly ComboBox _owner;

        internal ComboBoxItemCollection(ComboBox owner)
        {
            _owner = owner;
        }

        public void AddRange(ICollection items)
        {
            foreach (var item in items)
                _owner.Items.Add(item);
        }
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        internal RepositoryItemComboBox(ComboBox owner) : base(owner)
        {
            Items = new ComboBoxItemCollection(owner);
            Buttons = new EditorButtonCollection(b => { });
        }

        public ComboBoxItemCollection Items { get; private set; }
        public EditorButtonCollection Buttons { get; private set; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        internal RepositoryItemCheckEdit(CheckBox owner) : base(owner)
        {
        }

        public string Caption
        {
            get { return Owner.Text; }
            set { Owner.Text = value; }
        }
    }

    public class RadioGroupItemCollection : List<RadioGroupItem>
    {
        private readonly Action _changed;

        internal RadioGroupItemCollection(Action changed)
        {
            _changed = changed;
        }

        public new void AddRange(IEnumerable<RadioGroupItem> items)
        {
            base.AddRange(items);
            _changed();
        }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        internal RepositoryItemRadioGroup(Control owner, Action itemsChanged) : base(owner)
        {
            Items = new RadioGroupItemCollection(itemsChanged);
        }

        public RadioGroupItemCollection Items { get; private set; }
        public RadioGroupItemsLayout ItemsLayout { get; set; }
        public RadioItemVertAlignment ItemVertAlignment { get; set; }

        public event EventHandler SelectedIndexChanged;

        internal void RaiseSelectedIndexChanged(object sender)
        {
            SelectedIndexChanged?.Invoke(sender, EventArgs.Empty);
        }
    }
}
