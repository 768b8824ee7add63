// Stand-in for the DevExpress toolbars (XtraBars): a bar is a ToolStrip and its items are buttons.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class Bar : ToolStrip
    {
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>
    /// These arguments carry nothing, unlike DevExpress, whose ItemClickEventArgs gives the clicked
    /// Item and its Link.
    /// </summary>
    public class ItemClickEventArgs : EventArgs
    {
    }

    public class BarItem : ToolStripButton
    {
        public string Caption
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        public event ItemClickEventHandler ItemClick;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (ItemClick != null)
            {
                ItemClick(this, new ItemClickEventArgs());
            }
        }
    }

    public class PopupMenu : Component, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
