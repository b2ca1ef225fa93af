/*
 * Finds running "xtop" processes, turns each executable path into a session folder, and starts a
 * "start_<last folder segment>.cmd" script for that session. Main collects the folders; unless -d
 * or --develop is given, CloseSplash either starts the script directly when exactly one folder was
 * found or hands the list to Form2. startIt gets its argument string from getArguments, which
 * reads release data from an XML product file and copies selected variables from a parent
 * process's environment, read through cRead.exe. The static fields carry state between these
 * steps: getArguments fills version and monthcode, and startIt only reads them after that call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace Hello_World
{
    class Program
    {
        /// <summary>
        /// Raw output of cRead.exe. Once it is non-empty, readGlobEnvironment returns it without
        /// starting cRead again and ignores its path argument, so every readParentEnv call in one
        /// run sees the same environment.
        /// </summary>
        public static string environment = "";
        /// <summary>
        /// Set by getArguments from getVersion, for example "creo7", or "" for an unsupported
        /// release.
        /// </summary>
        public static string version = "";
        /// <summary>
        /// Set by getArguments to the SHIPCODE value when that value is non-empty; startIt joins it
        /// to version with a space and matches the result against warningVersions.txt.
        /// </summary>
        public static string monthcode = "";
        
        /// <summary>
        /// Windows Forms needs the single-threaded apartment on the thread that shows forms.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Main's list decides only between the devmode form and the final count check;
            // CloseSplash runs its own search.
            List<string> paths = Program.searchXtop();
            Boolean devmode = false;
            // Any "-d" or "--develop" anywhere in args turns devmode on; every other argument is
            // ignored.
            for (int i = 0; i < args.Length; i++)
            {
                if ((args[i] == "-d") || (args[i] == "--develop" ))
                {
                    devmode = true;
                }
            }

            // SetCompatibleTextRenderingDefault throws if a window has already been created, so
            // these calls must come before any form is made.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
            if (devmode){
                // Development mode shows Form1 with the folders and starts nothing automatically.
                Application.Run(new Form1(paths));
            }
            else {
                Console.WriteLine("kein devmode");
                CloseSplash();
                // This check uses Main's earlier list, not the one CloseSplash built.
                if (paths.Count == 1)
                {
                    Application.Exit();
                }
            }
            
        }
        //Wenn ein Prozess schon existiert und im Hintergrund wieder ins Vordergrund kommen soll (öffnen eines anderen Projektes im Creo)
        //Wird die startIt-Methode ausgeführt um Prozess zu starten
        public static void CloseSplash()
        {
            // Searched again, so the count can differ from Main's if sessions started or ended in
            // between.
            List<string> paths = Program.searchXtop();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
            // Exactly one session starts at once; zero or several sessions both go to Form2, which
            // gets the possibly empty list.
            if (paths.Count == 1 )
            {
                try
                {
                    Console.WriteLine("Path count = 1");
                    Program.startIt(paths);
                    Console.WriteLine("Path count = 1 ende");

                }
                catch (Exception e)
                {
                    // The script name comes from the folder's last segment, so "C:\p\x64" gives
                    // "start_x64.cmd". Any exception from startIt lands here, including a missing
                    // warningVersions.txt.
                    MessageBox.Show("Can't open start command (start_" + paths[0].Split('\\')[paths[0].Split('\\').Length - 1] + ".cmd)");
                    MessageBox.Show(e.ToString());
                }
                                
            }
            else
            {
                //Wenn mehrere Prozesse laufen können die Environments nicht gelesen werden (cRead ist nicht fähig das richtig zu wählen)
                //Es werden entsprechende Start Cmd direkt aufgerufen
                //Erstellen neuer Form wird gestartet (Programmauswahl)
                Console.WriteLine("Path count <> 1");
                Application.Run(new Form2(paths));
            }
            
        }
        //Environment Variablen lesen, Fehlermeldung bei Inkompatibilität, Prozess starten
        public static void startIt(List<string> Paths)
        {
            // Only the first folder is used; callers pass a list with exactly one entry.
            String path = Paths[0];

            // These are process-level changes; the script started below inherits this process's
            // environment, including the lib folder put in front of PATH.
            Environment.SetEnvironmentVariable("PATH", path + "\\lib;" + Environment.GetEnvironmentVariable("PATH"), EnvironmentVariableTarget.Process);
            Environment.SetEnvironmentVariable("PRO_COMM_MSG_EXE", path + "\\obj\\pro_comm_msg.exe", EnvironmentVariableTarget.Process);
            Environment.SetEnvironmentVariable("PRO_COMM_MSG", path + "\\obj\\pro_comm_msg.exe", EnvironmentVariableTarget.Process);

            // Relative file name, so the script is looked up from the working directory or the
            // search path, not from the session folder.
            ProcessStartInfo processStartInfo = new ProcessStartInfo("start_" + path.Split('\\')[path.Split('\\').Length - 1] + ".cmd");
            // Must run before the loop below, because it assigns the version and monthcode fields
            // that loop compares.
            processStartInfo.Arguments = Program.getArguments(path);
            processStartInfo.WindowStyle = ProcessWindowStyle.Minimized;
            processStartInfo.CreateNoWindow = true;
            Boolean normalretrun = true;
            Boolean warningSchowen = false;
            Boolean warningKennung = false;
            StreamReader reader = File.OpenText("warningVersions.txt");
            while (!reader.EndOfStream)
            {
                String line = reader.ReadLine();
                if (version + " " + monthcode == line)
                {
                    Console.WriteLine(line);
                    warningSchowen = true;
                }
            }
            // True when getArguments found PTCNMSDPORT in the parent environment and appended it.
            warningKennung = processStartInfo.Arguments.Contains("PTCNMSDPORT");
            Console.WriteLine(processStartInfo.Arguments);
            if (warningSchowen | warningKennung)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // When a warning applies, this method does not call Process.Start; Form3 receives
                // the prepared start info instead.
                normalretrun = false;
                if(warningSchowen)
                {
                    // Form3's first argument is the matched version text, or "" when only the port
                    // flag caused the warning.
                    Application.Run(new Form3(version + " " + monthcode, warningKennung, processStartInfo));
                }
                else
                {
                    Application.Run(new Form3("", warningKennung, processStartInfo));
                }
            }
            
            // Closed only after Form3's message loop has returned.
            reader.Close();
            if (normalretrun)
            {
                Process.Start(processStartInfo);
            }
        }
        //sucht alle xtop Prozesse 
        public static List<string> searchXtop()
        {
            // One entry per readable xtop process, so two sessions from the same install give
            // duplicate entries.
            List<string> paths = new List<string>();
            foreach (Process Obj_Process in Process.GetProcessesByName("xtop"))
            {
                // MainModule throws for processes this one may not inspect; those sessions are
                // left out.
                try
                {
                    //Array des Pfadnamens geteilt an befehl .split
                    string[] path = Obj_Process.MainModule.FileName.Split('\\');
                    // Drops the last two segments: "C:\p\x64\bin\xtop.exe" splits into six parts,
                    // and joining the first four gives "C:\p\x64".
                    paths.Add(String.Join("\\", path, 0, path.Length - 2));
                }
                catch (Exception e)
                {
                }                
            }

            return paths;
        }
        /// <summary>
        /// Returns the id of the process that created the first xtop whose folder equals path, or 0
        /// when none matches.
        /// </summary>
        public static int searchXtopParentId(string path)
        {
            foreach (Process Obj_Process in Process.GetProcessesByName("xtop"))
            {
                // As in searchXtop, a session whose folder cannot be read (another user or
                // bitness) is skipped instead of ending the search.
                String sessionPath;
                try
                {
                    string[] ppath = Obj_Process.MainModule.FileName.Split('\\');
                    sessionPath = String.Join("\\", ppath, 0, ppath.Length - 2);
                }
                catch (Exception e) { continue; }
                if(sessionPath == path)
                {
                    // The counter instance is selected by process name only, and NextValue is cast
                    // to an int process id; GetProcessById throws if that process no longer
                    // exists.
                    PerformanceCounter pc = new PerformanceCounter("Process", "Creating Process ID", Obj_Process.ProcessName);
                    return Process.GetProcessById((int)pc.NextValue()).Id;
                }
            }
            return 0;
        }
        /// <summary>
        /// Moves one level up from a known id; readGlobEnvironment calls it repeatedly to climb the
        /// process tree.
        /// </summary>
        public static int searchXtopParentId(int id)
        {
            Process Obj_Process = Process.GetProcessById(id);
            PerformanceCounter pc = new PerformanceCounter("Process", "Creating Process ID", Obj_Process.ProcessName);
            return Process.GetProcessById((int)pc.NextValue()).Id;
        }
        public static string readParentEnv(string path, string variable)
        {
            // cRead output is expected to hold one NAME=value entry per line.
            string[] parentEnvVars = readGlobEnvironment(path).Split('\n');
            int i = 0;
            // Scans until an entry starts with the upper-cased name and '='; if none matches, the
            // index runs past the array end and throws, and getArguments catches this and leaves
            // that variable out.
            while (!parentEnvVars[i].StartsWith(variable.ToUpper() + "=")) { i++; }

            // Only the text between the first and second '=' is returned, so "X=a=b" yields "a".
            return parentEnvVars[i].Split('=')[1];
        }
        public static string readGlobEnvironment(string path)
        {
            // Uses the cached output when present; a failed read that returns "" leaves the cache
            // empty, so the next call tries again.
            if (environment == "")
            {
                Boolean olderVersion = true;
                // Starts at the creator of the matching xtop; when none matches, the id is 0.
                int parentId = searchXtopParentId(path);
                while (olderVersion)
                {
                    
                    try
                    {
                        Process reader = new Process();
                        reader.StartInfo.FileName = "cRead.exe";
                        reader.StartInfo.CreateNoWindow = true;
                        // cRead receives the process id as its only argument.
                        reader.StartInfo.Arguments = "" + parentId;
                        reader.StartInfo.UseShellExecute = false;
                        reader.StartInfo.RedirectStandardOutput = true;

                        // If cRead.exe cannot be started, the user is told and "" is returned
                        // before anything is cached.
                        try { reader.Start(); }
                        catch (Exception e) { MessageBox.Show("Can not find cRead"); return "";  }
                        // The cache is assigned before the check below, so it can hold a failed
                        // read when the loop ends through the catch.
                        environment = reader.StandardOutput.ReadToEnd();
                        reader.WaitForExit();
                        // The third output line decides: that error text means the memory of this
                        // process could not be read, so the loop climbs to its parent. Output with
                        // fewer than three lines throws and returns "".
                        if (environment.Split('\n')[2] != "Error Reading Process Memory")
                        {
                            olderVersion = false;
                        }
                        // The parent is only looked up when the loop moves on to it.
                        if (olderVersion)
                        {
                            // Throws, and so returns "", when the parent has exited or the id is
                            // invalid.
                            parentId = searchXtopParentId(parentId);
                        }
                        
                    }
                    catch (Exception e)
                    {
                        return "";
                    }
                }
            }
            return environment;
        }
        public static string getFromUninst(String path, String search)
        {
            // Forwards unchanged; both lookups read the same XML file.
            return getFromPIM(path, search);
        }

        public static string getFromPIM(String path, String search)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // Loaded from a bin folder next to the session folder, for example
                // "C:\p\x64\..\bin\pim\xml\creobase.p.xml".
                doc.Load(path + "\\..\\bin\\pim\\xml\\creobase.p.xml");
                XmlNode node = doc.DocumentElement.SelectSingleNode("/PRODUCT");
                if (search == "RELEASE")
                {
                    return (node.Attributes["version"]?.InnerText.Split('.')[0]);
                }
                else if (search == "SHIPCODE")
                {
                    // A missing version attribute makes this call throw, and the catch returns "".
                    if (!(node.Attributes["version"]?.InnerText).StartsWith("4."))
                    {
                        return (node.Attributes["version"]?.InnerText.Substring(node.Attributes["version"].InnerText.Split('.')[0].Length + 1));
                    }
                    else
                    {
                        return (node.Attributes["shipcode"]?.InnerText);
                    }
                }
                
            }
            catch (Exception e) {
                Console.WriteLine("Can't find pim directory");
                Console.WriteLine(e.Message);
            }
            // Reached on a load failure or when search is neither "RELEASE" nor "SHIPCODE".
            return "";
        }
        public static String getVersion(String path)
        {
            String release = getFromUninst(path, "RELEASE");
            Console.WriteLine("Release = " + release);
            String shipcode = getFromUninst(path, "SHIPCODE");
            Console.WriteLine("Release = " + shipcode);
            // Only releases 4 to 7 map to a name; anything else shows a message and returns "",
            // which then begins the argument string.
            if (release == "7")
            {
                return "creo7";
            }
            else if (release == "6")
            {
                return "creo6";
            }
            else if (release == "5")
            {
                return "creo5";
            }
            else if (release == "4")
            {
                return "creo4";
            }
            else
            {
                MessageBox.Show("Your Creo version could not be detected or this version is not supported.");
                return "";
            }
        }

        /// <summary>
        /// Builds the version, a space and a quoted, '|'-separated list of pairs, such as creo7
        /// "LANG=de|SHIPCODE=0.2.0|PROCTYPE=x64|PROEPROCID=1234", and sets each value on this
        /// process as well.
        /// </summary>
        public static String getArguments(String path)
        {
            // Stays true until the first pair is appended, so '|' is placed only between pairs and
            // never before the first one.
            Boolean normalnotOver = true;
            String cmdArguments = "";
            String execOption = "";
            version = getVersion(path);
            cmdArguments = version;
            cmdArguments += " \"";
            try
            {
                // readParentEnv throws when the variable is absent; the empty catch then simply
                // leaves that pair out.
                execOption = readParentEnv(path, "LANG");
                if (execOption != "")
                {
                    Environment.SetEnvironmentVariable("LANG", execOption);
                    cmdArguments = cmdArguments + "LANG=" + execOption;
                    normalnotOver = false;
                }
            }
            catch (Exception e) { }
            try
            {
                //Release Code ermitteln für Sicherheitsabfrage
                execOption = getFromUninst(path, "SHIPCODE");
                if (execOption != "")
                {
                    //Environment variables zum speichern laden
                    monthcode = execOption;
                    // With no target given, this sets the variable for the current process only,
                    // as do the similar calls below.
                    Environment.SetEnvironmentVariable("SHIPCODE", execOption);                    
                    if (!normalnotOver)
                    {
                        cmdArguments += "|";
                    }
                    cmdArguments = cmdArguments + "SHIPCODE=" + execOption;
                    normalnotOver = false;
                }
            }
            catch (Exception e) { }
            try
            {
                execOption = readParentEnv(path, "APPL_PROJECT_DIR");
                if (execOption != "")
                {
                    Environment.SetEnvironmentVariable("APPL_PROJECT_DIR", execOption);
                    if (!normalnotOver)
                    {
                        cmdArguments += "|";
                    }
                    cmdArguments = cmdArguments + "APPL_PROJECT_DIR=" + execOption;
                    normalnotOver = false;
                }
            }
            catch (Exception e) { }
            try
            {
                execOption = readParentEnv(path, "PTCNMSDPORT");
                if (execOption != "")
                {
                    Environment.SetEnvironmentVariable("PTCNMSDPORT", execOption);
                    if (!normalnotOver)
                    {
                        cmdArguments += "|";
                    }
                    cmdArguments = cmdArguments + "PTCNMSDPORT=" + execOption;
                    normalnotOver = false;

                }
            }
            catch (Exception e) { }
            try
            {
                execOption = readParentEnv(path, "STOOLS_CFG_LW");
                if (execOption != "")
                {
                    Environment.SetEnvironmentVariable("STOOLS_CFG_LW", execOption);
                    if (!normalnotOver)
                    {
                        cmdArguments += "|";
                    }
                    cmdArguments = cmdArguments + "STOOLS_CFG_LW=" + execOption;
                    normalnotOver = false;
                }
            }
            catch (Exception e) { }
            try
            {
                execOption = readParentEnv(path, "TBXCONFIG");
                if (execOption != "")
                {
                    Environment.SetEnvironmentVariable("TBXCONFIG", execOption);
                    if (!normalnotOver)
                    {
                        cmdArguments += "|";
                    }
                    cmdArguments = cmdArguments + "TBXCONFIG=" + execOption;
                    normalnotOver = false;
                }
            }
            catch (Exception e) { }
            try
            {
                // PROCTYPE is the session folder's last segment and is the one pair added without
                // any environment lookup.
                execOption = path.Split('\\')[path.Split('\\').Length - 1];
                Environment.SetEnvironmentVariable("PROCTYPE", execOption);
                if (!normalnotOver)
                {
                    cmdArguments += "|";
                }
                cmdArguments = cmdArguments + "PROCTYPE=" + execOption;
                normalnotOver = false;
            }
            catch (Exception e) { }
            try
            {
                // Every xtop in this folder adds its own pair, so duplicate sessions give several
                // PROEPROCID pairs, and the variable keeps the last id.
                foreach (Process Obj_Process in Process.GetProcessesByName("xtop"))
                {
                    // A session whose folder cannot be read is skipped, not the rest of the loop.
                    String sessionPath;
                    try
                    {
                        string[] ppath = Obj_Process.MainModule.FileName.Split('\\');
                        sessionPath = String.Join("\\", ppath, 0, ppath.Length - 2);
                    }
                    catch (Exception e) { continue; }
                    if (sessionPath == path)
                    {
                        Environment.SetEnvironmentVariable("PROEPROCID", Obj_Process.Id.ToString());
                        if (!normalnotOver)
                        {
                            cmdArguments += "|";
                        }
                        cmdArguments = cmdArguments + "PROEPROCID=" + Obj_Process.Id;
                        normalnotOver = false;
                    }
                }
            }
            catch (Exception e) { }

            // Closes the quote opened after the version; with no pairs the result is the version
            // followed by "".
            cmdArguments += "\"";
            return cmdArguments;
        }
    }
}
