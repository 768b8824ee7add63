/*
 * Exercises the points-to-amount settings screen through its toolbar and grid: typing into rows,
 * choosing an organization in the picker, saving and reopening to see what was stored, duplicate
 * checks, dropping empty rows, cancelling and the edit right. Edit mode appends one blank row
 * after the four loaded ones, at index 4, which several tests type into. Dialogs that a click
 * opens are handled by actions queued with ui.Then beforehand, and the texts the screen shows are
 * checked in order through ui.Said.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torvoza.Common;
using Xunit;

namespace Enhancement.Tests
{
    public class IntegralAmountFormTests
    {
        private const string Edit = "编辑(&E)";
        private const string Save = "保存(&S)";
        private const string Cancel = "取消(&C)";

        /// <summary>
        /// Opens the settings screen as Program does, for the user.
        /// </summary>
        private static IntegralAmountForm Open(string userID)
        {
            // The user is set before the form is built or shown, so whatever reads the signed-in
            // user's rights sees this one.
            GlobalObject.UserID = userID;
            IntegralAmountForm form = new IntegralAmountForm();
            form.Show();
            return form;
        }

        private static DataGridView Grid(Form form)
        {
            return Ui.Find<DataGridView>(form, "devGridControl1");
        }

        private static string[] Rows(Form form)
        {
            // Each row becomes its cell values joined by "/", the organization code of the fourth
            // column included, so a blank row reads 0///: Integral 0 and three empty cells,
            // because Convert.ToString turns null and DBNull into an empty string.
            return Grid(form).Rows.Cast<DataGridViewRow>().Select(r => string.Join("/", r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)))).ToArray();
        }

        /// <summary>
        /// Edit, Save, Cancel and Exit: enabled or not.
        /// </summary>
        private static bool[] Enabled(Form form)
        {
            // The top ToolStrip is the toolbar; its items are read in order, which the expected
            // arrays take as Edit, Save, Cancel and Exit.
            return Ui.All(form).OfType<ToolStrip>().First(bar => bar.Dock == DockStyle.Top).Items.Cast<ToolStripItem>().Select(i => i.Enabled).ToArray();
        }

        /// <summary>
        /// Types the text into the cell and leaves the editor; false when the value is refused.
        /// </summary>
        private static bool Type(DataGridView grid, int row, string field, string text)
        {
            grid.CurrentCell = grid.Rows[row].Cells[field];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            // Marking the cell dirty makes EndEdit commit the typed text, so the screen's
            // validation runs; a refused value makes EndEdit return false and leaves the cell in
            // edit mode.
            grid.NotifyCurrentCellDirty(true);
            return grid.EndEdit();
        }

        /// <summary>
        /// Presses the organization cell's button, and picks the organization in the picker; the
        /// organizations listed are put in listed.
        /// </summary>
        private static void PickOrganization(Ui ui, DataGridView grid, int row, string organization, string[] listed = null)
        {
            // The picker is modal, so its steps are queued before the click that opens it; listed
            // must have room for every organization shown, since CopyTo throws when it is too
            // short, and First throws when the organization is not listed.
            ui.Then(picker =>
            {
                DataGridView list = Ui.All(picker).OfType<DataGridView>().First();
                if (listed != null)
                {
                    list.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray().CopyTo(listed, 0);
                }
                list.CurrentCell = list.Rows.Cast<DataGridViewRow>().First(r => organization.Equals(r.Cells[0].Value)).Cells[0];
                Ui.Click(picker, "确认(&O)");
            });
            // OnCellContentClick is protected, so it is invoked through reflection to stand for a
            // press on the Organization cell's button in that row.
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns["Organization"].Index, row) });
        }

        [Fact]
        public void EditTypeARowSaveAndOpenAgain()
        {
            Ui.Run(ui =>
            {
                IntegralAmountForm form = Open("001");
                DataGridView grid = Grid(form);
                Assert.Equal(new[] { "积分", "金额", "组织" }, grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.HeaderText));
                Assert.Equal(new[] { true, false, false, true }, Enabled(form));

                Ui.Click(form, Edit);
                Assert.Equal(new[] { false, true, true, true }, Enabled(form));
                Assert.Equal("0///", Rows(form)[4]);
                Assert.Equal("Integral", grid.CurrentCell.OwningColumn.DataPropertyName);
                Assert.True(Type(grid, 4, "Integral", "2000"));
                Assert.True(Type(grid, 4, "Amount", "150"));
                string[] listed = new string[3];
                PickOrganization(ui, grid, 4, "淮海路店", listed);
                Assert.Equal(new[] { "总部", "南京路店", "淮海路店" }, listed);
                Ui.Click(form, Save);
                Assert.Equal(new[] { true, false, false, true }, Enabled(form));
                form.Close();

                form = Open("001");
                // The stored row holds the chosen organization's code, S02, as well as its name.
                Assert.Contains("2000/150/淮海路店/S02", Rows(form));
                Assert.Equal(new[] { "选择组织", "保存成功！" }, ui.Said);
                form.Close();
            });
        }

        [Fact]
        public void DuplicatePointsOfAnOrganizationAreRefused()
        {
            Ui.Run(ui =>
            {
                IntegralAmountForm form = Open("001");
                DataGridView grid = Grid(form);
                Ui.Click(form, Edit);
                Assert.True(Type(grid, 4, "Integral", "500"));
                // Choosing 南京路店 for 500 is refused as a duplicate pair and leaves the row as it
                // was, while 淮海路店 is accepted; changing the points to 100 then clashes with row 3,
                // which also holds 100 for 淮海路店, as the next test's saved rows show.
                PickOrganization(ui, grid, 4, "南京路店");
                Assert.Equal("500///", Rows(form)[4]);

                PickOrganization(ui, grid, 4, "淮海路店");
                Assert.Equal("500//淮海路店/S02", Rows(form)[4]);
                Assert.False(Type(grid, 4, "Integral", "100"));
                Assert.True(grid.IsCurrentCellInEditMode);
                Assert.Equal(new[] { "选择组织", "重复的积分+组织", "选择组织", "积分不能重复！" }, ui.Said);
                grid.CancelEdit();
                form.Close();
            });
        }

        [Fact]
        public void SaveDropsEmptyRows()
        {
            Ui.Run(ui =>
            {
                IntegralAmountForm form = Open("001");
                Ui.Click(form, Edit);
                // Save leaves out row 1, whose amount is now 0, and the untouched blank row, and
                // keeps row 3 with its new amount of 6, so reopening shows three rows.
                Assert.True(Type(Grid(form), 1, "Amount", "0"));
                Assert.True(Type(Grid(form), 3, "Amount", "6"));
                Ui.Click(form, Save);
                form.Close();
                form = Open("001");
                Assert.Equal(new[] { "500/30/总部/01", "1000/70/南京路店/S01", "100/6/淮海路店/S02" }, Rows(form));

                // A loaded row zeroed as the only change is deleted too.
                Ui.Click(form, Edit);
                Assert.True(Type(Grid(form), 0, "Integral", "0"));
                Ui.Click(form, Save);
                form.Close();
                form = Open("001");
                Assert.Equal(new[] { "1000/70/南京路店/S01", "100/6/淮海路店/S02" }, Rows(form));
                Assert.Equal(new[] { "保存成功！", "保存成功！" }, ui.Said);
                form.Close();
            });
        }

        [Fact]
        public void SaveWithNoRowLeftStaysInEditMode()
        {
            Ui.Run(ui =>
            {
                // With IntegralAmount emptied by the SQL given to Ui.Run, only the blank row
                // exists after Edit, so Save has nothing to keep and the screen stays in edit
                // mode.
                IntegralAmountForm form = Open("001");
                Ui.Click(form, Edit);
                Ui.Click(form, Save);
                Assert.Equal(new[] { "没有数据可保存！" }, ui.Said);
                Assert.Equal(new[] { false, true, true, true }, Enabled(form));
                form.Close();
            }, "DELETE FROM IntegralAmount;");
        }

        [Fact]
        public void CancelRestoresTheRowsOnlyOnYes()
        {
            Ui.Run(ui =>
            {
                IntegralAmountForm form = Open("001");
                string[] loaded = Rows(form);
                Ui.Click(form, Edit);
                Assert.True(Type(Grid(form), 0, "Amount", "99"));
                // Moving to another row ends the edit, so the 99 is part of the rows captured as
                // edited.
                Grid(form).CurrentCell = Grid(form).Rows[1].Cells[0];
                string[] edited = Rows(form);

                // The answer is queued before each Cancel click because the confirmation box is
                // modal.
                ui.Then(box => box.DialogResult = DialogResult.No);
                Ui.Click(form, Cancel);
                Assert.Equal(edited, Rows(form));
                Assert.Equal(new[] { false, true, true, true }, Enabled(form));

                ui.Then(box => box.DialogResult = DialogResult.Yes);
                Ui.Click(form, Cancel);
                Assert.Equal(loaded, Rows(form));
                Assert.Equal(new[] { true, false, false, true }, Enabled(form));
                Assert.Equal(new[] { "是否撤消此次更改？", "是否撤消此次更改？" }, ui.Said);
                form.Close();
            });
        }

        [Fact]
        public void EditStaysDisabledWithoutTheModifyRight()
        {
            Ui.Run(ui =>
            {
                // Only the user differs from the other tests, so the disabled Edit comes from user
                // 002's rights alone.
                IntegralAmountForm form = Open("002");
                Assert.Equal(new[] { false, false, false, true }, Enabled(form));
                form.Close();
            });
        }
    }
}
