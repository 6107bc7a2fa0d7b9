// Stand-in for the DevExpress WinForms controls (XtraGrid) on standard WinForms: the grid is a DataGridView.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>Shows its DataSource in a DataGridView, with the columns of its MainView, and the
    /// view's column sums in a footer line below.</summary>
    public class GridControl : Control, ISupportInitialize
    {
        object dataSource;
        BaseView mainView;
        internal readonly Label Footer = new Label { Dock = DockStyle.Bottom, Height = 20, Visible = false };

        public GridControl()
        {
            Controls.Add(Footer);
            NewGrid();
            ViewCollection = new ViewRepositoryCollection();
            MainView = new GridView();
        }

        internal DataGridView Grid { get; private set; }

        /// <summary>Mono's grid fails moving to a row while it has no room to show one, so it never starts empty-sized.</summary>
        protected override System.Drawing.Size DefaultSize => new System.Drawing.Size(400, 200);

        /// <summary>Puts a new, empty DataGridView in place of the last one (Mono's grid fails when its
        /// columns are rebuilt while it is bound, so each rebuild starts afresh).</summary>
        internal DataGridView NewGrid()
        {
            var old = Grid;
            var grid = Grid = new DataGridView
            {
                Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, BindingContext = new BindingContext(),
            };
            grid.ColumnWidthChanged += (s, e) => (mainView as GridView)?.TakeUserChange(e.Column);
            grid.ColumnDisplayIndexChanged += (s, e) => (mainView as GridView)?.TakeUserChange(e.Column);
            Controls.Add(grid);
            grid.BringToFront();
            if (old != null) { old.DataSource = null; Controls.Remove(old); old.Dispose(); }
            return grid;
        }

        public object DataSource
        {
            get => dataSource;
            set { dataSource = value; (mainView as GridView)?.Sync(); }
        }

        public BaseView MainView
        {
            get => mainView;
            set { mainView = value; value.GridControl = this; (value as GridView)?.Sync(); }
        }

        public ViewRepositoryCollection ViewCollection { get; }

        /// <summary>The rows shown, in their order; Position is the focused row.</summary>
        internal CurrencyManager Rows => dataSource == null ? null : (CurrencyManager)Grid.BindingContext[dataSource];

        public void BeginInit() { }
        public void EndInit() => (mainView as GridView)?.Sync();
    }

    public class ViewRepositoryCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
    }

    /// <summary>A sum over the rows of the view's grid.</summary>
    public class GridSummaryItem
    {
        SummaryItemType summaryType;
        string fieldName = "", displayFormat = "";

        public string FieldName { get => fieldName; set { fieldName = value; Changed(); } }
        public SummaryItemType SummaryType { get => summaryType; set { summaryType = value; Changed(); } }
        public string DisplayFormat { get => displayFormat; set { displayFormat = value; Changed(); } }

        internal virtual GridView View => null;
        internal virtual string Field => FieldName;
        void Changed() => View?.ShowSums();

        /// <summary>The sum of the field over the rows shown (a decimal), or null with no summary or no data.</summary>
        public object SummaryValue
        {
            get
            {
                var rows = View?.Rows;
                var column = rows?.GetItemProperties().Find(Field ?? "", true);
                if (summaryType != SummaryItemType.Sum || column == null) return null;
                decimal sum = 0;
                foreach (var row in rows.List)
                {
                    var v = column.GetValue(row);
                    if (v != null && !(v is DBNull)) sum += Convert.ToDecimal(v);
                }
                return sum;
            }
        }

        /// <summary>SummaryValue written with DisplayFormat, as the footer shows it.</summary>
        internal string SummaryText => string.Format(string.IsNullOrEmpty(displayFormat) ? "{0}" : displayFormat, SummaryValue);
    }

    /// <summary>A group sum. The stand-in has no grouping, so all rows form one group and the value is the
    /// sum over all rows.</summary>
    public class GridGroupSummaryItem : GridSummaryItem
    {
        internal GridView Owner;
        internal override GridView View => Owner;
        public GridColumn ShowInGroupColumnFooter { get; set; }
    }

    public class GridGroupSummaryItemCollection : Collection<GridGroupSummaryItem>
    {
        readonly GridView view;
        internal GridGroupSummaryItemCollection(GridView view) { this.view = view; }
        protected override void InsertItem(int index, GridGroupSummaryItem item) { item.Owner = view; base.InsertItem(index, item); }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnSummaryItem : GridSummaryItem
    {
        readonly GridColumn column;
        internal GridColumnSummaryItem(GridColumn column) { this.column = column; }
        internal override GridView View => column.View;
        internal override string Field => string.IsNullOrEmpty(FieldName) ? column.FieldName : FieldName;
    }

    public class GridColumn
    {
        string caption, fieldName = "";
        bool visible;
        internal int visibleIndex = -1, width = 75;

        public GridColumn()
        {
            SummaryItem = new GridColumnSummaryItem(this);
            AppearanceCell = new AppearanceObject(Changed);
            DisplayFormat = new FormatInfo(Changed);
        }

        internal GridView View { get; set; }
        void Changed() => View?.Sync();

        public string Name { get; set; }
        /// <summary>The header text; the field name when not set.</summary>
        public string Caption { get => string.IsNullOrEmpty(caption) ? fieldName : caption; set { caption = value; Changed(); } }
        public string FieldName { get => fieldName; set { fieldName = value; Changed(); } }
        public bool Visible { get => visible; set { visible = value; Changed(); } }
        /// <summary>The column's place among the shown columns.</summary>
        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value; Changed(); } }
        public int Width { get => width; set { width = value; Changed(); } }
        public GridColumnSummaryItem SummaryItem { get; }
        /// <summary>Kept with the column (the stand-in edits and shows cells as text).</summary>
        public RepositoryItem ColumnEdit { get; set; }
        /// <summary>HAlignment Far right-aligns the cells.</summary>
        public AppearanceObject AppearanceCell { get; }
        /// <summary>FormatType DateTime shows the cells as short dates.</summary>
        public FormatInfo DisplayFormat { get; }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly GridView view;
        internal GridColumnCollection(GridView view) { this.view = view; }

        /// <summary>The column bound to the field, or null.</summary>
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);

        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }

        protected override void InsertItem(int index, GridColumn item)
        {
            item.View = view;
            base.InsertItem(index, item);
            view.Sync();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        public GridControl GridControl { get; set; }
        public string Name { get; set; }

        /// <summary>The rows of the grid while this is its main view.</summary>
        internal CurrencyManager Rows => GridControl?.MainView == this ? GridControl.Rows : null;

        public abstract void SaveLayoutToStream(Stream stream);
        public abstract void RestoreLayoutFromStream(Stream stream);

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }

    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    public class GridOptionsView
    {
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
    }

    public class GridView : BaseView
    {
        bool syncing;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            GroupSummary = new GridGroupSummaryItemCollection(this);
        }

        public GridColumnCollection Columns { get; }
        public GridGroupSummaryItemCollection GroupSummary { get; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        /// <summary>The focused row's index among the rows shown; -1 when there is none.</summary>
        public int FocusedRowHandle
        {
            get => Rows?.Position ?? -1;
            set
            {
                var grid = GridControl?.Grid;
                if (Rows == null || value < 0 || value >= Rows.Count) return;
                // Through the grid's current cell: Mono's grid fails following a position change while it shows no rows.
                if (grid != null && grid.Columns.Count > 0 && value < grid.Rows.Count) grid.CurrentCell = grid.Rows[value].Cells[0];
                Rows.Position = value;
            }
        }

        /// <summary>The value of the field in the row at rowHandle, or null when there is no such row or field.</summary>
        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            var rows = Rows;
            if (rows == null || rowHandle < 0 || rowHandle >= rows.Count) return null;
            return rows.GetItemProperties().Find(fieldName, true)?.GetValue(rows.List[rowHandle]);
        }

        /// <summary>Keeps a width or place the user gave a column in the grid.</summary>
        internal void TakeUserChange(DataGridViewColumn shown)
        {
            if (syncing || !(shown.Tag is GridColumn c)) return;
            c.width = shown.Width;
            c.visibleIndex = shown.DisplayIndex;
        }

        /// <summary>Sizes every column to its content.</summary>
        public void BestFitColumns()
        {
            var grid = GridControl?.Grid;
            if (grid == null) return;
            grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            foreach (DataGridViewColumn c in grid.Columns) ((GridColumn)c.Tag).width = c.Width;
        }

        /// <summary>Rebuilds the grid's columns from Columns (from the data's fields when none are defined)
        /// and the options, then the footer.</summary>
        internal void Sync()
        {
            if (syncing || GridControl?.Grid == null || GridControl.MainView != this) return;
            syncing = true;
            try
            {
                if (Columns.Count == 0 && Rows != null)
                    foreach (PropertyDescriptor p in Rows.GetItemProperties())
                        Columns.Add(new GridColumn { FieldName = p.Name, Name = "col" + p.Name, Visible = true, VisibleIndex = Columns.Count });
                int focused = GridControl.Grid.DataSource == GridControl.DataSource ? FocusedRowHandle : 0;
                var grid = GridControl.NewGrid();
                grid.ReadOnly = !OptionsBehavior.Editable;
                grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
                grid.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
                foreach (var c in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex))
                {
                    var gc = new DataGridViewTextBoxColumn
                    {
                        Name = c.FieldName, DataPropertyName = c.FieldName, HeaderText = c.Caption, Width = Math.Max(c.Width, 5), Tag = c,
                        SortMode = OptionsCustomization.AllowSort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable,
                    };
                    if (c.AppearanceCell.TextOptions.HAlignment == HorzAlignment.Far) gc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    if (c.DisplayFormat.FormatType == FormatType.DateTime) gc.DefaultCellStyle.Format = "d";
                    grid.Columns.Add(gc);
                }
                grid.DataSource = GridControl.DataSource;
                FocusedRowHandle = focused;
            }
            finally { syncing = false; }
            ShowSums();
        }

        /// <summary>Writes the column sums into the footer line.</summary>
        internal void ShowSums()
        {
            var footer = GridControl?.Footer;
            if (footer == null || GridControl.MainView != this) return;
            footer.Text = string.Join("    ", Columns.Where(c => c.SummaryItem.SummaryType != SummaryItemType.None)
                .Select(c => c.Caption + ": " + c.SummaryItem.SummaryText));
            footer.Visible = footer.Text != "";
        }

        /// <summary>Writes the columns (field, name, caption, visibility, place, width) as XML.</summary>
        public override void SaveLayoutToStream(Stream stream) =>
            ControlLayout.Write(new XElement("GridView", new XAttribute("Name", Name ?? ""), Columns.Select(c => new XElement("Column",
                new XAttribute("FieldName", c.FieldName), new XAttribute("Name", c.Name ?? ""), new XAttribute("Caption", c.Caption),
                new XAttribute("Visible", c.Visible), new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width)))), stream);

        /// <summary>Reads a layout written by SaveLayoutToStream; columns it names that the view lacks are added.</summary>
        public override void RestoreLayoutFromStream(Stream stream)
        {
            var layout = ControlLayout.Read(stream);
            syncing = true;
            try
            {
                foreach (var e in layout.Elements("Column"))
                {
                    var c = Columns[(string)e.Attribute("FieldName")];
                    if (c == null) Columns.Add(c = new GridColumn { FieldName = (string)e.Attribute("FieldName") });
                    c.Name = (string)e.Attribute("Name");
                    c.Caption = (string)e.Attribute("Caption");
                    c.Visible = (bool)e.Attribute("Visible");
                    c.VisibleIndex = (int)e.Attribute("VisibleIndex");
                    c.Width = (int)e.Attribute("Width");
                }
            }
            finally { syncing = false; }
            Sync();
        }
    }
}
