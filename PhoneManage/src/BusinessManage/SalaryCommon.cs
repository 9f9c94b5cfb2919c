/*
 * Answers the phone client's salary queries for one pay period, giving either a summary of
 * earnings and deductions or a paged list of piece-work entries. Both methods read the request
 * with GetSalaryPubParam, whose server id and client id set the reply topic. They turn the period
 * text into an integer with PhoneCommon.GetPeriod and call stored procedures whose output
 * parameters carry the totals. GetSalaryDly runs two procedures in turn on one helper and derives
 * net pay from their totals; any failure gives code -1 with a fixed text.
 */
using System.Data;

using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using PhoneManage.Common;

namespace PhoneManage.BusinessManage
{
    public static class SalaryCommon
    {
        /// <summary>
        /// 获取工资明细
        /// </summary>
        public static string GetSalaryDly(string AMessage, ref string ARespondTopic)
        {
            string FMsg = "";
            string FServerId = "";
            // Besides the common fields, this fills FServerId, which the reply topic below needs.
            TPhonePubParam FParam = PhoneCommon.GetSalaryPubParam(AMessage, ref FServerId);
            try
            {
                // Set before any database work, so a failed query still replies on Client/{server
                // id}/{client id}; this replaces the topic the dispatcher set from its own
                // arguments.
                ARespondTopic = string.Format ("Client/{0}/{1}", FServerId, FParam.ClientId);
                using (DbHelper FDbHelper = PhoneCommon.CreateDBHelper(FParam.DataBaseName))
                {
                    //客户端来的消息请求参数
                    JObject FMessageObject = JsonConvert.DeserializeObject(AMessage) as JObject;
                    string FPeriod = FMessageObject.GetValue<string>("salarydate");
                    // Text of the form "Y年M月" becomes Y*100+M; see GetPeriod.
                    int FSalaryPeriod = PhoneCommon.GetPeriod(FPeriod);

                    IHashObject FHashObject = new HashObject();

                    FDbHelper.AddParameter("@EtypeId", FParam.OperatorId);
                    FDbHelper.AddParameter("@Period", FSalaryPeriod);   //期间
                    FDbHelper.AddInputOutputParameter("@AllDebitTotal", 0);     //总应发工资
                    FDbHelper.AddInputOutputParameter("@SalaryPiece", 0);       //计件工资

                    //得到应发工资（所有应发工资project_id=30008的汇总金额)
                    DataTable FSalaryTbl = FDbHelper.ExecuteProcedureAndOutputParameter("P_Phone_SalaryDebitSearch", out FHashObject);
                    // ExecuteProcedureAndOutputParameter hands back a new FHashObject through its
                    // out parameter, and output values are read from it by parameter name
                    // including the @ prefix.
                    double FAllDebitTotal = FHashObject.GetValue<double>("@AllDebitTotal");
                    // The earnings rows are serialized under "total" for the reply.
                    string FSalaryJson = JsonHelper.ToSalaryJson(FSalaryTbl, "total");

                    // A fresh object and a new parameter set are prepared for the second
                    // procedure, which returns only @AllLendTotal.
                    FHashObject = new HashObject();
                    FDbHelper.AddParameter("@EtypeId", FParam.OperatorId);
                    FDbHelper.AddParameter("@Period", FSalaryPeriod);   //期间
                    FDbHelper.AddInputOutputParameter("@AllLendTotal", 0);     //总应扣工资

                    //得到总应扣工资，所有project_id in (30009,30010,30011,30012)的汇总
                    FSalaryTbl = FDbHelper.ExecuteProcedureAndOutputParameter("P_Phone_SalaryLendSearch", out FHashObject);
                    double FAllLendTotal = FHashObject.GetValue<double>("@AllLendTotal");
                    // The deduction rows are serialized under "deduction".
                    string FDeductionJson = JsonHelper.ToSalaryJson(FSalaryTbl, "deduction");

                    //实发工资
                    double FPaidSalary = FAllDebitTotal - FAllLendTotal;

                    // Net pay is the earnings total minus the deduction total, so 5000 earned and
                    // 800 deducted give paidsalary 4200. The three amounts are written as strings
                    // using the default double formatting of the current culture.
                    FMsg = string.Format("\"code\":\"0\",\"msg\":\"\",\"salarydate\":\"{0}\",\"paidsalary\":\"{1}\",\"totalsalary\":\"{2}\",\"deductsalary\":\"{3}\",{4},{5},{6}",
                        FPeriod, FPaidSalary, FAllDebitTotal, FAllLendTotal, FSalaryJson, FDeductionJson, PhoneCommon.GetRetPubParam(FParam));
                }
            }
            catch
            {
                FMsg = string.Format("\"code\":\"-1\",\"msg\":\"查询失败\",{0}", PhoneCommon.GetRetPubParam(FParam));
            }
            return "{" + FMsg + "}";
        }

        /// <summary>
        /// 获取计件工资返回到客加端列
        /// </summary>
        /// <param name="AMessage"></param>
        public static string GetPieceWorkSalaryDly(string AMessage, ref string ARespondTopic)
        {
            string FMsg = "";
            string FServerId = "";
            // Same request reading as GetSalaryDly, with FServerId used for the reply topic.
            TPhonePubParam FParam = PhoneCommon.GetSalaryPubParam(AMessage, ref FServerId);
            try
            {
                // Set inside the try before the database is opened, so a failed query still
                // answers on this topic.
                ARespondTopic = string.Format("Client/{0}/{1}", FServerId, FParam.ClientId);
                using (DbHelper FDbHelper = PhoneCommon.CreateDBHelper(FParam.DataBaseName))
                {
                    //客户端来的消息请求参数
                    JObject FMessageObject = JsonConvert.DeserializeObject(AMessage) as JObject;
                    string FPeriod = FMessageObject.GetValue<string>("salarydate");
                    int FSalaryPeriod = PhoneCommon.GetPeriod(FPeriod);
                    int FPageIndex = FMessageObject.GetValue<string>("pageindex").ToInt32();//当前页（如果为0，则表示全部）
                    int FPageCount = FMessageObject.GetValue<string>("pagesize").ToInt32(1);//分页数量
                    
                    IHashObject FHashObject = new HashObject();

                    FDbHelper.AddParameter("@EtypeId", FParam.OperatorId);
                    FDbHelper.AddParameter("@Period", FSalaryPeriod);   //期间
                    FDbHelper.AddParameter("@PageIndex", FPageIndex);
                    FDbHelper.AddParameter("@PageCount", FPageCount);
                    // Both output parameters start at 0 and are filled by P_Phone_GetSalaryPiece.
                    FDbHelper.AddInputOutputParameter("@SalaryPiece", 0);       //计件工资
                    FDbHelper.AddInputOutputParameter("@SalaryCount", 0);       //计件记录数

                    //得到计件工资明细
                    DataTable FSalaryTbl = FDbHelper.ExecuteProcedureAndOutputParameter("P_Phone_GetSalaryPiece", out FHashObject);
                    // The piece-work total and the record count come back through output
                    // parameters, separately from the detail table that is serialized under
                    // "detail".
                    double FSalaryPiece = FHashObject.GetValue<double>("@SalaryPiece"); //计件工资总计
                    int FSalaryCount = FHashObject.GetValue<int>("@SalaryCount"); //计件记录数
                    string FSalaryJson = JsonHelper.ToJson(FSalaryTbl, "detail");

                    FMsg = string.Format("\"code\":\"0\",\"msg\":\"\",\"salarydate\":\"{0}\",\"salary\":\"{1}\",\"salarycount\":\"{2}\",{3},{4}",
                        FPeriod, FSalaryPiece, FSalaryCount, FSalaryJson, PhoneCommon.GetRetPubParam(FParam));
                }
            }
            catch
            {
                // The exception is discarded and only the fixed failure text and echoed fields are
                // returned.
                FMsg = string.Format("\"code\":\"-1\",\"msg\":\"查询失败\",{0}", PhoneCommon.GetRetPubParam(FParam));
            }
            return "{" + FMsg + "}";
        }
    }
}
