using System;
using System.Windows.Forms;

namespace CyvaRia.FontDirect
{
    /// <summary>
    /// Edits the serial port settings. Form1 casts the index of the parity, stop bits and
    /// handshaking lists to their System.IO.Ports enums, so each lists its enum in order.
    /// </summary>
    public class CommSettingsDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.ComboBox baudRateCombo;
        public System.Windows.Forms.ComboBox parityCombo;
        public System.Windows.Forms.ComboBox dataBitsCombo;
        public System.Windows.Forms.ComboBox stopBitsCombo;
        public System.Windows.Forms.ComboBox handshakingCombo;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        public CommSettingsDialog(Form owner)
        {
            InitializeComponent();

            this.Owner = owner;
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.baudRateCombo = new System.Windows.Forms.ComboBox();
            this.parityCombo = new System.Windows.Forms.ComboBox();
            this.dataBitsCombo = new System.Windows.Forms.ComboBox();
            this.stopBitsCombo = new System.Windows.Forms.ComboBox();
            this.handshakingCombo = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Baud Rate :";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Parity :";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Data Bits :";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 96);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Stop Bits :";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 123);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Handshaking :";
            // 
            // baudRateCombo
            // 
            this.baudRateCombo.FormattingEnabled = true;
            this.baudRateCombo.Items.AddRange(new object[] {
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.baudRateCombo.Location = new System.Drawing.Point(100, 12);
            this.baudRateCombo.Name = "baudRateCombo";
            this.baudRateCombo.Size = new System.Drawing.Size(140, 21);
            this.baudRateCombo.TabIndex = 1;
            // 
            // parityCombo
            // 
            this.parityCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.parityCombo.FormattingEnabled = true;
            this.parityCombo.Items.AddRange(new object[] {
            "None",
            "Odd",
            "Even",
            "Mark",
            "Space"});
            this.parityCombo.Location = new System.Drawing.Point(100, 39);
            this.parityCombo.Name = "parityCombo";
            this.parityCombo.Size = new System.Drawing.Size(140, 21);
            this.parityCombo.TabIndex = 3;
            // 
            // dataBitsCombo
            // 
            this.dataBitsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dataBitsCombo.FormattingEnabled = true;
            this.dataBitsCombo.Items.AddRange(new object[] {
            "7",
            "8"});
            this.dataBitsCombo.Location = new System.Drawing.Point(100, 66);
            this.dataBitsCombo.Name = "dataBitsCombo";
            this.dataBitsCombo.Size = new System.Drawing.Size(140, 21);
            this.dataBitsCombo.TabIndex = 5;
            // 
            // stopBitsCombo
            // 
            this.stopBitsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stopBitsCombo.FormattingEnabled = true;
            this.stopBitsCombo.Items.AddRange(new object[] {
            "None",
            "1",
            "2",
            "1.5"});
            this.stopBitsCombo.Location = new System.Drawing.Point(100, 93);
            this.stopBitsCombo.Name = "stopBitsCombo";
            this.stopBitsCombo.Size = new System.Drawing.Size(140, 21);
            this.stopBitsCombo.TabIndex = 7;
            // 
            // handshakingCombo
            // 
            this.handshakingCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.handshakingCombo.FormattingEnabled = true;
            this.handshakingCombo.Items.AddRange(new object[] {
            "None",
            "XOn/XOff",
            "RTS/CTS",
            "RTS/CTS and XOn/XOff"});
            this.handshakingCombo.Location = new System.Drawing.Point(100, 120);
            this.handshakingCombo.Name = "handshakingCombo";
            this.handshakingCombo.Size = new System.Drawing.Size(140, 21);
            this.handshakingCombo.TabIndex = 9;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(84, 156);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 10;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(165, 156);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // CommSettingsDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(254, 191);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.baudRateCombo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.parityCombo);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dataBitsCombo);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.stopBitsCombo);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.handshakingCombo);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CommSettingsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Serial Settings";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
