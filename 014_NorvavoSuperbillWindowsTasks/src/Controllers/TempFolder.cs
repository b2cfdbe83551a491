using System;
using System.IO;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// A folder of its own under the user's temp folder for files the program writes to open or
    /// print; Dispose deletes it with its files. Global is the folder shared by the whole run.
    /// </summary>
    public class TempFolder : IDisposable
    {
        private static TempFolder _global;
        private static readonly object _globalLock = new object();
        private readonly string _path;

        public TempFolder(string name)
        {
            _path = Path.Combine(Path.Combine(Path.GetTempPath(), "Norvavo"), name);
            Directory.CreateDirectory(_path);
        }

        public static TempFolder Global
        {
            get
            {
                lock (_globalLock)
                {
                    if (_global == null)
                    {
                        _global = new TempFolder("Global-" + System.Diagnostics.Process.GetCurrentProcess().Id);
                    }
                    return _global;
                }
            }
        }

        /// <summary>
        /// A new, unused file name in the folder with the given extension (with or without its dot).
        /// </summary>
        public string GetTempFileName(string extension)
        {
            string ext = string.IsNullOrEmpty(extension) ? string.Empty : "." + extension.TrimStart('.');
            Directory.CreateDirectory(_path);
            return Path.Combine(_path, Guid.NewGuid().ToString("N") + ext);
        }

        /// <summary>
        /// A path in the folder that keeps the file's own name (without any folder it came with).
        /// </summary>
        public string GetTempFileUsingFileName(string fileName)
        {
            Directory.CreateDirectory(_path);
            return Path.Combine(_path, Path.GetFileName(fileName));
        }

        /// <summary>
        /// Deletes the folder; a file still held open by another program is left behind.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (Directory.Exists(_path))
                {
                    Directory.Delete(_path, true);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            lock (_globalLock)
            {
                if (ReferenceEquals(this, _global))
                {
                    _global = null;
                }
            }
        }
    }
}
