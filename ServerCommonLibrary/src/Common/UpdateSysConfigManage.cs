/*
 * Runs a background loop that every two hours fetches an encrypted configuration payload and a
 * list of patch files, downloads those files to a local folder and applies both to each database
 * in AppUtils.HavingConnectString. A single static instance holds the thread and all fetched
 * state; BeginLoad starts the thread and EndLoad stops it, aborting any open configuration
 * request. Each pass runs LoadOnlineSysConInfo, which turns the decrypted JSON into a version and
 * two XML strings, then LoadUpdateFile, which rebuilds the file list and downloads missing files,
 * then UpdateAccount. UpdateAccount writes the config through a stored procedure and runs
 * unapplied SQL patch files, recording each in a tracking table. Exceptions in any step are
 * swallowed so the loop keeps running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

using Galbenia.Web.Script;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 更新配置表管理类
    /// </summary>
    public class UpdateSysConfigManage
    {
        /// <summary>
        /// Created on first use of the class; the constructor only builds the thread. The instance
        /// is also the lock object for BeginLoad and EndLoad.
        /// </summary>
        private static UpdateSysConfigManage instance = new UpdateSysConfigManage();

        /// <summary>
        /// 联机配置表内容
        /// </summary>
        private class OnlineSysConInfo
        {
            public string Version = "";
            public string AccountSysConfigPage = "";
            public string AccountSysConfig = "";
        }

        /// <summary>
        /// 联机更新文件信息
        /// </summary>
        private class UpdateFileItem
        {
            /// <summary>
            /// One entry of the remote file list, filled by GetJsonToAttribute; MainUrl is the
            /// list's own URL, used to build FileUrl when the entry gives no path.
            /// </summary>
            public string MainVersion = "";
            public string MainUrl = "";
            public string FileName = "";
            public string FileVersion = "";
            public string FileType = "";
            public string FileUrl = "";
        }

        public UpdateSysConfigManage()
        {

            // Each pass runs the three steps in this order, so UpdateAccount works from the file
            // list of the same pass and from the most recently parsed config.
            thread = new Thread(() =>
            {
                threadAlive = true;
                // The flag is re-checked only after each sleep, which is why EndLoad also aborts
                // the thread instead of waiting for the loop to exit.
                while (threadAlive)
                {
                    try
                    {
                        LoadOnlineSysConInfo();
                        LoadUpdateFile();
                        UpdateAccount();
                    }
                    catch (Exception)
                    {
                    }

                    // 7,200,000 ms is two hours between passes; the sleep also follows a pass that
                    // threw.
                    Thread.Sleep(INTERVAL);
                }
            })
            {
                // A background thread does not keep the process alive at shutdown.
                IsBackground = true
            };
        }

        private OnlineSysConInfo onlineSysConInfo = new OnlineSysConInfo();

        private List<UpdateFileItem> UpdateFileList = new List<UpdateFileItem>();

        private const int INTERVAL = 7200000;
        /// <summary>
        /// Version, AccountSysConfigPage and AccountSysConfig are set together by ResoulutionJson
        /// and never reset, so once a payload has been parsed it is re-applied to the databases on
        /// every later pass.
        /// </summary>
        private string Version;

        private string AccountSysConfigPage;

        private string AccountSysConfig;

        /// <summary>
        /// Resolved once when the instance is built; GetDownUpdateFilePath creates the folder if it
        /// is missing.
        /// </summary>
        private string downLoadFilePath = GetDownUpdateFilePath();

        private static string GetDownUpdateFilePath()
        {
            string dir = CommonFunc.GetSystemDirectory() + "\\UpdateFileDown\\18.5";
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// 开始更新
        /// </summary>
        public static void BeginLoad()
        {
            lock (instance)
            {
                // Starts only when the loop is not flagged as running and the thread is not alive,
                // so repeated calls while it runs do nothing.
                if (!instance.threadAlive && !instance.thread.IsAlive)
                    instance.thread.Start();
            }

        }

        /// <summary>
        /// 结束更新
        /// </summary>
        public static void EndLoad()
        {
            lock (instance)
            {
                if (instance.threadAlive)
                {
                    // The flag is cleared first so the loop ends even if the abort path is not
                    // reached; the open request is aborted so a thread blocked on network I/O is
                    // released, and Join then blocks the caller, still holding the lock, until the
                    // thread has ended.
                    instance.threadAlive = false;
                    if (instance.currentRequest != null)
                        instance.currentRequest.Abort();
                    if (instance.thread != null && instance.thread.IsAlive)
                    {
                        instance.thread.Abort();
                        instance.thread.Join();
                    }
                }
            }

        }

        private Thread thread;

        /// <summary>
        /// Set only while LoadOnlineSysConInfo has its request open so EndLoad can abort it;
        /// downloads through GetUrlHtml and WebClient are not tracked here.
        /// </summary>
        private HttpWebRequest currentRequest;

        private bool threadAlive = false;

        /// <summary>
        /// 加载联机配置表内容
        /// </summary>
        private void LoadOnlineSysConInfo()
        {
            //请求参数
            try
            {
                HttpWebRequest httpRequest = WebRequest.Create("http://onlineaccconfig.updates.example/AccountSysConfigProduct/Load") as HttpWebRequest;
                currentRequest = httpRequest;
                httpRequest.Method = "POST";
                httpRequest.ContentType = "application/x-www-form-urlencoded";
                // 15,000 ms, the limit for getting the request stream and the response.
                httpRequest.Timeout = 15000;
                var para = new HashObject();
                para["mainversion"] = "CMNET";
                para["version"] = "18.5";
                para["testwork"] = ConfigCommon.GetLogOnConfig("TESTER", "", "CLIENT", "ClientConfig");
                // The whole parameter hash is turned into URL-parameter form, AES-encrypted as one
                // string and sent as UTF-8 bytes; the response body is decrypted the same way
                // before parsing.
                byte[] b = Encoding.UTF8.GetBytes(AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(para)));
                httpRequest.ContentLength = b.Length;
                try
                {
                    Stream reqSt = httpRequest.GetRequestStream();
                    reqSt.Write(b, 0, b.Length);
                    reqSt.Close();
                    HttpWebResponse httpResponse = httpRequest.GetResponse() as HttpWebResponse;
                    if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        var responseStream = new StreamReader(httpResponse.GetResponseStream());
                        try
                        {
                            // An empty decrypted body skips parsing, leaving the previously parsed
                            // config in place.
                            string decrJson = AESCommon.DecryptByAES(responseStream.ReadToEnd());
                            if (!string.IsNullOrEmpty(decrJson))
                                ResoulutionJson(decrJson);
                        }
                        finally
                        {
                            httpResponse.Close();
                            responseStream.Close();
                        }

                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Cleared in finally, success or failure, so EndLoad never aborts a request
                    // that has already finished.
                    currentRequest = null;
                }
            }
            catch (Exception)
            {
            }

        }

        private void LoadUpdateFile()
        {
            // Cleared before fetching, so if the list cannot be read this pass has no entries and
            // no files are downloaded or applied.
            UpdateFileList.Clear();
            //服务器Url
            string serverUrl = "http://www.updates.example/files/"+ "buding" + "/"+ "18.5" +"/";
            string updatesUrl = CommonFunc.GetUrlHtml(serverUrl);

            try
            {

                if (!string.IsNullOrEmpty(updatesUrl))
                {
                    var content = JsonConvert.DeserializeObject(updatesUrl) as JObject;
                    int fileCount = 0;
                    try
                    {
                        // If reading or converting filecount throws, the count stays 0 and no
                        // entries are read.
                        fileCount = AppUtils.ToInt32(ExtendFuc.GetValue<string>(content, "filecount"));
                    }
                    catch
                    {
                        fileCount = 0;
                    }

                    for (int i = 0; i < fileCount; i++)
                    {
                        // Entries are read as file1 to fileN, so a filecount of 3 reads file1,
                        // file2 and file3; only entries whose trimmed mainversion is ALL or BS, in
                        // any letter case, are kept.
                        var item = GetJsonToAttribute(serverUrl, updatesUrl, "file" + (i + 1));
                        if (item.MainVersion.ToUpper().Equals("ALL") || item.MainVersion.ToUpper().Equals("BS"))
                            UpdateFileList.Add(item);

                    }
                }
            }
            catch (Exception)
            {
            }

            try
            {
                // Runs even if parsing stopped partway, downloading whatever entries were added
                // before the exception.
                DownLoadUpdateFile();
            }
            catch (Exception) { }

        }


        private UpdateFileItem GetJsonToAttribute(string mainUrl, string json, string patch)
        {
            var item = new UpdateFileItem();
            var jobj = JsonConvert.DeserializeObject(json) as JObject;
            // The full list JSON is parsed again for each entry; patch is the key such as file2,
            // and a missing key throws, ending the loop in the caller.
            JObject filejobj = jobj[patch].ToObject<JObject>();
            item.MainUrl = mainUrl;
            item.MainVersion = ExtendFuc.GetValue<string>(filejobj, "mainversion").Trim();
            item.FileName = ExtendFuc.GetValue<string>(filejobj, "filename").Trim();
            item.FileVersion = ExtendFuc.GetValue<string>(filejobj, "fileversion").Trim();
            item.FileType = ExtendFuc.GetValue<string>(filejobj, "filetype").Trim();
            item.FileUrl = ExtendFuc.GetValue<string>(filejobj, "filepath").Trim();
            // For example, filename a.sql with an empty filepath becomes the list URL followed by
            // a.sql.
            if (string.IsNullOrEmpty(item.FileUrl.Trim()))
                item.FileUrl = mainUrl + item.FileName;
            return item;
        }

        private void DownLoadUpdateFile()
        {

            foreach (var item in UpdateFileList)
            {
                // Only the file-name part of FileName is kept locally, so entries with the same
                // name in different folders map to one local file.
                string savePath = downLoadFilePath + "\\" + Path.GetFileName(item.FileName);
                // An existing local file is never downloaded again, even if the entry's
                // FileVersion has changed.
                if (File.Exists(savePath))
                    continue;
                using (WebClient myWebClient = new WebClient())
                {
                    try
                    {
                        Byte[] myDataBuffer = myWebClient.DownloadData(new Uri(item.FileUrl));
                        File.WriteAllBytes(savePath, myDataBuffer);
                    }
                    catch (Exception)
                    {
                        // A partly written file is removed so the next pass retries the download
                        // instead of skipping it.
                        if (File.Exists(savePath))
                            File.Delete(savePath);
                    }
                }

            }
        }

        /// <summary>
        /// 将配置表与补丁更新到各账套
        /// </summary>
        void UpdateAccount()
        {
            // Nothing to do when no config version has ever been parsed and no files are listed.
            if (string.IsNullOrEmpty(Version) && UpdateFileList.Count == 0)
                return;

            foreach (var con in AppUtils.HavingConnectString)
            {
                // Each connection gets its own helper, disposed after both updates; an exception
                // escaping here ends the pass for the remaining connections.
                using (DbHelper dbHelper = new DbHelper(con))
                {

                    //更新sysconfig表的数据
                    if (!string.IsNullOrEmpty(Version))
                        DoUpdateAccountConfig(dbHelper);

                    if (UpdateFileList.Count > 0)
                        DoUpdateAccountFile(dbHelper);
                }
            }
        }

        private void DoUpdateAccountConfig(DbHelper dbHelper)
        {
            try
            {
                // The three values go to P_Gbl_UpdateSysConfigData inside one transaction; any
                // exception rolls it back and the next database is still tried.
                dbHelper.BeginTransaction();
                dbHelper.AddParameter("@Version", Version);
                dbHelper.AddParameter("@PageXml", AccountSysConfigPage);
                dbHelper.AddParameter("@SysConfigXml", AccountSysConfig);
                dbHelper.ExecuteNonQueryProcedure("P_Gbl_UpdateSysConfigData");
                CommonFunc.CommitTransaction(dbHelper);
            }
            catch
            {
                CommonFunc.RollbackTransaction(dbHelper);
            }
        }

        private void DoUpdateAccountFile(DbHelper dbHelper)
        {
            // Returns 1 when this file name and version are already recorded for the database.
            string fileIsExistSql = @"if exists(Select 1 From T_Gbl_AutoUpdateFileInfo Where SqlFileName = @SqlFileName and FileVersion = @FileVersion)
                                Select 1
                           Else 
                                Select 0";

            // The insert is guarded, so running it for an already recorded name and version adds
            // no second row.
            string addVersionDataSql = @"if not exists(Select 1 From T_Gbl_AutoUpdateFileInfo Where SqlFileName = @SqlFileName and FileVersion = @FileVersion)
                                    Insert Into T_Gbl_AutoUpdateFileInfo(MainVersion, SqlFileName, FileVersion) Values(@MainVersion, @SqlFileName, @FileVersion)";

            foreach (var item in UpdateFileList)
            {
                try
                {
                    string filePath = downLoadFilePath + "\\" + Path.GetFileName(item.FileName);
                    //文件若未下载
                    if (!File.Exists(filePath))
                        continue;

                    // Only entries of type SQL, in any letter case, are applied; other types are
                    // only downloaded.
                    if (!item.FileType.ToUpper().Equals("SQL"))
                        continue;

                    // Cleared so parameters left from earlier commands on this helper are not sent
                    // with the check.
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@SqlFileName", item.FileName);
                    dbHelper.AddParameter("@FileVersion", item.FileVersion);
                    //文件若已更新
                    if (dbHelper.ExecuteIntSQL(fileIsExistSql) == 1)
                        continue;

                    //判断是否为财贸工贸系列补丁文件
                    var SqlFileSR = new StreamReader(filePath, Encoding.GetEncoding(0));
                    // Empty files, and files whose trimmed first line is not the marker comment,
                    // are skipped; this reader only inspects that line, and the script itself is
                    // loaded again from its path.
                    if (SqlFileSR.Peek() <= -1 || !SqlFileSR.ReadLine().Trim().Equals("--财贸工贸系列补丁文件"))
                        continue;


                    // The script and its tracking row commit together, so a failing script leaves
                    // no record and is tried again on the next pass.
                    dbHelper.BeginTransaction();
                    DataBaseHelper.LoadSqlScript(filePath, dbHelper);

                    dbHelper.Command.Parameters.Clear();
                    // MainVersion is always recorded as BS, whether the entry's own mainversion
                    // was ALL or BS.
                    dbHelper.AddParameter("@MainVersion", "BS");
                    dbHelper.AddParameter("@SqlFileName", item.FileName);
                    dbHelper.AddParameter("@FileVersion", item.FileVersion);
                    dbHelper.ExecuteNonQuerySQL(addVersionDataSql);


                    CommonFunc.CommitTransaction(dbHelper);


                }
                catch
                {
                    CommonFunc.RollbackTransaction(dbHelper);
                }


            }
        }


        /// <summary>
        /// 解析Json 
        /// </summary>
        /// <param name="json"></param>
        private void ResoulutionJson(string json)
        {
            // Builds two XML strings, each a Root element with one self-closing Record per entry:
            // pages come from page1 to pageN and settings from sysconfig1 to sysconfigN, with
            // counts taken from pagecount and configcouont.
            var content = JsonConvert.DeserializeObject(json) as JObject;
            //解析系统配置表信息                
            string version = ExtendFuc.GetValue<string>(content, "version").Trim();
            int pageCount = AppUtils.ToInt32(ExtendFuc.GetValue<string>(content, "pagecount"));
            int configCouont = AppUtils.ToInt32(ExtendFuc.GetValue<string>(content, "configcouont"));
            var sb = new StringBuilder();
            sb.Append("<Root>");
            for (int i = 0; i < pageCount; i++)
            {
                // A missing pageK or sysconfigK key throws, which abandons the whole parse and
                // keeps the previously stored fields.
                var pageconent = content["page" + (i + 1)].ToObject<JObject>();
                sb.Append("<Record ");
                // Each attribute is formatted and then escaped, so pageid 12 gives PageId="12"
                // followed by one space before the next attribute.
                sb.Append(ReplaceSpecialChar("PageId=\"{0}\"{1}", ExtendFuc.GetValue<string>(pageconent, "pageid").Trim(), " "));
                sb.Append(ReplaceSpecialChar("FullName=\"{0}\"{1}", ExtendFuc.GetValue<string>(pageconent, "fullname").Trim(), " "));
                sb.Append(ReplaceSpecialChar("SortId=\"{0}\"{1}", ExtendFuc.GetValue<string>(pageconent, "sortid").Trim(), " "));
                sb.Append(ReplaceSpecialChar("NotApplicable=\"{0}\"{1}", ExtendFuc.GetValue<string>(pageconent, "notapplicable").Trim(), " "));
                sb.Append(ReplaceSpecialChar("IsDynamic=\"{0}\"{1}", ExtendFuc.GetValue<string>(pageconent, "isdynamic").Trim(), " "));
                sb.Append("/>");
            }

            sb.Append("</Root>");
            string page = sb.ToString();
            sb.Clear();

            sb.Append("<Root>");
            for (int i = 0; i < configCouont; i++)
            {
                var sysconent = content["sysconfig" + (i + 1)].ToObject<JObject>();
                sb.Append("<Record ");
                sb.Append(ReplaceSpecialChar("ConId=\"{0}\"{1}", ExtendFuc.GetValue<string>(sysconent, "conid").Trim(), " "));
                sb.Append(ReplaceSpecialChar("FullName=\"{0}\"{1}", ExtendFuc.GetValue<string>(sysconent, "fullname").Trim(), " "));
                sb.Append(ReplaceSpecialChar("PageId=\"{0}\"{1}", ExtendFuc.GetValue<string>(sysconent, "pageid").Trim(), " "));
                sb.Append(ReplaceSpecialChar("ManageName=\"{0}\"{1}", ExtendFuc.GetValue<string>(sysconent, "managename").Trim(), " "));
                sb.Append(ReplaceSpecialChar("PlugInCaption=\"{0}\"{1}", ExtendFuc.GetValue<string>(sysconent, "plugincaption").Trim(), " "));
                sb.Append(ReplaceSpecialChar("HelpLink=\"{0}\"{1}", ExtendFuc.GetValue<string>(sysconent, "helplink").Trim(), " "));
                sb.Append(ReplaceSpecialChar("NewFlag=\"{0}\"{1}", ExtendFuc.GetValue<string>(sysconent, "newflag").Trim(), " "));
                sb.Append(ReplaceSpecialChar("OrderIndex=\"{0}\"{1}", ExtendFuc.GetValue<string>(sysconent, "orderindex").Trim(), " "));
                sb.Append(ReplaceSpecialChar("NotApplicable=\"{0}\"{1}", ExtendFuc.GetValue<string>(sysconent, "notapplicable").Trim(), " "));
                sb.Append(ReplaceSpecialChar("CheckProcName=\"{0}\"{1}", ExtendFuc.GetValue<string>(sysconent, "checkprocname").Trim(), " "));
                sb.Append("/>");
            }
            sb.Append("</Root>");
            string sysconfig = sb.ToString();

            // Assigned only after both strings are complete, so a failed parse never leaves the
            // three fields out of step.
            this.Version = version;
            this.AccountSysConfigPage = page;
            this.AccountSysConfig = sysconfig;
        }

        protected string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            // Escaping runs on the whole formatted text, attribute name and quotes included;
            // ampersands are replaced first so the entity added for a less-than sign is not
            // escaped again, e.g. value a<b yields PageId="a&lt;b".
            AText = string.Format(AText, value, spaceStr);
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }
    }
}
