/*
 * Checks this installation's licence against a remote service and exposes the result through
 * static properties backed by a single instance created when the type is first used. Construction
 * derives a machine code, restores the last registration from an AES-encrypted registry value, and
 * prepares a background thread. Once BeginVerify starts that thread, it reloads the industry list
 * and re-verifies about once an hour, using encrypted form POSTs. Verify, register and binding
 * requests each carry a fresh random token, which verify and register replies may echo back
 * encrypted. A reply that passes the checks replaces the cached registration and is written back
 * to the registry, while network failures are counted and persisted until MAX_RETRY clears the
 * cache and forces trial mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using Microsoft.Win32;
using System.Web.Script.Serialization;
using System.Threading;
using System.Security.Cryptography;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ServerCommonLibrary.OnlineVerify
{
    /// <summary>
    /// Every public member is static and forwards to the private instance. The senders that track
    /// currentRequest all lock on that instance, so one tracked request is outstanding at a time
    /// and registerInfo is replaced under the lock.
    /// </summary>
    public class OnlineVerifier
    {
        /// <summary>
        /// Most values arrive in the server reply, but some are set locally. HardwareError is set
        /// when no machine code can be produced. TemporaryRegisted and TemporaryExpired come from
        /// the cached registry record at startup. TokenCheckFaield marks a reply that fails to
        /// decrypt, parse or echo the token. NetworkError is the default until a reply arrives, and
        /// it is restored by Clear.
        /// </summary>
        public enum VerifyResult
        {
            NetworkError = 0,
            HardwareError = 1,
            TemporaryRegisted = 2,
            TemporaryExpired = 3,
            TokenCheckFaield = 4,
            ParamError = 5,
            NotFound = 6,
            Auditing = 7,
            Registed = 8,
            Expired = 9,
            DuplicateAccess = 10,
            vrTrialExpired = 11,
            UnRegTrialing = 12,
            BeEliminated = 13
        }

        public static string MachineID
        {
            // This is empty when the constructor could not generate a machine code.
            get { return instance.machineid; }
        }

        public static int RegFlag
        {
            get
            {
                // Only a server-confirmed Registed or a still-valid cached TemporaryRegisted
                // counts here. UnRegTrialing gives 0 even though DoVerify turns trial mode off for
                // it, and so does Expired.
                return (instance.registerInfo.result == VerifyResult.Registed || instance.registerInfo.result == VerifyResult.TemporaryRegisted) ? 1 : 0;
            }
        }

        public static OnlineVerifier.VerifyResult Result
        {
            get { return instance.registerInfo.result; }
        }

        public static string Company
        {
            get { return instance.registerInfo.company; }
        }

        public static string Area
        {
            get
            {
                // When province and district are equal, only one copy is returned; otherwise the
                // two are concatenated. For example, "A" and "A" gives "A", while "A" and "B"
                // gives "AB". An empty province falls to the concatenation and so yields just the
                // district.
                if (!string.IsNullOrEmpty(instance.registerInfo.province) && instance.registerInfo.province.Equals(instance.registerInfo.district))
                    return instance.registerInfo.province;
                else
                    return instance.registerInfo.province + instance.registerInfo.district;
            }
        }

        public static string Address
        {
            get { return instance.registerInfo.address; }
        }

        public static string Contact
        {
            get { return instance.registerInfo.contact; }
        }

        public static string EMail
        {
            get { return instance.registerInfo.email; }
        }

        public static string Telephone
        {
            get { return instance.registerInfo.telephone; }
        }

        public static string Cellphone
        {
            get { return instance.registerInfo.cellphone; }
        }

        public static int UserCount
        {
            get { return instance.registerInfo.usercount; }
        }

        public static int AccountCount
        {
            get { return instance.registerInfo.accountnum; }
        }

        public static string FirstDate
        {
            get { return instance.registerInfo.firstdate; }
        }

        public static string RegisterDate
        {
            get { return instance.registerInfo.registerdate; }
        }

        public static string ExpiredDate
        {
            // The value 9999-12-31 is treated as no expiry and replaced by a fixed display text.
            // Every other stored value is passed through unchanged.
            get { return instance.registerInfo.expireddate == "9999-12-31" ? "永不过期" : instance.registerInfo.expireddate; }
        }

        public static int ExpiredDay
        {
            // The constructor sets this only for cached registrations ending within 15 days.
            // Otherwise it holds whatever the last verification reply sent, or 0.
            get { return instance.registerInfo.expiredday; }
        }

        public static string RegisterType
        {
            get { return instance.registerInfo.registertype; }
        }

        public static string CertCode
        {
            // This stays empty until GetCertInfo succeeds; SafeCode works the same way.
            get { return instance.certcode; }
        }

        public static string SafeCode
        {
            get { return instance.safecode; }
        }

        public static string DogNo
        {
            get { return instance.registerInfo.dogno; }
        }

        public static string UserCardNo
        {
            get { return instance.registerInfo.usercard; }
        }
        
        public static string VerificaCode
        {
            get { return instance.registerInfo.verificacode; }
        }

        
        /// <summary>
        /// Starts the background loop. The loop is started only when neither the flag nor IsAlive
        /// shows it is already running. The thread field is assigned only when the constructor
        /// obtained a machine code.
        /// </summary>
        public static void BeginVerify()
        {
            lock (instance)
            {
                if (!instance.threadAlive && !instance.thread.IsAlive)
                    instance.thread.Start();
            }
        }

        /// <summary>
        /// Clearing threadAlive makes the loop's while condition fail. Aborting currentRequest
        /// breaks off a blocking HTTP call, and Abort plus Join end the thread even during its
        /// hour-long Sleep. Nothing happens if the loop never ran, because threadAlive is set only
        /// inside the thread body.
        /// </summary>
        public static void EndVerify()
        {
            lock (instance)
            {
                if (instance.threadAlive) 
                {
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

        /// <summary>
        /// Runs a synchronous verification first, so the snapshot reflects the server's latest
        /// reply when the server is reachable. Passing false means a failure here does not add to
        /// the MAX_RETRY tally. Keys are the lowercase RegisterInfo field names.
        /// </summary>
        public static IHashObject GetRegisterInfo() 
        {
            instance.DoVerify(false);
            IHashObject info = new HashObject();
            info["agent"] = instance.registerInfo.agent;
            info["company"] = instance.registerInfo.company;
            info["province"] = instance.registerInfo.province;
            info["district"] = instance.registerInfo.district;
            info["address"] = instance.registerInfo.address;
            info["contact"] = instance.registerInfo.contact;
            info["email"] = instance.registerInfo.email;
            info["telephone"] = instance.registerInfo.telephone;
            info["cellphone"] = instance.registerInfo.cellphone;
            info["usercount"] = instance.registerInfo.usercount;
            info["registertype"] = instance.registerInfo.registertype;
            info["registertypelist"] = instance.registerInfo.registertypelist;
            info["message"] = instance.registerInfo.message;
            info["result"] = instance.registerInfo.result;
            info["dogno"] = instance.registerInfo.dogno;
            info["usercard"] = instance.registerInfo.usercard;
            info["verificacode"] = instance.registerInfo.verificacode;
            info["agentcode"] = instance.registerInfo.agentcode;
            info["industryid"] = instance.registerInfo.industryid;
            info["industryname"] = instance.registerInfo.industryname;
            info["postcode"] = instance.registerInfo.postcode;
            info["telephone2"] = instance.registerInfo.telephone2;
            info["telephone3"] = instance.registerInfo.telephone3;
            info["custresource"] = instance.registerInfo.custresource;
            info["iswww"] = instance.registerInfo.iswww;
            info["provinceid"] = instance.registerInfo.provinceid;
            info["cityid"] = instance.registerInfo.cityid;
            info["computerscount"] = instance.registerInfo.computerscount;
            info["linkmanposition"] = instance.registerInfo.linkmanposition;
            info["isexistbranchs"] = instance.registerInfo.isexistbranchs;
            info["isinternetconnected"] = instance.registerInfo.isinternetconnected;
            info["hometel"] = instance.registerInfo.hometel;
            info["agentsalesman"] = instance.registerInfo.agentsalesman;
            return info;
        }

        /// <summary>
        /// The caller's info is filled in place with machine, product, token and hardware entries
        /// before it is sent. In the returned retCode, -1 means the server was not reached and -999
        /// means the reply failed to decrypt, parse or echo the token.
        /// </summary>
        public static IHashObject NewRegister(IHashObject info) 
        {
            IHashObject retinfo = new HashObject();
            RegisterResult result = instance.DoRegister(info, false);
            retinfo["retCode"] = result.retCode;
            retinfo["retMsg"] = result.retMsg;
            return retinfo;
        }

        /// <summary>
        /// Identical to NewRegister except that isUpdate is sent as true.
        /// </summary>
        public static IHashObject UpdateRegister(IHashObject info)
        {
            IHashObject retinfo = new HashObject();
            RegisterResult result = instance.DoRegister(info, true);
            retinfo["retCode"] = result.retCode;
            retinfo["retMsg"] = result.retMsg;
            return retinfo;
        }

        /// <summary>
        /// Returns the list that LoadIndustryInfo fills on the background thread. The lock covers
        /// only reading the field, and the list is empty until a load succeeds.
        /// </summary>
        public static List<IHashObject> GetIndustryInfo()
        {
            lock (instance)
            {
                return instance.FIndustryInfoList;
            }
        }

        /// <summary>
        /// After a successful bind, the registration is fetched again. That refresh replaces
        /// registerInfo entirely, including the dogno and verificacode that BindingDogNo just
        /// stored, with whatever the server now returns.
        /// </summary>
        public static bool BindDogNo(string ADogNo, string AVerificaCode, ref string errMsg)
        {
            bool result = instance.BindingDogNo(ADogNo, AVerificaCode, ref errMsg);
            if (result)
                instance.GetVerifyResult();
            return result;
        }

        /// <summary>
        /// Element type of registertypelist; it is only ever filled by deserialisation.
        /// </summary>
        private class RegType {
            public string typename = "";
        }
        /// <summary>
        /// Shape of the verification reply, which JavaScriptSerializer fills by matching public
        /// field names. A fresh object is built for every reply, so any field the reply omits keeps
        /// the initializer value shown here. For example, a reply without a result reads as
        /// NetworkError with the network-error message.
        /// </summary>
        private class RegisterInfo {
            public VerifyResult result = VerifyResult.NetworkError;
            public string agent = "";
            public string company = "";
            public string province = "";
            public string district = "";
            public string address = "";
            public string contact = "";
            public string email = "";
            public string telephone = "";
            public string cellphone = "";
            public int usercount = 0;
            public string firstdate = "";
            public string registerdate = "";
            public string expireddate = "";
            public int expiredday = 0;
            public string registertype = "";
            public string dogno = "";
            public string usercard = "";
            public string verificacode = "";
            public string agentcode = "";
            public int industryid = -1;
            public string industryname = "";
            public string postcode = "";
            public string telephone2 = "";
            public string telephone3 = "";
            public int custresource = -1;
            public int iswww = -1;
            public int provinceid = -1;
            public int cityid = -1;
            public int computerscount = -1;
            public int linkmanposition = -1;
            public int isexistbranchs = -1;
            public int isinternetconnected = -1;
            public string hometel = "";
            public string agentsalesman = "";
            public int accountnum = 0;
            public string message = "连接验证服务器失败，请稍候重试。";
            /// <summary>
            /// The server's encrypted echo of the request token, compared in GetVerifyResult.
            /// </summary>
            public string token = "";
            public List<RegType> registertypelist = new List<RegType>();

            /// <summary>
            /// Called by ProcessNetworkError once the failure limit is reached, so the properties
            /// stop reporting any registration, company or contact details.
            /// </summary>
            public void Clear() {
                result = VerifyResult.NetworkError;
                agent = "";
                company = "";
                province = "";
                district = "";
                address = "";
                contact = "";
                email = "";
                telephone = "";
                cellphone = "";
                usercount = 0;
                firstdate = "";
                registerdate = "";
                expireddate = "";
                expiredday = 0;
                registertype = "";
                dogno = "";
                usercard = "";
                verificacode = "";
                agentcode = "";
                industryid = 0;
                industryname = "";
                postcode = "";
                telephone2 = "";
                telephone3 = "";
                custresource = 0;
                iswww = 0;
                provinceid = 0;
                cityid = 0;
                computerscount = 0;
                linkmanposition = 0;
                isexistbranchs = 0;
                isinternetconnected = 0;
                hometel = "";
                agentsalesman = "";
                message = VALIDATE_NETWORK_ERROR;
                token = "";
            }
        }
        /// <summary>
        /// Reply shape for both register and binding calls. Its defaults, -1 with the registration
        /// network-error message, are what callers receive when no usable reply arrives.
        /// </summary>
        private class RegisterResult {
            public int retCode = -1;
            public string retMsg = "连接注册服务器失败，请稍候重试。";
            public string token = "";
        }
        /// <summary>
        /// With one-hour passes, 48 consecutive failed background checks are needed before the
        /// cached registration is dropped. The tally is restored from the registry, so it also
        /// counts failures from before a restart.
        /// </summary>
        private const int MAX_RETRY = 48;
        /// <summary>
        /// 3600 * 1000 ms is one hour between the end of one background pass and the start of the
        /// next.
        /// </summary>
        private const int INTERVAL = 3600 * 1000;
        /// <summary>
        /// Base key under HKEY_LOCAL_MACHINE; the constructor may append a per-dog subkey to it.
        /// </summary>
        private const string REGISTRY_PATH = "Software\\GarveLin\\CMProducts\\CMSQ\\CMNET";
        private const string REG_NETWORK_ERROR = "连接注册服务器失败，请稍候重试。";
        private const string VALIDATE_NETWORK_ERROR = "连接验证服务器失败，请稍候重试。";
        private const string VALIDATE_HARDWARE_ERROR = "获取唯一码失败。";
        private const string VALIDATE_TOKEN_ERROR = "从服务器获取注册数据错误：校验失败。";
        private const string BINDDOG_TOKEN_ERROR = "绑定加密狗失败：校验失败。";
        
        /// <summary>
        /// Built during type initialisation, so the first access to any static member runs the
        /// constructor, including its registry read and machine code generation.
        /// </summary>
        private static OnlineVerifier instance = new OnlineVerifier();

        private Thread thread;
        private string registryPath = REGISTRY_PATH;
        private string machineid = "";
        
        /// <summary>
        /// Set true by the thread body itself and cleared only by EndVerify.
        /// </summary>
        private bool threadAlive = false;
        /// <summary>
        /// Counts consecutive failed background verifications. It is loaded from the registry
        /// record and written back with every save, so the count survives restarts.
        /// </summary>
        private int faieldCount = 0;
        /// <summary>
        /// Kept so EndVerify can abort a blocking call; each sender that sets it clears it again in
        /// its finally block.
        /// </summary>
        private HttpWebRequest currentRequest;
        /// <summary>
        /// Built on first use. Only the token and hardware entries are rewritten on later calls.
        /// </summary>
        private IHashObject verifyParam, bindingParam;
        private RegisterInfo registerInfo = new RegisterInfo();
        private string certcode = "";
        private string safecode = "";
        private List<IHashObject> FIndustryInfoList = new List<IHashObject>();

        /// <summary>
        /// These mirror the last values written to the registry. A failed check re-saves them, so
        /// the old registration stays stored while the failure count grows.
        /// </summary>
        private int lastCount = 0;
        private string lastExpiredDate = "";
        private int lastAccountNum = 0;

        public OnlineVerifier() {
            int count = 0;
            string expireddate = "";
            int accountnum = 0;

            // Trial mode starts on and is switched off here only when a valid cached registration
            // is found.
            ServerCommonLibrary.Common.SysDef.IsTrial = true;

            // A dog serial file in the system directory selects a separate registry record for
            // that dog.
            string path = ServerCommonLibrary.Common.CommonFunc.GetSystemDirectory() + "\\SoftDogSerialNoVerify";
            if (File.Exists(path))
            {
                // The file is read as UTF-16 (Encoding.Unicode) before decryption.
                StreamReader sr = new StreamReader(path, Encoding.Unicode);
                string text = sr.ReadToEnd();
                try
                {
                    string dogSerialNo = AESCommon.DecryptByAES(text);
                    // The decrypted text must be longer than the two markers combined (8 + 7 = 15
                    // characters) and must begin and end with them. Only then is the whole text,
                    // markers included, appended as a subkey. Any decryption error keeps the base
                    // path.
                    if (dogSerialNo.Length > 15 && dogSerialNo.Substring(0, 8).Equals("$CMSQGM$") && dogSerialNo.Substring(dogSerialNo.Length - 7, 7).Equals("@CWCMGM"))
                        registryPath += "\\" + dogSerialNo;
                }
                catch { }
            }

            machineid = MachineCodeGenerator.NewMachineCode;
            
            // Without a machine code, no registry lookup is made and no thread is created, so the
            // result stays HardwareError.
            if (string.IsNullOrEmpty(machineid)) 
            {
                registerInfo.result = VerifyResult.HardwareError;
                registerInfo.message = VALIDATE_HARDWARE_ERROR;
            }
            else 
            {
                // A readable cached record becomes the baseline that later failed checks keep
                // re-saving.
                if (GetRegisterInfoFromRegistry(out count, out expireddate, out accountnum)) 
                {
                    lastCount = count;
                    lastExpiredDate = expireddate;
                    lastAccountNum = accountnum;
                    DateTime endDate;

                    // The cache is trusted only with a positive user count and a parseable date.
                    // Records that DoVerify saves for unregistered results have count 0 and an
                    // empty date, so they are ignored here.
                    if (count > 0 && !string.IsNullOrEmpty(expireddate) && DateTime.TryParse(expireddate, out endDate))
                    {
                        registerInfo.usercount = count;
                        registerInfo.expireddate = expireddate;
                        // The comparison uses dates only, so the expiry day itself still counts as
                        // valid.
                        if (DateTime.Now.Date <= endDate)
                        {
                            registerInfo.result = VerifyResult.TemporaryRegisted;
                            registerInfo.message = (registerInfo.expireddate == "9999-12-31" ? "已永久注册" : "已注册，注册到期日期" + registerInfo.expireddate) + "。（连接服务器失败，无法获取其他信息）";
                            SysDef.IsTrial = false;
                            if (registerInfo.expireddate != "9999-12-31") {
                                // The day count includes today. An expiry three days ahead gives 3
                                // + 1 = 4, which is within 15 and is reported; one 20 days ahead
                                // gives 21 and leaves expiredday at 0.
                                int expiredday = (endDate - DateTime.Now.Date).Days + 1;
                                if (expiredday <= 15)  // >15天的不用返回相关日期
                                    registerInfo.expiredday = expiredday;
                            }
                        }
                        else 
                        {
                            registerInfo.result = VerifyResult.TemporaryExpired;
                            registerInfo.message = "您的注册信息已到期，请续费。注册到期日期" + registerInfo.expireddate + "。您可以直接重新申请注册，也可以联系代理商。（连接服务器失败，无法获取其他信息）";
                        }
                    }
                }

                // The body sets threadAlive itself and loops until EndVerify clears it.
                thread = new Thread(() => 
                {
                    threadAlive = true;
                    while (threadAlive) 
                    {
                        try 
                        {
                            LoadIndustryInfo();
                            // Industry data is loaded before each verification. Exceptions from
                            // either call are swallowed so one bad pass cannot end the loop, and
                            // true makes unreachable-server results count toward MAX_RETRY.
                            DoVerify(true);
                        }
                        catch 
                        {
                        }
                        Thread.Sleep(INTERVAL);
                    }
                    
                });
                // Background status means the thread never keeps the process alive on its own.
                thread.IsBackground = true;
            }
        }

        /// <summary>
        /// Applies a verification outcome: a reply from the server resets the failure tally and
        /// updates trial mode and the registry, while no reply may count as a network failure.
        /// </summary>
        private void DoVerify(bool incFaieldCount) 
        {
            if (GetVerifyResult())
            {
                faieldCount = 0;
                // Trial mode goes off for Registed and UnRegTrialing. Every other reply result,
                // including Expired and TokenCheckFaield, turns it back on.
                ServerCommonLibrary.Common.SysDef.IsTrial = !(registerInfo.result == VerifyResult.Registed || registerInfo.result == VerifyResult.UnRegTrialing);
                switch (registerInfo.result)
                {
                    // Only Registed and Expired are cached with their real values. Other results
                    // store count 0 and an empty date, which the constructor's count > 0 test
                    // skips. Because faieldCount was just zeroed, the saved record also resets the
                    // persisted tally.
                    case VerifyResult.Registed:
                    case VerifyResult.Expired:
                        SaveRegisterInfoToRegistry(registerInfo.usercount, registerInfo.expireddate, registerInfo.accountnum);
                        break;
                    default:
                        SaveRegisterInfoToRegistry(0, "", 0);
                        break;
                }
            }
            else 
            {
                // GetRegisterInfo passes false, so on-demand checks never advance the failure
                // count.
                if (incFaieldCount)
                    ProcessNetworkError();
            }
        }

        /// <summary>
        /// Re-saves the previous values together with the incremented count, so the tally persists.
        /// When the count reaches MAX_RETRY, for example on the 48th consecutive failure, trial
        /// mode is forced and the in-memory registration is wiped, while the registry keeps the old
        /// values.
        /// </summary>
        private void ProcessNetworkError() {
            faieldCount++;
            SaveRegisterInfoToRegistry(lastCount, lastExpiredDate, lastAccountNum);
            if (faieldCount >= MAX_RETRY) 
            {
                SysDef.IsTrial = true;
                registerInfo.Clear();
            }
        }

        /// <summary>
        /// Returns true whenever the server answered 200, even if the reply then failed the token
        /// checks. It returns false when the server was unreachable or answered with another
        /// status. DoVerify relies on this split to choose between accepting the result and
        /// counting a network failure.
        /// </summary>
        private bool GetVerifyResult()
        {
            lock (instance)
            {
                HttpWebRequest request = WebRequest.Create("http://dh.verify.example/MainProduct/Validate") as HttpWebRequest;
                currentRequest = request;
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Timeout = 10000;
                string token = GetToken();
                // Parameters are URL-encoded, encrypted as one string and sent as a UTF-8 body.
                // ContentLength is set from the byte count before the request stream is opened.
                byte[] data = Encoding.UTF8.GetBytes(AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(GetVerifyParams(token))));
                request.ContentLength = data.Length;
                try
                {
                    Stream newStream = request.GetRequestStream();
                    newStream.Write(data, 0, data.Length);
                    newStream.Close();

                    HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        StreamReader reader = new StreamReader(response.GetResponseStream());
                        try
                        {
                            string json = AESCommon.DecryptByAES(reader.ReadToEnd());
                            // The whole object is replaced, so fields missing from the reply take
                            // RegisterInfo defaults rather than keeping previous values.
                            registerInfo = new JavaScriptSerializer().Deserialize<RegisterInfo>(json);
                            bool grantsUse = registerInfo.result == VerifyResult.Registed || registerInfo.result == VerifyResult.UnRegTrialing || registerInfo.result == VerifyResult.Expired;
                            // A reply without a token is rejected only if its result would grant
                            // use (Registed, UnRegTrialing or Expired). A reply with a token is
                            // rejected when decrypting it does not yield the token just sent. For
                            // example, sending "K3pQz" and getting back text that decrypts to
                            // "K3pQz" passes, while a Registed reply without a token becomes
                            // TokenCheckFaield.
                            if (string.IsNullOrEmpty(registerInfo.token) ? grantsUse : !CheckToken(token, registerInfo.token))
                            {
                                registerInfo.result = VerifyResult.TokenCheckFaield;
                                registerInfo.message = VALIDATE_TOKEN_ERROR;
                            }

                        }
                        catch
                        {
                            // Decryption or parse errors are treated like a failed token check.
                            // Since the server did answer, the method still returns true and the
                            // error is not counted as a network failure.
                            registerInfo.result = VerifyResult.TokenCheckFaield;
                            registerInfo.message = VALIDATE_TOKEN_ERROR;
                        }
                        finally
                        {
                            response.Close();
                            reader.Close();
                        }
                    }
                    else 
                    {
                        // A non-OK status is handled as an unreachable server.
                        return false;
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
                finally
                {
                    currentRequest = null;
                }
            }
        }

        /// <summary>
        /// Mirrors GetVerifyResult for registration. The outcome is returned to the caller and
        /// never written into registerInfo.
        /// </summary>
        private RegisterResult DoRegister(IHashObject info,  bool isUpdate) 
        {
            lock (instance)
            {
                HttpWebRequest request = WebRequest.Create("http://dh.verify.example/MainProduct/Register") as HttpWebRequest;
                currentRequest = request;
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Timeout = 10000;
                string token = GetToken();
                // Fills the caller's dictionary in place before it is encoded.
                SetRegisterInfo(info, token, isUpdate);
                byte[] data = Encoding.UTF8.GetBytes(AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(info)));
                request.ContentLength = data.Length;
                try
                {
                    Stream newStream = request.GetRequestStream();
                    newStream.Write(data, 0, data.Length);
                    newStream.Close();

                    HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {

                        StreamReader reader = new StreamReader(response.GetResponseStream());
                        try
                        {
                            RegisterResult registerResult = new RegisterResult();
                            try
                            {
                                string json = AESCommon.DecryptByAES(reader.ReadToEnd());
                                registerResult = new JavaScriptSerializer().Deserialize<RegisterResult>(json);
                                // A registration reply is checked only when it includes a token; a
                                // reply without one is returned exactly as parsed.
                                if (!string.IsNullOrEmpty(registerResult.token) && !CheckToken(token, registerResult.token))
                                    SetRegisterFailed(registerResult);
                                return registerResult;
                            }
                            catch
                            {
                                // SetRegisterFailed marks whichever object is current: the fresh
                                // default if deserialisation threw, or the parsed reply if a later
                                // step did.
                                SetRegisterFailed(registerResult);
                                return registerResult;
                            }
                        }
                        finally
                        {
                            response.Close();
                            reader.Close();
                        }
                    }
                    else
                    {
                        // Returning the default (-1 with the network message) tells the caller the
                        // server was not reached.
                        return new RegisterResult();
                    }
                }
                catch
                {
                    return new RegisterResult();
                }
                finally
                {
                    currentRequest = null;
                }
            }
        }

        /// <summary>
        /// Sends the dog number and verification code with the binding parameters. Success needs a
        /// 200 reply that decrypts and parses with retCode 0 or more; only the return code is
        /// examined. On success the two values are stored in registerInfo at once.
        /// </summary>
        private bool BindingDogNo(string ADogNo, string AVerificaCode, ref string errMsg)
        {
            lock (instance)
            {
                HttpWebRequest request = WebRequest.Create("http://dh.verify.example/MainProduct/BindingDogNo") as HttpWebRequest;
                currentRequest = request;
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Timeout = 10000;
                string token = GetToken();
                errMsg = "";
                IHashObject info = GetBindingParams(token);
                info["DogNo"] = ADogNo;
                info["VerificaCode"] = AVerificaCode;
                byte[] data = Encoding.UTF8.GetBytes(AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(info)));
                request.ContentLength = data.Length;
                try
                {
                    Stream newStream = request.GetRequestStream();
                    newStream.Write(data, 0, data.Length);
                    newStream.Close();

                    HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {

                        StreamReader reader = new StreamReader(response.GetResponseStream());
                        try
                        {
                            RegisterResult registerResult = new RegisterResult();
                            try
                            {
                                string json = AESCommon.DecryptByAES(reader.ReadToEnd());
                                registerResult = new JavaScriptSerializer().Deserialize<RegisterResult>(json);
                                // A negative retCode is a server refusal: its message goes to the
                                // caller and registerInfo is left untouched.
                                if (registerResult.retCode < 0)
                                {
                                    errMsg = registerResult.retMsg;
                                    return false;
                                }
                            }
                            catch
                            {
                                // Unlike a refusal, an unreadable reply marks the shared
                                // registration as TokenCheckFaield. The properties report that
                                // state until the next verification.
                                registerInfo.result = VerifyResult.TokenCheckFaield;
                                registerInfo.message = BINDDOG_TOKEN_ERROR;
                                errMsg = registerInfo.message;
                                return false;
                            }
                        }
                        finally
                        {
                            response.Close();
                            reader.Close();
                        }
                    }
                    else
                    {
                        // A non-OK status gets a fixed message asking the user to retry later.
                        errMsg = "服务器访问失败，请稍后重试。";
                        return false;
                    }
                    instance.registerInfo.dogno = ADogNo;
                    instance.registerInfo.verificacode = AVerificaCode;
                    return true;
                }
                catch(Exception e)
                {
                    // Transport exceptions surface their own message.
                    errMsg = e.Message;
                    return false;
                }
                finally
                {
                    currentRequest = null;
                }
            }
        }

        /// <summary>
        /// -999 separates an unusable reply from -1, which means no reply at all. The token is
        /// blanked as well.
        /// </summary>
        private static void SetRegisterFailed(RegisterResult registerResult)
        {
            registerResult.retCode = -999;
            registerResult.retMsg = "验证失败。";
            registerResult.token = "";
        }

        /// <summary>
        /// Static entries and network addresses are gathered only on the first call and reused
        /// afterwards, so IP, gateway and subnet reflect the machine at that moment. Token and
        /// hardware entries are overwritten on every call. Unlike the binding set, this one
        /// includes checkTrialExpired.
        /// </summary>
        private IHashObject GetVerifyParams(string token)
        {
            if (verifyParam == null)
            {
                verifyParam = new HashObject();
                verifyParam["MachineID"] = machineid;
                verifyParam["OldMachineID"] = "";

                // Some literals have a leading space that Trim removes before they are sent.
                string product=" CMSQ";
                string subproduct="CMNET";
                string version=" V18.5";
                string appname= "《管家婆》财贸双全.Net";
                string buildstring = "Build 18.5.0.1001.20181115";

                verifyParam["Product"] = product.Trim();
                verifyParam["SubProduct"] = subproduct.Trim();
                verifyParam["Version"] = version.Trim();
                verifyParam["AppName"] = appname.Trim();
                verifyParam["BuildString"] = buildstring.Trim();

                string ip, subnet, gateway;
                HardWareCommon.GetIP(out ip, out gateway, out subnet);
                verifyParam["ip"] = ip;
                verifyParam["gateway"] = gateway;
                verifyParam["subnet"] = subnet;
                verifyParam["checkTrialExpired"] = "True";
                verifyParam["AnnualFee"] = "True";

                verifyParam["MachineName"] = HardWareCommon.GetComputerName();
                verifyParam["UserName"] = HardWareCommon.GetUserName();
                verifyParam["OSVersion"] = HardWareCommon.GetOSVersion();
            }
            verifyParam["token"] = token;
            AddHardWareInfo(verifyParam);
            return verifyParam;
        }

        /// <summary>
        /// Same cached layout as GetVerifyParams without checkTrialExpired. Keeping a separate
        /// dictionary keeps the DogNo and VerificaCode entries added by BindingDogNo out of
        /// verification requests.
        /// </summary>
        private IHashObject GetBindingParams(string token)
        {
            if (bindingParam == null)
            {
                bindingParam = new HashObject();
                bindingParam["MachineID"] = machineid;
                bindingParam["OldMachineID"] = "";

                string product = " CMSQ";
                string subproduct = "CMNET";
                string version = " V18.5";
                string appname = "《管家婆》财贸双全.Net";
                string buildstring = "Build 18.5.0.1001.20181115";
                bindingParam["Product"] = product.Trim();
                bindingParam["SubProduct"] = subproduct.Trim();
                bindingParam["Version"] = version.Trim();
                bindingParam["AppName"] = appname.Trim();
                bindingParam["BuildString"] = buildstring.Trim();

                string ip, subnet, gateway;
                HardWareCommon.GetIP(out ip, out gateway, out subnet);
                bindingParam["ip"] = ip;
                bindingParam["gateway"] = gateway;
                bindingParam["subnet"] = subnet;
                bindingParam["AnnualFee"] = "True";

                bindingParam["MachineName"] = HardWareCommon.GetComputerName();
                bindingParam["UserName"] = HardWareCommon.GetUserName();
                bindingParam["OSVersion"] = HardWareCommon.GetOSVersion();
            }
            
            bindingParam["token"] = token;
            AddHardWareInfo(bindingParam);
            return bindingParam;
        }

        /// <summary>
        /// Overwrites any same-named keys the caller supplied, so MachineID, product fields, token
        /// and isUpdate come from this instance. Unlike the cached parameter sets, it adds no
        /// network addresses or OldMachineID.
        /// </summary>
        private void SetRegisterInfo(IHashObject info, string token, bool isUpdate)
        {
            info["MachineID"] = machineid;

            string product = " CMSQ";
            string subproduct = "CMNET";
            string version = " V18.5";
            string appname = "《管家婆》财贸双全.Net";
            string buildstring = "Build 18.5.0.1001.20181115";
            info["Product"] = product.Trim();
            info["SubProduct"] = subproduct.Trim();
            info["Version"] = version.Trim();
            info["AppName"] = appname.Trim();
            info["BuildString"] = buildstring.Trim();

            info["token"] = token;
            info["isUpdate"] = isUpdate;
            info["AnnualFee"] = "True";
            info["MachineName"] = HardWareCommon.GetComputerName();
            info["UserName"] = HardWareCommon.GetUserName();
            info["OSVersion"] = HardWareCommon.GetOSVersion();
            AddHardWareInfo(info);
        }

        /// <summary>
        /// Copies the hardware details reported by MachineCodeGenerator.MachineHWInfo under
        /// HardWare-prefixed keys. Every sender calls it again just before encoding.
        /// </summary>
        private void AddHardWareInfo(IHashObject AInfo)
        {
            AInfo["HardWareMacAddress"] = MachineCodeGenerator.MachineHWInfo.MACAddress;
            AInfo["HardWareBiosManufacturer"] = MachineCodeGenerator.MachineHWInfo.BIOSManufacturer;
            AInfo["HardWareBiosVersion"] = MachineCodeGenerator.MachineHWInfo.BIOSVersion;
            AInfo["HardWareBiosIdentificationCode"] = MachineCodeGenerator.MachineHWInfo.BIOSIdentificationCode;
            AInfo["HardWareBiosSerialNumber"] = MachineCodeGenerator.MachineHWInfo.BIOSSerialNumber;
            AInfo["HardWareBiosName"] = MachineCodeGenerator.MachineHWInfo.BIOSName;
            AInfo["HardWareCpuCode"] = MachineCodeGenerator.MachineHWInfo.CPUCode;
            AInfo["HardWareCpuId"] = MachineCodeGenerator.MachineHWInfo.CPUId;
            AInfo["HardWareCpuManufacturer"] = MachineCodeGenerator.MachineHWInfo.CPUManufacturer;
            AInfo["HardWareBaseBoardModel"] = MachineCodeGenerator.MachineHWInfo.BaseBoardModel;
            AInfo["HardWareBaseBoardManufacturer"] = MachineCodeGenerator.MachineHWInfo.BaseBoardManufacturer;
            AInfo["HardWareBaseBoardSerialNumber"] = MachineCodeGenerator.MachineHWInfo.BaseBoardSerialNumber;
            AInfo["HardWareBaseBoardProduce"] = MachineCodeGenerator.MachineHWInfo.BaseBoardProduct;
            AInfo["HardWareHddInfo"] = MachineCodeGenerator.MachineHWInfo.HddInfo;
            AInfo["HardWareLocalSerialNo"] = MachineCodeGenerator.MachineHWInfo.LocalSerialNo;
        }

        /// <summary>
        /// Builds a five-character token from cryptographically random bytes, mapping each byte b
        /// to chars[b % 62]. For example, byte 200 gives 200 % 62 = 14, which is "O". A new token
        /// is made for every request, so each reply is checked against its own request.
        /// </summary>
        private string GetToken() {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789abcdefghijklmnopqrstuvwxyz";
            byte[] randomBytes = new byte[5];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                random.GetBytes(randomBytes);

            var bytes = randomBytes
              .Select(value => chars[value % chars.Length])
              .ToArray<char>();

            var finalString = new String(bytes);
            return finalString.ToString();
        }

        /// <summary>
        /// Passes only when decrypting the server's text yields exactly the token sent with that
        /// request.
        /// </summary>
        private bool CheckToken(string token, string ciphertext) {
            return AESCommon.DecryptByAES(ciphertext) == token;
        }

        /// <summary>
        /// Reads the encrypted cached registration. Every failure, including a missing key, an
        /// empty value, a bad shape or an exception, yields false with count 0, an empty date and 0
        /// accounts.
        /// </summary>
        private bool GetRegisterInfoFromRegistry(out int count, out string date, out int accountnum) {
            count = 0;
            date = "";
            accountnum = 0;
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(registryPath);
                if (key == null) return false;
                try
                {
                    string str = key.GetValue("RegisterInfo", "").ToString();
                    if (string.IsNullOrEmpty(str)) return false;
                    str = AESCommon.DecryptByAES(str);
                    string[] infos = str.Split('&');
                    // Three-field records (machine, count, date) are still accepted, and
                    // five-field records add the account count and failure count. Any other shape,
                    // or a record written for another machine code, is ignored.
                    if (infos.Length != 3 && infos.Length != 5) return false;
                    if (infos[0] != machineid) return false;
                    if (!int.TryParse(infos[1], out count)) return false;
                    date = infos[2];
                    if (infos.Length == 5) {
                        if (!int.TryParse(infos[3], out accountnum)) accountnum = 0;
                        // This writes straight into the faieldCount field, which is how the
                        // constructor's read restores the failure tally.
                        if (!int.TryParse(infos[4], out faieldCount)) faieldCount = 0;
                    }
                    return true;
                }
                finally
                {
                    key.Close();
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Updates the last* fields first, so later failed checks re-save these values even if this
        /// registry write fails.
        /// </summary>
        private void SaveRegisterInfoToRegistry(int count, string expireddate, int accountnum) {
            lastCount = count;
            lastExpiredDate = expireddate;
            lastAccountNum = accountnum;
            try
            {
                // The record layout is machine&count&date&accounts&failures. For example, machine
                // code M with 5 users, 2 accounts and no failures becomes "M&5&<date>&2&0" before
                // encryption.
                string str = AESCommon.EncryptByAES(string.Format("{0}&{1}&{2}&{3}&{4}", machineid, count, expireddate, accountnum, faieldCount));
                RegistryKey key = Registry.LocalMachine.OpenSubKey(registryPath, true);
                // A writable open is tried first, and CreateSubKey makes the key on the first
                // save. Any exception, such as lacking rights to write under HKEY_LOCAL_MACHINE,
                // is swallowed.
                if (key == null)
                    key = Registry.LocalMachine.CreateSubKey(registryPath);
                if (key == null) return;
                try
                {
                    key.SetValue("RegisterInfo", str);
                }
                finally
                {
                    key.Close();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Runs on the caller's thread under the instance lock, with a 30-second timeout. It sends
        /// the current dog and user card numbers and, when the decrypted reply is non-empty, stores
        /// the trimmed certcode and safecode. Every failure returns false. It does not set
        /// currentRequest, so EndVerify cannot abort it.
        /// </summary>
        public static bool GetCertInfo()
        {
            lock (instance)
            {
                HttpWebRequest request = WebRequest.Create("http://dh.verify.example:8059/") as HttpWebRequest;
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Timeout = 30000;
                IHashObject info = new HashObject();
                info["dogno"] = instance.registerInfo.dogno;
                info["usercard"] = instance.registerInfo.usercard;
                byte[] data = Encoding.UTF8.GetBytes(AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(info)));
                request.ContentLength = data.Length;
                try
                {
                    Stream newStream = request.GetRequestStream();
                    newStream.Write(data, 0, data.Length);
                    newStream.Close();

                    HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {

                        StreamReader reader = new StreamReader(response.GetResponseStream());
                        try
                        {
                            string json = AESCommon.DecryptByAES(reader.ReadToEnd());
                            if (!string.IsNullOrEmpty(json))
                            {
                                JObject src = JsonConvert.DeserializeObject(json) as JObject;
                                instance.certcode = ExtendFuc.GetValue<string>(src, "certcode").Trim();
                                instance.safecode = ExtendFuc.GetValue<string>(src, "safecode").Trim();
                                return true;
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
                return false;
            }
        }

        /// <summary>
        /// Runs once per background pass. The list is cleared only after a 200 reply has been
        /// decrypted, so an unreachable server keeps the previous list and an empty reply leaves it
        /// empty. All exceptions are swallowed.
        /// </summary>
        private void LoadIndustryInfo()
        {
            lock (instance)
            {
                try
                {
                    HttpWebRequest request = WebRequest.Create("http://dh.verify.example/MainProduct/LoadIndustry") as HttpWebRequest;
                    currentRequest = request;
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    // The timeout is 15 seconds here, compared with 10 for verification and 30 for
                    // the certificate call.
                    request.Timeout = 15000;
                    IHashObject info = new HashObject();
                    info["mainversion"] = "BS";
                    byte[] data = Encoding.UTF8.GetBytes(AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(info)));
                    request.ContentLength = data.Length;
                    try
                    {
                        Stream newStream = request.GetRequestStream();
                        newStream.Write(data, 0, data.Length);
                        newStream.Close();

                        HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                        if (response != null && response.StatusCode == HttpStatusCode.OK)
                        {

                            StreamReader reader = new StreamReader(response.GetResponseStream());
                            try
                            {
                                string json = AESCommon.DecryptByAES(reader.ReadToEnd());
                                FIndustryInfoList.Clear();
                                if (!string.IsNullOrEmpty(json))
                                    ResolutionIndustryInfoJson(json);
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
        /// Expects a recordcount value plus one object per record. For example, recordcount "3"
        /// reads industry1, industry2 and industry3, each giving an id and a trimmed name.
        /// </summary>
        private void ResolutionIndustryInfoJson(string json)
        {
            JObject src = JsonConvert.DeserializeObject(json) as JObject;
            int recordCount = AppUtils.ToInt32(ExtendFuc.GetValue<string>(src, "recordcount"));
            for (int i = 0; i < recordCount; i++)
            {
                // Looking up a key the JSON lacks returns null and makes ToObject throw.
                // LoadIndustryInfo then swallows the exception, keeping the entries added so far.
                JObject industry = src["industry" + (i + 1).ToString()].ToObject<JObject>();
                IHashObject index = new HashObject();
                index["id"] = ExtendFuc.GetValue<int>(industry, "id");
                index["name"] = ExtendFuc.GetValue<string>(industry, "name").Trim();
                if (!FIndustryInfoList.Contains(index))
                    FIndustryInfoList.Add(index);
            }
        }
    }
}
