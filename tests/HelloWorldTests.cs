using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Hello_World;
using Xunit;

public class HelloWorldTests : IDisposable
{
    static readonly string stubs = FindStubs(AppDomain.CurrentDomain.BaseDirectory);
    readonly string startDirectory = Environment.CurrentDirectory;
    readonly string work = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
    readonly List<Process> sessions = new List<Process>();
    readonly List<Process> shells = new List<Process>();

    static string FindStubs(string directory)
    {
        return Directory.Exists(Path.Combine(directory, "stubs")) ? Path.Combine(directory, "stubs") : FindStubs(Path.GetDirectoryName(directory.TrimEnd('/')));
    }

    static HelloWorldTests()
    {
        // The stand-in script is found on PATH, as startIt looks it up by name.
        Environment.SetEnvironmentVariable("PATH", Environment.GetEnvironmentVariable("PATH") + ":" + stubs);
    }

    public HelloWorldTests()
    {
        // Working folder of the program: warningVersions.txt, and the log the stand-in script writes.
        Environment.CurrentDirectory = work;
        File.WriteAllText("warningVersions.txt", "");
    }

    public void Dispose()
    {
        // Each session is killed, then its shell, once its input is closed, reaps it and ends.
        sessions.ForEach(session => session.Kill());
        shells.ForEach(shell => { shell.StandardInput.Close(); shell.WaitForExit(); });
        Environment.CurrentDirectory = startDirectory;
        // rm, since Mono with MONO_IOMAP maps the backslashes in the session's folder name.
        Process.Start("rm", "-rf \"" + work + "\"").WaitForExit();
        Program.environment = "";
        Program.version = "";
        Program.monthcode = "";
    }

    // Starts a stand-in session and returns its session folder, as searchXtop gives it. Mono finds
    // no process by name among its own children, so a shell starts the session and waits for it.
    // An unreadable session is killed at once and left unreaped; it gives no folder.
    string StartSession(string version, out int pid, bool unreadable = false)
    {
        string dir = Directory.CreateDirectory(Path.Combine(work, Path.GetRandomFileName())).FullName;
        ProcessStartInfo info = new ProcessStartInfo("sh", "-c \"\\\"$0\\\" \\\"$1\\\" $2 >/dev/null & echo $!; read x; wait\" \"" + stubs + "/xtop-session\" \"" + dir + "\" " + version);
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        info.RedirectStandardInput = true;
        Process shell = Process.Start(info);
        int id = pid = int.Parse(shell.StandardOutput.ReadLine());
        for (int i = 0; i < 200 && !Process.GetProcessesByName("xtop").Any(p => p.Id == id); i++)
        {
            Thread.Sleep(50);
        }
        Process session = Process.GetProcessesByName("xtop").Single(p => p.Id == id);
        if (unreadable)
        {
            // Killed while its shell waits for input and doesn't reap it, the session stays listed as
            // xtop, but its folder can no longer be read, as for a session of another user.
            session.Kill();
            while (!File.ReadAllText("/proc/" + id + "/stat").Contains(") Z ")) { Thread.Sleep(50); }
            shells.Add(shell);
            return null;
        }
        sessions.Add(session);
        shells.Add(shell);
        return dir + "/Common\\x86e_win64";
    }

    // Writes an install's creobase.p.xml without a session and returns its session folder.
    string Install(string product)
    {
        string dir = Path.Combine(work, Path.GetRandomFileName());
        Directory.CreateDirectory(dir + "/Common/x86e_win64");
        Directory.CreateDirectory(dir + "/Common/bin/pim/xml");
        File.WriteAllText(dir + "/Common/bin/pim/xml/creobase.p.xml", product);
        return dir + "/Common\\x86e_win64";
    }

    // The lines that the stand-in script has logged, once it has logged one.
    string[] ScriptLines()
    {
        for (int i = 0; i < 200 && !(File.Exists("start_x86e_win64.log") && File.ReadAllText("start_x86e_win64.log").EndsWith("\n")); i++)
        {
            Thread.Sleep(50);
        }
        return File.Exists("start_x86e_win64.log") ? File.ReadAllLines("start_x86e_win64.log") : new string[0];
    }

    // Runs action on the first form that the message loop shows.
    static void WhenShown(Action<Form> action)
    {
        EventHandler handler = null;
        handler = (sender, e) =>
        {
            if (Application.OpenForms.Count > 0)
            {
                Application.Idle -= handler;
                action(Application.OpenForms[0]);
            }
        };
        Application.Idle += handler;
    }

    [Fact]
    public void OneSessionStartsItsScriptWithReleaseShipcodeFolderAndProcessId()
    {
        int pid;
        StartSession("7.0.2.0", out pid, true);
        StartSession("7.0.2.0", out pid);
        InformationFileWriterCTests.Run("HelloWorld.exe", "", work);
        Assert.StartsWith("start_x86e_win64.cmd creo7 SHIPCODE=0.2.0|PROCTYPE=x86e_win64|PROEPROCID=" + pid + " ", ScriptLines().Single());
    }

    [Fact]
    public void AListedVersionShowsForm3AndOnlyItsStartButtonStartsTheScript()
    {
        File.WriteAllText("warningVersions.txt", "creo6 0.1.0\ncreo7 0.2.0\n");
        int pid;
        string path = StartSession("7.0.2.0", out pid);
        Form shown = null;
        WhenShown(form => { shown = form; form.CancelButton.PerformClick(); });
        Program.startIt(new List<string> { path });
        Assert.IsType<Form3>(shown);
        Assert.False(File.Exists("start_x86e_win64.log"));

        WhenShown(form => form.AcceptButton.PerformClick());
        Program.startIt(new List<string> { path });
        Assert.StartsWith("start_x86e_win64.cmd creo7 SHIPCODE=0.2.0|PROCTYPE=x86e_win64|PROEPROCID=" + pid + " ", ScriptLines().Single());
    }

    [Fact]
    public void Form2StartsTheChosenSessionAndForm1ShowsItsCommand()
    {
        int first, second;
        List<string> paths = new List<string> { StartSession("7.0.2.0", out first), StartSession("7.0.2.0", out second) };
        using (Form2 form2 = new Form2(paths))
        {
            form2.Show();
            form2.Controls.OfType<ListBox>().Single().SelectedIndex = 1;
            form2.AcceptButton.PerformClick();
        }
        Assert.Contains("|PROEPROCID=" + second + " ", ScriptLines().Single());

        using (Form1 form1 = new Form1(paths))
        {
            form1.Show();
            form1.Controls.OfType<ListBox>().Single().SelectedIndex = 0;
            Assert.Equal("start_x86e_win64.cmd creo7 \"SHIPCODE=0.2.0|PROCTYPE=x86e_win64|PROEPROCID=" + first + "\"", form1.Controls.OfType<TextBox>().Single().Text);
        }
    }

    [Fact]
    public void GetFromPimReadsReleaseAndShipcodeByVersion()
    {
        string creo7 = Install("<PRODUCT version=\"7.0.2.0\" shipcode=\"M010\"/>");
        string creo4 = Install("<PRODUCT version=\"4.0\" shipcode=\"M120\"/>");
        Assert.Equal("7", Program.getFromPIM(creo7, "RELEASE"));
        Assert.Equal("0.2.0", Program.getFromPIM(creo7, "SHIPCODE"));
        Assert.Equal("M120", Program.getFromPIM(creo4, "SHIPCODE"));
        Assert.Equal("", Program.getFromPIM(work + "/none/Common\\x86e_win64", "RELEASE"));
    }

    [Fact]
    public void GetArgumentsAddsTheParentVariablesThatCReadPrinted()
    {
        string lang = Environment.GetEnvironmentVariable("LANG");
        // In place of cRead.exe, which prints the environment of the process it is given.
        File.WriteAllText("cRead.exe", "#!/bin/sh\nprintf 'Environment of process %s\\n\\nLANG=usascii\\nAPPL_PROJECT_DIR=/projects/a\\nPTCNMSDPORT=7788@licence\\n' $1\n");
        Process.Start("chmod", "+x cRead.exe").WaitForExit();
        int pid;
        StartSession("7.0.2.0", out pid, true);
        try
        {
            Assert.Equal("creo7 \"LANG=usascii|SHIPCODE=0.2.0|APPL_PROJECT_DIR=/projects/a|PTCNMSDPORT=7788@licence|PROCTYPE=x86e_win64\"",
                Program.getArguments(Install("<PRODUCT version=\"7.0.2.0\"/>")));
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", lang);
        }
    }
}
