using System;
using System.IO;

namespace FileSearch.Utility
{
    /// <summary>
    /// 固定配置
    /// </summary>
    internal static class FixConfig
    {
        /// <summary>
        /// 索引库目录（程序目录下的 IndexStore，由 InitAssis 创建）
        /// </summary>
        public static string IndexLibraryDirectory
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IndexStore"); }
        }
    }
}
