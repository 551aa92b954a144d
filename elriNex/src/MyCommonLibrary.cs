using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace elriNex
{
    /// <summary>
    /// 公共方法类
    /// </summary>
    public sealed class cMethods
    {
        //当无法确认调用该类时，该静态字段做检测之用（禁止在该类中使用该字段）
        private static int validate = LicenseGuard.mValidate();

        #region Text文件处理
        #region 将字符串写进文件

        /// <summary>
        /// 将字符串附加到文件末尾
        /// </summary>
        /// <param name="pFilePath">要写入的文件路径。</param>
        /// <param name="pNeedNewline">是否需要换行</param>
        /// <param name="pStr">要写入的字符串。</param>
        public static void mAppendTextToFile(string pFilePath, bool pNeedNewline, string pStr)
        {
            // Writes in UTF-8 append mode, creating the file if it is missing. When pNeedNewline
            // is true, Environment.NewLine follows pStr.
            mTextWriter(pFilePath, true, pNeedNewline, pStr, Encoding.UTF8);
        }

        /// <summary>
        /// 将字符串以指定方式写入文件
        /// </summary>
        /// <param name="pFilePath">要写入的文件路径。</param>
        /// <param name="pNeedNewline">是否需要换行</param>
        /// <param name="pStr">要写入的字符串。</param>
        /// <param name="pEncoding">字符编码</param>
        public static void mAppendTextToFile(string pFilePath, bool pNeedNewline, string pStr, Encoding pEncoding)
        {
            // Uses the same append path as the UTF-8 overload, with an encoding the caller
            // chooses.
            mTextWriter(pFilePath, true, pNeedNewline, pStr, pEncoding);
        }

        /// <summary>
        /// 将字符串写入到某文件中
        /// </summary>
        /// <param name="pFilePath">要写入的文件路径。</param>
        /// <param name="pStr">要写入的字符串。</param>
        public static void mWriteTextToFile(string pFilePath, string pStr)
        {
            // Uses overwrite mode: an existing file is truncated and then holds only pStr, with no
            // trailing newline.
            mTextWriter(pFilePath, false, false, pStr, Encoding.UTF8);
        }

        /// <summary>
        /// 将字符串按照指定方式写入到某文件中
        /// </summary>
        /// <param name="pFilePath">要写入的文件路径。</param>
        /// <param name="pStr">要写入的字符串。</param>
        /// <param name="pEncoding">字符编码</param>
        public static void mWriteTextToFile(string pFilePath, string pStr, Encoding pEncoding)
        {
            // Overwrites like the UTF-8 overload, but encodes pStr with pEncoding.
            mTextWriter(pFilePath, false, false, pStr, pEncoding);
        }

        /// <summary>
        /// 将字符串按照指定的方式写入到某文件
        /// </summary>
        /// <param name="pFilePath">要写入的文件路径。</param>
        /// <param name="pIsAppendMode">是否以追加方式写入</param>
        /// <param name="pNeedNewline">是否需要换行</param>
        /// <param name="pStr">要写入的字符串。</param>
        /// <param name="pEncoding">字符编码</param>
        private static void mTextWriter(string pFilePath, bool pIsAppendMode, bool pNeedNewline, string pStr, Encoding pEncoding)
        {
            // Any failure, from creating the folder, opening the file or writing, is rethrown as a
            // plain Exception. Its message is prefixed to the original message, and the original
            // exception is kept as InnerException.
            try
            {
                //这里考虑到在系统各种文件夹例如Config中可能存放的应用程序级别的配置文件不存在的情况 
                string path = System.IO.Path.GetDirectoryName(pFilePath);
                // Creating the whole missing folder chain first lets StreamWriter create the file
                // inside a folder that did not exist yet; without it the constructor would throw
                // DirectoryNotFoundException.
                DirectoryInfo di = new DirectoryInfo(path);
                if (!di.Exists)
                {
                    di.Create();
                }
                // When pIsAppendMode is true the writer adds to the end of an existing file. When
                // it is false the file is truncated. The using block disposes the writer even if
                // Write throws.
                using (StreamWriter sw = new System.IO.StreamWriter(pFilePath, pIsAppendMode, pEncoding))
                {
                    // Write leaves the file ending exactly with pStr, while WriteLine adds a line
                    // terminator after it.
                    if (!pNeedNewline)
                    {
                        sw.Write(pStr);
                    }
                    else
                    {
                        sw.WriteLine(pStr);
                    }
                    sw.Close();
                } //end using 
            }
            catch (System.Exception exc)
            {
                throw new System.Exception("将字符串写入文件时出错了," + exc.Message, exc);
            }
        }//end method 
        #endregion

        #region 读取字符串
        /// <summary>
        /// 从某文件中读取字符串（UTF8编码）
        /// </summary>
        /// <param name="pFilePath">文件的绝对路径。</param>
        /// <returns>一个字符串</returns>
        public static string mReadTextFromFile(string pFilePath)
        {
            // Stays null only when an exception occurs, and that exception is rethrown, so a
            // caller receives either the whole file text or an exception.
            string lCharacterStr = null;
            StreamReader streamReader = null;
            try
            {
                //这里考虑到在系统各种文件夹例如Config中可能存放的应用程序级别的配置文件不存在的情况 
                string path = Path.GetDirectoryName(pFilePath);
                DirectoryInfo di = new DirectoryInfo(path);
                // The folder is created even for a read. If the file itself is absent, the reader
                // constructor then throws FileNotFoundException, which the catch wraps.
                if (!di.Exists)
                {
                    di.Create();
                }
                // This constructor decodes as UTF-8 but still detects a byte-order mark at the
                // start of the file and follows it.
                streamReader = new StreamReader(pFilePath, System.Text.Encoding.UTF8);
                lCharacterStr = streamReader.ReadToEnd();
            }
            catch (System.Exception exc)
            {
                throw new System.Exception("将字符串写入文件时出错了," + exc.Message, exc);
            }
            finally
            {
                #region 关闭和释放资源
                // The reader is null when its constructor failed, so only a reader that was
                // actually opened gets closed, whether the read succeeded or threw.
                if (streamReader != null)
                {
                    streamReader.Close();
                    streamReader.Dispose();
                } 
                #endregion
            }//end finally
            return lCharacterStr;
        }//end method 

        /// <summary>
        ///  从某文件中读取字符串
        /// </summary>
        /// <param name="pFilePath">文件的绝对路径。</param>
        /// <param name="pEncoding">字符编码</param>
        /// <returns>一个字符串</returns>
        public static string mReadTextFromFile(string pFilePath, Encoding pEncoding)
        {
            // Works like the UTF-8 overload above, except that pEncoding decides how bytes become
            // text when no byte-order mark is present.
            string lCharacterStr = null;
            StreamReader streamReader = null;
            try
            {
                //这里考虑到在系统各种文件夹例如Config中可能存放的应用程序级别的配置文件不存在的情况 
                string path = Path.GetDirectoryName(pFilePath);
                DirectoryInfo di = new DirectoryInfo(path);
                if (!di.Exists)
                {
                    di.Create();
                }
                streamReader = new StreamReader(pFilePath, pEncoding);
                lCharacterStr = streamReader.ReadToEnd();
            }
            catch (System.Exception exc)
            {
                throw new System.Exception("将字符串写入文件时出错了," + exc.Message, exc);
            }
            finally
            {
                #region 关闭和释放资源
                if (streamReader != null)
                {
                    streamReader.Close();
                    streamReader.Dispose();
                }
                #endregion
            }//end finally
            return lCharacterStr;
        }//end method 
        #endregion 
        #endregion

        #region 文件或目录处理
        /// <summary>
        /// 获得文件夹大小
        /// </summary>
        /// <param name="pDirPath"></param>
        /// <returns></returns>
        public static long mGetDirectoryLength(string pDirPath)
        {
            // Adds up the byte lengths of the files directly in pDirPath and then adds the
            // recursive total of each subfolder. For example, files of 100 and 50 bytes plus a
            // subfolder holding one 30-byte file give 180.
            long lLength = 0;
            try
            {
                // A path that does not exist, including null, gives 0 instead of an exception.
                if (!Directory.Exists(pDirPath))
                {
                    return 0;
                }
                else
                {
                    System.IO.DirectoryInfo di = new DirectoryInfo(pDirPath);
                    foreach (FileInfo fi in di.GetFiles())
                    {
                        lLength += fi.Length;
                    }
                    DirectoryInfo[] dis = di.GetDirectories();
                    if (dis.Length > 0)
                    {
                        for (int i = 0; i < dis.Length; i++)
                        {
                            // Each recursive call has its own catch. A subfolder that cannot be
                            // read adds 0, and its siblings are still counted.
                            lLength += mGetDirectoryLength(dis[i].FullName);
                        }
                    }
                }
            }
            catch
            {
                // Any exception at this level, such as access denied while listing, discards this
                // level's partial sum and reports 0.
                lLength = 0;
            }
            return lLength;
        }//end method 

        /// <summary>
        /// 创建目录
        /// </summary>
        /// <param name="path"></param>
        public static void mCreateDir(string path)
        {
            // Both separator styles are normalized to '/', so "a\b/c" splits into "a", "b" and
            // "c". The loop then checks "a/", "a/b/" and "a/b/c/" in turn and creates each one
            // that is missing.
            path = path.Replace("\\", "/");
            string[] subPath = path.Split('/');
            string tempPath = "";
            foreach (var dirName in subPath)
            {
                // Prefixes are built cumulatively with a trailing slash. A rooted input such as
                // "/x" gives "/" and then "/x/", and "C:/d" gives "C:/" and then "C:/d/".
                tempPath = tempPath + dirName + "/";
                if (!Directory.Exists(tempPath))
                {
                    System.IO.Directory.CreateDirectory(tempPath);
                }
            }
        } 
        #endregion

        #region 字符串处理
        /// <summary>
        /// 取字符串 
        /// </summary>
        /// <param name="str">不限长度的字符串</param>
        /// <param name="MaxConfine">文本长度上限</param>
        /// <param name="from">从第几位开始截取</param>
        /// <param name="count">向后取几位</param>
        /// <returns></returns>
        public static string mSubstring(string str, int MaxConfine, int from, int count)
        {
            string strResult = "";
            // Strings longer than MaxConfine are cut to the from/count slice; shorter or equal
            // ones come back whole. For example, "abcdefgh" with MaxConfine 5, from 0 and count 3
            // gives "abc", while "abcd" is returned unchanged. Substring throws
            // ArgumentOutOfRangeException when from + count exceeds the length, and a null str
            // throws NullReferenceException.
            if (str.Length > MaxConfine)
            {
                strResult = str.Substring(from, count);
            }
            else
            {
                strResult = str;
            }
            return strResult;
        }

        /// <summary>
        /// Turns each flat {...} object found in pJson into one dictionary. For example,
        /// "[{'a':'1', 'b':'2'},{'c':'3'}]" gives two dictionaries, {a:1, b:2} and {c:3}. Only
        /// single-quoted keys and values are recognized, so double-quoted, numeric or nested
        /// members do not match.
        /// </summary>
        public static List<Dictionary<string, string>> mJsonRead(string pJson)
        {
            List<Dictionary<string, string>> lLd = new List<Dictionary<string, string>>();
            Dictionary<string, string> lAdic = null;

            // Matches a brace pair that encloses one or more 'key':'value' pairs separated by
            // commas. \s? allows at most one whitespace character around each brace, colon or
            // comma. A key needs at least one character, a value may be empty, and neither may
            // contain an apostrophe.
            string pattern = @"\{\s?('[^']+?'\s?:\s?'[^']*?'\s?,\s?)*?('[^']+?'\s?:\s?'[^']*?')\s?\}";
            Regex regex = new Regex(pattern);
            MatchCollection matches = regex.Matches(pJson,0);
            
            string _Pattern = "";
            Regex _Regex = null;
            MatchCollection _Matches = null;

            string _Patternr = "";
            Regex _Regexr = null;
            MatchCollection _Matchesr=null;
            string Key = "";
            string Value = "";
            foreach (object _i in matches)
            {
                #region 获取单个Json中所有属性和值
                // The same pair pattern, applied inside each matched object to extract its members
                // in order.
                _Pattern = @"'[^']+?'\s?:\s?'[^']*?'";
                _Regex = new Regex(_Pattern);
                _Matches = _Regex.Matches(_i.ToString());


                lAdic = new Dictionary<string, string>();

                foreach (Object _o in _Matches)
                {
                    // Inside one pair, the first quoted token is the key and the second is the
                    // value. For example, "'a' : '1'" gives tokens "'a'" and "'1'".
                    _Patternr = @"'[^']*?'";

                    _Regexr = new Regex(_Patternr);
                    _Matchesr = _Regexr.Matches(_o.ToString());

                    // Trim('\'') removes the surrounding quotes, turning "'a'" into a.
                    Key = _Matchesr[0].ToString().Trim('\'');
                    Value = _Matchesr[1].ToString().Trim('\'');

                    // When a key appears more than once, the first value is kept and later ones
                    // are ignored. The pair pattern already requires a key of at least one
                    // character.
                    if (!string.IsNullOrEmpty(Key) && !lAdic.ContainsKey(Key))
                    {
                        lAdic.Add(Key, Value);
                    }
                }
                // Each object's dictionary holds at least one entry, because the outer pattern
                // requires at least one pair.
                lLd.Add(lAdic);
                #endregion
            }
            return lLd;
        }//end method 

        /// <summary>
        /// Collects every 'key':'value' pair anywhere in pJsonStr, ignoring braces. Pairs from
        /// several objects therefore merge into one dictionary, where the first occurrence of a key
        /// wins. Input with no matching pairs gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, string> mReadSingJson(string pJsonStr)
        {
            Dictionary<string, string> lResult = new Dictionary<string, string>();
            string _Pattern = @"'[^']+?'\s?:\s?'[^']*?'";
            Regex _Regex = new Regex(_Pattern);
            MatchCollection _Matches = _Regex.Matches(pJsonStr);

            string _Patternr = "";
            Regex _Regexr = null;
            MatchCollection _Matchesr = null;
            string Key = "";
            string Value = "";
            foreach (Object _o in _Matches)
            {
                _Patternr = @"'[^']*?'";

                _Regexr = new Regex(_Patternr);
                _Matchesr = _Regexr.Matches(_o.ToString());

                Key = _Matchesr[0].ToString().Trim('\'');
                Value = _Matchesr[1].ToString().Trim('\'');

                if (!string.IsNullOrEmpty(Key) && !lResult.ContainsKey(Key))
                {
                    lResult.Add(Key, Value);
                }
            }
            return lResult;
        }//end method 
        #endregion


        #region DES加密解密
        /// <summary>
        /// Each DES method casts the first eight characters to bytes to form the 8-byte key. The
        /// cast keeps only the low byte of each character, and a string shorter than eight
        /// characters throws IndexOutOfRangeException, which the callers' catch blocks absorb.
        /// </summary>
        private static String kKeyString = "CHANGEME";    //8位字符串，否则报错
        /// <summary>
        /// The 8-byte initialization vector, matching the DES block size, shared by encryption and
        /// decryption. Both sides must use the same key and vector for a round trip to succeed.
        /// </summary>
        private static byte[] kVector = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };

        /// <summary>
        /// DES加密字符串
        /// </summary>
        /// <param name="str">待加密字符串</param>
        /// <returns></returns>
        public static string mDESstringJiaMi(string str)
        {
            #region code
            // On any exception the input is returned unchanged. For example, a null str makes
            // GetBytes throw, so null comes back.
            try
            {
                //注意此处Key为8位值
                byte[] Key ={
                            (byte)kKeyString[0],(byte)kKeyString[1],(byte)kKeyString[2],(byte)kKeyString[3],
                            (byte)kKeyString[4],(byte)kKeyString[5],(byte)kKeyString[6],(byte)kKeyString[7]
                           };
                
                byte[] inputByteArray = Encoding.UTF8.GetBytes(str);
                MemoryStream ms = new MemoryStream();
                //这是 mDESstringJiaMi 操作的对象
                DESCryptoServiceProvider symmetricAlgorithm = new DESCryptoServiceProvider();
                //这些行定义 CryptoStream 和释放所有相关资源
                CryptoStream csEncrypt = new CryptoStream(ms,
                 symmetricAlgorithm.CreateEncryptor(Key, kVector), CryptoStreamMode.Write);
                // Encryption uses the provider's default mode and padding, which are CBC and
                // PKCS7.
                csEncrypt.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock writes the last, padded block, so the output is always padded up
                // to the next multiple of 8 bytes. A 5-byte input becomes 8 bytes (12 Base64
                // characters), and an 8-byte input becomes 16 bytes (24 characters). Without this
                // call the final block would be missing from ms.
                csEncrypt.FlushFinalBlock();
                // The buffer is read with ToArray before ms is closed.
                var result = Convert.ToBase64String(ms.ToArray());
                ms.Close();
                return result;
            }
            catch
            {
                return str;
            }
            #endregion
        }//end method 

        /// <summary>
        /// DES解密字符串
        /// </summary>
        /// <param name="str">待解密字符串</param>
        /// <returns></returns>
        public static string mDESstringJieMi(string str)
        {
            try
            {
                byte[] Key = new byte[]{
                (byte)kKeyString[0],(byte)kKeyString[1],(byte)kKeyString[2],(byte)kKeyString[3],
                (byte)kKeyString[4],(byte)kKeyString[5],(byte)kKeyString[6],(byte)kKeyString[7]
               };
                //把密文转为字节数组形 
                Byte[] inputByteArray = Convert.FromBase64String(str);
             
                using (MemoryStream ms = new MemoryStream())
                {
                  //这些操作使用的对象
                  DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                  //这些行定义CryptoStream 和释放所有相关资源
                  CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(Key, kVector), CryptoStreamMode.Write);
                  cs.Write(inputByteArray, 0, inputByteArray.Length);
                  // A wrong key or vector, or a ciphertext whose length is not a multiple of 8,
                  // fails at the padding check here with CryptographicException, and the input
                  // string comes back unchanged.
                  cs.FlushFinalBlock();
                  // Decodes with UTF-8 to mirror mDESstringJiaMi, so
                  // mDESstringJieMi(mDESstringJiaMi(s)) returns s for any non-null s.
                  string result = Encoding.UTF8.GetString(ms.ToArray());
                  ms.Close();
                  return result;
                }
                
            }
            catch
            {
                return str;
            }
        }//end method 

        /// <summary>
        /// DES加密文件
        /// </summary>
        /// <param name="sourceFilePath">待加密文件路径</param>
        /// <param name="productFilePath">加密产物文件路径</param>
        /// <returns></returns>
        public static bool mDESfileJiaMi(string sourceFilePath, string productFilePath)
        {
            #region Code
            try
            {
                byte[] Key ={
                (byte)kKeyString[0],(byte)kKeyString[1],(byte)kKeyString[2],(byte)kKeyString[3],
                (byte)kKeyString[4],(byte)kKeyString[5],(byte)kKeyString[6],(byte)kKeyString[7]
               };
                // A missing source file throws FileNotFoundException here, and the method returns
                // false.
                FileStream sourceFile = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read);
                if (!File.Exists(productFilePath))
                {
                    File.Create(productFilePath).Close();
                };

                FileStream productFile = new FileStream(productFilePath, FileMode.OpenOrCreate, FileAccess.Write);
                // Truncates any earlier content, so no leftover bytes from a longer previous file
                // remain after the new ciphertext.
                productFile.SetLength(0);
                long fileLength = sourceFile.Length;
                int bufferLength = 512; //设一个读取BUFFER的长度
                long currentPosition = 0;
                byte[] buffer = new byte[bufferLength];    //建立读取文件缓冲区
                var des = new DESCryptoServiceProvider();
                CryptoStream cs = new CryptoStream(productFile, des.CreateEncryptor(Key, kVector), CryptoStreamMode.Write);

                // Copies the file in 512-byte chunks. A 1300-byte file is read as 512, 512 and 276
                // bytes, and after padding the output is 1304 bytes.
                while (currentPosition < fileLength)
                {
                    var r = sourceFile.Read(buffer, 0, bufferLength);
                    cs.Write(buffer, 0, r);
                    currentPosition += r;
                }
                sourceFile.Close();
                // Closing the CryptoStream writes the final padded block and also closes
                // productFile underneath it. It must happen after the loop, or the last block is
                // never written.
                cs.Close();
                productFile.Close();
                return true;
            }
            catch
            {
                // Any failure, including one from opening either file, is reported only as false.
                return false;
            }
            #endregion
        }//end method 

        /// <summary>
        /// Des解密文件
        /// </summary>
        /// <param name="sourceFilePath">待解密文件路径</param>
        /// <param name="productFilePath">解密产物保存路径</param>
        /// <returns></returns>
        public static bool mDESfileJieMi(string sourceFilePath, string productFilePath)
        {
            try
            {
                byte[] Key ={
                (byte)kKeyString[0],(byte)kKeyString[1],(byte)kKeyString[2],(byte)kKeyString[3],
                (byte)kKeyString[4],(byte)kKeyString[5],(byte)kKeyString[6],(byte)kKeyString[7]
               };
                // Decryption works like mDESfileJiaMi, but the transform is a decryptor, so the
                // output is the original bytes with the padding removed.
                FileStream sourceFile = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read);
                if (!File.Exists(productFilePath))
                {
                    File.Create(productFilePath).Close();
                };

                FileStream productFile = new FileStream(productFilePath, FileMode.OpenOrCreate, FileAccess.Write);
                productFile.SetLength(0);
                long fileLength = sourceFile.Length;
                int bufferLength = 512; //设一个读取BUFFER的长度
                long currentPosition = 0;
                byte[] buffer = new byte[bufferLength];    //建立读取文件缓冲区

                var des = new DESCryptoServiceProvider();
                CryptoStream cs = new CryptoStream(productFile, des.CreateDecryptor(Key, kVector), CryptoStreamMode.Write);
                while (currentPosition < fileLength)
                {
                    var r = sourceFile.Read(buffer, 0, bufferLength);
                    cs.Write(buffer, 0, r);
                    currentPosition += r;
                }
                sourceFile.Close();
                // Here the final block is checked. A wrong key or a source length that is not a
                // multiple of 8 throws CryptographicException, and the method returns false.
                cs.Close();
                productFile.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }//end method 
        #endregion

        #region MD5字符串加密
        /// <summary>
        /// MD5加密字符串（返回Base64结果）
        /// </summary>
        /// <param name="str">待加密字符串</param>
        /// <returns></returns>
        public static string mMD5stringJiaMi(string str)
        {
            // Gives the 16-byte MD5 digest of the UTF-8 bytes as Base64, which is always 24
            // characters ending in "==".
            string result = null;
            try
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] inputByteArray = Encoding.UTF8.GetBytes(str);
                byte[] result_inputByteArray = md5.ComputeHash(inputByteArray);
                result = Convert.ToBase64String(result_inputByteArray);
            }
            catch (System.Exception exc)
            {
                result = null;
                // A null str makes GetBytes throw, and the exception is wrapped with a fixed
                // message and the original kept as InnerException.
                throw new System.Exception("汤逊公共类-M002-程序异常，详细：对一个字符串进行MD5加密时出错了！", exc);
            }
            return result;
        }//end method 

        /// <summary>
        /// MD5加密字符串（返回32位小写字符串结果）
        /// </summary>
        /// <param name="str">待加密字符串</param>
        /// <returns></returns>
        public static string Md5Hash32(string str)
        {
            // Gives the same MD5 digest as mMD5stringJiaMi, written as 32 lowercase hex
            // characters. Any exception, for example from a null str, gives null.
            string result = null;
            try
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] inputByteArray = Encoding.UTF8.GetBytes(str);
                byte[] result_inputByteArray = md5.ComputeHash(inputByteArray);
                string _result = "";
                string _temp = "";
                foreach (byte b in result_inputByteArray)
                {
                    // "x" gives one or two hex digits, so single digits are padded with a leading
                    // zero. For example, byte 0x0a gives "a", which becomes "0a", and each of the
                    // 16 bytes then adds exactly two characters.
                    _temp = b.ToString("x");

                    _result = _result + (_temp.Length > 1 ? _temp : "0" + _temp);
                }

                result = _result == "" ? null : _result;
            }
            catch
            {
                result = null;
            }
            return result;
        }//end method 

        /// <summary>
        /// MD5将Base64结果转换成32位小写字符串结果
        /// </summary>
        /// <param name="pBase64String">Base64字符串</param>
        /// <returns></returns>
        public static string Base64ToMd5Hex(string pBase64String)
        {
            // Hex-encodes any Base64 payload the same way as Md5Hash32. Passing it the result of
            // mMD5stringJiaMi(s) therefore gives Md5Hash32(s).
            string result = null;
            try
            {
                byte[] result_inputByteArray = Convert.FromBase64String(pBase64String);
                string _result = "";
                string _temp = "";
                foreach (byte b in result_inputByteArray)
                {
                    _temp = b.ToString("x");

                    _result = _result + (_temp.Length > 1 ? _temp : "0" + _temp);
                }
                result = _result;
            }
            catch (System.Exception exc)
            {
                result = null;
                // Invalid Base64 throws FormatException, which is rethrown with the same message.
                throw new System.Exception(exc.Message, exc);
            }
            return result;
        }//end method 
        #endregion

        /// <summary>
        /// Unicode编码
        /// </summary>
        /// <param name="pStr"></param>
        /// <returns></returns>
        public static string mUnicodeEncode(string pStr)
        {
            string lResult = null;
            try
            {
                if (!string.IsNullOrEmpty(pStr))
                {
                    for (int i = 0; i < pStr.Length; i++)
                    {
                        lResult += @"\u" + ((int)pStr[i]).ToString("x");
                    }
                }
            }
            catch
            {
                lResult = null;
            }
            return lResult;
        }

        /// <summary>
        /// Unicode解码
        /// </summary>
        /// <param name="pStr"></param>
        /// <returns></returns>
        public static string mUnicodeDecode(string pStr)
        {
            string lResult = null;
            try
            {
                string outStr = "";
                if (!string.IsNullOrEmpty(pStr))
                {
                    // All backslashes are removed and the text is split on every 'u'. Any text
                    // before the first 'u' is dropped, and each later piece must be entirely hex.
                    string Str = pStr.Replace("\\", "");
                    string[] strlist = Str.Split('u');
                    try
                    {
                        for (int i = 1; i < strlist.Length; i++)
                        {
                            outStr = outStr + (char)int.Parse(strlist[i], System.Globalization.NumberStyles.HexNumber);
                        }

                    }
                    catch (FormatException)
                    {
                        // A piece that is not valid hex, such as "zz", makes the whole result
                        // null.
                        outStr = null;
                    }
                }
                // A null or empty input gives "" here, not null.
                lResult = outStr; 
            }
            catch
            {
                lResult = null;
            }
            return lResult;
        }
    }//end class 公共方法类

    /// <summary>
    /// 时间验证类，时间到期后将不可用
    /// </summary>
    internal sealed class LicenseGuard
    {
        /// <summary>
        /// Compares the local clock with a fixed cutoff date and throws once the clock is past it;
        /// otherwise it returns 1. Both helper classes store this result in a static field, so the
        /// check runs when each class's static fields are initialized.
        /// </summary>
        public static int mValidate()
        {
            System.DateTime myTime = new System.DateTime(2016, 11, 30);
            if (System.DateTime.Now > myTime)
            {
                throw new System.Exception("Sorry,the permit of labrary elriNex has been overdue!");
            }
            return 1;
        }//end method 
    }//end class
}
