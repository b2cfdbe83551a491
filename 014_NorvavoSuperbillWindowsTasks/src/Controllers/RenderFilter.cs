/*
 * Rewrites [[image[path]]] placeholders in text. Each distinct placeholder becomes a temp file
 * path, a base64 PNG data URI, or a web address built from the file name. The first two options
 * copy the embedded resource named by the path into a temp file through ResourceLoader.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class RenderFilter
    {
        /// <summary>
        /// The constructor is private because only the static methods are used.
        /// </summary>
        private RenderFilter() { }

        private static string TransformImages(string data, bool toBase64String)
        {
            string resultantData = data;
            // Group 1 captures the text between the inner brackets. For example,
            // [[image[Images.logo.png]]] yields Images.logo.png.
            Regex imageEX = new Regex(@"\[\[image\[([^\]]*)\]\]\]");
            MatchCollection imageMC = imageEX.Matches(resultantData);

            Dictionary<string, string> transformed = new Dictionary<string, string>();
            foreach (Match imageMatch in imageMC)
            {
                string imgTag = imageMatch.Value;
                // String.Replace swaps every occurrence at once, so a repeated placeholder is
                // skipped after its first match. Each distinct placeholder still gets its own temp
                // file, registered under the empty key.
                if (!transformed.ContainsKey(imgTag))
                {
                    string imageFile = imageMatch.Groups[1].Value;
                    string imageFileName = ResourceLoader.GetTempResourceFile(imageFile);
                    if (toBase64String)
                    {
                        resultantData = resultantData.Replace(imgTag, GetBase64String(imageFileName));
                    }
                    else
                    {
                        resultantData = resultantData.Replace(imgTag, imageFileName);
                    }
                    transformed.Add(imgTag, imgTag);
                }
            }

            return resultantData;
        }

        public static string TransformImagesHtml5(string data)
        {
            return TransformImages(data, true);
        }

        public static string TransformImages(string data)
        {
            return TransformImages(data, false);
        }

        private static string GetBase64String(string imageFileName)
        {
            var bytes = File.ReadAllBytes(imageFileName);
            // The MIME type is always image/png, whatever the file actually contains.
            return string.Format("data:image/png;base64, {0}", Convert.ToBase64String(bytes));
        }

        public static string TransformImagesOnWeb(string data)
        {
            Regex imageEX = new Regex(@"\[\[image\[([^\]]*)\]\]\]");
            MatchCollection imageMC = imageEX.Matches(data);

            Dictionary<string, string> transformed = new Dictionary<string, string>();
            foreach (Match imageMatch in imageMC)
            {
                string imgTag = imageMatch.Value;
                if (!transformed.ContainsKey(imgTag))
                {
                    string imagePath = imageMatch.Groups[1].Value;

                    // Keeps only the last two dot-separated parts, so Images.Icons.logo.png
                    // becomes logo.png. The path needs at least one dot. With none, the index
                    // Length - 2 is -1 and an IndexOutOfRangeException is thrown.
                    string[] imagePaths = imagePath.Split(new char[] { '.' });

                    var onlyFileNameWithExtension = $"{imagePaths[imagePaths.Length - 2]}.{imagePaths[imagePaths.Length - 1]}"; //get only file name with extension

                    string webImagePath = $"https://static.example/pmstatic/img/client-dashboard/{onlyFileNameWithExtension}";

                    data = data.Replace(imgTag, webImagePath);
                    transformed.Add(imgTag, imgTag);
                }
            }

            return data;
        }
    }
}
