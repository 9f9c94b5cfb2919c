using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using IndustryTradeServer.SystemInfo;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 账套选项. The company, tax rate, trade and code-length settings are the T_Gbl_SysDataCw
    /// values that IniConfigService (the first-time setup) writes; the options are T_GBL_SysCon.
    /// </summary>
    public class AccountOptionService : PageService
    {
        static readonly string[] companyFields = { "companyFullName", "companyName", "address", "tel", "legalMan", "faxNo", "taxNo", "bankAndTaxNo" };

        public override void Initialize()
        {
            base.Initialize();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                DataTable dt = dbHelper.ExecuteSQL(@"Select SubName, SubValue From T_Gbl_SysDataCw Where SubName in
                                ('companyfullname', 'companyname', 'address', 'tel', 'legalman', 'faxno', 'postcode', 'taxno',
                                 'bankandtaxno', 'unitmemo', 'TradeId', 'allrate', 'BuyPriceDiffer', 'PagerPageSize')");
                Context["TradeId"] = AppUtils.ToInt32(CommonFunc.GetSubValue(dt, "tradeid")).ToString();
                foreach (string field in companyFields)
                {
                    Context[field] = CommonFunc.GetSubValue(dt, field);
                }
                Context["postCode"] = CommonFunc.GetSubValue(dt, "postcode");
                Context["unitMemo"] = CommonFunc.GetSubValue(dt, "unitmemo");
                Context["allRate"] = CommonFunc.GetSubValue(dt, "allrate");
                Context["buyPriceDiffer"] = CommonFunc.GetSubValue(dt, "BuyPriceDiffer");
                Context["PagerPageSize"] = CommonFunc.GetSubValue(dt, "PagerPageSize");
            }
        }

        [WebMethod, NeedSyncProxy]
        public void SetSysCon(int AConId, int AStats)
        {
            CommonFunc.SetSysCon(AConId, AStats);
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckIniOver()
        {
            return CommonFunc.CheckIniOver();
        }

        /// <summary>
        /// 保存单位信息 (postcode and unitmemo come through SaveCompanyRemark)
        /// </summary>
        [WebMethod]
        public void SaveCompanyMessage(IHashObject param)
        {
            foreach (string field in companyFields)
            {
                CommonFunc.SetSysValue(field.ToLower(), param.GetValue<string>(field));
            }
        }

        [WebMethod, NeedSyncProxy]
        public void SaveCompanyRemark(string condition, string obj)
        {
            CommonFunc.SetSysValue(condition, obj);
        }

        [WebMethod, NeedSyncProxy]
        public void SaveOther(string condition, string obj)
        {
            CommonFunc.SetSysValue(condition, obj);
        }

        /// <summary>
        /// 默认增值税税率: "allrate", which MainService hands the client as its tax rate.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void SaveTaxRate(string taxRate)
        {
            CommonFunc.SetSysValue("allrate", taxRate);
        }

        [WebMethod, NeedSyncProxy]
        public void UpdatePagerPageSize(int value)
        {
            CommonFunc.SetSysValue("PagerPageSize", value.ToString());
        }

        /// <summary>
        /// 存货发出计价方式: p_Jxc_ChangeCostmode's return (-1 failed, -2 closed, -3 negative stock).
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public int SaveValuation(int nCostMode)
        {
            return SystemInfoProc.P_Jxc_ChangeCostmode(nCostMode);
        }

        [WebMethod, NeedSyncProxy]
        public int SaveInventoryAccounting(int value)
        {
            return SystemInfoProc.P_Jxc_ChangeCostmode(value);
        }

        [WebMethod, NeedSyncProxy]
        public string GetATypeFullPath(string typeID)
        {
            return FACommonDAL.GetATypeFullPath(typeID, "->");
        }

        /// <summary>
        /// 所选行业的科目代码级次, as IniConfigService gives it.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetAtypeLength(int ATradeId, int AAccountTradeId)
        {
            return new IniConfigService().GetAtypeLength(ATradeId);
        }

        /// <summary>
        /// 保存企业类别, as IniConfigService saves the trade.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void ChangeTradeAtype(int ATradeId)
        {
            CommonFunc.SetSysValue("TradeID", ATradeId.ToString());
            SystemInfoProc.P_GBL_ChangeTrade(ATradeId);
        }

        /// <summary>
        /// 重设常用凭证, then the plug-ins' procedures listed in T_Inf_PlugIn_AfterResetOftenVoucher.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void SetOftenVoucher()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.ExecuteNonQueryProcedure("P_Gbl_SetOftenVoucher");
                DataTable dt = dbHelper.ExecuteSQL("Select ProcName From T_Inf_PlugIn_AfterResetOftenVoucher");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dbHelper.ExecuteNonQueryProcedure(dt.Rows[i]["procname"].ToString());
                }
            }
        }

        /// <summary>
        /// 保存科目编码长度 (levels 2 to 9): P_CW_AtypeLenManager refuses a shortening that would
        /// repeat codes, then the lengths are kept as IniConfigService keeps them. Returns 0.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public int SaveNoShortenCompanyRemark(IHashObject hash)
        {
            string[] levels = { "二", "三", "四", "五", "六", "七", "八", "九" };
            for (int level = 2; level <= 9; level++)
            {
                SystemInfoProc.P_Cw_AtypeLenManager(level, hash.GetValue<int>("codeLength" + level), levels[level - 2]);
            }
            for (int level = 2; level <= 9; level++)
            {
                CommonFunc.SetSysValue("ATypeIDLength" + level, hash.GetValue<string>("codeLength" + level));
            }
            return 0;
        }
    }
}
