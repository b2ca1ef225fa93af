/*
 * Asks before running a process that is already prepared. The label collects one line per warning
 * that applies, then the question.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Hello_World
{
    public partial class Form3 : Form
    {
        /// <summary>
        /// The start info is kept only so the Start button can run it later.
        /// </summary>
        private ProcessStartInfo startInfo;

        // Shown by startIt instead of starting the script; lists the warnings that apply.
        public Form3(string versionWarning, bool licenceWarning, ProcessStartInfo startInfo)
        {
            InitializeComponent();
            this.startInfo = startInfo;
            labelWarning.Text = "";
            // Each warning adds its own line, so with both warnings the label has three lines.
            if (versionWarning != "")
            {
                labelWarning.Text += "The version " + versionWarning + " is listed in warningVersions.txt." + Environment.NewLine;
            }
            if (licenceWarning)
            {
                labelWarning.Text += "The session runs on a network licence (PTCNMSDPORT)." + Environment.NewLine;
            }
            labelWarning.Text += "Start anyway?";
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            // Runs the prepared process. Cancel, or Escape through the CancelButton, only closes
            // the window.
            Process.Start(startInfo);
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
