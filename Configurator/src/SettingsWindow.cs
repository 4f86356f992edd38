/*
 * Shows a dialog of application settings: save folder, auto-save, generated file names,
 * current-time use, print options, font size and zoom-button visibility. Fonts and layout are
 * resized on load to the font size passed in. OK writes the checkbox and path values to
 * Settings.Default. It then hands the chosen font size and zoom flag back through the two
 * constructor callbacks. Cancel closes without writing or calling back.
 */
using Configurator.Properties;
using System;
using System.Windows.Forms;

namespace Configurator
{
    public partial class SettingsWindow : Form
    {
        /// <summary>
        /// Called on OK with the chosen font size; null when the parameterless constructor is used,
        /// and then skipped.
        /// </summary>
        private Action<float> SetSize;
        private Action<bool> SetZoomButtonsVisibility;
        /// <summary>
        /// Font size the dialog lays itself out with; 8.25 matches the designer layout, so every
        /// "size - 8.25" delta below is zero by default.
        /// </summary>
        private float size = 8.25f;
        /// <summary>
        /// Null leaves the zoom checkbox at its designer state (unchecked).
        /// </summary>
        private bool? showZoomButtons = false;
        public SettingsWindow()
        {
            InitializeComponent();
        }
        public SettingsWindow(
            float s,
            Action<float> setSize,
            bool? showZoom,
            Action<bool> zoomShowButtons
            )
        {
            InitializeComponent();
            this.size = s;
            this.SetSize = setSize;
            this.showZoomButtons = showZoom;
            this.SetZoomButtonsVisibility = zoomShowButtons;
        }

        private void SettingsWindow_Load(object sender, EventArgs e)
        {
            // Captured before fonts change, because the AutoSize checkbox grows with a larger font
            // and the growth widens the window below.
            int checkBoxWidth = checkBoxShowZoomButtons.Width;
            // Rounds size down to a multiple of the current Increment (0.5 from the designer),
            // e.g. 9.3 gives 9.0, then clamps to 8..15. Setting Value fires ValueChanged, which
            // may switch the step to 1.
            var val = (decimal)size - (decimal)(size % (float)numericUpDownFontSize.Increment);
            if (val > numericUpDownFontSize.Maximum)
                numericUpDownFontSize.Value = numericUpDownFontSize.Maximum;
            else if (val < numericUpDownFontSize.Minimum)
                numericUpDownFontSize.Value = numericUpDownFontSize.Minimum;
            else
                numericUpDownFontSize.Value = val;
            if (showZoomButtons != null)
                checkBoxShowZoomButtons.Checked = (bool)showZoomButtons;

            textBoxPath.Text = (string)Configurator.Properties.Settings.Default["SavedFolderPath"];
            checkBoxAutoSave.Checked = (bool)Settings.Default["SavedAutoSave"];
            checkBoxAutoFileName.Checked = (bool)Settings.Default["SavedGenerateFileName"];
            checkBoxDateTime.Checked = (bool)Settings.Default["SavedUseCurrentTime"];
            checkBoxPrintReadonly.Checked = (bool)Settings.Default["SavedPrintReadonly"];
            checkBoxPrintDescriptions.Checked = (bool)Settings.Default["SavedPrintDescriptions"];
            checkBoxUseAdr_checkedHandler();

            // Only controls placed directly on a tab page get the new font; the OK and Cancel
            // buttons are handled separately below.
            tabControl1.Font = new System.Drawing.Font(tabControl1.Font.FontFamily, size);
            foreach (TabPage page in tabControl1.TabPages)
            {
                foreach (Control c in page.Controls)
                {
                    c.Font = new System.Drawing.Font(c.Font.FontFamily, size);
                }
            }
            // Taken after the text box font changed but before the button heights change, so it is
            // the height the buttons are about to gain; it may be negative.
            int extraHeight = textBoxPath.Height - buttonAcceptSettings.Height;
            // The cast truncates before multiplying: size 12 gives (int)3.75 = 3, so +24 px, while
            // 8.5 gives 0.
            buttonAcceptSettings.Width += (int)(size - 8.25) * 8;
            buttonCancelSettings.Width += (int)(size - 8.25) * 8;
            buttonAcceptSettings.Font = new System.Drawing.Font(buttonAcceptSettings.Font.FontFamily, size);
            buttonCancelSettings.Font = new System.Drawing.Font(buttonCancelSettings.Font.FontFamily, size);
            buttonAcceptSettings.Height = textBoxPath.Height;
            buttonCancelSettings.Height = textBoxPath.Height;
            Width += (checkBoxShowZoomButtons.Width - checkBoxWidth) / 2;
            Height += extraHeight;
            // Stops the user shrinking the window below its font-adjusted size.
            MinimumSize = this.Size;
            label8.Location = new System.Drawing.Point(
                label8.Location.X,
                label8.Location.Y + (int)(size - 8.25));
            // Keeps the text box 4 px under the label after the label moved down.
            textBoxPath.Location = new System.Drawing.Point(
                textBoxPath.Location.X,
                label8.Location.Y + label8.Height + 4);
            numericUpDownFontSize.Location = new System.Drawing.Point(
                numericUpDownFontSize.Location.X,
                labelFont.Location.Y + labelFont.Height + 4);
            checkBoxShowZoomButtons.Location = new System.Drawing.Point(
                checkBoxShowZoomButtons.Location.X,
                numericUpDownFontSize.Location.Y + numericUpDownFontSize.Height + 4
            );
            // Bottom-only anchoring keeps the buttons at a fixed distance from the bottom and at
            // their relative horizontal place when resized.
            buttonAcceptSettings.Anchor = AnchorStyles.Bottom;
            buttonCancelSettings.Anchor = AnchorStyles.Bottom;
            // Accept's right edge lands 10 px left of Width/2; Cancel's X then works out to Width
            // - Width/2, i.e. about the middle, leaving a 10 px gap.
            buttonAcceptSettings.Location = new System.Drawing.Point(
                Width / 2 - buttonAcceptSettings.Width - 10,
                buttonCancelSettings.Location.Y);
            buttonCancelSettings.Location = new System.Drawing.Point(
                Width - (buttonAcceptSettings.Location.X + buttonAcceptSettings.Width + 10),
                buttonCancelSettings.Location.Y);
            // For size 12: text box 45 px narrower, folder button (int)(26.25 + 4) = 30 px wider,
            // placed 4 px right of the box.
            textBoxPath.Width -= 15 * (int)(size - 8.25);
            buttonFolderSelect.Width += (int)(7 * (size - 8.25) + 4);
            buttonFolderSelect.Height = textBoxPath.Height;
            buttonFolderSelect.Location = new System.Drawing.Point(
                textBoxPath.Location.X + textBoxPath.Width + 4,
                label8.Location.Y + label8.Height + 4);
        }
        private void buttonAcceptSettings_Click(object sender, EventArgs e)
        {
            // Saved before the callbacks run, so the caller sees the stored settings already
            // updated.
            SaveSettings();
            if (this.SetSize != null)
            {
                this.SetSize((float)numericUpDownFontSize.Value);
            }
            if (this.SetZoomButtonsVisibility != null)
            {
                this.SetZoomButtonsVisibility(checkBoxShowZoomButtons.Checked);
            }
            this.Close();
        }
        private void SaveSettings()
        {
            // Moving focus to the form makes a control being edited, such as the numeric box,
            // commit typed text before values are read.
            this.Focus();
            Settings.Default["SavedAutoSave"] = checkBoxAutoSave.Checked;
            Settings.Default["SavedGenerateFileName"] = checkBoxAutoFileName.Checked;
            Settings.Default["SavedFolderPath"] = textBoxPath.Text;
            Settings.Default["SavedPrintReadonly"] = checkBoxPrintReadonly.Checked;
            Settings.Default["SavedUseCurrentTime"] = checkBoxDateTime.Checked;
            Settings.Default["SavedPrintDescriptions"] = checkBoxPrintDescriptions.Checked;
            // Written here, but Load takes the zoom flag from the constructor argument, not from
            // this key.
            Settings.Default["SavedShowZoomButtons"] = checkBoxShowZoomButtons.Checked;
            Settings.Default.Save();
        }

        private void buttonCancelSettings_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void checkBoxUseAdr_checkedHandler()
        {

        }

        private void checkBoxUseAdr_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxUseAdr_checkedHandler();
        }

        private void buttonFolderSelect_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            // The path box is disabled, so this dialog is the only way to change it; Cancel or a
            // blank selection keeps the old path.
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK &&
                !string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
            {
                this.textBoxPath.Text = folderBrowserDialog.SelectedPath;
            }
            folderBrowserDialog.Dispose();
        }

        private void checkBoxPrintReadonly_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void numericUpDownFontSize_ValueChanged(object sender, EventArgs e)
        {
            // Steps by 1 with no decimals from 10 up and by 0.5 below, e.g. 9.5 + 0.5 gives 10,
            // the next step 11, and going down from 10 gives 9.
            if (numericUpDownFontSize.Value >= 10)
            {
                numericUpDownFontSize.Increment = 1;
                numericUpDownFontSize.DecimalPlaces = 0;
            }
            else
            {
                this.numericUpDownFontSize.Increment = 0.5M;
                this.numericUpDownFontSize.DecimalPlaces = 1;
            }
        }
    }
}
