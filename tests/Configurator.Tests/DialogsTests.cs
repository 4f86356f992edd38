using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Galsanor.Meters;
using Xunit;

namespace Configurator.Tests
{
    public class DialogsTests
    {
        [Fact]
        public void SchemeWindowShowsTheModelsPictures()
        {
            Ui.Run(() =>
            {
                Directory.SetCurrentDirectory(System.AppDomain.CurrentDomain.BaseDirectory);
                var window = new SchemeImagesWindow(Meter.SPT944);
                window.Show();
                var pictures = Ui.Find<FlowLayoutPanel>(window, "flowLayoutPanel1").Controls.OfType<PictureBox>().ToList();
                Assert.Equal(3, pictures.Count);
                Assert.All(pictures, x => Assert.NotNull(x.Image));
                window.Close();
                return Task.CompletedTask;
            });
        }
    }
}
