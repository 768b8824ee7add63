// Stand-in for the host's back-office client framework (Torvoza.*): only the members this plug-in uses; host data comes from the host's database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Host;
using Regent.Common;
using Torvoza.Common;
using Torvoza.Core;

namespace Torvoza.Common
{
    public static class GlobalObject
    {
        /// <summary>
        /// The signed-in user.
        /// </summary>
        public static string UserID { get; set; }
    }

    public static class BusinessCommon
    {
        public static void ShowMessage(string text, string caption)
        {
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}

namespace Torvoza.Core
{
    public enum EditStatus
    {
        FormViewStatus,
        FormNewStatus
    }

    public static class ConvertService
    {
        public static decimal ConvertToDecimal(object value)
        {
            return value.ConvertToDecimal();
        }
    }
}

namespace Torvoza.Eip
{
    /// <summary>
    /// The signed-in user's rights, from the host's table UserRight.
    /// </summary>
    public static class AccessRightManager
    {
        public static bool IsHaveRight(string module)
        {
            return HostDatabase.Query("SELECT 1 FROM UserRight WHERE UserID = @p0 AND Module = @p1", GlobalObject.UserID, module).Rows.Count > 0;
        }

        public static bool IsHaveRight(string module, string right)
        {
            return HostDatabase.Query("SELECT 1 FROM UserRight WHERE UserID = @p0 AND Module = @p1 AND RightName = @p2", GlobalObject.UserID, module, right).Rows.Count > 0;
        }
    }
}

namespace Torvoza.Fgs.Agent
{
    public static class Generic
    {
        /// <summary>
        /// Runs "SELECT fields FROM table order" as it is given.
        /// </summary>
        public static DataSet GetTableData(string table, string fields, string order)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(HostDatabase.Query("SELECT " + fields + " FROM " + table + " " + order));
            return ds;
        }
    }
}

namespace Torvoza.Controls
{
    public enum ToolbarItems
    {
        Modify,
        Save,
        Cancel,
        Post,
        Exit
    }

    /// <summary>
    /// The base form of a bill: its toolbar, status bar, toolbar images and edit status.
    /// </summary>
    public class FormBill : XtraForm
    {
        protected ImageList imageList1 = new ImageList();
        protected PopupMenu popupMenuContext = new PopupMenu();
        protected Bar barNavigation = new Bar();
        protected Bar barStatus = new Bar();

        public FormBill()
        {
            barNavigation.Dock = DockStyle.Top;
            barStatus.Dock = DockStyle.Bottom;
            Controls.Add(barStatus);
            Controls.Add(barNavigation);
        }

        public EditStatus CurrentEditStatus { get; set; }
    }

    /// <summary>
    /// Puts the items on the toolbar and enables them by the edit status and the user's rights.
    /// </summary>
    public class ToolbarManager
    {
        private static readonly Dictionary<ToolbarItems, string> Captions = new Dictionary<ToolbarItems, string>
        {
            { ToolbarItems.Modify, "修改(&M)" },
            { ToolbarItems.Save, "保存(&S)" },
            { ToolbarItems.Cancel, "取消(&C)" },
            { ToolbarItems.Post, "审核(&P)" },
            { ToolbarItems.Exit, "退出(&X)" }
        };

        private Bar _Navigation;
        private ImageList _Images;
        private Bar _Status;
        private Dictionary<ToolbarItems, BarItem> _Items = new Dictionary<ToolbarItems, BarItem>();
        private ToolbarItems[] _AlwaysEnabled = new ToolbarItems[0];
        private List<ToolbarItems> _Denied = new List<ToolbarItems>();

        public ToolbarManager(Bar navigation, ImageList images, Bar status)
        {
            _Navigation = navigation;
            _Images = images;
            _Status = status;
        }

        /// <summary>
        /// Puts the items on the toolbar; the items of alwaysEnabled are enabled in every status.
        /// </summary>
        public void InitToolbar(ToolbarItems[] items, ToolbarItems[] alwaysEnabled)
        {
            _AlwaysEnabled = alwaysEnabled;
            foreach (ToolbarItems item in items)
            {
                BarItem barItem = new BarItem();
                barItem.Caption = Captions[item];
                barItem.Image = _Images.Images[item.ToString()];
                _Navigation.Items.Add(barItem);
                _Items[item] = barItem;
            }
            if (_Items.ContainsKey(ToolbarItems.Exit))
            {
                _Items[ToolbarItems.Exit].ItemClick += (sender, e) => _Navigation.FindForm().Close();
            }
        }

        public BarItem GetBarItem(ToolbarItems item)
        {
            return _Items[item];
        }

        /// <summary>
        /// Viewing enables Modify; editing enables Save and Cancel.
        /// </summary>
        public void SetBarItemStatus(EditStatus status)
        {
            bool editing = status != EditStatus.FormViewStatus;
            foreach (KeyValuePair<ToolbarItems, BarItem> item in _Items)
            {
                bool enabled = item.Key == ToolbarItems.Save || item.Key == ToolbarItems.Cancel ? editing : !editing;
                item.Value.Enabled = (enabled || Array.IndexOf(_AlwaysEnabled, item.Key) >= 0) && !_Denied.Contains(item.Key);
            }
            _Status.Items.Clear();
            _Status.Items.Add(editing ? "编辑" : "浏览");
        }

        /// <summary>
        /// An item whose right is missing stays disabled in every status.
        /// </summary>
        public void SetBarItemAccessRight(ToolbarItems item, bool hasRight)
        {
            _Denied.Remove(item);
            if (!hasRight)
            {
                _Denied.Add(item);
                _Items[item].Enabled = false;
            }
        }

        /// <summary>
        /// Enables the Post item, where the toolbar has one, when the bill may be posted.
        /// </summary>
        public void SetBarItemStatusByPost(bool canPost)
        {
            if (_Items.ContainsKey(ToolbarItems.Post))
            {
                _Items[ToolbarItems.Post].Enabled = canPost && !_Denied.Contains(ToolbarItems.Post);
            }
        }
    }

    public class DevGridControl : GridControl
    {
    }

    public class DevGridView : GridView
    {
        public bool AllowAddRow { get; set; }

        public bool AllowDeleteRow { get; set; }

        public bool AllowSetEditColumnColor { get; set; }

        public bool ShowDeleteMessage { get; set; }

        /// <summary>
        /// Appends a row to the bound table, focuses it and raises InitNewRow.
        /// </summary>
        public void NewRow()
        {
            if (!AllowAddRow)
            {
                return;
            }
            DataTable table = (DataTable)GridControl.DataSource;
            table.Rows.Add(table.NewRow());
            int rowHandle = GridControl.Rows.Count - 1;
            GridControl.CurrentCell = GridControl.Rows[rowHandle].Cells.Cast<DataGridViewCell>().First(cell => cell.Visible);
            RaiseInitNewRow(rowHandle);
        }
    }

    /// <summary>
    /// A picking dialog: lists FilterTable's FieldList under FieldCaptionList, filters it by
    /// FilterFieldID (labelled FilterTagID), and returns the chosen row in DataRowReturn.
    /// </summary>
    public class SelectForm : Form
    {
        private DataGridView _Grid = new DataGridView();

        public string FormID { get; set; }

        public string FilterFieldID { get; set; }

        public string FilterTagID { get; set; }

        public DataTable FilterTable { get; set; }

        public string[] FieldList { get; set; }

        public string[] FieldCaptionList { get; set; }

        public DataRow DataRowReturn { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            _Grid.Dock = DockStyle.Fill;
            _Grid.ReadOnly = true;
            _Grid.AutoGenerateColumns = false;
            _Grid.AllowUserToAddRows = false;
            _Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            for (int i = 0; i < FieldList.Length; i++)
            {
                _Grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = FieldList[i], HeaderText = FieldCaptionList[i] });
            }
            _Grid.DataSource = FilterTable.DefaultView;
            _Grid.CellDoubleClick += (sender, args) => Choose();

            TextBox filter = new TextBox { Width = 150 };
            filter.TextChanged += (sender, args) => FilterTable.DefaultView.RowFilter = string.Format("Convert({0}, 'System.String') LIKE '{1}%'", FilterFieldID, filter.Text.Replace("'", "''"));
            Button ok = new Button { Text = "确认(&O)" };
            ok.Click += (sender, args) => Choose();
            Button cancel = new Button { Text = "取消(&C)", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
            bar.Controls.AddRange(new Control[] { new Label { Text = FilterTagID, AutoSize = true, Margin = new Padding(3, 8, 3, 3) }, filter, ok, cancel });
            Controls.Add(_Grid);
            Controls.Add(bar);
            AcceptButton = ok;
            CancelButton = cancel;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 300);
            base.OnLoad(e);
        }

        private void Choose()
        {
            if (_Grid.CurrentRow != null)
            {
                DataRowReturn = ((DataRowView)_Grid.CurrentRow.DataBoundItem).Row;
                DialogResult = DialogResult.OK;
            }
        }
    }
}
