using System;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace Galbenia.Web.UI.Silverlight
{
    /// <summary>
    /// Receives the files the client uploads and keeps their names in the session, where the
    /// service that handles them next reads them (ReceivedFilenames). The files are saved under
    /// data/upload/&lt;session&gt;/ of the web application.
    /// </summary>
    public static class MultiFileReceiver
    {
        const string SessionKey = "__MultiFileReceiver";

        /// <summary>The full paths of the files received in this session, in the order they came.</summary>
        public static string[] ReceivedFilenames
        {
            get
            {
                HttpContext context = HttpContext.Current;
                List<string> files = context == null || context.Session == null ? null : context.Session[SessionKey] as List<string>;
                return files == null ? new string[0] : files.ToArray();
            }
        }

        /// <summary>Saves the request's posted files and adds them to the session's received files; the first
        /// file of an upload ("first" in the address) starts the list again.</summary>
        public static void Receive(HttpContext context)
        {
            List<string> files = context.Session[SessionKey] as List<string>;
            if (files == null || context.Request.QueryString["first"] != null)
            {
                files = new List<string>();
                context.Session[SessionKey] = files;
            }
            string folder = Folder(context);
            Directory.CreateDirectory(folder);
            for (int i = 0; i < context.Request.Files.Count; i++)
            {
                HttpPostedFile posted = context.Request.Files[i];
                string file = Path.Combine(folder, Path.GetFileName(posted.FileName));
                posted.SaveAs(file);
                files.Add(file);
            }
        }

        /// <summary>Deletes a file that an upload of this session left; a path outside this session's folder is left alone.</summary>
        public static void DeleteReceived(string filename)
        {
            HttpContext context = HttpContext.Current;
            if (context == null || context.Session == null) return;
            if (string.Equals(Path.GetDirectoryName(Path.GetFullPath(filename)), Path.GetFullPath(Folder(context)), StringComparison.OrdinalIgnoreCase))
                File.Delete(filename);
        }

        /// <summary>Forgets the received files; deleteFiles also deletes them from the disk.</summary>
        public static void Cleanup(bool deleteFiles)
        {
            HttpContext context = HttpContext.Current;
            if (context == null || context.Session == null) return;
            List<string> files = context.Session[SessionKey] as List<string>;
            context.Session.Remove(SessionKey);
            if (files == null || !deleteFiles) return;
            foreach (string file in files)
            {
                if (File.Exists(file)) File.Delete(file);
            }
        }

        /// <summary>The folder where this session's uploads are saved.</summary>
        static string Folder(HttpContext context)
        {
            return Path.Combine(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), "upload"), context.Session.SessionID);
        }
    }
}
