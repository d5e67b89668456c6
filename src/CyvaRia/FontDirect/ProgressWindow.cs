/*
 * Mirrors progress reported through IProgressCallback in a small fixed dialog with no control box.
 * Each callback writes its fields under one lock and touches no control. A 50 ms timer tick then
 * copies those fields into the label and bar under the same lock, and closes the dialog once the
 * work is over.
 */
using System;
using System.Windows.Forms;

namespace CyvaRia.FontDirect
{
    /// <summary>
    /// Shows the progress of work on another thread. The callbacks only store what they are
    /// given, so they may come from any thread and before the window has shown; a timer on the
    /// window's own thread shows it and closes the window once End has been called.
    /// </summary>
    public class ProgressWindow : System.Windows.Forms.Form, IProgressCallback
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label progressText;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Timer updateTimer;

        /// <summary>
        /// Guards the five fields below, which callback threads write and the timer tick reads, so
        /// a tick never sees a new minimum paired with an old maximum.
        /// </summary>
        private readonly object progressLock = new object();
        private string text = "";
        private int minimum = 0;
        private int maximum = 100;
        private int value = 0;
        private bool ended = false;

        public ProgressWindow()
        {
            InitializeComponent();
        }

        public void SetText(string text)
        {
            lock (progressLock)
            {
                this.text = text;
            }
        }

        public void Begin(int minimum, int maximum)
        {
            lock (progressLock)
            {
                this.minimum = minimum;
                this.maximum = maximum;
                // Resetting value keeps the bar from showing a position left over from an earlier
                // range.
                this.value = minimum;
            }
        }

        public void StepTo(int value)
        {
            lock (progressLock)
            {
                this.value = value;
            }
        }

        public void End()
        {
            lock (progressLock)
            {
                this.ended = true;
            }
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            lock (progressLock)
            {
                progressText.Text = text;
                progressBar.Minimum = minimum;
                progressBar.Maximum = maximum;
                // The value is clamped because ProgressBar throws when Value falls outside Minimum
                // to Maximum; after Begin(0, 10) and StepTo(15), the bar shows 10.
                progressBar.Value = Math.Max(minimum, Math.Min(value, maximum));

                if (ended)
                {
                    // The timer is stopped before Close so no later tick runs against a closed
                    // form.
                    updateTimer.Stop();
                    Close();
                }
            }
        }

        /// <summary>
        /// components owns updateTimer, so disposing the form also disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.progressText = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // progressText
            // 
            this.progressText.Location = new System.Drawing.Point(12, 12);
            this.progressText.Name = "progressText";
            this.progressText.Size = new System.Drawing.Size(276, 16);
            this.progressText.TabIndex = 0;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 34);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(276, 14);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 1;
            // 
            // updateTimer
            // 
            this.updateTimer.Enabled = true;
            this.updateTimer.Interval = 50;
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // ProgressWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 60);
            this.ControlBox = false;
            this.Controls.Add(this.progressText);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FontDirect";
            this.ResumeLayout(false);

        }
    }
}
