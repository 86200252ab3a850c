/*
 * Computes the MD5 digest of a file's whole contents, read as a stream, and returns it as
 * lowercase hexadecimal text.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace AppCommon
{
    /// <summary>
    /// 哈希值计算
    /// </summary>
    public class MyHash
    {
        /// <summary>
        /// 计算文件的MD5值（32位小写十六进制，与md5sum相同）
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public string MD5File(string fileName)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = File.OpenRead(fileName))
            {
                // BitConverter writes dash-joined pairs such as AB-01; dropping the dashes and
                // lowering gives ab01, or 32 characters for the 16-byte digest.
                return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
