using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CTBent;
using Xunit;

namespace ValneTia.Tests
{
    public class PrintSelectionTests
    {
        private static bool[] ticks(DataGridView grid)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => (bool)r.Cells[1].Value).ToArray();
        }

        [Fact]
        public void DialogListsItemsSwitchesGroupsAndPrintConfirms()
        {
            using (PrintSelectionForm form = new PrintSelectionForm())
            {
                form._PrintSelection = new PrintSelection();
                form.setupInitWindow();
                form.Show();
                DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                Assert.Equal(6, grid.Rows.Count);
                Assert.Equal("Self Weight", grid.Rows[0].Cells[0].Value);
                Assert.All(ticks(grid), Assert.True);

                grid.CurrentCell = grid.Rows[0].Cells[1];
                typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, 0) });
                Assert.Equal(new[] { false, false, false, true, true, true }, ticks(grid));

                form.Controls.OfType<Button>().Single(b => b.Text == "Print").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }

        [Theory]
        [InlineData(0, new[] { false, false, false, true, true, true })]
        [InlineData(3, new[] { true, true, true, false, false, false })]
        [InlineData(1, new[] { false, false, true, true, true, true })]
        [InlineData(2, new[] { false, true, false, true, true, true })]
        [InlineData(4, new[] { true, true, true, false, false, true })]
        [InlineData(5, new[] { true, true, true, false, true, false })]
        public void ReversePrintItemFromAllTicked(int item, bool[] expected)
        {
            PrintSelection selection = new PrintSelection();
            selection.reversePrintItem(item);
            Assert.Equal(expected, selection._bPrintThisItem.ToArray());
        }

        [Fact]
        public void HeaderSetsBothChildrenToItsNewValue()
        {
            PrintSelection selection = new PrintSelection();
            selection.reversePrintItem(4);
            selection.reversePrintItem(3);
            Assert.Equal(new[] { true, true, true, true, true, true }, selection._bPrintThisItem.ToArray());
            selection.reversePrintItem(1);
            selection.reversePrintItem(1);
            Assert.Equal(new[] { false, true, true, true, true, true }, selection._bPrintThisItem.ToArray());
        }
    }
}
