/*
 * Exposes lookups to the client as web methods, every one marked NeedSyncProxy. Most pass straight
 * through to CommonFunc, MonthCommon or OASystemProc. The rest run their own query through a
 * DbHelper from AppUtils.CreateDBHelper, disposed by a using block when the call ends. The class
 * keeps no fields and Initialize adds nothing, so the methods share no page state and need no call
 * order.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web.Ajax;
using Galbenia.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using System.Data;
using ServerCommonLibrary.Common;

namespace CommonServer.Common
{
    public class ReportQueryService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();



        }

        #region public method
        //获取权限
        [NeedSyncProxy, WebMethod]
        public bool GetLimit(int nFunction)
        {
            return CommonFunc.GetLimit(nFunction);
        }

        /// <summary>
        /// 获取紧急类型列表
        /// </summary>
        /// <param name="hs"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetExigenceType(HashObject hs)
        {
            // Passes the client's hash object unchanged to OASystemProc.T_OA_EditType and returns
            // its table.
            return OASystemProc.T_OA_EditType(hs);
        }

        [WebMethod, NeedSyncProxy]
        public bool GetInventoryAccounting()
        {
            // True only when the InventoryAccounting value equals "1"; any other value gives
            // false.
            return CommonFunc.GetSysValue("InventoryAccounting") == "1";
        }
        [NeedSyncProxy, WebMethod]
        public string GetSysValue(string sysName)
        {
            return CommonFunc.GetSysValue(sysName);
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetSalaryItemList(bool IsShowKl)
        {
            // Keys are item ids turned into strings. The negative keys are fixed summary entries
            // written after the procedure rows, so a procedure row with one of those ids would be
            // overwritten.
            IHashObject hs = new HashObject();
            DataTable d = new DataTable();
            using (var db = AppUtils.CreateDBHelper())
            {
                d = db.ExecuteProcedure("P_GZ_GetSalaryItem");
            }
            for (int i = 0; i < d.Rows.Count; i++)
                hs[d.Rows[i]["id"].ToString()] = d.Rows[i]["name"];

            hs["-10"] = "应发合计";
            hs["-20"] = "应扣合计";
            hs["-30"] = "实发合计";
            // When GZDetainZero is "0", none of the 扣零 entries are added. -60 depends only on the
            // setting, while -40 and -50 also need IsShowKl. E.g. setting "1" with IsShowKl false
            // gives -10, -20, -30 and -60.
            string kl = CommonFunc.GetSysValue("GZDetainZero");
            if (kl != "0")
                hs["-60"] = "扣零实发";
            if (IsShowKl && kl != "0")
            {
                hs["-40"] = "上期扣零结余";
                hs["-50"] = "本期扣零";

            }
            return hs;
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetFixType()
        {
            string sql = @"Select orderno,FullName From t_gd_fixbasic where mode = 1 ";

            using (var db = AppUtils.CreateDBHelper())
            {
                return db.ExecuteSQL(sql);
            }
        }

        [WebMethod, NeedSyncProxy]
        public int GetCurrentPeriod()
        {
            return CommonFunc.GetPeriod();
        }

        #region 委托加工

        [WebMethod, NeedSyncProxy]
        public bool SimpleConsignVchTypeIsEnabled(int vchtype)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@vchtype", vchtype);
                // True when dbo.GetVchtype() lists the type with version 'e' or 'em'. A type
                // missing from it counts 0 and gives false.
                return db.ExecuteIntSQL("SELECT COUNT(*) FROM dbo.GetVchtype() WHERE vchtype = @vchtype AND version IN ('e', 'em')") > 0;
            }
        }
        #endregion

        [WebMethod, NeedSyncProxy]
        public DataTable GetAccountYears()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The open year is the first four characters of OpenPeriod read as an integer. The
                // query returns each year from that year onward once, in ascending order.
                int openYear = Convert.ToInt32(CommonFunc.GetSysValue("OpenPeriod").Substring(0, 4));                
                db.AddParameter("@OpenYear", openYear);
                return db.ExecuteSQL("SELECT DISTINCT [Year] FROM dbo.T_GBL_MonthProc WHERE [Year] >= @OpenYear ORDER BY [Year]");
            }
        }

        [WebMethod, NeedSyncProxy]
        public int GetCurrentYear()
        {
            return CommonFunc.GetCurrentYear();
        }

        [WebMethod, NeedSyncProxy]
        public List<string> GetPeriodList(bool startFromOpenPeriod)
        {
            return MonthCommon.GetPeriodData(startFromOpenPeriod);
        }

        [WebMethod, NeedSyncProxy]
        public List<string> GetYearListFromOpenYear()
        {
            return MonthCommon.GetYearDataFromOpenYear(); 
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckDateInDisCheckOutPeriod(string logonDate)
        {
            return CommonFunc.CheckDateInDisCheckOutPeriod(logonDate);
        }

        /// <summary>
        /// 获取期间的开始日期
        /// </summary>
        /// <param name="nPeriod">期间</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetPeriodToStartDate(int nPeriod)
        {
            return CommonFunc.GetPeriodToStartDate(nPeriod);
        }

        [WebMethod, NeedSyncProxy]
        public int DateToPeriod(string nDate)
        {
            return CommonFunc.DateToPeriod(nDate);
        }

        [WebMethod, NeedSyncProxy]
        public bool SysUseCustom3or4()
        {
            return CommonFunc.SysUseCustom3or4();
        }

        [WebMethod, NeedSyncProxy]
        public string GetInitDate()
        {
            string initDate = CommonFunc.GetSysValue("inidate").Trim();
            // If inidate is blank after trimming, the method falls back to the start date of the
            // current period.
            return String.IsNullOrEmpty(initDate) ? CommonFunc.CurrPeriodToStartDate() : initDate;
        }

        [WebMethod, NeedSyncProxy]
        public bool HasInvoiceOpenAcoountPlugin()
        {
            return CommonFunc.HasInvoiceOpenAcoountPlugin();
        }
        #endregion
    }
}
