/*
 * Keeps a single process-wide MQTT link that receives deflate-compressed JSON requests on a
 * per-machine server topic and publishes compressed replies. One static instance owns a background
 * worker that BeginLoad starts and EndLoad stops. Every minute the worker loads the server address
 * and tries to connect, but only when a machine code exists, an address is known and the client
 * log-on flag reads T. After connecting, the client subscribes to Server/ plus the machine code.
 * Each arriving payload is inflated, parsed and passed asynchronously to ReceiveMessage, which
 * either acknowledges a client request and forwards it to the push service or asks the phone
 * message manager for a reply. Most members lock the instance and swallow exceptions.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using Galbenia.Web;
using Galbenia.Web.Script;

using MqttClientLib;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.OnlineVerify;
using ServerCommonLibrary.PlugIn;
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneManage.Common;
namespace CommonServer.Common
{
    public class MqttManage
    {
        /// <summary>
        /// Created when the class is first used; the constructor works out the machine code and
        /// builds the worker thread but does not start it.
        /// </summary>
        private static MqttManage instance = new MqttManage();

        #region 消息接收
        public delegate void ReceiveMessageDel(string ATopic, string AMessage,string AType,string AClientId,string AServerId,string AServerClientId,string AInterfaceType);

        #endregion

        /// <summary>
        /// Pause between worker passes: 1 × 60 × 1000 = 60000 milliseconds, one minute.
        /// </summary>
        private const Int32 RetryInterval = 1 * 60 * 1000;
        private Thread thread;
        private ThreadStart workerStart;
        private string uniqueCode = "";
        /// <summary>
        /// The fallback applies only when the setting returns null; an empty value is kept, which
        /// makes GetMqttConfig fetch the address remotely.
        /// </summary>
        private string MqttServerIp = Galbenia.Configuration.AppSettings.GetString("MqttServerIp") ?? "192.168.8.234";
        private int MqttServerPort = 1883;
        private bool threadAlive = false;
        private readonly string UserName = Galbenia.Configuration.AppSettings.GetString("MqttUserName");
        private readonly string PassWord = Galbenia.Configuration.AppSettings.GetString("MqttPassWord");
        /// <summary>
        /// Static, so one client and its event handlers serve the whole process; it is created once
        /// and reused on every reconnect.
        /// </summary>
        private static MqttClient FMqttClient = null;
        #region 构造函数
        private MqttManage()
        {
            try
            {
                uniqueCode = MachineCodeGenerator.GetMqttMachineCode();
            }
            catch
            {
                // An empty code blocks every connection attempt in DoConnect; the same value is
                // also handed to the plug-in registration.
                uniqueCode = "";
            }
            PlugInOnlineRegManage.PlugInUnique = uniqueCode;
            // The body is kept in workerStart so that BeginLoad can build a new thread from it
            // after the old one has stopped.
            thread = new Thread(workerStart = new ThreadStart(() =>
            {
                threadAlive = true;
                while (threadAlive)
                {
                    try
                    {
                        // A failed pass is ignored so the loop still sleeps and retries on the
                        // next minute.
                        GetMqttConfig();
                        DoConnect();
                    }
                    catch
                    {
                    }
                    Thread.Sleep(RetryInterval);
                }
            })) { IsBackground = true };
        }
        #endregion

        #region 线程开启关闭
        public static void BeginLoad()
        {
            lock(instance)
            {
                // A thread that has already finished cannot be started again, so after EndLoad
                // a new worker thread is created with the same body before starting.
                if (!instance.threadAlive && !instance.thread.IsAlive)
                {
                    if ((instance.thread.ThreadState & ThreadState.Stopped) != 0)
                        instance.thread = new Thread(instance.workerStart) { IsBackground = true };
                    instance.thread.Start();
                }
            }
        }

        public static void EndLoad()
        {
            lock (instance)
            {
                // Clearing threadAlive ends the loop at its next check, and Abort interrupts a
                // worker that is sleeping or connecting. Join then waits for the worker to finish
                // while the lock is still held.
                if (instance.threadAlive)
                {
                    instance.threadAlive = false;
                    if (instance.thread != null)
                    {
                        if (instance.thread.IsAlive)
                        {
                            instance.thread.Abort();
                            instance.thread.Join();
                        }
                    }
                }
            }
        }
        #endregion

        #region 服务端Mqtt配置
        /// <summary>
        /// Stores T or F under the same key that DoConnect reads on every attempt, so turning it
        /// off stops new connections but does not close an existing one.
        /// </summary>
        public static void SetServerMqttConfig(bool AUseMqtt)
        {
            if (AUseMqtt)
                ConfigCommon.SetLogOnConfig("UseCaiMaoCircleApp", "T", "CLIENT", "ClientConfig");
            else
                ConfigCommon.SetLogOnConfig("UseCaiMaoCircleApp", "F", "CLIENT", "ClientConfig");
        }

        public static bool GetServerMqttConfig()
        {
            // Any value other than exactly T, including the empty default, reads as false; this
            // read does not trim the value, while DoConnect does.
            return ConfigCommon.GetLogOnConfig("UseCaiMaoCircleApp", "", "CLIENT", "ClientConfig").Equals("T");
        }
        #endregion

        #region 属性
        public static string UniqueCode
        {
            get { return instance.uniqueCode; }
        }
        #endregion

        public void GetMqttConfig()
        {
            lock (instance)
            {
                // The download runs only when no address is known. The JSON's MainServerIp and
                // MainServerPort fill the address and port. On any failure the address is cleared
                // and the port reset to 1883, so a later pass tries again.
                if (string.IsNullOrEmpty(MqttServerIp))
                {
                    try
                    {
                        string sUrl = "http://www.mqtt-config.example/cmq/config.json";
                        string Result = CommonFunc.GetUrlHtml(sUrl);
                        if (!string.IsNullOrEmpty(Result))
                        {

                            JObject ret = JsonConvert.DeserializeObject(Result) as JObject;
                            MqttServerIp = ret.GetValue<string>("MainServerIp");
                            MqttServerPort = ExtendFuc.GetValue<string>(ret, "MainServerPort").ToInt32();
                        }
                    }
                    catch (Exception)
                    {
                        MqttServerIp = "";
                        MqttServerPort = 1883;
                    }
                }
            }
        }

        private void DoConnect()
        {
            lock (instance)
            {

                //如果没有Ip地址那么下载配置
                if (string.IsNullOrEmpty(MqttServerIp))
                    GetMqttConfig();
                // Connects only when there is a machine code, a known address and no live
                // connection; an existing client object is reused, so its handlers are attached
                // only once.
                if (!string.IsNullOrEmpty(uniqueCode) && (FMqttClient == null || !FMqttClient.IsConnected) && !string.IsNullOrEmpty(MqttServerIp))
                {
                    try
                    {
                        if (ConfigCommon.GetLogOnConfig("UseCaiMaoCircleApp", "", "CLIENT", "ClientConfig").Trim().Equals("T"))
                        {

                            if (FMqttClient == null)
                            {
                                FMqttClient = new MqttClient(MqttServerIp, MqttServerPort, false, null);
                                FMqttClient.MqttMsgPublishReceived += MqttPublishArrived;
                                FMqttClient.Connectioned += new MqttClient.ConnectionedEventHandler(OnConnected);
                                FMqttClient.ConnectionClosed += new MqttClient.ConnectionClosedEventHandler(DoConnectionLost);
                            }
                            // The machine code serves as the client identifier on the broker.
                            FMqttClient.Connect(UniqueCode, UserName, PassWord, false, 2, false, null, null, true, 60);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        public void MqttSubScribe(string ATopic)
        {
            lock (instance)
            {
                try
                {
                    // Subscribes at QoS 2 only while connected; otherwise the call does nothing,
                    // and OnConnected repeats it after each connect.
                    if (FMqttClient != null && FMqttClient.IsConnected)
                    {
                        string[] topics = { ATopic };
                        byte[] qos = { 2 };
                        FMqttClient.Subscribe(topics, qos);
                    }
                }
                catch
                {
                }
            }
        }

        public void MqttSendMessage(string ATopic, byte[] AMessage, byte AQos = 2)
        {
            lock (instance)
            {
                try
                {
                    // While disconnected the message is dropped and a reconnect is tried instead;
                    // nothing is queued for later sending.
                    if (FMqttClient != null && FMqttClient.IsConnected)
                    {
                        UTF8Encoding converter = new UTF8Encoding();
                        byte[] title = converter.GetBytes(ATopic);
                        string title1 = converter.GetString(title);
                        FMqttClient.Publish(title1, AMessage, AQos, false);
                    }
                    else
                        DoConnect();
                }
                catch
                {
                }
            }
        }

        private void MqttPublishArrived(object sender, MqttMsgPublishEventArgs e)
        {
            try
            {
                ReceivePhoneMessage(e.Topic, e.Message);
            }
            catch
            {
            }
        }

        //接收消息并且对消息进行分析
        private void ReceivePhoneMessage(string ATopic, byte[] AMessage)
        {
            try
            {
                
                // Payloads must be deflate-compressed UTF-8 JSON; anything that fails to inflate
                // or parse is dropped by the catch below.
                string sMessage = UnCompressString(AMessage);//这样减少客户端的执行，服务端有能力处理
                
                JObject ret = JsonConvert.DeserializeObject(sMessage) as JObject;
                string functype = ret.GetValue<string>("functype");
                string clientid = ret.GetValue<string>("clientid");
                string serverid = ret.GetValue<string>("serverid");
                string serverclientid = ret.GetValue<string>("serverclientid");
                string sinterfacetype = ret.GetValue<string>("interfacetype");
                // A request without a serverid is treated as addressed to this machine.
                if (string.IsNullOrEmpty(serverid))
                    serverid = UniqueCode;
                
                ReceiveMessageDel del = ReceiveMessage;
                ////异步接收，消息处理机制
                IAsyncResult AsyncResult = del.BeginInvoke(ATopic, sMessage, functype, clientid, serverid, serverclientid, sinterfacetype, null /* No callback function */,
     del);

                
            }
            catch
            {

            }
            
        }
        //对数据进行压缩处理，结果还是以字节数组形式处理
        private byte[] CompressString(string str)
        {
            using(MemoryStream ms=new MemoryStream())
            {
                // Level 1 favours speed over size; Finish writes the compressed tail before
                // ToArray copies the buffer.
                using (DeflaterOutputStream ss = new DeflaterOutputStream(ms, new Deflater(1)))
                {
                    byte[] data = Encoding.UTF8.GetBytes(str);
                    ss.Write(data, 0, data.Length);
                    ss.Finish();
                    ss.Close();
                    return ms.ToArray();
                }
            }
        }
        //对数据进行解压缩操作，解压缩后还是以utf-8的格式进行数据处理
        private string UnCompressString(byte[] str)
        {
            // Reverses CompressString by inflating the bytes and decoding them as UTF-8 text.
            using (MemoryStream ms = new MemoryStream(str))
            {
                using (InflaterInputStream iis = new InflaterInputStream(ms))
                {
                    using (StreamReader sr = new StreamReader(iis, System.Text.Encoding.UTF8))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
        }

        #region Mqtt连接状态
        //连接上的事件发生了
        void OnConnected(object sender, EventArgs e)
        {
            lock (instance)
            {
                // Runs after each connect and reconnect, for example subscribing to Server/ABC for
                // machine code ABC, which is where incoming requests arrive.
                MqttSubScribe(string.Format("Server/{0}", uniqueCode));
            }
        }
        /// <summary>
        /// Reconnects as soon as the link drops instead of waiting for the worker's next one-minute
        /// pass.
        /// </summary>
        void DoConnectionLost(object sender, EventArgs e)
        {
            lock (instance)
            {
                //service恢复现场
                DoConnect();
            }
        }

        #endregion

        private void ReceiveMessage(string ATopic, string AMessage, string AType, string AClientId, string AServerId, string AServerClientId, string AInterfaceType)
        {
            //主要是防止中正订阅主题
            Thread.Sleep(300);
            string mTopic = "";
            string mMessage = "";
            // A client-type request gets an immediate reply on Client/serverid/clientid. The reply
            // echoes fromdevice and userid, returns the request's functype as backfunctype, and
            // carries the server time to the millisecond. The original message then goes to the
            // push service with the server client id.
            if (AInterfaceType == "client")
            {
                JObject ret = JsonConvert.DeserializeObject(AMessage) as JObject;
                string strUserid = ret.GetValue<string>("userid");
                string strFromdevice = ret.GetValue<string>("fromdevice");
                mTopic = string.Format("Client/{0}/{1}", AServerId, AClientId);
                mMessage = string.Format("\"code\":\"0\",\"msg\":\"\",\"fromdevice\":\"{0}\",\"backfunctype\":\"{1}\",\"userid\":\"{2}\",\"currservertime\":\"{3}\"",
                    strFromdevice, AType, strUserid, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"));
                // The fields are formatted without outer braces because string.Format would read
                // literal braces as placeholders, so the braces are added here.
                mMessage = "{" + mMessage + "}";
                MqttSendMessage(mTopic,CompressString(mMessage), 2);
                #region 消息通知
                PushServiceDelegate.DoPhoneMessage(AServerClientId, AMessage);
                #endregion
            }
            else
            {
                IHashObject hashParam = new HashObject();
                // For every other interface type, the phone message manager returns the reply text
                // and sets the reply topic through the ref argument.
                mMessage = PhoneMsgManage.ManagePhoneMsg(ATopic, AType, AClientId, AServerId, AMessage, hashParam, ref mTopic);
                //只有当接收的主题和消息都不能为空的情况下才发送消息
                if (!string.IsNullOrEmpty(mTopic) && !string.IsNullOrEmpty(mMessage))
                    MqttSendMessage(mTopic,CompressString( mMessage), 2);
                //这样减少客户端的执行，服务端有能力处理，服务端经过压缩后，客户端接收后进行处理
            }                      
        }

        /// <summary>
        /// 提供其他如何发送消息的操作
        /// </summary>
        /// <param name="ATopic"></param>
        /// <param name="AMessage"></param>
        public void SendMessage(string ATopic, string AMessage, byte AQos = 2)
        {
            lock (instance)
            {
                // Empty topics or messages are ignored; the text is compressed the same way
                // replies are, so receivers must inflate it.
                if (!string.IsNullOrEmpty(ATopic) && !string.IsNullOrEmpty(AMessage))
                    MqttSendMessage(ATopic, CompressString(AMessage), AQos);
            }
        }
    }
}
