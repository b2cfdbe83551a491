/*
 * Reads embedded resources from the assembly as XML documents, icons, bitmaps or raw bytes, and
 * copies them into temp files. Temp files from GetTempResourceFile and GetTempFileName are
 * recorded under a caller-chosen key, empty by default, in a static dictionary. ClearFiles(key)
 * deletes that key's files, and the finalizer of a static instance deletes whatever remains when
 * the runtime finalizes it. The icon, bitmap, image and XML-path loaders report failures through
 * ExceptionHandler and return null, while LoadDataFromResource returns an empty array instead.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Xml;
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class ResourceLoader
    {
        /// <summary>
        /// Uses the caller's assembly rather than this one, with the name Namespace.Data.name built
        /// from the given type. Exceptions are not caught here.
        /// </summary>
        public static XmlDocument LoadDocumentFromResource(Type type, string name)
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            XmlTextReader textReader = new XmlTextReader(assembly.GetManifestResourceStream(type.Namespace + ".Data." + name));

            XmlDocument document = new XmlDocument();
            document.Load(textReader);
            return document;
        }

        public static Icon LoadIconFromResourceAsIcon(string name)
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // The resource name is the assembly name, then .Icons., then the name, then .ico.
                return new Icon(assembly.GetManifestResourceStream(assembly.GetName().Name + ".Icons." + name + ".ico"));
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException("Sorry, there was an error loading the icon \"" + name + "\".", exception);
                return null;
            }
        }

        public static Icon GetSizedIcon(Icon icon, int size)
        {
            // Icon picks the image in the source icon closest to size by size pixels.
            return new Icon(icon, size, size);
        }

        public static Bitmap LoadBitmapFromResource(string name)
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                return new Bitmap(assembly.GetManifestResourceStream(assembly.GetName().Name + ".Bitmaps." + name + ".bmp"));
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException("Sorry, there was an error loading the image \"" + name + "\".", exception);
                return null;
            }
        }

        public static Bitmap LoadImageFromResource(string nameSpace)
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // nameSpace is the resource path below the assembly name, including its extension,
                // for example Images.logo.png.
                return new Bitmap(assembly.GetManifestResourceStream(assembly.GetName().Name + "." + nameSpace));
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException("Sorry, there was an error loading the image \"" + nameSpace + "\".", exception);
                return null;
            }
        }

        public static XmlDocument LoadXmlDocumentFromResource(string path)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                Assembly assembly = Assembly.GetExecutingAssembly();
                XmlTextReader textReader = new XmlTextReader(assembly.GetManifestResourceStream(assembly.GetName().Name + "." + path));
                document.Load(textReader);
                return document;
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException("Sorry, there was an error loading the internal document from \"" + path + "\".", exception);
                return null;
            }
        }

        public static byte[] LoadDataFromResource(string path)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string assemblyName = assembly.GetName().Name + "." + path;

            // Start with a 0-length buffer.
            byte[] buffer = new byte[0] { };
            // GetManifestResourceStream returns null for an unknown name, and using tolerates
            // null. In that case the method reports the error silently and returns the empty
            // buffer.
            using (Stream stream = assembly.GetManifestResourceStream(assemblyName))
            {
                if (stream != null)
                {
                    using (BinaryReader reader = new BinaryReader(stream))
                    {
                        // The stream length is cast to int, so the whole resource is read in one
                        // call.
                        int length = (int)stream.Length;
                        buffer = reader.ReadBytes(length);
                    }
                }
                else
                {
                    string err = string.Format("Couldn't load resource '{0}' ", assemblyName);
                    ExceptionHandler.HandleExceptionSilent(new ApplicationException(err));
                }
            }
            return buffer;
        }

        public static string GetTempResourceFile(string path)
        {
            return GetTempResourceFile("", path, "");
        }

        public static string GetTempResourceFile(string path, string extension)
        {
            return GetTempResourceFile("", path, extension);
        }


        /// <summary>
        /// Creates a temp file through TempFolder.Global and writes the resource bytes into it,
        /// writing nothing if the resource is missing. The path is registered under key so that
        /// ClearFiles(key) can delete it later.
        /// </summary>
        public static string GetTempResourceFile(string key, string path, string extension)
        {
            string temp = TempFolder.Global.GetTempFileName(extension);
            using (BinaryWriter writer = new BinaryWriter(File.OpenWrite(temp)))
            {
                writer.Write(LoadDataFromResource(path));
            }
            AddAllocatedFile(key, temp);
            return temp;
        }

        public static string GetTempFileName()
        {
            return GetTempFileName("", "");
        }

        public static string GetTempFileName(string extension)
        {
            return GetTempFileName("", extension);
        }

        public static string GetTempFileName(string key, string extension)
        {
            string temp = TempFolder.Global.GetTempFileName(extension);
            AddAllocatedFile(key, temp);
            return temp;
        }

        /// <summary>
        /// Maps each key to the temp paths allocated under it. The empty key collects the files
        /// from the overloads that take no key.
        /// </summary>
        private static Dictionary<string, List<string>> _allocatedFiles = new Dictionary<string, List<string>>();
        private static object _allocatedFilesLock = new object();
        private static void AddAllocatedFile(string key, string file)
        {
            if (!_allocatedFiles.ContainsKey(key))
            {
                _allocatedFiles.Add(key, new List<string>());
            }
            // A path already recorded under the same key is skipped, so it appears once in that
            // key's list.
            if (!_allocatedFiles[key].Contains(file))
            {
                _allocatedFiles[key].Add(file);
            }
        }

        public static void ClearFiles(string key)
        {
            if (_allocatedFiles.ContainsKey(key))
            {
                List<string> files = _allocatedFiles[key];
                // The entry is removed before the files are deleted, so a second call with the
                // same key does nothing.
                _allocatedFiles.Remove(key);
                ClearFiles(files);
            }
        }

        private static void ClearFiles(List<string> files)
        {
            foreach (string file in files)
            {
                try
                {
                    // Delete failures are swallowed, and the path is not retried.
                    File.Delete(file);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// This instance is kept so its finalizer runs. That finalizer deletes every recorded file
        /// under all keys when the runtime finalizes the instance.
        /// </summary>
        static ResourceLoader _this = new ResourceLoader();

        ~ResourceLoader()
        {
            foreach (List<string> files in _allocatedFiles.Values)
            {
                ClearFiles(files);
                files.Clear();
            }
            _allocatedFiles.Clear();
        }
    }
}
