/*
 * Converts between ADO.NET data and a single-quoted, JSON-like text in which keys and values are
 * both wrapped in single quotes. The writers (mTableToJson overloads, mReaderToJson) lowercase
 * column names and pass every value through mUrlEncodeOnce before wrapping it in quotes. The
 * readers (mJsonReader, mSingleJsonReader) pull 'key':'value' pairs back out with regular
 * expressions and return the values exactly as found, with no decoding. Two mToLong overloads give
 * lenient integer conversion with a fallback value.
 */
using System;
using System.Data;
using System.Web; //这句话必须加上 
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
namespace elriNex
{
    /// <summary>
    /// TextHelper文本操作帮助类
    /// </summary>
    public class TextHelper
    {
        private static int validate = LicenseGuard.mValidate();
      
        #region json辅助方法
        /// <summary>
        /// json格式解析成树形结构
        /// </summary>
        /// <param name="json_str">json格式字符</param>
        /// <returns>树形结构</returns>
        public static List<Dictionary<string, string>> mJsonReader(string json_str)
        {
            List<Dictionary<string, string>> _list = new List<Dictionary<string, string>>();
            Dictionary<string, string> _dic = null;
            //：正则表达式，用于匹配第一级花括号内的字符，因为布局xml中花括号情况只有两种情况即1）{'a':'b','c':'d'}；2）{{'a':'b','c':'d'}{'e':'f','g':'h'}}；
            string _rule0 = @"\{\s?('[^']+?'\s?:\s?'[^']*?'\s?,\s?)*?('[^']+?'\s?:\s?'[^']*?')\s?\}";
            Regex _regex0 = new Regex(_rule0);//创建regex对象
            MatchCollection _match0 = _regex0.Matches(json_str, 0);//返回匹配结果
            //：正则表达式，用于匹配下方正则表达式内的字符，主要是查找key-value这种相对简单的情况；
            string _rule1 = @"'[^']+?'\s?:\s?'[^']*?'";
            Regex _regex1 = null;//创建regex对象
            MatchCollection _match1 = null;//返回匹配结果
            //：正则表达式，用于匹配key或value的名称，其中第3行变量用于存储key，第4行变量用于存储value
            string _rule2 = @"'[^']*?'";
            Regex _regex2 = null;//创建regex对象
            MatchCollection _match2 = null;//返回匹配结果
            string _match_text2_key = "";
            string _match_text2_value = "";

            // Each brace group becomes one dictionary, in the order the groups appear in the
            // input. Input with no matching group yields an empty list.
            foreach (var m0 in _match0)
            {
                _regex1 = new Regex(_rule1);//创建regex对象
                _match1 = _regex1.Matches(m0.ToString());//返回匹配结果
                _dic = new Dictionary<string, string>();
                foreach (var m1 in _match1)
                {
                    _regex2 = new Regex(_rule2);//创建regex对象
                    _match2 = _regex2.Matches(m1.ToString());//返回匹配结果
                    // Within "'a' : 'b'" the quoted-text pattern finds 'a' and then 'b'. Matches
                    // never overlap, so the colon between them is skipped. Trim then removes the
                    // quotes.
                    _match_text2_key = _match2[0].ToString().Trim('\'');
                    _match_text2_value = _match2[1].ToString().Trim('\'');
                    // Keys are never empty here because the pair pattern needs at least one
                    // character between the quotes. When a key repeats, the first value is kept
                    // and later ones are ignored.
                    if (!string.IsNullOrEmpty(_match_text2_key) && !_dic.ContainsKey(_match_text2_key))
                    {
                        _dic.Add(_match_text2_key, _match_text2_value);
                    }

                }
                // A brace group adds a dictionary even if every pair in it was skipped.
                _list.Add(_dic);
            }
            return _list;
        }
        /// <summary>
        /// json转化为字典
        /// </summary>
        /// <param name="json_str">json字符串</param>
        /// <returns>字典</returns>
        public static Dictionary<string, string> mSingleJsonReader(string json_str)
        {
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            //：正则表达式，用于匹配下方正则表达式内的字符，主要是查找key-value这种相对简单的情况；
            string _rule1 = @"'[^']+?'\s?:\s?'[^']*?'";
            Regex _regex1 = new Regex(_rule1);//创建regex对象
            // Scans the whole string for pairs and ignores braces, so pairs from several objects
            // end up in one dictionary. For a repeated key, the first value wins.
            MatchCollection _match1 = _regex1.Matches(json_str);
            MatchCollection _match2 = null;//返回匹配结果
            string _rule2 = @"'[^']*?'";
            string _match_text_2_key = "";
            string _match_text_2_value = "";
            foreach (var m1 in _match1)
            {
                _regex1 = new Regex(_rule2);//创建regex对象
                _match2 = _regex1.Matches(m1.ToString());//返回匹配结果
                _match_text_2_key = _match2[0].ToString().Trim('\'');
                _match_text_2_value = _match2[1].ToString().Trim('\'');
                if (!string.IsNullOrEmpty(_match_text_2_key) && !_dic.ContainsKey(_match_text_2_key))
                {
                    _dic.Add(_match_text_2_key, _match_text_2_value);
                }
            }

            return _dic;
        }
        /// <summary>
        /// 将datatable转化为json文本
        /// </summary>
        /// <param name="dt">datatable</param>
        /// <returns>json文本</returns>
        public static string mTableToJson(DataTable dt)
        {
            StringBuilder _builder = new StringBuilder();
            DataColumnCollection _dc = dt.Columns;
            foreach (DataRow _dr in dt.Rows)
            {
                _builder.Append("{");
                foreach (DataColumn _column in _dc)
                {
                    // URL-encoding the value keeps characters such as commas, colons and spaces
                    // from breaking the quoted format. A DBNull cell writes an empty string.
                    _builder.Append("'" + _column.ColumnName.ToLower() + "':'" + mUrlEncodeOnce(_dr[_column.ColumnName].ToString()) + "',");
                }
                // Drops the comma after the last pair of the row.
                _builder.Remove(_builder.Length - 1, 1);
                _builder.Append("},");
            }
            // Every object is followed by a comma, and TrimEnd removes the final one. A table with
            // no rows returns an empty string, not "[]".
            return _builder.Length > 0 ? ("[" + _builder.ToString().TrimEnd(',') + "]") : "";
        }
        /// <summary>
        /// 将datatable转化为json文本，重载mTableToJson方法，增加string[] colNames参数
        /// </summary>
        /// <param name="dt">datatable</param>
        /// <param name="colNames">指定需要输出的列名称</param>
        /// <returns>json文本</returns>
        public static string mTableToJson(DataTable dt, string[] colNames)
        {
            StringBuilder _builder = new StringBuilder();
            DataColumnCollection _dc = dt.Columns;
            string _column_name = "";
            foreach (DataRow _dr in dt.Rows)
            {
                _builder.Append("{");
                foreach (DataColumn _column in _dc)
                {
                    _column_name = _column.ColumnName.ToLower();
                    // The column name is lowercased before this case-sensitive Contains, so
                    // colNames must hold lowercase names. For example, {"id"} on columns ID and
                    // Name outputs only {'id':'…'}.
                    if (colNames.Contains(_column_name))
                    {
                        _builder.Append("'" + _column_name + "':'" + mUrlEncodeOnce(_dr[_column.ColumnName].ToString()) + "',");
                    }
                }
                // The comma check is needed because a row may have no selected columns. In that
                // case the row is written as {}.
                if (_builder[_builder.Length - 1] == ',') _builder.Remove(_builder.Length - 1, 1);
                _builder.Append("},");
            }
            return _builder.Length > 0 ? ("[" + _builder.ToString().TrimEnd(',') + "]") : "";
        }
        /// <summary>
        /// 将datatable转化为json文本，重载mTableToJson方法，增加string[] colNames、string sortFieldName、string sortFieldValues三个参数
        /// </summary>
        /// <param name="dt">datatable</param>
        /// <param name="colNames">指定需要输出的列名称</param>
        /// <param name="sortFieldName">排序字段名称</param>
        /// <param name="sortFieldValues">排序字段内容</param>
        /// <returns>json文本</returns>
        public static string mTableToJson(DataTable dt, string[] colNames, string sortFieldName, string[] sortFieldValues)
        {
            StringBuilder _builder = new StringBuilder();
            DataColumnCollection _dc = dt.Columns;
            string _column_name = "";
            DataRow[] _drs;
            // Output is grouped by the order of sortFieldValues. For {"b","a"}, rows whose field
            // equals b come first, then rows equal to a. A value listed twice emits its rows
            // twice, and rows matching no value are left out.
            foreach (var value in sortFieldValues)
            {
                // Builds a DataTable.Select filter of the form field='value'. Embedded single
                // quotes are doubled, and a null value becomes an empty string.
                _drs = dt.Select(sortFieldName + "='" + (value ?? "").Replace("'", "''") + "'");
                foreach (DataRow _dr in _drs)
                {
                    _builder.Append("{");
                    foreach (DataColumn _column in _dc)
                    {
                        _column_name = _column.ColumnName.ToLower();
                        if (colNames.Contains(_column_name))
                        {
                            _builder.Append("'" + _column_name + "':'" + mUrlEncodeOnce(_dr[_column.ColumnName].ToString()) + "',");
                        }
                    }
                    if (_builder[_builder.Length - 1] == ',') _builder.Remove(_builder.Length - 1, 1);
                    _builder.Append("},");
                }
            }
            return _builder.Length > 0 ? ("[" + _builder.ToString().TrimEnd(',') + "]") : "";
        }
        /// <summary>
        /// webapi方法转json格式字符串
        /// </summary>
        /// <param name="sdr">sqldatareader接收webapi的数据流</param>
        /// <returns>json格式文本</returns>
        public static string mReaderToJson(SqlDataReader sdr)
        {

            string _json = "";
            for (int i = 0; i < sdr.FieldCount; i++)
            {
                // Reads only the reader's current row, so the caller must already have called Read
                // successfully. The result is a single object, not an array.
                _json += "'" + sdr.GetName(i).ToLower() + "':'" + mUrlEncodeOnce(sdr[i].ToString()) + "',";
            }
            // A reader with zero fields returns an empty string instead of "{}".
            _json = _json == "" ? "" : "{" + _json.TrimEnd(',') + "}";
            return _json;
        }
        /// <summary>
        /// 调用HttpUtility.UrlEncode和replace进行URL编码
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string mUrlEncodeOnce(string s)
        {
            if (s == null) { return null; }
            // UrlEncode turns spaces into '+'. A literal '+' in the input is already encoded as
            // %2b, so this replacement affects only spaces. For example, "a b+c" becomes
            // "a%20b%2bc".
            return  HttpUtility.UrlEncode(s).Replace("+", "%20");
        }
        /// <summary>
        /// 调用HttpUtility.UrlEncode和replace进行URL编码
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string mUrlEncodeTwice(string s)
        {
            if (s == null) { return null; }
            // The second pass encodes the '%' signs from the first pass. For example, "a b"
            // becomes "a%20b" and then "a%2520b", which needs decoding twice.
            return HttpUtility.UrlEncode(HttpUtility.UrlEncode(s).Replace("+", "%20")).Replace("+", "%20");
        }
        #endregion

        /// <summary>
        /// 强制转换为long类型
        /// </summary>
        /// <param name="num">需转换的对象</param>
        /// <param name="other">转换失败时的替代值，为空时为"0"</param>
        /// <returns></returns>
        public static string mToLong(object num, string other)
        {
            // Only an exactly empty fallback becomes "0"; a null fallback stays null.
            if (other == string.Empty) { other = "0"; }
            if (num == null || num.ToString() == string.Empty || num == DBNull.Value) { return other; }
            long _out_val;
            if (long.TryParse(num.ToString(), out _out_val))
            {
                // Returns the original text, not the parsed number, so the input's formatting is
                // kept. Text beyond the long range fails to parse and returns the fallback.
                return num.ToString();
            }
            else
            {
                return other;
            }
        }
        /// <summary>
        /// 强制转换为long类型
        /// </summary>
        /// <param name="num">需转换的对象</param>
        /// <param name="other">转换失败时的替代值</param>
        /// <returns></returns>
        public static long mToLong(object num, long other)
        {
            // Null, an empty string and DBNull all return the fallback without attempting a parse.
            if (num == null || num.ToString() == string.Empty || num == DBNull.Value) { return other; }
            long _out_val;
            if (long.TryParse(num.ToString(), out _out_val))
            {
                // Values outside the long range, decimals such as "1.5" and non-numeric text all
                // fail TryParse and fall through to the fallback.
                return _out_val;
            }
            else
            {
                return other;
            }
        }
    }
}
