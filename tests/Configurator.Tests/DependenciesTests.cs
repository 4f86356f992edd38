/*
 * Checks how the configurator switches off tags that depend on other tag values, using
 * STANDIN_HEAT6, whose list has four pipes (т1..т4) and two consumers (п1, п2). The first test
 * shows a MainWindow inside Ui.Run and opens that model. It then changes 031н00 and expects three
 * results: the т2 value cell refuses editing, and while the show-all menu item is unchecked the т2
 * and п2 rows are hidden and their tree nodes greyed. The second test calls
 * TagsDependencies.GetTagsToDisbale through the Disabled helper and checks the disabled addresses
 * after one value is changed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Configurator.API;
using Galsanor.Meters;
using Xunit;

namespace Configurator.Tests
{
    public class DependenciesTests
    {
        [Fact]
        public void AClosedPipeIsReadOnlyAndHiddenWithoutShowAll()
        {
            Ui.Run(async () =>
            {
                var window = new MainWindow();
                window.Show();
                var grid = Ui.Find<DataGridView>(window, "dataGridView1");
                await window.OpenMeter(Meter.STANDIN_HEAT6);
                // Row finds a grid row by its first two cells (the channel, then the parameter
                // code) and gives null when none matches, which the hidden-row asserts below rely
                // on.
                DataGridViewRow Row(string channel, string parameter) => grid.Rows.Cast<DataGridViewRow>()
                    .FirstOrDefault(x => (string)x.Cells[0].Value == channel && (string)x.Cells[1].Value == parameter);

                // Before any change the т2 value cell must accept editing. CancelEdit and then
                // EndEdit take the grid out of edit mode, so the next CurrentCell assignment
                // commits nothing.
                grid.CurrentCell = Row("т2", "104").Cells[2];
                Assert.True(grid.BeginEdit(false));
                grid.CancelEdit();
                grid.EndEdit();

                // After this change to 031н00, the т2 cell must refuse editing (BeginEdit returns
                // false for a cell that cannot be edited), while the т1 cell still opens.
                window.SetDataGridViewValue("1011", "031н00", "0");
                grid.CurrentCell = Row("т2", "104").Cells[2];
                Assert.False(grid.BeginEdit(false));
                grid.CurrentCell = Row("т1", "104").Cells[2];
                Assert.True(grid.BeginEdit(false));
                grid.CancelEdit();
                grid.EndEdit();

                var showAll = (ToolStripMenuItem)((ToolStripMenuItem)Ui.Find<MenuStrip>(window, "menuStrip1").Items["toolStripMenuItemView"]).DropDownItems["toolStripMenuItemShowAll"];
                // With the item unchecked, the т2 pipe row and the п2 consumer row must vanish
                // while the т3 row stays. Under the first root node, exactly т2 and then п2 must
                // be drawn in GrayText.
                showAll.Checked = false;
                Assert.Null(Row("т2", "104"));
                Assert.NotNull(Row("т3", "104"));
                Assert.Null(Row("п2", "301"));
                var tree = Ui.Find<TreeView>(window, "treeView1");
                Assert.Equal(new[] { "т2", "п2" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Where(x => x.ForeColor == System.Drawing.SystemColors.GrayText).Select(x => x.Text));
                showAll.Checked = true;
                Assert.NotNull(Row("т2", "104"));
                window.Close();
            });
        }

        /// <summary>
        /// The tags GetTagsToDisbale disables on the heat meter, with some values changed from
        /// the defaults (every pipe and consumer in use, sensors of type 1, schemes 1).
        /// </summary>
        static HashSet<string> Disabled(params (string address, string value)[] changes)
        {
            var tags = new ConfiguratorAPI().GetRowTags(Meter.STANDIN_HEAT6);
            // The masks are set before the changes, so a change naming 031н00 or 031н01 overrides
            // them, as the mask case does. Single throws if an address is missing or repeated.
            tags.Single(x => x.Address == "031н00").Value = "1111";
            tags.Single(x => x.Address == "031н01").Value = "11";
            foreach (var change in changes)
            {
                tags.Single(x => x.Address == change.address).Value = change.value;
            }
            // Only the addresses are kept, in a set, so the order the tags come back in does not
            // matter.
            return new HashSet<string>(TagsDependencies.GetTagsToDisbale(Meter.STANDIN_HEAT6, tags, null, true).Select(x => x.Address));
        }

        [Fact]
        public void ControllingValuesDisableTheirTags()
        {
            var baseline = Disabled();
            // 101 = 1 on every pipe leaves out the cut-off 125; 003 = 1 and 004 = 1 leave out 005..007.
            Assert.Equal(new[] { "005", "006", "007", "125т1", "125т2", "125т3", "125т4" }, baseline.OrderBy(x => x));

            var scheme = Disabled(("003", "3"));
            Assert.Superset(new HashSet<string> { "005", "007", "009", "010" }, scheme);
            Assert.DoesNotContain("003", scheme);

            // Sensor type 3 on т2 must take 125т2 off the disabled list and leave pipe т1's tags
            // alone.
            var pipe = Disabled(("101т2", "3"));
            Assert.Subset(pipe, new HashSet<string> { "104т2", "105т2" });
            Assert.DoesNotContain("125т2", pipe);
            Assert.DoesNotContain("104т1", pipe);

            // Pressure sensor type 0 on т1 must leave the controlling element 102н00т1 and pipe
            // т2's 103 enabled.
            var pressure = Disabled(("102н00т1", "0"));
            Assert.Superset(new HashSet<string> { "102н01т1", "103т1", "108т1", "110т1", "115т1" }, pressure);
            Assert.DoesNotContain("102н00т1", pressure);
            Assert.DoesNotContain("103т2", pressure);

            // A mask shorter than MaxChannels closes the pipes it does not name.
            var mask = Disabled(("031н00", "1"));
            Assert.Subset(mask, new HashSet<string> { "101т2", "104т3", "125т4" });
            Assert.DoesNotContain("101т1", mask);
        }
    }
}
