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
                                 'bankandtaxno', 'unitmemo', 'TradeId', 'allrate', 'BuyPriceDiffer', 'PagerPageSize', 'ZeroCostSelect')");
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
                // 零成本出库选择 and its two paths' price sources, from the store that CommonCostCalcService's GetCostOrder reads.
                Context["ZeroCostSelect"] = CommonFunc.GetSubValue(dt, "ZeroCostSelect");
                Context["ZeroCostSource"] = dbHelper.ExecuteSQL("Select CostName, CostMode From T_Jxc_ZeroCostSource Order By ID");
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

        /// <summary>
        /// 选项分页: the page records (PageId, FullName, SortId, NotApplicable, IsDynamic) that
        /// UpdateSysConfigManage hands P_Gbl_UpdateSysConfigData. The first commit names no table
        /// for them; they are read from T_GBL_SysConPage, beside T_GBL_SysCon that holds the
        /// options. NotApplicable lists the versions a record is not for (";3680;"), as the query
        /// conditions' records do.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetPageItem()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Version", ";" + VersionSystem.PubVersion2 + ";");
                return dbHelper.ExecuteSQL(@"Select PageId, FullName, IsDynamic From T_GBL_SysConPage
                                Where CharIndex(@Version, IsNull(NotApplicable, '')) = 0 Order By SortId");
            }
        }

        /// <summary>
        /// 动态选项: the option records of P_Gbl_UpdateSysConfigData, read from T_GBL_SysCon, the
        /// table that holds each option's Stats and, in the first commit's SQL, its [Name].
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetDynamicConfig()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Version", ";" + VersionSystem.PubVersion2 + ";");
                return dbHelper.ExecuteSQL(@"Select ConId, [Name], Stats, PageId, ManageName, PlugInCaption, HelpLink, NewFlag, CheckProcName
                                From T_GBL_SysCon Where PageId > 0 and CharIndex(@Version, IsNull(NotApplicable, '')) = 0
                                Order By PageId, OrderIndex");
            }
        }

        /// <summary>
        /// Runs the option's CheckProcName with @ConId and @Stats, as the plug-in check procedures
        /// run (its RETURN value, @ErrMsg): nRet -1 warns, any other negative value refuses.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject CheckDynamicConfigCanModify(string AProcName, int AConId, int AStats)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject outputs;
                dbHelper.AddParameter("@ConId", AConId);
                dbHelper.AddParameter("@Stats", AStats);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                IHashObject result = new HashObject();
                result["nRet"] = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(AProcName, out outputs);
                result["ErrMsg"] = outputs.GetValue<string>("@ErrMsg", "");
                return result;
            }
        }

        /// <summary>
        /// 关联机构结账: an account of a group (CompanyFlag 1 or 2, as IsAffiliatedAgence reads it)
        /// reads IniOver and the company name of its head account (ParentDB, as LogOnService reads it).
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject CheckAffiliatedAgencyIniOver()
        {
            IHashObject result = new HashObject();
            result["iniOver"] = false;
            result["companyName"] = "";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                DataTable dt = dbHelper.ExecuteSQL("Select SubName, SubValue From T_Gbl_SysDataCw Where SubName in ('CompanyFlag', 'ParentDB')");
                string companyFlag = CommonFunc.GetSubValue(dt, "CompanyFlag").Trim();
                string parentDB = CommonFunc.GetSubValue(dt, "ParentDB").Trim();
                if ((companyFlag == "1" || companyFlag == "2") && parentDB != "")
                {
                    dt = dbHelper.ExecuteSQL("Select SubName, SubValue From [" + parentDB.Replace("]", "]]") + "]..T_Gbl_SysDataCw Where SubName in ('IniOver', 'companyfullname')");
                    result["iniOver"] = CommonFunc.GetSubValue(dt, "IniOver").Trim() == "1";
                    result["companyName"] = CommonFunc.GetSubValue(dt, "companyfullname");
                }
            }
            return result;
        }

        /// <summary>
        /// 已核算外币的科目: the first account in use with CheckWaiBi (what keeps option 88 on, as
        /// BaseInfoProc sets it); "" when there is none.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public string CheckForeignCurrencyUsed()
        {
            return CommonFunc.GetStrValueFromSQL("Select Top 1 TypeID From atypecw Where deleted = 0 and CheckWaiBi = 1 Order By TypeID");
        }

        /// <summary>
        /// 进销存会计期间小于财务会计期间 (JxcPeriod and Period of the system values).
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool AutoGetJxcVoucher()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return CommonFunc.GetJxcPeriod(dbHelper) < CommonFunc.GetPeriod(dbHelper);
            }
        }

        /// <summary>
        /// 1 when a saved bill holds serial numbers (DlySN, DlyStockSN, as PtypeInfoService reads them).
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public int CheckSerialBill()
        {
            return CommonFunc.GetIntValueFromSQL(@"if exists(Select 1 From DlySN Where Draft = 2 and SN <> '') or
                                exists(Select 1 From DlyStockSN Where Draft = 2 and SN <> '') Select 1 Else Select 0");
        }

        /// <summary>
        /// 已有凭证 (T_CW_DlyNdx): retCode -1 with the message, else 0.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject HasVoucher()
        {
            bool hasVoucher = CommonFunc.GetIntValueFromSQL("if exists(Select 1 From T_CW_DlyNdx) Select 1 Else Select 0") == 1;
            IHashObject result = new HashObject();
            result["retCode"] = hasVoucher ? -1 : 0;
            result["errMsg"] = hasVoucher ? "账套中存在凭证，凭证类型保存失败。" : "";
            return result;
        }

        [WebMethod, NeedSyncProxy]
        public bool HasOftenVoucher()
        {
            return CommonFunc.GetIntValueFromSQL("if exists(Select 1 From T_CW_OftenVoucher) Select 1 Else Select 0") == 1;
        }

        /// <summary>
        /// 企业类别能否修改: the change rewrites the account chart and the costing, so it is refused
        /// (retCode 1) once the system is closed or vouchers exist.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject AllowChangeTradeAtype()
        {
            string errMsg = CommonFunc.CheckIniOver() ? "系统已经结账，企业类别保存失败。"
                : HasVoucher().GetValue<int>("retCode") < 0 ? "账套中存在凭证，企业类别保存失败。" : "";
            IHashObject result = new HashObject();
            result["retCode"] = errMsg == "" ? 0 : 1;
            result["errMsg"] = errMsg;
            return result;
        }

        /// <summary>
        /// 存在调价单 (vchtype 57).
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool HasBillChangePrice()
        {
            return CommonFunc.GetIntValueFromSQL("if exists(Select 1 From DlyNdx Where VchType = 57) Select 1 Else Select 0") == 1;
        }

        /// <summary>
        /// 存在库存期初结存单 (vchtype 201, without the warehouse of 202).
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool HasBillIniGoodsStock()
        {
            return CommonFunc.GetIntValueFromSQL("if exists(Select 1 From DlyNdxIni Where VchType = 201) Select 1 Else Select 0") == 1;
        }

        /// <summary>
        /// After the code lengths and the voucher type, the common vouchers are set again, as the
        /// first-time setup (IniConfigService.SaveData) does after the same two.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void AfterSetCodeLengthAndVoucherType()
        {
            SetOftenVoucher();
        }

        /// <summary>
        /// 零成本出库选择 (ZeroCostSelect, as CommonCostCalcAction reads it) and option 164.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void UpdateZeroCost(int value, int stats)
        {
            CommonFunc.SetSysValue("ZeroCostSelect", value.ToString());
            CommonFunc.SetSysCon(164, stats);
        }

        /// <summary>
        /// 应收/应付结算类型: ARSettleType and APSettleType, which BillParentService hands the bills.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void UpdateARSettleType(int value)
        {
            CommonFunc.SetSysValue("ARSettleType", value.ToString());
        }

        [WebMethod, NeedSyncProxy]
        public void UpdateAPSettleType(int value)
        {
            CommonFunc.SetSysValue("APSettleType", value.ToString());
        }

        /// <summary>
        /// 虚拟库存: the bill type's isSelect in VirtualStockConfig, which BillPopInfoService reads.
        /// </summary>
        [WebMethod]
        public void SetVirtualStockConfig(int nVchtype, int nSelect)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", nVchtype);
                dbHelper.AddParameter("@IsSelect", nSelect);
                dbHelper.ExecuteNonQuerySQL("Update VirtualStockConfig Set isSelect = @IsSelect Where VchType = @VchType");
            }
        }
    }
}
