using System;

namespace ClientCommonLibrary.Common
{
    //客户端所用的一些固定连接

    public class ClientLinkCommon
    {
        //反馈意见地址
        public const string Client_FeedBack_Url = "http://www.vendor.example";
        //反馈意见提交地址
        public const string Client_FeedBack_Submit_Url = "http://www.vendor.example/Front/ProductFeedback/Index";
        //读回复地址
        public const string Client_FeedBack_Count_Url = "http://www.vendor.example/Front/ProductFeedback/GetReplyCount";
        //联机帮助
        public const string Client_OnlineHelp_Url = "http://onlinehelp.vendor.example/";
    }
}
