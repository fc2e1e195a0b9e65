/*
 * Extracts a zip stream into a folder with SharpZipLib, creating folders as needed. The
 * three-argument overload calls the progress overload with no callback. Each entry's resolved path
 * is checked against the target root before anything is written. Entries outside the root are
 * skipped but still counted, so progress ends at (Count, Count). The caller's stream is left open.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace CLeopardZip
{
    /// <summary>
    /// Unzips (optionally password-protected) archives. Throws on a bad zip.
    /// </summary>
    public static class ZipHelper
    {
        public static void UnZip(Stream stream, string dir, string password)
        {
            UnZip(stream, dir, password, null);
        }

        /// <summary>
        /// progress gets (entries done, entries in the zip) after each entry. Entries that would
        /// land outside dir are skipped.
        /// </summary>
        public static void UnZip(Stream stream, string dir, string password, Action<long, long> progress)
        {
            // The root ends in exactly one separator so the prefix check matches whole folder
            // names: with root "/out/", "/outer/x" fails, while a bare "/out" would match it.
            string root = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            using (ZipFile zip = new ZipFile(stream))
            {
                // Disposing the ZipFile then leaves the caller's stream open, since the caller
                // owns it.
                zip.IsStreamOwner = false;
                zip.Password = password;
                long done = 0;
                foreach (ZipEntry entry in zip)
                {
                    // GetFullPath resolves "..", so an entry "../a.txt" resolves outside the root
                    // and fails the check.
                    string path = Path.GetFullPath(Path.Combine(root, entry.Name));
                    if (path.StartsWith(root, StringComparison.Ordinal))
                    {
                        if (entry.IsDirectory)
                        {
                            Directory.CreateDirectory(path);
                        }
                        else if (entry.IsFile)
                        {
                            // A file entry can come before its folder entry, so the parent folder
                            // is created here.
                            Directory.CreateDirectory(Path.GetDirectoryName(path));
                            using (Stream input = zip.GetInputStream(entry))
                            using (FileStream output = File.Create(path))
                            {
                                input.CopyTo(output);
                            }
                        }
                    }
                    // Counted even when the entry was skipped, so the progress total is always
                    // reached.
                    done++;
                    if (progress != null) progress(done, zip.Count);
                }
            }
        }
    }
}
