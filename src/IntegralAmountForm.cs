/*
 * Edits a table of points-to-amount entries per organization in a grid. On load it builds the
 * toolbar, loads every row from IntegralAmount into _dtMain, binds it to the grid and starts
 * read-only. The Edit button unlocks the grid and adds a row. Organizations are chosen through a
 * selection dialog, and a point value is checked against the other rows of the same organization.
 * Save drops rows with zero values, sends changed rows through IntegralAmount.Save and commits
 * them locally, while Cancel rolls _dtMain back to its last committed state.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Torvoza.Controls;
using Torvoza.Core;
using Torvoza.Eip;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using Torvoza.Fgs.Agent;
using Torvoza.Common;
using Torvoza.Plugin.Agent;
using PluginManager;

namespace Enhancement
{
    public partial class IntegralAmountForm : FormBill, IPlugin
    {
        #region 成员变量

        /// <summary>
        /// Created in ToolbarSetting; it must exist before SetControlsState runs, because that
        /// method uses it to update button states.
        /// </summary>
        ToolbarManager _BarManager = null;

        /// <summary>
        /// Table the grid is bound to and that every handler reads or edits; its AcceptChanges
        /// baseline is what Cancel restores and what GetChanges compares against on save.
        /// </summary>
        DataTable _dtMain = null;

        #endregion

        #region 基础方法
        public IntegralAmountForm()
        {
            InitializeComponent();
        }

        private void ToolbarSetting()
        {
            // 初始化工具 
            _BarManager = new ToolbarManager(barNavigation, this.imageList1, barStatus);
            _BarManager.InitToolbar(new ToolbarItems[]{ ToolbarItems.Modify,ToolbarItems.Save, ToolbarItems.Cancel,ToolbarItems.Exit },
                                   new ToolbarItems[] { ToolbarItems.Exit });


            _BarManager.GetBarItem(ToolbarItems.Save).ItemClick += new ItemClickEventHandler(ToolbarSave_Click);
            // The Modify button, relabeled Edit below, goes to ToolbarNew_Click, which both
            // unlocks the grid and starts a new row.
            _BarManager.GetBarItem(ToolbarItems.Modify).ItemClick += new ItemClickEventHandler(ToolbarNew_Click);
            _BarManager.GetBarItem(ToolbarItems.Cancel).ItemClick += new ItemClickEventHandler(ToolbarCancel_Click);


            _BarManager.GetBarItem(ToolbarItems.Modify).Caption = "编辑(&E)";
            // Edit is enabled only when the current user has the Modify right on IntegralAmount.
            _BarManager.SetBarItemAccessRight(ToolbarItems.Modify, AccessRightManager.IsHaveRight("IntegralAmount", "Modify"));
        }

        #endregion 基础方法
        #region 界面事件

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        private void IntegralAmountForm_Load(object sender, EventArgs e)
        {
            // Runs first because it creates _BarManager, which SetControlsState uses next.
            ToolbarSetting();

            SetControlsState(EditStatus.FormViewStatus);
            SetViewData();
        }

        /// <summary>
        /// 设置该窗体各个控件的状态
        /// </summary>
        private void SetControlsState(EditStatus state)
        {
            // Kept on the base form; Save and Cancel both set it back to view status.
            this.CurrentEditStatus = state;

            _BarManager.SetBarItemStatus(state);
            _BarManager.SetBarItemStatusByPost(true);
            if (state == EditStatus.FormViewStatus)
            {
                // View status locks the grid; any other status makes cells editable.
                gridView1.OptionsBehavior.Editable = false;
            }
            else
            {
                gridView1.OptionsBehavior.Editable = true;
            }
        }

        private void SetViewData()
        {
            _dtMain = IntegralAmount.SelectAll().Tables[0];

            devGridControl1.DataSource = _dtMain;

            gridView1.Columns["Integral"].Caption = "积分";
            gridView1.Columns["Amount"].Caption = "金额";
            gridView1.Columns["Organization"].Caption = "组织";
            // The column stays in the table though hidden: it holds the ID that the organization
            // picker writes and that both duplicate checks filter on.
            gridView1.Columns["OrganizationID"].Visible = false;
          
    

            RepositoryItemButtonEdit biBe = new RepositoryItemButtonEdit();
            // With the text editor hidden only the button is left, so Organization can be set only
            // through the dialog in biBe_ButtonClick.
            biBe.TextEditStyle = TextEditStyles.HideTextEditor;
            biBe.ButtonClick += new ButtonPressedEventHandler(biBe_ButtonClick);

            gridView1.Columns["Organization"].ColumnEdit = biBe;
        
            // Marks the loaded rows as unchanged, so a later Cancel and the GetChanges check on
            // save compare against the data as loaded.
            _dtMain.AcceptChanges();
        }

        /// <summary>
        /// 组织选择button
        /// </summary>
        void biBe_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            #region 显示组织左右列表
            SelectForm frm = new SelectForm();
            frm.FormID = "Organization";
            frm.Text = "选择组织";
            frm.FilterFieldID = "ID";
            frm.FilterTagID = "编号";
            // The dialog lists RightOrganization rows in OrderIndex order; the ID and Organization
            // of the chosen row are read below.
            frm.FilterTable = Generic.GetTableData("RightOrganization", "ID, Organization", "Order By OrderIndex ASC").Tables[0];

            frm.FieldList = new string[] { "Organization" };
            frm.FieldCaptionList = new string[] { "组织" };

            if (frm.ShowDialog() == DialogResult.OK)
            {
                DataRow dr = frm.DataRowReturn;

                // Looks for any row, the focused one included, with the chosen organization and
                // the focused row's Integral; e.g. choosing org 'A' for a row with Integral 100 is
                // refused if any row holds 'A' and 100.
                DataRow[] drArr = _dtMain.Select(string.Format("OrganizationID = '{0}' and Integral = '{1}' ", dr["ID"].ToString(), gridView1.GetFocusedRowCellValue("Integral")));

                if (drArr.Length>0)
                {
                    BusinessCommon.ShowMessage("重复的积分+组织","");
                }
                else
                {
                    // The shown name and the hidden ID are written together so the display and the
                    // key stay in step.
                    gridView1.SetFocusedRowCellValue("Organization", dr["Organization"].ToString());
                    gridView1.SetFocusedRowCellValue("OrganizationID", dr["ID"].ToString());
                }
            }
            // The dialog is closed and disposed whatever its result.
            frm.Close();
            frm.Dispose();
            #endregion
        }

        /// <summary>
        /// 新建
        /// </summary>
        private void ToolbarNew_Click(object sender, ItemClickEventArgs e)
        {
            SetControlsState(EditStatus.FormNewStatus);
            devGridControl1.Select();
            // Adding the row raises InitNewRow, which fills in its starting value.
            this.gridView1.NewRow();
        }


        /// <summary>
        /// 取消
        /// </summary>
        private void ToolbarCancel_Click(object sender, ItemClickEventArgs e)
        {
            if (XtraMessageBox.Show("是否撤消此次更改？", "提示",
                 MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Undoes edits, additions and deletions made since the last AcceptChanges in
                // SetViewData or a save.
                _dtMain.RejectChanges();
                SetControlsState(EditStatus.FormViewStatus);
            }
        }


        /// <summary>
        /// 保存
        /// </summary>
        private void ToolbarSave_Click(object sender, ItemClickEventArgs e)
        {
            // Pushes the value still in the active editor into the DataTable, so DeleteEmptyRow
            // and the change check see it.
            this.gridView1.PostEditor();
            this.gridView1.UpdateCurrentRow();

            DeleteEmptyRow(_dtMain);
            // Rows.Count still counts loaded rows marked deleted, so this stops the save only when
            // the table holds no rows at all.
            if (_dtMain.Rows.Count == 0)
            {
                BusinessCommon.ShowMessage("没有数据可保存！", "系统提示");

                return;
            }

            // GetChanges returns null when nothing was added, modified or deleted, and then no
            // save call is made.
            if (_dtMain.GetChanges() != null)
            {
                IntegralAmount.Save(_dtMain.DataSet);
            }

            SetControlsState(EditStatus.FormViewStatus);

            // Committing after the save keeps a later Cancel from rolling back saved rows and
            // removes deleted rows from the table.
            _dtMain.AcceptChanges();
            BusinessCommon.ShowMessage("保存成功！", "系统提示");
        }

        #endregion

        #region 编辑

        /// <summary>
        /// 创建新行 
        /// </summary>
        private void gridView1_InitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
        {
            // New rows start with Integral 0, with the cursor in that column so the value can be
            // typed at once.
            gridView1.FocusedColumn = this.gridView1.Columns["Integral"];
            gridView1.SetRowCellValue(e.RowHandle, "Integral", 0);
        }

        /// <summary>
        /// 积分不能重复
        /// </summary>
        private void gridView1_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            DataRow[] drArr;
            // Only edits to the Integral column are checked here.
            if (gridView1.FocusedColumn.FieldName == "Integral")
            {
                // Matches rows with the focused row's OrganizationID and the typed value as a
                // decimal; e.g. typing 100 in a row of org 'A' finds every row holding 'A' and
                // 100.
                drArr = _dtMain.Select(string.Format("OrganizationID = '{0}' and Integral = '{1}' ", gridView1.GetFocusedRowCellValue("OrganizationID"),ConvertService.ConvertToDecimal(e.Value) ));

                // The focused row is left out, so re-entering its own value passes; a match on any
                // other row rejects the edit with an error.
                if (drArr.Any(dr => dr != gridView1.GetFocusedDataRow()))
                {
                    e.Valid = false;
                    e.ErrorText = "积分不能重复！";
                }
                else
                {
                    e.Valid = true;
                }
            }
            
        }



  

        /// <summary>
        /// 删除空数据
        /// </summary>
        public static void DeleteEmptyRow(DataTable sourceDt)
        {
            // The loop runs backwards so that deleting a new row, which removes it, does not shift
            // rows not yet visited.
            for (int i = sourceDt.Rows.Count - 1; i >= 0; i--)
            {
                if (sourceDt.Rows[i].RowState != DataRowState.Deleted)
                {
                    // A row is deleted when its first or second column converts to zero; a loaded
                    // row stays marked deleted, so the save removes it from the table.
                    if (ConvertService.ConvertToDecimal(sourceDt.Rows[i][0])== 0 || ConvertService.ConvertToDecimal(sourceDt.Rows[i][1]) == 0)
                    {
                        sourceDt.Rows[i].Delete();
                    }
                }
            }
        }


        private void gridView1_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e)
        {

   
        }

        private void gridView1_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {

        }

        private void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
           
        }





        #endregion



        private void gridView1_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {

        }

    }
}
