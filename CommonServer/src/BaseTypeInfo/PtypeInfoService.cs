/*
 * Backs the ptype edit page. Initialize reads cMode, typeId, copyId, BlankData and baseData from
 * PageParams, loads or builds a record and puts it in Context as BasePtypeInfo. It also sets
 * enable flags, which in Update mode come from the usage checks further down. The remaining public
 * methods are WebMethods the page calls on its own; most open a DbHelper in a using block, bind
 * parameters and run an IF EXISTS query whose SELECT 1 or SELECT 0 is compared with 1 to give a
 * bool. Writes go through BaseInfoProc or stored procedures, and a successful insert or update
 * invalidates the "ptype" base-info cache. The class declares no fields, so calls share nothing
 * beyond what Initialize stores in Context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.UI.Silverlight;
using System.IO;
using Galbenia.XiWa.Script;
using CommonServer.Common;

namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// Page service for one ptype record; Initialize prepares the page state, and every [WebMethod]
    /// member is a separate request the client can make in any order.
    /// </summary>
    public class PtypeInfoService : PageService
    {
        /// <summary>
        /// Runs the base initialization first, then fills Context with BasePtypeInfo, EnManCustom,
        /// EnCostMode, EnSerialNum, Custom34Visible and PriceRight; the page reads these keys, so
        /// renaming one breaks the page.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // cMode decides both which id is loaded and whether the enable flags are computed from
            // usage or simply set to true.
            OperationMode cMode = PageParams.GetValue<OperationMode>("cMode");
            string typeId = PageParams.GetValue<string>("typeId");
            // 如果为复制新增, 那么typeId要由copyId来提供。
            if (cMode == OperationMode.Add)
                typeId = PageParams.GetValue<string>("copyId");
            // The result may be null when no record matches, and the next check relies on that: a
            // null in Update or View mode with an id other than "00000" is reported through
            // CheckError.
            IHashObject result = GetPtypeInfo(typeId);
            // 检查是否无记录无新增状态.
            CommonFunc.CheckError(typeId != "00000" && (cMode == OperationMode.Update || cMode == OperationMode.View) && result == null, "该记录被删除或有误，请检查。");
            // 如果记录存在。
            if (result != null)
            {
                // BlankData defaults to false. When it is true, the loaded record contributes only
                // its parid, and every other field gets the defaults from SetBalckData. A copy-add
                // with BlankData therefore keeps the parent but none of the copied values.
                if (PageParams.GetValue<bool>("BlankData", false))
                    Context["BasePtypeInfo"] = SetBalckData(result);
                else
                    Context["BasePtypeInfo"] = result;
            }
            else
            {
                // 不存在时读取根节点。
                result = new HashObject();
                // The parent comes from the baseData parameter's "parid" and falls back to "00000"
                // when baseData is missing or has no parid.
                if (PageParams.GetValue<HashObject>("baseData") == null)
                    result["parid"] = "00000";
                else
                    result["parid"] = PageParams.GetValue<HashObject>("baseData").GetValue<string>("parid", "00000");
                // These defaults match SetBalckData field for field, except that SetBalckData also
                // sets refprice to 0. Keep the two lists in step when adding a field.
                result["unitrate1"] = 1;
                // i runs from 1 to 6, so this writes preprice1 through preprice6.
                for (int i = 1; i < 7; i++)
                {
                    result[string.Format("preprice{0}", i)] = 0;
                }
                result["minsaleprice"] = 0;
                result["quoteprice"] = 0;
                result["costprice"] = 0;
                result["checkcustom"] = 0;
                result["safedaycount"] = 0;
                result["comment"] = "";
                result["unitother"] = "";
                result["goodsprop"] = "00001";
                // GetBasicFullName opens its own connection and returns "" when t_goodsprop has no
                // row for "00001".
                result["gpfullname"] = GetBasicFullName("00001");
                result["pobject"] = 0;
                Context["BasePtypeInfo"] = result;
            }
            // Only Update mode derives the flags from existing usage; Add, View and any other mode
            // leave all three enabled.
            if (cMode == OperationMode.Update)
            {
                // The checks are joined with ||, so evaluation stops at the first query that finds
                // usage. For example, if IsUsedInStockBills is true, the later three queries are
                // never run and EnManCustom is false.
                Context["EnManCustom"] = !(IsUsedInStockBills(typeId) || IsUsedInXunJia(typeId) || IsUsedInBillOrder(typeId) || IsUsedInBaoJia(typeId) || IsUsedInBatchRole(typeId));
                // IsUsedInStockBills runs a second time here, because the result from the line
                // above is not kept.
                Context["EnCostMode"] = !IsUsedInStockBills(typeId);
                // Both serial checks read system setting 201; UsedInSerialBills is only queried
                // when HasSerialNumber returns false.
                Context["EnSerialNum"] = !HasSerialNumber(typeId) && !UsedInSerialBills(typeId, true);
            }
            else
            {
                Context["EnManCustom"] = true;
                Context["EnCostMode"] = true;
                Context["EnSerialNum"] = true;
            }
            // Custom34Visible is set to true in every mode; PriceRight is whatever
            // CommonFunc.CheckDetailLimit returns for 1023 and 62.
            Context["Custom34Visible"] = true;
            Context["PriceRight"] = CommonFunc.CheckDetailLimit(1023, 62);
        }

        [WebMethod, NeedSyncProxy]
        public bool HasSerialNumber(string ptypeId)
        {
            int onlyStock = ExtendFuc.ToInt(GlobalStaticParams.CheckSysCon(201));
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string dicSql = @"IF (EXISTS(SELECT 1 FROM dbo.FactGoodsStocksSN WHERE PtypeId = @PtypeId AND SN <> '') OR
                                 EXISTS(SELECT 1 FROM dbo.GoodsStocksSN WHERE PtypeId = @PtypeId AND SN <> '' AND @nOnlyStock = 0 ) OR
                                 EXISTS(SELECT 1 FROM dbo.DlySN WHERE PtypeId = @PtypeId AND Draft = 2 AND SN <> '' AND @nOnlyStock = 0) OR
                                 EXISTS(SELECT 1 FROM dbo.DlyStockSN WHERE PtypeId = @PtypeId AND Draft = 2 AND SN <> '' AND @nOnlyStock = 0))
                               SELECT 1
                              ELSE
                               SELECT 0";
                dbHelperServer.AddParameter("@PtypeId", ptypeId);
                dbHelperServer.AddParameter("@nOnlyStock", onlyStock);
                // The IF EXISTS script yields exactly one value, 1 or 0, so comparing with 1 turns
                // it into the bool.
                return dbHelperServer.ExecuteIntSQL(dicSql) == 1;
            }
        }

        /// <summary>
        /// Returns the price-column layout ordered by ColumnOrder. ShowName falls back to FieldName
        /// only when it is the empty string; a NULL ShowName does not match WHEN '' and comes back
        /// as NULL.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetPtypePriceColumn()
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                return dbHelperServer.ExecuteSQL("select ColumnOrder, FieldName, DataField, case ShowName WHEN '' THEN FieldName ELSE ShowName END AS ShowName, Visible, CanSet from T_JXC_PtypePriceColumn order by ColumnOrder ");
            }
        }

        /// <summary>
        /// Counts the CommonUnit rows of the given type; 0 when there are none.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public int GetCommonUnitCount(int unitType)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                dbHelperServer.AddParameter("@type", unitType);
                return dbHelperServer.ExecuteIntSQL("select Count(1) c from CommonUnit where type = @type");
            }
        }

        /// <summary>
        /// Builds a list of four flags whose positions 0 to 3 correspond to Custom01 to Custom04.
        /// Each entry costs one database round trip, and a name counts as visible only if a
        /// CustomConfig row for it has Visible = 1.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public List<bool> GetCustomVisible()
        {
            List<bool> visibleList = new List<bool>();
            // The custom name is inserted into the SQL text through string.Format, so only the
            // four constant names below ever reach it.
            string selectSql = " IF EXISTS(SELECT 1 FROM CustomConfig WHERE CustomName = '{0}' AND Visible = 1) SELECT 1 ELSE SELECT 0 ";
            visibleList.Add(CommonFunc.GetStrValueFromSQL(string.Format(selectSql, "Custom01")) == "1");
            visibleList.Add(CommonFunc.GetStrValueFromSQL(string.Format(selectSql, "Custom02")) == "1");
            visibleList.Add(CommonFunc.GetStrValueFromSQL(string.Format(selectSql, "Custom03")) == "1");
            visibleList.Add(CommonFunc.GetStrValueFromSQL(string.Format(selectSql, "Custom04")) == "1");
            return visibleList;
        }

        /// <summary>
        /// Any T_XunJia_AskNdx row for the ptype counts, with no draft filter. CheckIsUsedXunJia
        /// runs the same test.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool IsUsedInXunJia(string ptypeId)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string dicSql = @"IF EXISTS( SELECT 1 FROM T_XunJia_AskNdx WHERE PtypeId = @PtypeId)
                               SELECT 1
                              ELSE
                               SELECT 0";

                dbHelperServer.AddParameter("@PtypeId", ptypeId);
                return dbHelperServer.ExecuteIntSQL(dicSql) == 1;
            }
        }

        /// <summary>
        /// Unlike IsUsedInXunJia, this reads T_XunJia_Dly and counts only rows whose Draft is 2 or
        /// 4.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool IsUsedInBaoJia(string ptypeId)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string dicSql = @"IF EXISTS( SELECT 1 FROM T_XunJia_Dly WHERE PtypeId = @PtypeId AND Draft in (2, 4))
                               SELECT 1
                              ELSE
                               SELECT 0";

                dbHelperServer.AddParameter("@PtypeId", ptypeId);
                return dbHelperServer.ExecuteIntSQL(dicSql) == 1;
            }
        }

        /// <summary>
        /// True when the ptype appears in BatchRoleDetail or BatchConsignTaskDetail.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool IsUsedInBatchRole(string ptypeId)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string dicSql = @"IF(EXISTS( SELECT 1 FROM BatchRoleDetail     WHERE PtypeId = @PtypeId) OR                                                                
                                  EXISTS( SELECT 1 FROM BatchConsignTaskDetail   WHERE PtypeId = @PtypeId )) 
                                SELECT 1 
                              ELSE 
                                SELECT 0";

                dbHelperServer.AddParameter("@PtypeId", ptypeId);
                return dbHelperServer.ExecuteIntSQL(dicSql) == 1;
            }
        }

        /// <summary>
        /// The bill tables count only with draft 2 or 4, while the four initial tables (DlyIni,
        /// DlyIniFact, DlyIniCom, DlyARAPIni) count any row. Initialize uses the result to disable
        /// both EnManCustom and EnCostMode.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool IsUsedInStockBills(string ptypeId)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string dicSql = @"IF(EXISTS( SELECT 1 FROM Dlybuy     WHERE PtypeId = @PtypeId AND draft in (2,4)) OR 
                                  EXISTS( SELECT 1 FROM BakDlyOrder WHERE PtypeId = @PtypeId AND draft in (2,4)) OR 
                                  EXISTS( SELECT 1 FROM DlySale    WHERE PtypeId = @PtypeId AND draft in (2,4)) OR 
                                  EXISTS( SELECT 1 FROM Dlyother   WHERE PtypeId = @PtypeId AND draft in (2,4)) OR 
                                  EXISTS( SELECT 1 FROM DlyIni     WHERE PtypeId = @PtypeId) OR 
                                  EXISTS( SELECT 1 FROM DlyIniFact WHERE PtypeId = @PtypeId) OR 
                                  EXISTS( SELECT 1 FROM DlyIniCom  WHERE PtypeId = @PtypeId) OR 
                                  EXISTS( SELECT 1 FROM DlyARAPIni WHERE PtypeId = @PtypeId) OR                                                                     
                                  EXISTS( SELECT 1 FROM DlyStock   WHERE PtypeId = @PtypeId AND draft in (2,4))) 
                                SELECT 1 
                              ELSE 
                                SELECT 0";

                dbHelperServer.AddParameter("@PtypeId", ptypeId);
                return dbHelperServer.ExecuteIntSQL(dicSql) == 1;
            }

        }

        /// <summary>
        /// Close to IsUsedInStockBills, but with a different table set. It omits BakDlyOrder,
        /// DlyIniFact and DlyStock, ignores Dlyother rows with vchtype 50, and adds dlyiniproduce
        /// with Vchtype 206 and dlyiniconsign with Vchtype 207, which are the same two checks
        /// IsUsedInIni makes.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CostModifyJudge(string ptypeId)
        {
            using (DbHelper dbHelperserver = AppUtils.CreateDBHelper())
            {
                string sql = @"IF(EXISTS( SELECT 1 FROM Dlybuy     WHERE PtypeId = @PtypeId AND draft in (2,4)) OR
                                EXISTS( SELECT 1 FROM DlySale    WHERE PtypeId = @PtypeId AND draft in (2,4)) OR
                                EXISTS( SELECT 1 FROM Dlyother   WHERE PtypeId = @PtypeId AND draft in (2,4) and vchtype<>50) OR
                                EXISTS( SELECT 1 FROM DlyIni     WHERE PtypeId = @PtypeId) OR
                                EXISTS( SELECT 1 FROM DlyIniCom  WHERE PtypeId = @PtypeId) OR
                                EXISTS( SELECT 1 FROM DlyARAPIni WHERE PtypeId = @PtypeId) OR
                                EXISTS( SELECT 1 FROM dlyiniproduce  WHERE Vchtype=206 and PtypeId = @PtypeId) OR
                                EXISTS( SELECT 1 FROM dlyiniconsign  WHERE Vchtype=207 and PtypeId = @PtypeId))
                                   SELECT 1
                             ELSE
                                   SELECT 0";

                dbHelperserver.AddParameter("@PtypeId", ptypeId);
                return dbHelperserver.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// Checks whether one unit of one ptype appears in any of thirteen tables. No draft filter
        /// is applied, so a row in any state counts.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool PTypeUnitIsUsed(string typeId, int unitId)
        {
            string selectSql = @"IF EXISTS(SELECT 1 FROM dbo.DlyBuy WHERE PTypeId = @PtypeId AND Unit = @nUnit) OR EXISTS(SELECT 1 FROM dbo.DlySale WHERE PTypeId = @PtypeId AND Unit = @nUnit) OR 
                             EXISTS(SELECT 1 FROM dbo.DlyOther WHERE PTypeId = @PtypeId AND Unit = @nUnit) OR EXISTS(SELECT 1 FROM dbo.DlyIni WHERE PTypeId = @PtypeId AND Unit = @nUnit) OR 
                             EXISTS(SELECT 1 FROM dbo.DlyIniCom WHERE PTypeId = @PtypeId AND Unit = @nUnit) OR EXISTS(SELECT 1 FROM dbo.DlyIniConsign WHERE PTypeId = @PtypeId AND Unit = @nUnit) OR
                             EXISTS(SELECT 1 FROM dbo.DlyIniFact WHERE PTypeId = @PtypeId AND Unit = @nUnit) OR EXISTS(SELECT 1 FROM dbo.DlyIniProduce WHERE PTypeId = @PtypeId AND Unit = @nUnit) OR
                             EXISTS(SELECT 1 FROM dbo.BakDly WHERE PTypeId = @PtypeId AND Unit = @nUnit) OR EXISTS(SELECT 1 FROM dbo.BakDlyOrder WHERE PTypeId = @PtypeId AND Unit = @nUnit) OR
                             EXISTS(SELECT 1 FROM dbo.T_XunJia_Dly WHERE PTypeId = @PtypeId AND Unit = @nUnit) OR EXISTS(SELECT 1 FROM dbo.DlyStock WHERE PTypeId = @PtypeId AND Unit = @nUnit) OR    
                             EXISTS(SELECT 1 FROM dbo.DlySC WHERE PTypeId = @PtypeId AND Unit = @nUnit)          
                             SELECT 1 ELSE SELECT 0";

            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                dbHelperServer.AddParameter("@PtypeId", typeId);
                dbHelperServer.AddParameter("@nUnit", unitId);
                return dbHelperServer.ExecuteIntSQL(selectSql) == 1;
            }
        }
        [WebMethod, NeedSyncProxy]
        public bool PTypeUnitIsAgreeMentPriceUsed(string typeId, int unitId)
        {
            string selectSql = @"IF EXISTS(SELECT 1 FROM dbo.T_Jxc_CustomerAgreeMentPrice WHERE PTypeId = @ptypeid AND nUnit = @unit) OR
                              EXISTS(SELECT 1 FROM dbo.T_Jxc_PromotionPriceDly WHERE PTypeId = @ptypeid AND nUnit = @unit)
                            SELECT 1 ELSE SELECT 0";

            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                dbHelperServer.AddParameter("@ptypeid", typeId);
                dbHelperServer.AddParameter("@unit", unitId);
                return dbHelperServer.ExecuteIntSQL(selectSql) == 1;
            }
        }

        /// <summary>
        /// True when dlyiniproduce has a Vchtype 206 row or dlyiniconsign has a Vchtype 207 row for
        /// the ptype.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool IsUsedInIni(string ptypeId)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string dicSql = @"IF(EXISTS( SELECT 1 FROM dlyiniproduce  WHERE Vchtype=206 and PtypeId = @PtypeId) OR
                                EXISTS( SELECT 1 FROM dlyiniconsign  WHERE Vchtype=207 and PtypeId = @PtypeId) )
                                   SELECT 1
                             ELSE
                                   SELECT 0";

                dbHelperServer.AddParameter("@PtypeId", ptypeId);
                return dbHelperServer.ExecuteIntSQL(dicSql) == 1;
            }

        }

        /// <summary>
        /// Only BakDlyOrder rows with draft 2 or 4 count.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool IsUsedInBillOrder(string ptypeId)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string dicSql = @"IF EXISTS( SELECT 1 FROM BakDlyOrder WHERE PtypeId = @PtypeId AND draft in (2,4))
                               SELECT 1
                              ELSE
                               SELECT 0";

                dbHelperServer.AddParameter("@PtypeId", ptypeId);
                return dbHelperServer.ExecuteIntSQL(dicSql) == 1;
            }
        }
        /// <summary>
        /// Reads the PtypeImageMaxSize system value and converts it to a long, passing 1024 as the
        /// fallback to AppUtils.ToInt64.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public long GetPtypeImageMaxSize()
        {
            return AppUtils.ToInt64(CommonFunc.GetSysValue("PtypeImageMaxSize"), 1024);
        }

        /// <summary>
        /// Counts only DlySC rows whose vchtype is 181, 171 or 211 and whose draft is 2 or 4.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool IsUsedInSC(string ptypeId)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string dicSql = @"IF EXISTS( SELECT 1 FROM DlySC WHERE PtypeId = @PtypeId AND vchtype  in (181,171,211) AND draft in (2,4))
                               SELECT 1
                              ELSE
                               SELECT 0";

                dbHelperServer.AddParameter("@PtypeId", ptypeId);
                return dbHelperServer.ExecuteIntSQL(dicSql) == 1;
            }
        }
        /// <summary>
        /// Builds a new record instead of editing data. Only parid is taken from data, defaulting
        /// to "00000"; every other field is a constant, and gpfullname costs one query through
        /// GetBasicFullName.
        /// </summary>
        private IHashObject SetBalckData(IHashObject data)
        {
            IHashObject result = new HashObject();
            result["parid"] = data.GetValue<string>("parid", "00000");
            result["goodsprop"] = "00001";
            result["gpfullname"] = GetBasicFullName("00001");
            result["unitrate1"] = 1;
            result["pobject"] = 0;
            for (int i = 1; i < 7; i++)
            {
                result[string.Format("preprice{0}", i)] = 0;
            }
            result["minsaleprice"] = 0;
            result["quoteprice"] = 0;
            result["costprice"] = 0;
            result["checkcustom"] = 0;
            result["safedaycount"] = 0;
            result["comment"] = "";
            result["unitother"] = "";
            result["refprice"] = 0;
            return result;
        }

        /// <summary>
        /// Loads the record through BaseInfoProc with kind "P". For the id "00000", fullname,
        /// parid, istaxprice, goodsprop and gpfullname are overwritten before returning, and
        /// Initialize exempts that id from its missing-record check.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetPtypeInfo(string ptypeid)
        {
            IHashObject result = BaseInfoProc.GetBSBaseInfo(new object[] { "P", ptypeid });
            if (ptypeid == "00000")
            {
                result["fullname"] = "";
                result["parid"] = "00000";
                result["istaxprice"] = false;
                result["goodsprop"] = "00001";
                result["gpfullname"] = GetBasicFullName("00001");
                return result;
            }
            return result;
        }

        /// <summary>
        /// Delegates to Ptype.GetNextUserCode with the parent id and an empty second argument.
        /// </summary>
        [WebMethod]
        public string GetNextUserCode(string parTypeId)
        {
            Ptype type = new Ptype();
            return type.GetNextUserCode(parTypeId, "");
        }

        /// <summary>
        /// Maps each id sharing this id's parent prefix and length to its position in usercode,
        /// typeid order, limited to ids GetUserHasRightsP returns for the current operator. For
        /// example, "0000100003" gives the pattern "00001%" and IdLen 10, so the map could be
        /// "0000100001"→0, "0000100003"→1. The id must be at least five characters long, or
        /// Substring throws.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public HashObject GetPtypeInFormation(string ptypeId)
        {
            IHashObjectList result;
            HashObject val = new HashObject();
            DbHelper dbHelperServer = AppUtils.CreateDBHelper();
            // try/finally disposes the helper just as a using block would; the result is built and
            // returned inside the try.
            try
            {
                string selectSql = "Select * From GetUserHasRightsP(@OperatorId) Where TypeID LIKE @PtypeId AND Len(TypeID) = @IdLen And TypeID <> '00000' order by usercode, typeid";
                dbHelperServer.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelperServer.AddParameter("@PtypeId", ptypeId.Substring(0, ptypeId.Length - 5) + "%");
                dbHelperServer.AddParameter("@IdLen", ptypeId.Length);
                result = DbHelper.DataTableToObjectList(dbHelperServer.ExecuteSQL(selectSql));
                int i = 0;
                foreach (IHashObject row in result)
                {
                    val.Add(row.GetValue<string>("typeid"), i);
                    i++;
                }
                return val;
            }
            finally
            {
                if (dbHelperServer != null)
                    dbHelperServer.Dispose();
            }
        }

        /// <summary>
        /// A successful insert returns the new id under NewTypeID and invalidates the ptype cache.
        /// Any exception is caught and only its message is returned under errorMessage, so the
        /// caller must check for that key instead of expecting a thrown error; the cache is left
        /// alone on failure.
        /// </summary>
        [WebMethod]
        public IHashObject GetAddPtypeInfoResult(HashObject param)
        {
            IHashObject retObj = new HashObject();
            string typeID = string.Empty;
            try
            {
                typeID = BaseInfoProc.P_BS_BAS_insertP(param);
                retObj["NewTypeID"] = typeID;
                XWProfileCache.Current.InvalidateBaseInfoCache("ptype");
            }
            catch (Exception ex)
            {
                retObj["errorMessage"] = ex.Message;
            }
            return retObj;
        }

        /// <summary>
        /// No catch here: an exception from the update propagates, and the cache invalidation after
        /// it is skipped. The int returned is whatever P_BS_BAS_updateP returns.
        /// </summary>
        [WebMethod]
        public int GetUpdatePtypeInfoResult(HashObject param)
        {
            int ret = BaseInfoProc.P_BS_BAS_updateP(param);
            XWProfileCache.Current.InvalidateBaseInfoCache("ptype");
            return ret;
        }
        /// <summary>
        /// True only when the ptype has no DlyBuy, DlySale or DlyOther rows and PTypeIsInitial
        /// finds a row. Because of &amp;&amp;, PTypeIsInitial is queried only when PTypeIsUsed is
        /// false.
        /// </summary>
        [WebMethod]
        public bool GetPTypeIsUsed(string ptypeId)
        {
            return !PTypeIsUsed(ptypeId) && PTypeIsInitial(ptypeId);
        }

        /// <summary>
        /// Counts rows in DlyBuy, DlySale or DlyOther in any draft state.
        /// </summary>
        private bool PTypeIsUsed(string ptypeId)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From DlyBuy Where PtypeId = @PtypeId) or
                                exists(Select 1 From DlySale Where PtypeId = @PtypeId) or
                                exists(Select 1 From DlyOther Where PtypeId = @PtypeId)
                                Select 1
                            Else
                                Select 0";

                dbHelperServer.AddParameter("@PtypeId", ptypeId);
                return dbHelperServer.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// True for any DlyIni or GoodsStocks row, or a GoodsStocksCost row with a non-zero Qty or
        /// Total.
        /// </summary>
        private bool PTypeIsInitial(string ptypeId)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From DlyIni Where PtypeId = @PtypeId) or
                                exists(Select 1 From GoodsStocks Where PtypeId = @PtypeId) or
                                exists(Select 1 From GoodsStocksCost Where PtypeId = @PtypeId and (Qty <> 0 or Total <> 0))
                                Select 1
                            Else
                                Select 0";

                dbHelperServer.AddParameter("@PtypeId", ptypeId);
                return dbHelperServer.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// Takes the files the upload receiver collected, deletes the image named by oldImageName
        /// when it is non-empty, and stores the first uploaded file under a new Guid name. It
        /// returns that Guid string, or "" when nothing was stored.
        /// </summary>
        [WebMethod]
        public string GetUploadImageName(string oldImageName)
        {
            string[] filenames = MultiFileReceiver.ReceivedFilenames;
            string FileExtensionName = Path.GetExtension(filenames[0]);
            string newFileName = "";
            try
            {
                //先处理参数传过来的文件
                if (oldImageName != string.Empty)
                {
                    //删除就有的图片
                    ImageOperate.DelUploadImageBytes(oldImageName);
                }
                //进行新值
                if (filenames.Length > 0)
                {
                    newFileName = Guid.NewGuid().ToString();
                    ImageOperate.AddUploadGoodsImage(newFileName, ImageOperate.GetPathImageBytes(filenames[0]));
                }
            }
            catch (Exception ex)
            {
                // Produces a display name for the error. For example, ".jpeg" becomes "JPEG",
                // which CheckExists matches against "JPG,JPEG", so the message shows "JPG(JPEG)";
                // ".png" stays "PNG".
                string imageType = FileExtensionName.Replace(".", "").ToUpper();
                if (CommonFunc.CheckExists(imageType, "JPG,JPEG"))
                    imageType = "JPG(JPEG)";
                // Only the exact message text compared here is turned into the image-format
                // message through CheckError; otherwise the original exception is rethrown with
                // its stack intact.
                CommonFunc.CheckError(ex.Message == "参数无效。", string.Format("不是有效的{0}图片，无法载入。", imageType));
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the received temporary files are cleaned up
                // whatever the outcome.
                MultiFileReceiver.Cleanup(true);
            }
            return newFileName;
        }

        /// <summary>
        /// Deletes each named image in turn, skipping empty names.
        /// </summary>
        [WebMethod]
        public void DelImageOperate(List<string> imageNames)
        {
            foreach (string ImageName in imageNames)
            {
                if (ImageName != string.Empty)
                    ImageOperate.DelUploadImageBytes(ImageName);
            }
        }
        /// <summary>
        /// Delegates to CommonFunc.GetPtypeImage with the fixed key "btnImage".
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public HashObject GetDBImageName(string ptypeid)
        {
            return CommonFunc.GetPtypeImage(ptypeid, "btnImage");
        }

        /// <summary>
        /// Returns the stored bytes under imageBtype together with a fresh Cuid-based ".png" name
        /// under SaveFileName. That name is generated anew on each call and does not come from
        /// imageName.
        /// </summary>
        [WebMethod]
        public HashObject GetImageBtype(string imageName)
        {
            HashObject data = new HashObject();
            data["imageBtype"] = ImageOperate.GetUploadImageBytes(imageName);
            string SaveFileName = Cuid.NewCuid().ToString() + ".png";
            data["SaveFileName"] = SaveFileName;
            return data;
        }
        /// <summary>
        /// Runs the template check first and the MRP check second, sharing msg through ref. The MRP
        /// tables are queried only when IsGM() is true, because of &amp;&amp;. Either hit is
        /// reported through CheckError with msg placed into the "{0}" slot, and the method
        /// otherwise returns true.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckCanStop(string ptypeid)
        {
            string msg = "";
            bool checkResult = CheckIsUsedByMoBan(ptypeid, ref msg);
            CommonFunc.CheckError(checkResult, "{0},不能停用。", msg);
            checkResult = CommonFunc.IsGM() && CheckIsUsedByMrp(ptypeid, ref msg);
            CommonFunc.CheckError(checkResult, "{0},不能停用。", msg);
            return true;
        }
        /// <summary>
        /// True when any GoodsStocks row for the ptype has a non-zero qty, whether positive or
        /// negative.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckGoodsStocks(string ptypeid)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From GoodsStocks Where qty <> 0 and  PtypeID = @PtypeId)
                                    Select 1
                                Else
                                    Select 0";
                dbHelperServer.AddParameter("@PtypeId", ptypeid);
                return dbHelperServer.ExecuteIntSQL(sql) == 1;
            }
        }
        /// <summary>
        /// Same query and result as IsUsedInXunJia.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckIsUsedXunJia(string ptypeid)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From T_XunJia_AskNdx Where PtypeID = @PtypeId)
                                    Select 1
                                Else
                                    Select 0";
                dbHelperServer.AddParameter("@PtypeId", ptypeid);
                return dbHelperServer.ExecuteIntSQL(sql) == 1;
            }
        }
        /// <summary>
        /// Checks PtypeProdureDly, then T_jxc_BillTemplateNdx, then T_jxc_BillTemplate on one
        /// helper. The first hit sets msg and returns true, so the later tables are not queried;
        /// the last two share one message.
        /// </summary>
        private bool CheckIsUsedByMoBan(string ptypeid, ref string msg)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From PtypeProdureDly Where PtypeID = @PtypeId)
                                    Select 1
                                Else
                                    Select 0";
                dbHelperServer.AddParameter("@PtypeId", ptypeid);
                if (dbHelperServer.ExecuteIntSQL(sql) == 1)
                {
                    msg = "该存货在生产模板中被使用过";
                    return true;
                }
                sql = @"if exists(Select 1 From T_jxc_BillTemplateNdx Where PtypeID = @PtypeId)
                            Select 1
                        Else
                            Select 0";
                dbHelperServer.AddParameter("@PtypeId", ptypeid);
                if (dbHelperServer.ExecuteIntSQL(sql) == 1)
                {
                    msg = "该存货在其他出入库单模板中被使用过";
                    return true;
                }
                sql = @"if exists(Select 1 From T_jxc_BillTemplate Where PtypeID = @PtypeId)
                            Select 1
                        Else
                            Select 0";
                dbHelperServer.AddParameter("@PtypeId", ptypeid);
                if (dbHelperServer.ExecuteIntSQL(sql) == 1)
                {
                    msg = "该存货在其他出入库单模板中被使用过";
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Checks T_SC_Bom_Ndx and then T_SC_Bom_Detail, stopping at the first hit; both set the
        /// same message.
        /// </summary>
        private bool CheckIsUsedByMrp(string ptypeid, ref string msg)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From T_SC_Bom_Ndx Where PtypeID = @PtypeId)
                                    Select 1
                                Else
                                    Select 0";
                dbHelperServer.AddParameter("@PtypeId", ptypeid);
                if (dbHelperServer.ExecuteIntSQL(sql) == 1)
                {
                    msg = "该存货在物料清单中被使用";
                    return true;
                }
                sql = @"if exists(Select 1 From T_SC_Bom_Detail Where PtypeID = @PtypeId)
                            Select 1
                        Else
                            Select 0";
                dbHelperServer.AddParameter("@PtypeId", ptypeid);
                if (dbHelperServer.ExecuteIntSQL(sql) == 1)
                {
                    msg = "该存货在物料清单中被使用";
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Sums qty separately in GoodsStocks and in factgoods for each combination of ptype,
        /// KtypeId, ProDate, BlockNo, Custom1 and Custom2, then stacks both sets with UNION ALL. It
        /// returns true when any single sum for this ptype is below zero. For example, -2 in
        /// GoodsStocks and +5 in factgoods for the same key still give true, because the two sums
        /// are not added together.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool HasOutStockQty(string ptypeid)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string sql = @"IF EXISTS( SELECT 1 FROM
			                                (SELECT PtypeId,KtypeId,ProDate,BlockNo,Custom1,Custom2,SUM(qty) AS qty FROM dbo.GoodsStocks 
				                                GROUP BY PtypeId,KtypeId,ProDate,BlockNo,Custom1,Custom2
				                                UNION ALL
				                                SELECT PtypeId,KtypeId,ProDate,BlockNo,Custom1,Custom2,SUM(qty) AS qty FROM dbo.factgoods 
				                                GROUP BY PtypeId,KtypeId,ProDate,BlockNo,Custom1,Custom2
			                                )stock
			                            WHERE stock.qty < 0 AND PTYPEID = @PtypeId)
                                        select 1
                                    else
                                        select 0";

                dbHelperServer.AddParameter("@PtypeId", ptypeid);
                return dbHelperServer.ExecuteIntSQL(sql) == 1;
            }
        }
        /// <summary>
        /// Mirrors HasOutStockQty with the test qty &gt; 0, so the same per-table grouping applies.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool HasInStockQty(string ptypeid)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string sql = @"IF EXISTS( SELECT 1 FROM
			                                    (SELECT PtypeId,KtypeId,ProDate,BlockNo,Custom1,Custom2,SUM(qty) AS qty FROM dbo.GoodsStocks 
				                                    GROUP BY PtypeId,KtypeId,ProDate,BlockNo,Custom1,Custom2
				                                    UNION ALL
				                                    SELECT PtypeId,KtypeId,ProDate,BlockNo,Custom1,Custom2,SUM(qty) AS qty FROM dbo.factgoods 
				                                    GROUP BY PtypeId,KtypeId,ProDate,BlockNo,Custom1,Custom2
			                                    )stock
			                                WHERE stock.qty>0 AND PTYPEID = @PtypeId)
                                            select 1
                                        else
                                            select 0";
                dbHelperServer.AddParameter("@PtypeId", ptypeid);
                return dbHelperServer.ExecuteIntSQL(sql) == 1;
            }
        }
        [WebMethod, NeedSyncProxy]
        public DataTable CheckPtypeManSerialNo(string ptypeid)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                dbHelperServer.AddParameter("@PtypeId", ptypeid);
                dbHelperServer.AddOutputParameter("@Result", 0);
                IHashObject data = new HashObject();
                return dbHelperServer.ExecuteProcedure("P_BAS_CheckPtypeManSerialNo");
            }
        }
        /// <summary>
        /// Throws with message 8044 when the function limit is missing, so a returned object always
        /// has hasLimit true, along with the detail-limit string.
        /// </summary>
        [WebMethod]
        public IHashObject HasLimit(int functionNo)
        {
            IHashObject obj = new HashObject();
            if (!CommonFunc.GetLimit(functionNo))
                throw new Exception(CommonFunc.GetMessage(8044));
            obj["hasLimit"] = true;
            obj["detailLimit"] = CommonFunc.GetDetailLimitString(functionNo);
            return obj;
        }
        [WebMethod, NeedSyncProxy]
        public string GetBasicFullName(string typeId)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string findsql = @"Select fullname from t_goodsprop where TypeId = @PtypeId";
                dbHelperServer.AddParameter("@PtypeId", typeId);
                DataTable dt = dbHelperServer.ExecuteSQL(findsql);
                return dt != null && dt.Rows.Count > 0 ? dt.Rows[0]["fullname"].ToString() : "";
            }
        }
        /// <summary>
        /// Delegates to CommonFunc.GetBaseInfo with kind "P".
        /// </summary>
        [WebMethod]
        public IHashObject GetBaseInfo(string typeId)
        {
            return CommonFunc.GetBaseInfo("P", typeId);
        }
        /// <summary>
        /// Takes at most ten units for each of types 1, 2 and 3, ranked by frequency and then Rec,
        /// both descending, so at most 30 rows. The outer query has no ORDER BY, so the combined
        /// row order is not specified by the SQL.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObjectList GetCommonUnit()
        {
            IHashObjectList retObj;
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string selectSql = @"SELECT * FROM
                                    (SELECT Top 10 Unit,[type],frequency,Rec From CommonUnit WHERE type = 1 ORDER BY frequency DESC,Rec DESC 
                                    UNION ALL
                                    SELECT Top 10 Unit,[type],frequency,Rec From CommonUnit WHERE type = 2 ORDER BY frequency DESC,Rec DESC
                                    UNION ALL
                                    SELECT Top 10 Unit,[type],frequency,Rec From CommonUnit WHERE type = 3 ORDER BY frequency DESC,Rec DESC
                                    ) a";
                DataTable dt = dbHelperServer.ExecuteSQL(selectSql);
                retObj =  DbHelper.DataTableToObjectList(dt);
            }
            return retObj;
        }
        /// <summary>
        /// Returns the result set of P_XIWA_GetCommonTaxRate as is.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetCommonTaxRate()
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                return dbHelperServer.ExecuteProcedure("P_XIWA_GetCommonTaxRate");
            }
        }
        /// <summary>
        /// True when the Stats value for ConId 137 in T_GBL_SysCon is 1.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool ManageBaseInfoRight()
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string selectSql = "SELECT Stats FROM dbo.T_GBL_SysCon Where ConId = 137";
                return dbHelperServer.ExecuteIntSQL(selectSql) == 1;
            }
        }
        /// <summary>
        /// Delegates to CommonFunc.GetLimit.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool GetLimit(int functionno)
        {
            return CommonFunc.GetLimit(functionno);
        }
        /// <summary>
        /// Sets ManSerialNum to 1 on the ptype row, making no usage check of its own.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool ManageSerialNo(string ptypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"update ptype set ManSerialNum = 1 where typeid = @PtypeId";
                dbHelper.AddParameter("@PtypeId", ptypeId);
                return dbHelper.ExecuteIntSQL(sql) >= 0;
            }
        }

        /// <summary>
        /// With CheckSerial false, onlyStock is forced to 0 and every branch counts. With
        /// CheckSerial true, setting 201 is read; if it converts to a non-zero value, only the
        /// Dlystock (46, 47, 48) and DlyIniFact (202) branches remain. Every branch needs qty
        /// &lt;&gt; 0, and the bill tables also need Draft = 2.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool UsedInSerialBills(string ptypeid, bool CheckSerial)
        {
            int onlyStock = CheckSerial ? ExtendFuc.ToInt(GlobalStaticParams.CheckSysCon(201)) : 0;
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string dicSql = @"IF EXISTS(
		                            SELECT 1 FROM dbo.DlyBuy WHERE PtypeId = @PtypeId AND Draft = 2 AND qty <> 0 AND Vchtype IN (34,6,161) AND @OnlyStock = 0
		                            UNION ALL
		                            SELECT 1 FROM dbo.DlySale WHERE PtypeId = @PtypeId AND Draft = 2 AND qty <> 0 AND Vchtype IN (11,45) AND @OnlyStock = 0
		                            UNION ALL
		                            SELECT 1 FROM dbo.DlyOther WHERE PtypeId = @PtypeId AND Draft = 2 AND qty <> 0 AND Vchtype IN (25,30,9,14,16,21,140,141) AND @OnlyStock = 0
		                            UNION ALL
		                            SELECT 1 FROM dbo.Dlystock WHERE PtypeId = @PtypeId AND Draft = 2 AND qty <> 0 AND Vchtype IN (46,47,48)
		                            UNION ALL
		                            SELECT 1 FROM dbo.DlyIni WHERE PtypeId = @PtypeId AND qty <> 0 AND Vchtype IN (201) AND @OnlyStock = 0
		                            UNION ALL
		                            SELECT 1 FROM dbo.DlyIniFact WHERE PtypeId = @PtypeId AND qty <> 0 AND Vchtype IN (202)
                                    UNION ALL
                                    SELECT 1 FROM dbo.dlyother WHERE PtypeId = @PtypeId AND Draft = 2 AND qty <> 0 AND Vchtype IN (172,182,212,173,183,213,174,184,214) AND @OnlyStock = 0
                                )
                                select 1
                            else
                                select 0";

                dbHelperServer.AddParameter("@PtypeId", ptypeid);
                dbHelperServer.AddParameter("@OnlyStock", onlyStock);
                return dbHelperServer.ExecuteIntSQL(dicSql) == 1;
            }

        }
        /// <summary>
        /// Returns the full name from the first BtypeOtherCodeDetail row for the ptype, or an empty
        /// string when there is no row. The LEFT JOIN can yield a DBNull fullname, and its ToString
        /// is an empty string.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public string GetPtypeOtherCodeFullName(string ptypeid)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string selectSql = @"select d.ptypeid, p.fullname from BtypeOtherCodeDetail d LEFT JOIN dbo.ptype p ON p.typeId = d.ptypeid where d.ptypeid = @ptypeid";
                dbHelperServer.AddParameter("@ptypeid", ptypeid);
                DataTable dt = dbHelperServer.ExecuteSQL(selectSql);
                if (dt.Rows.Count > 0)
                    return dt.Rows[0]["fullname"].ToString();
            }
            return string.Empty;
        }
        /// <summary>
        /// Delegates the deletion to BaseInfoProc.P_BAS_DeleteBtypeOtherCode_Ptype.
        /// </summary>
        [WebMethod]
        public void DeletePtypeOtherCode(string ptypeid)
        {
            BaseInfoProc.P_BAS_DeleteBtypeOtherCode_Ptype(ptypeid);
        }
        #region 存货调用单位设置函数

        /// <summary>
        /// A null or empty id becomes "00000". For an existing ptype, the CROSS JOIN yields one row
        /// per V_PType_Unit unit, with saved values from T_Jxc_PtypeUnit or NULLs where none are
        /// saved. UnitRate falls back to the view's rate, and each Def*Unit column is 1 only for
        /// the matching saved unit. For an unknown id, the rows come from ptype "00000" with blank
        /// UserCode and FullName.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable LoadUnitInfo(string ptypeId)
        {
            if (string.IsNullOrEmpty(ptypeId))
                ptypeId = "00000";
            string sql = @"IF EXISTS(SELECT 1 FROM dbo.ptype WHERE typeId = @PtypeId)
                                    SELECT p.typeId, p.UserCode, p.FullName, t.UnitType, t1.UnitName, t.UnitId AS nUnit,
                                           CASE WHEN p.DefInUnit = t1.nUnit THEN 1 ELSE 0 END AS DefInUnit,
                                           CASE WHEN p.DefOutUnit = t1.nUnit THEN 1 ELSE 0 END AS DefOutUnit,
                                           CASE WHEN p.DefPandianUnit = t1.nUnit THEN 1 ELSE 0 END AS DefPandianUnit,
                                           CASE WHEN t1.UnitRate IS NULL THEN t.UnitRate ELSE t1.UnitRate END AS UnitRate,
                                           t1.UnitName, t1.UnitRate, t1.TradePrice1, t1.TradePrice2, t1.TradePrice3, t1.TradePrice4,
                                           t1.TradePrice5, t1.RetailPrice, t1.MinSalePrice, t1.DefaultPrice, t1.BarCode,
                                           t1.TradePrice6, t1.TradePrice7, t1.TradePrice8, t1.TradePrice9, t1.TradePrice10,
                                           t1.TradePrice11, t1.TradePrice12, t1.TradePrice13, t1.TradePrice14, t1.TradePrice15
                                      FROM dbo.ptype AS p CROSS JOIN 
                                           dbo.V_PType_Unit AS t 
                                           LEFT JOIN dbo.T_Jxc_PtypeUnit AS t1 ON p.typeId = t1.PtypeId AND t.UnitId = t1.nUnit
                                     WHERE p.typeId = @PtypeId
                                  ELSE
                                    SELECT p.typeId, '' AS UserCode, '' AS FullName, t.UnitType, t1.UnitName, t.UnitId AS nUnit,
                                           CASE WHEN p.DefInUnit = t1.nUnit THEN 1 ELSE 0 END AS DefInUnit,
                                           CASE WHEN p.DefOutUnit = t1.nUnit THEN 1 ELSE 0 END AS DefOutUnit,
                                           CASE WHEN p.DefPandianUnit = t1.nUnit THEN 1 ELSE 0 END AS DefPandianUnit,
                                           CASE WHEN t1.UnitRate IS NULL THEN t.UnitRate ELSE t1.UnitRate END AS UnitRate,
                                           t1.UnitName, t1.UnitRate, t1.TradePrice1, t1.TradePrice2, t1.TradePrice3, t1.TradePrice4,
                                           t1.TradePrice5, t1.RetailPrice, t1.MinSalePrice, t1.DefaultPrice, t1.BarCode,
                                           t1.TradePrice6, t1.TradePrice7, t1.TradePrice8, t1.TradePrice9, t1.TradePrice10,
                                           t1.TradePrice11, t1.TradePrice12, t1.TradePrice13, t1.TradePrice14, t1.TradePrice15
                                      FROM dbo.ptype AS p CROSS JOIN 
                                           dbo.V_PType_Unit AS t 
                                           LEFT JOIN dbo.T_Jxc_PtypeUnit AS t1 ON p.typeId = t1.PtypeId AND t.UnitId = t1.nUnit
                                     WHERE p.typeId = '00000'";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeId", ptypeId);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// Saves one unit per call through P_Base_SavePtypeUnit. Values are read by lower-case key;
        /// a missing unitrate becomes 1.0, missing prices become 0, and missing names and barcodes
        /// become empty strings.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void SaveUnitInfo(string ptypeId, HashObject unitInfo)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeId", ptypeId);
                dbHelper.AddParameter("@nUnit", unitInfo.GetValue<int>("nunit", 0));
                dbHelper.AddParameter("@UnitName", unitInfo.GetValue<string>("unitname", string.Empty));
                dbHelper.AddParameter("@UnitRate", unitInfo.GetValue<double>("unitrate", 1.0));
                dbHelper.AddParameter("@RetailPrice", unitInfo.GetValue<double>("retailprice", 0.0));
                dbHelper.AddParameter("@MinSalePrice", unitInfo.GetValue<double>("minsaleprice", 0.0));
                dbHelper.AddParameter("@DefaultPrice", unitInfo.GetValue<double>("defaultprice", 0.0));
                dbHelper.AddParameter("@Barcode", unitInfo.GetValue<string>("barcode", string.Empty));
                dbHelper.AddParameter("@TradePrice1", unitInfo.GetValue<double>("tradeprice1", 0.0));
                dbHelper.AddParameter("@TradePrice2", unitInfo.GetValue<double>("tradeprice2", 0.0));
                dbHelper.AddParameter("@TradePrice3", unitInfo.GetValue<double>("tradeprice3", 0.0));
                dbHelper.AddParameter("@TradePrice4", unitInfo.GetValue<double>("tradeprice4", 0.0));
                dbHelper.AddParameter("@TradePrice5", unitInfo.GetValue<double>("tradeprice5", 0.0));
                dbHelper.AddParameter("@TradePrice6", unitInfo.GetValue<double>("tradeprice6", 0.0));
                dbHelper.AddParameter("@TradePrice7", unitInfo.GetValue<double>("tradeprice7", 0.0));
                dbHelper.AddParameter("@TradePrice8", unitInfo.GetValue<double>("tradeprice8", 0.0));
                dbHelper.AddParameter("@TradePrice9", unitInfo.GetValue<double>("tradeprice9", 0.0));
                dbHelper.AddParameter("@TradePrice10", unitInfo.GetValue<double>("tradeprice10", 0.0));
                dbHelper.AddParameter("@TradePrice11", unitInfo.GetValue<double>("tradeprice11", 0.0));
                dbHelper.AddParameter("@TradePrice12", unitInfo.GetValue<double>("tradeprice12", 0.0));
                dbHelper.AddParameter("@TradePrice13", unitInfo.GetValue<double>("tradeprice13", 0.0));
                dbHelper.AddParameter("@TradePrice14", unitInfo.GetValue<double>("tradeprice14", 0.0));
                dbHelper.AddParameter("@TradePrice15", unitInfo.GetValue<double>("tradeprice15", 0.0));

                dbHelper.ExecuteNonQueryProcedure("P_Base_SavePtypeUnit");
            }
        }

        #endregion
        /// <summary>
        /// True when a Ptype row with this TypeId exists.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool PTypeIsExists(string typeId)
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From Ptype Where TypeId = @TypeId)
                                    Select 1
                                Else
                                    Select 0";
                dbHelperServer.AddParameter("@TypeId", typeId);
                return dbHelperServer.ExecuteIntSQL(sql) > 0;
            }
        }

        /// <summary>
        /// Reads the AllRate value from T_Gbl_SysDataCw and converts it with Func.ToTotal.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public double GetSysTaxRate()
        {
            using (DbHelper dbHelperServer = AppUtils.CreateDBHelper()) //系统默认税率
            {
                string selectSql = "Select SubValue From T_Gbl_SysDataCw Where SubName = 'AllRate'";
                return Func.ToTotal(dbHelperServer.ExecuteScalerSQL(selectSql));
            }
        }

        /// <summary>
        /// Returns MqttManage.UniqueCode unchanged.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public string GetServerUniqueCode()
        {
            return MqttManage.UniqueCode;
        }

        /// <summary>
        /// Delegates to CommonFunc.CheckDetailLimit, the same check Initialize uses to set
        /// PriceRight.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckDetailLimit(int nFunctionNo, int detailNo)
        {
            return CommonFunc.CheckDetailLimit(nFunctionNo, detailNo);
        }
    }
}
