/*
 * Routes an incoming phone message to its handler by the type string and returns that handler's
 * JSON reply. The reply topic defaults to Client/{server id}/{client id} from the caller's
 * arguments, and the two salary handlers may replace it with ids read from the message body.
 */
using System;

using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using PhoneManage.BusinessManage;

namespace PhoneManage.Common
{
    public static class PhoneMsgManage
    {
        public static string ManagePhoneMsg(string ATopic, string AType, string AClientId, string AServerId, string AMessage, IHashObject AParam,
            ref string ARespondTopic)
        {
            ARespondTopic = string.Format("Client/{0}/{1}", AServerId, AClientId);
            //绑定操作员
            if (AType.Equals("binding"))
                return BaseCommon.BindingOperator(AMessage);
            else if (AType.Equals("cancelbinding"))
                return BaseCommon.CancelBindingOperator(AMessage);
            //计件工资查询
            else if (AType.Equals("salarysearch"))
                return SalaryCommon.GetSalaryDly(AMessage, ref ARespondTopic);
            else if (AType.Equals("pieceworksalarysearch"))
                return SalaryCommon.GetPieceWorkSalaryDly(AMessage, ref ARespondTopic);
            else if (AType.Equals("getbills"))
                return BillQueryCommon.GetBillBuyOrderList(AMessage);
            // An unrecognized type returns an empty string, with the default topic already set.
            return "";
        }
    }
}
