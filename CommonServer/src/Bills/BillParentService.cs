/*
 * Serves the bill entry pages of the browser client through an abstract page service whose web
 * methods check, number, load, save, audit and delete bills and fetch the lookup data a bill form
 * needs. Nearly every method opens its own DbHelper in a using block, adds named parameters, runs
 * one or more queries or stored procedures and hands back an IHashObject, DataRow or DataTable.
 * Initialize builds the form's starting context through GetDefaultData, which finishes by calling
 * GetBillConfig; GetBillGridConifg and RefreshBillConfig reuse GetBillConfig on its own. Derived
 * services change behaviour through the virtual members, chiefly LoadPrevNextBillDetail and
 * LoadBillData. Most saving, auditing and loading is handed to BillFunc, BillProcessFunc and
 * BillProcessFactory.
 */
namespace CommonServer.Bills
{
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using ServerCommonLibrary.Bills;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;
    using System;
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// The class is abstract and carries NoNeedLogin, so it is used only through derived bill
    /// services, which inherit every web method below.
    /// </summary>
    [NoNeedLogin]
    public abstract class BillParentService : PageService
    {
        /// <summary>
        /// Rights gate run before a bill form opens. Only BillOpenType 1 is checked; any other
        /// value lets the form open with no checks at all. A failure surfaces as an exception
        /// carrying the message text shown to the user.
        /// </summary>
        protected override void CheckFormCanOpen(IHashObject pageParams)
        {
            if (pageParams.GetValue<int>("BillOpenType") == 1)
            {
                using (DbHelper helper = AppUtils.CreateDBHelper())
                {
                    // vchtype, isdraft and vchcode are read only inside this branch, so other open
                    // types never need them in pageParams.
                    int vchType = pageParams.GetValue<int>("vchtype");
                    bool isDraft = pageParams.GetValue<bool>("isdraft");
                    int vchCode = pageParams.GetValue<int>("vchcode");
                    //判断是否可查看其他操作员单据
                    if (!isDraft && !BillFunc.CheckBillCanOpen(vchType, vchCode))
                        throw new Exception("你没有查看其他操作员录入单据的权限，不能打开单据。");

                    // Basic-information rights are checked for drafts too, with isDraft passed
                    // through; only the other-operator check above is skipped for drafts. LoadBill
                    // repeats this pair of checks but returns a message instead of throwing.
                    if (!BillFunc.CheckBillHasBasicRights(helper, vchType, vchCode, isDraft))
                        throw new Exception("你没有单据上所涉及基本信息的权限，不能打开。");
                }
            }
        }

        /// <summary>
        /// Fills the page context and then runs the base initialisation. The raw vchtype from the
        /// page parameters is kept as realvchtype for per-type settings and the grid layout, while
        /// the reduced type from GetParVchtype drives rights, plug-in procedure lookups and the
        /// operation type inside GetDefaultData.
        /// </summary>
        public override void Initialize()
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                int realvchtype = base.PageParams.GetValue<int>("vchtype");
                int vchtype = this.GetParVchtype(realvchtype);
                base.Context["iniDate"] = CommonFunc.GetIniDate(helper);
                // billDate and billNumber always start as empty strings when the form opens.
                base.Context["billDate"] = "";
                base.Context["billNumber"] = "";
                base.Context["BillDefaultData"] = this.GetDefaultData(helper, vchtype, realvchtype);
                // base.Initialize runs only after all four context entries are set, and while the
                // helper is still open inside the using block.
                base.Initialize();
            }
        }

        /// <summary>
        /// Reduces a composite type number to its leading part by integer division once it exceeds
        /// 10000; for example 150001 / 10000 gives 15, while 10000 itself and smaller values such
        /// as 11 come back unchanged.
        /// </summary>
        protected int GetParVchtype(int vchtype)
        {
            return ((vchtype > 10000) ? (vchtype / 10000) : vchtype);
        }

        /// <summary>
        /// Checks a bill number typed on the form and, under system condition 13, proposes a
        /// replacement. The result always carries exists, number and alwaysexists; when system
        /// condition 0x30 is off or the number is unused, all three keep their defaults of false,
        /// empty and false.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public IHashObject CheckNumberIsExists(int vchtype, int vchcode, string number, string billDate)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                result["exists"] = false;
                result["number"] = "";
                result["alwaysexists"] = false;
                // Trace with conditions 13 and 0x84 on: the typed number is taken, so a number is
                // generated; that one is taken too, so SetBillNumber is called for vchtype and
                // billDate and GetBillNumber is asked again; alwaysexists turns true only if that
                // third number is also taken.
                if (GlobalStaticParams.CheckSysCon(0x30) && BillFunc.CheckNumberIsExists(helper, vchtype, vchcode, number))
                {
                    result["exists"] = true;
                    if (GlobalStaticParams.CheckSysCon(13))
                    {
                        string billNumber = BillFunc.GetBillNumber(vchtype, billDate, "");
                        if (BillFunc.CheckNumberIsExists(helper, vchtype, vchcode, billNumber))
                        {
                            if (GlobalStaticParams.CheckSysCon(0x84))
                            {
                                BillFunc.SetBillNumber(helper, vchtype, billDate);
                                billNumber = BillFunc.GetBillNumber(vchtype, billDate, "");
                                if (BillFunc.CheckNumberIsExists(helper, vchtype, vchcode, billNumber))
                                {
                                    result["alwaysexists"] = true;
                                }
                            }
                            else
                            {
                                // Without condition 0x84 the first generated collision is final
                                // and no second attempt is made.
                                result["alwaysexists"] = true;
                            }
                        }
                        // number is filled only under condition 13, even when alwaysexists is
                        // true, so the client receives the last candidate tried; with condition 13
                        // off it stays empty.
                        result["number"] = billNumber;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Draft counterpart of CheckNumberIsExists. Condition 13 is not consulted here;
        /// refreshNumber alone decides whether a new number is generated. With refreshNumber false,
        /// a taken number yields exists and alwaysexists both true and echoes the typed number back
        /// unchanged.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public IHashObject CheckDraftNumberIsExists(int vchtype, int vchcode, string number, string billDate, bool refreshNumber)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                result["exists"] = false;
                result["number"] = "";
                result["alwaysexists"] = false;
                if (GlobalStaticParams.CheckSysCon(0x30) && BillFunc.CheckNumberIsExists(helper, vchtype, vchcode, number))
                {
                    result["exists"] = true;
                    // billNumber starts as the typed number so the non-refresh branch can return
                    // it as it came in.
                    string billNumber = number;
                    if (refreshNumber)
                    {
                        billNumber = BillFunc.GetBillNumber(vchtype, billDate, "");
                        if (BillFunc.CheckNumberIsExists(helper, vchtype, vchcode, billNumber))
                        {
                            if (GlobalStaticParams.CheckSysCon(0x84))
                            {
                                BillFunc.SetBillNumber(helper, vchtype, billDate);
                                billNumber = BillFunc.GetBillNumber(vchtype, billDate, "");
                                if (BillFunc.CheckNumberIsExists(helper, vchtype, vchcode, billNumber))
                                {
                                    result["alwaysexists"] = true;
                                }
                            }
                            else
                            {
                                result["alwaysexists"] = true;
                            }
                        }
                    }
                    else
                    {
                        result["alwaysexists"] = true;
                    }
                    result["number"] = billNumber;
                }
                return result;
            }
        }

        /// <summary>
        /// Maps a bill type to the one used for the default account lookup: 0x20 (32) becomes 0x39
        /// (57), 0x1a (26) becomes 11, and every other value passes through, so 15 stays 15.
        /// </summary>
        private int GetOperationVchtype(int vchtype)
        {
            switch (vchtype)
            {
                case 0x20:
                    return 0x39;

                case 0x1a:
                    return 11;
            }
            return vchtype;
        }

        /// <summary>
        /// Gathers everything a new bill form needs into one hash: the price-edit right, default
        /// accounts, the pop-tip preference, settlement settings, plug-in procedure names and the
        /// grid layout from GetBillConfig. vchtype is the reduced type from GetParVchtype;
        /// realvchtype is the unreduced one used for user settings and the layout.
        /// </summary>
        private IHashObject GetDefaultData(DbHelper dbHelper, int vchtype, int realvchtype)
        {
            string sql = "";
            IHashObject retHash = new HashObject();
            // Types listed in BillBasicConfig.RightModifyPriceVchtypes need right 0x615 to edit
            // prices; every other type may edit prices without a rights check.
            if (BillBasicConfig.RightModifyPriceVchtypes.Contains(vchtype))
            {
                retHash["modifyprice"] = CommonFunc.GetLimit(dbHelper, 0x615);
            }
            else
            {
                retHash["modifyprice"] = true;
            }
            // The first leaf account from the bill account property becomes the form's default
            // atypeid and afullname.
            IHashObject billAtypePropertyFirstLeafId = CommonFunc.GetBillAtypePropertyFirstLeafId(dbHelper);
            retHash["defaultatypeid"] = billAtypePropertyFirstLeafId.GetValue<string>("atypeid");
            retHash["defaultafullname"] = billAtypePropertyFirstLeafId.GetValue<string>("afullname");
            // The account last saved by SaveLastAccountType for this unreduced type is read from
            // client config under BillDefaultOtype, with "0" when nothing is stored, and resolved
            // against the operation type from GetOperationVchtype. A stored value that is not a
            // 16-bit integer makes Convert.ToInt16 throw.
            DataRow rowDifAtype = BillFunc.GetDifatype(dbHelper, (int)Convert.ToInt16(ConfigCommon.GetConfig(realvchtype.ToString(), "0", "BillDefaultOtype", "ClientConfig")), this.GetOperationVchtype(vchtype));
            // When no row is found, all three default fields are sent as empty strings, so the
            // client always finds the keys.
            if (rowDifAtype != null)
            {
                retHash["defaultotypeid"] = rowDifAtype["atype"];
                retHash["defaultotyperec"] = rowDifAtype["rec"];
                retHash["defaultotypename"] = rowDifAtype["memo"];
            }
            else
            {
                retHash["defaultotypeid"] = "";
                retHash["defaultotyperec"] = "";
                retHash["defaultotypename"] = "";
            }
            // IsNull falls back to 1 when the user has no row for this type, so ShowPopTip stays
            // true until SetPopInfo stores a 0.
            dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@VchType", realvchtype);
            sql = "Select IsNull((Select nSelect From ShowPopInfo Where EtypeId = @EtypeId and VchType = @VchType), 1)";
            retHash["ShowPopTip"] = dbHelper.ExecuteIntSQL(sql) == 1;
            // Four settlement settings come back in one query and are picked out by lowercase sub
            // name; isEndState is true only when EndState's value, lowercased, equals "in".
            sql = "Select SubName, SubValue From T_Gbl_SysDataCw Where SubName in ('EndState', 'ARSettleType', 'APSettleType', 'InventoryAccounting')";
            DataTable cwDataTable = dbHelper.ExecuteSQL(sql);
            retHash["isEndState"] = CommonFunc.GetSubValue(cwDataTable, "endstate").ToLower().Equals("in");
            retHash["arSettleType"] = CommonFunc.GetSubValue(cwDataTable, "arsettletype");
            retHash["apSettleType"] = CommonFunc.GetSubValue(cwDataTable, "apsettletype");
            retHash["InventoryAccounting"] = CommonFunc.GetSubValue(cwDataTable, "inventoryaccounting");
            // Procedures registered for type 0 apply to every bill type, alongside those
            // registered for this exact unreduced type; the whole table is returned rather than a
            // joined string.
            sql = "Select ProcName From T_Inf_PlugIn_BillPopTipProc Where Vchtype = 0 or Vchtype = @Vchtype";
            dbHelper.AddParameter("@VchType", realvchtype);
            retHash["PopTipProcName"] = dbHelper.ExecuteSQL(sql);
            // These three procedure lookups use the reduced type; the layout call after them uses
            // realvchtype and adds titleData, detailData, the total flags and the custom column
            // types to the same hash.
            retHash["BillPtypePriceProcName"] = this.GetBillPtypePriceProcName(dbHelper, vchtype);
            retHash["BillCheckPtypeHasQtyPriceProcName"] = this.GetBillCheckPtypeHasQtyPriceProcName(dbHelper, vchtype);
            retHash["BillFormulaProcNames"] = this.GetBillFreeDomProcName(dbHelper, vchtype);
            this.GetBillConfig(realvchtype, dbHelper, retHash);
            return retHash;
        }

        /// <summary>
        /// Returns the first in-use price procedure registered for the type, or an empty string
        /// when none is; the query gives no order, so with several in use the row that happens to
        /// come first is taken.
        /// </summary>
        private string GetBillPtypePriceProcName(DbHelper dbHelper, int nVchtype)
        {
            string sql = "Select ProcName From T_Inf_GetBillPtypePrice Where IsUse = 1 and VchType = @VchType";
            dbHelper.AddParameter("@VchType", nVchtype);
            DataTable table = dbHelper.ExecuteSQL(sql);
            if ((table != null) && (table.Rows.Count > 0))
            {
                return table.Rows[0]["procname"].ToString();
            }
            return "";
        }

        /// <summary>
        /// The query has no type filter, so the same single in-use procedure comes back for every
        /// bill type, or an empty string when none is in use. HasPtypeQtyPrice compares a caller's
        /// procedure name against this value before executing anything.
        /// </summary>
        public string GetBillCheckPtypeHasQtyPriceProcName(DbHelper dbHelper, int nVchtype)
        {
            string sql = "Select Top 1 ProcName From T_Inf_PlugIn_CheckBillHasQtyPrice Where IsUse = 1";
            DataTable table = dbHelper.ExecuteSQL(sql);
            if ((table != null) && (table.Rows.Count > 0))
            {
                return table.Rows[0]["procname"].ToString();
            }
            return "";
        }

        /// <summary>
        /// Joins every procedure registered for type 0 or for the given type into one
        /// semicolon-separated string, so rows P1 and P2 give "P1;P2" and no rows give an empty
        /// string. GetPopTipText, by contrast, splits its list on commas.
        /// </summary>
        public string GetBillFreeDomProcName(DbHelper dbHelper, int nVchtype)
        {
            string sql = "Select ProcName From T_Inf_PlugIn_BillFreeDomProc Where Vchtype = 0 or VchType = @VchType";
            dbHelper.AddParameter("@VchType", nVchtype);
            DataTable table = dbHelper.ExecuteSQL(sql);
            string procNames = "";
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (string.IsNullOrEmpty(procNames))
                {
                    procNames = table.Rows[i]["procname"].ToString();
                }
                else
                {
                    procNames = procNames + ";" + table.Rows[i]["procname"].ToString();
                }
            }
            return procNames;
        }

        /// <summary>
        /// Runs the layout query and then replaces titleData with an empty list, so callers receive
        /// only detailData, the total flags and the custom column types. RefreshBillConfig returns
        /// the same data with titleData kept.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetBillGridConifg(int vchtype)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                IHashObject retHash = new HashObject();
                this.GetBillConfig(vchtype, helper, retHash);
                retHash["titleData"] = new List<IHashObject>();
                return retHash;
            }
        }

        /// <summary>
        /// Loads the grid layout for one type into retHash. Types below 0x7d0 (2000) read the
        /// built-in tables and higher types read the plug-in tables, so 1999 uses t_jxc_vchtitle
        /// while 2000 uses T_Inf_PlugIn_VchTitle. It writes titleData, detailData, thirteen
        /// IsTotalUpFreeDom flags and two custom column types.
        /// </summary>
        private void GetBillConfig(int vchtype, DbHelper dbHelper, IHashObject retHash)
        {
            string sql;
            dbHelper.AddParameter("@VchType", vchtype);
            string tableName = (vchtype < 0x7d0) ? "t_jxc_vchtitle" : "T_Inf_PlugIn_VchTitle";
            // displayname takes FieldNameo when it is non-empty and falls back to TitleName, with
            // null treated as empty; stringno is a constant 0 column.
            sql = string.Format("SELECT vchtype, titleorder, datatype, 0 as stringno, \r\n                                    CASE WHEN ISNULL(FieldNameo, '') = '' THEN ISNULL(TitleName, '') ELSE fieldnameo END AS displayname, \r\n                                    visible, enabled, readonly, required, btnvisible \r\n                                    FROM {0}\r\n                                where VchType = @VchType\r\n                                order by TitleOrder", tableName);
            retHash["titleData"] = dbHelper.ExecuteSQL(sql);
            // @VchType is added again for the second query, following the
            // one-parameter-set-per-execution pattern used throughout this class.
            dbHelper.AddParameter("@VchType", vchtype);
            tableName = (vchtype < 0x7d0) ? "t_jxc_vchcolumn" : "T_Inf_PlugIn_VchColumn";
            // Detail columns are ordered by data area first and column order second; PrintName
            // always carries the raw FieldName, even when displayname is overridden by FieldNameo.
            sql = string.Format("SELECT columnorder, columnname, \r\n                            Case When IsNull(FieldNameo, '') = '' Then IsNull(FieldName, '') Else FieldNameo End as displayname, \r\n                            FieldName As PrintName, \r\n                            fieldname, 0 as stringno, visible, enabled, readonly, required, dataarea, CMxwColumnNo, CanSet, CanNotPrint, Display \r\n                            FROM {0}\r\n                        where VchType = @VchType \r\n                        order by dataarea, columnorder", tableName);
            retHash["detailData"] = dbHelper.ExecuteSQL(sql);
            // The like pattern pulls every UserDefine…Total row, but flags are set only for 01 to
            // 10 and 14 to 16, each true only for the exact uppercase value "T".
            sql = "Select SubName, SubValue From T_Gbl_SysDataCw Where SubName like 'UserDefine%Total'";
            DataTable table = dbHelper.ExecuteSQL(sql);
            retHash["IsTotalUpFreeDom01"] = CommonFunc.GetSubValue(table, "UserDefine01_Total").Equals("T");
            retHash["IsTotalUpFreeDom02"] = CommonFunc.GetSubValue(table, "UserDefine02_Total").Equals("T");
            retHash["IsTotalUpFreeDom03"] = CommonFunc.GetSubValue(table, "UserDefine03_Total").Equals("T");
            retHash["IsTotalUpFreeDom04"] = CommonFunc.GetSubValue(table, "UserDefine04_Total").Equals("T");
            retHash["IsTotalUpFreeDom05"] = CommonFunc.GetSubValue(table, "UserDefine05_Total").Equals("T");
            retHash["IsTotalUpFreeDom06"] = CommonFunc.GetSubValue(table, "UserDefine06_Total").Equals("T");
            retHash["IsTotalUpFreeDom07"] = CommonFunc.GetSubValue(table, "UserDefine07_Total").Equals("T");
            retHash["IsTotalUpFreeDom08"] = CommonFunc.GetSubValue(table, "UserDefine08_Total").Equals("T");
            retHash["IsTotalUpFreeDom09"] = CommonFunc.GetSubValue(table, "UserDefine09_Total").Equals("T");
            retHash["IsTotalUpFreeDom10"] = CommonFunc.GetSubValue(table, "UserDefine10_Total").Equals("T");
            retHash["IsTotalUpFreeDom14"] = CommonFunc.GetSubValue(table, "UserDefine14_Total").Equals("T");
            retHash["IsTotalUpFreeDom15"] = CommonFunc.GetSubValue(table, "UserDefine15_Total").Equals("T");
            retHash["IsTotalUpFreeDom16"] = CommonFunc.GetSubValue(table, "UserDefine16_Total").Equals("T");
            // Both custom column types come from system values through Convert.ToInt16, which
            // throws on text that is not a 16-bit integer.
            retHash["Custom3ColumnType"] = Convert.ToInt16(CommonFunc.GetSysValue("BillColumnType_Custom3"));
            retHash["Custom4ColumnType"] = Convert.ToInt16(CommonFunc.GetSysValue("BillColumnType_Custom4"));
        }

        /// <summary>
        /// Loads formula definitions keyed by data area. For built-in types below 0x7d0, one main
        /// and one detail result is fetched per distinct data area found in t_jxc_vchcolumn, keyed
        /// by the area number as text, so areas 0 and 1 give keys "0" and "1"; plug-in types get
        /// only key "0".
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetBillFormulaConfig(int AVchtype)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                IHashObject mainFormulas = new HashObject();
                IHashObject detailFormulas = new HashObject();
                if (AVchtype < 0x7d0)
                {
                    helper.AddParameter("@nVchType", AVchtype);
                    DataTable table = helper.ExecuteSQL("select DISTINCT dataarea from t_jxc_vchcolumn where VchType = @nVchType");
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        // Each data area is parsed from its text form, and each of the two
                        // procedure calls gets its own fresh @Vchtype and @DataArea parameters.
                        int number = int.Parse(table.Rows[i][0].ToString());
                        helper.AddParameter("@Vchtype", AVchtype);
                        helper.AddParameter("@DataArea", number);
                        mainFormulas[number.ToString()] = helper.ExecuteProcedure("P_Jxc_GetBillFormula");
                        helper.AddParameter("@Vchtype", AVchtype);
                        helper.AddParameter("@DataArea", number);
                        detailFormulas[number.ToString()] = helper.ExecuteProcedure("P_Jxc_GetBillFormulaDetail");
                    }
                }
                else
                {
                    helper.AddParameter("@Vchtype", AVchtype);
                    helper.AddParameter("@DataArea", 0);
                    mainFormulas["0"] = helper.ExecuteProcedure("P_Jxc_GetBillFormula");
                    helper.AddParameter("@Vchtype", AVchtype);
                    helper.AddParameter("@DataArea", 0);
                    detailFormulas["0"] = helper.ExecuteProcedure("P_Jxc_GetBillFormulaDetail");
                }
                result["formulaMainConfig"] = mainFormulas;
                result["formulaDetailConfig"] = detailFormulas;
                return result;
            }
        }

        /// <summary>
        /// Single-area form of GetBillFormulaConfig: the formulas come back directly rather than
        /// keyed by area, bundled with the same thirteen total flags GetBillConfig sends, so a grid
        /// can refresh both in one round trip.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public IHashObject GetGridFormulaConfig(int AVchtype, int ADataArea)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                string sql = "Select SubName, SubValue From T_Gbl_SysDataCw Where SubName like 'UserDefine%Total'";
                DataTable table = helper.ExecuteSQL(sql);
                result["IsTotalUpFreeDom01"] = CommonFunc.GetSubValue(table, "UserDefine01_Total").Equals("T");
                result["IsTotalUpFreeDom02"] = CommonFunc.GetSubValue(table, "UserDefine02_Total").Equals("T");
                result["IsTotalUpFreeDom03"] = CommonFunc.GetSubValue(table, "UserDefine03_Total").Equals("T");
                result["IsTotalUpFreeDom04"] = CommonFunc.GetSubValue(table, "UserDefine04_Total").Equals("T");
                result["IsTotalUpFreeDom05"] = CommonFunc.GetSubValue(table, "UserDefine05_Total").Equals("T");
                result["IsTotalUpFreeDom06"] = CommonFunc.GetSubValue(table, "UserDefine06_Total").Equals("T");
                result["IsTotalUpFreeDom07"] = CommonFunc.GetSubValue(table, "UserDefine07_Total").Equals("T");
                result["IsTotalUpFreeDom08"] = CommonFunc.GetSubValue(table, "UserDefine08_Total").Equals("T");
                result["IsTotalUpFreeDom09"] = CommonFunc.GetSubValue(table, "UserDefine09_Total").Equals("T");
                result["IsTotalUpFreeDom10"] = CommonFunc.GetSubValue(table, "UserDefine10_Total").Equals("T");
                result["IsTotalUpFreeDom14"] = CommonFunc.GetSubValue(table, "UserDefine14_Total").Equals("T");
                result["IsTotalUpFreeDom15"] = CommonFunc.GetSubValue(table, "UserDefine15_Total").Equals("T");
                result["IsTotalUpFreeDom16"] = CommonFunc.GetSubValue(table, "UserDefine16_Total").Equals("T");
                helper.AddParameter("@Vchtype", AVchtype);
                helper.AddParameter("@DataArea", ADataArea);
                result["formulaMainConfig"] = helper.ExecuteProcedure("P_Jxc_GetBillFormula");
                helper.AddParameter("@Vchtype", AVchtype);
                helper.AddParameter("@DataArea", ADataArea);
                result["formulaDetailConfig"] = helper.ExecuteProcedure("P_Jxc_GetBillFormulaDetail");
                return result;
            }
        }

        /// <summary>
        /// Re-reads the full layout, titleData included, without the other defaults GetDefaultData
        /// collects.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject RefreshBillConfig(int vchtype)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                IHashObject retHash = new HashObject();
                this.GetBillConfig(vchtype, helper, retHash);
                return retHash;
            }
        }

        /// <summary>
        /// Maps the bill type to its function number and asks whether the current user may see
        /// cost.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckViewCost(int vchtype)
        {
            return CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(vchtype));
        }

        [WebMethod, NeedSyncProxy]
        public bool isEndPeriod(string billdate)
        {
            return CommonFunc.IsEndPeriod(billdate);
        }

        /// <summary>
        /// The wrappers from here down to CheckIniOver hand their argument straight to CommonFunc
        /// and open no helper of their own.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public string GetSysValue(string subName)
        {
            return CommonFunc.GetSysValue(subName);
        }

        [NeedSyncProxy, WebMethod]
        public bool GetSysCon(int conId)
        {
            return CommonFunc.GetSysCon(conId);
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckIniOver()
        {
            return CommonFunc.CheckIniOver();
        }

        /// <summary>
        /// Stores whether the pop tip is shown for this user and type as 1 or 0, updating an
        /// existing row or inserting a new one; GetDefaultData reads it back as ShowPopTip.
        /// </summary>
        [WebMethod]
        public void SetPopInfo(int vchType, bool isCheck)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                int nSelect = isCheck ? 1 : 0;
                helper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                helper.AddParameter("@VchType", vchType);
                helper.AddParameter("@nSelect", nSelect);
                string sql = "if exists(Select 1 From ShowPopInfo Where EtypeId = @EtypeId and VchType = @VchType)\r\n                                    Update ShowPopInfo Set nSelect = @nSelect Where EtypeId = @EtypeId and VchType = @VchType\r\n                                Else\r\n                                    Insert Into ShowPopInfo(EtypeId, VchType, nSelect) Values (@EtypeId, @VchType, @nSelect)";
                helper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Passes a new RetViewBill by reference to the virtual hook; with the empty base hook the
        /// caller receives it untouched.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public RetViewBill LoadPrevNextBill(int vchcode, int vchtype)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                RetViewBill retViewBill = new RetViewBill();
                this.LoadPrevNextBillDetail(helper, vchcode, vchtype, ref retViewBill);
                return retViewBill;
            }
        }

        /// <summary>
        /// Override point for derived services to fill in neighbouring-bill data; the base does
        /// nothing.
        /// </summary>
        protected virtual void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
        }

        /// <summary>
        /// Generates a number from vchtype, billDate and sNumberIn. Only when conditions 0x30 and
        /// 0x84 are both on and the number is already taken is SetBillNumber called and the number
        /// generated once more; a second collision is returned as it is, whereas
        /// CheckNumberIsExists flags it.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public string GetBillNumber(int vchtype, int vchcode, string billDate, string sNumberIn)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string billNumber = BillFunc.GetBillNumber(helper, vchtype, billDate, sNumberIn);
                if (GlobalStaticParams.CheckSysCon(0x30) && (GlobalStaticParams.CheckSysCon(0x84) && BillFunc.CheckNumberIsExists(helper, vchtype, vchcode, billNumber)))
                {
                    BillFunc.SetBillNumber(helper, vchtype, billDate);
                    billNumber = BillFunc.GetBillNumber(helper, vchtype, billDate, sNumberIn);
                }
                return billNumber;
            }
        }

        /// <summary>
        /// Converts the bill date to an accounting period and returns it under the key "period".
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public IHashObject GetBillData(string billDate, int vchtype)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                result["period"] = CommonFunc.BillDateToPeriod(helper, billDate);
                return result;
            }
        }

        /// <summary>
        /// Same conversion as GetBillData, but called without a helper and returned as a bare int.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public int GetDatePeriod(string billDate)
        {
            return CommonFunc.BillDateToPeriod(billDate);
        }

        /// <summary>
        /// Resolves the unit a bill settles against. If the given unit has a non-empty
        /// SettleBtypeId, that unit's details are returned; otherwise the given unit's own. A NULL
        /// SettleBtypeId fails the &lt;&gt; '' test in SQL, so it counts as having none.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetSettleBtype(string btypeId)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string settleBtypeId = "";
                IHashObject result = new HashObject();
                string sql = "if exists(Select 1 From Btype Where TypeId = @BTypeId and SettleBtypeId <> '')\r\n                                    Select 1 \r\n                                Else\r\n                                    Select 0";
                helper.AddParameter("@BTypeId", btypeId);
                object settleValue;
                if (helper.ExecuteIntSQL(sql) == 1)
                {
                    sql = "Select SettleBtypeId From Btype b Where TypeId = @BTypeId";
                    // Parameters are cleared explicitly before @BTypeId is added again on the same
                    // helper.
                    helper.Command.Parameters.Clear();
                    helper.AddParameter("@BTypeId", btypeId);
                    settleValue = helper.ExecuteScalerSQL(sql);
                    // When the scalar comes back null, the given id is used as its own settlement
                    // unit.
                    if (settleValue != null)
                    {
                        settleBtypeId = settleValue.ToString();
                    }
                    else
                    {
                        settleBtypeId = btypeId;
                    }
                }
                else
                {
                    settleBtypeId = btypeId;
                }
                sql = "Select TypeId, UserCode, FullName From Btype Where TypeId = @BTypeId";
                helper.Command.Parameters.Clear();
                helper.AddParameter("@BTypeId", settleBtypeId);
                DataRow row = CommonFunc.ExecuteFirstRowSQL(helper, sql);
                // An unknown id yields three empty strings rather than a null result, so the
                // client can read the keys unconditionally.
                if (row != null)
                {
                    result["btypeid"] = row["typeid"].ToString();
                    result["busercode"] = row["usercode"].ToString();
                    result["bfullname"] = row["fullname"].ToString();
                }
                else
                {
                    result["btypeid"] = "";
                    result["busercode"] = "";
                    result["bfullname"] = "";
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the employee's department only if it is among the departments the current user
        /// has rights to; an employee with no department, an unknown employee or a department
        /// outside those rights all give three empty strings.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public IHashObject GetDefaultDepartMent(string etypeId)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                helper.AddParameter("@EtypeId", etypeId);
                helper.AddParameter("@UserId", CurrentUser.GetCurrentUserId());
                string sql = "Select d.typeId, d.userCode, d.FullName \r\n                                from DepartMent d inner join Employee e On d.TypeId = IsNull(e.DepartMent, '')\r\n                                Where e.TypeId = @EtypeId and\r\n                                    exists(Select 1 From GetUserDrights(@UserId) Where DtypeId = d.TypeId)";
                DataRow row = CommonFunc.ExecuteFirstRowSQL(helper, sql);
                if (row != null)
                {
                    result["dtypeid"] = row["typeid"].ToString();
                    result["dusercode"] = row["usercode"].ToString();
                    result["dfullname"] = row["fullname"].ToString();
                }
                else
                {
                    result["dtypeid"] = "";
                    result["dusercode"] = "";
                    result["dfullname"] = "";
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the unit's assigned employee and that employee's department. The department
        /// comes through a left join limited to the user's department rights, so an employee whose
        /// department lies outside them still comes back, with empty department fields because
        /// DBNull.ToString gives an empty string.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetDefaultEmployeeDepartMent(string btypeId)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                helper.AddParameter("@BtypeId", btypeId);
                helper.AddParameter("@UserId", CurrentUser.GetCurrentUserId());
                string sql = "Select e.TypeId, e.FullName, e.UserCode, d.TypeId as dtypeId, d.UserCode as dUserCode, d.FullName as dFullName \r\n                               From Employee e \r\n                                Inner Join Btype b On e.TypeId = IsNull(b.EtypeId, '')\r\n                                Left Join (Select de.TypeId, de.UserCode, de.FullName From DepartMent de inner join GetUserDrights(@UserId) rights On de.TypeId = rights.DtypeId) d On e.Department = d.TypeId\r\n                               Where b.TypeId = @BtypeId";
                DataRow row = CommonFunc.ExecuteFirstRowSQL(helper, sql);
                if (row != null)
                {
                    result["etypeid"] = row["typeid"].ToString();
                    result["eusercode"] = row["usercode"].ToString();
                    result["efullname"] = row["fullname"].ToString();
                    result["dtypeid"] = row["dtypeid"].ToString();
                    result["dusercode"] = row["dusercode"].ToString();
                    result["dfullname"] = row["dfullname"].ToString();
                }
                else
                {
                    result["etypeid"] = "";
                    result["eusercode"] = "";
                    result["efullname"] = "";
                    result["dtypeid"] = "";
                    result["dusercode"] = "";
                    result["dfullname"] = "";
                }
                return result;
            }
        }

        /// <summary>
        /// Looks up the code and full name of one stock by id and returns the first row
        /// ExecuteFirstRowSQL gives.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataRow GetKtypeInfo(string ktypeId)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@KtypeId", ktypeId);
                string sql = "Select typeId, UserCode, FullName From Stock Where TypeId = @KtypeId";
                return CommonFunc.ExecuteFirstRowSQL(helper, sql);
            }
        }

        /// <summary>
        /// Returns the unit's full profile. SettleName is the unit's own name when SettleBtypeID is
        /// empty and the settlement unit's name otherwise; the left joins keep the row when area,
        /// settlement unit or employee is missing.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public DataRow GetBtypeInfo(string btypeId)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@BtypeId", btypeId);
                string sql = "select b.UserCode,b.FullName,b.[Name],b.Namepy,b.TelAndAddress,b.Area,b.Fax,b.PostCode,b.Person,b.TaxNumber,b.BankAndAcount,b.BankAcount,b.Email,b.Comment,\r\n                                        Cast('' as nVarchar(50)) as PrePriceName,\r\n\t\t                                b.PrePrice, b.AttnID,b.TaxRegNum,b.RDate, (CASE WHEN b.SettleBtypeID = '' THEN b.FullName ELSE settle.FullName END) as SettleName, \r\n                                        area.FullName as AreaName, b.ARLimit, b.IsClient, isnull(b.Mobile, '') as Mobile, b.SettleMode, isnull(e.fullName, '') as EFullName,\r\n                                        b.Comment1,b.Comment2,b.Comment3,b.Comment4,b.Comment5,b.Comment6,b.Comment7,b.Comment8\r\n                                from Btype b\r\n\t                                LEFT JOIN BType settle on b.SettleBtypeID = settle.Typeid\r\n\t                                LEFT JOIN AreaType area on b.AreaTypeID = area.Typeid\r\n                                    LEFT JOIN Employee e on b.EtypeID = e.Typeid\r\n                                Where b.TypeID = @BtypeId";
                DataRow row = CommonFunc.ExecuteFirstRowSQL(helper, sql);
                if (row != null)
                {
                    // PrePriceName is selected as an empty nvarchar(50) placeholder so the row has
                    // a column to write into, and it is filled here from the unit's PrePrice and
                    // IsClient values.
                    row["prepricename"] = CommonFunc.GetBtypePrePriceName(AppUtils.ToInt32(row["preprice"]), AppUtils.ToInt32(row["isclient"]));
                }
                return row;
            }
        }

        /// <summary>
        /// Runs P_Xiwa_VchAssAcnt in mode "L" for one bill, with blank account filters and type 0,
        /// and returns its table.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public DataTable GetSubjectAsstAcntData(int vchcode)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                BillProcFactory factory = new BillProcFactory(helper);
                helper.AddParameter("@cMode", "L");
                helper.AddParameter("@nVchcode", vchcode);
                helper.AddParameter("@szAtypeID", "");
                helper.AddParameter("@szMtypeID", "");
                helper.AddParameter("@nTYPE", 0);
                return factory.P_Xiwa_VchAssAcnt();
            }
        }

        /// <summary>
        /// True only when the bill has been printed at least once and CheckPrintPassNull returns a
        /// positive number, so an unprinted bill always gives false.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public bool CheckPrintPass(int vchtype, int vchcode)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                BillProcFactory factory = new BillProcFactory(helper);
                // These three parameters belong to CheckPrintPassNull, which runs before the
                // bill's own parameters are added for the count query.
                helper.AddParameter("@cMode", "E");
                helper.AddParameter("@Password", "");
                helper.AddParameter("@NewPassword", "");
                int num = factory.CheckPrintPassNull();
                helper.AddParameter("@VchCode", vchcode);
                helper.AddParameter("@VchType", vchtype);
                string sql = "Select PrintCount From T_Bill_PrintCount Where VchCode = @VchCode and VchType = @VchType";
                int printCount = AppUtils.ToInt32(helper.ExecuteIntSQL(sql));
                return ((printCount > 0) && (num > 0));
            }
        }

        /// <summary>
        /// Counts one print of a bill. The bill must exist in its type's index table, whose name
        /// comes from GetBillNdxName and is put into the SQL with string.Format; then the count
        /// grows by one, or a row with count 1 is inserted. A bill missing from the index table
        /// changes nothing.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void UpdatePrintCount(int vchtype, int vchcode)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string billNdxName = GlobalStaticParams.GetBillNdxName(vchtype);
                helper.AddParameter("@VchCode", vchcode);
                helper.AddParameter("@VchType", vchtype);
                string sql = "if exists(Select 1 From {0} Where VchCode = @VchCode)\r\n                               Begin\r\n                                   if exists(Select 1 From T_Bill_PrintCount Where VchCode = @VchCode and VchType = @VchType)\r\n                                       Update T_Bill_PrintCount Set PrintCount = PrintCount + 1 Where VchCode = @VchCode and VchType = @VchType\r\n                                   Else\r\n                                       Insert Into T_Bill_PrintCount(VchCode, VchType, PrintCount) Values(@VchCode, @VchType, 1)\r\n                               End";
                sql = string.Format(sql, billNdxName);
                helper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Type 0 or a code of zero or less returns 0 without querying; otherwise the stored count
        /// comes back through ExecuteIntSQL.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public int GetPrintCount(int vchtype, int vchcode)
        {
            if ((vchtype == 0) || (vchcode <= 0))
            {
                return 0;
            }
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@VchCode", vchcode);
                helper.AddParameter("@VchType", vchtype);
                string sql = "Select PrintCount From T_Bill_PrintCount Where VchCode = @VchCode and VchType = @VchType";
                return AppUtils.ToInt32(helper.ExecuteIntSQL(sql));
            }
        }

        /// <summary>
        /// Converts an old code through P_CW_ConverVchcode in mode 1. A return code of zero or less
        /// is passed with its message to CommonFunc.CheckError; otherwise the positive code is
        /// returned.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public int LoadVoucher(int vchcode)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                BillProcFactory factory = new BillProcFactory(helper);
                helper.AddParameter("@nMode", 1);
                helper.AddParameter("@oldVchcode", vchcode);
                DefaultRetData data = factory.P_CW_ConverVchcode();
                CommonFunc.CheckError(data.retCode <= 0, data.errMessage, new object[0]);
                return data.retCode;
            }
        }

        /// <summary>
        /// Finds the next bill the user may open. Example: starting from 100, navigation gives 105,
        /// which the user may not open, then 108, which they may, so 108 is returned. A 0 from
        /// navigation is returned at once without a rights check. If navigation hands back the code
        /// it was given, the loop ends and the starting code is returned.
        /// </summary>
        [WebMethod]
        public int GetWantVchCode(IHashObject nextVchParam)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                TBillNextVchParam hash = new TBillNextVchParam();
                hash.FromHash(nextVchParam);
                int vchcode = hash.Vchcode;
                int jxcPeriod = CommonFunc.GetJxcPeriod();
                BillNextVchCommon common = new BillNextVchCommon(helper, hash, jxcPeriod);
                int currentVchCode = hash.Vchcode;
                int nextVchCode = common.GetNextVchCode();
                while (currentVchCode != nextVchCode)
                {
                    // Basic rights are checked with isDraft false, as for a posted bill.
                    if ((nextVchCode == 0) || (BillFunc.CheckBillCanOpen(hash.Vchtype, nextVchCode) && BillFunc.CheckBillHasBasicRights(helper, hash.Vchtype, nextVchCode, false)))
                    {
                        return nextVchCode;
                    }
                    // The rejected code is fed back into BillNextVchCommon before asking for the
                    // next one.
                    currentVchCode = nextVchCode;
                    common.VchCode = currentVchCode;
                    nextVchCode = common.GetNextVchCode();
                }
                return vchcode;
            }
        }

        /// <summary>
        /// Copies the client hash into a TBillProcessParam and lets BillProcessFunc delete the
        /// bill; the method is virtual so a derived service can replace it.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public virtual DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam hash = new TBillProcessParam();
                hash.FromHash(ABillParams);
                return BillProcessFunc.DeleteBill(helper, hash);
            }
        }

        /// <summary>
        /// Deletes a draft by type and code directly, without a parameter object.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DefaultRetData DeleteDraftBill(int vchtype, int vchcode)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                return BillFunc.DeleteDraftBill(helper, vchtype, vchcode);
            }
        }

        /// <summary>
        /// pubufts cast to int gives the value a client later hands back to CheckBillChange.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public int GetBillTimeStamp(int vchcode, int vchtype)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sql = "Select CAST(pubufts AS INT) AS TimeStamp from {0} where VchCode = @VchCode";
                helper.AddParameter("@VchCode", vchcode);
                return helper.ExecuteIntSQL(string.Format(sql, GlobalStaticParams.GetBillNdxName(vchtype)));
            }
        }

        /// <summary>
        /// Unauditing, ReAuditing and AuditingBill follow DeleteBill's pattern: the client hash is
        /// copied into TBillProcessParam, one BillProcessFunc call does the work, and each method
        /// is virtual.
        /// </summary>
        [WebMethod]
        public virtual DefaultRetData UnAuditing(IHashObject ABillParams)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam hash = new TBillProcessParam();
                hash.FromHash(ABillParams);
                return BillProcessFunc.UnAuditing(helper, hash);
            }
        }

        [WebMethod]
        public virtual DefaultRetData ReAuditing(IHashObject ABillParams)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam hash = new TBillProcessParam();
                hash.FromHash(ABillParams);
                return BillProcessFunc.ReAuditing(helper, hash);
            }
        }

        /// <summary>
        /// Raises the error text through CommonFunc.CheckError unless a row still has this code and
        /// the same cast pubufts; a deleted bill and a changed bill fail in the same way.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void CheckBillChange(int vchcode, int vchtype, int oldTimeStamp)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sql = "if exists(Select 1 From {0} Where VchCode = @VchCode and CAST(pubufts AS INT) = @TimeStamp)\r\n                                     Select 1 \r\n                                  Else \r\n                                     Select 0";
                sql = string.Format(sql, GlobalStaticParams.GetBillNdxName(vchtype));
                helper.AddParameter("@VchCode", vchcode);
                helper.AddParameter("@TimeStamp", oldTimeStamp);
                CommonFunc.CheckError(helper.ExecuteIntSQL(sql) == 0, "单据已被删除或更改，不能继续。", new object[0]);
            }
        }

        [WebMethod]
        public virtual DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam hash = new TBillProcessParam();
                hash.FromHash(ABillParams);
                return BillProcessFunc.AuditingBill(helper, hash);
            }
        }

        /// <summary>
        /// With checkRight false, loading goes straight to LoadBillData. With it true, the two
        /// rights checks from CheckFormCanOpen run, but a failure returns a RetBillData with
        /// openBill false and the message instead of throwing.
        /// </summary>
        [WebMethod]
        public RetBillData LoadBill(IHashObject loadParams, bool checkRight)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                RetBillData data = new RetBillData();
                TBillLoadParams billLoadParams = new TBillLoadParams();
                billLoadParams.FromHash(loadParams);
                if (checkRight)
                {
                    if (!billLoadParams.Draft && !BillFunc.CheckBillCanOpen(billLoadParams.VchType, billLoadParams.VchCode))
                    {
                        data.openBill = false;
                        data.errorMessage = "你没有查看其他操作员录入单据的权限，不能打开单据。";
                        return data;
                    }
                    if (!BillFunc.CheckBillHasBasicRights(helper, billLoadParams.VchType, billLoadParams.VchCode, billLoadParams.Draft))
                    {
                        data.openBill = false;
                        data.errorMessage = "你没有单据上所涉及基本信息的权限，不能打开。";
                        return data;
                    }
                }
                return this.LoadBillData(helper, billLoadParams);
            }
        }

        /// <summary>
        /// Loads a posted bill with no rights checks and Draft forced to false, through the same
        /// virtual LoadBillData.
        /// </summary>
        [WebMethod]
        public virtual RetBillData LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams fBillLoadParams = new TBillLoadParams();
                fBillLoadParams.VchCode = vchcode;
                fBillLoadParams.VchType = vchtype;
                fBillLoadParams.BillType = billtype;
                fBillLoadParams.Draft = false;
                return this.LoadBillData(helper, fBillLoadParams);
            }
        }

        /// <summary>
        /// Override point for bill loading; LoadBill and LoadOtherBill both end here.
        /// </summary>
        protected virtual RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            return BillProcessFunc.LoadBillData(dbHelper, FBillLoadParams);
        }

        /// <summary>
        /// Renumbering after a draft save runs only when the save succeeds with retCode zero or
        /// more, conditions 13 and 0x48 are both on, the client asked for RefreshBillNumber, and
        /// system value SNLex2 is exactly "0".
        /// </summary>
        [WebMethod]
        public DefaultRetData SaveDraftBill(IHashObject ABillParams)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam hash = new TBillProcessParam();
                hash.FromHash(ABillParams);
                DefaultRetData data = BillProcessFunc.SaveDraft(helper, hash);
                if (data.retCode >= 0)
                {
                    if (GlobalStaticParams.CheckSysCon(13) && GlobalStaticParams.CheckSysCon(0x48))
                    {
                        if ((hash.RefreshBillNumber && (CommonFunc.GetSysValue("SNLex2") == "0")))
                        {
                            BillFunc.SetBillNumber(hash.VchType, hash.Date);
                        }
                    }
                }
                return data;
            }
        }

        /// <summary>
        /// Same renumbering rule as SaveDraftBill but without condition 0x48; a negative retCode
        /// skips it, and the save result is returned unchanged either way.
        /// </summary>
        [WebMethod]
        public virtual DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam hash = new TBillProcessParam();
                hash.FromHash(ABillParams);
                DefaultRetData data = BillProcessFunc.SaveBill(helper, hash);
                if (data.retCode >= 0)
                {
                    if (GlobalStaticParams.CheckSysCon(13))
                    {
                        if ((hash.RefreshBillNumber && (CommonFunc.GetSysValue("SNLex2") == "0")))
                        {
                            BillFunc.SetBillNumber(hash.VchType, hash.Date);
                        }
                    }
                }
                return data;
            }
        }

        /// <summary>
        /// No renumbering step follows here, unlike SaveBill; the result of
        /// BillProcessFunc.SaveAndAudit is returned directly.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public virtual DefaultRetData SaveAndAudit(IHashObject ABillParams)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam hash = new TBillProcessParam();
                hash.FromHash(ABillParams);
                return BillProcessFunc.SaveAndAudit(helper, hash);
            }
        }

        /// <summary>
        /// Runs the update through BillProcessFactory, in ReSettle mode when the client set
        /// ReSettle and in Update mode otherwise.
        /// </summary>
        [WebMethod]
        public virtual DefaultRetData ModifyBill(IHashObject ABillParams)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam hash = new TBillProcessParam();
                hash.FromHash(ABillParams);
                TBillProcessMode processMode = hash.ReSettle ? TBillProcessMode.ReSettle : TBillProcessMode.Update;
                BillProcessFactory factory = new BillProcessFactory(helper, processMode, hash);
                return factory.Process();
            }
        }

        [NeedSyncProxy, WebMethod]
        public bool GetLimit(int functionNo)
        {
            return CommonFunc.GetLimit(functionNo);
        }

        [NeedSyncProxy, WebMethod]
        public bool GetDetailLimit(int functionNo, int detailNo)
        {
            return CommonFunc.GetDetailLimit(functionNo, detailNo);
        }

        /// <summary>
        /// Draft rights are detail rights under the fixed function number 0x43e.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public bool CheckDraftRight(int detailNo)
        {
            return CommonFunc.CheckDetailLimit(0x43e, detailNo);
        }

        /// <summary>
        /// Same default account lookup as GetDefaultData, but vchtype is not reduced first: the
        /// given value serves both as the config key and as the input to GetOperationVchtype.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetDefaultOtype(int vchtype)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                DataRow rowDifAtype = BillFunc.GetDifatype(helper, Convert.ToInt16(ConfigCommon.GetConfig(vchtype.ToString(), "0", "BillDefaultOtype", "ClientConfig")), this.GetOperationVchtype(vchtype));
                if (rowDifAtype != null)
                {
                    result["defaultotypeid"] = rowDifAtype["atype"];
                    result["defaultotyperec"] = rowDifAtype["rec"];
                    result["defaultotypename"] = rowDifAtype["memo"];
                    return result;
                }
                result["defaultotypeid"] = "";
                result["defaultotyperec"] = "";
                result["defaultotypename"] = "";
                return result;
            }
        }

        /// <summary>
        /// Lists the bill types a bill of this type can be copied into, in configured order,
        /// limited to in-use entries whose version is 'e' or 'em'. A copy target missing from
        /// GetVchtype gets a NULL version through the left join and is dropped by that filter.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public DataTable GetBillCopyMenu(int vchtype)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@vchtype", vchtype);
                return helper.ExecuteSQL("select v.vchtype, v.[name] From T_Inf_PlugIn_BillCopyOtherBill t \r\n                                            Left join dbo.GetVchtype() v on t.DVchType = v.vchtype\r\n                                            where t.IsUse = 1 and t.SVchType = @vchtype and v.version in ('e','em') order by t.orderno");
            }
        }

        /// <summary>
        /// Plug-in menu entries for the type, limited to the "BS" main version.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public DataTable GetBillIntfCommMenu(int Vchtype)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sql = "Select MenuCaption, PageName From T_Inf_PlugIn_BillMenu Where Vchtype = @Vchtype and MainVersion = @MainVersion";
                helper.AddParameter("@Vchtype", Vchtype);
                helper.AddParameter("@MainVersion", "BS");
                return helper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Converts the client hash into a typed parameter object, asks BillFunc for the price and
        /// returns the answer as a hash again.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public IHashObject GetBillPtypePrice(IHashObject ptypePriceParam)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                TBillPtypePriceParam hash = new TBillPtypePriceParam();
                hash.FromHash(ptypePriceParam);
                return BillFunc.GetBillPtypePrice(helper, hash).ToHash();
            }
        }

        /// <summary>
        /// Same hash-in, hash-out pattern as GetBillPtypePrice, applied to the formula lookup.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetBillFreeDom(IHashObject billFormulaParam)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                TBillFreeDomParam hash = new TBillFreeDomParam();
                hash.FromHash(billFormulaParam);
                return BillFunc.GetBillFreeDom(helper, hash).ToHash();
            }
        }

        /// <summary>
        /// ptypeid is a comma list turned into numbered parameters by AddPtypeIdParameters; only
        /// codes whose header row belongs to this unit come back.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public DataTable GetBtypeOtherCode(string btypeid, string ptypeid)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sql = "Select a.PtypeID, a.UserCode From BtypeOtherCodeDetail a Left Join BtypeOtherCodeNdx b On a.Rec = b.Rec Where b.BtypeID = @BtypeId And a.PtypeId in ({0})";
                helper.AddParameter("@BtypeId", btypeid);
                return helper.ExecuteSQL(string.Format(sql, this.AddPtypeIdParameters(helper, ptypeid)));
            }
        }

        [NeedSyncProxy, WebMethod]
        public double GetCostPtypePrice(string ptypeid, string ktypeid, string blockNo)
        {
            return CommonFuncProc.GetCostPtypePrice(ptypeid, ktypeid, blockNo);
        }

        /// <summary>
        /// An empty id or "0000" counts as allowed without any query. Otherwise the user id and the
        /// id with single quotes doubled are formatted into the SQL text, and true comes back only
        /// when the rights function lists the unit.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckUserBRights(string btypeid)
        {
            if (string.IsNullOrEmpty(btypeid) || (btypeid == "0000"))
            {
                return true;
            }
            string sql = "if exists(Select 1 From dbo.GetUserBrights('{0}') Where BTypeID = '{1}')\r\n                   Select 1 Else Select 0";
            return (CommonFunc.GetIntValueFromSQL(string.Format(sql, CurrentUser.GetCurrentUserId(), btypeid.Replace("'", "''"))) == 1);
        }

        [WebMethod, NeedSyncProxy]
        public string GetBarCodeByUnit(string ptypeid, int unit)
        {
            // A null ptypeid becomes an empty string and single quotes are doubled before it goes
            // into the literal; unit goes in as a number.
            return CommonFunc.GetStrValueFromSQL(string.Format("select dbo.fn_GetBarCode('{0}', {1})", (ptypeid ?? "").Replace("'", "''"), unit));
        }

        [WebMethod, NeedSyncProxy]
        public string GetRetailPriceByUnit(string ptypeid, int unit)
        {
            // Built the same way as GetBarCodeByUnit, calling the retail price function instead.
            return CommonFunc.GetStrValueFromSQL(string.Format("select dbo.fn_GetRetailPrice('{0}', {1})", (ptypeid ?? "").Replace("'", "''"), unit));
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetPtypeImage(string PtypeId)
        {
            return CommonFunc.GetPtypeImage(PtypeId, "Image");
        }

        /// <summary>
        /// Passes the date, the unit and an XML payload straight to
        /// P_Bill_RefreshPriceByBtypeAndQty and returns its table; the XML is not inspected here.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetPriceByQty(string date, string btypeid, string xml)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@BillDate", date);
                helper.AddParameter("@BtypeId", btypeid);
                helper.AddParameter("@xml", xml);
                return helper.ExecuteProcedure("P_Bill_RefreshPriceByBtypeAndQty");
            }
        }

        [NeedSyncProxy, WebMethod]
        public double GetPtypeTaxRate(string PtypeId)
        {
            return CommonFunc.GetPtypeTaxRate(PtypeId);
        }

        [NeedSyncProxy, WebMethod]
        public double GetSerialGridWidth()
        {
            return AppUtils.ToDoubleDefault(ConfigCommon.GetConfig("SerialGridWidth", "", "CLIENT", "ClientConfig"), 200.0);
        }

        /// <summary>
        /// Runs a quantity-price check only when ProcName equals, ignoring case, the procedure
        /// GetBillCheckPtypeHasQtyPriceProcName reports; any other name returns false without
        /// executing anything.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool HasPtypeQtyPrice(string ProcName, string BtypeId, string PtypeId, int nUnit, double Qty, string BillDate)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                if (!string.Equals(ProcName, this.GetBillCheckPtypeHasQtyPriceProcName(helper, 0), StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                helper.AddParameter("@BtypeId", BtypeId);
                helper.AddParameter("@PtypeId", PtypeId);
                helper.AddParameter("@nUnit", nUnit);
                // The quantity is sent as its absolute value, so -3 and 3 give the same answer;
                // only a return value of exactly 1 means true.
                helper.AddParameter("@Qty", Math.Abs(Qty));
                helper.AddParameter("@BillDate", BillDate);
                return (helper.ExecuteReturnValueProcedure(ProcName) == 1);
            }
        }

        /// <summary>
        /// Returns IsClient parsed from its text form, or 0 when no unit matches.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public int GetIsClient(string BtypeId)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@btypeid", BtypeId);
                DataTable table = helper.ExecuteSQL("select isclient from btype where typeid = @btypeid");
                if (table.Rows.Count > 0)
                {
                    return int.Parse(table.Rows[0][0].ToString());
                }
                return 0;
            }
        }

        [WebMethod, NeedSyncProxy]
        public string GetServerUniqueCode()
        {
            return CommonServer.Common.MqttManage.UniqueCode;
        }

        [NeedSyncProxy, WebMethod]
        public void UploadQRCode(byte[] buffer, string filename)
        {
            ImageOperate.AddUploadGoodsImage(filename, buffer);
        }

        /// <summary>
        /// Returns each listed product's RefPrice as CostPrice; the list goes through
        /// AddPtypeIdParameters.
        /// </summary>
        [WebMethod]
        public DataTable LoadPtypeRefPrice(string ptypeids)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                return helper.ExecuteSQL(string.Format("Select Typeid, RefPrice As CostPrice From Ptype Where Typeid In ({0})", this.AddPtypeIdParameters(helper, ptypeids)));
            }
        }

        private string AddPtypeIdParameters(DbHelper helper, string ptypeids)
        {
            List<string> names = new List<string>();
            string[] items = (ptypeids ?? "").Split(new char[] { ',' });
            for (int i = 0; i < items.Length; i++)
            {
                string id = items[i].Trim();
                // The N prefix is dropped first so the quote check below sees 'A1'; Substring(1)
                // keeps both quotes.
                if (id.StartsWith("N'", StringComparison.OrdinalIgnoreCase))
                {
                    id = id.Substring(1);
                }
                // Quoted items lose their outer quotes and doubled inner quotes collapse to one. A
                // quoted empty item '' becomes an empty string and is still added, because the
                // empty check sits in the else branch and applies only to unquoted items.
                if ((id.Length >= 2) && id.StartsWith("'") && id.EndsWith("'"))
                {
                    id = id.Substring(1, id.Length - 2).Replace("''", "'");
                }
                else if (id.Length == 0)
                {
                    continue;
                }
                // Names are numbered by the count of ids already added, so skipped blanks leave no
                // gaps in the numbering.
                string name = "@PtypeIdList" + names.Count.ToString();
                helper.AddParameter(name, id);
                names.Add(name);
            }
            if (names.Count == 0)
            {
                return "NULL";
            }
            return string.Join(", ", names.ToArray());
        }

        /// <summary>
        /// Returns three purchase prices per product from RecPrice; the left join with IsNull gives
        /// 0 for a product that has no RecPrice row.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable LoadPtypeRecPrice(string ptypeids)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                return helper.ExecuteSQL(string.Format("Select a.Typeid, IsNull(b.BuyPrice, 0) As CostPrice1, IsNull(b.BuyPrice1, 0) As CostPrice2, \r\n                    IsNull(b.BuyPrice2, 0) As CostPrice3 From Ptype a Left Join RecPrice b On a.Typeid = b.PTypeid \r\n                    Where a.Typeid In ({0})", this.AddPtypeIdParameters(helper, ptypeids)));
            }
        }

        /// <summary>
        /// An empty id counts as allowed; otherwise dbo.GetHasOneKright decides, and only 1 means
        /// true. The user id and the quote-doubled stock id are formatted into the SQL text.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool HasKtypeRight(string ktypeid)
        {
            if (string.IsNullOrEmpty(ktypeid))
            {
                return true;
            }
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                return helper.ExecuteIntSQL(string.Format("Select dbo.GetHasOneKright('{0}','{1}')", CurrentUser.GetCurrentUserId(), ktypeid.Replace("'", "''"))) == 1;
            }
        }

        [WebMethod, NeedSyncProxy]
        public DataRow GetRetailAndTradePrice(string ptypeid, int nUnit)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Reads every column of the unit row for one product and unit number, with the
                // product id quote-doubled into the text.
                return helper.ExecuteSingleRowSQL(string.Format("Select * From T_Jxc_PtypeUnit Where PtypeID = '{0}' And nUnit = {1}", (ptypeid ?? "").Replace("'", "''"), nUnit));
            }
        }

        [NeedSyncProxy, WebMethod]
        public string GetPopTipText(string gridSign, string columnSign, string procName, string paramsXml, string popText)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                IHashObject outParams;
                string tipText = popText;
                string[] procNames = procName.Split(new char[] { ',' });
                for (int i = 0; i < procNames.Length; i++)
                {
                    string pluginProcName = procNames[i];
                    if (string.IsNullOrEmpty(pluginProcName))
                    {
                        continue;
                    }
                    helper.AddParameter("@ProcName", pluginProcName);
                    if (helper.ExecuteIntSQL("Select Count(1) From T_Inf_PlugIn_BillPopTipProc Where ProcName = @ProcName") == 0)
                    {
                        continue;
                    }
                    // Any exception from a plug-in procedure is swallowed; the text keeps its
                    // value from before that call and the chain continues with the next name.
                    try
                    {
                        outParams = new HashObject();
                        helper.AddParameter("@GridSign", gridSign);
                        helper.AddParameter("@ColumnSign", columnSign);
                        helper.AddParameter("@ParamsXml", paramsXml);
                        helper.AddInputOutputParameter("@PopText", tipText);
                        helper.ExecuteOutputParameterProcedureAndReturnValue(pluginProcName, out outParams);
                        // When no @PopText comes back, the empty default passed to GetValue
                        // becomes the text that the next procedure receives.
                        tipText = outParams.GetValue<string>("@PopText", "");
                    }
                    catch
                    {
                    }
                }
                return tipText;
            }
        }

        [NeedSyncProxy, WebMethod]
        public bool SelectBillUseAdditional(int vchtype)
        {
            return BillProcFactory.GetSelectBillAdditional(vchtype);
        }

        [WebMethod, NeedSyncProxy]
        public void SaveLastAccountType(int vchtype, int orec)
        {
            // Stores the chosen account record under the type key that GetDefaultData and
            // GetDefaultOtype read back as their default.
            ConfigCommon.SetConfig(vchtype.ToString(), orec.ToString(), "BillDefaultOtype", "ClientConfig");
        }

        /// <summary>
        /// Returns 0.0 unless the user holds the needed right: types 0x22 and 0x42 need right
        /// 0x79d, type 0x53 needs none, and every other type needs 0x79c. Example: type 0x22
        /// without 0x79d returns 0.0 even if 0x79c is held, while type 0x53 always reaches
        /// BillFunc.GetBtypeCurrentARAP. The sql argument is passed on unchanged.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public double GetBtypeCurrentARAP(int vchtype, string btypeId, string sql)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                if ((vchtype == 0x22) || (vchtype == 0x42))
                {
                    if (!CommonFunc.GetLimit(helper, 0x79d))
                    {
                        return 0.0;
                    }
                }
                else if ((vchtype != 0x53) && !CommonFunc.GetLimit(helper, 0x79c))
                {
                    return 0.0;
                }
                return BillFunc.GetBtypeCurrentARAP(helper, btypeId, sql);
            }
        }

        /// <summary>
        /// Pivots the price column settings into one row whose columns TradePrice1 to TradePrice15
        /// hold each field's visible flag as an int; a field with no settings row comes out NULL.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataRow GetTradePriceSetting()
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                return helper.ExecuteSingleRowSQL("select * from (select DataField, CAST(visible AS INT) AS visible from T_JXC_PtypePriceColumn) \r\n                    a pivot (Max(visible) for [DataField] in (TradePrice1,TradePrice2,TradePrice3,TradePrice4,TradePrice5,TradePrice6,\r\n                    TradePrice7,TradePrice8,TradePrice9,TradePrice10,TradePrice11,TradePrice12,TradePrice13,TradePrice14,TradePrice15)) b");
            }
        }

        /// <summary>
        /// Group By returns each disabled button type once, even when several plug-in rows disable
        /// it.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetPlugDisableButtons(int AVchtype)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sql = "Select ButtonType From T_Inf_PlugIn_BillButtonDisable Where Vchtype = @Vchtype Group By ButtonType";
                helper.AddParameter("@Vchtype", AVchtype);
                return helper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Calls the custom quantity list in paging mode with page size 2 and page index 0 and
        /// returns the first table; param goes through an as-cast, so a hash that is not a
        /// HashObject arrives as null.
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public DataTable GetStockBlockNo(IHashObject param)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@IsPaging", 1);
                helper.AddParameter("@PageSize", 2);
                helper.AddParameter("@PageIndex", 0);
                helper.AddOutputParameter("@PageTotal", 0);
                return OperationReportProc.P_XIWA_PTypeCustomQtyList(helper, param as HashObject)[0];
            }
        }
    }
}
