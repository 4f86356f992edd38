/*
 * Builds a small editor for one meter parameter. From the parameter name, channel and meter type
 * it fills a flow panel with check boxes or drop-down lists, seeds them from the current value
 * string, and shows the encoded result in a read-only text box. Every change to a control
 * recomputes that string through one of the Calculate methods, which store it in _value. OK hands
 * the string, with parameter and channel, back to the MainWindow that opened the form, while
 * Cancel closes without writing. InitializeComponent must run before SetParametersState, since the
 * latter fills the designer's controls.
 */
using Galsanor;
using Galsanor.Meters;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Configurator
{
    public partial class ParameterEditorForm : Form
    {
        /// <summary>
        /// Channel as passed in; "ОБЩ" and names containing "ТВ" choose scheme editors, and it is
        /// returned unchanged on OK.
        /// </summary>
        string _channel;
        /// <summary>
        /// Parameter name; the substrings "031" with "н00" or "н01", and "СП", choose which editor
        /// is built.
        /// </summary>
        string _parameter;
        /// <summary>
        /// Editor controls in display order; position i in this list maps to position i, or pair i,
        /// of the value string.
        /// </summary>
        List<Control> _controls;
        /// <summary>
        /// Window that receives the result through SetDataGridViewValue when OK is pressed.
        /// </summary>
        MainWindow _sender;

        /// <summary>
        /// Last string produced by a Calculate method and the one sent on OK; stays null if no
        /// editor branch computed it.
        /// </summary>
        string _value;
        /// <summary>
        /// Most recently opened scheme window, kept so FormClosing can close it; each click of the
        /// viewer button replaces it.
        /// </summary>
        SchemeImagesWindow _schemeImagesWindow;

        /// <summary>
        /// Encodes the check boxes in list order as a string of '1' for checked and '0' for
        /// unchecked, e.g. t1 and t3 checked out of three gives "101"; with no controls the result
        /// is empty.
        /// </summary>
        private string CalculateParam031()
        {
            _value = new string(
                _controls
                .Select((x, i) => ((x as CheckBox).Checked, i))
                .Select(x => x.Item1 ? '1' : '0')
                .ToArray());

            return _value;
        }

        /// <summary>
        /// Concatenates each list's selection: "Канал отключен" becomes "99", "Свободная схема"
        /// becomes "20", and numbered items are copied as shown, so off followed by "03" gives
        /// "9903".
        /// </summary>
        private string CalculateParamSP944()
        {
            string result = "";
            foreach (var c in _controls)
            {
                string s = (c as ComboBox).SelectedItem.ToString();
                if (s.Contains("воб")) s = "20";
                if (s.Contains("тключ")) s = "99";
                result += s;

            }
            _value = result;
            return result;
        }
        /// <summary>
        /// Same encoding, used by the single-list editors; their numbered items are unpadded, so
        /// "5" gives "5", and the off item, where present, gives "99".
        /// </summary>
        private string CalculateParamSP943_3()
        {
            string result = "";
            foreach (var c in _controls)
            {
                string s = (c as ComboBox).SelectedItem.ToString();
                if (s.Contains("воб")) s = "20";
                if (s.Contains("тключ")) s = "99";
                result += s;

            }
            _value = result;
            return result;
        }

        /// <summary>
        /// Sets the title and label, creates the editor controls, seeds them from value and shows
        /// the first encoded result; expects an empty flow panel.
        /// </summary>
        private void SetParametersState(Meter m, string parameter, string channel, string value, MainWindow sender, float? size)
        {


            _parameter = parameter;
            _channel = channel;
            _controls = new List<Control>();
            _sender = sender;


            // The channel appears in the title only for Galsanor4 meters.
            Text = Text + " " + parameter + (m is Galsanor4 ? ", канал " + _channel : "") + ", прибор " + m?.ToString();
            // A "031" parameter gets one check box per pipeline ("н00", MaxChannels boxes) or per
            // consumer ("н01", MaxGroups boxes).
            if (_parameter.Contains("031"))
            {
                if (_parameter.Contains("н00"))
                {
                    labelName.Text = "Отметьте галочками задействованные трубопроводы:";
                    for (int i = 0; i < m.MaxChannels; i++)
                    {
                        CheckBox chkb = new CheckBox();
                        chkb.Text = "т" + (i + 1).ToString();
                        chkb.Name = "checkBox__pipe_" + i.ToString();
                        // A null value, or one shorter than the box count, leaves the remaining
                        // boxes unchecked, e.g. value "1" with three boxes checks only t1.
                        try
                        {
                            chkb.Checked = value[i] == '1';
                        }
                        catch
                        {
                            chkb.Checked = false;
                        }
                        chkb.AutoSize = true;
                        // Every toggle re-encodes all boxes, so the text box and _value match the
                        // current state.
                        chkb.CheckedChanged += (s, e) => { textBoxResult.Text = CalculateParam031(); };
                        flowLayoutPanelComponents.Controls.Add(chkb);
                        _controls.Add(chkb);

                        // After each box is added, all boxes get the widest width so far, with
                        // AutoSize off so that width sticks, giving equal-width boxes in the flow
                        // panel.
                        int Max = _controls.Select(x => x.Width).Max();
                        foreach (var c in _controls)
                        {
                            (c as CheckBox).AutoSize = false;
                            c.Width = Max;
                        }
                    }
                }
                if (_parameter.Contains("н01"))
                {
                    labelName.Text = "Отметьте галочками задействованные потребители (магистрали):";
                    for (int i = 0; i < m.MaxGroups; i++)
                    {
                        CheckBox chkb = new CheckBox();
                        chkb.Text = "п" + (i + 1).ToString();
                        chkb.Name = "checkBox_cons_" + i.ToString();
                        try
                        {
                            chkb.Checked = value[i] == '1';
                        }
                        catch
                        {
                            chkb.Checked = false;

                        }
                        chkb.AutoSize = true;
                        chkb.CheckedChanged += (s, e) => { textBoxResult.Text = CalculateParam031(); };
                        flowLayoutPanelComponents.Controls.Add(chkb);
                        _controls.Add(chkb);

                        int Max = _controls.Select(x => x.Width).Max();
                        foreach (var c in _controls)
                        {
                            (c as CheckBox).AutoSize = false;
                            c.Width = Max;
                        }
                    }
                }

                // Runs even when neither subtype matched, in which case _value becomes the empty
                // string.
                textBoxResult.Text = CalculateParam031();
            }

            // Scheme lists stack top-down; layout stays suspended until the viewer button has been
            // added.
            if (_parameter.Contains("СП"))
            {
                flowLayoutPanelComponents.SuspendLayout();
                flowLayoutPanelComponents.FlowDirection = FlowDirection.TopDown;
                labelName.Text = "Выберите схему потребления:";

                // The general channel of an SPT944 gets two lists, one for each two-character pair
                // of value.
                if (_channel == "ОБЩ" && m == Meter.SPT944)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        ComboBox cbb = new ComboBox();
                        cbb.DropDownStyle = ComboBoxStyle.DropDownList;
                        _controls.Add(cbb);
                        flowLayoutPanelComponents.Controls.Add(cbb);
                    }


                    // Items are off at index 0, free scheme at 1, and codes "00" to "10" at 2 to
                    // 12. Every list gets its items and index 0 before any is set from value, so a
                    // change handler fired below never meets a list with no selection.
                    foreach (var c in _controls)
                    {
                        ComboBox cb = c as ComboBox;
                        cb.Items.Add("Канал отключен");
                        cb.Items.Add("Свободная схема");
                        cb.Items.AddRange(Enumerable.Range(0, 11).Select(x => x.ToString("00")).ToArray());
                        cb.SelectedIndex = 0;
                        cb.SelectedIndexChanged += (s, e) => { textBoxResult.Text = CalculateParamSP944(); };
                        // The drop-down is as wide as the widest item text in the list's font, and
                        // the list itself is 20 pixels wider.
                        cb.DropDownWidth = cb.Items.Cast<string>().Select(x => TextRenderer.MeasureText(x, cb.Font).Width).Max();

                        cb.Width = cb.DropDownWidth + 20;
                    }
                    // Reads value in pairs: "99" selects off, "20" free scheme, and any other pair
                    // n selects index n + 2, so "9903" gives off and "03"; value must hold at
                    // least four characters.
                    for (int i = 0; i < 2; i++)
                    {
                        string s = value[2 * i] + value[2 * i + 1].ToString();
                        if (s == "99")
                        {
                            (_controls[i] as ComboBox).SelectedIndex = 0;
                        }
                        else if (s == "20")
                        {
                            (_controls[i] as ComboBox).SelectedIndex = 1;
                        }
                        else (_controls[i] as ComboBox).SelectedIndex = int.Parse(s) + 2;
                    }
                    textBoxResult.Text = CalculateParamSP944();
                }
                else if (_channel.Contains("ТВ") && m == Meter.SPT943rev3)
                {
                    // An SPT943rev3 channel whose name contains "ТВ" gets one list: off, then "0"
                    // to "10" unpadded, so an item's index is its code + 1.
                    for (int i = 0; i < 1; i++)
                    {
                        ComboBox cbb = new ComboBox();
                        cbb.DropDownStyle = ComboBoxStyle.DropDownList;
                        _controls.Add(cbb);
                        flowLayoutPanelComponents.Controls.Add(cbb);
                    }


                    foreach (var c in _controls)
                    {
                        ComboBox cb = c as ComboBox;
                        cb.Items.Add("Канал отключен");
                        cb.Items.AddRange(
                            Enumerable.Range(0, 11).Select(x => x.ToString()).ToArray());
                        cb.SelectedIndex = 0;
                        cb.SelectedIndexChanged += (s, e) => { textBoxResult.Text = CalculateParamSP943_3(); };
                        cb.DropDownWidth = cb.Items.Cast<string>().Select(x => TextRenderer.MeasureText(x, cb.Font).Width).Max();

                        cb.Width = cb.DropDownWidth + 20;
                    }
                    // Only the first two characters are read, or the one a one-digit code such as
                    // "5" has. Above 10, e.g. "99", selects off; 0–10 select index val + 1. A
                    // non-numeric value leaves off selected.
                    for (int i = 0; i < 1; i++)
                    {
                        if (int.TryParse(value.Substring(2 * i, Math.Min(2, value.Length - 2 * i)), out int val))
                        {
                            if (val > 10) (_controls[i] as ComboBox).SelectedIndex = 0;
                            else (_controls[i] as ComboBox).SelectedIndex = val + 1;
                        }

                    }
                    textBoxResult.Text = CalculateParamSP943_3();
                }
                else if (m == Meter.SPG742 || m == Meter.SPG740)
                {

                    // SPG742 and SPG740 get one list of "0" and "1"; the whole value is parsed, 0
                    // or 1 selects that item, and a value above 10 or a non-numeric value leaves
                    // "0" selected.
                    for (int i = 0; i < 1; i++)
                    {
                        ComboBox cbb = new ComboBox();

                        cbb.DropDownStyle = ComboBoxStyle.DropDownList;
                        _controls.Add(cbb);
                        flowLayoutPanelComponents.Controls.Add(cbb);
                    }


                    foreach (var c in _controls)
                    {
                        ComboBox cb = c as ComboBox;
                        cb.Items.AddRange(
                            Enumerable.Range(0, 2).Select(x => x.ToString()).ToArray());
                        cb.SelectedIndex = 0;
                        // The single-list editors reuse CalculateParamSP943_3, whose replacements
                        // never match plain digits, so the result is just the selected item.
                        cb.SelectedIndexChanged += (s, e) => { textBoxResult.Text = CalculateParamSP943_3(); };
                        cb.DropDownWidth = cb.Items.Cast<string>().Select(x => TextRenderer.MeasureText(x, cb.Font).Width).Max();

                        cb.Width = cb.DropDownWidth + 20;
                    }
                    for (int i = 0; i < 1; i++)
                    {
                        if (int.TryParse(value, out int val))
                        {
                            if (val > 10) (_controls[i] as ComboBox).SelectedIndex = 0;
                            else (_controls[i] as ComboBox).SelectedIndex = val;
                        }

                    }
                    textBoxResult.Text = CalculateParamSP943_3();
                }
                else if (m == Meter.SPT941_20 || m == Meter.SPT940)
                {
                    // SPT941_20 and SPT940 get one list, "0" to "10", where index equals code; a
                    // value above 10 or a non-numeric value leaves "0" selected.
                    for (int i = 0; i < 1; i++)
                    {
                        ComboBox cbb = new ComboBox();
                        cbb.DropDownStyle = ComboBoxStyle.DropDownList;
                        _controls.Add(cbb);
                        flowLayoutPanelComponents.Controls.Add(cbb);
                    }


                    foreach (var c in _controls)
                    {
                        ComboBox cb = c as ComboBox;
                        cb.Items.AddRange(
                            Enumerable.Range(0, 11).Select(x => x.ToString()).ToArray());
                        cb.SelectedIndex = 0;
                        cb.SelectedIndexChanged += (s, e) => { textBoxResult.Text = CalculateParamSP943_3(); };
                        cb.DropDownWidth = cb.Items.Cast<string>().Select(x => TextRenderer.MeasureText(x, cb.Font).Width).Max();

                        cb.Width = cb.DropDownWidth + 20;
                    }
                    for (int i = 0; i < 1; i++)
                    {
                        if (int.TryParse(value, out int val))
                        {
                            if (val > 10) (_controls[i] as ComboBox).SelectedIndex = 0;
                            else (_controls[i] as ComboBox).SelectedIndex = val;
                        }

                    }
                    textBoxResult.Text = CalculateParamSP943_3();
                }

                // Added for any "СП" parameter, even when no list was built; each click opens a
                // new picture window for this meter.
                Button buttonImageViewer = new Button();
                buttonImageViewer.AutoSize = true;
                buttonImageViewer.Text = "Просмотр схем потребления";
                buttonImageViewer.Width = 170;
                buttonImageViewer.Click += (s, e) =>
                {
                    _schemeImagesWindow = new SchemeImagesWindow(m);
                    // For a meter without diagrams the window closes itself as it loads, so
                    // nothing is shown.
                    try
                    {
                        _schemeImagesWindow.Show();
                    }
                    catch { }
                };
                flowLayoutPanelComponents.Controls.Add(buttonImageViewer);
                flowLayoutPanelComponents.ResumeLayout();
            }
        }

        public ParameterEditorForm(Meter m, string parameter, string channel, string value, MainWindow sender)
        {
            InitializeComponent();
            SetParametersState(m, parameter, channel, value, sender, null);
        }

        /// <summary>
        /// Sets every top-level control to the given font size, restacks the controls 10 pixels
        /// apart, fills the editor and then grows the form to fit; controls added later inherit the
        /// flow panel's font.
        /// </summary>
        public ParameterEditorForm(Meter m, string parameter, string channel, string value, MainWindow sender, float size)
        {
            InitializeComponent();

            foreach (Control c in Controls)
            {
                c.Font = new Font(c.Font.FontFamily, size);
            }

            flowLayoutPanelComponents.Location = new Point(flowLayoutPanelComponents.Location.X, labelName.Location.Y + labelName.Height + 10);
            textBoxResult.Location = new Point(textBoxResult.Location.X, flowLayoutPanelComponents.Location.Y + flowLayoutPanelComponents.Height + 10);
            buttonOK.Location = new Point(buttonOK.Location.X, textBoxResult.Location.Y + textBoxResult.Height + 10);
            buttonCancel.Location = new Point(buttonCancel.Location.X, textBoxResult.Location.Y + textBoxResult.Height + 10);
            // Buttons take the text box height so they match the new font.
            buttonOK.Height = textBoxResult.Height;
            buttonCancel.Height = textBoxResult.Height;


            SetParametersState(m, parameter, channel, value, sender, size);
            // Set while the designer's top anchors still hold, so the restacked controls keep
            // their positions; the extra 50 covers the title bar and borders.
            Height = buttonOK.Location.Y + buttonOK.Height + 50;

            // From here on the result box and buttons follow the bottom edge and the panel
            // stretches, so later resizing gives the extra space to the panel.
            textBoxResult.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            buttonOK.Anchor = AnchorStyles.Bottom;
            buttonCancel.Anchor = AnchorStyles.Bottom;
            flowLayoutPanelComponents.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Widens the form to the label's width plus 100 if that is larger; the resulting size
            // becomes the minimum.
            Width = Math.Max(labelName.Width + 100, Width);
            MinimumSize = Size;


        }

        private void ParameterEditorForm_Load(object sender, EventArgs e)
        {

        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Sends the last encoded value, with parameter and channel, to the owning window
            // before closing.
            _sender.SetDataGridViewValue(_value, _parameter, _channel);
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void flowLayoutPanelComponents_Paint(object sender, PaintEventArgs e)
        {

        }

        private void ParameterEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only the scheme window opened last is tracked, so only that one is closed here.
            if (_schemeImagesWindow != null)
                _schemeImagesWindow.Close();
        }
    }
}
