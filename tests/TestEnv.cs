/*
 * Builds the shared test environment. Site runs a Python web server and points
 * WebRequest.DefaultWebProxy at it; SiteFixture ties that server's lifetime to the "Site"
 * collection. Desktop finds and drives X windows through xwininfo, xdotool and xclip, and Reader
 * reads the expected answers out of the book-check form by reflection and types them in. Ui pumps
 * the WinForms loop. Parallel runs are disabled for the whole assembly because the proxy, working
 * directory, registry values and desktop windows are shared by every test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>
    /// The stand-in site (stubs/grading_site.py), reached as the programs reach it: every site name goes
    /// through a proxy on 127.0.0.1.
    /// </summary>
    static class Site
    {
        /// <summary>
        /// Requests for this host go to the proxy, so the name needs no DNS entry.
        /// </summary>
        public const string Url = "http://www.gradingsite.example";
        /// <summary>
        /// The directory where the server writes uploads, unique to each run and removed in Stop.
        /// </summary>
        public static string Store;
        static Process mServer;
        static WebProxy mProxy;

        public static void Start()
        {
            // The port is taken and released by FreePort and then handed to the script, which
            // binds it itself.
            int Port = FreePort();
            Store = Path.Combine(Path.GetTempPath(), "grading_site_" + Guid.NewGuid().ToString("N"));
            // The server gets its port and the quoted store path as its arguments.
            mServer = StartStub("grading_site.py", Port + " \"" + Store + "\"");
            mProxy = new WebProxy("127.0.0.1", Port);
        }

        /// <summary>Starts a stand-in from stubs/ and waits for the line it prints once it listens.</summary>
        public static Process StartStub(string Script, string Args)
        {
            // UseShellExecute must be false for standard output to be redirected.
            Process Stub = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(RepoRoot(), "stubs", Script) + "\" " + Args) { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the script prints its first line, so callers never send requests before
            // it listens.
            Stub.StandardOutput.ReadLine();
            return Stub;
        }

        public static void Stop()
        {
            // The server is waited for before the store is deleted, so it no longer writes into
            // the directory.
            mServer.Kill();
            mServer.WaitForExit();
            if (Directory.Exists(Store))
                Directory.Delete(Store, true);
        }

        public static void Up()
        {
            // A process-wide setting: every WebRequest made afterwards without its own proxy goes
            // through this one.
            WebRequest.DefaultWebProxy = mProxy;
        }

        public static void Down()
        {
            // A freshly freed port has no listener, so every request fails to connect.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", FreePort());
        }

        static int FreePort()
        {
            // Port 0 lets the operating system choose an unused port, which is read back before
            // the listener stops.
            TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            int Port = ((IPEndPoint)Listener.LocalEndpoint).Port;
            Listener.Stop();
            return Port;
        }

        /// <summary>
        /// Walks up from the output directory until a folder holds stubs/grading_site.py;
        /// TrimEnd('/') makes GetDirectoryName drop the last folder rather than only the trailing
        /// slash.
        /// </summary>
        static string RepoRoot()
        {
            string Dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(Dir, "stubs", "grading_site.py")))
                Dir = Path.GetDirectoryName(Dir.TrimEnd('/'));
            return Dir;
        }
    }

    /// <summary>
    /// xUnit creates this once for the "Site" collection and disposes it after the collection's
    /// last test.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        public SiteFixture()
        {
            Site.Start();
        }

        public void Dispose()
        {
            Site.Stop();
        }
    }

    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }

    /// <summary>
    /// The X windows of the programs under Xvfb, found by their names and used with the mouse and keyboard.
    /// </summary>
    static class Desktop
    {
        public class Window
        {
            public string Name;
            /// <summary>
            /// Position and size in root-window coordinates, as xwininfo reports them.
            /// </summary>
            public int X, Y, Width, Height;
        }

        public static List<Window> Windows()
        {
            List<Window> aWindow = new List<Window>();
            // Each match takes the quoted name, WxH, skips the relative offset and then reads the
            // absolute +X+Y; a line ending in 80x25+10+20 +410+320 gives Width 80, Height 25, X
            // 410 and Y 320.
            foreach (Match M in Regex.Matches(Run("xwininfo", "-root -tree"), "\"(.*)\": \\(.*\\)\\s+(\\d+)x(\\d+)\\+-?\\d+\\+-?\\d+\\s+\\+(-?\\d+)\\+(-?\\d+)"))
                aWindow.Add(new Window { Name = M.Groups[1].Value, Width = int.Parse(M.Groups[2].Value), Height = int.Parse(M.Groups[3].Value), X = int.Parse(M.Groups[4].Value), Y = int.Parse(M.Groups[5].Value) });
            return aWindow;
        }

        /// <summary>The first window so named, once it has stopped moving (Mono places a window after mapping it).</summary>
        public static Window WaitFor(Func<string, bool> IsName)
        {
            Window Last = null;
            for (int i = 0; i < 100; i++)
            {
                Window Found = Windows().FirstOrDefault(W => IsName(W.Name));
                if (Found != null && Last != null && Found.X == Last.X && Found.Y == Last.Y && Found.Width == Last.Width)
                    return Found;
                Last = Found;
                Thread.Sleep(200);
            }
            throw new TimeoutException("no window");
        }

        /// <summary>Ends every CheckByBook.exe that a test left open.</summary>
        public static void EndCheckByBook()
        {
            // Scans the numeric directories of /proc, skipping this process, and kills each one
            // whose command line names CheckByBook.exe; a failed kill is ignored, since the
            // process may end between the check and the call.
            foreach (string Dir in Directory.GetDirectories("/proc"))
            {
                int Pid;
                if (int.TryParse(Path.GetFileName(Dir), out Pid) && Pid != Process.GetCurrentProcess().Id && File.Exists(Dir + "/cmdline") && File.ReadAllText(Dir + "/cmdline").Contains("CheckByBook.exe"))
                {
                    try { Process.GetProcessById(Pid).Kill(); } catch (Exception) { }
                }
            }
        }

        public static void Click(Window W)
        {
            // Clicks the window's centre: X 410 and Width 80 give 450; the pause lets the program
            // handle the click.
            Run("xdotool", string.Format("mousemove {0} {1} click 1", W.X + W.Width / 2, W.Y + W.Height / 2));
            Thread.Sleep(300);
        }

        public static void Key(string Keys)
        {
            Run("xdotool", "key " + Keys);
            Thread.Sleep(200);
        }

        public static void Type(string Text)
        {
            // The text goes inside double quotes as a single argument to xdotool.
            Run("xdotool", "type --delay 20 \"" + Text + "\"");
        }

        /// <summary>Pastes through the clipboard: xdotool cannot type Korean into Mono's text boxes.</summary>
        public static void Paste(string Text)
        {
            // The text reaches xclip as UTF-8 on its standard input, then ctrl+v pastes it into
            // the focused box.
            Run("xclip", "-selection clipboard", Text);
            Key("ctrl+v");
        }

        static string Run(string File, string Args, string Input = null)
        {
            // Either standard input or standard output is redirected, never both, and output is
            // decoded as UTF-8 so that Korean window names match.
            ProcessStartInfo Info = new ProcessStartInfo(File, Args) { UseShellExecute = false, RedirectStandardOutput = Input == null, RedirectStandardInput = Input != null, StandardOutputEncoding = Input == null ? Encoding.UTF8 : null };
            using (Process P = Process.Start(Info))
            {
                string Output = "";
                if (Input != null)
                {
                    byte[] Bytes = Encoding.UTF8.GetBytes(Input);
                    P.StandardInput.BaseStream.Write(Bytes, 0, Bytes.Length);
                    // Closing standard input ends the text for xclip.
                    P.StandardInput.Close();
                }
                else
                    Output = P.StandardOutput.ReadToEnd();
                P.WaitForExit();
                return Output;
            }
        }
    }

    /// <summary>
    /// The reader at CheckByBook's window: finds the quoted line that the program asks about and answers it
    /// from the book, that is, from the program's own book list.
    /// </summary>
    static class Reader
    {
        /// <summary>
        /// Set by ReadTheWindow and used by AnswerRightly.
        /// </summary>
        public static Desktop.Window IsbnBox, OkButton;
        public static string Isbn, Word;

        public static void ReadTheWindow()
        {
            Dictionary<string, string[]> Answers = new Dictionary<string, string[]>();
            // A private instance of the form supplies its _aInfo list, which the loop turns into a
            // map from each prompt (Prev) to the book's ISBN and the expected word (Value); when
            // several books share a prompt, the first one wins.
            using (Form Book = new CheckByBook.frmCheckByBook())
            {
                foreach (object Info in (IEnumerable)Field(Book, "_aInfo"))
                {
                    foreach (object Line in (IEnumerable)Field(Info, "aPrevValueNext"))
                    {
                        if (!Answers.ContainsKey((string)Field(Line, "Prev")))
                            Answers[(string)Field(Line, "Prev")] = new[] { (string)Field(Info, "ISBN"), (string)Field(Line, "Value") };
                    }
                }
            }
            // the label shows its designer text until the first book is chosen
            string[] Answer = Answers[Desktop.WaitFor(Answers.ContainsKey).Name];
            Isbn = Answer[0];
            Word = Answer[1];
            // The ISBN box is found by its "978-" text and the OK button by its caption.
            IsbnBox = Desktop.WaitFor(N => N == "978-");
            OkButton = Desktop.WaitFor(N => N == "인증");
        }

        public static void AnswerRightly()
        {
            ReadTheWindow();
            Desktop.Click(IsbnBox);
            // ctrl+a selects the box's existing text, so typing replaces it; Tab then moves focus
            // to the word box.
            Desktop.Key("ctrl+a");
            Desktop.Type(Isbn);
            Desktop.Key("Tab");
            Desktop.Paste(Word);
            Desktop.Click(OkButton);
        }

        static object Field(object Owner, string Name)
        {
            // Reads a public or private instance field by name; an unknown name gives a null
            // FieldInfo and so a NullReferenceException.
            return Owner.GetType().GetField(Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(Owner);
        }
    }

    static class Ui
    {
        /// <summary>Runs the message loop until Done is true.</summary>
        public static void PumpUntil(Func<bool> Done)
        {
            // At most 300 passes of 50 ms, about 15 seconds; the final assert fails the test if
            // Done is still false.
            for (int i = 0; i < 300 && !Done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(Done());
        }

        /// <summary>Calls Act for each open form of type T from the message loop of a modal dialog.</summary>
        public static System.Windows.Forms.Timer WhenShown<T>(Action<T> Act) where T : Form
        {
            System.Windows.Forms.Timer Timer = new System.Windows.Forms.Timer { Interval = 300 };
            Timer.Tick += (s, e) =>
            {
                foreach (T F in Application.OpenForms.OfType<T>().ToList())
                    Act(F);
            };
            Timer.Start();
            return Timer;
        }
    }
}
