// Stands in for DevExpress.XtraEditors.Controls, .Mask and the editor enums (DevExpress.XtraEditors.dll): editor
// buttons, radio items, masks and the option values the designer code sets.
using System;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation
    {
        Default,
        MiddleCenter,
        MiddleLeft,
        MiddleRight
    }

    public enum RadioGroupItemsLayout
    {
        Default,
        Column,
        Flow
    }

    public enum RadioItemVertAlignment
    {
        Center,
        Top,
        Bottom
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType
    {
        None,
        /// <summary>
        /// Only None and RegEx exist here. DevExpress's MaskType also has Numeric, DateTime, Simple
        /// and other kinds.
        /// </summary>
        RegEx
    }

    public class MaskProperties
    {
        public string EditMask { get; set; }
        public MaskType MaskType { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder,
        Simple
    }

    public enum ButtonPredefines
    {
        Ellipsis,
        Glyph,
        Close,
        Combo
    }

    public enum EditValueChangedFiringMode
    {
        Default,
        Buffered
    }

    public class EditorButtonImageOptions
    {
        public ImageLocation Location { get; set; }
    }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
            ImageOptions = new EditorButtonImageOptions();
        }

        /// <summary>
        /// The toolTip argument is dropped, whereas DevExpress shows it as the button's tooltip.
        /// </summary>
        public EditorButton(EditorButtonImageOptions imageOptions, ButtonPredefines kind, object toolTip)
        {
            Kind = kind;
            ImageOptions = imageOptions;
        }

        public ButtonPredefines Kind { get; private set; }
        public EditorButtonImageOptions ImageOptions { get; private set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; private set; }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }
        public string Description { get; set; }
    }
}
