/*
 * Checks how MainWindow presents a model: the meter list and disabled menus at start, the tree and
 * grid that OpenMeter builds, and how a tree click narrows the grid. Each test opens a window on
 * Ui's UI thread, finds the grid, tree and strips by name, and reads cell values directly.
 * EnabledButtons turns the enabled button cells of one column into "channel/parameter" strings.
 * This lets the tests compare which rows offer a button.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Galsanor.Meters;
using Xunit;

namespace Configurator.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Casts every cell in the column to DataGridViewDisableButtonCell, so the column must hold
        /// only such cells or the cast throws. Cells 0 and 1 give the channel and parameter, which
        /// are joined with a slash.
        /// </summary>
        static string[] EnabledButtons(DataGridView grid, int column)
        {
            return grid.Rows.Cast<DataGridViewRow>().Where(x => ((DataGridViewDisableButtonCell)x.Cells[column]).Enabled)
                .Select(x => x.Cells[0].Value + "/" + x.Cells[1].Value).ToArray();
        }

        /// <summary>
        /// The combo box must list Meter.All in order, and Read must stay disabled until a model is
        /// chosen.
        /// </summary>
        [Fact]
        public void MainWindowOpensWithTheModelListAndBlockedMenus()
        {
            Ui.Run(async () =>
            {
                var window = new MainWindow();
                window.Show();
                var models = (ToolStripComboBox)Ui.Find<ToolStrip>(window, "toolStrip1").Items["toolStripComboBoxMeter"];
                Assert.Equal(Meter.All, models.Items.Cast<Meter>());
                var menu = Ui.Find<MenuStrip>(window, "menuStrip1");
                var read = ((ToolStripMenuItem)menu.Items["toolStripMenuItemDevice"]).DropDownItems["toolStripMenuItemRead"];
                Assert.False(read.Enabled);
                // Choosing a model opens its database.
                models.SelectedItem = Meter.SPG742;
                // The selection opens the model without a task the test can await, so it polls up
                // to 100 times at 20 ms, about two seconds, until Read is enabled.
                for (int i = 0; i < 100 && !read.Enabled; i++)
                    await System.Threading.Tasks.Task.Delay(20);
                Assert.True(read.Enabled);
                Assert.Equal(Meter.SPG742.ToString(), Ui.Find<TreeView>(window, "treeView1").Nodes[0].Text);
                // Every model must give one grid row per row tag that ConfiguratorAPI returns for
                // it.
                foreach (var m in Meter.All)
                {
                    await window.OpenMeter(m);
                    Assert.Equal(new Configurator.API.ConfiguratorAPI().GetRowTags(m).Length, Ui.Find<DataGridView>(window, "dataGridView1").Rows.Count);
                }
                window.Close();
            });
        }

        /// <summary>
        /// SPT943rev3 gives ten rows and a tree of ОБЩ, ТВ1 and ТВ2. Only the two СП rows have
        /// enabled buttons in column 4.
        /// </summary>
        [Fact]
        public void OpeningAModelBuildsTreeAndGrid()
        {
            Ui.Run(async () =>
            {
                var window = new MainWindow();
                window.Show();
                var grid = Ui.Find<DataGridView>(window, "dataGridView1");
                var tree = Ui.Find<TreeView>(window, "treeView1");

                await window.OpenMeter(Meter.SPT943rev3);
                Assert.Equal(10, grid.Rows.Count);
                Assert.Equal(new[] { "ОБЩ", "ТВ1", "ТВ2" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(x => x.Text));
                Assert.Equal(new[] { "ТВ1/СП", "ТВ2/СП" }, EnabledButtons(grid, 4));

                // Galsanor6: the parameter shows the address without the channel, a container
                // gives one row per element, and the mask rows have the editor.
                await window.OpenMeter(Meter.STANDIN_HEAT6);
                // The expected count treats a DataTag6Container as its tags' length and every
                // other tag as one row.
                Assert.Equal(Meter.STANDIN_HEAT6.CreateTags().Sum(x => x is DataTag6Container c ? c.tags.Length : 1), grid.Rows.Count);
                Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), x => (string)x.Cells[0].Value == "т2" && (string)x.Cells[1].Value == "104");
                // Finds the 031 node under the first channel node; it must have exactly two
                // children, in this order.
                Assert.Equal(new[] { "031н00", "031н01" }, tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single(x => x.Text == "031").Nodes.Cast<TreeNode>().Select(x => x.Text));
                // For this model the editor buttons are in column 3, not column 4 as for
                // SPT943rev3.
                Assert.Equal(new[] { "0/031н00", "0/031н01" }, EnabledButtons(grid, 3));

                // SPE542 keeps its 031н00 without the editor.
                await window.OpenMeter(Meter.SPE542);
                Assert.Empty(EnabledButtons(grid, 3));
                window.Close();
            });
        }

        [Fact]
        public void TreeClickFiltersTheGrid()
        {
            Ui.Run(async () =>
            {
                var window = new MainWindow();
                window.Show();
                var grid = Ui.Find<DataGridView>(window, "dataGridView1");
                var tree = Ui.Find<TreeView>(window, "treeView1");
                await window.OpenMeter(Meter.SPT943rev3);
                // A click is simulated by invoking the private treeView1_NodeMouseClick handler
                // with a single left-button event.
                void Click(TreeNode node) => Ui.Call(window, "treeView1_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                // Nodes[1] is ТВ1, by the order asserted in OpeningAModelBuildsTreeAndGrid, so
                // only ТВ1 rows must remain.
                Click(tree.Nodes[0].Nodes[1]);
                Assert.Equal(new[] { "ТВ1" }, grid.Rows.Cast<DataGridViewRow>().Select(x => (string)x.Cells[0].Value).Distinct());
                // The first child of ТВ2 narrows the grid to exactly one row; Single throws
                // otherwise.
                Click(tree.Nodes[0].Nodes[2].Nodes[0]);
                Assert.Equal("ТВ2/СП", grid.Rows.Cast<DataGridViewRow>().Single().Cells[0].Value + "/" + grid.Rows[0].Cells[1].Value);
                // The rows a filter makes keep their settings buttons as DisableRowsSetingsButtons says.
                Assert.Equal(new[] { "ТВ2/СП" }, EnabledButtons(grid, 4));
                // Clicking the root brings back all ten rows.
                Click(tree.Nodes[0]);
                Assert.Equal(10, grid.Rows.Count);
                window.Close();
            });
        }
    }
}
