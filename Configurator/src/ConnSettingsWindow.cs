/*
 * Lets the user choose how to reach a device: a serial port, a modem with a phone number, or a TCP
 * or UDP address. It also sets the protocol, timeout, keepalive and address options. On Load the
 * lists are filled from Windows serial ports (named through WMI captions), the modem manager and
 * the BaudRate enum, and earlier choices are restored from application settings. Change handlers
 * keep a read-only summary box up to date. OK builds a Connection for the selected tab, hands it
 * with protocol, baud rate and timeout to MainWindow's static setters, then saves settings and
 * closes; if building throws, a message is shown and the form stays open.
 */
using Configurator.API;
using Galsanor.Comms;
using Galsanor.Comms.Connections;
using Galsanor.Comms.Device_protocols;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Windows.Forms;

namespace Configurator

{
    public class ConnSettingsWindow : Form
    {

        /// <summary>
        /// Writes a one-line summary of the chosen connection, based on the selected tab. If the
        /// tab's combo has no selection, or the network tab has neither radio button checked, the
        /// previous text is left in place. The last branch runs only when no known tab is selected.
        /// </summary>
        private void printConnection()
        {
            if (tabControl1.SelectedTab == tabPageCom)
            {
                if (comboBoxCom.SelectedItem != null)
                {
                    richTextBoxConn.Text = comboBoxCom.SelectedItem.ToString();
                }
            }
            else if (tabControl1.SelectedTab == tabPageModem)
            {
                if (comboBoxModem.SelectedItem != null)
                {
                    richTextBoxConn.Text = comboBoxModem.SelectedItem.ToString() + ": " + textBoxPhone.Text;
                }
            }
            else if (tabControl1.SelectedTab == tabPageNetwork)
            {
                if (radioButtonTcp.Checked)
                {
                    richTextBoxConn.Text = "TCP: " + textBoxIp.Text;
                }
                if (radioButtonUdp.Checked)
                {
                    richTextBoxConn.Text = "UDP: " + textBoxIp.Text;
                }
            }
            else
            {
                richTextBoxConn.Text = "Полключение не задано.";
            }
        }

        /// <summary>
        /// Pairs a port name such as COM3 with the text GetComPorts cuts from its WMI caption. It
        /// is the item type of comboBoxCom.
        /// </summary>
        public class ComPortRef
        {
            public string port;
            public string description;

            public ComPortRef(string p, string d)
            {
                port = p;
                description = d;
            }

            public override string ToString()
            {
                if (this != null)
                {
                    // A null description prints as empty parentheses, e.g. "COM3 ()". Trim removes
                    // the space left before the "(COMn)" suffix that GetComPorts strips, so "USB
                    // Serial Device " shows as "COM3 (USB Serial Device)".
                    return port + " (" + (description != null ? description : "").Trim() + ")";
                }
                return "";
            }
        }

        /// <summary>
        /// Holds the same ports in the same order as comboBoxCom's items, so SaveSettings and
        /// CreateConnnection use the combo's SelectedIndex as an index into this array.
        /// </summary>
        ComPortRef[] portsData;

        /// <summary>
        /// Matches comboBoxModem's items one for one, so the combo's SelectedIndex indexes this
        /// list.
        /// </summary>
        List<Galsanor.Comms.Win.Modem> modems;

        /// <summary>
        /// Set by CreateConnnection. If the current tab's conditions are not met (no ports, no
        /// modems, empty phone), it keeps whatever value it had before.
        /// </summary>
        Connection _connection;

        /// <summary>
        /// Uses the designer layout unchanged.
        /// </summary>
        public ConnSettingsWindow()
        {
            InitializeComponent();


        }
        /// <summary>
        /// Rescales the designer layout to a font size in points; the designer size is 8.25. The
        /// first pass finds maxSize, the rightmost label edge among top-level controls. The second
        /// pass right-aligns labels to that edge and starts inputs 10 pixels past it, narrowing
        /// inputs by 10 pixels per whole point above 8.25. Example: size 12 gives (int)3.75 = 3, so
        /// each input loses 30 pixels.
        /// </summary>
        public ConnSettingsWindow(float size)
        {
            InitializeComponent();

            int maxSize = 0;
            // Labels are AutoSize, so Width read right after the font change already reflects the
            // new size.
            foreach (Control control in this.Controls)
            {
                control.Font = new Font(control.Font.FontFamily, size);
                if (control is Label)
                {
                    if (control.Location.X + control.Width > maxSize)
                    {
                        maxSize = control.Location.X + control.Width;
                    }
                }
            }
            foreach (Control control in this.Controls)
            {
                control.Font = new Font(control.Font.FontFamily, size);
                if (control is Label)
                {
                    control.Location = new Point(maxSize - control.Width, control.Location.Y);
                }
                else if (control is ComboBox || control is NumericUpDown || control is TextBox)
                {
                    control.Location = new Point(maxSize + 10, control.Location.Y);
                    control.Width -= (int)(size - 8.25f) * 10;
                }
            }
            // Controls inside tab pages use coordinates relative to their page. Subtracting the
            // split container and tab control X offsets puts them in line with the top-level label
            // and input column.
            foreach (TabPage page in tabControl1.TabPages)

            {

                foreach (Control control in page.Controls)

                {

                    if (control is Label)

                    {

                        control.Location = new Point(maxSize - control.Width - splitContainer1.Location.X - tabControl1.Location.X, control.Location.Y);

                    }

                    else if (control is ComboBox || control is NumericUpDown || control is TextBox)

                    {

                        control.Location = new Point(maxSize + 10 - splitContainer1.Location.X - tabControl1.Location.X, control.Location.Y);

                        control.Width -= (int)(size - 8.25f) * 10;

                    }

                }

            }

            // From here controls are stacked top to bottom. Each input sits below the one before
            // it with a gap of size/2 (6 pixels at size 12), and each label sits 2 pixels below
            // its input's top so the text lines up.
            numericUpDownTimeout.Location = new Point(numericUpDownTimeout.Location.X, comboBoxProtocol.Location.Y + comboBoxBaud.Height + (int)size);
            label3.Location = new Point(label3.Location.X, numericUpDownTimeout.Location.Y + 2);
            // checkBoxKeepalive is placed first and checkBoxUseAdr goes under it, so the order of
            // these two lines sets their vertical order.
            checkBoxKeepalive.Location = new Point(checkBoxUseAdr.Location.X, numericUpDownTimeout.Location.Y + numericUpDownTimeout.Height);
            checkBoxUseAdr.Location = new Point(checkBoxKeepalive.Location.X, checkBoxKeepalive.Location.Y + checkBoxKeepalive.Height);
            comboBoxOwnAdr.Location = new Point(comboBoxOwnAdr.Location.X, checkBoxUseAdr.Location.Y + checkBoxUseAdr.Height + (int)size / 2);
            label5.Location = new Point(label5.Location.X, comboBoxOwnAdr.Location.Y + 2);
            comboBoxDeviceAdr.Location = new Point(comboBoxDeviceAdr.Location.X, comboBoxOwnAdr.Location.Y + comboBoxOwnAdr.Height + (int)size / 2);
            label6.Location = new Point(label6.Location.X, comboBoxDeviceAdr.Location.Y + 2);

            splitContainer1.Location = new Point(splitContainer1.Location.X, comboBoxDeviceAdr.Location.Y + comboBoxDeviceAdr.Height + (int)size / 2);
            // This adds Top. Adding with + works only while the flag is not already set.
            splitContainer1.Anchor += (int)AnchorStyles.Top;
            comboBoxBaud.Location = new Point(comboBoxBaud.Location.X, comboBoxCom.Location.Y + comboBoxCom.Height + (int)size / 2);
            labelBaud.Location = new Point(labelBaud.Location.X, comboBoxBaud.Location.Y + 2);
            comboBoxStopBits.Location = new Point(comboBoxStopBits.Location.X, comboBoxBaud.Location.Y + comboBoxBaud.Height + (int)size / 2);
            labelStopBits.Location = new Point(labelStopBits.Location.X, comboBoxStopBits.Location.Y + 2);
            // The stop-bits row is hidden, but CreateConnnection and SaveSettings still read its
            // SelectedIndex, which Load restores from settings.
            comboBoxStopBits.Visible = false;
            labelStopBits.Visible = false;
            textBoxPhone.Location = new Point(textBoxPhone.Location.X, comboBoxModem.Location.Y + comboBoxModem.Height + (int)size / 2);
            label1.Location = new Point(label1.Location.X, textBoxPhone.Location.Y + 2);
            textBoxIp.Location = new Point(textBoxIp.Location.X, radioButtonUdp.Location.Y + radioButtonUdp.Height + (int)size / 2);
            labelIpAdr.Location = new Point(labelIpAdr.Location.X, textBoxIp.Location.Y + 2);
            numericUpDownPort.Location = new Point(numericUpDownPort.Location.X, textBoxIp.Location.Y + textBoxIp.Height + (int)size / 2);
            labelIpPort.Location = new Point(labelIpPort.Location.X, numericUpDownPort.Location.Y + 2);
            // The TCP button grows with the font, so the UDP button is moved to start 5 pixels
            // after it.
            radioButtonUdp.Location = new Point(radioButtonTcp.Location.X + radioButtonTcp.Width + 5, radioButtonUdp.Location.Y);


            // Buttons widen by 8 pixels per whole point above 8.25 and take the text box height so
            // they match the enlarged inputs.
            buttonAcceptSettings.Width += (int)(size - 8.25f) * 8;
            buttonCancelSettings.Width += (int)(size - 8.25f) * 8;
            buttonApply.Width += (int)(size - 8.25f) * 8;
            buttonAcceptSettings.Height = textBoxIp.Height;
            buttonCancelSettings.Height = textBoxIp.Height;
            buttonApply.Height = textBoxIp.Height;
            buttonAcceptSettings.Location = new Point(splitContainer1.Location.X, splitContainer1.Location.Y + splitContainer1.Height + 5);
            // The window width follows the right edge of checkBoxUseAdr plus 40. The height leaves
            // room for two button heights plus 20 below the button row.
            Width = checkBoxUseAdr.Width + checkBoxUseAdr.Location.X + 40;
            Height = buttonAcceptSettings.Location.Y + buttonAcceptSettings.Height * 2 + 20;
            buttonCancelSettings.Location = new Point(splitContainer1.Location.X + splitContainer1.Width - buttonCancelSettings.Width, splitContainer1.Location.Y + splitContainer1.Height + 5);
            buttonAcceptSettings.Anchor = AnchorStyles.Bottom;
            buttonCancelSettings.Anchor = AnchorStyles.Bottom;
            buttonApply.Anchor = AnchorStyles.Bottom;
            // Centres the pair around the middle of the window. Example: Width 300 with OK 75 wide
            // puts OK at 65–140 and Cancel at 300 − 150 = 150, leaving a 10-pixel gap.
            buttonAcceptSettings.Location = new Point(Width / 2 - buttonAcceptSettings.Width - 10, buttonCancelSettings.Location.Y);
            buttonCancelSettings.Location = new Point(Width - (buttonAcceptSettings.Location.X + buttonAcceptSettings.Width + 10), buttonCancelSettings.Location.Y);
            // Adds Bottom after the size is set. The final height increase below then
            // stretches the split container, and the bottom-anchored buttons move down with it.
            splitContainer1.Anchor += (int)AnchorStyles.Bottom;

            // Adds 5 pixels per whole point above 8.25 plus 10. MinimumSize then keeps the window
            // from shrinking below this layout; buttonApply is not positioned because Load hides
            // it.
            Height += (int)(size - 8.25f) * 5 + 10;
            MinimumSize = new Size(Width, Height);
        }
        /// <summary>
        /// The order of steps matters here. Setting comboBoxProtocol.SelectedIndex fires
        /// SetupAddrComboboxes(false) while the address lists are still empty, so both start at
        /// index 0. SetupAddrComboboxes(true) later restores the saved addresses. A saved timeout
        /// outside 1–10, or a port outside 0–65535, makes the NumericUpDown setter throw.
        /// </summary>
        private void ConnSettingsWindow_Load(object sender, EventArgs e)
        {
            // Only OK and Cancel are shown. The Apply path writes no values into settings before
            // saving.
            buttonApply.Visible = false;

            timeoutShownValue = (int)Configurator.Properties.Settings.Default["SavedTimeout"];
            comboBoxProtocol.SelectedIndex = (int)Configurator.Properties.Settings.Default["SavedProtocol"];
            modems = Galsanor.Comms.Win.ModemManager.Instance.Modems.ToList();

            // Orders ports by number, e.g. COM2 before COM10. int.Parse relies on GetComPorts
            // having kept only names starting with "COM".
            portsData = (from x in GetComPorts() orderby int.Parse(x.port.Replace("COM", "")) select x).ToArray();
            if (modems.Count > 0)
            {
                comboBoxModem.Items.AddRange(modems.ToArray());
                // Widens only the drop-down list to the longest modem name measured in the combo's
                // font, so names are not cut off. Max throws on an empty sequence, which the Count
                // check prevents.
                comboBoxModem.DropDownWidth = modems.Select(x => TextRenderer.MeasureText(x.Name, comboBoxModem.Font).Width).Max();
            }
            if (portsData.Length > 0)
            {
                comboBoxCom.Items.AddRange(portsData);
                comboBoxCom.DropDownWidth = portsData.Select(x => TextRenderer.MeasureText(x.ToString(), comboBoxModem.Font).Width).Max();
            }

            comboBoxBaud.Items.Add("Авто");
            // Enum members with value 0 or below are skipped. The "Авто" item stands for rate 0,
            // and SaveSettings and SetConnection map it back to 0.
            Array bauds = Enum.GetValues(typeof(BaudRate));
            List<int> rates = new List<int>();
            foreach (var x in bauds)
            {
                if ((int)x > 0)
                {
                    rates.Add((int)x);
                }
            }
            comboBoxBaud.Items.AddRange((from x in rates select (object)x).ToArray());
            // Item 0 is "Авто", so rate items sit one place past their position in rates. A rate
            // at rates[3] selects item 4. A saved rate not in rates gives IndexOf -1, which
            // falls back to item 0. A saved text that is not a number throws.
            comboBoxBaud.SelectedItem = comboBoxBaud.Items[Configurator.Properties.Settings.Default["SavedBaud"].ToString() == "0" ? 0 : 1 + rates.IndexOf(int.Parse(Configurator.Properties.Settings.Default["SavedBaud"].ToString()))];
            comboBoxStopBits.Items.Add(1);
            comboBoxStopBits.Items.Add(2);
            // A saved count of 1 or 2 maps to index 0 or 1. Any other stored value gives an
            // out-of-range index, and the setter throws.
            comboBoxStopBits.SelectedIndex = (int)Configurator.Properties.Settings.Default["SavedStopBits"] - 1;

            string savedType = (string)Configurator.Properties.Settings.Default["SavedConnType"];
            // Setting Value raises numericUpDownTimeout_ValueChanged. At this point the first tab,
            // COM, is still selected, so the handler copies the value into timeoutShownValue.
            numericUpDownTimeout.Value = (int)Configurator.Properties.Settings.Default["SavedTimeout"];
            // Any other saved type leaves the designer default, with TCP checked.
            if (savedType == "TCP")
            {
                radioButtonTcp.Checked = true;
                radioButtonUdp.Checked = false;
            }
            else if (savedType == "UDP")
            {
                radioButtonUdp.Checked = true;
                radioButtonTcp.Checked = false;
            }
            textBoxIp.Text = Configurator.Properties.Settings.Default["SavedNetworkAddr"].ToString();
            numericUpDownPort.Value = int.Parse(Configurator.Properties.Settings.Default["SavedNetworkPort"].ToString());

            if (modems.Count > 0)
            {
                comboBoxModem.SelectedIndex = 0;
                // Finds the position of the modem whose Name equals the saved name. If several
                // modems share a name, the first is used; if none match, the first modem is
                // selected.
                var selectedModemIndex = modems.Select((x, i) => (x, i)).Where(a => a.x.Name == Configurator.Properties.Settings.Default["SavedModemName"].ToString()).Select(a => a.i);
                comboBoxModem.SelectedIndex = selectedModemIndex.Count() == 0 ? 0 : selectedModemIndex.First();
            }
            textBoxPhone.Text = (string)Configurator.Properties.Settings.Default["SavedModemPhone"];

            if (portsData.Length > 0)
            {
                comboBoxCom.SelectedIndex = 0;
                // Matches on the port name rather than the caption, so a port whose description
                // changed is still found.
                var selectedPortsIndex = portsData.Select((x, i) => (x, i)).Where(a => a.x.port == Configurator.Properties.Settings.Default["SavedComPortName"].ToString()).Select(a => a.i);
                comboBoxCom.SelectedIndex = selectedPortsIndex.Count() == 0 ? 0 : selectedPortsIndex.First();
            }

            // Changing the tab raises tabControl1_SelectedIndexChanged, which refreshes the
            // summary. An unknown or "NULL" saved type keeps the COM tab.
            if (!string.IsNullOrEmpty(savedType))
            {
                if (savedType == "COM")
                {
                    tabControl1.SelectedTab = tabPageCom;
                }
                else if (savedType == "MODEM")
                {
                    tabControl1.SelectedTab = tabPageModem;
                }
                else if (savedType == "TCP" || savedType == "UDP")
                {
                    tabControl1.SelectedTab = tabPageNetwork;
                }
            }

            // Needed when the saved tab is already the selected one, because no tab-change event
            // fires in that case.
            printConnection();

            var addrM4 = GetDeviceAddressNumbersM4(0x100).ToArray();
            var addrSP = GetDeviceAddressNumbersSpBus(30).ToArray();
            comboBoxOwnAdr.Items.Add("Авто");
            // Setting these before SetupAddrComboboxes lets it compute the address combos' Enabled
            // state from the saved checkbox value.
            checkBoxKeepalive.Checked = (bool)Configurator.Properties.Settings.Default["SavedKeepalive"];
            checkBoxUseAdr.Checked = (bool)Configurator.Properties.Settings.Default["SavedUseDeviceAddress"];

            SetupAddrComboboxes(true);
            // The saved text must equal an item exactly, e.g. "5" or "Авто". An unknown value
            // leaves SelectedIndex at -1, and both combos fall back to index 0. Any exception is
            // swallowed, so the selections made by SetupAddrComboboxes stay.
            try
            {
                comboBoxOwnAdr.SelectedItem = Configurator.Properties.Settings.Default["SavedOwnAdr"].ToString() != null && Configurator.Properties.Settings.Default["SavedOwnAdr"].ToString() != "" ? Configurator.Properties.Settings.Default["SavedOwnAdr"] : "Авто";
                comboBoxDeviceAdr.SelectedItem = Configurator.Properties.Settings.Default["SavedDeviceAdr"].ToString() != null && Configurator.Properties.Settings.Default["SavedDeviceAdr"].ToString() != "" ? Configurator.Properties.Settings.Default["SavedDeviceAdr"] : "Авто";
                if (comboBoxOwnAdr.SelectedIndex == -1 || comboBoxDeviceAdr.SelectedIndex == -1)
                {
                    comboBoxOwnAdr.SelectedIndex = 0;
                    comboBoxDeviceAdr.SelectedIndex = 0;
                }
            }
            catch { }
        }
        /// <summary>
        /// Lazily yields "0" through n−1 as text.
        /// </summary>
        IEnumerable<string> GetDeviceAddressNumbersM4(int n)
        {
            for (int i = 0; i < n; i++)
            {
                yield return i.ToString();
            }
        }
        /// <summary>
        /// Yields "0" through n−1, then the same count offset by 128 with a note. Example with n =
        /// 2: "0", "1", "128 (128 + 0)", "129 (128 + 1)".
        /// </summary>
        IEnumerable<string> GetDeviceAddressNumbersSpBus(int n)
        {
            for (int i = 0; i < n; i++)
            {
                yield return i.ToString();
            }
            for (int i = 0; i < n; i++)
            {
                yield return (i + 128).ToString() + " (128 + " + i.ToString() + ")";
            }
        }
        /// <summary>
        /// Returns the codes that Load recognises in SavedConnType. "NULL" means no known tab is
        /// selected or the network tab has neither radio button checked.
        /// </summary>
        string GetConnType()
        {
            if (tabControl1.SelectedTab == tabPageCom)
            {
                return "COM";
            }
            else if (tabControl1.SelectedTab == tabPageModem)
            {
                return "MODEM";
            }
            else if (tabControl1.SelectedTab == tabPageNetwork)
            {
                if (radioButtonTcp.Checked)
                {
                    return "TCP";
                }
                if (radioButtonUdp.Checked)
                {
                    return "UDP";
                }
            }
            return "NULL";
        }
        /// <summary>
        /// With save false, only calls Save on the settings as they already are. With save true, it
        /// first copies every control into settings. Port and modem are stored by name, not index,
        /// so Load can find them again after the lists change.
        /// </summary>
        void SaveSettings(bool save)
        {
            if (save)
            {
                Configurator.Properties.Settings.Default["SavedKeepalive"] = checkBoxKeepalive.Checked;
                Configurator.Properties.Settings.Default["SavedConnType"] = GetConnType();
                if (comboBoxCom.SelectedIndex != -1)
                {
                    Configurator.Properties.Settings.Default["SavedComPortName"] = portsData[comboBoxCom.SelectedIndex].port;
                }
                Configurator.Properties.Settings.Default["SavedNetworkAddr"] = textBoxIp.Text;
                Configurator.Properties.Settings.Default["SavedNetworkPort"] = (int)numericUpDownPort.Value;
                Configurator.Properties.Settings.Default["SavedModemPhone"] = textBoxPhone.Text;
                if (comboBoxModem.SelectedIndex != -1)
                {
                    Configurator.Properties.Settings.Default["SavedModemName"] = modems[comboBoxModem.SelectedIndex].Name;
                }
                // "Авто" is stored as 0. Load treats a stored 0 as the first item and looks up any
                // other number in the rate list.
                Configurator.Properties.Settings.Default["SavedBaud"] = (comboBoxBaud.Text == "Авто") ? 0 : int.Parse(comboBoxBaud.Text);
                // Index 1 is stored as 2 and anything else as 1. Load subtracts 1 to get the index
                // back.
                Configurator.Properties.Settings.Default["SavedStopBits"] = comboBoxStopBits.SelectedIndex == 1 ? 2 : 1;
                Configurator.Properties.Settings.Default["SavedProtocol"] = comboBoxProtocol.SelectedIndex;
                // Stores the user's own value rather than the control's value, so the fixed 8
                // seconds shown on the modem tab is not saved.
                Configurator.Properties.Settings.Default["SavedTimeout"] = timeoutShownValue;
                Configurator.Properties.Settings.Default["SavedUseDeviceAddress"] = checkBoxUseAdr.Checked;
                // When addresses are off, the previously saved addresses stay as they were. A
                // disabled own-address combo (protocol index 1) is saved as "Авто".
                if (checkBoxUseAdr.Checked)
                {
                    if (comboBoxOwnAdr.Enabled)
                    {
                        Configurator.Properties.Settings.Default["SavedOwnAdr"] = comboBoxOwnAdr.SelectedItem.ToString();
                    }
                    else
                    {
                        Configurator.Properties.Settings.Default["SavedOwnAdr"] = "Авто";
                    }
                    Configurator.Properties.Settings.Default["SavedDeviceAdr"] = comboBoxDeviceAdr.SelectedItem.ToString();
                }
            }
            Configurator.Properties.Settings.Default.Save();
        }
        /// <summary>
        /// CreateConnnection runs first so that _connection and the timeout control match the
        /// selected tab. The timeout goes from seconds to milliseconds; on the modem tab the
        /// control has just been forced to 8, so 8000 is passed. Exceptions propagate to the button
        /// handlers.
        /// </summary>
        void SetConnection()
        {
            CreateConnnection();
            MainWindow.SetConnection(_connection);
            MainWindow.SetConnectionBus(comboBoxProtocol.SelectedIndex);
            MainWindow.SetBaudRate((Galsanor.Comms.Connections.BaudRate)((comboBoxBaud.Text == "Авто") ? 0 : int.Parse(comboBoxBaud.Text)));
            MainWindow.SetTimeout((int)numericUpDownTimeout.Value * 1000);
        }
        /// <summary>
        /// Settings are saved only after MainWindow has received the connection. On any exception
        /// nothing is saved and the window stays open.
        /// </summary>
        private void buttonAcceptSettings_Click(object sender, EventArgs e)
        {
            try
            {
                SetConnection();
            }
            catch (Exception)
            {
                MessageBox.Show("Проверьте настройки подключения!", "Ошибка!", MessageBoxButtons.OK);
                return;
            }
            SaveSettings(true);
            Close();
        }

        private void buttonCancelSettings_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs lazily, so the WMI query happens only when the result is enumerated. Each port
        /// takes the first PnP caption containing "(COMn)", and that suffix is cut off. Example:
        /// "USB Serial Device (COM3)" becomes "USB Serial Device ". The closing parenthesis keeps
        /// "(COM1)" from matching "(COM10)". A port with no caption gets a null description.
        /// </summary>
        public static IEnumerable<ComPortRef> GetComPorts()
        {
            string[] portNames = System.IO.Ports.SerialPort.GetPortNames().Where(x => x.StartsWith("COM")).ToArray();
            if (portNames.Length == 0)
            {
                yield break;
            }
            // int.Parse needs every name to be "COM" followed by digits, so other names (Mono's
            // /dev/tty*) are left out above.
            Array.Sort(portNames, portNames.Select(x => x.Replace("COM", "")).Select(x => int.Parse(x)).ToArray());
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Caption like '%(COM%'"))
            {
                var ports = searcher.Get().Cast<ManagementBaseObject>().ToList().Select(p => p["Caption"].ToString());
                foreach (string portName in portNames)
                {
                    string comParName = $"({portName})";
                    string description = ports.FirstOrDefault(x => x.Contains(comParName));
                    if (description != null && description.EndsWith(comParName))
                    {
                        description = description.Substring(0, description.Length - comParName.Length);
                    }
                    yield return new ComPortRef(portName, description);
                }
            }
        }
        private void radioConnection_checkedHandler()
        {
           
        }

        private void radioButtonRs232_CheckedChanged(object sender, EventArgs e)
        {
            radioConnection_checkedHandler();
        }

        /// <summary>
        /// Applies the connection like OK, but SaveSettings(false) writes none of the control
        /// values into settings.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            try
            {
                SetConnection();
            }
            catch (Exception)
            {
                MessageBox.Show("Проверьте настройки подключения!", "Ошибка!", MessageBoxButtons.OK);
                return;
            }
            SaveSettings(false);
            Close();
        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// First puts the user's timeout back and re-enables the control, because an earlier call
        /// on the modem tab may have forced it to 8 and disabled it. Setting Value here does not
        /// overwrite timeoutShownValue on the modem tab, since numericUpDownTimeout_ValueChanged
        /// ignores that tab.
        /// </summary>
        private void CreateConnnection()
        {
            numericUpDownTimeout.Value = timeoutShownValue;
            numericUpDownTimeout.Enabled = true;
            if (tabControl1.SelectedTab == tabPageCom)
            {
                if (portsData.Count() > 0)
                {
                    // Stop-bits index 0 selects One and any other index selects Two. The baud rate
                    // comes from the combo text, with "Авто" mapped to 0.
                    _connection = new SerialPortConnection((int)numericUpDownTimeout.Value * 1000, portsData[comboBoxCom.SelectedIndex].port,
                        (BaudRate)((comboBoxBaud.Text == "Авто") ? 0 : int.Parse(comboBoxBaud.Text)), (comboBoxStopBits.SelectedIndex == 0) ? Galsanor.Comms.Connections.StopBits.One : Galsanor.Comms.Connections.StopBits.Two);
                }
            }
            else if (tabControl1.SelectedTab == tabPageModem)
            {
                // The modem path always uses 8 seconds, so the control is locked to that value
                // while this tab is used.
                numericUpDownTimeout.Value = 8;
                numericUpDownTimeout.Enabled = false;
                if (modems.Count > 0 && !string.IsNullOrEmpty(textBoxPhone.Text))
                {
                    _connection = new ModemConnection(8000, modems[comboBoxModem.SelectedIndex].Name, textBoxPhone.Text);
                }
            }
            else if (tabControl1.SelectedTab == tabPageNetwork)
            {
                if (radioButtonTcp.Checked)
                {
                    // The port control's range of 0–65535 fits ushort, so the cast does not wrap.
                    _connection = new TCPConnection((int)numericUpDownTimeout.Value * 1000, textBoxIp.Text, (ushort)numericUpDownPort.Value);
                }
                if (radioButtonUdp.Checked)
                {
                    _connection = new UDPConnection((int)numericUpDownTimeout.Value * 1000, textBoxIp.Text, (ushort)numericUpDownPort.Value);
                }
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            printConnection();
        }

        private void comboBoxCom_SelectedIndexChanged(object sender, EventArgs e)
        {
            printConnection();
        }

        private void comboBoxModem_SelectedIndexChanged(object sender, EventArgs e)
        {
            printConnection();
        }

        private void textBoxPhone_TextChanged(object sender, EventArgs e)
        {
            printConnection();
        }

        /// <summary>
        /// Only the TCP button has a handler. Choosing UDP unchecks TCP, so this runs for either
        /// choice.
        /// </summary>
        private void radioButtonTcp_CheckedChanged(object sender, EventArgs e)
        {
            printConnection();
        }

        private void textBoxIp_TextChanged(object sender, EventArgs e)
        {
            printConnection();
        }

        private void numericUpDownPort_ValueChanged(object sender, EventArgs e)
        {
            printConnection();
        }

        /// <summary>
        /// The user's timeout in seconds, kept apart from the control so the modem tab's forced 8
        /// does not replace it. SaveSettings stores it as SavedTimeout.
        /// </summary>
        int timeoutShownValue;
        private void numericUpDownTimeout_ValueChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab != tabPageModem)
            {
                timeoutShownValue = (int)numericUpDownTimeout.Value;
            }
        }

        /// <summary>
        /// Rebuilds both address lists for the protocol index. Index 0: own address "Авто", 0–29
        /// and 128–157; device "Авто" and 0–99. Index 1: own address only "Авто" and disabled;
        /// device "Авто" and 0–99. Index 2: own address as in index 0; device 0–29 with no "Авто".
        /// Any other index leaves Enabled unchanged and only "Авто" entries.
        /// </summary>
        void SetupAddrComboboxes(bool init)
        {
            string oldOwnAdr = "";
            string oldDeviceAdr = "";
            if (comboBoxOwnAdr.Items.Count > 0 && comboBoxDeviceAdr.Items.Count > 0 && !init)
            {
                oldOwnAdr = comboBoxOwnAdr.SelectedItem.ToString();
                if (oldOwnAdr.Contains("("))
                {
                    // Keeps the first three characters of a labelled value, so "129 (128 + 1)"
                    // becomes "129".
                    oldOwnAdr = oldOwnAdr.Substring(0, 3);
                }
                oldDeviceAdr = comboBoxDeviceAdr.SelectedItem.ToString();
            }
            comboBoxOwnAdr.Items.Clear();
            comboBoxDeviceAdr.Items.Clear();
            int ownAdrCount = 0;
            int devAdrCount = 0;
            int spCount = 0;
            switch (comboBoxProtocol.SelectedIndex)
            {
                case 0:
                    {
                        comboBoxOwnAdr.Enabled = checkBoxUseAdr.Checked;
                        comboBoxDeviceAdr.Enabled = checkBoxUseAdr.Checked;
                        ownAdrCount = 30;
                        devAdrCount = 100;
                        spCount = 30;
                        break;
                    }
                case 1:
                    {
                        comboBoxOwnAdr.Enabled = false;
                        comboBoxDeviceAdr.Enabled = checkBoxUseAdr.Checked;
                        ownAdrCount = 0;
                        devAdrCount = 100;
                        spCount = 0;
                        break;
                    }
                case 2:
                    {
                        comboBoxOwnAdr.Enabled = checkBoxUseAdr.Checked;
                        comboBoxDeviceAdr.Enabled = checkBoxUseAdr.Checked;
                        ownAdrCount = 30;
                        devAdrCount = 30;
                        spCount = 30;
                        break;
                    }
            }
            comboBoxOwnAdr.Items.Add("Авто");
            for (int i = 0; i < ownAdrCount; i++)
            {
                comboBoxOwnAdr.Items.Add(i.ToString());
            }
            // With protocol index 2 there is no "Авто" device entry, so index 0 there means
            // address "0".
            if (comboBoxProtocol.SelectedIndex != 2)
            {
                comboBoxDeviceAdr.Items.Add("Авто");
            }
            for (int i = 0; i < devAdrCount; i++)
            {
                comboBoxDeviceAdr.Items.Add(i.ToString());
            }
            // Appended after the plain numbers, so with spCount 30 the own-address list ends with
            // "128" through "157".
            for (int i = 0; i < spCount; i++)
            {
                comboBoxOwnAdr.Items.Add((i + 128).ToString());
            }

            if (!init)
            {
                // Each old value is reselected if the new list has it, otherwise index 0. Example:
                // device "57" under protocol 0, then switching to protocol 2 (devices 0–29), falls
                // back to index 0, which is "0".
                if (oldOwnAdr.Length > 0 && oldDeviceAdr.Length > 0)
                {
                    if (comboBoxOwnAdr.Items.Contains(oldOwnAdr))
                    {
                        comboBoxOwnAdr.SelectedItem = oldOwnAdr;
                    }
                    else
                    {
                        comboBoxOwnAdr.SelectedIndex = 0;
                    }
                    if (comboBoxDeviceAdr.Items.Contains(oldDeviceAdr))
                    {
                        comboBoxDeviceAdr.SelectedItem = oldDeviceAdr;
                    }
                    else
                    {
                        comboBoxDeviceAdr.SelectedIndex = 0;
                    }
                }
                else
                {
                    comboBoxOwnAdr.SelectedIndex = 0;
                    comboBoxDeviceAdr.SelectedIndex = 0;
                }
            }
            else
            {
                // Restores the saved addresses the same way Load does, including the fallback to
                // index 0 and the swallowed exception.
                try
                {
                    comboBoxOwnAdr.SelectedItem = Configurator.Properties.Settings.Default["SavedOwnAdr"].ToString() != null && Configurator.Properties.Settings.Default["SavedOwnAdr"].ToString() != "" ? Configurator.Properties.Settings.Default["SavedOwnAdr"] : "Авто";
                    comboBoxDeviceAdr.SelectedItem = Configurator.Properties.Settings.Default["SavedDeviceAdr"].ToString() != null && Configurator.Properties.Settings.Default["SavedDeviceAdr"].ToString() != "" ? Configurator.Properties.Settings.Default["SavedDeviceAdr"] : "Авто";
                    if (comboBoxOwnAdr.SelectedIndex == -1 || comboBoxDeviceAdr.SelectedIndex == -1)
                    {
                        comboBoxOwnAdr.SelectedIndex = 0;
                        comboBoxDeviceAdr.SelectedIndex = 0;
                    }
                }
                catch { }
            }

        }
        private void comboBoxProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetupAddrComboboxes(false);
        }
        private void comboBoxBaud_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Follows the same rule as SetupAddrComboboxes: the own-address combo stays disabled for
        /// protocol index 1 even when addresses are on.
        /// </summary>
        private void checkBoxUseAdr_CheckedChanged(object sender, EventArgs e)
        {

            comboBoxOwnAdr.Enabled = checkBoxUseAdr.Checked && comboBoxProtocol.SelectedIndex != 1;
            comboBoxDeviceAdr.Enabled = checkBoxUseAdr.Checked;
        }

        private void checkBoxKeepalive_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void splitContainer1_Panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void labelStopBits_Click(object sender, EventArgs e)
        {

        }

        private void comboBoxStopBits_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Designer container, released in Dispose together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout and event wiring. The size-taking constructor moves and
        /// resizes many of these controls afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancelSettings = new System.Windows.Forms.Button();
            this.buttonAcceptSettings = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.labelIpAdr = new System.Windows.Forms.Label();
            this.comboBoxProtocol = new System.Windows.Forms.ComboBox();
            this.textBoxIp = new System.Windows.Forms.TextBox();
            this.numericUpDownPort = new System.Windows.Forms.NumericUpDown();
            this.labelIpPort = new System.Windows.Forms.Label();
            this.radioButtonUdp = new System.Windows.Forms.RadioButton();
            this.radioButtonTcp = new System.Windows.Forms.RadioButton();
            this.comboBoxBaud = new System.Windows.Forms.ComboBox();
            this.comboBoxModem = new System.Windows.Forms.ComboBox();
            this.labelBaud = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelModem = new System.Windows.Forms.Label();
            this.numericUpDownTimeout = new System.Windows.Forms.NumericUpDown();
            this.textBoxPhone = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonApply = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageCom = new System.Windows.Forms.TabPage();
            this.comboBoxCom = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tabPageModem = new System.Windows.Forms.TabPage();
            this.tabPageNetwork = new System.Windows.Forms.TabPage();
            this.richTextBoxConn = new System.Windows.Forms.RichTextBox();
            this.comboBoxDeviceAdr = new System.Windows.Forms.ComboBox();
            this.comboBoxOwnAdr = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.checkBoxUseAdr = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.checkBoxKeepalive = new System.Windows.Forms.CheckBox();
            this.comboBoxStopBits = new System.Windows.Forms.ComboBox();
            this.labelStopBits = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeout)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPageCom.SuspendLayout();
            this.tabPageModem.SuspendLayout();
            this.tabPageNetwork.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancelSettings
            // 
            this.buttonCancelSettings.Location = new System.Drawing.Point(182, 357);
            this.buttonCancelSettings.Name = "buttonCancelSettings";
            this.buttonCancelSettings.Size = new System.Drawing.Size(75, 23);
            this.buttonCancelSettings.TabIndex = 36;
            this.buttonCancelSettings.Text = "Отмена";
            this.buttonCancelSettings.UseVisualStyleBackColor = true;
            this.buttonCancelSettings.Click += new System.EventHandler(this.buttonCancelSettings_Click);
            // 
            // buttonAcceptSettings
            // 
            this.buttonAcceptSettings.Location = new System.Drawing.Point(12, 357);
            this.buttonAcceptSettings.Name = "buttonAcceptSettings";
            this.buttonAcceptSettings.Size = new System.Drawing.Size(75, 23);
            this.buttonAcceptSettings.TabIndex = 35;
            this.buttonAcceptSettings.Text = "ОК";
            this.buttonAcceptSettings.UseVisualStyleBackColor = true;
            this.buttonAcceptSettings.Click += new System.EventHandler(this.buttonAcceptSettings_Click);
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(42, 13);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(56, 13);
            this.label9.TabIndex = 47;
            this.label9.Text = "Протокол";
            // 
            // labelIpAdr
            // 
            this.labelIpAdr.AutoSize = true;
            this.labelIpAdr.Location = new System.Drawing.Point(36, 39);
            this.labelIpAdr.Name = "labelIpAdr";
            this.labelIpAdr.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.labelIpAdr.Size = new System.Drawing.Size(38, 13);
            this.labelIpAdr.TabIndex = 46;
            this.labelIpAdr.Text = "Адрес";
            // 
            // comboBoxProtocol
            // 
            this.comboBoxProtocol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProtocol.FormattingEnabled = true;
            this.comboBoxProtocol.Items.AddRange(new object[] {
            "Авто",
            "М4",
            "СПСеть"});
            this.comboBoxProtocol.Location = new System.Drawing.Point(104, 10);
            this.comboBoxProtocol.Name = "comboBoxProtocol";
            this.comboBoxProtocol.Size = new System.Drawing.Size(111, 21);
            this.comboBoxProtocol.TabIndex = 45;
            this.comboBoxProtocol.SelectedIndexChanged += new System.EventHandler(this.comboBoxProtocol_SelectedIndexChanged);
            // 
            // textBoxIp
            // 
            this.textBoxIp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxIp.Location = new System.Drawing.Point(88, 36);
            this.textBoxIp.Name = "textBoxIp";
            this.textBoxIp.Size = new System.Drawing.Size(111, 20);
            this.textBoxIp.TabIndex = 44;
            this.textBoxIp.TextChanged += new System.EventHandler(this.textBoxIp_TextChanged);
            // 
            // numericUpDownPort
            // 
            this.numericUpDownPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownPort.Location = new System.Drawing.Point(88, 62);
            this.numericUpDownPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownPort.Name = "numericUpDownPort";
            this.numericUpDownPort.Size = new System.Drawing.Size(111, 20);
            this.numericUpDownPort.TabIndex = 43;
            this.numericUpDownPort.ValueChanged += new System.EventHandler(this.numericUpDownPort_ValueChanged);
            // 
            // labelIpPort
            // 
            this.labelIpPort.AutoSize = true;
            this.labelIpPort.Location = new System.Drawing.Point(42, 64);
            this.labelIpPort.Name = "labelIpPort";
            this.labelIpPort.Size = new System.Drawing.Size(32, 13);
            this.labelIpPort.TabIndex = 42;
            this.labelIpPort.Text = "Порт";
            // 
            // radioButtonUdp
            // 
            this.radioButtonUdp.AutoSize = true;
            this.radioButtonUdp.Location = new System.Drawing.Point(80, 13);
            this.radioButtonUdp.Name = "radioButtonUdp";
            this.radioButtonUdp.Size = new System.Drawing.Size(48, 17);
            this.radioButtonUdp.TabIndex = 40;
            this.radioButtonUdp.TabStop = true;
            this.radioButtonUdp.Text = "UDP";
            this.radioButtonUdp.UseVisualStyleBackColor = true;
            // 
            // radioButtonTcp
            // 
            this.radioButtonTcp.AutoSize = true;
            this.radioButtonTcp.Checked = true;
            this.radioButtonTcp.Location = new System.Drawing.Point(28, 13);
            this.radioButtonTcp.Name = "radioButtonTcp";
            this.radioButtonTcp.Size = new System.Drawing.Size(46, 17);
            this.radioButtonTcp.TabIndex = 39;
            this.radioButtonTcp.TabStop = true;
            this.radioButtonTcp.Text = "TCP";
            this.radioButtonTcp.UseVisualStyleBackColor = true;
            this.radioButtonTcp.CheckedChanged += new System.EventHandler(this.radioButtonTcp_CheckedChanged);
            // 
            // comboBoxBaud
            // 
            this.comboBoxBaud.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBaud.FormattingEnabled = true;
            this.comboBoxBaud.Location = new System.Drawing.Point(88, 39);
            this.comboBoxBaud.Name = "comboBoxBaud";
            this.comboBoxBaud.Size = new System.Drawing.Size(111, 21);
            this.comboBoxBaud.TabIndex = 34;
            this.comboBoxBaud.SelectedIndexChanged += new System.EventHandler(this.comboBoxBaud_SelectedIndexChanged);
            // 
            // comboBoxModem
            // 
            this.comboBoxModem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxModem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxModem.FormattingEnabled = true;
            this.comboBoxModem.Location = new System.Drawing.Point(88, 12);
            this.comboBoxModem.Name = "comboBoxModem";
            this.comboBoxModem.Size = new System.Drawing.Size(111, 21);
            this.comboBoxModem.TabIndex = 33;
            this.comboBoxModem.SelectedIndexChanged += new System.EventHandler(this.comboBoxModem_SelectedIndexChanged);
            // 
            // labelBaud
            // 
            this.labelBaud.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.labelBaud.AutoSize = true;
            this.labelBaud.Location = new System.Drawing.Point(20, 42);
            this.labelBaud.Name = "labelBaud";
            this.labelBaud.Size = new System.Drawing.Size(55, 13);
            this.labelBaud.TabIndex = 32;
            this.labelBaud.Text = "Скорость";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(27, 39);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 13);
            this.label3.TabIndex = 37;
            this.label3.Text = "Ожидание, с";
            // 
            // labelModem
            // 
            this.labelModem.AutoSize = true;
            this.labelModem.Location = new System.Drawing.Point(33, 15);
            this.labelModem.Name = "labelModem";
            this.labelModem.Size = new System.Drawing.Size(42, 13);
            this.labelModem.TabIndex = 31;
            this.labelModem.Text = "Модем";
            // 
            // numericUpDownTimeout
            // 
            this.numericUpDownTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownTimeout.Location = new System.Drawing.Point(104, 37);
            this.numericUpDownTimeout.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDownTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownTimeout.Name = "numericUpDownTimeout";
            this.numericUpDownTimeout.Size = new System.Drawing.Size(111, 20);
            this.numericUpDownTimeout.TabIndex = 38;
            this.numericUpDownTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownTimeout.ValueChanged += new System.EventHandler(this.numericUpDownTimeout_ValueChanged);
            // 
            // textBoxPhone
            // 
            this.textBoxPhone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPhone.Location = new System.Drawing.Point(88, 39);
            this.textBoxPhone.Name = "textBoxPhone";
            this.textBoxPhone.Size = new System.Drawing.Size(111, 20);
            this.textBoxPhone.TabIndex = 50;
            this.textBoxPhone.TextChanged += new System.EventHandler(this.textBoxPhone_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 42);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 51;
            this.label1.Text = "Телефон";
            // 
            // buttonApply
            // 
            this.buttonApply.Location = new System.Drawing.Point(95, 357);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(75, 23);
            this.buttonApply.TabIndex = 52;
            this.buttonApply.Text = "Применить";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageCom);
            this.tabControl1.Controls.Add(this.tabPageModem);
            this.tabControl1.Controls.Add(this.tabPageNetwork);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(245, 147);
            this.tabControl1.TabIndex = 53;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageCom
            // 
            this.tabPageCom.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageCom.Controls.Add(this.comboBoxStopBits);
            this.tabPageCom.Controls.Add(this.labelStopBits);
            this.tabPageCom.Controls.Add(this.comboBoxCom);
            this.tabPageCom.Controls.Add(this.comboBoxBaud);
            this.tabPageCom.Controls.Add(this.label2);
            this.tabPageCom.Controls.Add(this.labelBaud);
            this.tabPageCom.Location = new System.Drawing.Point(4, 22);
            this.tabPageCom.Name = "tabPageCom";
            this.tabPageCom.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCom.Size = new System.Drawing.Size(237, 121);
            this.tabPageCom.TabIndex = 1;
            this.tabPageCom.Text = "COM";
            // 
            // comboBoxCom
            // 
            this.comboBoxCom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxCom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCom.FormattingEnabled = true;
            this.comboBoxCom.Location = new System.Drawing.Point(88, 12);
            this.comboBoxCom.Name = "comboBoxCom";
            this.comboBoxCom.Size = new System.Drawing.Size(111, 21);
            this.comboBoxCom.TabIndex = 55;
            this.comboBoxCom.SelectedIndexChanged += new System.EventHandler(this.comboBoxCom_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 13);
            this.label2.TabIndex = 54;
            this.label2.Text = "COM Порт";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // tabPageModem
            // 
            this.tabPageModem.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageModem.Controls.Add(this.comboBoxModem);
            this.tabPageModem.Controls.Add(this.labelModem);
            this.tabPageModem.Controls.Add(this.label1);
            this.tabPageModem.Controls.Add(this.textBoxPhone);
            this.tabPageModem.Location = new System.Drawing.Point(4, 22);
            this.tabPageModem.Name = "tabPageModem";
            this.tabPageModem.Size = new System.Drawing.Size(237, 121);
            this.tabPageModem.TabIndex = 3;
            this.tabPageModem.Text = "Модем";
            // 
            // tabPageNetwork
            // 
            this.tabPageNetwork.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageNetwork.Controls.Add(this.radioButtonTcp);
            this.tabPageNetwork.Controls.Add(this.radioButtonUdp);
            this.tabPageNetwork.Controls.Add(this.labelIpPort);
            this.tabPageNetwork.Controls.Add(this.numericUpDownPort);
            this.tabPageNetwork.Controls.Add(this.textBoxIp);
            this.tabPageNetwork.Controls.Add(this.labelIpAdr);
            this.tabPageNetwork.Location = new System.Drawing.Point(4, 22);
            this.tabPageNetwork.Name = "tabPageNetwork";
            this.tabPageNetwork.Size = new System.Drawing.Size(237, 121);
            this.tabPageNetwork.TabIndex = 2;
            this.tabPageNetwork.Text = "Сеть";
            // 
            // richTextBoxConn
            // 
            this.richTextBoxConn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxConn.Location = new System.Drawing.Point(0, 0);
            this.richTextBoxConn.Name = "richTextBoxConn";
            this.richTextBoxConn.ReadOnly = true;
            this.richTextBoxConn.Size = new System.Drawing.Size(245, 45);
            this.richTextBoxConn.TabIndex = 54;
            this.richTextBoxConn.Text = "";
            // 
            // comboBoxDeviceAdr
            // 
            this.comboBoxDeviceAdr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxDeviceAdr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDeviceAdr.FormattingEnabled = true;
            this.comboBoxDeviceAdr.Location = new System.Drawing.Point(104, 132);
            this.comboBoxDeviceAdr.Name = "comboBoxDeviceAdr";
            this.comboBoxDeviceAdr.Size = new System.Drawing.Size(111, 21);
            this.comboBoxDeviceAdr.TabIndex = 59;
            // 
            // comboBoxOwnAdr
            // 
            this.comboBoxOwnAdr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxOwnAdr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOwnAdr.FormattingEnabled = true;
            this.comboBoxOwnAdr.Location = new System.Drawing.Point(104, 105);
            this.comboBoxOwnAdr.Name = "comboBoxOwnAdr";
            this.comboBoxOwnAdr.Size = new System.Drawing.Size(111, 21);
            this.comboBoxOwnAdr.TabIndex = 58;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 135);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(83, 13);
            this.label6.TabIndex = 57;
            this.label6.Text = "Адрес прибора";
            // 
            // checkBoxUseAdr
            // 
            this.checkBoxUseAdr.AutoSize = true;
            this.checkBoxUseAdr.Location = new System.Drawing.Point(26, 64);
            this.checkBoxUseAdr.Name = "checkBoxUseAdr";
            this.checkBoxUseAdr.Size = new System.Drawing.Size(176, 17);
            this.checkBoxUseAdr.TabIndex = 55;
            this.checkBoxUseAdr.Text = "Использовать сетевой адрес";
            this.checkBoxUseAdr.UseVisualStyleBackColor = true;
            this.checkBoxUseAdr.CheckedChanged += new System.EventHandler(this.checkBoxUseAdr_CheckedChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(33, 108);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 13);
            this.label5.TabIndex = 56;
            this.label5.Text = "Свой адрес";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(12, 155);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabControl1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.richTextBoxConn);
            this.splitContainer1.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel2_Paint);
            this.splitContainer1.Size = new System.Drawing.Size(245, 196);
            this.splitContainer1.SplitterDistance = 147;
            this.splitContainer1.TabIndex = 60;
            // 
            // checkBoxKeepalive
            // 
            this.checkBoxKeepalive.AutoSize = true;
            this.checkBoxKeepalive.Location = new System.Drawing.Point(26, 82);
            this.checkBoxKeepalive.Name = "checkBoxKeepalive";
            this.checkBoxKeepalive.Size = new System.Drawing.Size(164, 17);
            this.checkBoxKeepalive.TabIndex = 61;
            this.checkBoxKeepalive.Text = "Поддерживать соединение";
            this.checkBoxKeepalive.UseVisualStyleBackColor = true;
            this.checkBoxKeepalive.CheckedChanged += new System.EventHandler(this.checkBoxKeepalive_CheckedChanged);
            // 
            // comboBoxStopBits
            // 
            this.comboBoxStopBits.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStopBits.FormattingEnabled = true;
            this.comboBoxStopBits.Location = new System.Drawing.Point(88, 66);
            this.comboBoxStopBits.Name = "comboBoxStopBits";
            this.comboBoxStopBits.Size = new System.Drawing.Size(111, 21);
            this.comboBoxStopBits.TabIndex = 57;
            this.comboBoxStopBits.SelectedIndexChanged += new System.EventHandler(this.comboBoxStopBits_SelectedIndexChanged);
            // 
            // labelStopBits
            // 
            this.labelStopBits.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.labelStopBits.AutoSize = true;
            this.labelStopBits.Location = new System.Drawing.Point(17, 69);
            this.labelStopBits.Name = "labelStopBits";
            this.labelStopBits.Size = new System.Drawing.Size(59, 13);
            this.labelStopBits.TabIndex = 56;
            this.labelStopBits.Text = "Стоп-биты";
            this.labelStopBits.Click += new System.EventHandler(this.labelStopBits_Click);
            // 
            // ConnSettingsWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(269, 392);
            this.Controls.Add(this.checkBoxKeepalive);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.comboBoxDeviceAdr);
            this.Controls.Add(this.comboBoxOwnAdr);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.checkBoxUseAdr);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.numericUpDownTimeout);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.comboBoxProtocol);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonCancelSettings);
            this.Controls.Add(this.buttonAcceptSettings);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(285, 381);
            this.Name = "ConnSettingsWindow";
            this.ShowIcon = false;
            this.Text = "Настройки соединения";
            this.Load += new System.EventHandler(this.ConnSettingsWindow_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimeout)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPageCom.ResumeLayout(false);
            this.tabPageCom.PerformLayout();
            this.tabPageModem.ResumeLayout(false);
            this.tabPageModem.PerformLayout();
            this.tabPageNetwork.ResumeLayout(false);
            this.tabPageNetwork.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Controls created and wired in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.Button buttonCancelSettings;
        private System.Windows.Forms.Button buttonAcceptSettings;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelIpAdr;
        private System.Windows.Forms.ComboBox comboBoxProtocol;
        private System.Windows.Forms.TextBox textBoxIp;
        private System.Windows.Forms.NumericUpDown numericUpDownPort;
        private System.Windows.Forms.Label labelIpPort;
        private System.Windows.Forms.RadioButton radioButtonUdp;
        private System.Windows.Forms.RadioButton radioButtonTcp;
        private System.Windows.Forms.ComboBox comboBoxBaud;
        private System.Windows.Forms.ComboBox comboBoxModem;
        private System.Windows.Forms.Label labelBaud;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelModem;
        private System.Windows.Forms.NumericUpDown numericUpDownTimeout;
        private System.Windows.Forms.TextBox textBoxPhone;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageCom;
        private System.Windows.Forms.ComboBox comboBoxCom;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage tabPageModem;
        private System.Windows.Forms.TabPage tabPageNetwork;
        private System.Windows.Forms.RichTextBox richTextBoxConn;
        private System.Windows.Forms.ComboBox comboBoxDeviceAdr;
        private System.Windows.Forms.ComboBox comboBoxOwnAdr;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox checkBoxUseAdr;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.CheckBox checkBoxKeepalive;
        private System.Windows.Forms.ComboBox comboBoxStopBits;
        private System.Windows.Forms.Label labelStopBits;
    }
}
