/*
 * Shows the consumption-scheme pictures for one meter, loaded from files under CircuitPictures
 * relative to the working directory. The constructor picks a list of paths by meter type and loads
 * each file into a fixed-width PictureBox in a scrolling flow panel.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Galsanor;
using Galsanor.Meters;

namespace Configurator
{
    public partial class SchemeImagesWindow : Form
    {
        public SchemeImagesWindow(Meter m)
        {
            InitializeComponent();

            Text += " " + m;

            string[] _photosNames943_3 = { @"CircuitPictures\943_3\943_3_0.PNG",
                @"CircuitPictures\943_3\943_3_1.PNG",
                @"CircuitPictures\943_3\943_3_2.PNG"};

            string[] _photosNames944 = { @"CircuitPictures\944\944_0.PNG",
                @"CircuitPictures\944\944_1.PNG",
                @"CircuitPictures\944\944_2.PNG"};

            string[] _photosNames742 = { @"CircuitPictures\742\742_0.PNG"};

            string[] _photosNames740 = { @"CircuitPictures\740\740_0.PNG",
                @"CircuitPictures\740\740_1.PNG"};


            string[] _photosNames941_20 = { @"CircuitPictures\941_20\941_20_0.PNG",
                @"CircuitPictures\941_20\941_20_1.PNG",
                @"CircuitPictures\941_20\941_20_2.PNG"};


            string[] images = null;
            // SPT940 shares the SPT941_20 pictures.
            if (m == Meter.SPT941_20 || m == Meter.SPT940)
            {
                images = _photosNames941_20;
            }
            else if (m == Meter.SPG742)
            {
                images = _photosNames742;
            }
            else if (m == Meter.SPG740)
            {
                images = _photosNames740;
            }
            else if (m == Meter.SPT943rev3)
            {
                images = _photosNames943_3;
            }
            else if (m == Meter.SPT944)
            {
                images = _photosNames944;
            }
            else
            {
                // Any other meter closes the window as soon as it loads, with no pictures added.
                // Closing here, before the handle exists, would dispose it before Show.
                Load += (s, e) => Close();
                return;
            }

            for (int i = 0; i < images.Count(); i++)
            {
                // A missing or unreadable file is skipped, so the window may show fewer pictures
                // than are listed.
                try
                {
                    PictureBox pb = new PictureBox();

                    // The paths are written with backslashes; swapping in the platform separator
                    // lets them resolve where the separator is '/'.
                    var img = Image.FromFile((images[i].Replace('\\', System.IO.Path.DirectorySeparatorChar)));
                    pb.Width = 500;
                    // Width is fixed at 500 while height keeps the image's own height; Zoom then
                    // fits the picture inside, keeping its aspect ratio.
                    pb.Height = img.Height;
                    pb.Image = img;
                    // Image.FromFile keeps the file open until the image is disposed, so the image
                    // is released together with its PictureBox.
                    pb.Disposed += (s, e) => img.Dispose();
                    pb.SizeMode = PictureBoxSizeMode.Zoom;
                    flowLayoutPanel1.Controls.Add(pb);
                }
                catch { }
            }
        }



        private void SchemeImagesWindow_Load(object sender, EventArgs e)
        {

        }
    }
}
