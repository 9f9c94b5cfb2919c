/*
 * Drives bank reconciliation, showing bank journal rows and bank statement rows side by side. Both
 * lists come from one detail procedure, which is told which list to return by Type 1 or 2. The
 * manual, automatic, cancel and save actions each set the ischeck and isautocheck flags on a row
 * and pass it to one reconciliation procedure, which signals failure by returning -101. Two
 * timestamp checks compare the rows chosen on the page with the current database values, so the
 * page can detect changed data before it saves.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;
using System.Collections;
using System;
using System.Collections.Generic;


namespace IndustryTradeServer.GeneralManage.BusinessManage
{
    /// <summary>
    /// 银行对账
    /// </summary>
    public class BankCheckService : PageService
    {
        /// <summary>
        /// 查询条件
        /// </summary>
        protected IHashObject queryParams = new HashObject();

        public override void Initialize()
        {
            base.Initialize();
            // SetQueryParams must run first, because it replaces the queryParams object that
            // Context and both loads below use.
            SetQueryParams();
            Context["queryParams"] = queryParams;
            Context["logDate"]=CurrentUser.GetCurrentLogOnDate();

            // Type 1 loads the journal list and Type 2 the statement list; both calls share one
            // parameter object and differ only in this key.
            queryParams["Type"] = 1;
            Context["dataSource"] = ReceiveAndPayOutProc.P_Xiwa_GetCheckDetail((HashObject)queryParams);

            queryParams["Type"] = 2;
            Context["checkDataSource"] = ReceiveAndPayOutProc.P_Xiwa_GetCheckDetail((HashObject)queryParams);
        }

        /// <summary>
        /// 设置查询参数
        /// </summary>
        protected void SetQueryParams()
        {
            // Cloning keeps the IsCheck and Type keys set later out of PageParams; IsCheck 0 then
            // applies to both initial loads.
            queryParams = PageParams.Clone();
            queryParams["IsCheck"] = 0;
        }

        #region 对账处理

        /// <summary>
        ///加载银行日记账数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetDailyDataSource(IHashObject param)
        {
            // The caller's parameter object is changed in place, and any Type it carried is
            // overwritten.
            param["Type"] = 1;
            return ReceiveAndPayOutProc.P_Xiwa_GetCheckDetail((HashObject)param);          

        }

        /// <summary>
        ///加载银行对账数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetCheckDataSource(IHashObject param)
        {
            param["Type"] = 2;
            return ReceiveAndPayOutProc.P_Xiwa_GetCheckDetail((HashObject)param);
        }

        /// <summary>
        /// 页面上手工单选时，记录在库里
        /// </summary>
        /// <param name="paramList"></param>
        [WebMethod]
        public void ManuCheck(HashObjectList paramList)
        {
            foreach (IHashObject itemInfo in paramList)
            {
                // A manual mark is ischeck 3 with isautocheck 0; AutoCheck uses the same ischeck 3
                // with isautocheck 1, so the two actions differ only in that flag.
                itemInfo["ischeck"] = 3;
                itemInfo["isautocheck"] = 0;
                int count = ReceiveAndPayOutProc.P_CN_BankCheck((HashObject)itemInfo);
                // Only the return value -101 counts as a failure; any other value lets the loop go
                // on to the next row.
                CommonFunc.CheckError(count == -101, "手工对账失败");
            }

        }

        /// <summary>
        /// 取消页面的手工选择标志
        /// </summary>
        /// <param name="param"></param>
        [WebMethod]
        public void CancelFlag(IHashObject param)
        {
            // Clearing sends both flags as 0, the same values SaveCheck sends when isSave is
            // false.
            param["ischeck"] = 0;
            param["isautocheck"] = 0;
            int count = ReceiveAndPayOutProc.P_CN_BankCheck((HashObject)param);
            CommonFunc.CheckError(count == -101, "取消手工对账行选择失败。");
        }

        /// <summary>
        /// 页面显示的自动对账
        /// </summary>
        /// <param name="paramList"></param>
        [WebMethod]
        public void AutoCheck(HashObjectList paramList)
        {
            foreach (IHashObject itemInfo in paramList)
            {
                itemInfo["ischeck"] = 3;
                itemInfo["isautocheck"] = 1;
                int count = ReceiveAndPayOutProc.P_CN_BankCheck((HashObject)itemInfo);
                CommonFunc.CheckError(count == -101, "自动对账失败");
            }

        }

        /// <summary>
        /// 数据保存
        /// </summary>
        /// <param name="param"></param>
        /// <param name="isSave"></param>
        [WebMethod, NeedSyncProxy]
        public void SaveCheck(IHashObject param, bool isSave)
        {
            // isSave picks ischeck 1 to save the reconciliation or ischeck 0 to undo it;
            // isautocheck is 0 in both branches, and both give the same error text.
            if (isSave)
            {
                param["ischeck"] = 1;
                param["isautocheck"] = 0;
                int count = ReceiveAndPayOutProc.P_CN_BankCheck((HashObject)param);
                CommonFunc.CheckError(count == -101, "对账保存失败。");
            }
            else
            {
                param["ischeck"] = 0;
                param["isautocheck"] = 0;
                int count = ReceiveAndPayOutProc.P_CN_BankCheck((HashObject)param);
                CommonFunc.CheckError(count == -101, "对账保存失败。");
            }
        }

        /// <summary>
        /// 检查银行对账的时间戳
        /// </summary>
        /// <param name="selectedDailyList"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckBankDailyTimeStamp(IList selectedDailyList)
        {

            IHashObjectList dataList = new HashObjectList();
            IHashObject selectedItem = new HashObject();

            int count = 0;
            //查找数据库内的相应的日记账时间戳
            const string sql1 = @"SELECT bankdailyacntid,CAST(pubufts AS INT) AS pubufts FROM T_CN_BankDailyAccount";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The whole journal table is read rather than only the selected ids, and pubufts
                // is cast to int in SQL so it can be compared with the integer the page sends.
                dataList = DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(sql1));
            }

            for (int i = 0; i <= selectedDailyList.Count - 1; i++)
            {
                selectedItem = (HashObject)selectedDailyList[i];
                //某行是自动对账
                if (selectedItem.GetValue<string>("isautocheck").Trim() == "自")
                {
                    count += 1;
                }
                else
                {
                    foreach (HashObject bankDailyItem in dataList)
                    {
                        // A matching id with a different timestamp ends the check at once with
                        // false.
                        if (selectedItem.GetValue<int>("dailyacntid") == bankDailyItem.GetValue<int>("bankdailyacntid"))
                        {
                            //不满足条件直接返回
                            if (selectedItem.GetValue<int>("pubufts") != bankDailyItem.GetValue<int>("pubufts"))
                                return false;

                            // A matched row is removed so it cannot match a later selected row
                            // again; removing it during foreach is followed straight away by
                            // break, so the enumeration does not continue.
                            dataList.Remove(bankDailyItem);
                            count += 1;
                            break;
                        }
                    }
                }
            }

            // A manual row whose id is not in the table adds nothing to count. For example, three
            // selected rows with one id missing give count 2, so the result is false; an empty
            // selection gives true.
            if (selectedDailyList.Count > count)
                return false;

            return true;
        }

        /// <summary>
        /// 检查银行对账的时间戳
        /// </summary>
        /// <param name="selectedCheckList"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckBankCheckTimeStamp(IList selectedCheckList)
        {

            IHashObjectList dataList = new HashObjectList();
            IHashObject selectedItem = new HashObject();

            int count = 0;
            //查找数据库内的相应的对账单时间戳
            const string sql1 = @"SELECT bankcheckbillid,CAST(pubufts AS INT) AS pubufts FROM T_CN_BankCheckBill";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The check mirrors CheckBankDailyTimeStamp but reads the statement table and its
                // bankcheckbillid ids.
                dataList = DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(sql1));
            }

            //遍历当前UI上选择的对账
            for (int i = 0; i <= selectedCheckList.Count - 1; i++)
            {
                selectedItem = (HashObject)selectedCheckList[i];
                //某行是自动对账
                if (selectedItem.GetValue<string>("isautocheck").Trim() == "自")
                {
                    count += 1;
                }
                else
                {
                    foreach (HashObject bankCheckItem in dataList)
                    {
                        // The statement id is matched against the selected row's dailyacntid key,
                        // the same key that the journal check reads.
                        if (selectedItem.GetValue<int>("dailyacntid") == bankCheckItem.GetValue<int>("bankcheckbillid"))
                        {
                            //不满足条件直接返回
                            if (selectedItem.GetValue<int>("pubufts") != bankCheckItem.GetValue<int>("pubufts"))
                                return false;

                            dataList.Remove(bankCheckItem);
                            count += 1;
                            break;
                        }
                    }
                }
            }

            //实际上第二次的时间戳数量比原先小，表明数据变多或者变少了
            if (selectedCheckList.Count > count)
                return false;

            return true;
        }

        #endregion
    }
}
