/*
 * Shows a list of session folder paths. Choosing one fills the read-only box with the script name
 * and the output of Program.getArguments for that path. Start passes the chosen path to
 * Form2.StartSession and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Hello_World
{
    public partial class Form1 : Form
    {
        // Developer window (-d / --develop): shows the command that would run for the chosen session.
        public Form1(List<string> paths)
        {
            InitializeComponent();
            listBoxSessions.Items.AddRange(paths.ToArray());
        }

        private void listBoxSessions_SelectedIndexChanged(object sender, EventArgs e)
        {
            string path = (string)listBoxSessions.SelectedItem;
            // The script name comes from the last backslash segment, so "...\Common\x86e_win64"
            // gives "start_x86e_win64.cmd " before the arguments.
            textBoxCommand.Text = "start_" + path.Split('\\')[path.Split('\\').Length - 1] + ".cmd " + Program.getArguments(path);
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            if (listBoxSessions.SelectedItem == null)
            {
                return;
            }
            Form2.StartSession((string)listBoxSessions.SelectedItem);
            this.Close();
        }
    }
}
