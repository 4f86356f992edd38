using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using Configurator.Properties;
using Galsanor.Comms.Connections;
using Galsanor.Meters;
using Xunit;

namespace Configurator.Tests
{
    public class SaveAndPrintTests
    {
        [Fact]
        public void SavingWritesAFileThatReadsBackAndAReadSavesItself()
        {
            // A random folder name under the temp path; the test does not create it, and the whole
            // tree is deleted after Ui.Run.
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var port = Ui.StartStandIn(Meter.SPT944);
            Ui.Run(async () =>
            {
                Ui.ResetSettings();
                Settings.Default.SavedGenerateFileName = true;
                Settings.Default.SavedFolderPath = folder;
                var window = new MainWindow();
                window.Show();
                await window.OpenMeter(Meter.SPT944);
                var table = ((ControlsInitializer)Ui.Field(window, "controls")).GetDataTable();
                // A value is edited before saving, so the file must carry the changed table, not
                // only the values from opening.
                table.Rows[2][3] = "9903";
                var path = window.SaveDatabase();
                Assert.Equal(folder, Path.GetDirectoryName(path));
                Assert.StartsWith("SPT944_", Path.GetFileName(path));
                var saved = new DataTable();
                saved.ReadXml(path);
                // Hidden columns (the row number, the originals) are not written.
                var shown = table.Columns.Cast<DataColumn>().Where(x => x.ColumnMapping != MappingType.Hidden).Select(x => x.ColumnName).ToList();
                // Rows are compared cell by cell, in order, over the shown columns only.
                Assert.Equal(table.Rows.Cast<DataRow>().Select(x => shown.Select(c => x[c])), saved.Rows.Cast<DataRow>().Select(x => shown.Select(c => x[c])));

                // The first file is deleted so that the single file found later can only be the
                // one the read saved.
                File.Delete(path);
                Settings.Default.SavedAutoSave = true;
                MainWindow.SetConnection(new TCPConnection(2000, "localhost", port));
                MainWindow.SetConnectionBus(0);
                await window.ReadDatabase();
                Assert.Single(Directory.GetFiles(folder, "SPT944_*.xml"));
                window.Close();
            });
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// CreatePrintTable must drop read-only rows and descriptions when those settings are off,
        /// and keep every row when they are on. PrintPage must then spread the STANDIN_HEAT6 table
        /// over more than one page.
        /// </summary>
        [Fact]
        public void PrintingHonoursTheSettingsAndPagesOver()
        {
            Ui.Run(async () =>
            {
                Ui.ResetSettings();
                var window = new MainWindow();
                window.Show();
                await window.OpenMeter(Meter.STANDIN_HEAT6);
                int rows = ((ControlsInitializer)Ui.Field(window, "controls")).GetDataTable().Rows.Count;

                Settings.Default.SavedPrintReadonly = false;
                Settings.Default.SavedPrintDescriptions = false;
                var table = window.CreatePrintTable();
                // With read-only printing off, neither the 005 parameter nor any т3 row may
                // appear.
                Assert.DoesNotContain(table.Rows.Cast<DataRow>(), x => (string)x[1] == "005" || (string)x[0] == "т3");
                // With descriptions off, column 4 is the empty string in every row, not null.
                Assert.All(table.Rows.Cast<DataRow>(), x => Assert.Equal("", x[4]));

                Settings.Default.SavedPrintReadonly = true;
                Settings.Default.SavedPrintDescriptions = true;
                table = window.CreatePrintTable();
                Assert.Equal(rows, table.Rows.Count);
                Assert.Equal("Схема учёта", table.Rows[0][4]);

                await window.OpenMeter(Meter.SPT941_20);
                table = window.CreatePrintTable();
                // The SPT941_20 operative flag is printed as the words Нет or Да, not as a
                // boolean.
                Assert.Equal(new[] { "Нет", "Нет", "Нет", "Нет", "Да" }, table.Rows.Cast<DataRow>().Select(x => x[2]));
                // The printed columns are the grid's: no internal ones such as ОрОпер.
                Assert.Equal(new[] { "Канал", "Параметр", "Оперативный", "Значение", "Единицы измерения", "Описание" }, table.Columns.Cast<DataColumn>().Select(x => x.ColumnName));

                // Each page takes the rows that fit; the last one says there are no more.
                await window.OpenMeter(Meter.STANDIN_HEAT6);
                // printTable is private, so the table is put there by reflection before PrintPage
                // runs over it.
                typeof(MainWindow).GetField("printTable", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(window, window.CreatePrintTable());
                int pages = 0;
                using (var bitmap = new Bitmap(850, 1100))
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    PrintPageEventArgs page;
                    do
                    {
                        // A new PrintPageEventArgs is made for each pass: a 750 by 1000 margin
                        // area on an 850 by 1100 page, with no page settings.
                        page = new PrintPageEventArgs(graphics, new Rectangle(50, 50, 750, 1000), new Rectangle(0, 0, 850, 1100), null);
                        window.PrintPage(window, page);
                        pages++;
                    }
                    while (page.HasMorePages);
                }
                // After the last page, printRow equals the row count, so the pages together
                // reached every row.
                Assert.Equal(rows, Ui.Field(window, "printRow"));
                Assert.True(pages > 1);
                window.Close();
            });
        }
    }
}
