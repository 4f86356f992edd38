using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Configurator.Properties;
using Galsanor.Comms;
using Galsanor.Comms.Connections;
using Galsanor.Comms.Device_protocols;
using Galsanor.Comms.Protocols.M4;
using Galsanor.Meters;
using Xunit;

namespace Configurator.Tests
{
    public class MeterIOTests
    {
        /// <summary>
        /// Flattens containers into their tags before matching, and accepts either the name or the
        /// address, so a container element is found by an address such as 104т3. Single throws
        /// unless exactly one tag matches.
        /// </summary>
        static DataTag Tag(Meter m, string channel, string name)
        {
            return m.CreateTags().SelectMany(x => x is DataTag6Container c ? c.tags : new[] { x })
                .Single(x => x.Channel.Name == channel && (x.Name == name || x.Address == name));
        }

        /// <summary>
        /// Each call makes a new M4Bus on its own loopback connection with a 2000 timeout and a
        /// null second argument; AFaultyReplyIsAnError passes 5 there instead.
        /// </summary>
        static M4Bus Bus(ushort port)
        {
            return new M4Bus(new TCPConnection(2000, "localhost", port), null, BaudRate.Auto);
        }

        /// <summary>
        /// Matches the channel in column 0 and the parameter in column 1 of the window's current
        /// table; Single requires exactly one such row.
        /// </summary>
        static DataRow Row(MainWindow window, string channel, string parameter)
        {
            var table = ((ControlsInitializer)Ui.Field(window, "controls")).GetDataTable();
            return table.Rows.Cast<DataRow>().Single(x => (string)x[0] == channel && (string)x[1] == parameter);
        }

        /// <summary>
        /// Resets all settings, then sets MainWindow's static connection, bus 0 and timeout before
        /// making and showing the window.
        /// </summary>
        static MainWindow Open(Meter m, ushort port)
        {
            Ui.ResetSettings();
            MainWindow.SetConnection(new TCPConnection(2000, "localhost", port));
            MainWindow.SetConnectionBus(0);
            MainWindow.SetTimeout(2000);
            var window = new MainWindow();
            window.Show();
            return window;
        }

        [Fact]
        public void ReadingTheDatabaseFillsTheGrid()
        {
            var port = Ui.StartStandIn(Meter.SPT943rev3);
            var written = Tag(Meter.SPT943rev3, "ТВ2", "ВМ");
            written.Value = "250";
            written.Oper = false;
            Bus(port).WriteTag(written);
            Ui.Run(async () =>
            {
                var window = Open(Meter.SPT943rev3, port);
                await window.OpenMeter(Meter.SPT943rev3);
                var controls = (ControlsInitializer)Ui.Field(window, "controls");
                // The filter is set on the first channel node, but the row checked below is ТВ2,
                // so the read is expected to cover the whole table, not only the shown rows.
                controls.FilterTags(Ui.Find<TreeView>(window, "treeView1").Nodes[0].Nodes[0], Meter.SPT943rev3, true);
                await window.ReadDatabase();
                var row = Row(window, "ТВ2", "ВМ");
                // For this model, column 3 holds the value and column 2 the operative flag, the
                // two fields written above.
                Assert.Equal("250", row[3]);
                Assert.Equal(false, row[2]);
                Assert.Equal("м3/ч", row[4]);
                Assert.Equal(false, row[9]);
                // Column 6 holds a one-based row number, hence the minus one; after a full read,
                // the row must count as unmodified.
                Assert.True(controls.paramIsNotModified(Meter.SPT943rev3, (int)row[6] - 1));
                // The progress field must be cleared again once the read has finished.
                Assert.Null(Ui.Field(window, "progress"));
                window.Close();
            });
        }

        /// <summary>
        /// Writes one row from the context menu, changes the meter's value over a separate bus, and
        /// reads it back through the context menu. It then reads with no meter on the port and
        /// expects an error.
        /// </summary>
        [Fact]
        public void ContextMenuWritesOneAndReadsOne()
        {
            var port = Ui.StartStandIn(Meter.STANDIN_HEAT6);
            Ui.Run(async () =>
            {
                var window = Open(Meter.STANDIN_HEAT6, port);
                await window.OpenMeter(Meter.STANDIN_HEAT6);
                var controls = (ControlsInitializer)Ui.Field(window, "controls");
                var grid = Ui.Find<DataGridView>(window, "dataGridView1");
                var row = Row(window, "т3", "104");
                // For this model the row number is in column 5 and the value in column 2.
                int index = (int)row[5] - 1;
                row[2] = "90";
                // The handlers take no row argument, so the current cell is put on the target row
                // before each context-menu call.
                grid.CurrentCell = grid.Rows[index].Cells[0];
                await window.WriteTagContextMenuHandler();
                Assert.True(controls.paramIsNotModified(Meter.STANDIN_HEAT6, index));

                var check = Tag(Meter.STANDIN_HEAT6, "т3", "104т3");
                var bus = new SPBus(new TCPConnection(2000, "localhost", port), null, null);
                bus.ReadTag(check);
                Assert.Equal("90", check.Value);
                check.Value = "80";
                bus.WriteTag(check);
                bus.Close();

                await window.ReadTagContextMenuHandler();
                Assert.Equal("80", row[2]);
                // A single read keeps the original, so the row counts as changed.
                Assert.False(controls.paramIsNotModified(Meter.STANDIN_HEAT6, index));
                // Column 7 is false after a good read; the failed read below must set it to true.
                Assert.Equal(false, row[7]);

                // No meter on the port: a message, and the row is flagged.
                MainWindow.SetConnection(new TCPConnection(500, "localhost", Ui.FreePort()));
                await window.ReadTagContextMenuHandler();
                Assert.Contains("Ошибка связи", Ui.LastMessage);
                Assert.Equal(true, row[7]);
                window.Close();
            });
        }

        /// <summary>
        /// With SavedUseCurrentTime on, writing the changed rows must also set the meter's date.
        /// Afterwards every row counts as unmodified, and a fresh bus confirms the stored values.
        /// </summary>
        [Fact]
        public void WritingTheChangedParametersSetsDateAndTime()
        {
            var port = Ui.StartStandIn(Meter.SPT941_20);
            Ui.Run(async () =>
            {
                var window = Open(Meter.SPT941_20, port);
                // This is set after Open, because Open resets every setting to its default.
                Settings.Default.SavedUseCurrentTime = true;
                await window.OpenMeter(Meter.SPT941_20);
                var controls = (ControlsInitializer)Ui.Field(window, "controls");
                // One row changes its value (column 3) and another its operative flag (column 2),
                // so both kinds of change must be written.
                Row(window, "ОБЩ", "СР")[3] = "15";
                Row(window, "ОБЩ", "ТХ")[2] = false;
                await window.WriteChangedParameters();
                Assert.All(Enumerable.Range(0, controls.GetDataTable().Rows.Count), i => Assert.True(controls.paramIsNotModified(Meter.SPT941_20, i)));
                window.Close();
            });
            // The check runs on the test thread after Ui.Run has returned, over a bus of its own.
            var bus = Bus(port);
            var day = Tag(Meter.SPT941_20, "ОБЩ", "СР");
            var date = Tag(Meter.SPT941_20, "ОБЩ", "ДО");
            var oper = Tag(Meter.SPT941_20, "ОБЩ", "ТХ");
            bus.ReadTag(day);
            bus.ReadTag(date);
            bus.ReadTag(oper);
            Assert.Equal("15", day.Value);
            // The date tag must equal today's date in dd-MM-yy form, so it was written during this
            // test.
            Assert.Equal(DateTime.Now.ToString("dd-MM-yy"), date.Value);
            Assert.False(oper.Oper);
        }

        /// <summary>
        /// A meter that answers every M4 request with what reply makes of it.
        /// </summary>
        static ushort FakeMeter(Func<byte[], byte[]> reply)
        {
            // Port 0 lets the system pick a free loopback port, which is read back from
            // LocalEndpoint at the end.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // One client is accepted on a background thread, so a thread still blocked on reading
            // does not keep the test process alive.
            new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    // The loop has no exit of its own; any exception from reading, from reply or
                    // from writing ends it and is swallowed.
                    try
                    {
                        while (true)
                        {
                            // M4Frame.Read builds a request by pulling bytes one at a time through
                            // stream.ReadByte. A null answer sends nothing, which is how the
                            // silent meter is made.
                            var answer = reply(M4Frame.Read(stream.ReadByte));
                            if (answer != null)
                                stream.Write(answer, 0, answer.Length);
                        }
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
            return (ushort)((IPEndPoint)listener.LocalEndpoint).Port;
        }

        /// <summary>
        /// Each fault spoils the reply to the identify request in one way, and the BusException
        /// message must name that fault. Afterwards the bus must not have recorded a meter.
        /// </summary>
        [Theory]
        [InlineData("checksum", "контрольной суммы")]
        [InlineData("address", "другого адреса")]
        [InlineData("silent", "не отвечает")]
        public void AFaultyReplyIsAnError(string fault, string message)
        {
            var port = FakeMeter(request =>
            {
                if (fault == "silent")
                    return null;
                // The reply echoes the request's address and function, except in the address case,
                // which answers as 6 while the bus below is built with 5. The data is the
                // SPT941_20 code.
                var frame = M4Frame.Encode(fault == "address" ? (byte)6 : M4Frame.Nt(request), M4Frame.Fnc(request), new[] { Meter.SPT941_20.Code });
                if (fault == "checksum")
                    frame[frame.Length - 1] ^= 0xFF;
                return frame;
            });
            // The 500 ms timeout keeps the silent case short.
            var bus = new M4Bus(new TCPConnection(500, "localhost", port), 5, BaudRate.Auto);
            var error = Assert.Throws<BusException>(() => bus.Identify());
            Assert.Contains(message, error.Message);
            Assert.Null(bus.State.meter);
        }

        /// <summary>
        /// Each reply is delayed by 200 ms, so the 300 ms wait below falls in the middle of the
        /// read, and Cancel is pressed while it is still running.
        /// </summary>
        [Fact]
        public void CancelStopsTheRead()
        {
            var port = FakeMeter(request =>
            {
                Thread.Sleep(200);
                // Identify requests get the SPT941_20 code, and every other request gets the same
                // tab-separated text.
                var data = M4Frame.Fnc(request) == M4Frame.FncIdentify ? new[] { Meter.SPT941_20.Code } : System.Text.Encoding.UTF8.GetBytes("9\t0\t");
                return M4Frame.Encode(M4Frame.Nt(request), M4Frame.Fnc(request), data);
            });
            Ui.Run(async () =>
            {
                var window = Open(Meter.SPT941_20, port);
                await window.OpenMeter(Meter.SPT941_20);
                var read = window.ReadDatabase();
                await System.Threading.Tasks.Task.Delay(300);
                // The progress form is reached through the window's private field while the read
                // is still in progress.
                Ui.Find<Button>((Form)Ui.Field(window, "progress"), "buttonCancel").PerformClick();
                await read;
                Assert.Equal("Операция отменена", ((ToolStripStatusLabel)Ui.Find<StatusStrip>(window, "statusStrip1").Items[0]).Text);
                Assert.Equal("3", Row(window, "ОБЩ", "СП")[3]);
                Assert.Null(Ui.Field(window, "progress"));
                window.Close();
            });
        }

        [Fact]
        public void ReadingStopsWhenAnotherMeterOrBusAnswers()
        {
            var port = Ui.StartStandIn(Meter.SPT941_20);
            Ui.Run(async () =>
            {
                var window = Open(Meter.SPT944, port);
                await window.OpenMeter(Meter.SPT944);
                var value = Row(window, "ОБЩ", "СП")[3];
                await window.ReadDatabase();
                Assert.Contains("Ответил прибор SPT941_20", Ui.LastMessage);
                Assert.Equal(value, Row(window, "ОБЩ", "СП")[3]);

                MainWindow.SetConnectionBus(2);
                await window.ReadDatabase();
                Assert.Contains("не обслуживает прибор SPT944", Ui.LastMessage);

                MainWindow.SetConnection(null);
                await window.ReadDatabase();
                Assert.Contains("Подключение не задано", Ui.LastMessage);
                window.Close();
            });
        }

        /// <summary>
        /// Runs two reads on one M4Bus to check its State. The first read fills the meter, address,
        /// channel, baud rate and reply. The second read comes after lastIOTime has been moved past
        /// SessionIdleLimit; it must clear the selected channel, keep the meter and refresh
        /// lastIOTime.
        /// </summary>
        [Fact]
        public void BusStateFollowsTheSessionAndResetsWhenIdle()
        {
            var port = Ui.StartStandIn(Meter.SPT943rev3, 4);
            var bus = new M4Bus(new TCPConnection(2000, "localhost", port), null, BaudRate.Baud9600);
            bus.ReadTag(Tag(Meter.SPT943rev3, "ТВ1", "СП"));
            Assert.Same(Meter.SPT943rev3, bus.State.meter);
            Assert.Equal((byte)4, bus.State.activeNT);
            // Reading a ТВ1 tag leaves channel 1 selected.
            Assert.Equal((byte)1, bus.State.selectedTV);
            Assert.Equal(BaudRate.Baud9600, bus.State.initialBaudRate);
            Assert.NotNull(bus.State.devReply);

            // lastIOTime is set one second beyond the idle limit, so the next read finds the
            // session idle.
            bus.State.lastIOTime = DateTime.Now - M4Bus.SessionIdleLimit - TimeSpan.FromSeconds(1);
            bus.ReadTag(Tag(Meter.SPT943rev3, "ОБЩ", "СР"));
            Assert.Null(bus.State.selectedTV);
            Assert.Same(Meter.SPT943rev3, bus.State.meter);
            Assert.True(DateTime.Now - bus.State.lastIOTime < TimeSpan.FromSeconds(5));
            bus.Close();
        }
    }
}
