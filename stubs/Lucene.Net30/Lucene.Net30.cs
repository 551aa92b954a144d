// 替身（stand-in）：Lucene.Net 3.0.3 在本处无法获取。此文件只提供 FileSearch 的 IndexCore 与
// SearchCore 所调用的 3.0 类型和成员（保持 3.0 的命名空间），每个调用都交给 Lucene.Net 4.8.0-beta00018 完成。
extern alias lucene48;

using System;
using L = lucene48::Lucene.Net;

namespace Lucene.Net.Util
{
    /// <summary>
    /// 3.0 的版本号
    /// </summary>
    public enum Version
    {
        LUCENE_30
    }
}

namespace Lucene.Net.Analysis
{
    /// <summary>
    /// 分析器基类，包装 4.8 的分析器
    /// </summary>
    public abstract class Analyzer : IDisposable
    {
        internal L.Analysis.Analyzer kAnalyzer;

        public void Dispose()
        {
            kAnalyzer.Dispose();
        }
    }

    /// <summary>
    /// 只按空白切分的分析器
    /// </summary>
    public class WhitespaceAnalyzer : Analyzer
    {
        public WhitespaceAnalyzer()
        {
            kAnalyzer = new L.Analysis.Core.WhitespaceAnalyzer(L.Util.LuceneVersion.LUCENE_30);
        }
    }

    /// <summary>
    /// 按字段选择分析器，未登记的字段使用默认分析器
    /// </summary>
    public class PerFieldAnalyzerWrapper : Analyzer
    {
        private System.Collections.Generic.Dictionary<string, L.Analysis.Analyzer> kFieldAnalyzers =
            new System.Collections.Generic.Dictionary<string, L.Analysis.Analyzer>();

        public PerFieldAnalyzerWrapper(Analyzer pDefaultAnalyzer)
        {
            kAnalyzer = new L.Analysis.Miscellaneous.PerFieldAnalyzerWrapper(pDefaultAnalyzer.kAnalyzer, kFieldAnalyzers);
        }

        public void AddAnalyzer(string pFieldName, Analyzer pAnalyzer)
        {
            kFieldAnalyzers[pFieldName] = pAnalyzer.kAnalyzer;
        }
    }
}

namespace Lucene.Net.Analysis.Standard
{
    /// <summary>
    /// 标准分析器
    /// </summary>
    public class StandardAnalyzer : Analyzer
    {
        public StandardAnalyzer(Lucene.Net.Util.Version pVersion)
        {
            kAnalyzer = new L.Analysis.Standard.StandardAnalyzer(L.Util.LuceneVersion.LUCENE_30);
        }
    }
}

namespace Lucene.Net.Store
{
    /// <summary>
    /// 索引目录
    /// </summary>
    public abstract class Directory : IDisposable
    {
        internal L.Store.Directory kDirectory;

        public void ClearLock(string pName)
        {
            kDirectory.ClearLock(pName);
        }

        public string GetLockId()
        {
            return kDirectory.GetLockID();
        }

        public void Dispose()
        {
            kDirectory.Dispose();
        }
    }

    /// <summary>
    /// 文件系统上的索引目录
    /// </summary>
    public class FSDirectory : Directory
    {
        public static FSDirectory Open(string pPath)
        {
            return new FSDirectory { kDirectory = L.Store.FSDirectory.Open(pPath) };
        }
    }
}

namespace Lucene.Net.Documents
{
    /// <summary>
    /// 文档
    /// </summary>
    public class Document
    {
        internal L.Documents.Document kDocument = new L.Documents.Document();

        public void Add(Field pField)
        {
            kDocument.Add(pField.kField);
        }

        public string Get(string pName)
        {
            return kDocument.Get(pName);
        }
    }

    /// <summary>
    /// 字段
    /// </summary>
    public class Field
    {
        public enum Store { YES, NO }
        public enum Index { ANALYZED, NOT_ANALYZED }
        public enum TermVector { NO }

        internal L.Documents.Field kField;

        public Field(string pName, string pValue, Store pStore, Index pIndex, TermVector pTermVector)
        {
            kField = new L.Documents.Field(pName, pValue,
                pStore == Store.YES ? L.Documents.Field.Store.YES : L.Documents.Field.Store.NO,
                pIndex == Index.ANALYZED ? L.Documents.Field.Index.ANALYZED : L.Documents.Field.Index.NOT_ANALYZED,
                L.Documents.Field.TermVector.NO);
        }
    }
}

namespace Lucene.Net.Index
{
    using Lucene.Net.Analysis;
    using Lucene.Net.Documents;

    /// <summary>
    /// 词项
    /// </summary>
    public class Term
    {
        internal L.Index.Term kTerm;

        public Term(string pField, string pText)
        {
            kTerm = new L.Index.Term(pField, pText);
        }
    }

    /// <summary>
    /// 索引读取器（只用于判断索引是否存在）
    /// </summary>
    public abstract class IndexReader
    {
        public static bool IndexExists(Lucene.Net.Store.Directory pDirectory)
        {
            return L.Index.DirectoryReader.IndexExists(pDirectory.kDirectory);
        }
    }

    /// <summary>
    /// 索引写入器
    /// </summary>
    public class IndexWriter : IDisposable
    {
        /// <summary>
        /// 字段长度上限；4.8 不再截断字段
        /// </summary>
        public sealed class MaxFieldLength
        {
            public static readonly MaxFieldLength UNLIMITED = new MaxFieldLength();
        }

        private L.Index.IndexWriter kWriter;

        public IndexWriter(Lucene.Net.Store.Directory pDirectory, Analyzer pAnalyzer, bool pCreate, MaxFieldLength pMaxFieldLength)
        {
            var config = new L.Index.IndexWriterConfig(L.Util.LuceneVersion.LUCENE_48, pAnalyzer.kAnalyzer);
            config.OpenMode = pCreate ? L.Index.OpenMode.CREATE : L.Index.OpenMode.APPEND;
            kWriter = new L.Index.IndexWriter(pDirectory.kDirectory, config);
        }

        public void DeleteDocuments(Term pTerm)
        {
            kWriter.DeleteDocuments(pTerm.kTerm);
        }

        public void AddDocument(Document pDocument)
        {
            kWriter.AddDocument(pDocument.kDocument);
        }

        public void Optimize()
        {
            kWriter.ForceMerge(1);
        }

        public void Commit()
        {
            kWriter.Commit();
        }

        public void Dispose()
        {
            kWriter.Dispose();
        }
    }
}

namespace Lucene.Net.Search
{
    /// <summary>
    /// 查询
    /// </summary>
    public class Query
    {
        internal L.Search.Query kQuery;
    }

    /// <summary>
    /// 一条命中
    /// </summary>
    public class ScoreDoc
    {
        /// <summary>
        /// Here ScoreDoc carries only the document number, whereas Lucene.Net 3.0's ScoreDoc also
        /// exposes Score and its TopDocs also exposes TotalHits.
        /// </summary>
        public int Doc { get; internal set; }
    }

    /// <summary>
    /// 命中结果
    /// </summary>
    public class TopDocs
    {
        public ScoreDoc[] ScoreDocs { get; internal set; }
    }

    /// <summary>
    /// 索引搜索器，释放时关闭所打开的读取器
    /// </summary>
    public class IndexSearcher : IDisposable
    {
        private L.Index.DirectoryReader kReader;
        private L.Search.IndexSearcher kSearcher;

        /// <summary>
        /// pReadOnly is ignored and the reader is always read-only, whereas Lucene.Net 3.0 opens a
        /// reader that can delete documents when pReadOnly is false.
        /// </summary>
        public IndexSearcher(Lucene.Net.Store.Directory pDirectory, bool pReadOnly)
        {
            kReader = L.Index.DirectoryReader.Open(pDirectory.kDirectory);
            kSearcher = new L.Search.IndexSearcher(kReader);
        }

        public TopDocs Search(Query pQuery, int pCount)
        {
            L.Search.ScoreDoc[] hits = kSearcher.Search(pQuery.kQuery, pCount).ScoreDocs;
            ScoreDoc[] docs = new ScoreDoc[hits.Length];
            for (int i = 0; i < hits.Length; i++)
            {
                docs[i] = new ScoreDoc { Doc = hits[i].Doc };
            }
            return new TopDocs { ScoreDocs = docs };
        }

        public Lucene.Net.Documents.Document Doc(int pDoc)
        {
            return new Lucene.Net.Documents.Document { kDocument = kSearcher.Doc(pDoc) };
        }

        public void Dispose()
        {
            kReader.Dispose();
        }
    }
}

namespace Lucene.Net.QueryParsers
{
    using Lucene.Net.Analysis;
    using Lucene.Net.Search;

    /// <summary>
    /// 经典查询语法解析器
    /// </summary>
    public class QueryParser
    {
        private L.QueryParsers.Classic.QueryParser kParser;

        public QueryParser(Lucene.Net.Util.Version pVersion, string pField, Analyzer pAnalyzer)
        {
            kParser = new L.QueryParsers.Classic.QueryParser(L.Util.LuceneVersion.LUCENE_30, pField, pAnalyzer.kAnalyzer);
        }

        public Query Parse(string pQuery)
        {
            return new Query { kQuery = kParser.Parse(pQuery) };
        }
    }
}
