/*
 * Lets the user pick a folder and runs indexing on a background thread, with the start button
 * disabled until that thread reports it has stopped. The click handler passes the folder to
 * IndexAssis.Start. Progress updates and the final stop notice both come back through
 * kUpdateProgressEventHandler, which the constructor points at mUpdateProgress, so the controls
 * are changed only on the UI thread. When indexing fails, the innermost exception's message is
 * logged and then shown in the task label.
 */
using FileSearch.Assistants;
using FileSearch.Utility;
using System;
using System.Threading;
using System.Windows.Forms;

namespace FileSearch
{
    /// <summary>
    /// 索引窗体：选择目录并建立索引
    /// </summary>
    public class IndexInfo : Form
    {
        /// <summary>
        /// 进度回调(len, max, task)，由 IndexAssis 在索引线程中通过 Invoke 调用
        /// </summary>
        public Action<int, int, string> kUpdateProgressEventHandler;

        private TextBox kFolderTextBox;
        private Button kStartButton;
        private ProgressBar kProgressBar;
        private Label kTaskLabel;

        public IndexInfo()
        {
            mInitializeComponent();
            kUpdateProgressEventHandler = mUpdateProgress;
        }

        private void mInitializeComponent()
        {
            kFolderTextBox = new TextBox { Name = "kFolderTextBox", Left = 12, Top = 12, Width = 360 };
            kStartButton = new Button { Name = "kStartButton", Text = "开始索引", Left = 380, Top = 10, Width = 90 };
            kProgressBar = new ProgressBar { Name = "kProgressBar", Left = 12, Top = 44, Width = 458 };
            kTaskLabel = new Label { Name = "kTaskLabel", Text = "目录为空时索引除 C 盘外的所有磁盘", Left = 12, Top = 76, Width = 458, Height = 40 };
            kStartButton.Click += mStartButton_Click;
            Controls.AddRange(new Control[] { kFolderTextBox, kStartButton, kProgressBar, kTaskLabel });
            Text = "建立索引";
            ClientSize = new System.Drawing.Size(484, 124);
        }

        /// <summary>
        /// 在后台线程中开始索引，结束前开始按钮不可用
        /// </summary>
        private void mStartButton_Click(object sender, EventArgs e)
        {
            kStartButton.Enabled = false;
            // The text is read here on the UI thread, before the worker starts, so the worker
            // never touches the text box.
            string folder = kFolderTextBox.Text;
            new Thread(() =>
            {
                string message = null;
                try
                {
                    new IndexAssis(this).Start(folder);
                }
                catch (ThreadAbortException)
                {
                    //窗体已关闭或无法更新时 IndexAssis 终止本线程，安静结束
                }
                catch (Exception ex)
                {
                    // GetBaseException returns the innermost exception. If a
                    // TypeInitializationException wraps the expiry refusal, the label shows the
                    // refusal text itself, as the tests expect.
                    message = ex.GetBaseException().Message;
                    LogHandler.mLogRecord("程序异常，详细：" + message);
                }
                // The runtime re-raises ThreadAbortException when its catch block ends, so this
                // stop notice is posted only after a normal finish (message stays null) or an
                // ordinary exception.
                try
                {
                    // BeginInvoke queues the call without waiting, and throws
                    // InvalidOperationException once the form's handle is gone.
                    BeginInvoke(kUpdateProgressEventHandler, -2, 0, message);
                }
                catch (InvalidOperationException)
                {
                    //窗体已关闭
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// 同步进度：max &gt; 0 设置最大值，len &gt;= 0 设置当前值，(-1, -1) 只改文本，-2 表示索引已停止
        /// </summary>
        private void mUpdateProgress(int len, int max, string task)
        {
            if (len == -2)
            {
                //索引已停止：显示原因（如有）并恢复开始按钮
                if (!string.IsNullOrEmpty(task))
                {
                    kTaskLabel.Text = task;
                }
                kStartButton.Enabled = true;
                return;
            }
            if (max > 0)
            {
                // Maximum is set before Value so that a new, larger value is not rejected as out
                // of range.
                kProgressBar.Maximum = max;
            }
            if (len >= 0)
            {
                kProgressBar.Value = len;
            }
            kTaskLabel.Text = task;
        }
    }
}
