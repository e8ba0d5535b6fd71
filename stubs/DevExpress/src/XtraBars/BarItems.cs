// Stands in for DevExpress.XtraBars bar items (DevExpress.XtraBars.dll): an item with a caption and images that the
// ribbon shows as a WinForms button; ItemClick is raised when that button is clicked.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Svg;

namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }

    public class BarItemImageOptions
    {
        public SvgImage SvgImage { get; set; }
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
    }

    public class BarItem : Component
    {
        private readonly List<Button> _buttons = new List<Button>();
        private bool _enabled = true;

        public BarItem()
        {
            ImageOptions = new BarItemImageOptions();
        }

        public string Caption { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public BarItemImageOptions ImageOptions { get; private set; }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                foreach (var button in _buttons)
                    button.Enabled = value;
            }
        }

        public event ItemClickEventHandler ItemClick;

        // The button that shows this item in a ribbon page group.
        internal Button CreateButton()
        {
            // Only LargeImage or Image is drawn. An SvgImage set in ImageOptions shows nothing
            // here, unlike DevExpress, which renders it.
            var button = new Button
            {
                Text = Caption,
                Image = ImageOptions.LargeImage ?? ImageOptions.Image,
                TextImageRelation = TextImageRelation.ImageAboveText,
                Enabled = _enabled,
                AutoSize = true,
                MinimumSize = new Size(70, 60)
            };
            button.Click += (s, e) => ItemClick?.Invoke(this, new ItemClickEventArgs(this));
            _buttons.Add(button);
            return button;
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    /// <summary>
    /// Static and header items also become clickable buttons here, whereas DevExpress shows them as
    /// captions.
    /// </summary>
    public class BarStaticItem : BarItem
    {
    }

    public class BarHeaderItem : BarItem
    {
    }
}
