/*
 * Drives the configurator's dialogs on the UI thread that Ui.Run provides. Each test builds a
 * form, finds its controls by name, sets them, and presses buttons with PerformClick. It then
 * reads MainWindow's private or static fields through Ui.Field, and the saved Settings, to see
 * what the dialog handed back. Tests that assert saved values start from Ui.ResetSettings. The
 * editor test rereads the window's controls field after OpenMeter so its assertions use the object
 * for the model just opened. Message boxes a dialog raises are closed by Ui, and their text is
 * read from Ui.LastMessage.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Configurator.Properties;
using Galsanor.Comms.Connections;
using Galsanor.Meters;
using Xunit;

namespace Configurator.Tests
{
    public class DialogsTests
    {
        /// <summary>
        /// Checks both outcomes of the accept button. An empty IP must leave the dialog open, show
        /// the settings message and set no connection. A host and port must create a TCPConnection,
        /// set the timeout, save the port and the connection type, and hide the dialog.
        /// </summary>
        [Fact]
        public void ConnectionDialogHandsATcpConnectionAndKeepsABadOneBack()
        {
            Ui.Run(() =>
            {
                Ui.ResetSettings();
                // Clearing the static connection first means the null check after the failed
                // accept cannot be met by a connection left over from an earlier test.
                MainWindow.SetConnection(null);
                var dialog = new ConnSettingsWindow(8.25f);
                dialog.Show();
                // Selects the network tab so that the accept below is made with the network page
                // showing.
                Ui.Find<TabControl>(dialog, "tabControl1").SelectedTab = Ui.Find<TabPage>(dialog, "tabPageNetwork");
                // An empty address is the bad input: the accept must fail and the dialog must stay
                // visible for another try.
                Ui.Find<TextBox>(dialog, "textBoxIp").Text = "";
                Ui.Find<Button>(dialog, "buttonAcceptSettings").PerformClick();
                Assert.Equal("Проверьте настройки подключения!", Ui.LastMessage);
                // When Ui.Field is given a Type, it reads a static field, so this checks
                // MainWindow's shared connection rather than an instance field.
                Assert.Null(Ui.Field(typeof(MainWindow), "connection"));
                Assert.True(dialog.Visible);

                Ui.Find<TextBox>(dialog, "textBoxIp").Text = "localhost";
                Ui.Find<NumericUpDown>(dialog, "numericUpDownPort").Value = 4321;
                Ui.Find<Button>(dialog, "buttonAcceptSettings").PerformClick();
                Assert.IsType<TCPConnection>(Ui.Field(typeof(MainWindow), "connection"));
                // The test never sets 3000 itself, so the accept must fill the static timeout with
                // that value.
                Assert.Equal(3000, Ui.Field(typeof(MainWindow), "timeout"));
                Assert.Equal(4321, Settings.Default.SavedNetworkPort);
                Assert.Equal("TCP", Settings.Default.SavedConnType);
                Assert.False(dialog.Visible);
                // The body does no awaiting, so it hands Ui.Run a task that has already finished.
                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Accepting the settings dialog must reach the main window through the SetSize and
        /// SetZoomButtonsVisibility delegates it was given, and must save the choices. The second
        /// half checks the toolbar zoom steps on the same window.
        /// </summary>
        [Fact]
        public void SettingsDialogSavesAndCallsBackFontSizeAndZoomButtons()
        {
            Ui.Run(async () =>
            {
                Ui.ResetSettings();
                var window = new MainWindow();
                window.Show();
                // The zoom-in button is visible after ResetSettings, so it becoming hidden later
                // can only come from the dialog's callback.
                var zoomIn = Ui.Find<ToolStrip>(window, "toolStrip1").Items["toolStripButtonZoomIn"];
                Assert.True(zoomIn.Visible);
                // A model is opened so the grid has rows whose cell and header fonts can be
                // measured after the size change.
                await window.OpenMeter(Meter.SPT941_20);
                var dialog = new SettingsWindow(8.25f, window.SetSize, true, window.SetZoomButtonsVisibility);
                dialog.Show();
                Ui.Find<NumericUpDown>(dialog, "numericUpDownFontSize").Value = 12;
                Ui.Find<CheckBox>(dialog, "checkBoxShowZoomButtons").Checked = false;
                Ui.Find<CheckBox>(dialog, "checkBoxDateTime").Checked = true;
                Ui.Find<Button>(dialog, "buttonAcceptSettings").PerformClick();
                var grid = Ui.Find<DataGridView>(window, "dataGridView1");
                // Both a data cell's and a header cell's inherited style are checked, so a size
                // applied only to rows or only to headers fails.
                Assert.Equal(12f, grid.Rows[0].Cells[1].InheritedStyle.Font.Size);
                Assert.Equal(12f, grid.Columns[1].HeaderCell.InheritedStyle.Font.Size);
                // Mono draws no text in a cell lower than the font's height and 4 px.
                Assert.True(grid.Rows[0].Height > grid.Font.Height + 4);
                Assert.Equal(12f, Ui.Field(window, "fontSize"));
                Assert.False(zoomIn.Visible);
                Assert.False(Settings.Default.SavedShowZoomButtons);
                Assert.True(Settings.Default.SavedUseCurrentTime);
                // The zoom buttons step as the dialog does: by 1 from 10, by 0.5 below, within 8..15.
                window.SetZoomButtonsVisibility(true);
                ((ToolStripButton)zoomIn).PerformClick();
                Assert.Equal(13f, Ui.Field(window, "fontSize"));
                // Worked steps: from 12, one zoom-in gives 13. From 8.5, which is below 10, each
                // zoom-out takes 0.5. The first click gives 8, and the second stays at 8, the
                // bottom of the range.
                window.SetSize(8.5f);
                var zoomOut = (ToolStripButton)Ui.Find<ToolStrip>(window, "toolStrip1").Items["toolStripButtonZoomOut"];
                zoomOut.PerformClick();
                zoomOut.PerformClick();
                Assert.Equal(8f, Ui.Field(window, "fontSize"));
                window.Close();
            });
        }

        /// <summary>
        /// Opens three models in turn and edits one parameter in each through ParameterEditorForm.
        /// After OK, the value must be written into the row found by GetTableRowIndex, and that row
        /// must read as modified.
        /// </summary>
        [Fact]
        public void EditorOkChangesTheRightRow()
        {
            Ui.Run(async () =>
            {
                var window = new MainWindow();
                window.Show();
                var grid = Ui.Find<DataGridView>(window, "dataGridView1");
                var controls = (ControlsInitializer)Ui.Field(window, "controls");

                await window.OpenMeter(Meter.STANDIN_HEAT6);
                controls = (ControlsInitializer)Ui.Field(window, "controls");
                // The editor starts from 1100 for 031н00 on channel 0; after the pipe_3 box is
                // ticked, the test expects 1101 in the table.
                var editor = new ParameterEditorForm(Meter.STANDIN_HEAT6, "031н00", "0", "1100", window, 8.25f);
                editor.Show();
                Ui.Find<CheckBox>(editor, "checkBox__pipe_3").Checked = true;
                Ui.Find<Button>(editor, "buttonOK").PerformClick();
                // GetTableRowIndex is used as one-based here, so one is subtracted to get the
                // DataTable row.
                int row = controls.GetTableRowIndex(Meter.STANDIN_HEAT6, "031н00", "0") - 1;
                // For this model the value is in column 2, while for SPT941_20 and SPT943rev3
                // below it is in column 3.
                Assert.Equal("1101", controls.GetDataTable().Rows[row][2]);
                // A false from paramIsNotModified is how the row is seen as changed after OK.
                Assert.False(controls.paramIsNotModified(Meter.STANDIN_HEAT6, row));

                await window.OpenMeter(Meter.SPT941_20);
                controls = (ControlsInitializer)Ui.Field(window, "controls");
                editor = new ParameterEditorForm(Meter.SPT941_20, "СП", "ОБЩ", "3", window, 8.25f);
                editor.Show();
                // The SPT941_20 editor for СП holds a single combo box; Single throws if there are
                // none or more than one. Index 7 must be saved as the value 7.
                Ui.Find<FlowLayoutPanel>(editor, "flowLayoutPanelComponents").Controls.OfType<ComboBox>().Single().SelectedIndex = 7;
                Ui.Find<Button>(editor, "buttonOK").PerformClick();
                row = controls.GetTableRowIndex(Meter.SPT941_20, "СП", "ОБЩ") - 1;
                Assert.Equal("7", controls.GetDataTable().Rows[row][3]);
                Assert.False(controls.paramIsNotModified(Meter.SPT941_20, row));

                // A one-digit scheme saved for SPT943rev3 opens the editor again on that value.
                await window.OpenMeter(Meter.SPT943rev3);
                editor = new ParameterEditorForm(Meter.SPT943rev3, "СП", "ТВ1", "01", window, 8.25f);
                editor.Show();
                Ui.Find<FlowLayoutPanel>(editor, "flowLayoutPanelComponents").Controls.OfType<ComboBox>().Single().SelectedIndex = 6;
                Ui.Find<Button>(editor, "buttonOK").PerformClick();
                // controls is reread after OK, and the next editor is built from the string the
                // table now holds, not from a literal.
                controls = (ControlsInitializer)Ui.Field(window, "controls");
                row = controls.GetTableRowIndex(Meter.SPT943rev3, "СП", "ТВ1") - 1;
                // This editor is never shown, so its result box is already filled when it is
                // constructed; it must show 5.
                editor = new ParameterEditorForm(Meter.SPT943rev3, "СП", "ТВ1", controls.GetDataTable().Rows[row][3].ToString(), window, 8.25f);
                Assert.Equal("5", Ui.Find<TextBox>(editor, "textBoxResult").Text);
                window.Close();
            });
        }

        /// <summary>
        /// SPT944 must show three pictures, each with an image loaded. SPE542 has none, so its
        /// window must dispose itself when shown.
        /// </summary>
        [Fact]
        public void SchemeWindowShowsTheModelsPictures()
        {
            Ui.Run(() =>
            {
                // The current directory is moved to the test assembly's base folder before the
                // window loads its pictures.
                Directory.SetCurrentDirectory(System.AppDomain.CurrentDomain.BaseDirectory);
                var window = new SchemeImagesWindow(Meter.SPT944);
                window.Show();
                var pictures = Ui.Find<FlowLayoutPanel>(window, "flowLayoutPanel1").Controls.OfType<PictureBox>().ToList();
                Assert.Equal(3, pictures.Count);
                Assert.All(pictures, x => Assert.NotNull(x.Image));
                window.Close();

                // A model without pictures shows no window, and showing it does not throw.
                window = new SchemeImagesWindow(Meter.SPE542);
                window.Show();
                Assert.True(window.IsDisposed);
                return Task.CompletedTask;
            });
        }
    }
}
