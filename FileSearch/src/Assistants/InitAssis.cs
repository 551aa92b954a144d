/*
 * Prepares the program's run folder. For each of three libraries missing beside the executable, it
 * decodes a base64 string held in a field and writes the bytes out as that file. It then makes
 * sure an IndexStore folder and a config folder exist, each holding an empty history.ini. A
 * separate helper turns a file into a base64 string, the form those fields hold.
 */
using System;
using elriNex;
using System.IO;
namespace FileSearch.Assistants
{
    /// <summary>
    /// 软件初始化程序
    /// </summary>
    internal partial class InitAssis
    {
        /// <summary>
        /// 初始化软件运行环境
        /// </summary>
        public void mSoftInit()
        {
            // 获取当前程序运行目录
            string runningPath = AppDomain.CurrentDomain.BaseDirectory;

            // 软件程序集，检查运行依赖库是否已经存在
            string str_path;
            // 检查是否存在 elriNex.dll 文件
            str_path = runningPath + "elriNex.dll";
            // A library file that already exists is left untouched, so it is never overwritten.
            if (!File.Exists(str_path))
            {
                // File.Create makes the file, or truncates an existing one, and the using block
                // closes it before the next library is checked.
                using (FileStream fs = File.Create(str_path))
                {
                    byte[] bytes = Convert.FromBase64String(dll_elriNex_str);
                    fs.Write(bytes, 0, bytes.Length);
                }
            }
            // 检查是否存在 Newtonsoft.Json.dll 文件
            str_path = runningPath + "Newtonsoft.Json.dll";
            if (!File.Exists(str_path))
            {
                using (FileStream fs = File.Create(str_path))
                {
                    byte[] bytes = Convert.FromBase64String(dll_Json_str);
                    fs.Write(bytes, 0, bytes.Length);
                }
            }
            // 检查是否存在 Lucene.Net.dll 文件
            str_path = runningPath + "Lucene.Net.dll";
            if (!File.Exists(str_path))
            {
                using (FileStream fs = File.Create(str_path))
                {
                    byte[] bytes = Convert.FromBase64String(dll_Lucene_str);
                    fs.Write(bytes, 0, bytes.Length);
                }
            }

            // 检查 IndexStore 目录是否存在
            string storePath = runningPath + "\\IndexStore";
            if (!Directory.Exists(storePath))
            {
                cMethods.mCreateDir(storePath);
            }
            // 创建历史记录文件
            if (!File.Exists(storePath + "\\history.ini"))
            {
                // File.Create returns an open stream, and Dispose closes it at once so the new
                // empty file is not left locked.
                File.Create(storePath + "\\history.ini").Dispose();
            }

            // 检查配置文件目录是否存在
            string configPath = AppDomain.CurrentDomain.BaseDirectory + "\\config";
            if (!Directory.Exists(configPath))
            {
                cMethods.mCreateDir(configPath);
            }

            // 检查历史记录文件是否存在，不存在则创建，记录查询文件历史
            if (!File.Exists(configPath + "\\history.ini"))
            {
                File.Create(configPath + "\\history.ini").Dispose();
            }
        }

        /// <summary>
        /// 读取文件到 base64 字符串
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public string mReadToString(string path)
        {
            string ds = "";
            using (FileStream fs = File.OpenRead(path))
            {
                long len = fs.Length;
                // Only files under 100 MiB (104857600 bytes) are encoded; any larger file yields
                // the empty string set above.
                if (fs.Length < 104857600)
                {
                    byte[] bytes = new byte[len];
                    // The cast to int is in range because the check above keeps len below
                    // 104857600.
                    fs.Read(bytes, 0, (int)len);
                    ds = Convert.ToBase64String(bytes);
                }
            }
            // Base64 grows data by a third, so a 3-byte file becomes 4 characters.
            return ds;
        }

        /// <summary>
        /// elriNex.dll 的 base64 值
        /// </summary>
        private string dll_elriNex_str;

        /// <summary>
        /// Newtonsoft.Json.dll 的 base64 值
        /// </summary>
        private string dll_Json_str;

        /// <summary>
        /// Lucene.Net.dll 的 base64 值
        /// </summary>
        private string dll_Lucene_str;
    }
}
