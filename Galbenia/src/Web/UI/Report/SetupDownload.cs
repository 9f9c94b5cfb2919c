/*
 * Sends a print setup executable from the application's setup folder as a download. A query flag
 * picks the file, and a missing file yields HTTP 404. Otherwise the response gets attachment
 * headers, the exact length and the file body, and then ends.
 */
using System;
using System.Web;

namespace Galbenia.Web.UI.Report
{
    public class SetupDownload : Galbenia.Web.Script.FileContent
    {
        /// <summary>
        /// 中文文件名编码
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private static String EncodeFilename(String filename)
        {
            return HttpUtility.UrlEncode(filename, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// 控件加载
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The match is case-sensitive: only the exact string True selects the configurable
            // setup, and a missing parameter selects the fixed manager file.
            Boolean useGalbeniaReport = Request.QueryString["UseGalbeniaReport"] == "True";
            String grasPrintName = Galbenia.Configuration.AppSettings.GetString("Galbenia.GalbeniaReportSetupName");
            // A setting of Foo gives Foo.exe, and an empty or absent setting falls back to the
            // built-in default name.
            String printManagerName = useGalbeniaReport ? string.Format("{0}.exe", string.IsNullOrEmpty(grasPrintName) ? "任我行终极打印" : grasPrintName) : "任我行打印管理器.exe";

            String setupDirectory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "setup");
            String setupTmpFile = System.IO.Path.Combine(setupDirectory, printManagerName);
            if (!System.IO.File.Exists(setupTmpFile))
            {
                throw new HttpException(404, "setup/" + printManagerName + " 文件不存在");
            }

            Response.ContentType = "application/octet-stream";
            String filename = useGalbeniaReport ? "GalbeniaReport.exe" : "GraspPrint.exe";
            Response.AddHeader("Content-Disposition", "attachment; filename=\"" + EncodeFilename(filename) + "\";");
            // The stream is opened only to read the length, and ReadWrite sharing lets this
            // succeed while another process holds the file open.
            using (System.IO.FileStream fs = new System.IO.FileStream(setupTmpFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
            {
                // A file over Int32.MaxValue bytes makes Convert.ToInt32 throw OverflowException.
                Int32 fileSize = Convert.ToInt32(fs.Length);
                Response.AddHeader("Content-Length", fileSize.ToString());
                Response.Flush();
            }
            Response.TransmitFile(setupTmpFile);
            Response.Flush();
            Response.End();
            this.End();
        }
    }
}
