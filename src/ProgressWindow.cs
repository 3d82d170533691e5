/*
 * The worker thread's calls only write the shared fields under one lock, and a 100 ms timer on the
 * window's thread reads them under the same lock and copies them to the label and bar. Call Begin
 * before StepTo, because Begin resets the value to the new minimum. The first tick runs as soon as
 * the window is shown, and a tick that finds End recorded stops the timer and closes the window.
 * FormClosing then tells a close caused by End from one made by the user, and only the user's
 * close sets the abort flag, which is never cleared.
 */
using System;
using System.Windows.Forms;

namespace IxroVio
{
    /// <summary>
    /// Shows a long job's progress while the job runs on a worker thread. The worker's calls only
    /// record the new state; a timer on the window's own thread puts it on the controls, so every
    /// member is safe from any thread, and an End that comes before the window is shown closes it
    /// as soon as it shows. Closing the window asks the job to stop (IsAborting).
    /// </summary>
    public class ProgressWindow : Form, IProgressCallback
    {
        /// <summary>
        /// Guards the six fields below, which worker calls write and timer ticks read.
        /// </summary>
        private readonly object sync = new object();
        private string text = "";
        private int minimum;
        /// <summary>
        /// The range stays 0 to 100 until Begin is called.
        /// </summary>
        private int maximum = 100;
        private int value;
        private bool ended;
        private bool aborting;

        private Label labelText;
        private ProgressBar progressBar1;
        private Timer timer1;

        public ProgressWindow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelText = new Label();
            this.progressBar1 = new ProgressBar();
            this.timer1 = new Timer();
            // 
            // labelText
            // 
            this.labelText.Location = new System.Drawing.Point(12, 12);
            this.labelText.Size = new System.Drawing.Size(420, 20);
            this.labelText.AutoEllipsis = true;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 40);
            this.progressBar1.Size = new System.Drawing.Size(420, 22);
            // 
            // timer1
            // 
            this.timer1.Interval = 100;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // ProgressWindow
            // 
            this.ClientSize = new System.Drawing.Size(444, 76);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Shown += new EventHandler(this.ProgressWindow_Shown);
            this.FormClosing += new FormClosingEventHandler(this.ProgressWindow_FormClosing);
        }

        public void Begin(int minimum, int maximum)
        {
            lock (sync)
            {
                this.minimum = minimum;
                // Keeps Maximum from falling below Minimum, so Begin(10, 5) gives the range 10 to
                // 10.
                this.maximum = Math.Max(minimum, maximum);
                this.value = minimum;
            }
        }

        public void SetText(string text)
        {
            lock (sync)
            {
                this.text = text;
            }
        }

        public void StepTo(int val)
        {
            lock (sync)
            {
                this.value = val;
            }
        }

        public void End()
        {
            lock (sync)
            {
                ended = true;
            }
        }

        public bool IsAborting
        {
            get
            {
                lock (sync)
                {
                    return aborting;
                }
            }
        }

        private void ProgressWindow_Shown(object sender, EventArgs e)
        {
            timer1.Start();
            // The immediate tick shows text that was set before the window appeared, and closes at
            // once if End was already called.
            timer1_Tick(sender, e);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            lock (sync)
            {
                if (ended)
                {
                    timer1.Stop();
                    // Close raises FormClosing on this same thread, which re-enters the lock;
                    // because ended is true there, aborting stays false.
                    Close();
                    return;
                }
                labelText.Text = text;
                progressBar1.Minimum = minimum;
                progressBar1.Maximum = maximum;
                // ProgressBar.Value throws outside its range, so the value is clamped: 150 in 0 to
                // 100 shows 100, and -5 shows 0.
                progressBar1.Value = Math.Min(Math.Max(value, minimum), maximum);
            }
        }

        private void ProgressWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer1.Stop();
            lock (sync)
            {
                if (!ended)
                {
                    // Reached only when the user closes the window before End; the worker sees
                    // this through IsAborting.
                    aborting = true;
                }
            }
        }
    }
}
