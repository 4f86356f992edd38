namespace Configurator
{
    partial class SettingsWindow
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonAcceptSettings = new System.Windows.Forms.Button();
            this.buttonCancelSettings = new System.Windows.Forms.Button();
            this.checkBoxAutoSave = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.buttonFolderSelect = new System.Windows.Forms.Button();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageWriteParameters = new System.Windows.Forms.TabPage();
            this.checkBoxDateTime = new System.Windows.Forms.CheckBox();
            this.tabPageSave = new System.Windows.Forms.TabPage();
            this.checkBoxAutoFileName = new System.Windows.Forms.CheckBox();
            this.tabPagePrint = new System.Windows.Forms.TabPage();
            this.checkBoxPrintDescriptions = new System.Windows.Forms.CheckBox();
            this.checkBoxPrintReadonly = new System.Windows.Forms.CheckBox();
            this.tabPageFontSize = new System.Windows.Forms.TabPage();
            this.checkBoxShowZoomButtons = new System.Windows.Forms.CheckBox();
            this.labelFont = new System.Windows.Forms.Label();
            this.numericUpDownFontSize = new System.Windows.Forms.NumericUpDown();
            this.tabControl1.SuspendLayout();
            this.tabPageWriteParameters.SuspendLayout();
            this.tabPageSave.SuspendLayout();
            this.tabPagePrint.SuspendLayout();
            this.tabPageFontSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFontSize)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonAcceptSettings
            // 
            this.buttonAcceptSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonAcceptSettings.Location = new System.Drawing.Point(162, 130);
            this.buttonAcceptSettings.Name = "buttonAcceptSettings";
            this.buttonAcceptSettings.Size = new System.Drawing.Size(75, 23);
            this.buttonAcceptSettings.TabIndex = 5;
            this.buttonAcceptSettings.Text = "ОК";
            this.buttonAcceptSettings.UseVisualStyleBackColor = true;
            this.buttonAcceptSettings.Click += new System.EventHandler(this.buttonAcceptSettings_Click);
            // 
            // buttonCancelSettings
            // 
            this.buttonCancelSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancelSettings.Location = new System.Drawing.Point(243, 130);
            this.buttonCancelSettings.Name = "buttonCancelSettings";
            this.buttonCancelSettings.Size = new System.Drawing.Size(75, 23);
            this.buttonCancelSettings.TabIndex = 6;
            this.buttonCancelSettings.Text = "Отмена";
            this.buttonCancelSettings.UseVisualStyleBackColor = true;
            this.buttonCancelSettings.Click += new System.EventHandler(this.buttonCancelSettings_Click);
            // 
            // checkBoxAutoSave
            // 
            this.checkBoxAutoSave.AutoSize = true;
            this.checkBoxAutoSave.Location = new System.Drawing.Point(8, 6);
            this.checkBoxAutoSave.Name = "checkBoxAutoSave";
            this.checkBoxAutoSave.Size = new System.Drawing.Size(235, 17);
            this.checkBoxAutoSave.TabIndex = 15;
            this.checkBoxAutoSave.Text = "Автоматически сохранять считанные БД";
            this.checkBoxAutoSave.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 49);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(158, 13);
            this.label8.TabIndex = 14;
            this.label8.Text = "Путь для сохранения файлов:";
            // 
            // buttonFolderSelect
            // 
            this.buttonFolderSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFolderSelect.Location = new System.Drawing.Point(415, 64);
            this.buttonFolderSelect.Name = "buttonFolderSelect";
            this.buttonFolderSelect.Size = new System.Drawing.Size(48, 20);
            this.buttonFolderSelect.TabIndex = 13;
            this.buttonFolderSelect.Text = "Выбор";
            this.buttonFolderSelect.UseVisualStyleBackColor = true;
            this.buttonFolderSelect.Click += new System.EventHandler(this.buttonFolderSelect_Click);
            // 
            // textBoxPath
            // 
            this.textBoxPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPath.Enabled = false;
            this.textBoxPath.Location = new System.Drawing.Point(8, 65);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(401, 20);
            this.textBoxPath.TabIndex = 11;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPageWriteParameters);
            this.tabControl1.Controls.Add(this.tabPageSave);
            this.tabControl1.Controls.Add(this.tabPagePrint);
            this.tabControl1.Controls.Add(this.tabPageFontSize);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(477, 126);
            this.tabControl1.TabIndex = 8;
            // 
            // tabPageWriteParameters
            // 
            this.tabPageWriteParameters.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageWriteParameters.Controls.Add(this.checkBoxDateTime);
            this.tabPageWriteParameters.Location = new System.Drawing.Point(4, 22);
            this.tabPageWriteParameters.Name = "tabPageWriteParameters";
            this.tabPageWriteParameters.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageWriteParameters.Size = new System.Drawing.Size(469, 100);
            this.tabPageWriteParameters.TabIndex = 4;
            this.tabPageWriteParameters.Text = "Запись параметров";
            // 
            // checkBoxDateTime
            // 
            this.checkBoxDateTime.AutoSize = true;
            this.checkBoxDateTime.Location = new System.Drawing.Point(8, 6);
            this.checkBoxDateTime.Name = "checkBoxDateTime";
            this.checkBoxDateTime.Size = new System.Drawing.Size(241, 17);
            this.checkBoxDateTime.TabIndex = 13;
            this.checkBoxDateTime.Text = "Использовать текущее время как ДО/ТО";
            this.checkBoxDateTime.UseVisualStyleBackColor = true;
            // 
            // tabPageSave
            // 
            this.tabPageSave.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageSave.Controls.Add(this.checkBoxAutoFileName);
            this.tabPageSave.Controls.Add(this.checkBoxAutoSave);
            this.tabPageSave.Controls.Add(this.label8);
            this.tabPageSave.Controls.Add(this.buttonFolderSelect);
            this.tabPageSave.Controls.Add(this.textBoxPath);
            this.tabPageSave.Location = new System.Drawing.Point(4, 22);
            this.tabPageSave.Name = "tabPageSave";
            this.tabPageSave.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSave.Size = new System.Drawing.Size(469, 100);
            this.tabPageSave.TabIndex = 3;
            this.tabPageSave.Text = "Сохранение файлов";
            // 
            // checkBoxAutoFileName
            // 
            this.checkBoxAutoFileName.AutoSize = true;
            this.checkBoxAutoFileName.Location = new System.Drawing.Point(8, 29);
            this.checkBoxAutoFileName.Name = "checkBoxAutoFileName";
            this.checkBoxAutoFileName.Size = new System.Drawing.Size(210, 17);
            this.checkBoxAutoFileName.TabIndex = 17;
            this.checkBoxAutoFileName.Text = "Генерировать названия файлам БД";
            this.checkBoxAutoFileName.UseVisualStyleBackColor = true;
            // 
            // tabPagePrint
            // 
            this.tabPagePrint.BackColor = System.Drawing.SystemColors.Control;
            this.tabPagePrint.Controls.Add(this.checkBoxPrintDescriptions);
            this.tabPagePrint.Controls.Add(this.checkBoxPrintReadonly);
            this.tabPagePrint.Location = new System.Drawing.Point(4, 22);
            this.tabPagePrint.Name = "tabPagePrint";
            this.tabPagePrint.Size = new System.Drawing.Size(469, 100);
            this.tabPagePrint.TabIndex = 5;
            this.tabPagePrint.Text = "Печать БД";
            // 
            // checkBoxPrintDescriptions
            // 
            this.checkBoxPrintDescriptions.AutoSize = true;
            this.checkBoxPrintDescriptions.Location = new System.Drawing.Point(8, 29);
            this.checkBoxPrintDescriptions.Name = "checkBoxPrintDescriptions";
            this.checkBoxPrintDescriptions.Size = new System.Drawing.Size(177, 17);
            this.checkBoxPrintDescriptions.TabIndex = 20;
            this.checkBoxPrintDescriptions.Text = "Печать описаний параметров";
            this.checkBoxPrintDescriptions.UseVisualStyleBackColor = true;
            // 
            // checkBoxPrintReadonly
            // 
            this.checkBoxPrintReadonly.AutoSize = true;
            this.checkBoxPrintReadonly.Location = new System.Drawing.Point(8, 6);
            this.checkBoxPrintReadonly.Name = "checkBoxPrintReadonly";
            this.checkBoxPrintReadonly.Size = new System.Drawing.Size(196, 17);
            this.checkBoxPrintReadonly.TabIndex = 19;
            this.checkBoxPrintReadonly.Text = "Печать отключенных параметров";
            this.checkBoxPrintReadonly.UseVisualStyleBackColor = true;
            // 
            // tabPageFontSize
            // 
            this.tabPageFontSize.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageFontSize.Controls.Add(this.checkBoxShowZoomButtons);
            this.tabPageFontSize.Controls.Add(this.labelFont);
            this.tabPageFontSize.Controls.Add(this.numericUpDownFontSize);
            this.tabPageFontSize.Location = new System.Drawing.Point(4, 22);
            this.tabPageFontSize.Name = "tabPageFontSize";
            this.tabPageFontSize.Size = new System.Drawing.Size(469, 100);
            this.tabPageFontSize.TabIndex = 6;
            this.tabPageFontSize.Text = "Размер шрифта";
            // 
            // checkBoxShowZoomButtons
            // 
            this.checkBoxShowZoomButtons.AutoSize = true;
            this.checkBoxShowZoomButtons.Location = new System.Drawing.Point(8, 46);
            this.checkBoxShowZoomButtons.Name = "checkBoxShowZoomButtons";
            this.checkBoxShowZoomButtons.Size = new System.Drawing.Size(276, 17);
            this.checkBoxShowZoomButtons.TabIndex = 2;
            this.checkBoxShowZoomButtons.Text = "Показывать кнопки изменения размера шрифта";
            this.checkBoxShowZoomButtons.UseVisualStyleBackColor = true;
            // 
            // labelFont
            // 
            this.labelFont.AutoSize = true;
            this.labelFont.Location = new System.Drawing.Point(9, 4);
            this.labelFont.Name = "labelFont";
            this.labelFont.Size = new System.Drawing.Size(91, 13);
            this.labelFont.TabIndex = 1;
            this.labelFont.Text = "Размер шрифта:";
            // 
            // numericUpDownFontSize
            // 
            this.numericUpDownFontSize.DecimalPlaces = 1;
            this.numericUpDownFontSize.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericUpDownFontSize.Location = new System.Drawing.Point(8, 20);
            this.numericUpDownFontSize.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.numericUpDownFontSize.Minimum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numericUpDownFontSize.Name = "numericUpDownFontSize";
            this.numericUpDownFontSize.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownFontSize.TabIndex = 0;
            this.numericUpDownFontSize.Value = new decimal(new int[] {
            85,
            0,
            0,
            65536});
            this.numericUpDownFontSize.ValueChanged += new System.EventHandler(this.numericUpDownFontSize_ValueChanged);
            // 
            // SettingsWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(477, 163);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonCancelSettings);
            this.Controls.Add(this.buttonAcceptSettings);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(493, 202);
            this.Name = "SettingsWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Настройки";
            this.Load += new System.EventHandler(this.SettingsWindow_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageWriteParameters.ResumeLayout(false);
            this.tabPageWriteParameters.PerformLayout();
            this.tabPageSave.ResumeLayout(false);
            this.tabPageSave.PerformLayout();
            this.tabPagePrint.ResumeLayout(false);
            this.tabPagePrint.PerformLayout();
            this.tabPageFontSize.ResumeLayout(false);
            this.tabPageFontSize.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFontSize)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button buttonAcceptSettings;
        private System.Windows.Forms.Button buttonCancelSettings;
        private System.Windows.Forms.TextBox textBoxPath;
        private System.Windows.Forms.Button buttonFolderSelect;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox checkBoxAutoSave;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageSave;
        private System.Windows.Forms.CheckBox checkBoxAutoFileName;
        private System.Windows.Forms.TabPage tabPageWriteParameters;
        private System.Windows.Forms.CheckBox checkBoxDateTime;
        private System.Windows.Forms.TabPage tabPagePrint;
        private System.Windows.Forms.CheckBox checkBoxPrintDescriptions;
        private System.Windows.Forms.CheckBox checkBoxPrintReadonly;
        private System.Windows.Forms.TabPage tabPageFontSize;
        private System.Windows.Forms.Label labelFont;
        private System.Windows.Forms.NumericUpDown numericUpDownFontSize;
        private System.Windows.Forms.CheckBox checkBoxShowZoomButtons;
    }
}
