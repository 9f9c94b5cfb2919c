/*
 * Declares a duplex WCF contract. A client calls Register with account, etypeid and clientid
 * strings, and the service can later push notifications back through the callback methods. These
 * are one-way, so the service does not wait for a reply.
 */
using System.ServiceModel;

namespace GalreLix
{
    [ServiceContract(CallbackContract = typeof(IClientCallback))]
    public interface IPushService
    {
        [OperationContract]
        void Register(string account, string etypeid, string clientid);
    }
    public interface IClientCallback
    {
        /// <summary>
        /// 通知一个新消息
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void RefreshNewMessage();
        [OperationContract(IsOneWay = true)]
        void RefreshMessageCount();
        [OperationContract(IsOneWay = true)]
        void TimCall(int count);
        [OperationContract(IsOneWay = true)]
        void PhoneMessage(string message);
    }
}
