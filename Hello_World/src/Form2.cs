using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Hello_World
{
    public partial class Form2 : Form
    {
        // Lists the session folders found by Program.searchXtop, zero or several of them.
        public Form2(List<string> paths)
        {
            InitializeComponent();
            listBoxSessions.Items.AddRange(paths.ToArray());
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            if (listBoxSessions.SelectedItem == null)
            {
                return;
            }
            StartSession((string)listBoxSessions.SelectedItem);
            this.Close();
        }

        // Starts the script of one session the way CloseSplash does, with the same messages when it fails.
        internal static void StartSession(string path)
        {
            try
            {
                Program.startIt(new List<string> { path });
            }
            catch (Exception e)
            {
                MessageBox.Show("Can't open start command (start_" + path.Split('\\')[path.Split('\\').Length - 1] + ".cmd)");
                MessageBox.Show(e.ToString());
            }
        }
    }
}
