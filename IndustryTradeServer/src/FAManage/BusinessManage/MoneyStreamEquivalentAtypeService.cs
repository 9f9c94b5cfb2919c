/*
 * Lets a page pick the accounts tied to a cash-flow item, on either the debit or the credit side.
 * Initialize titles the page from the "Direction" page parameter. Three web methods each open a
 * DbHelper, bind their arguments and return the table from one stored procedure. One lists
 * candidate accounts under a parent account, one returns the accounts already chosen for an item
 * and direction, and one saves a selection sent as XML. The calls share no state beyond what the
 * procedures store.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 现金流量对应科目设置。
    /// </summary>
    public class MoneyStreamEquivalentAtypeService : PageService
    {
        #region 事件处理

        /// <summary>
        /// 初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // String.Equals is case-sensitive, so only exactly "d" gives the debit title; "D" or
            // any other value gives the credit title.
            if (PageParams.GetValue<string>("Direction").Equals("d"))
                Context["Title"] = "现金流量对应借方科目选择";
            else
                Context["Title"] = "现金流量对应贷方科目选择";
        }

        #endregion

        #region 获取数据。

        /// <summary>
        /// 获取对方科目数据
        /// </summary>
        /// <param name="AParId">上级科目ID</param>
        /// <param name="AAtypeXml">科目XML</param>
        /// <returns>科目数据</returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetMoneyStreamEquivalentAtype(string AParId,string AAtypeXml)
        {
            // The using block disposes the helper once the procedure's table has been returned, so
            // each call works on its own helper.
            using (DbHelper newDbHelper = AppUtils.CreateDBHelper())
            {
                newDbHelper.AddParameter("@ParId", AParId);
                newDbHelper.AddParameter("@AtypeXml", AAtypeXml);
                return newDbHelper.ExecuteProcedure("P_CW_LoadMoneyStreamEquivalentAtype");
            }
        }

        /// <summary>
        /// 获取已选择的对应科目数据
        /// </summary>
        /// <param name="AMoneyId">现金流量ID</param>
        /// <param name="ADirection">方向</param>
        /// <returns>已选择的科目数据</returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetMoneyStreamSelData(int AMoneyId, string ADirection)
        {
            using (DbHelper newDbHelper = AppUtils.CreateDBHelper())
            {
                newDbHelper.AddParameter("@MoneyId", AMoneyId);
                newDbHelper.AddParameter("@Direction", ADirection);
                return newDbHelper.ExecuteProcedure("P_CW_LoadMoneyStreamEquivalentSelectAtype");
            }
        }
        #endregion

        [WebMethod, NeedSyncProxy]
        public DataTable SaveMoneyStreamEquivalentAtype(int AMoneyId, string ADirection, string AAtypeXml)
        {
            using (DbHelper newDbHelper = AppUtils.CreateDBHelper())
            {
                newDbHelper.AddParameter("@MoneyId", AMoneyId);
                newDbHelper.AddParameter("@Direction", ADirection);
                newDbHelper.AddParameter("@AtypeXml", AAtypeXml);
                return newDbHelper.ExecuteProcedure("P_CW_SaveMoneyStreamEquivalentAtype");
            }
        }
    }
}
