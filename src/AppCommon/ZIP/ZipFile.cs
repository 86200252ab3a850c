/*
 * Opens a zip file for reading and enumerates its entries in the archive's order, wrapping each in
 * a ZipEntry only as enumeration reaches it. The archive owns the file stream opened in Read, so
 * Dispose closes both, and entries must be used before then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace AppCommon.ZIP
{
    /// <summary>
    /// zip压缩包，按包内顺序列出其中的项
    /// </summary>
    public class ZipFile : IEnumerable<ZipEntry>, IDisposable
    {
        private readonly ZipArchive _archive;

        private ZipFile(ZipArchive archive)
        {
            _archive = archive;
        }

        /// <summary>
        /// 打开zip压缩包
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public static ZipFile Read(string fileName)
        {
            // The file stays open for reading until Dispose; a missing file throws from
            // File.OpenRead.
            return new ZipFile(new ZipArchive(File.OpenRead(fileName), ZipArchiveMode.Read));
        }

        public IEnumerator<ZipEntry> GetEnumerator()
        {
            foreach (ZipArchiveEntry entry in _archive.Entries)
            {
                yield return new ZipEntry(entry);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// 关闭压缩包文件
        /// </summary>
        public void Dispose()
        {
            _archive.Dispose();
        }
    }
}
