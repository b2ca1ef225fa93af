/*
 * Runs InformationFileWriterC.exe as a child process with a fixed environment and checks what it
 * prints or writes. The checks cover usage text for too few arguments, console-only expansion with
 * "nofile", and file output with its diagnostics on the console.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// The tests change the working directory, PATH and static fields of this process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class InformationFileWriterCTests
{
    // Runs an exe of the output folder as its users do and returns what it printed.
    internal static string Run(string exe, string arguments, string workingDirectory = null)
    {
        // The exe is looked up beside the test assembly, not on PATH.
        ProcessStartInfo info = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe), arguments);
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        info.WorkingDirectory = workingDirectory ?? Path.GetTempPath();
        // FOUND_VAR is set and MISSING_VAR is removed, so templates hit both the found and the
        // not-found branch on every machine.
        info.EnvironmentVariables["FOUND_VAR"] = "found";
        info.EnvironmentVariables.Remove("MISSING_VAR");
        using (Process process = Process.Start(info))
        {
            // Reading all output before WaitForExit keeps the child from blocking on a full pipe.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    [Fact]
    public void FewerThanTwoArgumentsPrintTheUsage()
    {
        string output = Run("InformationFileWriterC.exe", "nofile");
        Assert.StartsWith("Copyright by Northwind 2010" + Environment.NewLine + "Argument 1 - must be Filename", output);
    }

    [Fact]
    public void NofileWritesOnlyTheExpandedTextToTheConsole()
    {
        // The env token falls back from the missing variable to FOUND_VAR, giving "found"; the
        // unknown $x$ stays as written.
        string template = "$zeit$ $datum#yyyy-MM-dd$ $env_MISSING_VAR|FOUND_VAR$ $x$";
        Func<string> expected = () => DateTime.Now.ToString("HH:mm yyyy-MM-dd") + " found $x$" + Environment.NewLine;
        string before = expected();
        string output = Run("InformationFileWriterC.exe", "nofile \"" + template + "\"");
        // Building the expected text before and after the run lets a run that crosses a minute
        // boundary still match one of them.
        Assert.Contains(output, new[] { before, expected() });
    }

    [Fact]
    public void AFileGetsTheTextAfterAByteOrderMarkAndTheConsoleTheDiagnostics()
    {
        string file = Path.GetTempFileName();
        string output = Run("InformationFileWriterC.exe", "\"" + file + "\" \"a $env_MISSING_VAR$ $x$\"");
        byte[] bytes = File.ReadAllBytes(file);
        File.Delete(file);
        Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, new[] { bytes[0], bytes[1], bytes[2] });
        // The missing variable expands to nothing, which leaves two spaces between "a" and "$x$".
        Assert.Equal("a  $x$" + Environment.NewLine, System.Text.Encoding.UTF8.GetString(bytes, 3, bytes.Length - 3));
        Assert.Equal("MISSING_VAR not found" + Environment.NewLine + "Don't know : $x$" + Environment.NewLine, output);
    }
}
