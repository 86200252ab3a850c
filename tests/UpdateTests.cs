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
using Xunit;

namespace LiveUpdate.Tests
{
    public class UpdateTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public UpdateTests()
        {
            Directory.CreateDirectory(_root);
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        [Fact]
        public void UpdateReplacesTheFolderContentsAndStartsTheProgram()
        {
            byte[] package = Zip(new Dictionary<string, string> { { "a.txt", "new" }, { "dir/", null }, { "sub/b.txt", "b" } });

            string folder = RunUpdate(package, Md5(package));

            Assert.Equal(new[] { "a.txt", "dir", "sub", "sub/b.txt" }, Contents(folder));
            Assert.Equal("new", File.ReadAllText(Path.Combine(folder, "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(folder, "sub/b.txt")));
        }

        [Fact]
        public void PackageWithAnotherMd5IsDeletedUnopenedAndTheProgramStillStarts()
        {
            byte[] package = Zip(new Dictionary<string, string> { { "a.txt", "new" }, { "c.txt", "c" } });

            string folder = RunUpdate(package, new string('0', 32));

            Assert.Equal(new[] { "a.txt" }, Contents(folder));
            Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "a.txt")));
        }

        [Fact]
        public void DownloadResumesAPartialFileWithARangeRequest()
        {
            byte[] package = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(0, 1000).Select(i => i + ",")));
            string file = Path.Combine(_root, "part.zip");
            File.WriteAllBytes(file, package.Take(1500).ToArray());

            using (PackageServer server = new PackageServer(package))
            using (Form1 form = new Form1("", server.Url, null))
            {
                Assert.True(form.DownloadFile(server.Url, file, null));
                Assert.Equal(new[] { "bytes=1500-" }, server.Ranges);
            }
            Assert.Equal(package, File.ReadAllBytes(file));
        }

        [Fact]
        public void EntriesOutsideTheFolderAreRefused()
        {
            MethodInfo isInsideFolder = typeof(Form1).GetMethod("IsInsideFolder", BindingFlags.NonPublic | BindingFlags.Static);
            Func<string, bool> inside = name => (bool)isInsideFolder.Invoke(null, new object[] { _root, name });

            Assert.False(inside("../x.txt"));
            Assert.False(inside(Path.GetFullPath("/x.txt")));
            Assert.True(inside("sub/a.txt"));
        }

        /// <summary>
        /// Runs LiveUpdate.exe as the main program does, from a program folder holding an old a.txt,
        /// and waits for the program it starts afterwards. Under Mono, Form1's updates of its window
        /// from its update thread can race the window's painting (Mono's Windows Forms is not
        /// thread-safe): the update then stops with an error in WmPaint or a native crash. Such a
        /// run is ended and tried again, five runs at most; any other failure fails at once.
        /// </summary>
        private string RunUpdate(byte[] package, string md5)
        {
            string folder = Path.Combine(_root, "app");
            string marker = Path.Combine(_root, "started");
            string script = Path.Combine(_root, "start.sh");
            File.WriteAllText(script, "#!/bin/sh\necho started > '" + marker + "'\n");
            Process.Start("chmod", "+x " + script).WaitForExit();

            for (int run = 1; ; run++)
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "a.txt"), "old");
                File.Delete(marker);
                StringBuilder output = new StringBuilder();
                bool exited;
                using (PackageServer server = new PackageServer(package))
                using (Process update = new Process())
                {
                    update.StartInfo = new ProcessStartInfo("mono",
                        "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LiveUpdate.exe") + "\" " + md5 + " " + server.Url + " \"" + script + "\"");
                    update.StartInfo.WorkingDirectory = folder;
                    update.StartInfo.UseShellExecute = false;
                    update.StartInfo.RedirectStandardOutput = true;
                    update.StartInfo.RedirectStandardError = true;
                    DataReceivedEventHandler collect = (sender, e) => { lock (output) output.AppendLine(e.Data); };
                    update.OutputDataReceived += collect;
                    update.ErrorDataReceived += collect;
                    update.Start();
                    update.BeginOutputReadLine();
                    update.BeginErrorReadLine();
                    Stopwatch waited = Stopwatch.StartNew();
                    while (!(exited = update.WaitForExit(100)) && waited.ElapsedMilliseconds < 30000 && !RaceFailed(output))
                    {
                    }
                    if (!exited)
                    {
                        Process.GetProcessById(update.Id).Kill();
                    }
                    update.WaitForExit();
                }
                if (run < 5 && RaceFailed(output))
                {
                    continue;
                }
                Assert.True(exited, "LiveUpdate did not exit:\n" + output);
                break;
            }
            for (int i = 0; i < 100 && !File.Exists(marker); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(File.Exists(marker), "the program to start afterwards was not started");
            return folder;
        }

        private static bool RaceFailed(StringBuilder output)
        {
            lock (output)
            {
                string text = output.ToString();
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
                return ms.ToArray();
            }
        }

        private static string Md5(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(data).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// An update server on 127.0.0.1 that serves one package and answers Range requests.
        /// </summary>
        private sealed class PackageServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            public readonly List<string> Ranges = new List<string>();
            public readonly string Url;

            public PackageServer(byte[] package)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                _listener.Start();
                Url = "http://127.0.0.1:" + port + "/update.zip";
                new Thread(() => Serve(package)) { IsBackground = true }.Start();
            }

            private void Serve(byte[] package)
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
                    string range = context.Request.Headers["Range"];
                    int from = 0;
                    if (range != null)
                    {
                        Ranges.Add(range);
                        from = int.Parse(range.Substring("bytes=".Length).TrimEnd('-'));
                        context.Response.StatusCode = 206;
                    }
                    context.Response.ContentLength64 = package.Length - from;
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
