/*
 * Builds batches of serial numbers from a configured rule and supplies the lookups a batch-entry
 * page needs. SerialBatchProduce drives the main path. It reads the rule's format and period kind,
 * asks GetMaxNo for the highest number already used in the current year, month or day, and expands
 * the format with GetSN. A stored procedure then generates the requested count, starting one past
 * that maximum. The new maximum and the rule id go back to the client with the list; Initialize
 * separately derives the page's quantity.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using System.Data;
using ServerCommonLibrary.Common;
using System.Collections;

namespace CommonServer.Bills.SerialNumber
{
    public class BatchInputSNService : SerialNumberParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The page's Qty is rounded away from zero to a whole count: -2.3 gives an absolute
            // value of 2.3 and a ceiling of 3, while 4 stays 4.
            Context["qty"] = Math.Ceiling(Math.Abs(Convert.ToDouble(((IDictionary<string, object>)PageParams)["Qty"].ToString())));
        }

        private DataTable GetLjf()
        {
            using (DbHelper sql = AppUtils.CreateDBHelper())
            {
                // The final ORDER BY applies to the whole union, so the seven most used connectors
                // and the three fixed symbols with values -2, -1 and 0 come back as one list
                // sorted by value.
                string strsql = "SELECT value, text FROM " +
                                " (SELECT TOP 7 iRec AS value, cCode AS text FROM SerialNumConnector ORDER BY iUseCount DESC " +
                                ") A " +
                                " UNION ALL " +
                                " SELECT -2 AS value, '-' AS text " +
                                " UNION ALL " +
                                " SELECT -1 AS value, '+' AS text " +
                                " UNION ALL " +
                                " SELECT 0 AS value, '.' AS text " +
                                " ORDER BY value";
                return (DataTable)sql.ExecuteSQL(strsql);
            }
        }

        [WebMethod]
        public DataTable InitRules()
        {
            using (DbHelper sql = AppUtils.CreateDBHelper())
            {
                // Rules flagged Default sort ahead of the others.
                string strsql = "SELECT  a.id as value, a.code+' '+ a.fullname as text FROM SerialNumRules a  order by a.[Default] desc";
                return sql.ExecuteSQL(strsql);
            }
        }
        [WebMethod,NeedSyncProxy]
        public bool GetLimit()
        {
            return ServerCommonLibrary.Common.CommonFunc.GetLimit(2130);
        }

        [WebMethod, NeedSyncProxy]
        public string Getsnformat(int rulesItemValue)
        {
            using (DbHelper sql = AppUtils.CreateDBHelper())
            {
                string strsql = string.Format("SELECT  a.snformat, a.snlex FROM SerialNumRules a WHERE id = {0}", rulesItemValue);                
                DataRow drV = sql.ExecuteFirstRowSQL(strsql);
                // An unknown rule id yields an empty string rather than null.
                if (drV == null) return "";
                return drV["snformat"].ToString();
            }
        }

        private int GetMaxNo(int snlex, int vchtype, int ruleId)
        {
            // Counters are read from FactSerialMaxNumber unless vchtype appears in the list below,
            // in which case SerialMaxNumber is read instead.
            string sTableName = "FactSerialMaxNumber";
            int[] vchtypearr = new int[]{6, 9, 11, 14, 16, 21, 25, 30, 34, 45,
                                      140, 141, 161, 172, 173, 174,
                                      182, 183, 184, 201, 212, 213, 214};
            foreach (int arr in vchtypearr)
            {
                if (arr == vchtype)
                {
                    sTableName = "SerialMaxNumber";
                    break;
                }
            }

            string strsql = "";
            // snlex picks the period the maximum is taken over: 0 reads YearMaxNo across the logon
            // date's year, 1 reads MonthMaxNo across its year and month, and 2 reads DayMaxNo for
            // that exact date, always limited to the given rule.
            if (snlex == 0)
                strsql = string.Format("SELECT max(YearMaxNo) as MaxNo FROM {1} WHERE YEAR(Date) = YEAR('{0}') and RuleId={2} group by Year(Date) ",
                CurrentUser.GetCurrentLogOnDate(), sTableName, ruleId);
            else if (snlex == 1)
                strsql = string.Format("SELECT max(MonthMaxNo) as MaxNo FROM {1} WHERE YEAR(Date) = YEAR('{0}') and MONTH(Date) = MONTH('{0}') and RuleId={2} group by MONTH(Date) ",
            CurrentUser.GetCurrentLogOnDate(), sTableName, ruleId);
            else if (snlex == 2)
                strsql = string.Format("SELECT max(DayMaxNo) as MaxNo FROM {1} WHERE Date = '{0}' and RuleId={2} ",
            CurrentUser.GetCurrentLogOnDate(), sTableName, ruleId);

            using (DbHelper sql = AppUtils.CreateDBHelper())
            {
                
               DataRow drV = sql.ExecuteFirstRowSQL(strsql);
                // No matching row, or a null aggregate rendered as an empty string, means nothing
                // was issued in that period yet, so numbering counts from 0.
                if (drV == null || drV["MaxNo"].ToString()=="") return 0;
              
                return AppUtils.ToInt32(drV["MaxNo"]);
            }
        }
        [WebMethod]
        public IHashObject SerialBatchProduce(int rulesItemValue, string qtyText, int vchtype)
        {
            int MaxNo = 0;
            int snlex = 0;
            int RuleId = 0;
            string snFormat = "";
            //取出序列号规则
            using (DbHelper sql = AppUtils.CreateDBHelper())
            {
                string strsql = string.Format("SELECT a.Id, a.snformat, a.snlex FROM SerialNumRules a WHERE id = {0}", rulesItemValue);
                DataRow drV = sql.ExecuteFirstRowSQL(strsql);
                // An unknown rule id returns null to the caller instead of a result hash.
                if (drV == null) return null;
                
                RuleId = AppUtils.ToInt32(drV["Id"]);
                snlex = AppUtils.ToInt32(drV["snlex"]);
                snFormat = drV["snformat"].ToString();
                // A format that is empty or made of exactly nine carriage returns counts as
                // unconfigured and is reported through CheckError with the message shown.
                CommonFunc.CheckError(snFormat == "\r\r\r\r\r\r\r\r\r" || snFormat == "", "所选序列号生成规则配置为空，请先进行规则配置。");
            }
            
            //读取最大编号  数据库没记录，为0
            MaxNo = GetMaxNo(snlex,vchtype,RuleId);

            //生成 gridData
            DateTime d = System.DateTime.Now;   //服务器时间
            // The prefix is expanded from the server clock, while GetMaxNo above filters by the
            // user's logon date.
            string SN = GetSN(0, snFormat, d);
            using (DbHelper sql = AppUtils.CreateDBHelper())
            {
             
                sql.AddParameter("@iQty", AppUtils.ToInt32(Math.Ceiling(Math.Abs(Convert.ToDouble(qtyText)))));
                sql.AddParameter("@iVchtype", vchtype);
                sql.AddParameter("@cSNFormat", SN);
                // Numbering starts one past the stored maximum: with MaxNo 41, the first number is
                // 42. @iMaxNo is seeded with 0 and read back after the call as the procedure's new
                // maximum.
                sql.AddParameter("@iSN", MaxNo+1);
                sql.AddInputOutputParameter("@iMaxNo", 0);
                IHashObject pa;
                DataTable dt = sql.ExecuteProcedureAndOutputParameter("P_SerialNumber_GetBatchNumber", out pa);
                MaxNo = pa.GetValue<int>("@iMaxNo");

                IList serialList = new List<HashObject>();
                // Each row's sn column becomes one grid entry with an empty comment and canedit
                // set to "0".
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    HashObject hs = new HashObject();
                    hs["SN"] = dt.Rows[i]["sn"];
                    hs["Comment"] = "";
                    hs["canedit"]="0";
                    serialList.Add(hs);
                }
                IHashObject pa1 = new HashObject();
                pa1["serialList"] = serialList;
                pa1["maxNo"] = MaxNo;   //客户端保存当前的最大编号
                pa1["ruleId"] = RuleId; //客户端保存当前的规则ID
                return pa1;
            }

        }

        #region 【获取序列号格式化字符串】
        
        /// <summary>
        /// 获取序列号格式化字符串
        /// </summary>
        public  string GetSN(int maxNo, string snFormat, DateTime billDate)
        {
            // Carriage returns are removed first, then date tokens are expanded for billDate, and
            // then the two literal placeholder words are replaced by the host name and the current
            // user name; maxNo does not enter the result.
            snFormat = snFormat.Replace("\r","");
            DateTimeFormat dateFormat = new DateTimeFormat(snFormat, billDate);
            snFormat = dateFormat.DoFormat();
            snFormat = snFormat.Replace("机器名", GlobalStaticParams.HostName);
            snFormat = snFormat.Replace("操作员", CurrentUser.GetCurrentUserName());
            return snFormat;
        }

        #endregion

    }
}
