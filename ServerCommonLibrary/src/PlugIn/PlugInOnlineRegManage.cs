/*
 * Keeps a cached licensing status for plug-ins and refreshes it every two hours by talking to a
 * remote registration service, with a local database table as a fallback copy. Static members
 * forward to one shared instance, whose background thread runs a fixed cycle: ensure the table
 * exists, load cached rows, fetch the paid plug-in list, fetch per-plug-in status, report which
 * plug-ins are in use, then write the cache back. Callers query the cache through PlugInHasReg and
 * GetPlugInExpiredDate, and push registrations through RegisterPlugIn. Each of the six network
 * methods posts an AES-encrypted form body and decrypts a JSON reply, locking the shared instance
 * and recording the in-flight request in currentRequest so EndLoad can abort it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Data;
using System.Net;
using System.IO;

using Galbenia.Web.Script;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServerCommonLibrary.Common;
using System.Configuration;
using ServerCommonLibrary.OnlineVerify;
using ServerCommonLibrary.Dog;

namespace ServerCommonLibrary.PlugIn
{
    /// <summary>
    /// 插件在线注册类
    /// </summary>
    public class PlugInOnlineRegManage
    {

        /// <summary>
        /// Sleep between refresh cycles in milliseconds: 7,200,000 ms / 1000 / 3600 = 2 hours.
        /// </summary>
        private const int INTERVAL = 7200000;             //间隔时间2小时
        /// <summary>
        /// Background refresh thread, built in the constructor but not started until BeginLoad.
        /// </summary>
        private Thread thread;

        /// <summary>
        /// The request currently waiting on the network, if any. Each network method sets it before
        /// sending and clears it in a finally block, so EndLoad can abort a blocked call.
        /// </summary>
        private HttpWebRequest currentRequest = null;

        /// <summary>
        /// Static, so it is shared across instances and survives the constructor. The constructor
        /// only replaces a null or empty value.
        /// </summary>
        private static string _PlugInUnique;
        /// <summary>
        /// Contact details sent with registrations. The server reply parsed by ResoulutionJson
        /// overwrites them, and RegPlugIn refuses to send if company, contact or mobile is empty.
        /// </summary>
        private string _CompanyName;          //用户信息
        private string _Address;
        private string _Contact;
        private string _Telephone;
        private string _Mobile;
        private string _EMail;
        private static ThreadStart _ThreadStart;

        /// <summary>
        /// 唯一实例
        /// </summary>
        private static PlugInOnlineRegManage instance = new PlugInOnlineRegManage();

        /// <summary>
        /// 用户名称
        /// </summary>
        public static string PlugInCompanyName
        {
            // The static properties are a facade over the single shared instance, so callers never
            // need to create or hold an instance.
            get { return instance.CompanyName; }
            set { instance.CompanyName = value; }
        }

        /// <summary>
        /// 地址
        /// </summary>
        public static string PlugInAddress
        {
            get { return instance.Address; }
            set { instance.Address = value; }
        }

        /// <summary>
        /// 用户称呼
        /// </summary>
        public static string PlugInContact
        {
            get { return instance.Contact; }
            set { instance.Contact = value; }
        }

        /// <summary>
        /// 电话
        /// </summary>
        public static string PlugInTelephone
        {
            get { return instance.Telephone; }
            set { instance.Telephone = value; }
        }

        /// <summary>
        /// 手机号
        /// </summary>
        public static string PlugInMobile
        {
            get { return instance.Mobile; }
            set { instance.Mobile = value; }
        }

        /// <summary>
        /// EMail
        /// </summary>
        public static string PlugInEMail
        {
            get { return instance.EMail; }
            set { instance.EMail = value; }
        }

        /// <summary>
        /// Read-only. It is sent as machineid in every request that carries it, and it is
        /// AES-encrypted to key this machine's rows in the local table.
        /// </summary>
        public static string PlugInMachineId
        {
            get { return MachineCodeGenerator.PlugInMachineCode; }
        }

        /// <summary>
        /// 插件标识码
        /// </summary>
        public static string PlugInUnique
        {
            get { return _PlugInUnique; }
            set { _PlugInUnique = value; }
        }
        /// <summary>
        /// 用户名称
        /// </summary>
        public string CompanyName
        {
            get { return _CompanyName; }
            set { _CompanyName = value; }
        }
        /// <summary>
        /// 地址
        /// </summary>
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }
        /// <summary>
        /// 用户称呼
        /// </summary>
        public string Contact
        {
            get { return _Contact; }
            set { _Contact = value; }
        }
        /// <summary>
        /// 电话
        /// </summary>
        public string Telephone
        {
            get { return _Telephone; }
            set { _Telephone = value; }
        }
        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile
        {
            get { return _Mobile; }
            set { _Mobile = value; }
        }
        /// <summary>
        /// EMail
        /// </summary>
        public string EMail
        {
            get { return _EMail; }
            set { _EMail = value; }
        }

        /// <summary>
        /// 用于控制线程状态
        /// </summary>
        private bool threadAlive = false;

        /// <summary>
        /// 插件名称列表
        /// </summary>
        private List<String> PlugInList = new List<String>();

        /// <summary>
        /// 正在使用的插件文件名列表，插件使用时间刷新使用
        /// </summary>
        private List<String> PlugInUseList = new List<String>();

        /// <summary>
        /// 插件收费信息列表
        /// </summary>
        private List<String> PlugInChargeInfoList = new List<String>();

        /// <summary>
        /// 插件信息字典
        /// </summary>
        private Dictionary<String, PlugInRegInfo> PlugInInfoDic = new Dictionary<String, PlugInRegInfo>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public PlugInOnlineRegManage()
        {
            // Starts with empty strings rather than nulls, so the IsNullOrEmpty checks in
            // RegPlugIn and UpdateRegInfo fail cleanly with code -5 until details are supplied.
            CompanyName = "";
            Address = "";
            Contact = "";
            Telephone = "";
            Mobile = "";
            EMail = "";
            if (string.IsNullOrEmpty(PlugInUnique))
                PlugInUnique = "";
            // One refresh cycle runs per loop pass. threadAlive is set inside the thread, so
            // EndLoad does nothing if called before the thread has actually started running.
            ThreadStart loThreadStart = new ThreadStart(delegate
            {
                threadAlive = true;
                while (threadAlive)
                {
                    // The order matters. The table must exist before the local load. The local
                    // rows seed PlugInList and PlugInInfoDic so that LoadPlugInInfo can replace
                    // them when the server answers. The use report goes out before SaveToLocal, so
                    // whatever the server returned is what gets persisted.
                    CreateLocalTable();
                    LoadPlugInRegLocal();
                    LoadChargeInfo();
                    LoadPlugInInfo();
                    UpdateUsePlugInTime();
                    SaveToLocal();
                    // This blocks for two hours. Clearing threadAlive alone would not end the
                    // thread promptly, which is why EndLoad also aborts it.
                    Thread.Sleep(INTERVAL);
                }
            });
            this.thread = new Thread(loThreadStart);
            // As a background thread it does not keep the process alive on shutdown.
            this.thread.IsBackground = true;
        }


        /// <summary>
        /// 插件信息类
        /// </summary>
        public class PlugInRegInfo
        {
            /// <summary>
            /// 插件文件名
            /// </summary>
            public string PlugInFileName = "";
            /// <summary>
            /// -5：离线；-3，本地停止服务；-2,远程停止服务；-1，读取错误; 1：已注册
            /// </summary>
            public int RegFlag = -5;
            /// <summary>
            /// 初次使用时间
            /// </summary>
            public string FirstDate = "";
            /// <summary>
            /// 注册时间
            /// </summary>
            public string RegDate = "";
            /// <summary>
            /// 服务截至时间
            /// </summary>
            public string ExpiredDate = "";
            /// <summary>
            /// 插件开发者名称
            /// </summary>
            public string DelevoperName = "";
        }

        /// <summary>
        /// Creates the cache table only when no user table of that name exists, so running it on
        /// every cycle is harmless. Every column is a non-null nvarchar defaulting to '', because
        /// all values are stored as AES-encrypted text, dates included.
        /// </summary>
        private void CreateLocalTable()
        {
            //本地数据库连接字符串
            string locDbConn = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
            using (DbHelper loDh = new DbHelper(locDbConn, true))
            {
                string loSql = @"if not exists(select 1 from dbo.sysobjects where id = object_id(N'[dbo].CMGMPlugInRegisterInfo') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
                              Begin
                                Create Table CMGMPlugInRegisterInfo
                                (
                                  MainVersion  nVarchar(10) Not Null Default(''),
                                  MachineId		nVarchar(200) Not Null Default(''),
                                  PlugInFileName	nVarchar(300) Not Null Default(''),
                                  DeveloperName	nVarchar(200) Not Null Default(''),
                                  FirstDate		nVarchar(100) Not Null Default(''),
                                  RegDate		  nVarchar(100) Not Null Default(''),
                                  ExpiredDate		nVarchar(100) Not Null Default('')
                                )
                              End";
                loDh.ExecuteNonQuerySQL(loSql);
            }
        }

        /// <summary>
        /// 启动后台加载线程
        /// </summary>
        public static void BeginLoad()
        {
            // A Thread object can be started only once, so a second call throws
            // ThreadStateException.
            instance.thread.Start();
        }

        /// <summary>
        /// 结束后台加载线程
        /// </summary>
        public static void EndLoad()
        {
            // This only acts once the thread loop has set threadAlive, so it is a no-op if the
            // thread never began or was already stopped.
            if (instance.threadAlive)
            {
                instance.threadAlive = false;
                // Aborting the pending request makes a blocked GetRequestStream or GetResponse
                // throw. The network method's catch then returns, and its finally clears
                // currentRequest.
                if (instance.currentRequest != null)//强制终止向服务器发送请求的过程
                    instance.currentRequest.Abort();

                // Abort is needed because the loop may be inside the two-hour Sleep. Join then
                // waits until the thread has fully exited before EndLoad returns.
                if (instance.thread != null && instance.thread.IsAlive)
                {
                    instance.thread.Abort();
                    instance.thread.Join();
                }
            }
        }


        /// <summary>
        /// 注册插件，返回值为true则允许加载插件，否则提示不允许加载插件
        /// </summary>
        public static PlugInRegisterResult RegisterPlugIn(string APlugInFileName, string APlugInCaption, string ADeveloperName)
        {
            // Delegates to the instance method. The result's retCode is the server's code, or -5
            // when the contact details are incomplete.
            return instance.RegPlugIn(APlugInFileName, APlugInCaption, ADeveloperName);
        }

        /// <summary>
        /// 单机更新注册信息
        /// </summary>
        public static PlugInRegisterResult UpdatePlugInRegInfo()
        {
            // Sends only the machine and contact details without any plug-in fields. It changes no
            // cached state and just returns the server's retcode.
            return instance.UpdateRegInfo();
        }

        /// <summary>
        /// 添加需要插件注册信息到服务器
        /// </summary>
        public static void AddPlugInInfomation(string APlugInFileName, string APlugInCaption, string ADeveloperName)
        {
            // The server's reply is read but not kept, so this changes no local state.
            instance.AddPlugInInfo(APlugInFileName, APlugInCaption, ADeveloperName);
        }

        /// <summary>
        /// 插件是否已经注册
        /// </summary>
        /// <returns>
        /// 1：已注册,
        /// -20：尚在使用期限内，但即将到期，请注意
        /// -3：本地限制不允许使用，
        /// -2：远程服务已经停止，
        /// -1：读取错误
        /// </returns>
        public static int PlugInHasReg(string APlugInFileName)
        {
            // Any name queried is added to PlugInList, so the next SaveToLocal persists it even if
            // the server never listed it. Without a dictionary entry it is written with a 30-day
            // default expiry.
            if (!instance.PlugInList.Contains(APlugInFileName))
                instance.PlugInList.Add(APlugInFileName);
            // Only the first query for a name triggers an immediate usage report, on its own
            // background thread so the caller does not wait on the network. Later queries rely on
            // the two-hour cycle.
            if (!instance.PlugInUseList.Contains(APlugInFileName))
            {
                instance.PlugInUseList.Add(APlugInFileName);
                Thread loThread = new Thread(delegate()
                {
                    instance.UpdateUsePlugInTime();
                });
                loThread.IsBackground = true;
                loThread.Start();
            }
            // A name absent from the cache, or mapped to null, is reported as -2, the same as a
            // remote stop.
            if (instance.PlugInInfoDic.TryGetValue(APlugInFileName, out PlugInRegInfo loInfo))
            {
                if (loInfo != null)
                {
                    // The raw flag is returned unless it is -2 for a paid plug-in whose expiry
                    // falls within the next week. In that case -20 signals that expiry is near.
                    int liRetCode = loInfo.RegFlag;
                    //判断请求服务是否即将到期
                    if (liRetCode == -2 && PlugInForCharge(APlugInFileName))
                    {
                        string lsToday = DateTime.Now.ToString("yyyy-MM-dd");
                        // Both sides are parsed from yyyy-MM-dd strings, so time of day is
                        // ignored. An expiry before today skips the warning and leaves -2.
                        if (AppUtils.ToDateTime(loInfo.ExpiredDate) >= AppUtils.ToDateTime(lsToday))
                        {
                            DateTime ldExpDate = AppUtils.ToDateTime(loInfo.ExpiredDate);
                            DateTime ldToday = AppUtils.ToDateTime(lsToday);
                            // The >= check above makes the day difference non-negative, so Abs has
                            // no effect here. For example, expiry five days ahead gives 5 <= 7 and
                            // returns -20, while expiry ten days ahead keeps -2. Expiry today
                            // gives 0 and also returns -20.
                            if (Math.Abs(ldExpDate.Subtract(ldToday).Days) <= 7)
                                liRetCode = -20;
                        }
                    }
                    return liRetCode;
                }
                else
                    return -2;
            }
            else
                return -2;
        }

        /// <summary>
        /// 插件是否收费
        /// </summary>
        public static bool PlugInForCharge(string APlugInFileName)
        {
            // Lower-casing matches ResolutionChargeInfoJson, which stores names lower-cased, so
            // the lookup ignores case even though PlugInInfoDic keys do not.
            APlugInFileName = APlugInFileName.ToLower();
            return instance.PlugInChargeInfoList.Contains(APlugInFileName);
        }

        /// <summary>
        /// 获取指定插件的到期日
        /// </summary>
        /// <param name="plugInFileName">插件名称，如果为空则获取默认30天</param>
        public static string GetPlugInExpiredDate(string plugInFileName)
        {
            // Empty names and unknown plug-ins both fall back to today plus 30 days. A cached
            // entry's stored string is returned as is, even if it is empty.
            if (string.IsNullOrEmpty(plugInFileName))
                return DateTime.Now.AddDays(30).ToString("yyyy-MM-dd");
            else if (instance.PlugInInfoDic.TryGetValue(plugInFileName, out PlugInRegInfo loInfo) && loInfo != null)
                return loInfo.ExpiredDate;
            else
                return DateTime.Now.AddDays(30).ToString("yyyy-MM-dd");
        }


        /// <summary>
        /// 注册插件，并传递到服务器
        /// </summary>
        public PlugInRegisterResult RegPlugIn(string APlugInFileName, string APlugInCaption, string ADeveloperName)
        {
            // Locking the shared instance serializes this call with the background cycle's network
            // methods, so they never overwrite currentRequest or the lists concurrently.
            lock (instance)
            {
                PlugInRegisterResult loResult = new PlugInRegisterResult();
                // Validation happens before any network work. Company, contact and mobile are
                // required, while address, telephone and email may be empty.
                if (string.IsNullOrEmpty(instance.CompanyName) || string.IsNullOrEmpty(instance.Contact) || string.IsNullOrEmpty(instance.Mobile))
                {
                    loResult.retCode = -5;
                    loResult.retMsg = "注册信息提交不全，请检查。";
                    return loResult;
                }
                try
                {
                    //创建request请求对象
                    HttpWebRequest request = WebRequest.Create("http://plugin.service.example/PlugInProduct/Register") as HttpWebRequest;
                    // Recorded before sending so that EndLoad can abort this request while it
                    // blocks.
                    currentRequest = request;
                    //请求方式Get或者Post
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.Timeout = 15000;

                    //要POST的数据对象
                    IHashObject poData = new HashObject();
                    poData["machineid"] = PlugInMachineId;
                    // Host lookups that throw only leave machinename and osversion out of the
                    // form, and registration still proceeds.
                    try
                    {
                        poData["machinename"] = HardWareCommon.GetComputerName();
                        poData["osversion"] = HardWareCommon.GetOSVersion();
                    }
                    catch { }
                    poData["companyname"] = instance.CompanyName;
                    poData["address"] = instance.Address;
                    poData["contact"] = instance.Contact;
                    poData["telephone"] = instance.Telephone;
                    poData["mobile"] = instance.Mobile;
                    poData["email"] = instance.EMail;
                    // The dogno value comes from OnlineVerifier or DogInfo depending on
                    // VersionSystem.OnlineVerify.
                    if (VersionSystem.OnlineVerify)
                        poData["dogno"] = OnlineVerifier.DogNo;
                    else
                        poData["dogno"] = DogInfo.DogNo;
                    poData["unique"] = PlugInUnique;
                    poData["pluginfilename"] = APlugInFileName;
                    poData["plugincaption"] = APlugInCaption;
                    poData["developername"] = ADeveloperName;
                    poData["subproduct"] = "CMNET";
                    poData["version"] = "18.5";
                    HardWareCommon.GetIP(out string ip, out string gateway, out string subnet);
                    poData["ip"] = ip;
                    poData["gateway"] = gateway;
                    poData["subnet"] = subnet;

                    //组织要提交的数据
                    byte[] bytes = Encoding.UTF8.GetBytes(AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(poData)));

                    //设置request的内容长度
                    request.ContentLength = bytes.Length;
                    try
                    {
                        // Any exception from here on, including a timeout after 15 s or an abort
                        // from EndLoad, is caught below and returns loResult with its initial
                        // values.
                        Stream outstream = request.GetRequestStream();
                        outstream.Write(bytes, 0, bytes.Length);
                        outstream.Close();
                        HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                        // A non-200 status or a null response skips parsing and returns loResult
                        // unchanged.
                        if (response != null && response.StatusCode == HttpStatusCode.OK)
                        {
                            StreamReader reader = new StreamReader(response.GetResponseStream());
                            try
                            {
                                int retCode = -1;
                                string expriedDate = "";
                                string retData = reader.ReadToEnd();

                                // An empty decrypted reply keeps retCode at -1 and expriedDate
                                // empty, so the entry built below becomes a -2 entry with a 30-day
                                // expiry. Because -1 is neither 1 nor -2, that entry is not
                                // stored.
                                retData = AESCommon.DecryptByAES(retData);
                                if (!string.IsNullOrEmpty(retData))
                                {
                                    JObject jo = JsonConvert.DeserializeObject(retData) as JObject;
                                    retCode = jo.GetValue<int>("retcode");
                                    expriedDate = jo.GetValue<string>("expireddate");
                                }
                                // Any server code other than 1 is cached as -2. For example, a
                                // server retcode of 3 yields RegFlag -2, empty RegDate, and today
                                // as FirstDate.
                                PlugInRegInfo info = new PlugInRegInfo();
                                info.PlugInFileName = APlugInFileName;
                                info.RegFlag = (retCode == 1) ? retCode : -2;
                                info.FirstDate = DateTime.Now.ToString("yyyy-MM-dd");
                                info.DelevoperName = ADeveloperName;
                                // RegDate is set only on success. That is what LoadPlugInRegLocal
                                // later uses to tell registered entries (1 / -3) from unregistered
                                // ones (-2 / -5).
                                info.RegDate = (retCode == 1) ? info.FirstDate : "";
                                info.ExpiredDate = expriedDate;
                                // When the server sends no expiry, the entry gets today plus 30
                                // days, matching the default used by GetPlugInExpiredDate and
                                // SaveToLocal.
                                if (string.IsNullOrEmpty(info.ExpiredDate))
                                    info.ExpiredDate = DateTime.Now.AddDays(30).ToString("yyyy-MM-dd");
                                // Removing and re-adding replaces any existing entry without
                                // duplicates or a key collision, and moves the name to the end of
                                // both lists. Other return codes leave the cache untouched.
                                if (retCode == 1 || retCode == -2)
                                {
                                    instance.PlugInList.Remove(info.PlugInFileName);
                                    instance.PlugInUseList.Remove(info.PlugInFileName);
                                    instance.PlugInInfoDic.Remove(info.PlugInFileName);
                                    instance.PlugInList.Add(info.PlugInFileName);
                                    instance.PlugInUseList.Add(info.PlugInFileName);
                                    instance.PlugInInfoDic.Add(info.PlugInFileName, info);
                                }
                                loResult.retCode = retCode;
                                // retMsg is cleared for every code except -1.
                                if (loResult.retCode != -1)
                                    loResult.retMsg = "";
                                return loResult;
                            }
                            finally
                            {
                                // The response and reader are closed even when JSON parsing
                                // throws. The outer catch then returns loResult.
                                response.Close();
                                reader.Close();
                            }
                        }
                        else
                            return loResult;
                    }
                    catch
                    {
                        return loResult;
                    }
                    finally
                    {
                        // Clearing the reference after every outcome means a later EndLoad cannot
                        // abort a request that has already finished.
                        currentRequest = null;//请求处理完之后将正在请求的WebReqest的引用清空
                    }
                }
                catch
                {
                    // Failures before sending, such as request creation or encryption, also return
                    // loResult as initialized.
                    return loResult;
                }
            }
        }
        /// <summary>
        /// 单机模式更新注册信息
        /// </summary>
        public PlugInRegisterResult UpdateRegInfo()
        {
            // Same lock, validation and transport as RegPlugIn. The request just omits plug-in
            // fields, and the reply's retcode is the only thing read.
            lock (instance)
            {
                PlugInRegisterResult loResult = new PlugInRegisterResult();
                if (string.IsNullOrEmpty(instance.CompanyName) || string.IsNullOrEmpty(instance.Contact) || string.IsNullOrEmpty(instance.Mobile))
                {
                    loResult.retCode = -5;
                    loResult.retMsg = "注册信息提交不全，请检查。";
                    return loResult;
                }
                try
                {
                    //创建request请求对象
                    HttpWebRequest request = WebRequest.Create("http://plugin.service.example/PlugInProduct/UpdateRegInfo") as HttpWebRequest;
                    currentRequest = request;
                    //请求方式Get或者Post
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.Timeout = 15000;

                    //要POST的数据对象
                    IHashObject poData = new HashObject();
                    poData["machineid"] = PlugInMachineId;
                    try
                    {
                        poData["machinename"] = HardWareCommon.GetComputerName();
                        poData["osversion"] = HardWareCommon.GetOSVersion();
                    }
                    catch { }
                    poData["companyname"] = instance.CompanyName;
                    poData["address"] = instance.Address;
                    poData["contact"] = instance.Contact;
                    poData["telephone"] = instance.Telephone;
                    poData["mobile"] = instance.Mobile;
                    poData["email"] = instance.EMail;
                    if (VersionSystem.OnlineVerify)
                        poData["dogno"] = OnlineVerifier.DogNo;
                    else
                        poData["dogno"] = DogInfo.DogNo;
                    poData["unique"] = PlugInUnique;
                    poData["subproduct"] = "CMNET";
                    poData["version"] = "18.5";
                    HardWareCommon.GetIP(out string ip, out string gateway, out string subnet);
                    poData["ip"] = ip;
                    poData["gateway"] = gateway;
                    poData["subnet"] = subnet;

                    //组织要提交的数据
                    byte[] bytes = Encoding.UTF8.GetBytes(AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(poData)));

                    //设置request的内容长度
                    request.ContentLength = bytes.Length;
                    try
                    {
                        Stream outstream = request.GetRequestStream();
                        outstream.Write(bytes, 0, bytes.Length);
                        outstream.Close();
                        HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                        if (response != null && response.StatusCode == HttpStatusCode.OK)
                        {
                            StreamReader reader = new StreamReader(response.GetResponseStream());
                            try
                            {
                                int retCode = -1;
                                string retData = reader.ReadToEnd();

                                retData = AESCommon.DecryptByAES(retData);
                                if (!string.IsNullOrEmpty(retData))
                                {
                                    JObject jo = JsonConvert.DeserializeObject(retData) as JObject;
                                    retCode = jo.GetValue<int>("retcode");
                                }
                                // As in RegPlugIn, an empty reply yields -1, which leaves retMsg
                                // as initialized.
                                loResult.retCode = retCode;
                                if (loResult.retCode != -1)
                                    loResult.retMsg = "";
                                return loResult;
                            }
                            finally
                            {
                                response.Close();
                                reader.Close();
                            }
                        }
                        else
                            return loResult;
                    }
                    catch
                    {
                        return loResult;
                    }
                    finally
                    {
                        currentRequest = null;//请求处理完之后将正在请求的WebReqest的引用清空
                    }
                }
                catch
                {
                    return loResult;
                }
            }
        }

        /// <summary>
        /// 加载本地预存的信息
        /// </summary>
        private void LoadPlugInRegLocal()
        {
            //本地数据库连接字符串
            string locDbConn = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
            using (DbHelper loDh = new DbHelper(locDbConn, true))
            {
                string lsToday = DateTime.Now.ToString("yyyy-MM-dd");
                // Rows are found by comparing the encrypted machine id. This only matches if
                // EncryptByAES yields the same text for the same input, the same assumption
                // SaveToLocal makes when writing.
                string loSql = "Select * From CMGMPlugInRegisterInfo Where MainVersion = 'BS' and MachineId = @MachineId";
                loDh.AddParameter("@MachineId", AESCommon.EncryptByAES(PlugInMachineId));
                DataTable ldt = loDh.ExecuteSQL(loSql);
                for (int liIndex = 0; liIndex < ldt.Rows.Count; liIndex++)
                {
                    PlugInRegInfo loInfo = new PlugInRegInfo();
                    loInfo.PlugInFileName = AESCommon.DecryptByAES(ldt.Rows[liIndex]["pluginfilename"].ToString());
                    loInfo.FirstDate = AESCommon.DecryptByAES(ldt.Rows[liIndex]["firstdate"].ToString());
                    loInfo.RegDate = AESCommon.DecryptByAES(ldt.Rows[liIndex]["regdate"].ToString());
                    loInfo.ExpiredDate = AESCommon.DecryptByAES(ldt.Rows[liIndex]["expireddate"].ToString());
                    loInfo.DelevoperName = AESCommon.DecryptByAES(ldt.Rows[liIndex]["developername"].ToString());
                    // Redundant normalization. A null RegDate becomes "" so the check below treats
                    // it as unregistered.
                    loInfo.RegDate = string.IsNullOrEmpty(loInfo.RegDate) ? "" : loInfo.RegDate;
                    // RegFlag is derived from registration and expiry. With RegDate set, a future
                    // or current expiry gives 1 and a past one gives -3. With no RegDate, a future
                    // expiry gives -2 and a past one gives -5. For example, an unregistered row
                    // expiring in 10 days gives -2.
                    if (!string.IsNullOrEmpty(loInfo.RegDate))
                    {
                        if (AppUtils.ToDateTime(loInfo.ExpiredDate) >= AppUtils.ToDateTime(lsToday))
                            loInfo.RegFlag = 1;
                        else if (AppUtils.ToDateTime(loInfo.ExpiredDate) < AppUtils.ToDateTime(lsToday))
                            loInfo.RegFlag = -3;
                    }
                    else
                    {
                        if (AppUtils.ToDateTime(loInfo.ExpiredDate) >= AppUtils.ToDateTime(lsToday))
                            loInfo.RegFlag = -2;
                        else if (AppUtils.ToDateTime(loInfo.ExpiredDate) < AppUtils.ToDateTime(lsToday))
                            loInfo.RegFlag = -5;
                    }
                    // Names already in PlugInList, such as those from the previous cycle's server
                    // load, keep their in-memory entry, and the cached row is ignored.
                    if (!PlugInList.Contains(loInfo.PlugInFileName))
                    {
                        PlugInList.Add(loInfo.PlugInFileName);
                        PlugInInfoDic.Add(loInfo.PlugInFileName, loInfo);
                    }
                }
            }
        }

        /// <summary>
        /// 将信息保存到本地
        /// </summary>
        private void SaveToLocal()
        {
            //本地数据库连接字符串
            string locDbConn = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
            using (DbHelper loDh = new DbHelper(locDbConn, true))
            {
                // The table is rewritten wholesale: this machine's rows are deleted and the
                // current list is reinserted. After the save, the table mirrors PlugInList
                // exactly, and names dropped from memory disappear from the table.
                string loSql = "Delete From CMGMPlugInRegisterInfo Where MainVersion = 'BS' and MachineId = @MachineId";
                loDh.AddParameter("@MachineId", AESCommon.EncryptByAES(PlugInMachineId));
                loDh.ExecuteNonQuerySQL(loSql);
                // Every value, including dates, is AES-encrypted before storage.
                // LoadPlugInRegLocal decrypts each column back.
                loSql = @"Insert Into CMGMPlugInRegisterInfo(MainVersion, MachineId, PlugInFileName, DeveloperName, FirstDate, RegDate, ExpiredDate)
                        Values('BS', @MachineId, @PlugInFileName, @DeveloperName, @FirstDate, @RegDate, @ExpiredDate)";
                // Rows are written in PlugInList order, one per name. PlugInList and the
                // dictionary are maintained together elsewhere, so the list is the source of which
                // names are saved.
                for (int liIndex = 0; liIndex < PlugInList.Count; liIndex++)
                {
                    if (PlugInInfoDic.TryGetValue(PlugInList[liIndex], out PlugInRegInfo loInfo))
                    {
                        // Clears the parameters left from the delete or the previous row, so each
                        // insert binds only its own six values.
                        loDh.Command.Parameters.Clear();
                        loDh.AddParameter("@MachineId", AESCommon.EncryptByAES(PlugInMachineId));
                        loDh.AddParameter("@PlugInFileName", AESCommon.EncryptByAES(loInfo.PlugInFileName));
                        loDh.AddParameter("@DeveloperName", AESCommon.EncryptByAES(loInfo.DelevoperName));
                        loDh.AddParameter("@FirstDate", AESCommon.EncryptByAES(loInfo.FirstDate));
                        loDh.AddParameter("@RegDate", AESCommon.EncryptByAES(loInfo.RegDate));
                        loDh.AddParameter("@ExpiredDate", AESCommon.EncryptByAES(loInfo.ExpiredDate));
                        loDh.ExecuteNonQuerySQL(loSql);
                    }
                    else//新增加的注册信息
                    {
                        // Used for names added to PlugInList without details, for example by
                        // PlugInHasReg. They are saved as unregistered with first use today and
                        // expiry in 30 days, so the next local load gives them RegFlag -2.
                        loDh.Command.Parameters.Clear();
                        loDh.AddParameter("@MachineId", AESCommon.EncryptByAES(PlugInMachineId));
                        loDh.AddParameter("@PlugInFileName", AESCommon.EncryptByAES(PlugInList[liIndex]));
                        loDh.AddParameter("@DeveloperName", AESCommon.EncryptByAES(""));
                        loDh.AddParameter("@FirstDate", AESCommon.EncryptByAES(DateTime.Now.ToString("yyyy-MM-dd")));
                        loDh.AddParameter("@RegDate", AESCommon.EncryptByAES(""));
                        loDh.AddParameter("@ExpiredDate", AESCommon.EncryptByAES(DateTime.Now.AddDays(30).ToString("yyyy-MM-dd")));
                        loDh.ExecuteNonQuerySQL(loSql);
                    }
                }
            }
        }


        /// <summary>
        /// 加载插件信息
        /// </summary>
        private void LoadPlugInInfo()
        {
            // Fetches the authoritative per-plug-in status for this machine. On any failure the
            // lists keep whatever LoadPlugInRegLocal and earlier cycles put there.
            lock (instance)
            {
                try
                {
                    //创建request请求对象
                    HttpWebRequest request = WebRequest.Create("http://plugin.service.example/PlugInProduct/Load") as HttpWebRequest;
                    currentRequest = request;
                    //请求方式Get或者Post
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.Timeout = 15000;

                    //要POST的数据对象
                    IHashObject poData = new HashObject();
                    // Only the machine id and a fixed version string are sent. The server
                    // identifies the plug-ins from the machine.
                    poData["machineid"] = PlugInMachineId;
                    poData["version"] = "18.5";

                    //组织要提交的数据
                    byte[] bytes = Encoding.UTF8.GetBytes(AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(poData)));

                    //设置request的内容长度
                    request.ContentLength = bytes.Length;
                    try
                    {
                        Stream outstream = request.GetRequestStream();
                        outstream.Write(bytes, 0, bytes.Length);
                        outstream.Close();
                        HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                        if (response != null && response.StatusCode == HttpStatusCode.OK)
                        {
                            StreamReader reader = new StreamReader(response.GetResponseStream());
                            try
                            {
                                string retData = reader.ReadToEnd();

                                retData = AESCommon.DecryptByAES(retData);
                                // The lists are cleared only after a 200 response has been read. A
                                // successful fetch therefore replaces the locally loaded entries,
                                // even with an empty set if the decrypted reply is empty.
                                PlugInList.Clear();
                                PlugInInfoDic.Clear();
                                if (!string.IsNullOrEmpty(retData))
                                    ResoulutionJson(retData);
                            }
                            finally
                            {
                                response.Close();
                                reader.Close();
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        currentRequest = null;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 读取收费插件标识符列表
        /// </summary>
        private void LoadChargeInfo()
        {
            lock (instance)
            {
                try
                {
                    //创建request请求对象
                    HttpWebRequest request = WebRequest.Create("http://plugin.service.example/PlugInProduct/LoadChargeInfo") as HttpWebRequest;
                    currentRequest = request;
                    //请求方式Get或者Post
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.Timeout = 15000;

                    //要POST的数据对象
                    IHashObject poData = new HashObject();
                    // The request carries only a fixed mainversion value, the same one used to
                    // filter the local table.
                    poData["mainversion"] = "BS";

                    //组织要提交的数据
                    byte[] bytes = Encoding.UTF8.GetBytes(AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(poData)));

                    //设置request的内容长度
                    request.ContentLength = bytes.Length;
                    try
                    {
                        Stream outstream = request.GetRequestStream();
                        outstream.Write(bytes, 0, bytes.Length);
                        outstream.Close();
                        HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                        if (response != null && response.StatusCode == HttpStatusCode.OK)
                        {
                            StreamReader reader = new StreamReader(response.GetResponseStream());
                            try
                            {
                                string retData = reader.ReadToEnd();

                                retData = AESCommon.DecryptByAES(retData);
                                // The old list is cleared only after a successful response, so a
                                // network failure keeps the previous cycle's paid list in place.
                                PlugInChargeInfoList.Clear();
                                if (!string.IsNullOrEmpty(retData))
                                    ResolutionChargeInfoJson(retData);
                            }
                            finally
                            {
                                response.Close();
                                reader.Close();
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        currentRequest = null;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 添加插件信息
        /// </summary>
        public void AddPlugInInfo(string APlugInFileName, string APlugInCaption, string ADeveloperName)
        {
            // Reports a plug-in's details to the server under the shared lock. The request is
            // built like RegPlugIn's but without contact fields, and it needs no validation.
            lock (instance)
            {
                try
                {
                    //创建request请求对象
                    HttpWebRequest request = WebRequest.Create("http://plugin.service.example/PlugInProduct/AddPlugInInfo") as HttpWebRequest;
                    currentRequest = request;
                    //请求方式Get或者Post
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.Timeout = 15000;

                    //要POST的数据对象
                    IHashObject poData = new HashObject();
                    poData["machineid"] = PlugInMachineId;
                    try
                    {
                        poData["machinename"] = HardWareCommon.GetComputerName();
                        poData["osversion"] = HardWareCommon.GetOSVersion();
                    }
                    catch { }
                    if (VersionSystem.OnlineVerify)
                        poData["dogno"] = OnlineVerifier.DogNo;
                    else
                        poData["dogno"] = DogInfo.DogNo;
                    poData["unique"] = PlugInUnique;
                    poData["pluginfilename"] = APlugInFileName;
                    poData["plugincaption"] = APlugInCaption;
                    poData["developername"] = ADeveloperName;
                    poData["subproduct"] = "CMNET";
                    poData["version"] = "18.5";
                    HardWareCommon.GetIP(out string ip, out string gateway, out string subnet);
                    poData["ip"] = ip;
                    poData["gateway"] = gateway;
                    poData["subnet"] = subnet;

                    //组织要提交的数据
                    byte[] bytes = Encoding.UTF8.GetBytes(AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(poData)));

                    //设置request的内容长度
                    request.ContentLength = bytes.Length;
                    try
                    {
                        Stream outstream = request.GetRequestStream();
                        outstream.Write(bytes, 0, bytes.Length);
                        outstream.Close();
                        HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                        if (response != null && response.StatusCode == HttpStatusCode.OK)
                        {
                            StreamReader reader = new StreamReader(response.GetResponseStream());
                            try
                            {
                                // The decrypted reply is parsed for retcode, but the value is
                                // discarded when the method returns.
                                int retCode = -1;
                                string retData = reader.ReadToEnd();

                                retData = AESCommon.DecryptByAES(retData);
                                if (!string.IsNullOrEmpty(retData))
                                {
                                    JObject jo = JsonConvert.DeserializeObject(retData) as JObject;
                                    retCode = jo.GetValue<int>("retcode");
                                }
                            }
                            finally
                            {
                                response.Close();
                                reader.Close();
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        currentRequest = null;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 解析Json
        /// </summary>
        private void ResoulutionJson(string json)
        {
            // Contact details in the reply overwrite the local ones on every successful load. A
            // missing field would make the Trim call throw, which ends the parse inside the
            // callers' catch blocks.
            JObject jo = JsonConvert.DeserializeObject(json) as JObject;
            instance.CompanyName = jo.GetValue<string>("companyname").Trim();
            instance.Address = jo.GetValue<string>("address").Trim();
            instance.Contact = jo.GetValue<string>("contact").Trim();
            instance.Telephone = jo.GetValue<string>("telephone").Trim();
            instance.Mobile = jo.GetValue<string>("mobile").Trim();
            instance.EMail = jo.GetValue<string>("email").Trim();
            // Plug-ins arrive as numbered properties rather than an array. For example,
            // plugincount "2" reads plugin1 and plugin2.
            int liPlugInCount = AppUtils.ToInt32(jo.GetValue<string>("plugincount").Trim());
            for (var i = 0; i < liPlugInCount; i++)
                GetJosnToPlugIn(json, "plugin" + (i + 1).ToString());
        }

        /// <summary>
        /// Builds a PlugInRegInfo from the property named by patch and inserts it into the cache,
        /// replacing any entry with the same name.
        /// </summary>
        private void GetJosnToPlugIn(string json, string patch)
        {
            // The full JSON text is reparsed on every call, so each plug-in costs a full parse of
            // the reply.
            JObject jao = JsonConvert.DeserializeObject(json) as JObject;
            JObject jo = jao[patch].ToObject<JObject>();
            PlugInRegInfo loInfo = new PlugInRegInfo();
            loInfo.PlugInFileName = jo.GetValue<string>("pluginfilename").Trim();
            loInfo.RegFlag = AppUtils.ToInt32(jo.GetValue<string>("regflag").Trim());
            loInfo.FirstDate = jo.GetValue<string>("firstdate").Trim();
            loInfo.RegDate = jo.GetValue<string>("regdate").Trim();
            loInfo.ExpiredDate = jo.GetValue<string>("expireddate").Trim();
            loInfo.DelevoperName = jo.GetValue<string>("developername").Trim();
            // A new name goes into both collections. A repeated name, whether from the same reply
            // or left from an earlier merge, only has its dictionary entry replaced, so PlugInList
            // keeps one copy.
            if (!PlugInList.Contains(loInfo.PlugInFileName))
            {
                PlugInList.Add(loInfo.PlugInFileName);
                PlugInInfoDic.Add(loInfo.PlugInFileName, loInfo);
            }
            else
            {
                // The server's regflag is taken as is, so values outside the documented set pass
                // straight through to PlugInHasReg.
                PlugInInfoDic.Remove(loInfo.PlugInFileName);
                PlugInInfoDic.Add(loInfo.PlugInFileName, loInfo);
            }
        }

        /// <summary>
        /// 解析收费插件
        /// </summary>
        private void ResolutionChargeInfoJson(string json)
        {
            JObject jao = JsonConvert.DeserializeObject(json) as JObject;
            // Paid entries use the same numbered pattern. For example, recordcount 3 reads charge1
            // through charge3.
            int liRecordCount = AppUtils.ToInt32(jao.GetValue<string>("recordcount"));
            for (int liIndex = 0; liIndex < liRecordCount; liIndex++)
            {
                JObject jo = jao["charge" + (liIndex + 1).ToString()].ToObject<JObject>();
                // Names are trimmed, lower-cased and deduplicated, which is why PlugInForCharge
                // lower-cases its argument before searching.
                string plugInFileName = jo.GetValue<string>("pluginfilename").Trim().ToLower();
                if (!PlugInChargeInfoList.Contains(plugInFileName))
                    PlugInChargeInfoList.Add(plugInFileName);
            }
        }

        /// <summary>
        /// 更新插件使用时间
        /// </summary>
        private void UpdateUsePlugInTime()
        {
            // Runs both from the refresh cycle and from PlugInHasReg's one-off thread. The lock
            // keeps those two runs from overlapping.
            lock (instance)
            {
                // With nothing in use there is nothing to report, so no request is sent.
                if (PlugInUseList.Count <= 0)
                    return;
                string lsPlugInName = "";
                // Names are joined with "*". For example, a.dll and b.dll become "a.dll*b.dll",
                // and a single name is sent without any separator.
                for (int liIndex = 0; liIndex < PlugInUseList.Count; liIndex++)
                {
                    if (string.IsNullOrEmpty(lsPlugInName))
                        lsPlugInName = PlugInUseList[liIndex];
                    else
                        lsPlugInName = lsPlugInName + "*" + PlugInUseList[liIndex];
                }
                try
                {
                    //创建request请求对象
                    HttpWebRequest request = WebRequest.Create("http://plugin.service.example/PlugInProduct/UpdatePlugInTime") as HttpWebRequest;
                    currentRequest = request;
                    //请求方式Get或者Post
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.Timeout = 15000;

                    //要POST的数据对象
                    IHashObject poData = new HashObject();
                    poData["machineid"] = PlugInMachineId;
                    poData["version"] = "18.5";
                    poData["pluginlist"] = lsPlugInName;

                    //组织要提交的数据
                    byte[] bytes = Encoding.UTF8.GetBytes(AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(poData)));

                    //设置request的内容长度
                    request.ContentLength = bytes.Length;
                    try
                    {
                        Stream outstream = request.GetRequestStream();
                        outstream.Write(bytes, 0, bytes.Length);
                        outstream.Close();
                        HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                        if (response != null && response.StatusCode == HttpStatusCode.OK)
                        {
                            StreamReader reader = new StreamReader(response.GetResponseStream());
                            try
                            {
                                string retData = reader.ReadToEnd();

                                retData = AESCommon.DecryptByAES(retData);
                                // Unlike LoadPlugInInfo, the lists are not cleared first. The
                                // reply's entries are merged in, replacing same-named ones and
                                // adding new ones, while other cached names stay.
                                if (!string.IsNullOrEmpty(retData))
                                    ResoulutionJson(retData);
                            }
                            finally
                            {
                                response.Close();
                                reader.Close();
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        currentRequest = null;
                    }
                }
                catch
                {
                }
            }
        }
    }
}
