/*
 * Downloads an update package, checks its MD5, unpacks it into the current directory and then
 * exits, starting a chosen program if one was given. Form1_Load starts UpdateFile on a background
 * thread. UpdateFile calls DownloadFile, which streams the response to a GUID-named zip, updates
 * the labels and progress bar as it goes, and resumes with an HTTP Range request after a socket
 * failure. The cancel button and the worker share the volatile flags _cancelUpdate and
 * _doneCancel. The mouse handlers let the borderless window be dragged, and the tray icon's menu
 * can restore it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Text;
using System.Threading;
using AppCommon;
using AppCommon.ZIP;
using LiveUpdate.Properties;
using System.Diagnostics;
using System.Drawing;

namespace LiveUpdate
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Address of the package, passed to WebRequest.Create for each attempt, including every
        /// resume.
        /// </summary>
        private string _url;
        /// <summary>
        /// Expected hash, compared with != against MyHash.MD5File's result, so it must match that
        /// output exactly, letter case included.
        /// </summary>
        private string _md5;
        /// <summary>
        /// Program that ExitUpdate starts just before the application exits; null or empty means
        /// nothing is started.
        /// </summary>
        private string _startProcessPath;
        /// <summary>
        /// Set by the cancel thread and polled by the download loops; volatile so the worker thread
        /// sees the change.
        /// </summary>
        private volatile bool _cancelUpdate;
        /// <summary>
        /// Set only in TryDeclareResponse when it gives up because of a cancel; the cancel thread
        /// waits for it before calling ExitUpdate.
        /// </summary>
        private volatile bool _doneCancel;
        /// <summary>
        /// Negated client coordinates of the last left-button press, added to the cursor's screen
        /// position while dragging.
        /// </summary>
        private Point mouseOff;//鼠标移动位置变量
        private bool leftFlag;//标签是否为左键

        public Form1(string md5, string url, string startProcessPath)
        {
            // The designer controls must exist before the fields below are used.
            InitializeComponent();
            // Turns off the WinForms cross-thread check, so the worker thread can write the
            // labels, progress bar and tray text directly.
            CheckForIllegalCrossThreadCalls = false;
            _url = url;
            _md5 = md5;
            _startProcessPath = startProcessPath;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Runs the update off the UI thread so the form keeps painting. As a background thread
            // it does not keep the process alive after the form closes.
            Thread td = new Thread(UpdateFile);
            td.IsBackground = true;
            td.Start();
            notifyIcon1.Icon = Resources.Downloads;
        }

        /// <summary>
        /// 更新文件
        /// </summary>
        private void UpdateFile()
        {
            // A fresh GUID name is used on every run, so the resume branch in DownloadFile only
            // reopens a file written earlier in this same run.
            string tempFile = Path.Combine(
                Path.GetFullPath("."),
                Guid.NewGuid().ToString() + ".zip");

            //开始下载文件
            label1.Text = "正在下载更新包...";
            // Returns false on a network or read error, on a server error response, or after a
            // cancel.
            bool dlok = DownloadFile(_url, tempFile, progressBar1);

            //如果下载失败，则简单退出系统
            if (!dlok && !this._doneCancel)
            {
                // A plain failure that is not a cancel exits at once. After a cancel, the cancel
                // thread owns the exit.
                ExitUpdate();
                return;
            }

            //如果取消更新，则直接返回，由取消更新的线程退出
            if (this._doneCancel) return;

            // From here on, a return still passes through the finally block, so ExitUpdate runs on
            // success, failure and hash mismatch alike.
            label1.Text = "正在验证更新包...";
            try
            {
                //验证文件md5值，以确保文件的完整性
                MyHash hash = new MyHash();
                // A mismatch deletes the zip and returns after a one-second pause, so the message
                // can be read. Nothing has been extracted yet.
                if (hash.MD5File(tempFile) != _md5)
                {
                    label1.Text = "更新包验证失败...";
                    File.Delete(tempFile);
                    Thread.Sleep(1000);
                    return;
                }

                label1.Text = "正在解压...";
                //更新文件
                using (ZipFile zip1 = ZipFile.Read(tempFile))
                {
                    //确认所有文件都位于程序目录之内
                    string baseDir = Path.GetFullPath(".");
                    // Every entry is checked before any file is touched, so one bad path aborts
                    // the whole update. Example: "..\x.dll" resolves outside baseDir and throws.
                    foreach (ZipEntry e in zip1)
                    {
                        if (!IsInsideFolder(baseDir, e.FileName))
                        {
                            throw new Exception("更新包中的文件路径无效：" + e.FileName);
                        }
                    }

                    // Second pass. Directory entries create folders, and file entries replace the
                    // old file and are then extracted. Relative names resolve against the current
                    // directory.
                    foreach (ZipEntry e in zip1)
                    {
                        //是文件夹?
                        bool isDir = IsDirectory(e.FileName);
                        if (isDir)
                        {
                            // Entries are processed in archive order, so a folder entry makes sure
                            // the folder exists before later files inside it are written.
                            if (!Directory.Exists(e.FileName))
                            {
                                Directory.CreateDirectory(e.FileName);
                            }
                            continue;
                        }
                        label1.Text = "正在尝试删除“" + e.FileName + "”...";
                        // Tries for up to about 50 seconds in case the file is locked. A failure
                        // only warns, and extraction still goes ahead.
                        bool delOld = DeleteFile(e.FileName);
                        if (!delOld)
                        {
                            MessageBox.Show("删除旧文件“" + e.FileName + "”时出现错误！", "警告", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        label1.Text = "正在提取“" + e.FileName + "”...";
                        #region 提取文件
                        e.Extract();
                        #endregion
                    }
                }

                //更新完成删除文件
                File.Delete(tempFile);
                // The short sleep leaves the success text on screen before the finally block
                // exits.
                label1.Text = "恭喜您，更新成功！";
                Thread.Sleep(100);
            }
            catch (WebException ex)
            {
                MessageBox.Show("下载更新包时出现错误：\r\n" + ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("抱歉！更新时出现错误：\r\n" + ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs whatever happened above. A MessageBox in a catch blocks here until it is
                // closed.
                ExitUpdate();
            }
        }

        /// <summary>
        /// 退出更新
        /// </summary>
        private void ExitUpdate()
        {
            //打开更新完毕后需打开的程序
            if (!string.IsNullOrEmpty(_startProcessPath))
            {
                // Started before Application.Exit, so the updated program is launched once the
                // files are in place.
                Process.Start(_startProcessPath);
            }

            Application.Exit();
        }

        /// <summary>
        /// 判断文件是否位于指定目录之内
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string name)
        {
            // The trailing separator keeps a sibling folder from passing. With root "C:\app\", the
            // path "C:\app2\f" does not match. Without the separator it would, against "C:\app".
            string root = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? baseDir
                : baseDir + Path.DirectorySeparatorChar;
            // GetFullPath collapses any ".." segments, so the prefix test sees the real target.
            string full = Path.GetFullPath(Path.Combine(root, name));
            // The comparison ignores case, because Windows paths do.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 判断是否是文件夹
        /// </summary>
        /// <returns></returns>
        private bool IsDirectory(string file)
        {
            //zip中的文件夹以“/”结尾
            if (file.EndsWith("/"))
            {
                // Zip entry names use "/" for folders whatever the platform, so this is the only
                // separator tested.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 删除文件，如若失败，则尝试100次删除
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private bool DeleteFile(string file)
        {
            bool done = false;
            // i runs from 0 to 100, which gives up to 101 attempts with 500 ms between them.
            // File.Delete does not throw for a file that is simply absent, so new files succeed on
            // the first try.
            for (int i = 0; i <= 100; i++)
            {
                try
                {
                    File.Delete(file);
                    done = true;
                }
                catch
                {
                    Thread.Sleep(500);
                    continue;
                }

                #region 跳出循环

                // Only reached after a delete that did not throw.
                break;
                #endregion
            }
            return done;
        }

        /// <summary>
        ///  下载
        /// </summary>
        /// <param name="url">网址</param>
        /// <param name="filename">文件名</param>
        /// <param name="prog">进度条progressBar</param>
        /// <returns></returns>
        public bool DownloadFile(string url, string filename, ProgressBar prog)
        {
            bool done = false;
            try
            {
                // 开始位置
                long startPos = 0;
                // Left open across the read loop. Every return path below closes it, and on cancel
                // deletes the file.
                FileStream fw;
                //确认文件是否存在，如果存在返回大小。否则创建新文件
                if (File.Exists(filename))
                {
                    fw = File.OpenWrite(filename);
                    startPos = fw.Length;
                    // OpenWrite starts at position 0, so seeking forward by the length from the
                    // current position puts the stream at the end and appends new data.
                    fw.Seek(startPos, SeekOrigin.Current);
                }
                else
                {
                    fw = new FileStream(filename, FileMode.Create);
                }

                //声明HttpWebResponse用于下载
                HttpWebResponse hwr = TryDeclareResponse(url, startPos);
                // Null means the user cancelled while reconnecting, or a server or other error was
                // already reported.
                if (hwr == null)
                {
                    fw.Close();
                    return false;
                }

                //服务器不支持断点续传时，从头下载
                if (startPos > 0 && hwr.StatusCode != HttpStatusCode.PartialContent)
                {
                    // A server that ignores Range sends the full body with 200 instead of 206. The
                    // partial file is cleared so the body is not appended twice.
                    fw.SetLength(0);
                    startPos = 0;
                }

                //服务器未告知大小时，总大小随已下载的大小增长
                long totalLength = startPos + Math.Max(hwr.ContentLength, 0);
                // ContentLength is -1 when unknown and becomes 0 here. Example: resuming at
                // 400,000 bytes with a 206 response of 600,000 gives a total of 1,000,000.
                labFileSize.Text = ShowByteSize((int)totalLength);
                //总大小
                if (prog != null)
                {
                    prog.Maximum = (int)totalLength;
                }
                Stream so = hwr.GetResponseStream();

                long curPos = startPos;
                byte[] by = new byte[1024];

                //开始时间
                DateTime startTime = DateTime.Now;
                //总数据
                long downloaded = 0;
                //单位时间（1秒）接收数据
                long speed = 0;

                // ReadByte returns the bytes read, 0 at end of stream, or -1 after a socket error.
                int osize = ReadByte(so, by, 0);
                while (osize > 0)
                {
                    // curPos counts bytes since the start of the file, including bytes from a
                    // resumed earlier attempt.
                    curPos = osize + curPos;
                    // When the size is unknown or too small, the total follows curPos so the
                    // progress bar's Maximum never falls below Value.
                    if (curPos > totalLength)
                    {
                        totalLength = curPos;
                        labFileSize.Text = ShowByteSize((int)totalLength);
                        if (prog != null)
                        {
                            prog.Maximum = (int)totalLength;
                        }
                    }

                    TimeSpan sp = DateTime.Now - startTime;
                    // Updates about once per second. Example: 300,000 new bytes over 1.5 s gives
                    // 200,000 B/s, and 1,000,000 bytes left gives an estimate of 5 s.
                    if (sp.Seconds > 0)
                    {
                        speed = curPos - downloaded;
                        //每秒速度
                        float sped = speed / ((float)sp.TotalMilliseconds / 1000f);
                        //估计完成时间
                        long estimate = (long)((totalLength - curPos) / sped);

                        string spedstring = ShowByteSize((int)sped);
                        string extstring = ShowTime(estimate);
                        label1.Text = "下载速度：" + spedstring + "/S  大约在 " + extstring + " 后完成下载";
                        notifyIcon1.Text = "当前速度：" + spedstring + "/S\r\n大约在 " + extstring + "后下载完成";

                        // Baseline for the next interval's byte count.
                        downloaded = curPos;

                        //重置开始时间
                        startTime = DateTime.Now;
                    }

                    //小数
                    float per = curPos;
                    //大小
                    float siz = totalLength;
                    //百分比
                    per /= siz;
                    // totalLength is at least curPos, which is positive inside this loop, so there
                    // is no division by zero. Example: 250,000 of 1,000,000 bytes shows "25%".
                    per *= 100;
                    labDownloadPercent.Text = per.ToString("0") + "%";
                    labDownloadSize.Text = ShowByteSize((int)curPos);

                    // Pumps window messages from this thread, so clicks queued on the form are
                    // handled between chunks.
                    Application.DoEvents();
                    // Only the osize bytes actually read are written. The rest of the 1024-byte
                    // buffer is stale.
                    fw.Write(by, 0, osize);
                    if (prog != null)
                    {
                        prog.Value = (int)curPos;
                    }

                    //是否取消更新
                    if (_cancelUpdate)
                    {
                        // Checked after each chunk. A cancel throws away the partial file, and
                        // UpdateFile sees false.
                        fw.Close();
                        so.Close();
                        File.Delete(filename);
                        return false;
                    }

                    osize = ReadByte(so, by, osize);
                    if (osize == -1)
                    {
                        // A socket failure mid-stream. After a one-second wait the download starts
                        // again unless it was cancelled.
                        label1.Text = "网络出现故障，正在尝试连接...";
                        Thread.Sleep(1000);
                        if (_cancelUpdate)
                        {
                            fw.Close();
                            so.Close();
                            File.Delete(filename);
                            return false;
                        }
                        fw.Close();
                        so.Close();
                        // The recursive call finds the partial file, resumes from its length with
                        // a Range request, and its result becomes this call's result.
                        return DownloadFile(url, filename, prog);
                    }
                }

                // Normal end of stream. Only this path sets done to true.
                fw.Close();
                so.Close();
                done = true;

            }
            catch (WebException ex)
            {
                // Any error reported here makes the method return false, and UpdateFile then
                // exits.
                MessageBox.Show("网络出现故障：" + ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return done;
        }

        /// <summary>
        /// 尝试声明响应
        /// </summary>
        /// <param name="url">网址</param>
        /// <param name="startPos">开始位置</param>
        /// <returns></returns>
        private HttpWebResponse TryDeclareResponse(string url, long startPos)
        {
            try
            {
                #region 尝试声明响应

                // Retries every 500 ms without limit while failures are transient. Only a
                // response, a cancel or an exception ends the loop.
                while (true)
                {
                    HttpWebResponse hw = DeclareResponse(url, startPos);
                    if (hw != null)
                    {
                        return hw;
                    }
                    else
                    {
                        label1.Text = "网络出现故障，正在尝试连接...";
                        Thread.Sleep(500);
                        // The cancel is checked after the pause, so a cancel can take up to about
                        // half a second to be noticed here.
                        if (this._cancelUpdate)
                        {
                            //如果取消更新
                            this._doneCancel = true;
                            return null;
                        }
                    }
                }
                #endregion
            }
            catch (WebException ex)
            {
                // Reached when DeclareResponse rethrows a protocol error, for example a not-found
                // status.
                MessageBox.Show("网络出现故障，无法连接到更新服务器。\r\n您可以在恢复网络后重试！" + ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show("访问网络时出现未知错误：" + ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;

            }
        }

        /// <summary>
        /// 声明响应
        /// </summary>
        /// <returns>响应</returns>
        private HttpWebResponse DeclareResponse(string url, long startPos)
        {
            try
            {
                HttpWebRequest hwr = DeclareRequest(url, startPos);
                // GetResponse throws a WebException for error status codes, so a non-null return
                // here is a successful or partial response.
                return (HttpWebResponse)hwr.GetResponse();
            }
            catch (WebException ex)
            {
                //服务器已作答（如找不到文件）时重试无用
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    // A ProtocolError means the server answered with an error status. Retrying
                    // would get the same answer, so the error goes to TryDeclareResponse's catch.
                    throw;
                }
                // Other failures, such as timeouts or refused connections, return null so the
                // caller retries.
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 声明请求
        /// </summary>
        /// <param name="url">网址</param>
        /// <param name="startPos">开始位置</param>
        /// <returns></returns>
        private HttpWebRequest DeclareRequest(string url, long startPos)
        {
            try
            {
                #region 声明并配置请求

                //创建请求
                HttpWebRequest hwr = (HttpWebRequest)WebRequest.Create(url);
                //设定start位置
                if (startPos > 0)
                {
                    // Sends "Range: bytes=startPos-" so the server can send only the part still
                    // missing.
                    hwr.AddRange((int)startPos);
                }

                return hwr;
                #endregion
            }
            catch (UriFormatException)
            {
                // An invalid address becomes a plain Exception with a readable message, which
                // DownloadFile's general catch then shows.
                throw new Exception("用于下载更新包的网址无效，更新失败！");
            }
            catch (Exception ex)
            {
                throw new Exception("出现未知故障，更新失败！\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// 尝试读取字节
        /// </summary>
        /// <param name="st">输入流</param>
        /// <param name="by">读取到的字节</param>
        /// <param name="osize">读取到的长度</param>
        /// <param name="url">网址</param>
        /// <param name="filename">存储的文件名</param>
        /// <param name="prog">ProgressBar</param>
        /// <returns></returns>
        private int TryReadByte(Stream st, byte[] by, int osize, string url, string filename, ProgressBar prog)
        {
            try
            {
                #region 尝试读取字节
                while (true)
                {
                    osize = ReadByte(st, by, osize);
                    if (osize != -1)
                    {
                        break;
                    }
                    else
                    {
                        label1.Text = "网络出现故障，正在尝试连接...";
                        Thread.Sleep(500);
                        if (this._cancelUpdate)
                        {
                            return -1;
                        }
                        DownloadFile(url, filename, prog);
                    }
                }

                #endregion
            }
            catch (IOException ex)
            {
                if (ex.InnerException != null &&
                    ex.InnerException.GetType().Name == "SocketException"
                )
                {
                    MessageBox.Show("网络出现故障：" + ex.Message);
                }
                else
                {
                    MessageBox.Show("数据读取时发生异常：" + ex.Message);
                }
                osize = -1;
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取文件时出错:" + ex.Message);
                osize = -1;
            }
            return osize;
        }

        /// <summary>
        /// 读取字节
        /// </summary>
        /// <param name="st"></param>
        /// <param name="by"></param>
        /// <param name="osize"></param>
        /// <returns></returns>
        private int ReadByte(Stream st, byte[] by, int osize)
        {
            try
            {
                #region 尝试读取字节

                // Returns up to the length of the buffer. A return of 0 means the stream has
                // ended.
                osize = st.Read(by, 0, by.Length);
                #endregion
            }
            catch (IOException ex)
            {
                if (ex.InnerException != null &&
                    ex.InnerException.GetType().Name == "SocketException"
                )
                {
                    // A socket-caused IOException is treated as a dropped connection and signalled
                    // with -1, which DownloadFile answers by resuming.
                    osize = -1;
                }
                else
                {
                    // Other read errors are wrapped and thrown up to DownloadFile's general catch.
                    throw new Exception("数据读取时发生异常：" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("读取文件时出错：" + ex.Message);
            }
            return osize;
        }

        /// <summary>
        /// 显示字节大小
        /// </summary>
        /// <param name="sizeB">字节个数</param>
        private string ShowByteSize(int sizeB)
        {
            // Steps of 1024. Example: 1536 gives "1.50 KB", and 1,048,576 gives "1.00 MB".
            if (sizeB < 1024)
            {
                return sizeB.ToString() + " 字节";
            }
            else if (sizeB >= 1024 && sizeB < 1048576)
            {
                double k = sizeB / 1024d;
                return k.ToString("0.00") + " KB";
            }
            else if (sizeB >= 1048576 && sizeB < 1073741824)
            {
                double k = sizeB / 1024d / 1024d;
                return k.ToString("0.00") + " MB";
            }
            else
            {
                double k = sizeB / 1024d / 1024d / 1024d;
                return k.ToString("0.00") + " GB";
            }
        }

        /// <summary>
        /// 显示时间
        /// </summary>
        /// <param name="second">秒</param>
        private string ShowTime(long second)
        {
            // Turns a count of seconds into a TimeSpan by way of DateTime.MinValue. Example: 3725
            // gives 1 h, 2 min, 5 s.
            DateTime est = DateTime.MinValue.AddSeconds(second);
            TimeSpan span = est - DateTime.MinValue;
            return ShowTime(span);
        }

        /// <summary>
        /// 显示时间
        /// </summary>
        private string ShowTime(TimeSpan span)
        {
            StringBuilder sb = new StringBuilder();

            // Zero parts are skipped, but seconds are always written. Example: 65 s gives "1分5秒",
            // and 1 day 5 min gives "1天5分0秒".
            if (span.Days != 0)
            {
                sb.Append(span.Days);
                sb.Append("天");
            }
            if (span.Hours != 0)
            {
                sb.Append(span.Hours);
                sb.Append("小时");
            }

            if (span.Minutes != 0)
            {
                sb.Append(span.Minutes);
                sb.Append("分");
            }

            sb.Append(span.Seconds);
            sb.Append("秒");

            return sb.ToString();
        }

        /// <summary>
        /// 解决窗体不能拖拽的问题
        /// </summary>
        private void Form1_MouseDown(object sender, MouseEventArgs e)
        {
            //判断左右按键是否被按下
            if (e.Button == MouseButtons.Left)
            {
                //得到鼠标位置
                mouseOff = new Point(-e.X, -e.Y);
                // Dragging is on only while the left button is held. Form1_MouseUp clears the
                // flag.
                leftFlag = true; //标注左键按下
            }
        }
        //鼠标移动事件
        private void Form1_MouseMove(object sender, MouseEventArgs e)
        {
            //左键按下
            if (leftFlag)
            {
                //得到鼠标移动位置
                Point mouseSet = Control.MousePosition;
                // Adding the negated click offset keeps the grabbed point under the cursor.
                // Example: a press at (30,10) with the cursor at screen (500,300) puts the form at
                // (470,290).
                mouseSet.Offset(mouseOff.X, mouseOff.Y);  //设置移动后的位置
                Location = mouseSet;

            }
        }
        //鼠标抬起
        private void Form1_MouseUp(object sender, MouseEventArgs e)
        {
            if (leftFlag)
            {
                // Stops Form1_MouseMove from moving the form.
                leftFlag = false;//改为未被按下状态
            }
        }
        /// <summary>
        /// “取消更新”按钮的click事件:当用户点击“取消”按钮时发生
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            // Nothing changes unless the user confirms.
            if (MessageBox.Show("确定要取消更新吗？", "询问", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {

                // The button is disabled so a second cancel thread cannot be started.
                btCancel.Text = "正在取消更新...";
                btCancel.Enabled = false;

                //启动新线程取消更新
                Thread th = new Thread(
                    delegate()
                    {
                        //开始取消更新
                        this._cancelUpdate = true;

                        //等待取消更新完毕
                        while (!this._doneCancel)
                        {
                            // Polls every 50 ms and ends only once TryDeclareResponse has set
                            // _doneCancel.
                            Thread.Sleep(50);
                        }

                        //完成退出更新
                        this.ExitUpdate();
                    }
                );

                // As a background thread, it does not hold the process open if the application
                // exits first.
                th.IsBackground = true;
                th.Start();
            }
        }

        /// <summary>
        /// 当用户点击"最小化(&M)" 按钮时发生
        /// </summary>
        private void btMinimumForm_Click(object sender, EventArgs e)
        {
            //窗体设置为最小化状态
            this.WindowState = FormWindowState.Minimized;
            // Hiding the form leaves only the tray icon, because the form is not shown in the
            // taskbar.
            this.Hide();
        }

        /// <summary>
        /// 当用户点击“显示窗体”菜单或双击任务栏等发生
        /// </summary>
        private void ShowForm_Click(object sender, EventArgs e)
        {
            // When the form is minimized and hidden it is restored. Otherwise it is only brought
            // to the front.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Visible = true;
                this.WindowState = FormWindowState.Normal;
                this.TopLevel = true;
                this.Focus();
            }
            else
            {
                // Setting TopMost on and then back to its old value raises the window above others
                // without leaving it always on top.
                bool top = this.TopMost;
                this.TopMost = true;
                this.TopMost = top;
            }
        }

        /// <summary>
        ///  当用户鼠标单击官网地址时发生
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Launches a named browser with the site address. If that fails, the catch hands
                // the address to the shell's default handler.
                Process.Start("IExplore.exe", "http://www.zalnotec.cn");
            }
            catch
            {
                Process.Start("http://www.zalnotec.cn");
            }
        }
    }
}
