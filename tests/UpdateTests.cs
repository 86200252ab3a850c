/*
 * Tests LiveUpdate under Mono on an X display, with xdotool acting as the user, and calls Form1's
 * download and path check directly. Each test gets its own temp folder holding start.sh, which
 * appends a line to a marker file, so starts can be counted. RunUpdate runs LiveUpdate.exe against
 * a loopback PackageServer and retries runs hit by a painting race. AssertStartedOnce then
 * requires exactly one start. Reflection reaches Form1's private members.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace LiveUpdate.Tests
{
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// xUnit builds one instance per test, so each test uses its own GUID-named folder, which
        /// Dispose removes.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string _marker;
        private readonly string _script;

        /// <summary>xdotool: waits for a message box, the one top-level window with a title that is not ASCII ("Form1" is)</summary>
        private const string WaitForMessageBox = "search --sync --onlyvisible --maxdepth 1 --name \"[^ -~]\"";

        public UpdateTests()
        {
            Directory.CreateDirectory(_root);
            _marker = Path.Combine(_root, "started");
            _script = Path.Combine(_root, "start.sh");
            // Each run of the script adds one line to the marker, so a second start shows as a
            // second line. chmod makes it executable.
            File.WriteAllText(_script, "#!/bin/sh\necho started >> '" + _marker + "'\n");
            Process.Start("chmod", "+x " + _script).WaitForExit();
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        [Fact]
        public void UpdateReplacesTheFolderContentsAndStartsTheProgram()
        {
            // A null value stores an entry with no data, and the trailing slash of dir/ marks it
            // as a folder.
            byte[] package = Zip(new Dictionary<string, string> { { "a.txt", "new" }, { "dir/", null }, { "sub/b.txt", "b" }, { "run", "r" } });

            string folder = RunUpdate(package, Md5(package));

            // The exact list means sub comes from sub/b.txt, dir comes from its folder entry, the
            // old a.txt is replaced, and nothing else remains.
            Assert.Equal(new[] { "a.txt", "dir", "run", "sub", "sub/b.txt" }, Contents(folder));
            Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(folder, "sub/b.txt")));
            Assert.Equal("r", File.ReadAllText(Path.Combine(folder, "run")));
        }

        [Fact]
        public void PackageWithAnotherMd5IsDeletedUnopenedAndTheProgramStillStarts()
        {
            byte[] package = Zip(new Dictionary<string, string> { { "a.txt", "new" }, { "c.txt", "c" } });

            string folder = RunUpdate(package, new string('0', 32));

            // Only the old a.txt may remain: nothing from the package, c.txt included, is
            // extracted.
            Assert.Equal(new[] { "a.txt" }, Contents(folder));
            Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "a.txt")));
        }

        [Fact]
        public void DownloadResumesAPartialFileWithARangeRequest()
        {
            // The text 0,1,...,999, is 3890 bytes: 2890 digits plus 1000 commas. Its first 1500
            // bytes form a partial download.
            byte[] package = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(0, 1000).Select(i => i + ",")));
            string file = Path.Combine(_root, "part.zip");
            File.WriteAllBytes(file, package.Take(1500).ToArray());

            using (PackageServer server = new PackageServer(package))
            using (Form1 form = new Form1("", server.Url, null))
            {
                Assert.True(form.DownloadFile(server.Url, file, null));
                // One request, resuming at the partial file's length; the server sends the other
                // 2390 bytes with status 206, and the file must end up whole.
                Assert.Equal(new[] { "bytes=1500-" }, server.Ranges);
            }
            Assert.Equal(package, File.ReadAllBytes(file));
        }

        [Fact]
        public void DownloadWithoutContentLengthCompletes()
        {
            byte[] package = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(0, 1000).Select(i => i + ",")));
            string file = Path.Combine(_root, "new.zip");
            bool done = false;
            using (PackageServer server = new PackageServer(package, true))
            using (Form1 form = new Form1("", server.Url, null))
            {
                // The private progress bar is passed in, so progress is reported while chunked
                // data arrives with no Content-Length to size the bar against.
                ProgressBar progress = (ProgressBar)typeof(Form1).GetField("progressBar1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // A background thread keeps a blocking message box from hanging the test; Join
                // allows 10 seconds.
                Thread download = new Thread(() => done = form.DownloadFile(server.Url, file, progress)) { IsBackground = true };
                download.Start();
                Assert.True(download.Join(10000), "the download stopped behind a message box");
                Assert.True(done);
            }
            Assert.Equal(package, File.ReadAllBytes(file));
        }

        [Fact]
        public void CancelWhileTheConnectionIsRetriedStartsTheProgramOnce()
        {
            // Nothing listens at FreeUrl, so every connection attempt fails.
            using (Form1 form = new Form1("", FreeUrl(), _script))
            {
                Handle(form, "Form1_Load");
                // Cancel runs on its own thread, leaving the test thread free to find the message
                // box and press Return.
                new Thread(() => Handle(form, "btCancel_Click")) { IsBackground = true }.Start();
                // Two separate xdotool processes: the search blocks until a visible window with a
                // non-ASCII title appears, and then Return goes to the focused window.
                Xdotool(WaitForMessageBox, "key Return");
                AssertStartedOnce();
            }
        }

        [Fact]
        public void PackageNotFoundIsReportedWithoutRetryingAndTheProgramStillStarts()
        {
            // With no package the server answers 404. The message box must appear and be
            // dismissed, and RunUpdate still requires an exit and one start.
            RunUpdate(null, new string('0', 32), WaitForMessageBox, "key Return");
        }

        [Fact]
        public void EntriesOutsideTheFolderAreRefused()
        {
            MethodInfo isInsideFolder = typeof(Form1).GetMethod("IsInsideFolder", BindingFlags.NonPublic | BindingFlags.Static);
            // The method is private and static, taking the folder and an entry name, so it is
            // invoked with a null target.
            Func<string, bool> inside = name => (bool)isInsideFolder.Invoke(null, new object[] { _root, name });

            Assert.False(inside("../x.txt"));
            // GetFullPath gives an absolute path at the root, outside _root.
            Assert.False(inside(Path.GetFullPath("/x.txt")));
            Assert.True(inside("sub/a.txt"));
        }

        /// <summary>
        /// Runs LiveUpdate.exe as the main program does, from a program folder holding an old a.txt,
        /// against a PackageServer of the package, gives it the user's xdotool steps, and checks that
        /// it starts the program afterwards, once. Under Mono, Form1's updates of its window from its
        /// update thread can race the window's painting (Mono's Windows Forms is not thread-safe): the
        /// update then stops with an error in WmPaint or a native crash. Such a run is ended and tried
        /// again, five runs at most; any other failure fails at once.
        /// </summary>
        private string RunUpdate(byte[] package, string md5, params string[] xdotool)
        {
            string folder = Path.Combine(_root, "app");

            for (int run = 1; ; run++)
            {
                // Every run starts alike: a new folder holding only a.txt with old, and no marker,
                // so an earlier run's lines cannot count. File.Delete ignores a missing marker.
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "a.txt"), "old");
                File.Delete(_marker);
                StringBuilder output = new StringBuilder();
                bool exited;
                using (PackageServer server = new PackageServer(package))
                using (Process update = new Process())
                {
                    // Paths are quoted in case they contain spaces. The program folder is the
                    // working directory, where the update is expected to land.
                    update.StartInfo = new ProcessStartInfo("mono",
                        "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LiveUpdate.exe") + "\" " + md5 + " " + server.Url + " \"" + _script + "\"");
                    update.StartInfo.WorkingDirectory = folder;
                    update.StartInfo.UseShellExecute = false;
                    update.StartInfo.RedirectStandardOutput = true;
                    update.StartInfo.RedirectStandardError = true;
                    // Lines arrive on other threads, so they are appended under the lock that
                    // RaceFailed also takes.
                    DataReceivedEventHandler collect = (sender, e) => { lock (output) output.AppendLine(e.Data); };
                    update.OutputDataReceived += collect;
                    update.ErrorDataReceived += collect;
                    update.Start();
                    update.BeginOutputReadLine();
                    update.BeginErrorReadLine();
                    Xdotool(xdotool);
                    Stopwatch waited = Stopwatch.StartNew();
                    // The empty loop polls every 100 ms until the process exits, 30 seconds pass
                    // or a race shows in the output. exited records which of these happened.
                    while (!(exited = update.WaitForExit(100)) && waited.ElapsedMilliseconds < 30000 && !RaceFailed(output))
                    {
                    }
                    if (!exited)
                    {
                        Process.GetProcessById(update.Id).Kill();
                    }
                    // Waiting with no timeout also lets the asynchronous output handlers finish,
                    // so the output is complete when it is checked.
                    update.WaitForExit();
                }
                // Runs 1 to 4 that hit the race start over. From run 5 on, a race is no longer
                // retried: the run passes only if the process exited.
                if (run < 5 && RaceFailed(output))
                {
                    continue;
                }
                Assert.True(exited, "LiveUpdate did not exit:\n" + output);
                break;
            }
            AssertStartedOnce();
            return folder;
        }

        /// <summary>
        /// Waits for the program to start afterwards, then a little longer for a second start.
        /// </summary>
        private void AssertStartedOnce()
        {
            // Polls up to 100 times at 100 ms, about 10 seconds, for the first start; the extra
            // 300 ms leaves time for a duplicate line. If no marker appears, ReadAllLines throws.
            for (int i = 0; i < 100 && !File.Exists(_marker); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(300);
            Assert.Single(File.ReadAllLines(_marker));
        }

        /// <summary>
        /// Does what the user does, one xdotool command line a step, each given 10 seconds at most.
        /// </summary>
        private static void Xdotool(params string[] steps)
        {
            foreach (string step in steps)
            {
                // Output is redirected so that window ids printed by search stay out of the test
                // output. A step still running after 10 seconds is killed, and the next step runs
                // anyway.
                using (Process user = Process.Start(new ProcessStartInfo("xdotool", step) { UseShellExecute = false, RedirectStandardOutput = true }))
                {
                    if (!user.WaitForExit(10000))
                    {
                        user.Kill();
                    }
                }
            }
        }

        /// <summary>
        /// Calls one of Form1's event handlers, as the window does.
        /// </summary>
        private static void Handle(Form1 form, string handler)
        {
            typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        private static bool RaceFailed(StringBuilder output)
        {
            lock (output)
            {
                string text = output.ToString();
                // These texts mark the race: a trace through Control.WmPaint, or Mono's native
                // crash report.
                return text.Contains("Control.WmPaint") || text.Contains("Native Crash");
            }
        }

        private static string[] Contents(string folder)
        {
            return Directory.GetFileSystemEntries(folder, "*", SearchOption.AllDirectories)
                .Select(p => p.Substring(folder.Length + 1).Replace('\\', '/')).OrderBy(p => p, StringComparer.Ordinal).ToArray();
        }

        private static byte[] Zip(Dictionary<string, string> entries)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create))
                {
                    foreach (KeyValuePair<string, string> e in entries)
                    {
                        ZipArchiveEntry entry = zip.CreateEntry(e.Key);
                        if (e.Value != null)
                        {
                            using (StreamWriter w = new StreamWriter(entry.Open()))
                            {
                                w.Write(e.Value);
                            }
                        }
                    }
                }
                // Disposing the archive writes the zip's central directory, so the bytes are read
                // afterwards; ToArray still works on the closed MemoryStream.
                return ms.ToArray();
            }
        }

        private static string Md5(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                // Two lowercase hex digits per byte, the same 32-character form as MyHash.MD5File.
                return string.Concat(md5.ComputeHash(data).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// A package address on 127.0.0.1 where nothing listens.
        /// </summary>
        private static string FreeUrl()
        {
            // Port 0 lets the system pick a free loopback port; stopping the listener releases it,
            // so nothing listens there until something binds it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/update.zip";
        }

        /// <summary>
        /// An update server on 127.0.0.1 that serves one package (with its length, or chunked
        /// without it) and answers Range requests; with no package, it answers 404.
        /// </summary>
        private sealed class PackageServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            public readonly List<string> Ranges = new List<string>();
            /// <summary>
            /// Field initialisers run before the constructor body, so Url already holds a free port
            /// when the prefix is added.
            /// </summary>
            public readonly string Url = FreeUrl();

            public PackageServer(byte[] package, bool chunked = false)
            {
                // The prefix ends in a slash, as HttpListener requires, and covers every path on
                // that port.
                _listener.Prefixes.Add(Url.Replace("update.zip", ""));
                _listener.Start();
                // Requests are served until Dispose closes the listener, which makes GetContext
                // throw and ends Serve.
                new Thread(() => Serve(package, chunked)) { IsBackground = true }.Start();
            }

            private void Serve(byte[] package, bool chunked)
            {
                while (true)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = _listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    if (package == null)
                    {
                        context.Response.StatusCode = 404;
                        context.Response.Close();
                        continue;
                    }
                    // Only the open-ended form bytes=N- is parsed: bytes=1500- gives from = 1500
                    // and status 206. With no Range header the whole package is sent.
                    string range = context.Request.Headers["Range"];
                    int from = 0;
                    if (range != null)
                    {
                        Ranges.Add(range);
                        from = int.Parse(range.Substring("bytes=".Length).TrimEnd('-'));
                        context.Response.StatusCode = 206;
                    }
                    if (chunked)
                    {
                        context.Response.SendChunked = true;
                    }
                    else
                    {
                        // What remains after from: 3890 - 1500 = 2390 bytes in the resume test.
                        context.Response.ContentLength64 = package.Length - from;
                    }
                    context.Response.OutputStream.Write(package, from, package.Length - from);
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                _listener.Close();
            }
        }
    }
}
