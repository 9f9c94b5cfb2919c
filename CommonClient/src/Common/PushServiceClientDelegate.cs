/*
 * Keeps one shared polling-duplex push client registered with the server and passes its callbacks
 * on to static hooks. A one-minute timer starts when the class is first used, and each tick
 * re-sends registration with the current database and operator names; RegsiterCurrentClient does
 * the same on demand. CreateClient builds a client only when none exists. A failed or cancelled
 * registration detaches the handlers and drops the client, which lets the next tick rebuild it
 * from the last saved address. Disconnect stops the timer and tears the client down, and a later
 * CreateClient restarts the timer.
 */
using System.Windows.Threading;
using ClientCommonLibrary.Common;
using CommonClient.PushService;
using CommonServer.Common.Proxy;

namespace CommonClient.Common
{
    public class PushServiceClientDelegate
    {
        static PushServiceClient pushServiceClient;
        /// <summary>
        /// Read once when the type is initialized, so a later change to
        /// GlobalStaticParams.CurrAppClientId is not picked up here or by ClientID.
        /// </summary>
        static string clientid = GlobalStaticParams.CurrAppClientId;
        static string serviceAddress;
        /// <summary>
        /// Shared by timer_Tick, RegsiterCurrentClient and DoRegisterCompleted, so creating,
        /// registering and discarding the client do not interleave between them.
        /// </summary>
        static object lockobject = new object();
        public static event OnPhoneMessage PhoneMessage;
        static DispatcherTimer timer;
        public static OnRefreshMessage OnRefreshMessage { get; set; }

        public static OnRefreshMessageCount OnRefreshMessageCount { get; set; }

        public static OnGetTimingCallCount OnGetTimingCallCount { get; set; }

        public static string ClientID
        {
            get { return PushServiceClientDelegate.clientid; }
        }

        /// <summary>
        /// Runs before the first use of any static member, so the timer starts ticking on first use
        /// of the class, independent of CreateClient.
        /// </summary>
        static PushServiceClientDelegate()
        {
            timer = new DispatcherTimer();
            timer.Interval = new System.TimeSpan(0, 0, 1, 0, 0); // 1分钟
            timer.Tick += new System.EventHandler(timer_Tick);
            timer.Start();
        }

        /// <summary>
        /// Always stores the address and restarts a stopped timer, but an existing client keeps its
        /// old endpoint; the new address is used only once the client has been dropped. With regNow
        /// the first registration sends empty database and operator names, and later ticks send the
        /// real ones.
        /// </summary>
        public static void CreateClient(string servicePath, bool regNow)
        {
            serviceAddress = servicePath;
            if (!timer.IsEnabled) timer.Start();
            if (pushServiceClient == null)
            {
                pushServiceClient = new PushServiceClient(new System.ServiceModel.PollingDuplexHttpBinding(System.ServiceModel.Channels.PollingDuplexMode.MultipleMessagesPerPoll), new System.ServiceModel.EndpointAddress(servicePath));
                pushServiceClient.RefreshNewMessageReceived += new System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>(DoRefreshNewMessageReceived);
                pushServiceClient.RefreshMessageCountReceived += new System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>(DoRefreshMessageCountReceived);
                pushServiceClient.TimCallReceived += new System.EventHandler<TimCallReceivedEventArgs>(DoTimCallReceived);
                pushServiceClient.PhoneMessageReceived += new System.EventHandler<CommonClient.PushService.PhoneMessageReceivedEventArgs>(DoPhoneMessage);
                pushServiceClient.RegisterCompleted += new System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>(DoRegisterCompleted);
                if (regNow) pushServiceClient.RegisterAsync("", "", clientid);
            }
        }

        /// <summary>
        /// DispatcherTimer raises Tick on its dispatcher thread. Each tick rebuilds the client if a
        /// failed registration discarded it, then registers again, so registration is repeated
        /// every minute.
        /// </summary>
        static void timer_Tick(object sender, System.EventArgs e)
        {
            lock (lockobject)
            {
                if (pushServiceClient == null) CreateClient(serviceAddress, false);
                pushServiceClient.RegisterAsync(GlobalStaticParams.CurrPubDbName, GlobalStaticParams.CurrOperatorName, clientid);
            }
        }

        static void DoRegisterCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            lock (lockobject)
            {
                // Only failure or cancellation discards the client; a successful registration
                // leaves it in place. The handlers are removed before the field is cleared, so the
                // discarded client no longer reaches the static hooks.
                if (e.Cancelled || e.Error != null)
                {
                    pushServiceClient.RefreshNewMessageReceived -= new System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>(DoRefreshNewMessageReceived);
                    pushServiceClient.RefreshMessageCountReceived -= new System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>(DoRefreshMessageCountReceived);
                    pushServiceClient.TimCallReceived -= new System.EventHandler<TimCallReceivedEventArgs>(DoTimCallReceived);
                    pushServiceClient.PhoneMessageReceived -= new System.EventHandler<CommonClient.PushService.PhoneMessageReceivedEventArgs>(DoPhoneMessage);
                    pushServiceClient.RegisterCompleted -= new System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>(DoRegisterCompleted);
                    pushServiceClient = null;
                    System.GC.Collect();
                }
            }
        }

        /// <summary>
        /// These relays call a static hook only when one is set, and pass on only the count or
        /// message carried by the event data.
        /// </summary>
        static void DoRefreshNewMessageReceived(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (OnRefreshMessage != null) OnRefreshMessage();
        }

        static void DoRefreshMessageCountReceived(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (OnRefreshMessageCount != null) OnRefreshMessageCount();
        }

        static void DoTimCallReceived(object sender, TimCallReceivedEventArgs e)
        {
            if (OnGetTimingCallCount != null) OnGetTimingCallCount(e.count);
        }

        static void DoPhoneMessage(object sender, CommonClient.PushService.PhoneMessageReceivedEventArgs e) {
            if (PushServiceClientDelegate.PhoneMessage != null)
                PushServiceClientDelegate.PhoneMessage(e.message);
        }

        /// <summary>
        /// 退出登录时注销推送服务的专用客户端
        /// 也可以在这里注销推送服务
        /// </summary>
        public static void Disconnect()
        {
            // Stopping first keeps later ticks from registering again after logout.
            timer.Stop();
            try
            {
                // Any exception from the quit notice is swallowed, so the channel below is still
                // shut.
                new PushServiceUserQuitProxy().UserQuit(clientid);
            }
            catch
            {
            }
            // 关闭服务链接
            if (pushServiceClient != null)
            {
                // The inner channel, the factory and the client are aborted rather than closed,
                // and the field is cleared so a later CreateClient builds a fresh client.
                pushServiceClient.InnerChannel.Abort();
                pushServiceClient.ChannelFactory.Abort();
                pushServiceClient.Abort();
                pushServiceClient = null;
            }
        }

        /// <summary>
        /// 向服务器发出注册消息
        /// 以便服务器知道：有本客户端登录了
        /// </summary>
        public static void RegsiterCurrentClient()
        {
            // Same steps as a timer tick, for registering right away instead of waiting up to a
            // minute for the next tick.
            lock (lockobject)
            {
                if (pushServiceClient == null) CreateClient(serviceAddress, false);
                pushServiceClient.RegisterAsync(GlobalStaticParams.CurrPubDbName, GlobalStaticParams.CurrOperatorName, clientid);
            }
        }
    }
}
