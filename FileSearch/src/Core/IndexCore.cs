/*
 * Writes batches of document objects into a Lucene index on disk. Submit wraps mExecuteIndex,
 * which opens the index folder, creates the index if none exists, replaces any document with the
 * same id, then optimizes and commits. Every Lucene object is disposed after each batch, so each
 * call opens its own writer.
 */
using FileSearch.Utility;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Store;
using System;
using System.Collections.Generic;

namespace FileSearch.Core
{
    internal class IndexCore
    {
        /// <summary>
        /// 接口
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="option"></param>
        public string Submit(List<cIndexDataObject> datas, eIndexOption option)
        {
            // Stays null when indexing succeeds; a failure is logged again and rethrown as a new
            // Exception carrying only the message text.
            string result = null;
            try
            {
                mExecuteIndex(datas, option);
            }
            catch (Exception ex)
            {
                result = "0";
                LogHandler.mLogRecord("程序异常，详细：" + ex.Message);
                throw new Exception(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// 操作索引
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="option"></param>
        public void mExecuteIndex(List<cIndexDataObject> datas, eIndexOption option)
        {
            StandardAnalyzer analyzer = null;
            WhitespaceAnalyzer whitespaceAnalyzer = null;
            PerFieldAnalyzerWrapper aw = null;
            Lucene.Net.Store.Directory directory = null;
            IndexWriter writer = null;
            Document document = null;
            Field field = null;
            try
            {
                //统一分析器
                if (!System.IO.File.Exists(FixConfig.IndexLibraryDirectory))
                {
                    elriNex.cMethods.mCreateDir(FixConfig.IndexLibraryDirectory);
                }
                analyzer = new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_30);

                //白名单分析器，不对字符过滤
                whitespaceAnalyzer = new WhitespaceAnalyzer();
                // Fields default to StandardAnalyzer, which tokenizes, lowercases and drops
                // English stop words; only termText is split on whitespace alone, so its other
                // characters are kept.
                aw = new PerFieldAnalyzerWrapper(analyzer);//统一分析器
                aw.AddAnalyzer("termText", whitespaceAnalyzer);//某字段使用白名单

                //写入库
                directory = FSDirectory.Open(FixConfig.IndexLibraryDirectory);
                // Clears any write lock left in the folder so that the writer below can open.
                directory.ClearLock(directory.GetLockId());
                // create is true only when no index exists yet, so later submits add to the
                // existing index.
                bool create = !IndexReader.IndexExists(directory);
                writer = new IndexWriter(directory, aw, create, IndexWriter.MaxFieldLength.UNLIMITED);

                foreach (cIndexDataObject item in datas)
                {
                    // Deleting by id before adding turns each submit into an update; a duplicate
                    // id within one batch leaves only its last copy.
                    writer.DeleteDocuments(new Term("id", item.id));
                    document = new Document();
                    //id
                    field = new Field("id", item.id, Field.Store.YES, Field.Index.NOT_ANALYZED, Field.TermVector.NO);
                    document.Add(field);
                    //code
                    field = new Field("code", item.code, Field.Store.YES, Field.Index.NOT_ANALYZED, Field.TermVector.NO);
                    document.Add(field);
                    //termText
                    field = new Field("termText", item.termText, Field.Store.YES, Field.Index.ANALYZED, Field.TermVector.NO);
                    document.Add(field);
                    //searchText
                    field = new Field("searchText", item.searchText, Field.Store.YES, Field.Index.ANALYZED, Field.TermVector.NO);
                    document.Add(field);
                    //storeText
                    field = new Field("storeText", item.storeText, Field.Store.NO, Field.Index.NOT_ANALYZED, Field.TermVector.NO);
                    document.Add(field);

                    writer.AddDocument(document);
                }
                // Optimize merges the whole index on every submit, and Commit then makes the batch
                // visible to new readers.
                writer.Optimize();
                writer.Commit();
            }
            catch (Exception ex)
            {
                LogHandler.mLogRecord("程序异常，详细：" + ex.Message);
                throw new Exception(ex.Message);
            }
            finally
            {
                // Each dispose has its own empty catch, so an object still null after an early
                // failure, or a dispose that throws, does not skip the rest.
                try
                {
                    writer.Dispose();
                }
                catch { }

                try
                {
                    directory.Dispose();
                }
                catch { }

                try
                {
                    aw.Dispose();
                }
                catch { }

                try
                {
                    whitespaceAnalyzer.Dispose();
                }
                catch { }

                try
                {
                    analyzer.Dispose();
                }
                catch { }
            }
        }

        public enum eIndexOption
        {
            AddOrRebuild,
            Delete
        }

        /// <summary>
        /// One file's document: every property becomes a Field of the same name, and IndexAssis
        /// sets the unused ones to empty strings.
        /// </summary>
        public class cIndexDataObject
        {
            public string id { get; set; }
            public string code { get; set; }
            public string termText { get; set; }
            public string searchText { get; set; }
            public string storeText { get; set; }
        }
    }
}
