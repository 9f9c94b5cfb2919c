/*
 * Returns one page of purchase order rows to the phone client. The date type, date range,
 * counterpart id, search text and paging values from the request go to P_Phone_GetBuyOrderDetail
 * as parameters. The result table is serialized under the name "list" next to the echoed request
 * fields, and any exception becomes a fixed code -1 reply.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;


using PhoneManage.Common;

namespace PhoneManage.BusinessManage
{
    /// <summary>
    /// 单据查询
    /// </summary>
    public static class BillQueryCommon
    {
        /// <summary>
        /// 采购列表
        /// </summary>
        public static string GetBillBuyOrderList(string AMessage)
        {
            string FMsg = "";
            // Parsed outside the try so the catch can echo it, which means a malformed message
            // throws to the caller.
            TPhonePubParam FParam = PhoneCommon.GetPubParam(AMessage);
            try {
                using(DbHelper FDbHelper = PhoneCommon.CreateDBHelper(FParam.DataBaseName))
                {
                    //客户端来的消息请求参数
                    JObject FMessageObject = (JsonConvert.DeserializeObject(AMessage) as JObject);
                    string FSearchType = FMessageObject.GetValue<string>("searchtype").Trim(); //日期类型（1：开单日期 2：制单时间 3:业务日期）
                    string FStartDate = FMessageObject.GetValue<string>("startdate").Trim();
                    string FEndDate = FMessageObject.GetValue<string>("enddate").Trim();
                    string FBtypeId = FMessageObject.GetValue<string>("ctypeid").Trim(); //往来单位编号（null or '' 为不需要过滤）
                    string FFilterStr = FMessageObject.GetValue<string>("searchtext"); //搜索条件（null or '' 为不需要过滤）
                    int FPageIndex = FMessageObject.GetValue<string>("pageindex").ToInt32();
                    int FPageCount = FMessageObject.GetValue<string>("pagesize").ToInt32(1);

                    FDbHelper.AddParameter("@SearchType", FSearchType);
                    FDbHelper.AddParameter("@BeginDate", FStartDate);
                    FDbHelper.AddParameter("@EndDate", FEndDate);
                    FDbHelper.AddParameter("@BtypeId", FBtypeId);
                    FDbHelper.AddParameter("@FilterStr", FFilterStr);
                    FDbHelper.AddParameter("@PageIndex", FPageIndex);
                    FDbHelper.AddParameter("@PageCount", FPageCount);
                    
                    DataTable FTbl = FDbHelper.ExecuteProcedure("P_Phone_GetBuyOrderDetail");
                    // The ToJson output is placed after a comma as a member of the reply object,
                    // so it must be a name/value fragment and not a whole object.
                    string FDataJson = JsonHelper.ToJson(FTbl, "list");//FRecordCount：返回的总记录数，必须声明
                    FMsg = string.Format("\"code\":\"0\",\"msg\":\"\",{0},{1}"
                         , PhoneCommon.GetRetPubParam(FParam), FDataJson);
                }
            }
            catch
            {
                // The exception is discarded, so the client sees only the fixed failure text and
                // the echoed fields.
                FMsg = string.Format("\"code\":\"-1\",\"msg\":\"获取采购订单列表失败\",{0}", PhoneCommon.GetRetPubParam(FParam));
            }
            return "{" + FMsg + "}";
        }
    }
}
