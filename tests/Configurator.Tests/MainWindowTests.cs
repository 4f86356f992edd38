using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Galsanor.Meters;
using Xunit;

namespace Configurator.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void OpeningAModelBuildsTreeAndGrid()
        {
            Ui.Run(async () =>
            {
                var window = new MainWindow();
                window.Show();
                await window.OpenMeter(Meter.SPT943rev3);
                var grid = Ui.Find<DataGridView>(window, "dataGridView1");
                var tree = Ui.Find<TreeView>(window, "treeView1");
                Assert.Equal(10, grid.Rows.Count);
                Assert.Equal(new[] { "ОБЩ", "ТВ1", "ТВ2" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(x => x.Text));
                var enabled = grid.Rows.Cast<DataGridViewRow>().Where(x => ((DataGridViewDisableButtonCell)x.Cells[4]).Enabled)
                    .Select(x => x.Cells[0].Value + "/" + x.Cells[1].Value);
                Assert.Equal(new[] { "ТВ1/СП", "ТВ2/СП" }, enabled);
                window.Close();
            });
        }
    }
}
