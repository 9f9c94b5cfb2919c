/*
 * Backs the ledger detail query page. Initialize refuses to run until the iniover system value is
 * "1", then runs base setup and loads the currency list into Context. The web methods check or
 * look up accounts, hand account selection to FinanceReportProc.AtypeSelect and
 * ReportDAL.GetFirstAtype, order a begin/end account pair by UserCode, and map a currency name to
 * its id. Each database lookup opens its own DbHelper.
 */
using System;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report
{
    /// <summary>
    /// 明细账查询服务类。
    /// 明细账查询服务类
    /// </summary>
    public class DetailCountQueryService : AccountQueryBaseService
    {
        /// <summary>
        /// Web页面初始化后触发。
        /// Web页面初始化后触发
        /// </summary>
        public override void Initialize()
        {
            // The check runs before base.Initialize(), so an unclosed opening period stops the
            // page before any base setup or currency load.
            CommonFunc.CheckError(CommonFunc.GetSysValue("iniover") != "1", "系统未期初结账，不能使用该功能。");

            base.Initialize();
            // The currency table is loaded only after base setup succeeds and is stored in Context
            // for the page.
            this.getCurrency();
        }

        /// <summary>
        /// 判断用户代码是否有效
        /// 判断用户代码是否有效
        /// </summary>
        /// <param name="usercode"></param>
        /// <param name="dbHelper"></param>
        protected void DoJudgeAtype(string usercode, DbHelper dbHelper)
        {
            CommonFunc.CheckError(usercode == string.Empty, "请先输入正确的会计科目的编号。");
            //由于会计科目名称和会计科目编号中间有一个空格，因此这里要分开取前半部分
            usercode = usercode.Split(' ')[0].Trim();

            string sql = "";
            // Only the text before the first space is kept, so "1001 Cash" becomes "1001". Single
            // quotes are doubled because the value is formatted into the SQL text instead of being
            // bound. No Deleted test is made, so any row with that usercode counts.
            sql = string.Format("if exists (select * from atypecw where usercode ='{0}' ) select 1 else select 0", usercode.Replace("'", "''"));
            CommonFunc.CheckError(dbHelper.ExecuteIntSQL(sql) == 0, "请先输入正确的会计科目的编号。");
        }

        /// <summary>
        /// 单选的具体科目数据
        /// </summary>
        /// <param name="as_FiltStr"></param>
        /// <returns></returns>
        [WebMethod(true)]
        [NeedSyncProxy]
        public DataTable GetOneAtype(string as_FiltStr,bool ab_Class)
        {
            HashObject param = new HashObject();

            param["@prm_FiltStr"] = as_FiltStr;

            //存储过程接受Mode传入-2，返回科目数据。
            param["@prm_Mode"] = -2;

            // With ab_Class true the procedure gets "CLASS" as @prm_Parid, otherwise an empty
            // string.
            if (ab_Class)
            {
                param["@prm_Parid"] = "CLASS";
            }
            else
            {
                param["@prm_Parid"] = "";
            }

            DataTable dt = FinanceReportProc.AtypeSelect(param);

            // An empty result raises the error, so a caller gets either at least one row or an
            // exception.
            CommonFunc.CheckError(dt.Rows.Count < 1, "会计科目不存在或已封存，请您先输入正确的会计科目。");

            return dt;
        }
        /// <summary>
        /// 获取明细账会计科目的范围:按关键字或基于一个指定的科目来获取最近一级的科目。
        /// </summary>
        /// <param name="param">
        /// key:查询用的检索条件比如：一级科目：1001 二级科目：100100 用户输入：1001,100101,1003
        /// value:tablename:表名；curparid: 当前科目的id；filterstr 查询条件；issingle:是否单选，0多选 1单选；
        ///       seachbytype ：typeid=seachvalue 按typeid查询 2 按科目代码查询 1 按科目查询 0 按保护字查询 3
        ///       selecttt1：科目值表名；selecttt2 科目关系表名；selectfield 科目值对应的字段；deepid 上级科目ID；
        /// </param>
        /// <returns></returns>
        [WebMethod(true)]
        [NeedSyncProxy]
        public DataTable GetFirstAtype(IHashObject param)
        {
            return ReportDAL.GetFirstAtype(param);
        }

        /// <summary>
        /// 获取期间科目范围
        /// </summary>
        /// <param name="atypeBeginId"></param>
        /// <param name="atypeEndId"></param>
        /// <returns></returns>
        [WebMethod(true)]
        [NeedSyncProxy]
        public IHashObject GetAtypeSortId(string atypeBeginId, string atypeEndId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Both ids are read in UserCode order, which lets the code below swap them when
                // needed.
                string sql = @"Select TypeId From AtypeCw Where TypeId = @AtypeBeginId or TypeId = @AtypeEndId Order By UserCode";
                dbHelper.AddParameter("@AtypeBeginId", atypeBeginId);
                dbHelper.AddParameter("@AtypeEndId", atypeEndId);

                DataTable dt = dbHelper.ExecuteSQL(sql);

                IHashObject roRst = new HashObject();
                roRst["AtypeBeginId"] = atypeBeginId;
                roRst["AtypeEndId"] = atypeEndId;

                // When both ids are found, the one with the lower UserCode becomes AtypeBeginId.
                // For example, a begin id with UserCode 1122 and an end id with UserCode 1001 come
                // back swapped. If either id is missing, or both are the same id and so match one
                // row, the inputs are returned unchanged.
                if (dt.Rows.Count >= 2)
                {
                    roRst["AtypeBeginId"] = dt.Rows[0]["typeid"].ToString();
                    roRst["AtypeEndId"] = dt.Rows[1]["typeid"].ToString();
                }

                return roRst;
            }
        }

        /// <summary>
        /// 获取币别
        /// </summary>
        /// <returns></returns>
        public void getCurrency()
        {
            // ROW_NUMBER gives each currency a 1-based num in the same order as the list: highest
            // Standard first, then by foreignid.
            string sSql = "Select ROW_NUMBER() OVER(ORDER BY Standard desc,foreignid) num ,foreignid,name From T_CW_Waibi where deleted <> 1 order by Standard desc,foreignid";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                Context["CheckWaiBiName"] = dbHelper.ExecuteSQL(sSql);
        }

        /// <summary>
        /// 通过币别名称获得币别ID
        /// </summary>
        /// <returns></returns>
        [WebMethod(true)]
        [NeedSyncProxy]
        public int getCurrencyId(string CurrencyName)
        {
            int iCurrencyId = 0;
            // "全部" maps to 0, and a name with no match or a NULL id also returns 0, so 0 covers
            // both that choice and an unknown name.
            if (CurrencyName == "全部")
            {
                iCurrencyId = 0;
            }
            else
            {
                //通过币别名称获得币别ID
                DbHelper dbHelper = AppUtils.CreateDBHelper();
                string sSql = "Select foreignid From T_CW_Waibi where Name = @CurrencyName order by Standard desc,foreignid";
                dbHelper.AddParameter("@CurrencyName", CurrencyName);
                DataTable dtResult = dbHelper.ExecuteSQL(sSql);
                // When several currencies share the name, the first row after ordering by Standard
                // desc and then foreignid wins.
                if (dtResult.Rows.Count > 0 && dtResult.Rows[0][0] != null && dtResult.Rows[0][0] != DBNull.Value)
                {
                    iCurrencyId = Convert.ToInt32(dtResult.Rows[0][0]);
                }
                else
                {
                    iCurrencyId = 0;
                }
            }
            return iCurrencyId;
        }
    }
}
