/*
 * Backs a bank or cash journal entry page. Initialize copies the page parameters, chooses the
 * title and the IsBank flag from Type, and fills Context with the period list and the logon date.
 * Most web methods are thin pass-throughs to shared procedures and helpers for serial numbers,
 * period conversion, account settings, rights and voucher saving. GetBasicInfo collects the logon
 * date, the RP start date, the CheckRPIniOver result and the next serial number into one object,
 * so the page can load them with a single call.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.Report
{
    /// <summary>
    /// 银行/现金日记账服务
    /// </summary>
    public class BankWaterAccountAddService : PageService
    {
        /// <summary>
        /// 查询条件
        /// </summary>
        protected IHashObject queryParams = new HashObject();

        public override void Initialize()
        {
            base.Initialize();
            SetQueryParams();

            Context["PeriodList"] = MonthCommon.GetPeriodData(true);
            Context["LogOnDate"] = CurrentUser.GetCurrentLogOnDate();
            // The label carries the account's full name from the page parameters.
            Context["SubjectName"] = string.Format("科目名称：{0}", queryParams.GetValue<string>("afullname"));
            // Type 1 or 11 means the bank journal; any other Type gives the cash title, and IsBank
            // on the next line follows the same test.
            Context["Title"] = queryParams.GetValue<int>("Type") == 1 || queryParams.GetValue<int>("Type") == 11
                ? "银行流水账"
                : "现金流水账";
            Context["IsBank"] = queryParams.GetValue<int>("Type") == 1 || queryParams.GetValue<int>("Type") == 11;
        }


        protected void SetQueryParams()
        {
            // Cloned so that changes to queryParams do not reach PageParams.
            queryParams = PageParams.Clone();
        }

        /// <summary>
        /// 获取基本信息
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public HashObject GetBasicInfo(int type)
        {
            HashObject result = new HashObject();
            result["LogOnDate"] = GetLogOnDate();
            result["RPStartDate"] = GetRPStartDate();
            result["IsRPIniOver"] = CommonFunc.CheckRPIniOver();
            // The serial number is taken for the current logon date, not for a date sent by the
            // page.
            result["SerialNo"] = GetSerialNo(type,CurrentUser.GetCurrentLogOnDate());

            return result;
        }

        /// <summary>
        /// 获取登录日期
        /// </summary>
        /// <returns></returns>
        protected string GetLogOnDate()
        {
            return CurrentUser.GetCurrentLogOnDate();
        }

        /// <summary>
        /// 获取启用日期
        /// </summary>
        /// <returns></returns>
        protected string GetRPStartDate()
        {
            // The RPOpenMonth setting is used as the period number to look up in t_gbl_monthproc,
            // placed directly into the SQL text.
            string baseRPStartDate = CommonFunc.GetSysValue("RPOpenMonth");

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                DataTable table =
                    dbHelper.ExecuteSQL(string.Format("select startdate from t_gbl_monthproc where period = {0}",
                                                      baseRPStartDate));

                // The first matching row's startdate is returned as text; when no period matches,
                // today's date in yyyy-MM-dd form is returned instead.
                if (table.Rows.Count > 0)
                    return table.Rows[0]["startdate"].ToString();

                return System.DateTime.Now.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// 获取流水号
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetSerialNo(int type,string date)
        {
            // The procedure's numeric result is returned as a string.
            return ReceiveAndPayOutProc.P_CN_GetCurrentSerialNo(type, date).ToString();
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="dataParams"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject AddBill(HashObject dataParams)
        {
            // Period is recomputed from KeepAcntDate only when the caller sent a non-zero Period;
            // a Period of 0 is passed on unchanged.
            if (dataParams.GetValue<int>("Period") != 0)
                dataParams["Period"] = ReceiveAndPayOutProc.P_GBL_DateToPeriod(dataParams.GetValue<string>("KeepAcntDate"));
            // The procedure's result object is returned to the page as it is.
            IHashObject result = ReceiveAndPayOutProc.P_CN_ModifyDailyAccountNew(dataParams);
            return result;
        }

        /// <summary>
        /// 检查凭证号
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject CheckSerialNo(HashObject dataParams)
        {
            // The same Period rule as in AddBill, so a check and a later add see the same period.
            if (dataParams.GetValue<int>("Period") != 0)
                dataParams["Period"] = ReceiveAndPayOutProc.P_GBL_DateToPeriod(dataParams.GetValue<string>("KeepAcntDate"));

            IHashObject param=ReceiveAndPayOutProc.P_CN_CheckDailyAccount(dataParams);
            return param;

        }


        /// <summary>
        /// 获取系统参数
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetRPSettleDate()
        {
            // Returns the raw RPSettleDate system setting without converting it.
            return CommonFunc.GetSysValue("RPSettleDate");
        }



        /// <summary>
        /// 加载类型表数据
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public DataTable LoadVoucherTypeData()
        {
            return ReceiveAndPayOutProc.LoadVoucherTypeData();
        }


        /// <summary>
        /// 判断科目是否分析，是否要打开辅助窗口判断
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckSetAtype(string atypeId, string propertyId)
        {
            // The atypeId and propertyId pair is passed straight to the procedure, and its boolean
            // answer is returned.
            bool isSet = BaseInfoProc.P_CW_CheckSetAtype(atypeId, propertyId);
            return isSet;

        }

        /// <summary>
        /// 保存凭证对象
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject SaveVoucher(string voucherXml, string operatorId)
        {
            // The voucher arrives as XML text, and the operator id comes from the caller, not from
            // CurrentUser.
            return ReceiveAndPayOutProc.P_CW_CreateVoucher(voucherXml, operatorId);
        }

        /// <summary>
        /// 资产科目是否有明细权限
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool ATypeHasRights(string atypeId)
        {
            return FACommonDAL.ATypeHasRights(atypeId);
        }

        /// <summary>
        /// 获取系统参数
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public string GetSysValue(string name)
        {
            return CommonFunc.GetSysValue(name);
        }

        /// <summary>
        /// 获取对应科目
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public string GetContrastAtypeId(string name)
        {
            return CommonFunc.GetContrastAtypeId(name);
        }



        /// <summary>
        /// 科目是否按数量核算
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public bool CheckAtypeIsStock(string ptypeid)
        {
            return VoucherDAL.CheckAtypeIsStock(ptypeid);
        }


        /// <summary>
        /// 科目判断
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public bool CheckSubject(string atypeId)
        {
            // The second argument is always true here.
            return VoucherDAL.CheckSubject(atypeId, true);
        }



        /// <summary>
        /// 获取科目控制范围信息
        /// </summary>
        /// <param name="atypeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetATypeInfo(string atypeId)
        {
            using (var dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                // Only rows with Deleted = 0 are returned; the page reads the account's check
                // settings, its seal flag and its child count from this one row.
                const string sql = @"SELECT CheckDep,checkBtype,checkEtype,checkQty,checkClient,
                                      CheckMtype,CheckJtype,CustomItemSelect, SealUpKeep, sonnum,
                                        CheckWaibi,CheckWaibiId
                                 FROM dbo.atypecw WHERE typeid = @AtypeId AND Deleted = 0";
                // A null id is sent as an empty string rather than as a null parameter.
                dbHelper.AddParameter("@AtypeId", atypeId ?? string.Empty);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 科目是否有下级  
        /// </summary>
        /// <param name="atypeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool ATypeHasChild(string atypeId)
        {
            using (var dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                // The result is false only when a row with this id has sonnum 0, so a missing id
                // counts as having children; this is the opposite sense to BTypeNotExistsOrClass
                // in the bill service.
                const string sql = @"IF EXISTS (SELECT 1 FROM atypecw WHERE sonnum = 0 AND typeId = @AtypeId)
                                 SELECT 0
                               ELSE
                                 SELECT 1";
                dbHelper.AddParameter("@AtypeId", atypeId ?? string.Empty);
                return ((int)dbHelper.ExecuteScalerSQL(sql)) > 0;
            }
        }



        /// <summary>
        /// 获得明细权限过滤条件
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public string GetDetailLimitString(int functionNo)
        {
            return CommonFunc.GetDetailLimitString(functionNo);
        }

        /// <summary>
        /// 检查月结点平台是否启用
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public bool CheckRPIniOver()
        {
            return CommonFunc.CheckRPIniOver();
        }


        /// <summary>
        /// 日期换算成会计期间
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public int DateToPeriod(string date)
        {
            // Uses MonthCommon.DateToSixPeriod, whereas AddBill and CheckSerialNo use the
            // P_GBL_DateToPeriod procedure.
            return MonthCommon.DateToSixPeriod(date);
        }


        /// <summary>
        /// 获取会计结帐日
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public IHashObject AccountDateEnds()
        {
            string date1, date2;
            date1 = string.Empty;
            date2 = string.Empty;
            IHashObject result = new HashObject();
            // Both dates start empty and are filled by reference, then returned under StartDate
            // and EndDate.
            MonthCommon.AccountDateEnds(ref date1, ref date2);
            result["StartDate"] = date1;
            result["EndDate"] = date2;
            return result;
        }



        #region 会计期间
        /// <summary>
        /// 获取当前期间
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public int GetPeriod()
        {
            return CommonFunc.GetPeriod();
        }




        /// <summary>
        /// 年结日
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public string GetYearEndDate()
        {
            string startDate = "";
            string endDate = "";
            // Uses the same helper as AccountDateEnds and keeps only the end date.
            MonthCommon.AccountDateEnds(ref startDate, ref endDate);
            return endDate;
        }


        /// <summary>
        /// 根据当前会计期间获取起始日期
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public string GetCurrentStartDate()
        {
            string startDate = "";
            string endDate = "";
            // Both dates are filled by reference for the current period; only the start date is
            // returned.
            MonthCommon.CurrPeriodToDate(ref startDate, ref endDate);
            return startDate;
        }
        #endregion


    }
}
