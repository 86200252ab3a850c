/*
 * Shows the update window with the package's expected MD5, the package address and, when a third
 * argument is given, the program to start afterwards.
 */
using System;
using System.Windows.Forms;

namespace LiveUpdate
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：参数依次为更新包的MD5、更新包的网址、更新后要启动的程序
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1(args[0], args[1], args.Length > 2 ? args[2] : null));
        }
    }
}
