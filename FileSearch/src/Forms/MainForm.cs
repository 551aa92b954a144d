/*
 * Main window, built in code. The search button replaces the result list with the paths SearchCore
 * returns for the keyword. The index button opens an indexing window.
 */
using FileSearch.Core;
using System;
using System.Windows.Forms;

namespace FileSearch
{
    /// <summary>
    /// 主窗体：按关键字搜索已索引的文件路径
    /// </summary>
    public class MainForm : Form
    {
        private TextBox kKeywordTextBox;
        private Button kSearchButton;
        private Button kIndexButton;
        private ListBox kResultListBox;

        public MainForm()
        {
            kKeywordTextBox = new TextBox { Name = "kKeywordTextBox", Left = 12, Top = 12, Width = 360 };
            kSearchButton = new Button { Name = "kSearchButton", Text = "搜索", Left = 380, Top = 10, Width = 90 };
            kIndexButton = new Button { Name = "kIndexButton", Text = "建立索引", Left = 476, Top = 10, Width = 90 };
            kResultListBox = new ListBox { Name = "kResultListBox", Left = 12, Top = 44, Width = 554, Height = 360 };
            kSearchButton.Click += mSearchButton_Click;
            // Each click opens a new non-modal IndexInfo, so several indexing windows can be open
            // at the same time.
            kIndexButton.Click += (sender, e) => new IndexInfo().Show();
            Controls.AddRange(new Control[] { kKeywordTextBox, kSearchButton, kIndexButton, kResultListBox });
            Text = "文件搜索";
            ClientSize = new System.Drawing.Size(578, 416);
        }

        /// <summary>
        /// 搜索关键字并列出结果
        /// </summary>
        private void mSearchButton_Click(object sender, EventArgs e)
        {
            kResultListBox.Items.Clear();
            // The search runs on the UI thread. The tests expect an empty result rather than an
            // exception for an unparsable query or a missing index.
            foreach (string path in new SearchCore().Search(kKeywordTextBox.Text))
            {
                kResultListBox.Items.Add(path);
            }
        }
    }
}
