/*
 * Checks MSCE_DAL, the tree numbering helpers, Common's fell and archive marks, and FormMain's
 * commands against a real database file. The constructor gives every test a new empty file.
 * Helpers insert trees with the SMAZAT mark each case needs, and the tests then read the stored
 * values back.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriviMex;
using BriviMex.classes;
using BriviMex.classes.data;
using BriviMex.classes.model;
using Xunit;

// The database tests share MSCE_DAL's database file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Stromy.Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// Uses the same order as FormMain's list, and Smazat returns the marks in this order.
        /// </summary>
        static readonly string[] tables = new string[] { "T_STROM", "T_STROM_SKUPINA", "T_SIA", "T_NEMECKA" };

        public DatabaseTests()
        {
            // xUnit builds a new instance for each test, so each test starts on its own database
            // created from the schema.
            MSCE_DAL.UseDatabase(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sdf"));
        }

        static void Tree(int id, int plocha_id, int cislo, string rfid, string smazat)
        {
            // {0} appears twice, so ID and STROM_ID get the same value.
            MSCE_DAL.RunNonQuery("INSERT INTO T_STROM (ID, STROM_ID, PLOCHA_ID, CISLO, RFID, SMAZAT) VALUES ({0}, {0}, {1}, {2}, {3}, {4})",
                new Parameters(new object[] { id, plocha_id, cislo, rfid, smazat }));
            // Adds one row to each of the other three tables, with the same STROM_ID and mark.
            foreach (string t in tables.Skip(1))
                MSCE_DAL.RunNonQuery("INSERT INTO " + t + " (ID, STROM_ID, SMAZAT) VALUES ({0}, {0}, {1})", new Parameters(new object[] { id, smazat }));
        }

        static string[] Smazat(int strom_id)
        {
            // Reads SMAZAT from the first matching row of each table, so the tree must have a row
            // in all four.
            return tables.Select(t => MSCE_DAL.GetDataTable("SELECT SMAZAT FROM " + t + " WHERE STROM_ID = {0}", new Parameters(new object[] { strom_id }))
                .Rows[0]["SMAZAT"].Convert<string>()).ToArray();
        }

        [Fact]
        public void FellMarksTheTreesRowsY()
        {
            Tree(1, 1, 1, "1", null);
            Tree(2, 1, 2, "2", null);
            // Only tree 1 is marked, and tree 2's rows must stay null.
            Common.Fell(tables, "STROM_ID", 1);
            Assert.Equal(new[] { "Y", "Y", "Y", "Y" }, Smazat(1));
            Assert.Equal(new string[] { null, null, null, null }, Smazat(2));
        }

        [Fact]
        public void ArchiveMarksRowsXButLeavesFelledY()
        {
            Tree(1, 1, 1, "1", null);
            // T_SIA's row is marked Y first, which shows that Archive leaves a Y in place while
            // the other tables' rows become X.
            MSCE_DAL.RunNonQuery("UPDATE T_SIA SET SMAZAT = {0}", new Parameters(new object[] { "Y" }));
            Common.Archive(tables, "STROM_ID", 1);
            Assert.Equal(new[] { "X", "X", "Y", "X" }, Smazat(1));
        }

        [Fact]
        public void MaxNumbersCountOnlyTheAreasLiveRows()
        {
            // On an empty table the tests expect MaxCislo 0 and MaxId -1, so a first new tree
            // would get CISLO 1 and ID 0.
            Assert.Equal(0, Strom.MaxCislo(1));
            Assert.Equal(-1, Strom.MaxId());
            Tree(1, 1, 3, "9", null);
            Tree(2, 1, 4, "10", "");
            Tree(3, 1, 8, "30", "X");
            Tree(4, 1, 9, "40", "Y");
            Tree(5, 2, 7, "50", null);
            // Rows marked X or Y and area 2's row are left out, so only CISLO 3 and 4 count and
            // the result is 4. RFIDs compare as numbers, giving 10 rather than "9". MaxStromId
            // counts every row in any area.
            Assert.Equal(4, Strom.MaxCislo(1));
            Assert.Equal(10, Strom.MaxArboTag(1));
            Assert.Equal(5, Strom.MaxStromId());
        }

        [Fact]
        public void NewTreeCommandInsertsTheNextNumbers()
        {
            Tree(1, 1, 3, "9", null);
            Tree(2, 1, 9, "40", "Y");
            Tree(7, 2, 7, "50", null);
            FormMain form = new FormMain(1);
            // Clicks the first menu item, New tree.
            form.Menu.MenuItems[0].PerformClick();
            DataRow row = MSCE_DAL.GetDataTable("SELECT * FROM T_STROM WHERE ID = 8", new Parameters(new object[0])).Rows[0];
            Assert.Equal(new object[] { 8, 8, 1, 4, "10" }, new[] { row["ID"], row["STROM_ID"], row["PLOCHA_ID"], row["CISLO"], row["RFID"] });
        }

        [Fact]
        public void DateEditedInTheGridIsSaved()
        {
            Tree(1, 1, 1, "1", null);
            Tree(2, 1, 2, "2", null);
            MSCE_DAL.RunNonQuery("UPDATE T_STROM SET DATUM = {0} WHERE ID = 1", new Parameters(new object[] { new DateTime(2020, 1, 2) }));
            FormMain form = new FormMain(1);
            // The form is shown so that the grid handles moves of the current cell as a live
            // control.
            form.Show();
            DataGrid grid = (DataGrid)form.Controls[0];
            DateTimePicker picker = grid.Controls.OfType<DateTimePicker>().Single();
            // Column 2 is DATUM in the form's style, so making it current opens the date picker on
            // row 0.
            grid.CurrentCell = new DataGridCell(0, 2);
            Assert.True(picker.Visible);
            Assert.Equal(new DateTime(2020, 1, 2), picker.Value);
            picker.Value = new DateTime(2021, 5, 6);
            // Moving to another row commits the picker's value into row 0, which raises
            // ColumnChanged so that SaveDatum writes it. The final move then leaves the date
            // column.
            grid.CurrentCell = new DataGridCell(1, 2);
            grid.CurrentCell = new DataGridCell(1, 0);
            form.Close();
            Assert.Equal(new DateTime(2021, 5, 6), MSCE_DAL.GetDataTable("SELECT DATUM FROM T_STROM WHERE ID = 1", new Parameters(new object[0])).Rows[0]["DATUM"]);
        }
    }
}
