/*
 * Wraps a WCF duplex proxy for the push service. Register runs asynchronously and is reported
 * through RegisterCompleted. Server callbacks reach a nested callback object, which raises the
 * matching public event on the proxy. The private constructor links that object to the proxy. When
 * the binding can build no duplex channel, the constructor clears the endpoint's callback
 * contract.
 */
namespace CommonClient.PushService
{
    using System;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// PushService.svc 的客户端：Register 异步调用，服务端的回调以 *Received 事件通知。
    /// 绑定不能承载回调时（如 Mono 为 Web 应用程序中的 PushService.svc 提供的 BasicHttpBinding），不要求回调协定，只注册。
    /// </summary>
    public class PushServiceClient : DuplexClientBase<IPushService>
    {
        public event EventHandler<AsyncCompletedEventArgs> RegisterCompleted;
        public event EventHandler<AsyncCompletedEventArgs> RefreshNewMessageReceived;
        public event EventHandler<AsyncCompletedEventArgs> RefreshMessageCountReceived;
        public event EventHandler<TimCallReceivedEventArgs> TimCallReceived;
        public event EventHandler<PhoneMessageReceivedEventArgs> PhoneMessageReceived;

        /// <summary>
        /// The public constructor creates the callback object itself, so callers supply only the
        /// binding and the address.
        /// </summary>
        public PushServiceClient(Binding binding, EndpointAddress remoteAddress)
            : this(new PushServiceClientCallback(), binding, remoteAddress)
        {
        }

        PushServiceClient(PushServiceClientCallback callback, Binding binding, EndpointAddress remoteAddress)
            : base(new InstanceContext(callback), binding, remoteAddress)
        {
            // Without this link, every callback method would dereference a null Proxy.
            callback.Proxy = this;
            // Both duplex channel shapes are tried; the callback contract is cleared only when
            // neither can be built.
            if (!binding.CanBuildChannelFactory<IDuplexChannel>() && !binding.CanBuildChannelFactory<IDuplexSessionChannel>())
                Endpoint.Contract.CallbackContractType = null;
        }

        public void RegisterAsync(string account, string etypeid, string clientid)
        {
            // This overload passes null state, which comes back as UserState in RegisterCompleted.
            RegisterAsync(account, etypeid, clientid, null);
        }

        public void RegisterAsync(string account, string etypeid, string clientid, object userState)
        {
            // InvokeAsync takes a begin delegate, the argument array, an end delegate, a
            // completion delegate and the user state; the completion delegate receives an
            // InvokeAsyncCompletedEventArgs.
            InvokeAsync(
                delegate(object[] args, AsyncCallback callback, object state)
                {
                    // The args follow the order of the array below: account, etypeid, clientid.
                    return Channel.BeginRegister((string)args[0], (string)args[1], (string)args[2], callback, state);
                },
                new object[] { account, etypeid, clientid },
                delegate(IAsyncResult result)
                {
                    // Register returns nothing, so the end delegate gives null as its result.
                    Channel.EndRegister(result);
                    return null;
                },
                delegate(object state)
                {
                    // Error and Cancelled are copied from the completion, so a failed call reaches
                    // handlers as e.Error rather than as an exception in the caller.
                    InvokeAsyncCompletedEventArgs e = (InvokeAsyncCompletedEventArgs)state;
                    if (RegisterCompleted != null)
                        RegisterCompleted(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
                },
                userState);
        }

        class PushServiceClientCallback : IPushServiceCallback
        {
            internal PushServiceClient Proxy;

            public void RefreshNewMessage()
            {
                // Each callback checks for subscribers, so a notice with no handler is dropped;
                // the proxy, not the callback object, is the sender.
                if (Proxy.RefreshNewMessageReceived != null)
                    Proxy.RefreshNewMessageReceived(Proxy, new AsyncCompletedEventArgs(null, false, null));
            }

            public void RefreshMessageCount()
            {
                if (Proxy.RefreshMessageCountReceived != null)
                    Proxy.RefreshMessageCountReceived(Proxy, new AsyncCompletedEventArgs(null, false, null));
            }

            public void TimCall(int count)
            {
                // The pushed count is handed on unchanged in the event args.
                if (Proxy.TimCallReceived != null)
                    Proxy.TimCallReceived(Proxy, new TimCallReceivedEventArgs(count));
            }

            public void PhoneMessage(string message)
            {
                if (Proxy.PhoneMessageReceived != null)
                    Proxy.PhoneMessageReceived(Proxy, new PhoneMessageReceivedEventArgs(message));
            }
        }
    }

    public class PhoneMessageReceivedEventArgs : AsyncCompletedEventArgs
    {
        public PhoneMessageReceivedEventArgs(string message)
            : base(null, false, null)
        {
            this.message = message;
        }

        public string message { get; private set; }
    }

    public class TimCallReceivedEventArgs : AsyncCompletedEventArgs
    {
        public TimCallReceivedEventArgs(int count)
            : base(null, false, null)
        {
            this.count = count;
        }

        public int count { get; private set; }
    }
}
