/*
 * Shows a progress bar with a Cancel button; the caller sets the maximum, reports values and
 * closes the form, while Cancel only invokes the supplied handler and is disabled when none is
 * given.
 */
using System;
using System.Windows.Forms;

namespace Configurator
{
    public partial class ProgressForm : Form
    {
        EventHandler onCancel;
        public ProgressForm(EventHandler OnCancel, string title)
        {
            InitializeComponent();
            if (OnCancel == null)
                buttonCancel.Enabled = false;
            onCancel = OnCancel;
            Text = title;
        }

        public void SetMaxProgress(int max)
        {
            progressBarProgress.Maximum = max;
        }

        public void ReportProgress(int curr)
        {
            // WinForms throws if the value lies outside the bar's minimum and maximum.
            progressBarProgress.Value = curr;
        }

        public void CloseWindow()
        {
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            onCancel?.Invoke(this, null);

        }
    }
}
