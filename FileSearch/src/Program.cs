/*
 * Runs InitAssis.mSoftInit first, then shows MainForm on the STA thread that Windows Forms needs.
 */
using FileSearch.Assistants;
using System;
using System.Windows.Forms;

namespace FileSearch
{
    static class Program
    {
        /// <summary>
        /// 程序入口：初始化运行环境后打开主窗体
        /// </summary>
        [STAThread]
        static void Main()
        {
            new InitAssis().mSoftInit();
            Application.Run(new MainForm());
        }
    }
}
