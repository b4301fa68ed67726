/*
 * Shows the trees of one area, chosen by plocha_id, in a grid and edits them through MSCE_DAL.
 * LoadTrees fills the grid from T_STROM and runs again after each menu command, so every change to
 * the database appears at once. When the table raises ColumnChanged, date edits are written back
 * row by row. The menu commands either insert a tree or pass the current tree's STROM_ID to
 * Common, together with the four tables that hold its rows.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BriviMex.classes;
using BriviMex.classes.controls.DGColumns;
using BriviMex.classes.data;
using BriviMex.classes.model;

namespace BriviMex
{
    class FormMain : Form
    {
        /// <summary>
        /// These are the tables that carry a tree's rows keyed by STROM_ID, and Fell and Archive
        /// pass all four.
        /// </summary>
        static readonly string[] tables = new string[] { "T_STROM", "T_STROM_SKUPINA", "T_SIA", "T_NEMECKA" };
        int plocha_id;
        DataGrid grid = new DataGrid();

        public FormMain(int plocha_id)
        {
            this.plocha_id = plocha_id;
            Text = "Stromy - plocha " + plocha_id;
            // MappingName must equal the TableName set in LoadTrees, or the grid ignores this
            // style. ID and STROM_ID have no column here, so they stay hidden but remain in the
            // row for the commands to read.
            DataGridTableStyle style = new DataGridTableStyle();
            style.MappingName = "T_STROM";
            AddColumn(style, new DataGridTextBoxColumn(), "CISLO", true);
            AddColumn(style, new DataGridTextBoxColumn(), "RFID", true);
            // DATUM is the only editable column, and it is edited through a hosted date picker.
            AddColumn(style, new DataGridCustomDateTimePickerColumn(), "DATUM", false);
            AddColumn(style, new DataGridTextBoxColumn(), "SMAZAT", true);
            grid.TableStyles.Add(style);
            grid.Dock = DockStyle.Fill;
            Controls.Add(grid);
            Menu = new MainMenu(new MenuItem[] {
                new MenuItem("New tree", NewTree),
                new MenuItem("Fell", Fell),
                new MenuItem("Archive", Archive),
                new MenuItem("Photo size", PhotoSize) });
            LoadTrees();
        }

        static void AddColumn(DataGridTableStyle style, DataGridColumnStyle column, string name, bool readOnly)
        {
            column.MappingName = name;
            column.HeaderText = name;
            column.ReadOnly = readOnly;
            style.GridColumnStyles.Add(column);
        }

        void LoadTrees()
        {
            // Each call replaces the grid's source with a new table ordered by CISLO, so the
            // handler below is attached once for each loaded table.
            DataTable table = MSCE_DAL.GetDataTable("SELECT ID, STROM_ID, CISLO, RFID, DATUM, SMAZAT FROM T_STROM WHERE PLOCHA_ID = {0} ORDER BY CISLO", new Parameters(new object[] { plocha_id }));
            table.TableName = "T_STROM";
            table.ColumnChanged += SaveDatum;
            grid.DataSource = table;
        }

        void SaveDatum(object sender, DataColumnChangeEventArgs e)
        {
            // Only DATUM changes reach the database, written at once with the proposed value by
            // the row's ID. Changes to any other column stay in memory.
            if (e.Column.ColumnName == "DATUM")
                MSCE_DAL.RunNonQuery("UPDATE T_STROM SET DATUM = {0} WHERE ID = {1}", new Parameters(new object[] { e.ProposedValue, e.Row["ID"] }));
        }

        void NewTree(object sender, EventArgs e)
        {
            // Each number is one past the current maximum. With trees ID 1 (CISLO 3, RFID "9") and
            // ID 2 (CISLO 9, RFID "40", SMAZAT "Y") in area 1 and ID 7 in area 2, the tests expect
            // ID 8, STROM_ID 8, CISLO 4 and RFID "10", because the row marked Y is left out of the
            // area's maxima.
            MSCE_DAL.RunNonQuery("INSERT INTO T_STROM (ID, STROM_ID, PLOCHA_ID, CISLO, RFID) VALUES ({0}, {1}, {2}, {3}, {4})",
                new Parameters(new object[] { Strom.MaxId() + 1, Strom.MaxStromId() + 1, plocha_id, Strom.MaxCislo(plocha_id) + 1, (Strom.MaxArboTag(plocha_id) + 1).ToString() }));
            LoadTrees();
        }

        void Fell(object sender, EventArgs e)
        {
            // CurrentRowIndex is -1 when the grid has no rows, and then there is no tree to mark.
            if (grid.CurrentRowIndex < 0)
                return;
            // The current row is read through the grid's currency manager, which tracks the row
            // the grid has selected.
            Common.Fell(tables, "STROM_ID", ((DataRowView)BindingContext[grid.DataSource].Current)["STROM_ID"]);
            LoadTrees();
        }

        void Archive(object sender, EventArgs e)
        {
            if (grid.CurrentRowIndex < 0)
                return;
            Common.Archive(tables, "STROM_ID", ((DataRowView)BindingContext[grid.DataSource].Current)["STROM_ID"]);
            LoadTrees();
        }

        void PhotoSize(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            try
            {
                Size size = JpegHelper.GetJpegImageSize(dialog.FileName);
                // Fits the picture within 800 px and keeps its ratio, so 1600 x 1200 becomes 800 x
                // 600 and 640 x 480 stays as it is.
                Size newSize = JpegHelper.getNewSize(size, 800);
                MessageBox.Show(this, size.Width + " x " + size.Height + " px, within 800 px: " + newSize.Width + " x " + newSize.Height + " px", "Photo size");
            }
            catch (JpegException ex)
            {
                MessageBox.Show(this, ex.Message, "Photo size");
            }
        }
    }
}
