/*
 * Answers a client's download by building a zip in memory, either of every configuration file or
 * of one plug-in's folder. It then sends the zip as raw bytes or as Base64 text.
 */
using System;
using System.IO;
using System.Web;
using Galbenia.Web.Framework.Plugins;
using Galbenia.Web.Script;
using ICSharpCode.SharpZipLib.Zip;

namespace Galbenia.Web.Framework.UI
{
    /// <summary>
    /// "_FW/UI/XapDownload.gspx": Kind=Config serves the client's configuration as a zip
    /// (Client.config and each plug-in's configuration, each entry dated by its last change);
    /// Kind=Plugin&amp;Name=... serves a plug-in's assemblies as a zip. With Type=Text the zip is
    /// sent as Base64 text, for the client's synchronous download.
    /// </summary>
    public class XapDownload : FileContent
    {
        public override void Initialize()
        {
            base.Initialize();

            string kind = Request.QueryString["Kind"];
            // The zip is buffered so it can be sent in either form once the zip stream has closed.
            MemoryStream zip = new MemoryStream();
            using (ZipOutputStream zipStream = new ZipOutputStream(zip))
            {
                // Disposing the zip stream writes the zip's directory; without this it would also
                // close the MemoryStream that WriteTo reads below.
                zipStream.IsStreamOwner = false;
                if (kind == "Config")
                {
                    foreach (string file in ClientPluginManager.GetConfigFiles())
                    {
                        AddEntry(zipStream, file, ClientPluginManager.GetLastModifiedTime(file));
                    }
                }
                else if (kind == "Plugin")
                {
                    string name = Request.QueryString["Name"];
                    // Null for a name with a path separator or a leading dot, so Name cannot point
                    // outside ClientBin.
                    string dir = ClientPluginManager.GetPluginDirectory(name);
                    if (dir == null || !Directory.Exists(dir))
                    {
                        // A missing Name arrives here as null and gets the same 404.
                        throw new HttpException(404, string.Format("没有插件“{0}”", name));
                    }
                    foreach (string file in Directory.GetFiles(dir))
                    {
                        // Plug-in files carry their own write times, while config entries carry
                        // the later time of the config and its assemblies.
                        AddEntry(zipStream, file, File.GetLastWriteTime(file));
                    }
                }
                else
                {
                    // Any other Kind, including none, is answered with 400.
                    throw new HttpException(400, string.Format("不支持的下载类型“{0}”", kind));
                }
            }

            if (Request.QueryString["Type"] == "Text")
            {
                Response.ContentType = "text/plain";
                // Base64 takes 4 characters per 3 bytes, so a 30,000-byte zip becomes 40,000
                // characters.
                Response.Write(Convert.ToBase64String(zip.ToArray()));
            }
            else
            {
                Response.ContentType = "application/x-zip-compressed";
                zip.WriteTo(Response.OutputStream);
            }
            End();
        }

        private static void AddEntry(ZipOutputStream zipStream, string file, DateTime time)
        {
            // Only the file name is stored, so the zip is flat.
            ZipEntry entry = new ZipEntry(Path.GetFileName(file));
            entry.DateTime = time;
            zipStream.PutNextEntry(entry);
            byte[] bytes = File.ReadAllBytes(file);
            zipStream.Write(bytes, 0, bytes.Length);
            zipStream.CloseEntry();
        }
    }
}
