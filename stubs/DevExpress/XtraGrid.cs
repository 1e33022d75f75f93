// Stand-in for the DevExpress grid (DevExpress.XtraGrid), written from the callers in src/:
// a System.Windows.Forms DataGridView that shows its DataSource through its GridView.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView, ISupportInitialize
    {
        public GridControl()
        {
            // The grid is made read-only. A DevExpress GridView is editable unless told otherwise.
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }

        public BaseView MainView { get; set; }
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        public GridControl GridControl { get; set; }
        public string Name { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsView
    {
        private readonly GridView _view;

        public GridOptionsView(GridView view)
        {
            _view = view;
        }

        public bool ColumnAutoWidth
        {
            get { return _view.GridControl.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill; }
            set { _view.GridControl.AutoSizeColumnsMode = value ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None; }
        }

        /// <summary>
        /// Stored only: a DataGridView has no group panel, unlike DevExpress, which shows one while
        /// this is true.
        /// </summary>
        public bool ShowGroupPanel { get; set; }
    }

    public class GridOptionsSelection
    {
        private readonly GridView _view;

        public GridOptionsSelection(GridView view)
        {
            _view = view;
        }

        public bool MultiSelect { get { return _view.GridControl.MultiSelect; } set { _view.GridControl.MultiSelect = value; } }
    }

    public class GridView : BaseView
    {
        public GridView()
        {
            OptionsView = new GridOptionsView(this);
            OptionsSelection = new GridOptionsSelection(this);
        }

        public GridOptionsView OptionsView { get; }
        public GridOptionsSelection OptionsSelection { get; }
        public DataGridViewColumnCollection Columns { get { return GridControl.Columns; } }

        public int[] GetSelectedRows()
        {
            return GridControl.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
        }

        public string GetFocusedRowCellDisplayText(string fieldName)
        {
            DataGridViewRow row = GridControl.CurrentRow;
            return row == null ? "" : (row.Cells[fieldName].FormattedValue ?? "").ToString();
        }

        public void BestFitColumns()
        {
            GridControl.AutoResizeColumns();
        }
    }
}
