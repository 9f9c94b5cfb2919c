/*
 * Web-callable services for a fixed-asset work-entry page. FixedAssetBaseService supplies shared
 * lookups (accounting period and year, login date, system values, department and employee names)
 * and existence probes built with CheckExists. WorkTimeInputService adds the grid load and the
 * per-row saving of work days. Initialize runs the base page setup, then the virtual
 * SetQueryParams, and then publishes queryParams to Context, so a subclass can add entries that
 * later steps read. Each database method opens its own DbHelper inside a using block.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.PAManage.BusinessManage
{
    public abstract class FixedAssetBaseService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // SetQueryParams is virtual. The WorkTimeInputService override adds CurrentPeriod
            // here, and its own Initialize reads that value afterwards.
            SetQueryParams();
            Context["queryParams"] = queryParams;
        }

        protected virtual void SetQueryParams()
        {
            queryParams = PageParams.Clone();
        }

        /// <summary>
        /// Starts as an empty HashObject and is replaced by the PageParams.Clone() result during
        /// Initialize.
        /// </summary>
        protected IHashObject queryParams = new HashObject();
        [WebMethod, NeedSyncProxy]
        public bool CheckGDExist(int vchcode)
        {

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // CheckExists turns the probe into a query that yields 0 or 1, so any nonzero
                // result means a fixdetail row with this VchCode exists.
                string cmdtext = CheckExists("Select 1 From t_gd_fixdetail Where VchCode = @vchcode");
                dbHelper.AddParameter("@vchcode", vchcode);
                if (dbHelper.ExecuteIntSQL(cmdtext) == 0)
                    return false;
                else
                {
                    return true;
                }
            }
        }
        [WebMethod, NeedSyncProxy]
        public bool CheckGDChange(int i)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same 0/1 probe against T_GD_FixChange by FixCode. The result 1 maps to true and
                // 0 maps to false.
                string cmdtext = CheckExists(@"Select 1 From T_GD_FixChange Where FixCode = @i");
                dbHelper.AddParameter("@i", i);
                if (dbHelper.ExecuteIntSQL(cmdtext) == 1)
                    return true;
                else
                    return false;
            }
        }

        [WebMethod]
        public int DeleteGD(string Mode, int code, string ErrorMessage)
        {
            IHashObject outputParams = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@szType", Mode);
                dbHelper.AddParameter("@Vchcode", code);
                dbHelper.AddInputOutputParameter("@ErrorMessage", ErrorMessage);
                // The procedure's return value goes back to the caller as is. @ErrorMessage is
                // sent as an input/output parameter.
                int dataResult = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GD_DelFixDetail", out outputParams);
                return dataResult;
            }
        }
        /// <summary>
        /// 获取当前会计期间
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public int GetCurrentPeriod()
        {
            return CommonFunc.GetPeriod();
        }
        /// <summary>
        /// 获取当前会计年
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public int GetCurrentYear()
        {
            return CommonFunc.GetCurrentYear();
        }


        /// <summary>
        /// 月份转换为第几日到第几日
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject PeriodToBeginAndEndDate(int period)
        {
            // Passes the fixed mode 3 and the period to the shared wrapper and returns its hash
            // object unchanged.
            IHashObject hObj = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(3, period);
            return hObj;

        }

        [WebMethod, NeedSyncProxy]
        public string GetSysValue(string name)
        {
            IHashObject hObj = ReceiveAndPayOutProc.P_Gbl_GetSysValue(name);
            // The looked-up value comes back in the @szReturn entry of the result hash.
            return hObj.GetValue<string>("@szReturn");
        }

        /// <summary>
        /// 返回当前登录日期
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public string GetloginDate()
        {
            return CurrentUser.GetCurrentLogOnDate();
        }

        /// <summary>
        /// 通过DTypeid返回Name
        /// </summary>
        /// <param name="i">T_Gd_FixDetail.DtypeId</param>
        [WebMethod, NeedSyncProxy]
        public string GetDtypeName(int i, string name)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string cmdtext = "Select fullname,typeid From department where [rec]= @i";
                dbHelper.AddParameter("@i", i);
                DataTable dt = dbHelper.ExecuteSQL(cmdtext);
                // name picks which selected column to return, so it must be fullname or typeid.
                // When no department has this rec, the result is an empty string.
                return dt.Rows.Count == 0 ? "" : dt.Rows[0][name].ToString();
            }
        }
        [WebMethod, NeedSyncProxy]
        public string GetEtypeID(int i, string name)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same lookup as GetDtypeName, but against employee. name again selects fullname
                // or typeid, and a missing rec gives an empty string.
                string cmdtext = @"Select fullname,typeid From employee where [rec]= @i";

                dbHelper.AddParameter("@i", i);
                DataTable dt = dbHelper.ExecuteSQL(cmdtext);
                return dt.Rows.Count == 0 ? "" : dt.Rows[0][name].ToString();
            }
        }
        [WebMethod, NeedSyncProxy]
        public bool CheckVouLimit()
        {
            return CommonFunc.GetLimit(1213);
        }
        [WebMethod, NeedSyncProxy]
        public Int32 ChecklvoucherID(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nMode", 2);  //0-增加凭证号；1-恢复凭证号；2-根据原始单据号得到新凭证号；
                dbHelper.AddParameter("@oldVchcode", id);
                // The answer is the procedure's return value, not a result set.
                return dbHelper.ExecuteReturnValueProcedure("P_CW_ConverVchcode");
            }
        }
        [WebMethod, NeedSyncProxy]
        public bool CheckIniOver()
        {
            return CommonFunc.CheckIniOver();
        }

        public string CheckExists(string SQL)
        {
            // For example, "Select 1 From T Where X = @x" becomes "IF EXISTS( Select 1 From T
            // Where X = @x ) SELECT 1 ELSE SELECT 0", so ExecuteIntSQL sees 1 or 0. The text is
            // concatenated as given, and callers pass values as parameters.
            return "IF EXISTS( " + SQL + " ) SELECT 1 ELSE SELECT 0";
        }
    }

    public class WorkTimeInputService : FixedAssetBaseService
    {

        public override void Initialize()
        {
            // base.Initialize has already run the overridden SetQueryParams, so CurrentPeriod is
            // set before GetGridData reads it. The rows returned by P_XIWA_DispWorkdays go to
            // Context as dataSource.
            base.Initialize();
            Context["dataSource"] = GetGridData(queryParams);
        }
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Stored so that GetGridData can pass it as @nPeriod.
            queryParams["CurrentPeriod"] = GetCurrentPeriod();
        }

        public DataTable GetGridData(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The period comes from the queryParams field filled in SetQueryParams.
                dbHelper.AddParameter("@nPeriod", queryParams.GetValue<int>("CurrentPeriod"));
                return dbHelper.ExecuteProcedure("P_XIWA_DispWorkdays");
            }

        }
        [WebMethod, NeedSyncProxy]
        public bool CheckDep(int code)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // True when T_GD_fixdepdetail has a draft=2 row for this FixCode in the current
                // period.
                string cmdtext = CheckExists(@"SELECT 1 FROM T_GD_fixdepdetail WHERE draft=2 and period = @period  And FixCode = @code");
                dbHelper.AddParameter("@period", GetCurrentPeriod());
                dbHelper.AddParameter("@code", code);
                if (dbHelper.ExecuteIntSQL(cmdtext) == 0)
                    return false;
                else
                    return true;
            }
        }

        [WebMethod, NeedSyncProxy]
        public void SaveRowData(int code, int qty, int i)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@lFixVchcode", code);
                dbHelper.AddParameter("@dWorkDays", qty);
                // The period is fetched again through GetCurrentPeriod on every save.
                dbHelper.AddParameter("@szPeriod", GetCurrentPeriod());
                // P_GD_InsertWorkdays reports failure through negative return values. The checks
                // below map -3, -1 and -2 to messages, and any other value gets no check here.
                var data = dbHelper.ExecuteReturnValueProcedure("P_GD_InsertWorkdays");

                // i is the zero-based grid row, so the messages show i + 1. For example, i = 0
                // reports 第1行.
                CommonFunc.CheckError(data == -3, "第" + (i + 1) + "行录入的工作量不能大于工作总量与累计工作量之差,数据可能已经被修改,请重新获取数据。");
                CommonFunc.CheckError(data == -1, "第" + (i + 1) + "行数据没有保存成功，错误代码-1。");
                CommonFunc.CheckError(data == -2, "第" + (i + 1) + "行数据没有保存成功，错误代码-2。");


            }
        }
    }
}
