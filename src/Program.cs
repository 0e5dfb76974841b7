/*
 * Starts the Windows Forms app: it turns on visual styles and GDI text rendering before any window
 * exists, then runs the main form with the first command-line argument, or null when there is
 * none.
 */
using System;
using System.Windows.Forms;

namespace MapEditFrame
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：参数可给出启动时打开的工作空间文件
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain(args.Length > 0 ? args[0] : null));
        }
    }
}
