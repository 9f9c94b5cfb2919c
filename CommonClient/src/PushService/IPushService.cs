namespace CommonClient.PushService {
    using System;
    
    
    /// <summary>
    /// PushService.IPushService 接口
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PushService.IPushService", CallbackContract=typeof(PushService.IPushServiceCallback))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IPushService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IPushService/Register", ReplyAction="http://tempuri.org/IPushService/RegisterResponse")]
        System.IAsyncResult BeginRegister(string account, string etypeid, string clientid, System.AsyncCallback callback, object asyncState);
        
        void EndRegister(System.IAsyncResult result);
    }
    
    /// <summary>
    /// PushService.IPushService 回调接口
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IPushServiceCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPushService/RefreshNewMessage")]
        void RefreshNewMessage();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPushService/RefreshMessageCount")]
        void RefreshMessageCount();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPushService/TimCall")]
        void TimCall(int count);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPushService/PhoneMessage")]
        void PhoneMessage(string message);
    }
}
