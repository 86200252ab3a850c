/*
 * Wraps one entry of an archive opened by ZipFile, giving its stored path and extracting it to
 * that same path relative to the process's current directory. It reads through the archive, so
 * Extract must run before the ZipFile is disposed.
 */
using System.IO;
using System.IO.Compression;

namespace AppCommon.ZIP
{
    /// <summary>
    /// zip压缩包中的一项
    /// </summary>
    public class ZipEntry
    {
        private readonly ZipArchiveEntry _entry;

        internal ZipEntry(ZipArchiveEntry entry)
        {
            _entry = entry;
        }

        /// <summary>
        /// 包内路径，文件夹以“/”结尾
        /// </summary>
        public string FileName
        {
            get { return _entry.FullName; }
        }

        /// <summary>
        /// 提取到当前目录下的同名路径，缺少的上级文件夹一并创建
        /// </summary>
        public void Extract()
        {
            // For sub/b.txt this creates sub first; for a.txt the directory part is empty, so
            // nothing is created. File.Create replaces any existing file.
            string dir = Path.GetDirectoryName(FileName);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            using (Stream source = _entry.Open())
            using (FileStream target = File.Create(FileName))
            {
                source.CopyTo(target);
            }
        }
    }
}
