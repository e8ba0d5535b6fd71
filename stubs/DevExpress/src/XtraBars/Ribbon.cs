// Stands in for DevExpress.XtraBars.Ribbon (DevExpress.XtraBars.dll): the ribbon is a WinForms TabControl with one
// tab per page, each page showing its groups as captioned boxes of item buttons; RibbonForm is a plain Form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonQuickAccessToolbarLocation
    {
        Default,
        Above,
        Below,
        Hidden
    }

    public class RibbonForm : Form
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
    }

    public class RibbonStatusBar : Panel
    {
        public RibbonStatusBar()
        {
            BackColor = SystemColors.ControlDark;
        }

        public RibbonControl Ribbon { get; set; }
    }

    public class RibbonPageGroup : Component
    {
        public RibbonPageGroup()
        {
            ItemLinks = new List<BarItem>();
        }

        public List<BarItem> ItemLinks { get; private set; }
        public string Name { get; set; }
        public string Text { get; set; }
    }

    public class RibbonPage : Component
    {
        public RibbonPage()
        {
            Groups = new List<RibbonPageGroup>();
        }

        public List<RibbonPageGroup> Groups { get; private set; }
        public Image Image { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
    }

    public class RibbonControl : Control, ISupportInitialize
    {
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private bool _building;

        public RibbonControl()
        {
            Items = new List<BarItem>();
            Pages = new List<RibbonPage>();
            ExpandCollapseItem = new BarButtonItem();
            Controls.Add(_tabs);
            _tabs.SelectedIndexChanged += (s, e) =>
            {
                if (!_building)
                    SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        /// <summary>
        /// These options are only stored, and nothing here reads them. DevExpress applies them:
        /// ShowApplicationButton to the application button, ToolbarLocation to the quick access
        /// toolbar.
        /// </summary>
        public bool AutoHideEmptyItems { get; set; }
        public BarButtonItem ExpandCollapseItem { get; private set; }
        public List<BarItem> Items { get; private set; }
        public int MaxItemId { get; set; }
        public List<RibbonPage> Pages { get; private set; }
        public DefaultBoolean ShowApplicationButton { get; set; }
        public DefaultBoolean ShowExpandCollapseButton { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }
        public DefaultBoolean TransparentEditorsMode { get; set; }

        public event EventHandler SelectedPageChanged;

        public RibbonPage SelectedPage
        {
            get { return _tabs.SelectedIndex < 0 ? null : Pages[_tabs.SelectedIndex]; }
            set { _tabs.SelectedIndex = Pages.IndexOf(value); }
        }

        public void BeginInit()
        {
        }

        // Pages, groups and item links are all set by the time the form's designer code ends its init.
        public void EndInit()
        {
            // The tabs are built once, here, from Pages. Pages, groups or items added after
            // EndInit stay hidden until it runs again, whereas DevExpress shows them at once.
            _building = true;
            _tabs.TabPages.Clear();
            foreach (var page in Pages)
            {
                var tab = new TabPage(page.Text) { Name = page.Name };
                var flow = new FlowLayoutPanel { Dock = DockStyle.Fill };
                foreach (var group in page.Groups)
                {
                    var box = new GroupBox { Text = group.Text, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                    var buttons = new FlowLayoutPanel { AutoSize = true, Location = new Point(6, 18), WrapContents = false };
                    foreach (var item in group.ItemLinks)
                        buttons.Controls.Add(item.CreateButton());
                    box.Controls.Add(buttons);
                    flow.Controls.Add(box);
                }
                tab.Controls.Add(flow);
                _tabs.TabPages.Add(tab);
            }
            _building = false;
        }
    }
}
