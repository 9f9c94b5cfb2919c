/*
 * Web methods for starting to use the accounts. They report whether initialization is over, read
 * the current year and opening period from system data, check rights, and switch the iniover flag.
 * GetChange sets period to Openperiod and iniover to "0" before running p_jxc_IniCompare.
 * SetConfig sets iniover to "1" and copies period into jxcperiod, so calling GetChange first
 * leaves jxcperiod equal to Openperiod. SysDataCw records today's date under TryDate and runs
 * P_GBL_InitPeriodTaxRateGroup.
 */
using System;
using System.Linq;
using Galbenia.Web;
using Galbenia.Web.Script;
using System.Data.SqlClient;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;


namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class StartAccountService:PageService
    {
        public override void Initialize()
        {      
            base.Initialize();
        }

        [NeedSyncProxy, WebMethod]
        public int IsCheckIniOverd()
        { return CommonFunc.CheckIniOver() ? 0 : 1; }

        [WebMethod,NeedSyncProxy]
        public bool CheckFunction()//检查用户有没有进入会计期间的方法
        {
            return CommonFunc.CheckFunction("会计期间" ,CurrentUser.GetCurrentUserId());
        }

        /// <summary>
        /// 从系统数据取当前会计年
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public string GetCurrentYear()
        {
            string str = CommonFunc.GetSysValue("CurrentYear");
            return str;
        }

        /// <summary>
        /// 从系统数据取会计期间
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public string GetPeriod()
        {
            return CommonFunc.GetSysValue("Openperiod");
        }

        [WebMethod,NeedSyncProxy]
        public bool GetLimits()//检查是否有权限
        {
            return CommonFunc.GetLimit(1013);
        }
        
        /// <summary>
        /// 检验是否已开启开始使用
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public IHashObject GetChange()
        {
            CommonFunc.SetSysValue("period", CommonFunc.GetSysValue("Openperiod"));
            CommonFunc.SetSysValue("iniover", "0");

            // Both procedure arguments are empty strings, and its result is returned as is.
            return SystemInfoProc.p_jxc_IniCompare("", "");
        }



        [NeedSyncProxy, WebMethod]
        public int Nok()//直接开始使用调用
        {
            // This calls p_gbl_SetInitOver(1) without the system-value and table updates that
            // SetConfig makes.
            return SystemInfoProc.p_gbl_SetInitOver(1);
        }

        /// <summary>
        /// 设置开始使用  修改期初状态为已期初
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public int SetConfig()
        {
            CommonFunc.SetSysValue("iniover", "1");

            // One batch runs two statements. First the jxcperiod row of t_gbl_sysdatacw takes the
            // subvalue of the period row; then every t_gbl_monthproc row with a period below
            // Openperiod gets isjxc = 1. Example: with Openperiod 3, periods 1 and 2 are marked.
            string sSQL = @"update t_gbl_sysdatacw set subvalue =(select subvalue from t_gbl_sysdatacw where subname = 'period')where subname = 'jxcperiod' update t_gbl_monthproc set isjxc = 1 where period <@Openperiod ";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
               dbHelper.AddParameter("@Openperiod", CommonFunc.GetSysValue("Openperiod"));
               return dbHelper.ExecuteNonQuerySQL(sSQL);
            }
        }
    
        /// <summary>
        /// 设置单据显示(建账向导-期初账录入)
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public int SetVchTypeVisible(int isVisible, int vchType)
        {
            // Both values are ints, so the formatted SQL holds only numbers; isVisible is written
            // unchanged into Deleted for every row with that Vchtype.
            string sql = string.Format(@"Update T_Gbl_Vchtype set Deleted ={0} where Vchtype ={1}", isVisible,vchType);
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteNonQuerySQL(sql);
            }
        }



        /// <summary>
        /// 收集日期试用
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void SysDataCw()
        {
            // Inserts a TryDate row if none exists, otherwise updates it. The date text comes from
            // ToShortDateString, so its format follows the server's current culture.
            string str = string.Format(@"if not exists (select * from t_gbl_sysdatacw where subName = 'TryDate') 
                                          insert into t_gbl_sysdatacw (SubName, subValue) values ('TryDate','{0}') 
                                         else 
                                          update t_gbl_sysdatacw set subValue = '{1} ' where subName='TryDate'", 
                                         DateTime.Now.ToShortDateString(),
                                         DateTime.Now.ToShortDateString());

            // The DbHelper is disposed in finally even when a call fails, and
            // P_GBL_InitPeriodTaxRateGroup runs only if the TryDate statement did not throw.
            DbHelper db = AppUtils.CreateDBHelper();
            try
            {
               int row = db.ExecuteNonQuerySQL(str); 
               db.ExecuteNonQueryProcedure("P_GBL_InitPeriodTaxRateGroup");
            }
            finally
            {
                if (db != null)
                    db.Dispose();
            }
        }

    }
}
