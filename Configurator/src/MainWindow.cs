/*
 * Shows a meter model's database as a channel tree and a parameter grid, built by
 * ControlsInitializer, and reads, writes, saves and prints it. rowTags is kept index-aligned with
 * the DataTable rows, and grid rows are mapped back to that index through the 1-based Number
 * column, because filtering changes the grid's own row order. Meter exchanges go through a bus
 * that GetBus builds lazily from the static connection settings. The bus is rebuilt whenever
 * linkVersion or the open model has changed. Each exchange runs on a worker task after CheckMeter
 * and closes the bus afterwards unless keepalive is set. OpenMeter must run first, since controls,
 * meter and rowTags stay null or empty until then.
 */
using Configurator.API;
using Configurator.Properties;
using Galsanor.Comms;
using Galsanor.Comms.Connections;
using Galsanor.Comms.Device_protocols;
using Galsanor.Comms.Protocols.M4;
using Galsanor.Meters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Configurator.TableColumnsNumbers;

namespace Configurator
{
    /// <summary>
    /// The main form: a meter model's database in the channel tree and the parameter grid, and the
    /// reading, writing, saving and printing of it.
    /// </summary>
    public partial class MainWindow : Form, IGuiProcess
    {
        // Set by ConnSettingsWindow. Any change makes the next operation build a new bus, which
        // starts a new session.
        static Connection connection;
        /// <summary>
        /// 0 lets GetBus choose by model. 1 gives an M4Bus, and any other value gives an SPBus.
        /// </summary>
        static int connectionBus;
        static BaudRate baudRate;
        /// <summary>
        /// In milliseconds; copied into connection.Timeout each time GetBus builds a bus.
        /// </summary>
        static int timeout = 3000;
        /// <summary>
        /// Bumped by every static setter. GetBus compares it with busVersion to tell whether the
        /// cached bus was built from older settings.
        /// </summary>
        static int linkVersion;

        /// <summary>
        /// The cached bus, together with the settings version and model it was built for. GetBus
        /// rebuilds it when either of these no longer matches.
        /// </summary>
        IBus bus;
        int busVersion = -1;
        Meter busMeter;

        /// <summary>
        /// Both stay null until the first OpenMeter, which is why several handlers return early on
        /// a null controls.
        /// </summary>
        Meter meter;
        ControlsInitializer controls;
        // The tags behind the table rows: tag i is table row i.
        DataTag[] rowTags;
        // Table rows that the meter's configuration leaves unused (TagsDependencies).
        HashSet<int> disabledRows = new HashSet<int>();
        /// <summary>
        /// The row filter left by the last tree click. It is kept apart so that ApplyFilter can AND
        /// it with the channel filters.
        /// </summary>
        string treeFilter = "";
        /// <summary>
        /// In points; passed to the dialogs and changed by SetSize and the zoom buttons.
        /// </summary>
        float fontSize = 8.25f;
        /// <summary>
        /// Non-null only while RunRowsOnBus's progress window is open; EndProgress closes it and
        /// clears the field.
        /// </summary>
        ProgressForm progress;
        /// <summary>
        /// Shared across PrintPage calls for one print job. BeginPrint rebuilds the table and
        /// resets the row to 0.
        /// </summary>
        int printRow;
        DataTable printTable;

        /// <summary>
        /// The combo lists Meter.All, and picking an item opens that model. Save, Print, Read and
        /// Write stay disabled until EnableButtons is called.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            toolStripComboBoxMeter.Items.AddRange(Meter.All);
            SetZoomButtonsVisibility((bool)Settings.Default["SavedShowZoomButtons"]);
            BlockButtons();
        }

        /// <summary>
        /// Closes the previous connection only when a different object replaces it. Passing the
        /// current connection again keeps it open but still bumps linkVersion.
        /// </summary>
        public static void SetConnection(Connection c)
        {
            if (connection != null && connection != c)
            {
                connection.Close();
            }
            connection = c;
            linkVersion++;
        }

        /// <summary>
        /// Like every setter here, it bumps linkVersion even when the value is unchanged, so the
        /// next operation builds a fresh bus.
        /// </summary>
        public static void SetConnectionBus(int index)
        {
            connectionBus = index;
            linkVersion++;
        }

        public static void SetBaudRate(BaudRate rate)
        {
            baudRate = rate;
            linkVersion++;
        }

        public static void SetTimeout(int ms)
        {
            timeout = ms;
            linkVersion++;
        }

        #region IGuiProcess

        public void EnableButtons(Meter m)
        {
            toolStripMenuItemSave.Enabled = true;
            toolStripMenuItemPrint.Enabled = true;
            toolStripMenuItemRead.Enabled = true;
            toolStripMenuItemWrite.Enabled = true;
        }

        public void BlockButtons()
        {
            toolStripMenuItemSave.Enabled = false;
            toolStripMenuItemPrint.Enabled = false;
            toolStripMenuItemRead.Enabled = false;
            toolStripMenuItemWrite.Enabled = false;
        }

        /// <summary>
        /// Safe to call twice, because the null-conditional call skips an already cleared window.
        /// </summary>
        public void EndProgress()
        {
            progress?.CloseWindow();
            progress = null;
        }

        /// <summary>
        /// Reads the current row's parameter from the meter; the original value stays, so a
        /// changed value still counts as changed.
        /// </summary>
        public async Task ReadTagContextMenuHandler()
        {
            // The current grid row is mapped to its table index through the Number column, so
            // filtering does not shift it.
            int i = CurrentTableRow();
            var b = GetBus();
            if (i < 0 || b == null)
                return;
            var tag = rowTags[i];
            // The read fills the rowTags element itself on a worker task.
            var error = await RunOnBus(b, () => b.ReadTag(tag));
            // The error mark is set or cleared whatever the outcome.
            controls.SetErrorValue(meter, tag, error != null);
            if (error == null)
            {
                controls.SetSingleTableValue(meter, i, tag, true);
                // A new value can change which parameters apply, so the greyed rows and filters
                // are recomputed.
                UpdateDependencies();
            }
        }

        public async Task WriteTagContextMenuHandler()
        {
            int i = CurrentTableRow();
            var b = GetBus();
            if (i < 0 || b == null)
                return;
            // Commits an edit in progress, so TagFromTable reads the typed value rather than the
            // old one.
            dataGridView1.EndEdit();
            var tag = TagFromTable(i);
            var error = await RunOnBus(b, () => b.WriteTag(tag));
            controls.SetErrorValue(meter, tag, error != null);
            if (error == null)
            {
                // Only row i is passed, so the changed state of the other rows is left as it was.
                controls.RefreshParametersModificaions(meter, new[] { i });
            }
        }

        #endregion

        /// <summary>
        /// Opens the model's database offline: every value is the list's default.
        /// </summary>
        internal async Task OpenMeter(Meter m)
        {
            // On a second open, the grid is unbound and the old controls released before new ones
            // are made.
            if (controls != null)
            {
                dataGridView1.DataSource = null;
                controls.DeInit(dataGridView1, treeView1);
            }
            meter = m;
            controls = new ControlsInitializer(this);
            // Built with the same ConfiguratorAPI order as the table rows, which keeps rowTags[i]
            // and table row i on the same parameter.
            rowTags = new ConfiguratorAPI().GetRowTags(m);
            disabledRows.Clear();
            treeFilter = "";
            await controls.Init(m, dataGridView1, treeView1);
            treeView1.Nodes[0].Expand();
            // Reuses the context menu that Init attached to the first column for the whole grid.
            dataGridView1.ContextMenuStrip = dataGridView1.Columns[0].ContextMenuStrip;
            UpdateDependencies();
            toolStripStatusLabel1.Text = "БД прибора " + m + ": " + rowTags.Length + " параметров";
        }

        /// <summary>
        /// The Number column holds the 1-based table position, so Number 1 gives index 0. A row not
        /// bound to a DataRowView gives -1.
        /// </summary>
        int TableRowOf(DataGridViewRow row)
        {
            var view = row.DataBoundItem as DataRowView;
            return view == null ? -1 : (int)view.Row[Number(meter)] - 1;
        }

        int CurrentTableRow()
        {
            return dataGridView1.CurrentRow == null ? -1 : TableRowOf(dataGridView1.CurrentRow);
        }

        /// <summary>
        /// The row's tag with the value and operative flag shown in the table.
        /// </summary>
        DataTag TagFromTable(int i)
        {
            // Copies the shown value into rowTags[i] itself, so the shared tag array always
            // carries the last values read from the grid.
            var row = controls.GetDataTable().Rows[i];
            rowTags[i].Value = row[Value(meter)].ToString();
            if (meter is Galsanor4)
            {
                // A non-bool cell, such as DBNull, is read as false.
                rowTags[i].Oper = row[Oper()] is bool b && b;
            }
            return rowTags[i];
        }

        string TableValue(string address)
        {
            // The first tag with that address wins. When no tag has it, the result is null, which
            // Mask turns into "".
            int i = Array.FindIndex(rowTags, x => x.Address == address);
            return i < 0 ? null : controls.GetDataTable().Rows[i][Value(meter)].ToString();
        }

        #region Dependencies and filters

        bool ShowAll => toolStripMenuItemShowAll.Checked;

        /// <summary>
        /// Greys the rows that the meter's configuration leaves unused and, with show-all off,
        /// hides the closed channels.
        /// </summary>
        internal void UpdateDependencies()
        {
            // Nothing to do before a model is open.
            if (meter == null)
                return;
            // Copies every grid value into rowTags, so the dependency rules judge the current,
            // possibly unwritten values.
            for (int i = 0; i < rowTags.Length; i++)
            {
                TagFromTable(i);
            }
            var disabled = TagsDependencies.GetTagsToDisbale(meter, rowTags, dataGridView1, ShowAll);
            // Tags are mapped back to row indices by lookup in rowTags; any tag not found there
            // (index -1) is dropped.
            disabledRows = new HashSet<int>(disabled.Select(x => Array.IndexOf(rowTags, x)).Where(x => x >= 0));
            ApplyFilter();
            dataGridView1.Invalidate();
        }

        /// <summary>
        /// Pads with '0' on the right: value "101" with length 5 gives "10100", and a missing
        /// address gives "00000".
        /// </summary>
        string Mask(string address, int length)
        {
            return (TableValue(address) ?? "").PadRight(length, '0');
        }

        /// <summary>
        /// Joins the non-empty parts with AND. With tree filter X and channel filters A and B, the
        /// result is "(X) AND A AND B", and with no parts it is "", which removes the filter.
        /// </summary>
        void ApplyFilter()
        {
            var closed = new string[0];
            var filters = new List<string>();
            if (!string.IsNullOrEmpty(treeFilter))
            {
                filters.Add("(" + treeFilter + ")");
            }
            if (meter is Galsanor6 && !ShowAll)
            {
                filters.Add(controls.GetFilterX6Quiery(Mask("031н00", meter.MaxChannels), "т"));
                filters.Add(controls.GetFilterX6Quiery(Mask("031н01", meter.MaxGroups), "п"));
                // These channel names are used only to grey the matching tree nodes below.
                closed = controls.GetChannelsToBeReadonly(TableValue("031н00"), "т", meter.MaxChannels)
                    .Concat(controls.GetChannelsToBeReadonly(TableValue("031н01"), "п", meter.MaxGroups)).ToArray();
            }
            controls.SetTableFilter(string.Join(" AND ", filters.Where(x => x.Length > 0)));
            // A new filter makes new grid rows, whose settings buttons start enabled.
            controls.DisableRowsSetingsButtons(meter, dataGridView1);
            // No tree has been built yet when there is no root node.
            if (treeView1.Nodes.Count > 0)
            {
                foreach (TreeNode node in treeView1.Nodes[0].Nodes)
                {
                    node.ForeColor = closed.Contains(node.Text) ? SystemColors.GrayText : SystemColors.WindowText;
                }
            }
        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (controls == null)
                return;
            // The row filter that FilterTags leaves on the view becomes the tree's part, which
            // ApplyFilter then combines.
            controls.FilterTags(e.Node, meter, true);
            treeFilter = controls.GetDataTable().DefaultView.RowFilter;
            ApplyFilter();
        }

        private void toolStripMenuItemShowAll_CheckedChanged(object sender, EventArgs e)
        {
            UpdateDependencies();
        }

        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells (row -1) and grids with no model open keep their style.
            if (controls == null || e.RowIndex < 0)
                return;
            int i = TableRowOf(dataGridView1.Rows[e.RowIndex]);
            if (i < 0)
                return;
            // A disabled row's grey style takes precedence over the error colour.
            if (disabledRows.Contains(i))
            {
                e.CellStyle.ForeColor = SystemColors.GrayText;
                e.CellStyle.BackColor = SystemColors.Control;
            }
            else if (controls.ParamError(meter, i))
            {
                e.CellStyle.BackColor = Color.MistyRose;
            }
        }

        private void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Any cell of a disabled row refuses editing. An unbound row maps to -1, which is
            // never in the set.
            e.Cancel = disabledRows.Contains(TableRowOf(dataGridView1.Rows[e.RowIndex]));
        }

        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A typed value may change which parameters are in use; the grid is rebuilt after the
            // edit ends.
            if (meter is Galsanor6 && e.RowIndex >= 0 && IsHandleCreated)
            {
                // BeginInvoke needs a window handle, hence the IsHandleCreated check.
                BeginInvoke((Action)UpdateDependencies);
            }
        }

        private void dataGridView1_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The context menu works on the row under the mouse.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                dataGridView1.CurrentCell = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];
            }
        }

        #endregion

        #region Editors

        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only clicks on disable-button cells open the editor.
            if (e.RowIndex < 0 || !(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewDisableButtonCell cell))
                return;
            // The cell's own flag and the row's disabled state each block the editor.
            if (!cell.Enabled || disabledRows.Contains(TableRowOf(dataGridView1.Rows[e.RowIndex])))
                return;
            var row = dataGridView1.Rows[e.RowIndex];
            // The editor gets the row's parameter, channel and current value, plus this form and
            // the current font size.
            using (var editor = new ParameterEditorForm(meter, row.Cells[Parameter(meter)].Value.ToString(),
                row.Cells[Channel(meter)].Value.ToString(), row.Cells[Value(meter)].Value.ToString(), this, fontSize))
            {
                editor.ShowDialog(this);
            }
        }

        /// <summary>
        /// The parameter editor's OK: the row's value changes, so it counts as changed.
        /// </summary>
        public void SetDataGridViewValue(string value, string parameter, string channel)
        {
            // A null value leaves the table unchanged.
            if (value == null)
                return;
            // The index comes back 1-based, like the Number column, hence the -1.
            int i = controls.GetTableRowIndex(meter, parameter, channel) - 1;
            controls.GetDataTable().Rows[i][Value(meter)] = value;
            UpdateDependencies();
        }

        private void toolStripMenuItemConnection_Click(object sender, EventArgs e)
        {
            // A modal dialog at the current font size.
            using (var window = new ConnSettingsWindow(fontSize))
            {
                window.ShowDialog(this);
            }
        }

        private void toolStripMenuItemProgramSettings_Click(object sender, EventArgs e)
        {
            // The dialog gets the current size and zoom button visibility, plus the callbacks it
            // uses to change them.
            using (var window = new SettingsWindow(fontSize, SetSize, toolStripButtonZoomIn.Visible, SetZoomButtonsVisibility))
            {
                window.ShowDialog(this);
            }
        }

        internal void SetSize(float size)
        {
            fontSize = size;
            // New Font objects are built at the requested size on the existing font families.
            treeView1.Font = new Font(treeView1.Font.FontFamily, size);
            dataGridView1.Font = new Font(dataGridView1.Font.FontFamily, size);
            // Mono gives the cell and header styles a font of their own, so they are set too. Its
            // auto-size leaves no room for the text, which it then does not draw, so rows and
            // headers get the template's 22 px at 8.25 pt, grown with the font.
            dataGridView1.DefaultCellStyle.Font = dataGridView1.ColumnHeadersDefaultCellStyle.Font = dataGridView1.Font;
            // For example, a font 13 px high gives rows and headers of 22 px.
            dataGridView1.RowTemplate.Height = dataGridView1.ColumnHeadersHeight = dataGridView1.Font.Height + 9;
            // Existing rows do not pick up a changed RowTemplate, so each one is resized.
            foreach (DataGridViewRow row in dataGridView1.Rows)
                row.Height = dataGridView1.RowTemplate.Height;
        }

        internal void SetZoomButtonsVisibility(bool visible)
        {
            toolStripButtonZoomIn.Visible = visible;
            toolStripButtonZoomOut.Visible = visible;
        }

        /// <summary>
        /// The settings dialog's range and steps: 8..15, by 0.5 below 10 and by 1 from 10.
        /// </summary>
        private void toolStripButtonZoomIn_Click(object sender, EventArgs e)
        {
            // Rounds down to a half point first. 8.25 becomes 8, then 8.5; 9.75 becomes 9.5, then
            // 10; 10 becomes 11; and 15 stays at 15.
            float size = (float)Math.Floor(fontSize * 2) / 2;
            SetSize(Math.Min(15, size + (size >= 10 ? 1 : 0.5f)));
        }

        private void toolStripButtonZoomOut_Click(object sender, EventArgs e)
        {
            // Rounds up to a half point first. 8.25 becomes 8.5, then 8; 10 goes to 9.5, since the
            // step is 1 only above 10; 11 goes to 10; and 8 stays at 8.
            float size = (float)Math.Ceiling(fontSize * 2) / 2;
            SetSize(Math.Max(8, size - (size > 10 ? 1 : 0.5f)));
        }

        #endregion

        #region Meter I/O

        /// <summary>
        /// The bus the connection dialog chose: «Авто» picks М4 for Galsanor4 and СПСеть for
        /// Galsanor6. Null, after a message, when there is no connection or the bus does not serve
        /// the open model.
        /// </summary>
        IBus GetBus()
        {
            if (connection == null)
            {
                MessageBox.Show("Подключение не задано. Откройте «Настройки соединения».", "Ошибка!", MessageBoxButtons.OK);
                return null;
            }
            // Rebuilt when there is no bus yet, when a setting changed, or when another model is
            // open.
            if (bus == null || busVersion != linkVersion || busMeter != meter)
            {
                // The old bus is closed before it is replaced.
                bus?.Close();
                bool useAdr = (bool)Settings.Default["SavedUseDeviceAddress"];
                // Without SavedUseDeviceAddress both addresses are null.
                byte? device = useAdr ? ParseAddress(Settings.Default["SavedDeviceAdr"].ToString()) : null;
                byte? own = useAdr ? ParseAddress(Settings.Default["SavedOwnAdr"].ToString()) : null;
                // The automatic choice (0) gives 1 for Galsanor4 and 2 for any other model.
                int index = connectionBus == 0 ? (meter is Galsanor4 ? 1 : 2) : connectionBus;
                // Set before the bus is made, so a settings change reaches the new bus.
                connection.Timeout = timeout;
                bus = index == 1 ? (IBus)new M4Bus(connection, device, baudRate) : new SPBus(connection, own, device);
                busVersion = linkVersion;
                busMeter = meter;
            }
            // Checked on every call, on a cached bus as well as a new one.
            if (!bus.Serves(meter))
            {
                MessageBox.Show("Выбранный протокол не обслуживает прибор " + meter + ".", "Ошибка!", MessageBoxButtons.OK);
                return null;
            }
            return bus;
        }

        /// <summary>
        /// "Авто" gives null; "157 (128 + 29)" gives 157.
        /// </summary>
        static byte? ParseAddress(string text)
        {
            // Only the text before the first space is parsed. Empty text, or a number above 255
            // such as "300", also gives null.
            return byte.TryParse(text.Split(' ')[0], out byte address) ? address : (byte?)null;
        }

        /// <summary>
        /// Fails when the meter that answers is not the open model.
        /// </summary>
        void CheckMeter(IBus b)
        {
            // Runs on the worker task before each operation. A null answer is reported as an
            // unknown model.
            var answered = b.Identify();
            if (answered != meter)
            {
                throw new BusException("Ответил прибор " + (answered?.ToString() ?? "неизвестной модели") + ", а открыта БД прибора " + meter + ".");
            }
        }

        /// <summary>
        /// Runs one exchange in the background; gives the error shown, or null.
        /// </summary>
        async Task<string> RunOnBus(IBus b, Action action)
        {
            // Only a BusException is caught; any other exception reaches the caller.
            try
            {
                await Task.Run(() =>
                {
                    CheckMeter(b);
                    action();
                });
                return null;
            }
            catch (BusException ex)
            {
                // The await resumes on the UI thread, so the message box belongs to the form.
                MessageBox.Show(ex.Message, "Ошибка!", MessageBoxButtons.OK);
                return ex.Message;
            }
            finally
            {
                // Runs on success and failure alike.
                CloseUnlessKeepalive(b);
            }
        }

        void CloseUnlessKeepalive(IBus b)
        {
            if (!(bool)Settings.Default["SavedKeepalive"])
            {
                b.Close();
            }
        }

        /// <summary>
        /// Runs action(i) for each row in the background with a progress window; gives the rows
        /// that failed, or null when the meter did not answer, another meter answered or the user
        /// cancelled.
        /// </summary>
        async Task<List<int>> RunRowsOnBus(IBus b, IList<int> rows, Action<int> action, string title)
        {
            var cancel = new CancellationTokenSource();
            var failed = new List<int>();
            // The progress window's cancel callback signals the token that the loop checks.
            progress = new ProgressForm((s, e) => cancel.Cancel(), title);
            // At least 1, so an empty row list still gives a valid maximum.
            progress.SetMaxProgress(Math.Max(1, rows.Count));
            progress.Show(this);
            try
            {
                await Task.Run(() =>
                {
                    CheckMeter(b);
                    for (int n = 0; n < rows.Count; n++)
                    {
                        // Checked before each row, so a row already in progress finishes first.
                        cancel.Token.ThrowIfCancellationRequested();
                        // A failure on one row is recorded and the loop goes on. A failure in
                        // CheckMeter ends the whole run.
                        try
                        {
                            action(rows[n]);
                        }
                        catch (BusException)
                        {
                            failed.Add(rows[n]);
                        }
                        // A fresh done per pass gives each queued report its own count. The report
                        // is posted to the UI thread because the loop runs on a worker.
                        int done = n + 1;
                        BeginInvoke((Action)(() => progress?.ReportProgress(done)));
                    }
                }, cancel.Token);
                return failed;
            }
            catch (OperationCanceledException)
            {
                EndProgress();
                toolStripStatusLabel1.Text = "Операция отменена";
                return null;
            }
            catch (BusException ex)
            {
                EndProgress();
                MessageBox.Show(ex.Message, "Ошибка!", MessageBoxButtons.OK);
                return null;
            }
            finally
            {
                CloseUnlessKeepalive(b);
            }
        }

        /// <summary>
        /// Reads every parameter of the open model into the grid. The values read become the
        /// originals; the parameters that failed keep their values and are flagged.
        /// </summary>
        internal async Task ReadDatabase()
        {
            var b = GetBus();
            if (b == null)
                return;
            // Reads go into fresh copies holding only the channel, name and address, so rowTags
            // and the table keep their values until the results are merged.
            var tags = rowTags.Select(x => new DataTag { Channel = x.Channel, Name = x.Name, Address = x.Address }).ToArray();
            var failed = await RunRowsOnBus(b, Enumerable.Range(0, tags.Length).ToList(), i => b.ReadTag(tags[i]), "Чтение БД");
            if (failed == null)
                return;
            var table = controls.GetDataTable();
            // Row by row, a failed row keeps the table's value and the others take the value read.
            // With rows 0..2 and row 1 failed, rows 0 and 2 are replaced.
            var values = tags.Select((x, i) => failed.Contains(i) ? table.Rows[i][Value(meter)].ToString() : x.Value).ToArray();
            // Failed rows pass a null unit.
            var units = tags.Select((x, i) => failed.Contains(i) ? null : x.EU).ToArray();
            // The Fill methods go over the grid's rows, so the filter is off while they run.
            controls.SetTableFilter("");
            controls.FillTableWithValues(meter, dataGridView1, values);
            if (meter is Galsanor4)
            {
                var opers = tags.Select((x, i) => failed.Contains(i) ? (bool)table.Rows[i][Oper()] : x.Oper).ToArray();
                controls.FillTableWithOperationals(dataGridView1, opers);
            }
            controls.FillTableWithUnits(dataGridView1, units, meter);
            // Called with no row list, after all the Fill calls.
            controls.RefreshParametersModificaions(meter);
            // Error marks are cleared on the rows read and set on the rows that failed.
            controls.SetErrorsRead(meter, Enumerable.Range(0, tags.Length).Except(failed).ToArray(), false);
            controls.SetErrorsRead(meter, failed.ToArray(), true);
            UpdateDependencies();
            toolStripStatusLabel1.Text = "Считано параметров: " + (tags.Length - failed.Count) + ", с ошибкой: " + failed.Count;
            // With SavedAutoSave set, every completed read is saved at once.
            if ((bool)Settings.Default["SavedAutoSave"])
            {
                SaveDatabase();
            }
        }

        /// <summary>
        /// Writes every changed row; with «Использовать текущее время как ДО/ТО» ДО and ТО get the
        /// computer's date and time and are written too.
        /// </summary>
        internal async Task WriteChangedParameters()
        {
            dataGridView1.EndEdit();
            var b = GetBus();
            if (b == null)
                return;
            var table = controls.GetDataTable();
            // Rows that ControlsInitializer does not report as unmodified.
            var rows = Enumerable.Range(0, rowTags.Length).Where(i => !controls.paramIsNotModified(meter, i)).ToList();
            if ((bool)Settings.Default["SavedUseCurrentTime"])
            {
                var now = DateTime.Now;
                // Rows named ДО or ТО are added even when unchanged, without duplicates. ДО gets
                // two-digit day, month and year, and ТО gets hours, minutes and seconds, all
                // joined by dashes.
                foreach (int i in Enumerable.Range(0, rowTags.Length).Where(x => rowTags[x].Name == "ДО" || rowTags[x].Name == "ТО"))
                {
                    table.Rows[i][Value(meter)] = now.ToString(rowTags[i].Name == "ДО" ? "dd-MM-yy" : "HH-mm-ss");
                    if (!rows.Contains(i))
                        rows.Add(i);
                }
            }
            if (rows.Count == 0)
            {
                toolStripStatusLabel1.Text = "Нет изменённых параметров";
                return;
            }
            // The tags are built on the UI thread before the worker starts, so the loop touches
            // only this dictionary and never the grid.
            var tags = rows.ToDictionary(i => i, i => TagFromTable(i));
            var failed = await RunRowsOnBus(b, rows, i => b.WriteTag(tags[i]), "Запись параметров");
            if (failed == null)
                return;
            // Closes the progress window on success; the error paths of RunRowsOnBus have already
            // closed it.
            EndProgress();
            // Failed rows are left out of the refresh and get error marks instead.
            controls.RefreshParametersModificaions(meter, rows.Except(failed).ToArray());
            controls.SetErrorsRead(meter, rows.Except(failed).ToArray(), false);
            controls.SetErrorsRead(meter, failed.ToArray(), true);
            dataGridView1.Invalidate();
            toolStripStatusLabel1.Text = "Записано параметров: " + (rows.Count - failed.Count) + ", с ошибкой: " + failed.Count;
        }

        private async void toolStripMenuItemRead_Click(object sender, EventArgs e)
        {
            // Both handlers are async void, so the menu stays responsive while the bus works.
            await ReadDatabase();
        }

        private async void toolStripMenuItemWrite_Click(object sender, EventArgs e)
        {
            await WriteChangedParameters();
        }

        #endregion

        #region Save and print

        /// <summary>
        /// Writes the grid's table with its schema to SavedFolderPath (empty is the working
        /// folder), under a generated name or one chosen in a dialog. Gives the file, or null.
        /// </summary>
        internal string SaveDatabase()
        {
            var folder = Settings.Default["SavedFolderPath"].ToString();
            // A blank setting falls back to the current working directory.
            if (string.IsNullOrWhiteSpace(folder))
                folder = Directory.GetCurrentDirectory();
            // The timestamp has second resolution, so two saves of one model in the same second
            // get the same name.
            var name = meter + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".xml";
            string path = Path.Combine(folder, name);
            if (!(bool)Settings.Default["SavedGenerateFileName"])
            {
                using (var dialog = new SaveFileDialog { InitialDirectory = folder, FileName = name, Filter = "База данных (*.xml)|*.xml" })
                {
                    // Cancelling the dialog saves nothing.
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return null;
                    path = dialog.FileName;
                }
            }
            try
            {
                // Creates any missing folders on the path. GetFullPath gives a relative path a
                // directory.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                // WriteSchema stores the column types with the data.
                controls.GetDataTable().WriteXml(path, XmlWriteMode.WriteSchema);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                MessageBox.Show("Не удалось сохранить БД: " + ex.Message, "Ошибка!", MessageBoxButtons.OK);
                return null;
            }
            toolStripStatusLabel1.Text = "БД сохранена: " + path;
            return path;
        }

        /// <summary>
        /// The table to print: operative flags as text, disabled rows only with
        /// SavedPrintReadonly, descriptions only with SavedPrintDescriptions.
        /// </summary>
        internal DataTable CreatePrintTable()
        {
            var table = controls.CreateDataTableBase(meter, true);
            var source = controls.GetDataTable();
            bool printReadonly = (bool)Settings.Default["SavedPrintReadonly"];
            bool printDescriptions = (bool)Settings.Default["SavedPrintDescriptions"];
            // Source rows are walked by table index, the same index disabledRows uses.
            for (int i = 0; i < source.Rows.Count; i++)
            {
                if (disabledRows.Contains(i) && !printReadonly)
                    continue;
                var values = source.Rows[i].ItemArray
                    .Select((x, c) => x is bool b && table.Columns[c].DataType == typeof(string) ? (b ? "Да" : "Нет") : x).ToArray();
                if (!printDescriptions)
                    values[Description(meter)] = "";
                table.Rows.Add(values);
            }
            // Only the columns that the grid shows are printed.
            foreach (var column in table.Columns.Cast<DataColumn>().Where(x => !dataGridView1.Columns.Contains(x.ColumnName)).ToList())
                table.Columns.Remove(column);
            return table;
        }

        private void toolStripMenuItemSave_Click(object sender, EventArgs e)
        {
            dataGridView1.EndEdit();
            SaveDatabase();
        }

        private void toolStripMenuItemPrint_Click(object sender, EventArgs e)
        {
            dataGridView1.EndEdit();
            // Without an installed printer the dialog is not shown.
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                MessageBox.Show("Принтер не установлен.", "Ошибка!", MessageBoxButtons.OK);
                return;
            }
            using (var document = new PrintDocument { DocumentName = "БД " + meter })
            using (var dialog = new PrintDialog { Document = document, UseEXDialog = true })
            {
                // Runs at the start of every print job, so each print uses the current settings
                // and starts again from row 0.
                document.BeginPrint += (s, a) => { printTable = CreatePrintTable(); printRow = 0; };
                document.PrintPage += PrintPage;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        document.Print();
                    }
                    catch (Exception ex) when (ex is InvalidPrinterException || ex is System.ComponentModel.Win32Exception)
                    {
                        MessageBox.Show("Ошибка печати: " + ex.Message, "Ошибка!", MessageBoxButtons.OK);
                    }
                }
            }
        }

        /// <summary>
        /// Prints printTable from printRow on, as many rows as fit.
        /// </summary>
        internal void PrintPage(object sender, PrintPageEventArgs e)
        {
            // Drawn in points: Mono places text and lines alike only in this unit. The margins
            // come in hundredths of an inch.
            e.Graphics.PageUnit = GraphicsUnit.Point;
            // 0.72 converts hundredths of an inch to points: a 100-wide margin bound becomes 72
            // pt.
            var bounds = new RectangleF(e.MarginBounds.X * 0.72f, e.MarginBounds.Y * 0.72f, e.MarginBounds.Width * 0.72f, e.MarginBounds.Height * 0.72f);
            var columns = printTable.Columns.Cast<DataColumn>().ToList();
            using (var font = new Font(FontFamily.GenericSansSerif, 9))
            using (var bold = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Bold))
            {
                // Each column is as wide as its widest text, header included. When they are wider
                // than the page, the whole table is drawn smaller, so that no text is cut.
                var widths = columns.Select(x => printTable.Rows.Cast<DataRow>().Select(r => e.Graphics.MeasureString(r[x].ToString(), font).Width)
                    .Concat(new[] { e.Graphics.MeasureString(x.ColumnName, bold).Width }).Max() + 6).ToArray();
                // Never above 1, so a narrow table is not enlarged. Bounds 500 wide and columns
                // 800 wide give 0.625.
                float scale = Math.Min(1, bounds.Width / widths.Sum());
                e.Graphics.ScaleTransform(scale, scale);
                // The bounds are divided by the scale, so drawing in scaled units still fills the
                // page: 500 / 0.625 gives 800.
                bounds = new RectangleF(bounds.X / scale, bounds.Y / scale, bounds.Width / scale, bounds.Height / scale);
                float lineHeight = font.GetHeight(e.Graphics) + 4;
                float y = bounds.Top;
                // The title and the header line are repeated on every page.
                e.Graphics.DrawString("БД прибора " + meter, bold, Brushes.Black, bounds.Left, y);
                y += lineHeight * 1.5f;
                DrawLine(e.Graphics, bold, columns.Select(x => x.ColumnName), widths, bounds.Left, y, lineHeight);
                y += lineHeight;
                // A row is drawn only if it fits completely above the bottom margin, and printRow
                // carries on to the next page.
                while (printRow < printTable.Rows.Count && y + lineHeight <= bounds.Bottom)
                {
                    var row = printTable.Rows[printRow++];
                    DrawLine(e.Graphics, font, columns.Select(x => row[x].ToString()), widths, bounds.Left, y, lineHeight);
                    y += lineHeight;
                }
            }
            // Another page is requested while any row is still unprinted.
            e.HasMorePages = printRow < printTable.Rows.Count;
        }

        /// <summary>
        /// Draws the cells left to right, each with its column width, a grey frame and text inset 2
        /// points from the frame.
        /// </summary>
        static void DrawLine(Graphics g, Font font, IEnumerable<string> cells, float[] widths, float x, float y, float height)
        {
            int c = 0;
            foreach (var text in cells)
            {
                var cell = new RectangleF(x, y, widths[c], height);
                g.DrawRectangle(Pens.Gray, cell.X, cell.Y, cell.Width, cell.Height);
                g.DrawString(text, font, Brushes.Black, new RectangleF(cell.X + 2, cell.Y + 2, cell.Width - 4, cell.Height - 2));
                x += cell.Width;
                c++;
            }
        }

        #endregion

        private async void toolStripComboBoxMeter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each selection replaces the open database with the chosen model's defaults.
            await OpenMeter((Meter)toolStripComboBoxMeter.SelectedItem);
        }

        private void toolStripMenuItemExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
