/*
 * Walks folders, turns every file path into a document object and hands the objects to IndexCore
 * in batches, while reporting progress to the IndexInfo form. Start picks the root folders.
 * ReadEntries recurses through them and fills the shared datas list, and the count field triggers
 * a submit every 10000 files. Start submits whatever is left at the end. Every step first calls
 * mUpdateProgress, which runs the update on the form's thread and tries to end the current thread
 * when the form can no longer be reached.
 */
using FileSearch.Core;
using elriNex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace FileSearch.Assistants
{
    /// <summary>
    /// 索引业务
    /// </summary>
    class IndexAssis
    {
        IndexInfo kFormObj;

        /// <summary>
        /// Pending documents shared by all recursive ReadEntries calls; cleared after each submit.
        /// </summary>
        private List<IndexCore.cIndexDataObject> datas = new List<IndexCore.cIndexDataObject>();
        IndexCore.cIndexDataObject data;
        IndexCore kCore = new IndexCore();
        /// <summary>
        /// Files added since the last submit, counted across folders rather than per folder.
        /// </summary>
        int count = 0;

        public IndexAssis(IndexInfo f)
        {
            kFormObj = f;
        }

        /// <summary>
        /// 同步进度条和文本提示
        /// </summary>
        /// <param name="len"></param>
        /// <param name="max"></param>
        /// <param name="task"></param>
        /// <returns></returns>
        bool mUpdateProgress(int len, int max, string task)
        {
            bool success = false;
            try
            {
                // Invoke runs the form's handler on its UI thread and needs a live handle, so a
                // closed or closing form makes this call report failure.
                if (kFormObj.IsHandleCreated && !kFormObj.Disposing && !kFormObj.IsDisposed)
                {
                    kFormObj.Invoke(kFormObj.kUpdateProgressEventHandler, len, max, task);
                    success = true;
                }
            }
            catch 
            {
                success = false;
            }

            //可能是因为窗体关闭而触发此方法，让生成索引线程直接结束
            if (!success)
            {
                // One last notice with -2 is tried, then the current thread is asked to abort;
                // each is wrapped so that a form already gone cannot throw out of here.
                try
                {
                    kFormObj.Invoke(kFormObj.kUpdateProgressEventHandler, -2, 0, "");
                }
                catch { }
                try
                {
                    Thread.CurrentThread.Abort();
                }
                catch { }
            }
            return success;
        }

        /// <summary>
        /// 接口开始索引
        /// </summary>
        /// <param name="dir"></param>
        public void Start(string dir)
        {
            mUpdateProgress(0, 0, "正在计算……");

            List<string> dirList = new List<string>();
            // An empty dir means every fixed or removable drive whose name does not start with c:;
            // for example C:\, D:\ and E:\ give D:\ and E:\.
            if (string.IsNullOrEmpty(dir))
            {
                DriveInfo[] di = DriveInfo.GetDrives();
                foreach (DriveInfo d in di)
                {
                    if (d.DriveType == DriveType.Fixed || d.DriveType == DriveType.Removable)
                    {
                        if (!d.Name.ToLower().StartsWith("c:"))
                        {
                            dirList.Add(d.Name);
                        }
                    }
                }
            }
            else 
            {
                // The chosen folder itself is walked; ReadEntries recurses into its subfolders.
                dirList.Add(dir);
            }

            // Each root is worth 100 on the bar: with D:\ and E:\ the maximum is 200, and 100 is
            // reported once D:\ is done.
            mUpdateProgress(0, dirList.Count * 100, "计算完成……");

            int i = 0;
            foreach (string item in dirList)
            {
                mUpdateProgress(i * 100, 0, "正在索引 " + (item.Length > 20 ? item.Substring(0, 20) : item) + "……");
                ReadEntries(item);
                i++;
                mUpdateProgress(i * 100, 0, "已完成索引 " + (item.Length > 20 ? item.Substring(0, 20) : item) + "……");
            }
            // Submits the last partial batch of fewer than 10000 files left after all roots.
            kCore.Submit(datas, IndexCore.eIndexOption.AddOrRebuild);
            datas.Clear();
            mUpdateProgress(100, 100, "已全部索引完毕！");
        }

        /// <summary>
        /// 索引目录下的文件
        /// </summary>
        /// <param name="path"></param>
        private void ReadEntries(string path)
        {
            mUpdateProgress(-1, -1, "正在索引目录 " + (path.Length > 20 ? path.Substring(0, 20) : path) + "……");
            // Slashes are normalised first so the skip checks match: D:\$RECYCLE.BIN becomes
            // D:/$RECYCLE.BIN, which has 15 characters, and Substring(3) drops D:/ to leave
            // $recycle.bin once lowered; only a folder right below a drive root is matched this
            // way.
            path = path.Replace("\\", "/");
            if (path.Length >= 15 && path.Substring(3).ToLower().StartsWith("$recycle.bin"))
            {
                return;
            }
            // A path containing System Volume Information anywhere after its first character is
            // skipped together with its whole subtree.
            if (path.IndexOf("System Volume Information") > 0)
            {
                return;
            }

            mUpdateProgress(-1, -1, "正在读取目录[ " + (path.Length > 20 ? path.Substring(0, 20) : path) + "]中的文件……");
            foreach (string item in Directory.GetFiles(path))
            {
                mUpdateProgress(-1, -1, "正在索引文件 " + (item.Length > 20 ? item.Substring(0, 20) : item) + "……");
                string indexName = item.Replace("\\", "/");
                data = new IndexCore.cIndexDataObject();
                // The id is the encoded lowercase path, so indexing the same file again makes
                // IndexCore replace its earlier document; SearchCore url-decodes this id when it
                // returns hits.
                data.id = TextHelper.mUrlEncodeOnce(indexName.ToLower());
                data.searchText = indexName;
                data.code = "";
                data.storeText = "";
                data.termText = "";
                datas.Add(data);

                count++;
                if (count >= 10000)//10000条提交一次
                {
                    // If the form is gone the loop stops before submitting, and the batch stays in
                    // datas.
                    if (!mUpdateProgress(-1, -1, "正在提交至索引库……"))
                        break;
                    kCore.Submit(datas, IndexCore.eIndexOption.AddOrRebuild);
                    datas.Clear();
                    // Reset so that the next batch again holds 10000 files.
                    count = 0;
                    mUpdateProgress(-1, -1, "已提交至索引库完毕……");
                }
            }

            // Recursion follows every subfolder; an unreadable subfolder is skipped.
            foreach (string item in Directory.GetDirectories(path))
            {
                string indexname = item.Replace("\\", "/");
                try
                {
                    ReadEntries(indexname);
                }
                catch (UnauthorizedAccessException) { }
            }
        }
    }
}
