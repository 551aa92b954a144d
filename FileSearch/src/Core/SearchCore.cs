/*
 * Runs a keyword query against the searchText field of the index and returns the decoded ids of at
 * most the 100 best hits. Any failure, such as a missing index or a keyword that QueryParser
 * rejects, is only logged. The caller then gets an empty or partial list instead of an exception.
 */
using FileSearch.Utility;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;
using Lucene.Net.Store;
using System;
using System.Collections.Generic;
using System.Web;

namespace FileSearch.Core
{
    internal class SearchCore
    {
        /// <summary>
        /// 接口
        /// </summary>
        /// <param name="keyword"></param>
        public List<string> Search(string keyword)
        {
            List<string> ids = new List<string>();
            Lucene.Net.Store.Directory directory = null;
            IndexSearcher searcher = null;
            Analyzer analyzer = null;

            try
            {
                directory = FSDirectory.Open(FixConfig.IndexLibraryDirectory);
                searcher = new IndexSearcher(directory, true);
                analyzer = new StandardAnalyzer(Lucene.Net.Util.Version.LUCENE_30);
                // Uses the same StandardAnalyzer as indexing, so the keyword is lowercased and
                // split the same way as the indexed paths; query syntax such as AND or wildcards
                // is honoured.
                QueryParser parser = new QueryParser(Lucene.Net.Util.Version.LUCENE_30,"searchText", analyzer);
                Query query = parser.Parse(keyword);

                TopDocs docs = searcher.Search(query, 100);
                foreach (ScoreDoc item in docs.ScoreDocs)
                {
                    // Ids were url-encoded when indexed; a hit without an id is skipped.
                    string id = searcher.Doc(item.Doc).Get("id");
                    if (!string.IsNullOrEmpty(id))
                        ids.Add(HttpUtility.UrlDecode(id));
                }
            }
            catch(Exception ex)
            {
                LogHandler.mLogRecord("程序异常，详细：" + ex.Message);
            }
            finally
            {
                // Each dispose is guarded, so a null left by an early failure is ignored.
                try
                {
                    analyzer.Dispose();
                }
                catch { }

                try
                {
                    searcher.Dispose();
                }
                catch { }

                try
                {
                    directory.Dispose();
                }
                catch { }
            }
            return ids;
        }
    }
}
