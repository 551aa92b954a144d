/*
 * Exercises FileSearch end to end: launching the executable under mono, driving the IndexInfo
 * form, calling IndexCore and SearchCore directly, and writing a small index through the Lucene
 * 3.0-style API. The tests share the IndexStore directory and log.txt under the program directory.
 * Each search test rebuilds the index first, and one of them deletes it. Indexing runs end in the
 * elriNex expiry refusal, so those tests assert on that text rather than on an index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using FileSearch.Core;
using FileSearch.Utility;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Xunit;

namespace FileSearch.Tests
{
    public class FileSearchTests
    {
        /// <summary>
        /// This is the outer message of the type-initializer failure. Submit throws a plain
        /// Exception with this text, so IndexInfo's label shows it when indexing reaches Submit,
        /// unlike the inner refusal shown when a file is read first.
        /// </summary>
        private const string kSubmitRefusal = "The type initializer for 'elriNex.cMethods' threw an exception.";

        [Fact]
        public void StartEndsInRefusal()
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FileSearch.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            };
            using (Process process = Process.Start(info))
            {
                // Drains stdout in the background so a full stdout pipe cannot stall the child
                // process while stderr is read to the end.
                process.StandardOutput.ReadToEndAsync();
                string error = process.StandardError.ReadToEnd();
                // Waits up to 60 seconds, so a hang fails the test instead of blocking it.
                Assert.True(process.WaitForExit(60000));
                Assert.NotEqual(0, process.ExitCode);
                // 唯一的未处理异常是 elriNex 的类型初始化，其内部异常就是过期拒绝
                Assert.Contains("System.TypeInitializationException: The type initializer for 'elriNex.cMethods' threw an exception. ---> System.Exception: " + ElriNexTests.kRefusal, error);
            }
        }

        [Fact]
        public void IndexInfoShowsRefusalAndKeepsRunning()
        {
            string folder = mNewFolder();
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            // 文件直接位于所选目录中，因此索引会读到它并调用 elriNex
            Assert.Equal(ElriNexTests.kRefusal, mIndexFolder(folder));
            // This log line is written by the catch in IndexInfo's worker thread.
            Assert.Contains(ElriNexTests.kRefusal, File.ReadAllText(LogHandler.kLogFilePath));
            System.IO.Directory.Delete(folder, true);
        }

        [Fact]
        public void IndexingSkipsRecycleBinAndUnreadableFolders()
        {
            // 跳过的目录中的文件不会被读到，索引于是走到提交，止于 cMethods 的过期拒绝
            string folder = mNewFolder();
            System.IO.Directory.CreateDirectory(Path.Combine(folder, "D:", "$Recycle.Bin"));
            File.WriteAllText(Path.Combine(folder, "D:", "$Recycle.Bin", "a.txt"), "a");
            // CurrentDirectory is process-wide, so it is restored in finally. While it is set, the
            // relative path D:/$Recycle.Bin resolves inside the folder just created, where D: is
            // an ordinary directory name.
            string current = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try
            {
                // 驱动器根下的回收站，路径恰为 15 个字符
                Assert.Equal(kSubmitRefusal, mIndexFolder("D:/$Recycle.Bin"));
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
            System.IO.Directory.Delete(folder, true);

            // 无权读取的子目录（以 root 运行时仍可读取）
            folder = mNewFolder();
            string locked = Path.Combine(folder, "locked");
            System.IO.Directory.CreateDirectory(locked);
            Process.Start("chmod", "000 \"" + locked + "\"").WaitForExit();
            Assert.Equal(kSubmitRefusal, mIndexFolder(folder));
            // Restores permissions so that Directory.Delete can remove the folder.
            Process.Start("chmod", "700 \"" + locked + "\"").WaitForExit();
            System.IO.Directory.Delete(folder, true);
        }

        [Fact]
        public void SubmitEndsInRefusalAndLogsIt()
        {
            // An empty list still ends in the refusal, so the failure does not depend on the data.
            // Assert.Throws<Exception> requires exactly Exception, not a subclass.
            var ex = Assert.Throws<Exception>(() => new IndexCore().Submit(new List<IndexCore.cIndexDataObject>(), IndexCore.eIndexOption.AddOrRebuild));
            Assert.Equal(kSubmitRefusal, ex.Message);
            Assert.Contains(ex.Message, File.ReadAllText(LogHandler.kLogFilePath));
        }

        [Fact]
        public void SearchReturnsDecodedLowerCasedPaths()
        {
            mWriteIndex("/Data/Docs/Annual Report.TXT", "/Data/Docs/notes.txt");
            // Only the first path has the token annual in its analyzed searchText. The result is
            // that document's stored id, decoded, with its space restored.
            Assert.Equal(new[] { "/data/docs/annual report.txt" }, new SearchCore().Search("annual"));
        }

        [Fact]
        public void SearchFailuresGiveEmptyList()
        {
            mWriteIndex("/Data/Docs/Annual Report.TXT");
            // A trailing AND is a syntax error in the classic query syntax, and after the delete
            // the search has no index to open; both give an empty list.
            Assert.Empty(new SearchCore().Search("annual AND"));
            System.IO.Directory.Delete(FixConfig.IndexLibraryDirectory, true);
            Assert.Empty(new SearchCore().Search("annual"));
        }

        private static string mNewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FileSearchTests_" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// 在 IndexInfo 窗口中索引一个目录，等开始按钮恢复后返回任务提示
        /// </summary>
        private static string mIndexFolder(string pFolder)
        {
            using (var form = new IndexInfo())
            {
                // The form is shown first because PerformClick does nothing unless the button can
                // be selected, which needs a visible form.
                form.Show();
                // Controls are looked up by the Name values that IndexInfo assigns.
                form.Controls["kFolderTextBox"].Text = pFolder;
                var start = (Button)form.Controls["kStartButton"];
                start.PerformClick();
                // PerformClick runs the click handler synchronously, so the button is already
                // disabled at this point.
                Assert.False(start.Enabled);
                DateTime deadline = DateTime.Now.AddSeconds(60);
                while (!start.Enabled && DateTime.Now < deadline)
                {
                    // DoEvents pumps the message queue so the worker's BeginInvoke stop notice can
                    // run and re-enable the button. The loop gives up after 60 seconds.
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.True(start.Enabled);
                return form.Controls["kTaskLabel"].Text;
            }
        }

        /// <summary>
        /// 按 IndexCore 的字段布局写入一个新索引（IndexCore 本身止于 elriNex 的过期拒绝）
        /// </summary>
        private static void mWriteIndex(params string[] pPaths)
        {
            // The writer is opened with create set to true, so each call replaces any existing
            // index in IndexStore with only these paths.
            using (var directory = FSDirectory.Open(FixConfig.IndexLibraryDirectory))
            using (var analyzer = new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_30))
            using (var writer = new IndexWriter(directory, analyzer, true, IndexWriter.MaxFieldLength.UNLIMITED))
            {
                foreach (string path in pPaths)
                {
                    var document = new Document();
                    // Example: /Data/Docs/Annual Report.TXT becomes the id
                    // %2fdata%2fdocs%2fannual%20report.txt. The path is lowercased and
                    // URL-encoded, and the + that UrlEncode gives for a space is replaced with
                    // %20.
                    document.Add(new Field("id", HttpUtility.UrlEncode(path.ToLower()).Replace("+", "%20"), Field.Store.YES, Field.Index.NOT_ANALYZED, Field.TermVector.NO));
                    document.Add(new Field("searchText", path, Field.Store.YES, Field.Index.ANALYZED, Field.TermVector.NO));
                    writer.AddDocument(document);
                }
                writer.Commit();
            }
        }
    }
}
