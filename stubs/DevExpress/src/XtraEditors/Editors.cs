// Stands in for the DevExpress.XtraEditors controls (DevExpress.XtraEditors.dll): each editor is the WinForms
// control that does the same work (TextBox, ComboBox, CheckBox, radio buttons, Label, GroupBox, Panel, Button),
// with the Properties, EditValue, ToolTip and events the forms use.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    internal static class ToolTips
    {
        private static readonly ToolTip Tip = new ToolTip();

        internal static void Set(Control control, string text)
        {
            Tip.SetToolTip(control, text);
        }
    }

    public class TextEdit : TextBox
    {
        private readonly RepositoryItemTextEdit _properties;
        private string _toolTip;

        public TextEdit()
        {
            _properties = CreateProperties();
        }

        internal virtual RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemTextEdit(this);
        }

        public RepositoryItemTextEdit Properties
        {
            get { return _properties; }
        }

        /// <summary>
        /// EditValue is the text here: setting 5 reads back as the string "5", and null reads back
        /// as an empty string. DevExpress returns the object that was set.
        /// </summary>
        public virtual object EditValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value, CultureInfo.CurrentCulture); }
        }

        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; ToolTips.Set(this, value); }
        }

        public event EventHandler EditValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            _properties.RaiseEditValueChanged(this);
        }

        // A RegEx mask refuses a typed character that would make the whole text stop matching it.
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            var mask = _properties.Mask;
            if (e.Handled || char.IsControl(e.KeyChar) || mask.MaskType != MaskType.RegEx || string.IsNullOrEmpty(mask.EditMask))
                return;
            var text = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, e.KeyChar.ToString());
            // Only whole matches pass. With the mask \d{3}, a first typed "1" is refused because
            // it does not match ^(?:\d{3})$, though DevExpress accepts such partial input. Pasted
            // text is not checked here.
            if (!Regex.IsMatch(text, "^(?:" + mask.EditMask + ")$"))
                e.Handled = true;
        }
    }

    public class ButtonEdit : TextEdit
    {
        internal override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemButtonEdit(this, AddButton);
        }

        public new RepositoryItemButtonEdit Properties
        {
            get { return (RepositoryItemButtonEdit)base.Properties; }
        }

        public event ButtonPressedEventHandler ButtonClick;

        // Each editor button is a small WinForms button at the right edge of the text box.
        private void AddButton(EditorButton editorButton)
        {
            // Every button shows "..." whatever its Kind. DevExpress draws the glyph of that Kind,
            // such as a cross for Close.
            var button = new Button { Text = "...", Dock = DockStyle.Right, Width = 24, Cursor = Cursors.Default };
            button.Click += (s, e) => ButtonClick?.Invoke(this, new ButtonPressedEventArgs(editorButton));
            Controls.Add(button);
        }
    }

    public class SpinEdit : TextEdit
    {
        internal override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemSpinEdit(this);
        }

        public new RepositoryItemSpinEdit Properties
        {
            get { return (RepositoryItemSpinEdit)base.Properties; }
        }

        // The value is kept between MinValue and MaxValue when the editor is left.
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            decimal value;
            // Clamping runs only when MaxValue is above 0. With a range of 1 to 10, a typed 25
            // becomes 10, but with MaxValue 0 nothing is clamped. Unlike DevExpress, this editor
            // has no spin buttons.
            if (Properties.MaxValue > 0 && decimal.TryParse(Text, out value))
                Text = Math.Min(Math.Max(value, Properties.MinValue), Properties.MaxValue).ToString(CultureInfo.CurrentCulture);
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        private string _toolTip;

        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox(this);
        }

        public RepositoryItemComboBox Properties { get; private set; }

        public object EditValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value, CultureInfo.CurrentCulture); }
        }

        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; ToolTips.Set(this, value); }
        }

        // No item selected means no text, also when the text was typed.
        public new object SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                base.SelectedItem = value;
                if (value == null)
                    Text = string.Empty;
            }
        }

        public event EventHandler EditValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit(this);
            AutoSize = true;
        }

        public RepositoryItemCheckEdit Properties { get; private set; }
    }

    // Radio buttons, one per item, in a row (Flow layout) or a column; the first item is selected once the items are set.
    public class RadioGroup : Panel
    {
        private readonly FlowLayoutPanel _panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
        private int _selectedIndex = -1;
        private string _toolTip;

        public RadioGroup()
        {
            Properties = new RepositoryItemRadioGroup(this, BuildItems);
            Controls.Add(_panel);
        }

        public RepositoryItemRadioGroup Properties { get; private set; }

        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; ToolTips.Set(this, value); }
        }

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value == _selectedIndex)
                    return;
                _selectedIndex = value;
                for (var i = 0; i < _panel.Controls.Count; i++)
                    ((RadioButton)_panel.Controls[i]).Checked = i == value;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                Properties.RaiseSelectedIndexChanged(this);
                Properties.RaiseEditValueChanged(this);
            }
        }

        protected override void OnCreateControl()
        {
            _panel.FlowDirection = Properties.ItemsLayout == RadioGroupItemsLayout.Flow ? FlowDirection.LeftToRight : FlowDirection.TopDown;
            base.OnCreateControl();
        }

        private void BuildItems()
        {
            _panel.Controls.Clear();
            foreach (var item in Properties.Items)
            {
                var radio = new RadioButton { Text = item.Description, AutoSize = true, Margin = new Padding(2, 2, 6, 0) };
                var index = _panel.Controls.Count;
                radio.CheckedChanged += (s, e) =>
                {
                    if (radio.Checked)
                        SelectedIndex = index;
                };
                _panel.Controls.Add(radio);
            }
            // Item 0 is checked with _selectedIndex already 0, so no SelectedIndexChanged is
            // raised. DevExpress selects no item until EditValue matches one.
            if (Properties.Items.Count > 0)
            {
                _selectedIndex = 0;
                ((RadioButton)_panel.Controls[0]).Checked = true;
            }
        }
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            Appearance = new AppearanceObject(this);
            AutoSize = true;
        }

        public AppearanceObject Appearance { get; private set; }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        // Lays out a control added at run time, so Mono shows the scroll bars of a scrolling child.
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.PerformLayout();
        }

        public new BorderStyles BorderStyle
        {
            // Simple is stored as FixedSingle and reads back as Default, unlike DevExpress, which
            // returns the style that was set.
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class SimpleButton : Button
    {
        private string _toolTip;

        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; ToolTips.Set(this, value); }
        }
    }
}
