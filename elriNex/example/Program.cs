/*
 * Iterates the dictionaries that TextHelper.mJsonReader yields for args[0]. With no argument,
 * args[0] throws IndexOutOfRangeException before anything is printed.
 */
using System;

namespace elriNex.Example
{
    /// <summary>
    /// 示例：读取第一个参数中的json文本，逐行输出 key=value
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            foreach (var dic in TextHelper.mJsonReader(args[0]))
            {
                foreach (var pair in dic)
                {
                    Console.WriteLine(pair.Key + "=" + pair.Value);
                }
            }
        }
    }
}
