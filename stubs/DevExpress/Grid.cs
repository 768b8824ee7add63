// Stand-in for the DevExpress grid (XtraGrid): a GridControl is a DataGridView bound to a DataTable, and its GridView works on it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            MultiSelect = false;
        }

        public BaseView MainView { get; set; }

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

        public new object DataSource
        {
            get
            {
                return base.DataSource;
            }
            set
            {
                // One column a field of the table, named after the field.
                GridView view = MainView as GridView;
                Columns.Clear();
                // The source is cast to DataTable, so a DataView, a DataSet or null throws here,
                // unlike DevExpress, which binds any list source. Each assignment also rebuilds
                // the columns, dropping captions, visibility and editors set before.
                foreach (DataColumn field in ((DataTable)value).Columns)
                {
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                    column.Name = column.DataPropertyName = column.HeaderText = field.ColumnName;
                    // AllowSort is read only while binding here, so changing it afterwards has no
                    // effect, unlike DevExpress, where it applies at once.
                    column.SortMode = view != null && !view.OptionsCustomization.AllowSort ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic;
                    Columns.Add(column);
                }
                base.DataSource = value;
            }
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        internal GridColumn(DataGridViewColumn column)
        {
            Column = column;
        }

        internal DataGridViewColumn Column { get; private set; }

        public string FieldName
        {
            get
            {
                return Column.DataPropertyName;
            }
        }

        public string Caption
        {
            get
            {
                return Column.HeaderText;
            }
            set
            {
                Column.HeaderText = value;
            }
        }

        public bool Visible
        {
            get
            {
                return Column.Visible;
            }
            set
            {
                Column.Visible = value;
            }
        }

        public RepositoryItem ColumnEdit
        {
            get
            {
                return Column.Tag as RepositoryItem;
            }
            set
            {
                // A button editor shows the cell as a button that raises the item's ButtonClick.
                if (value is RepositoryItemButtonEdit && !(Column is DataGridViewButtonColumn))
                {
                    DataGridViewButtonColumn button = new DataGridViewButtonColumn();
                    button.Name = Column.Name;
                    button.DataPropertyName = FieldName;
                    button.HeaderText = Caption;
                    DataGridView grid = Column.DataGridView;
                    int index = Column.Index;
                    grid.Columns.RemoveAt(index);
                    grid.Columns.Insert(index, button);
                    Column = button;
                }
                Column.Tag = value;
            }
        }
    }

    public class GridColumnCollection
    {
        private DataGridView _Grid;

        internal GridColumnCollection(DataGridView grid)
        {
            _Grid = grid;
        }

        public GridColumn this[string fieldName]
        {
            get
            {
                foreach (DataGridViewColumn column in _Grid.Columns)
                {
                    if (string.Equals(column.DataPropertyName, fieldName, StringComparison.OrdinalIgnoreCase))
                    {
                        return new GridColumn(column);
                    }
                }
                return null;
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public enum ShowFilterPanelMode
    {
        Default,
        Never
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
    }

    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

    public class FocusedColumnChangedEventArgs : EventArgs
    {
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    /// <summary>
    /// These arguments carry nothing, unlike DevExpress, whose cell value event arguments give the
    /// RowHandle, Column and Value.
    /// </summary>
    public class CellValueChangedEventArgs : EventArgs
    {
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);

    public class InitNewRowEventArgs : EventArgs
    {
        public InitNewRowEventArgs(int rowHandle)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; private set; }
    }

    /// <summary>
    /// The option groups of a view (behaviour, customization, navigation, selection, view).
    /// </summary>
    public class GridOptions
    {
        /// <summary>
        /// Only OptionsBehavior.Editable and OptionsCustomization.AllowSort are read in this stub,
        /// and every other setting is stored without effect, unlike DevExpress, where
        /// ShowGroupPanel, ShowFooter and the rest change the view.
        /// </summary>
        public bool Editable = true;
        public EditorShowMode EditorShowMode;
        public bool FocusLeaveOnTab;
        public bool AllowFilter = true;
        public bool AllowSort = true;
        public bool EnterMoveNextColumn;
        public bool UseTabKey = true;
        public bool InvertSelection;
        public bool ColumnAutoWidth = true;
        public bool ShowFooter;
        public bool ShowGroupPanel = true;
        public ShowFilterPanelMode ShowFilterPanelMode;
    }

    public class GridView : BaseView
    {
        private GridControl _GridControl;
        private int _FocusedRow = -1;
        private int _FocusedColumn = -1;

        public GridOptions OptionsBehavior { get; } = new GridOptions();

        public GridOptions OptionsCustomization { get; } = new GridOptions();

        public GridOptions OptionsNavigation { get; } = new GridOptions();

        public GridOptions OptionsSelection { get; } = new GridOptions();

        public GridOptions OptionsView { get; } = new GridOptions();

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        public event FocusedColumnChangedEventHandler FocusedColumnChanged;

        public event CellValueChangedEventHandler CellValueChanging;

        public event CellValueChangedEventHandler CellValueChanged;

        public event InitNewRowEventHandler InitNewRow;

        public event BaseContainerValidateEditorEventHandler ValidatingEditor;

        public GridControl GridControl
        {
            get
            {
                return _GridControl;
            }
            set
            {
                _GridControl = value;
                value.CurrentCellChanged += Grid_CurrentCellChanged;
                value.CellValidating += Grid_CellValidating;
                // A read-only view opens no editor and presses no cell button.
                value.CellBeginEdit += (sender, e) => e.Cancel = !OptionsBehavior.Editable;
                value.CellContentClick += (sender, e) =>
                {
                    // The sender of the button click is the GridView here, unlike DevExpress,
                    // where it is the in-place ButtonEdit editor.
                    RepositoryItemButtonEdit edit = e.ColumnIndex < 0 ? null : value.Columns[e.ColumnIndex].Tag as RepositoryItemButtonEdit;
                    if (edit != null && e.RowIndex >= 0 && OptionsBehavior.Editable)
                    {
                        edit.RaiseButtonClick(this);
                    }
                };
                value.CurrentCellDirtyStateChanged += (sender, e) => Raise(CellValueChanging);
                value.CellValueChanged += (sender, e) => Raise(CellValueChanged);
            }
        }

        public GridColumnCollection Columns
        {
            get
            {
                return new GridColumnCollection(GridControl);
            }
        }

        public GridColumn FocusedColumn
        {
            get
            {
                return GridControl.CurrentCell == null ? null : new GridColumn(GridControl.CurrentCell.OwningColumn);
            }
            set
            {
                if (GridControl.CurrentRow != null)
                {
                    GridControl.CurrentCell = GridControl.CurrentRow.Cells[value.Column.Index];
                }
            }
        }

        private DataRowView FocusedRowView
        {
            get
            {
                return GridControl.CurrentRow == null ? null : GridControl.CurrentRow.DataBoundItem as DataRowView;
            }
        }

        public object GetFocusedRowCellValue(string fieldName)
        {
            DataRowView row = FocusedRowView;
            return row == null ? null : row[fieldName];
        }

        public void SetFocusedRowCellValue(string fieldName, object value)
        {
            SetRowCellValue(GridControl.CurrentRow.Index, fieldName, value);
        }

        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            ((DataRowView)GridControl.Rows[rowHandle].DataBoundItem)[fieldName] = value;
        }

        public DataRow GetFocusedDataRow()
        {
            DataRowView row = FocusedRowView;
            return row == null ? null : row.Row;
        }

        public bool PostEditor()
        {
            return GridControl.EndEdit();
        }

        public void UpdateCurrentRow()
        {
            GridControl.BindingContext[GridControl.DataSource].EndCurrentEdit();
        }

        protected void RaiseInitNewRow(int rowHandle)
        {
            if (InitNewRow != null)
            {
                InitNewRow(this, new InitNewRowEventArgs(rowHandle));
            }
        }

        private void Raise(CellValueChangedEventHandler handler)
        {
            if (handler != null)
            {
                handler(this, new CellValueChangedEventArgs());
            }
        }

        private void Grid_CurrentCellChanged(object sender, EventArgs e)
        {
            DataGridViewCell cell = GridControl.CurrentCell;
            int row = cell == null ? -1 : cell.RowIndex;
            int column = cell == null ? -1 : cell.ColumnIndex;
            if (row != _FocusedRow)
            {
                _FocusedRow = row;
                if (row >= 0 && FocusedRowChanged != null)
                {
                    FocusedRowChanged(this, new FocusedRowChangedEventArgs());
                }
            }
            if (column != _FocusedColumn)
            {
                _FocusedColumn = column;
                if (column >= 0 && FocusedColumnChanged != null)
                {
                    FocusedColumnChanged(this, new FocusedColumnChangedEventArgs());
                }
            }
        }

        private void Grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only a value typed into an open editor is validated; an invalid one shows its error and
            // keeps the editor open.
            if (!GridControl.IsCurrentCellInEditMode || ValidatingEditor == null)
            {
                return;
            }
            // FormattedValue is the cell's typed text, so Value arrives as a string here, whereas
            // DevExpress passes the editor's value in its own type.
            BaseContainerValidateEditorEventArgs args = new BaseContainerValidateEditorEventArgs(e.FormattedValue);
            ValidatingEditor(this, args);
            if (!args.Valid)
            {
                MessageBox.Show(args.ErrorText, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }
    }
}
