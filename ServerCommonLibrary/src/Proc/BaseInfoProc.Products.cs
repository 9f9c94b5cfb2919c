/*
 * Saves a product (material) record as insert or update, then its unit rows, its up to three
 * pictures and any configured plug-in procedures, all inside one database transaction. Each public
 * method first reads the plug-in procedure names for 'Ptype' and splits them into before-save and
 * after-save lists, then opens the transaction. It then runs the before plug-ins, the main save
 * procedure, the unit saves, SavePicture and the after plug-ins, and commits. A negative return
 * from the main procedure rolls back. A negative return from a plug-in rolls back and throws with
 * the plug-in's @ErrMsg text. SavePicture uses GetImageOrder and DelDBImage to decide, per picture
 * slot, whether to save, delete or leave it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Proc
{
    public partial class BaseInfoProc
    {
        #region 保存物料信息（新增）

        public static string P_BS_BAS_insertP(HashObject param)
        {
            // Return code of P_BAS_insertP. It stays 0 only if an exception leaves the method
            // before the main procedure runs.
            int result = 0;
            // Output parameters of the last procedure run. After the main save it holds @PTypeID,
            // which the unit, picture and after-plug-in steps all reuse.
            IHashObject hoResultParam = new HashObject();
            string strPTypeId;
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                int iResult = 0;
                // 在物料编号保存前，检查该数据源中是否定义了插件。如果定义了过程，那么调用这个过程。在外部使用这个过程进行单据保存时的一些特殊性检查。
                IList<string> beforePtypeSaveProcNames = new List<string>();
                IList<string> afterPtypeSaveProcNames = new List<string>();
                // The plug-in list is read before BeginTransaction, so this query is not part of
                // the save transaction.
                string sql = @"Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'Ptype'";
                DataTable plugInTable = dbHelper.ExecuteSQL(sql);
                // A row goes to the before list only when IsBefore converts to exactly 1. Any
                // other value, including 0 or a non-1 number, puts it in the after list.
                for (int i = 0; i < plugInTable.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(plugInTable.Rows[i]["isbefore"]) == 1)
                        beforePtypeSaveProcNames.Add(plugInTable.Rows[i]["procname"].ToString());
                    else
                        afterPtypeSaveProcNames.Add(plugInTable.Rows[i]["procname"].ToString());
                }

                // Everything from here to the commit or rollback shares one transaction, so a
                // failing plug-in undoes the main insert, the units and the pictures together.
                dbHelper.BeginTransaction();
                // 先判断需要在物料保存前要执行的过程
                foreach (string aProcName in beforePtypeSaveProcNames)
                {
                    // Each before plug-in gets a fresh output holder and a cleared parameter list,
                    // so values from the previous plug-in do not leak into the next call.
                    hoResultParam = new HashObject();
                    dbHelper.Command.Parameters.Clear();
                    // nIsModify 0 tells the plug-in this is an insert. @TypeId is empty because
                    // the new id does not exist yet, so the plug-in can only use the parent id.
                    dbHelper.AddParameter("@nIsModify", 0);
                    dbHelper.AddParameter("@ParId", param.GetValue("parid", ""));
                    dbHelper.AddParameter("@TypeId", "");
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    // A negative return is treated as a veto. The plug-in fills @ErrMsg, which
                    // becomes the exception message after the rollback.
                    iResult = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(aProcName, out hoResultParam);
                    if (iResult < 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(hoResultParam.GetValue("@ErrMsg", ""));
                    }
                }

                // 真正的保存过程
                dbHelper.Command.Parameters.Clear();
                // Main insert parameters. Each value comes from the lower-case key in param, with
                // the given default when the key is absent. Several inputs below are fixed
                // constants and ignore param entirely.
                dbHelper.AddParameter("@ParId", param.GetValue("parid", ""));
                dbHelper.AddParameter("@dbName", "Ptype");
                dbHelper.AddParameter("@FullName", param.GetValue("fullname", ""));
                dbHelper.AddParameter("@BTYPEID", param.GetValue("btypeid", ""));
                dbHelper.AddParameter("@Safedaycount", param.GetValue("safedaycount", "0"));
                dbHelper.AddParameter("@SafeQty", param.GetValue("safeqty", "0"));
                dbHelper.AddParameter("@GoodsProp", param.GetValue("goodsprop", ""));
                dbHelper.AddParameter("@Name", param.GetValue("name", ""));
                dbHelper.AddParameter("@UserCode", param.GetValue("usercode", ""));
                dbHelper.AddParameter("@Standard", param.GetValue("standard", ""));
                dbHelper.AddParameter("@Type", param.GetValue("type", ""));
                dbHelper.AddParameter("@Area", param.GetValue("area", ""));
                dbHelper.AddParameter("@Unit1", param.GetValue("unit1", ""));
                dbHelper.AddParameter("@Unit2", param.GetValue("unit2", ""));
                dbHelper.AddParameter("@Unit3", param.GetValue("unit3", ""));
                dbHelper.AddParameter("@UnitFz", param.GetValue("unitfz", ""));
                dbHelper.AddParameter("@BarCode", param.GetValue("barcode", ""));
                dbHelper.AddParameter("@BarCode1", param.GetValue("barcode1", ""));
                dbHelper.AddParameter("@BarCode2", param.GetValue("barcode2", ""));
                // Unit conversion rates default to "1", so a product sent without rates keeps a
                // one-to-one relation between its units.
                dbHelper.AddParameter("@UnitRate1", param.GetValue("unitrate1", "1"));
                dbHelper.AddParameter("@UnitRate2", param.GetValue("unitrate2", "1"));
                // LifeMonth, LifeDay, Price9, UseListCode, Assist, Serial, Custom5,
                // ProduceBeforeDay and ConsignBeforeDay are always sent as fixed zero or empty
                // values, whatever param contains.
                dbHelper.AddParameter("@LifeMonth", "0");
                dbHelper.AddParameter("@LifeDay", "0");
                dbHelper.AddParameter("@CostMode", param.GetValue("costmode", 0));
                dbHelper.AddParameter("@Comment", param.GetValue("comment", ""));
                dbHelper.AddParameter("@NamePy", param.GetValue("namepy", ""));
                dbHelper.AddParameter("@preprice1", param.GetValue("preprice1", ""));
                dbHelper.AddParameter("@preprice2", param.GetValue("preprice2", ""));
                dbHelper.AddParameter("@preprice3", param.GetValue("preprice3", ""));
                dbHelper.AddParameter("@preprice4", param.GetValue("preprice4", ""));
                dbHelper.AddParameter("@preprice5", param.GetValue("preprice5", ""));
                dbHelper.AddParameter("@preprice6", param.GetValue("preprice6", ""));
                dbHelper.AddParameter("@MinSalePrice", param.GetValue("minsaleprice", ""));
                // The procedure's @QuotePrice is filled from the "defaultprice" key, not from a
                // "quoteprice" key.
                dbHelper.AddParameter("@QuotePrice", param.GetValue("defaultprice", ""));
                dbHelper.AddParameter("@Price9", "0");
                dbHelper.AddParameter("@UseListCode", "0");
                dbHelper.AddParameter("@Assist", "0");
                dbHelper.AddParameter("@Serial", "0");
                dbHelper.AddParameter("@ClassP2", param.GetValue("classp2", "0"));
                // @BrandType reads the "brandtypeid" key, and @BeforeDate further down reads
                // "beforeday". Callers must use these key names.
                dbHelper.AddParameter("@BrandType", param.GetValue("brandtypeid", "0"));
                dbHelper.AddParameter("@deleted", param.GetValue("deleted", 0));
                dbHelper.AddParameter("@IsTaxPrice", param.GetValue("istaxprice", 0));
                dbHelper.AddParameter("@Custom1", param.GetValue("custom1", ""));
                dbHelper.AddParameter("@Custom2", param.GetValue("custom2", ""));
                dbHelper.AddParameter("@UnitOther", param.GetValue("unitother", ""));
                dbHelper.AddParameter("@bBlockNo", param.GetValue("bblockno", "0"));
                dbHelper.AddParameter("@bCustom1", param.GetValue("bcustom1", "0"));
                dbHelper.AddParameter("@bCustom2", param.GetValue("bcustom2", "0"));

                dbHelper.AddParameter("@RefPrice", param.GetValue("refprice", "0"));
                dbHelper.AddParameter("@ManSerialNum", param.GetValue("manserialnum", "0"));
                dbHelper.AddParameter("@KTypeID", param.GetValue("ktypeid", ""));
                dbHelper.AddParameter("@CostPrice", param.GetValue("costprice", "0"));
                dbHelper.AddParameter("@bPurchase", param.GetValue("bpurchase", "0"));
                dbHelper.AddParameter("@bProduce", param.GetValue("bproduce", "0"));
                dbHelper.AddParameter("@bConsign", param.GetValue("bconsign", "0"));
                dbHelper.AddParameter("@BeforeDate", param.GetValue("beforeday", "0"));
                dbHelper.AddParameter("@Workshop", param.GetValue("workshop", ""));
                dbHelper.AddParameter("@Custom3", param.GetValue("custom3", ""));
                dbHelper.AddParameter("@Custom4", param.GetValue("custom4", ""));
                dbHelper.AddParameter("@bCustom3", param.GetValue("bcustom3", "0"));
                dbHelper.AddParameter("@bCustom4", param.GetValue("bcustom4", "0"));
                dbHelper.AddParameter("@Custom5", "");
                dbHelper.AddParameter("@WorkPlanVchCode", param.GetValue("workplanvchcode", "0"));
                dbHelper.AddParameter("@DefInUnit", param.GetValue("definunit", "0"));
                dbHelper.AddParameter("@DefOutUnit", param.GetValue("defoutunit", "0"));
                dbHelper.AddParameter("@Comment1", param.GetValue("comment1", ""));
                dbHelper.AddParameter("@Comment2", param.GetValue("comment2", ""));
                dbHelper.AddParameter("@Comment3", param.GetValue("comment3", ""));
                dbHelper.AddParameter("@Comment4", param.GetValue("comment4", ""));
                dbHelper.AddParameter("@Comment5", param.GetValue("comment5", ""));
                dbHelper.AddParameter("@Comment6", param.GetValue("comment6", ""));
                dbHelper.AddParameter("@Comment7", param.GetValue("comment7", ""));
                dbHelper.AddParameter("@Comment8", param.GetValue("comment8", ""));
                dbHelper.AddParameter("@ShelfLife", param.GetValue("shelflife", 0));
                dbHelper.AddParameter("@TakeOut", param.GetValue("takeout", 0));
                // When param carries no "tax" entry, the default comes from the "AllRate" system
                // value converted through Func.ToTotal. The update method uses a fixed 17.0
                // default instead.
                dbHelper.AddParameter("@Tax", param.GetValue("tax", Func.ToTotal(CommonFunc.GetSysValue("AllRate"))));
                // 税率
                dbHelper.AddParameter("@ProduceBeforeDay", 0);
                dbHelper.AddParameter("@ConsignBeforeDay", 0);
                dbHelper.AddParameter("@DefPandianUnit", param.GetValue("defpandianunit", "0"));
                // 盘点单位
                dbHelper.AddParameter("@InputNo", CurrentUser.GetCurrentUserName());
                // Output parameter through which P_BAS_insertP hands back the id it generated for
                // the new product.
                dbHelper.AddOutputParameter("@PTypeID", "");
                result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_insertP", out hoResultParam);
                // Captured before the result check, so the method returns whatever the procedure
                // placed in @PTypeID even on a failed insert. The default is "" if the output is
                // absent.
                strPTypeId = hoResultParam.GetValue("@PTypeID", "");
                // Only a non-negative return code continues with prices, units, pictures and after
                // plug-ins. Otherwise the transaction is rolled back and nothing else runs.
                if (result >= 0)
                {
                    // Passes the parent id and the "P" kind to P_Bas_DeltePrice to clear any
                    // existing price rows before the new unit prices are written below.
                    P_Bas_DeltePrice(param.GetValue("parid", ""), "P");
                    // 先看看有没有既存的价格，如果有，清除掉
                    // 保存物料单位信息
                    IList<IHashObject> hlUnitInfo =
                        param.GetValue<IList>("unitinfos").Cast<IHashObject>().ToList();
                    // Each element of "unitinfos" must be an IHashObject, or the Cast above throws
                    // InvalidCastException. An empty list simply saves no unit rows.
                    dbHelper.Command.Parameters.Clear();
                    foreach (IHashObject parameters in hlUnitInfo)
                    {
                        // Unit rows are tied to the id just generated by P_BAS_insertP, not to
                        // anything in param.
                        dbHelper.AddParameter("@PtypeId", hoResultParam.GetValue("@PTypeID", ""));
                        dbHelper.AddParameter("@nUnit", parameters.GetValue("nunit", 0));
                        dbHelper.AddParameter("@UnitName", parameters.GetValue("unitname", string.Empty));
                        // The per-unit rate defaults to 1.0, and all prices to 0.0, when a unit
                        // entry omits them.
                        dbHelper.AddParameter("@UnitRate", parameters.GetValue("unitrate", 1.0));
                        dbHelper.AddParameter("@RetailPrice", parameters.GetValue("retailprice", 0.0));
                        dbHelper.AddParameter("@MinSalePrice", parameters.GetValue("minsaleprice", 0.0));
                        dbHelper.AddParameter("@DefaultPrice", parameters.GetValue("defaultprice", 0.0));
                        dbHelper.AddParameter("@Barcode", parameters.GetValue("barcode", string.Empty));
                        dbHelper.AddParameter("@TradePrice1", parameters.GetValue("tradeprice1", 0.0));
                        dbHelper.AddParameter("@TradePrice2", parameters.GetValue("tradeprice2", 0.0));
                        dbHelper.AddParameter("@TradePrice3", parameters.GetValue("tradeprice3", 0.0));
                        dbHelper.AddParameter("@TradePrice4", parameters.GetValue("tradeprice4", 0.0));
                        dbHelper.AddParameter("@TradePrice5", parameters.GetValue("tradeprice5", 0.0));
                        dbHelper.AddParameter("@TradePrice6", parameters.GetValue("tradeprice6", 0.0));
                        dbHelper.AddParameter("@TradePrice7", parameters.GetValue("tradeprice7", 0.0));
                        dbHelper.AddParameter("@TradePrice8", parameters.GetValue("tradeprice8", 0.0));
                        dbHelper.AddParameter("@TradePrice9", parameters.GetValue("tradeprice9", 0.0));
                        dbHelper.AddParameter("@TradePrice10", parameters.GetValue("tradeprice10", 0.0));
                        dbHelper.AddParameter("@TradePrice11", parameters.GetValue("tradeprice11", 0.0));
                        dbHelper.AddParameter("@TradePrice12", parameters.GetValue("tradeprice12", 0.0));
                        dbHelper.AddParameter("@TradePrice13", parameters.GetValue("tradeprice13", 0.0));
                        dbHelper.AddParameter("@TradePrice14", parameters.GetValue("tradeprice14", 0.0));
                        dbHelper.AddParameter("@TradePrice15", parameters.GetValue("tradeprice15", 0.0));
                        // P_Base_SavePtypeUnit runs once per unit entry.
                        dbHelper.ExecuteNonQueryProcedure("P_Base_SavePtypeUnit");
                    }

                    // 保存物料图片
                    SavePicture(dbHelper, hoResultParam.GetValue("@PTypeID", ""), param);
                    // 执行保存后的动作
                    foreach (string aProcName in afterPtypeSaveProcNames)
                    {
                        // After plug-ins run only when the main insert succeeded. The pictures are
                        // already saved, so a plug-in that vetoes here still rolls back the
                        // product, its units and its picture changes.
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.AddParameter("@nIsModify", 0);
                        dbHelper.AddParameter("@ParId", param.GetValue("parid", ""));
                        // Unlike the before call, the after plug-in receives the newly generated
                        // product id in @TypeId.
                        dbHelper.AddParameter("@TypeId", hoResultParam.GetValue("@PTypeID", ""));
                        dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        dbHelper.AddInputOutputParameter("@ErrMsg", "");
                        // A separate holder is used so the @PTypeID output in hoResultParam stays
                        // intact.
                        IHashObject hoAfterResultParam = new HashObject();
                        iResult = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(aProcName, out hoAfterResultParam);
                        if (iResult < 0)
                        {
                            CommonFunc.RollbackTransaction(dbHelper);
                            throw new Exception(hoAfterResultParam.GetValue("@ErrMsg", ""));
                        }
                    }

                    // P_Base_RefreshCustomConfig runs last inside the transaction, after every
                    // plug-in has accepted the save.
                    dbHelper.ExecuteNonQueryProcedure("P_Base_RefreshCustomConfig");
                    // The commit happens only here. Every earlier exit path either rolls back
                    // explicitly or throws.
                    CommonFunc.CommitTransaction(dbHelper);
                }
                else
                    CommonFunc.RollbackTransaction(dbHelper);
            }

            // Runs outside the using block, after the connection has been disposed. It is not
            // reached when a plug-in throws.
            CheckPtypeError(result, param);
            return strPTypeId;
        }

        #endregion

        #region 保存物料信息（修改）

        /// <summary>
        /// Updates an existing product identified by the "typeid" key and returns the return code
        /// of P_BAS_updateP. The flow mirrors the insert, except that no new id is generated, no
        /// prices are cleared first, and plug-ins are told this is a modification.
        /// </summary>
        public static int P_BS_BAS_updateP(HashObject param)
        {
            int result = 0;
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                int iResult = 0;
                // 在物料编号保存前，检查该数据源中是否定义了插件。如果定义了过程，那么调用这个过程。在外部使用这个过程进行单据保存时的一些特殊性检查。
                IHashObject hoResultParam;
                // Same split as the insert: rows whose IsBefore is exactly 1 run before the save,
                // and every other row runs after it.
                IList<string> beforePtypeSaveProcNames = new List<string>();
                IList<string> afterPtypeSaveProcNames = new List<string>();
                string sql = @"Select ProcName, IsBefore From T_Inf_PlugIn_BaseInfoSave Where BaseInfo = 'Ptype'";
                DataTable plugInTable = dbHelper.ExecuteSQL(sql);
                for (int i = 0; i < plugInTable.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(plugInTable.Rows[i]["isbefore"]) == 1)
                        beforePtypeSaveProcNames.Add(plugInTable.Rows[i]["procname"].ToString());
                    else
                        afterPtypeSaveProcNames.Add(plugInTable.Rows[i]["procname"].ToString());
                }
                // As with the insert, the plug-in lookup happens before the transaction starts,
                // and everything below shares one transaction.
                dbHelper.BeginTransaction();
                // 先判断需要在物料保存前要执行的过程
                foreach (string aProcName in beforePtypeSaveProcNames)
                {
                    hoResultParam = new HashObject();
                    dbHelper.Command.Parameters.Clear();
                    // nIsModify 1 marks an update. The plug-in gets the existing product id and an
                    // empty @ParId, the reverse of the insert call.
                    dbHelper.AddParameter("@nIsModify", 1);
                    dbHelper.AddParameter("@ParId", "");
                    dbHelper.AddParameter("@TypeId", param.GetValue("typeid", ""));
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddInputOutputParameter("@ErrMsg", "");
                    iResult = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(aProcName, out hoResultParam);
                    if (iResult < 0)
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        throw new Exception(hoResultParam.GetValue("@ErrMsg", ""));
                    }
                }

                dbHelper.Command.Parameters.Clear();
                // The record to change is chosen by @TypeId from "typeid". The parent id is not
                // sent, so this call does not move the product under another parent.
                dbHelper.AddParameter("@TypeId", param.GetValue("typeid", ""));
                dbHelper.AddParameter("@dbName", "Ptype");
                dbHelper.AddParameter("@FullName", param.GetValue("fullname", ""));
                dbHelper.AddParameter("@Btypeid", param.GetValue("btypeid", ""));
                dbHelper.AddParameter("@KTypeID", param.GetValue("ktypeid", ""));
                dbHelper.AddParameter("@Safedaycount", param.GetValue("safedaycount", "0"));
                dbHelper.AddParameter("@GoodsProp", param.GetValue("goodsprop", ""));
                dbHelper.AddParameter("@Name", param.GetValue("name", ""));
                dbHelper.AddParameter("@UserCode", param.GetValue("usercode", ""));
                dbHelper.AddParameter("@Standard", param.GetValue("standard", ""));
                dbHelper.AddParameter("@Type", param.GetValue("type", ""));
                dbHelper.AddParameter("@Area", param.GetValue("area", ""));
                dbHelper.AddParameter("@Unit1", param.GetValue("unit1", ""));
                dbHelper.AddParameter("@Unit2", param.GetValue("unit2", ""));
                dbHelper.AddParameter("@Unit3", param.GetValue("unit3", ""));
                dbHelper.AddParameter("@UnitFz", param.GetValue("unitfz", ""));
                dbHelper.AddParameter("@BarCode", param.GetValue("barcode", ""));
                dbHelper.AddParameter("@BarCode1", param.GetValue("barcode1", ""));
                dbHelper.AddParameter("@BarCode2", param.GetValue("barcode2", ""));
                dbHelper.AddParameter("@UnitRate1", param.GetValue("unitrate1", "1"));
                dbHelper.AddParameter("@UnitRate2", param.GetValue("unitrate2", "1"));
                dbHelper.AddParameter("@LifeMonth", "0");
                dbHelper.AddParameter("@LifeDay", "0");
                dbHelper.AddParameter("@CostMode", param.GetValue("costmode", 0));
                dbHelper.AddParameter("@Comment", param.GetValue("comment", ""));
                dbHelper.AddParameter("@NamePy", param.GetValue("namepy", ""));
                dbHelper.AddParameter("@preprice1", param.GetValue("preprice1", ""));
                dbHelper.AddParameter("@preprice2", param.GetValue("preprice2", ""));
                dbHelper.AddParameter("@preprice3", param.GetValue("preprice3", ""));
                dbHelper.AddParameter("@preprice4", param.GetValue("preprice4", ""));
                dbHelper.AddParameter("@preprice5", param.GetValue("preprice5", ""));
                dbHelper.AddParameter("@preprice6", param.GetValue("preprice6", ""));
                dbHelper.AddParameter("@MinSalePrice", param.GetValue("minsaleprice", ""));
                dbHelper.AddParameter("@QuotePrice", param.GetValue("defaultprice", ""));
                dbHelper.AddParameter("@Price9", "0");
                dbHelper.AddParameter("@UseListCode", "0");
                dbHelper.AddParameter("@Assist", "0");
                dbHelper.AddParameter("@Serial", "0");
                dbHelper.AddParameter("@ClassP2", param.GetValue("classp2", "0"));
                dbHelper.AddParameter("@BrandType", param.GetValue("brandtypeid", "0"));
                dbHelper.AddParameter("@deleted", param.GetValue("deleted", 0));
                dbHelper.AddParameter("@CostPrice", param.GetValue("costprice", "0"));
                dbHelper.AddParameter("@IsTaxPrice", param.GetValue("istaxprice", 0));
                dbHelper.AddParameter("@SafeQty", param.GetValue("safeqty", "0"));
                dbHelper.AddParameter("@bPurchase", param.GetValue("bpurchase", "0"));
                dbHelper.AddParameter("@bProduce", param.GetValue("bproduce", "0"));
                dbHelper.AddParameter("@bConsign", param.GetValue("bconsign", "0"));
                dbHelper.AddParameter("@BeforeDate", param.GetValue("beforeday", "0"));
                dbHelper.AddParameter("@Custom1", param.GetValue("custom1", ""));
                dbHelper.AddParameter("@Custom2", param.GetValue("custom2", ""));
                dbHelper.AddParameter("@Custom3", param.GetValue("custom3", ""));
                dbHelper.AddParameter("@Custom4", param.GetValue("custom4", ""));
                dbHelper.AddParameter("@Custom5", "");
                dbHelper.AddParameter("@Workshop", param.GetValue("workshop", ""));
                dbHelper.AddParameter("@UnitOther", param.GetValue("unitother", ""));
                dbHelper.AddParameter("@WorkPlanVchCode", param.GetValue("workplanvchcode", "0"));
                dbHelper.AddParameter("@bBlockNo", param.GetValue("bblockno", "0"));
                dbHelper.AddParameter("@bCustom1", param.GetValue("bcustom1", "0"));
                dbHelper.AddParameter("@bCustom2", param.GetValue("bcustom2", "0"));
                dbHelper.AddParameter("@bCustom3", param.GetValue("bcustom3", "0"));
                dbHelper.AddParameter("@bCustom4", param.GetValue("bcustom4", "0"));
                dbHelper.AddParameter("@RefPrice", param.GetValue("refprice", "0"));
                dbHelper.AddParameter("@ManSerialNum", param.GetValue("manserialnum", "0"));
                dbHelper.AddParameter("@DefInUnit", param.GetValue("definunit", "0"));
                dbHelper.AddParameter("@DefOutUnit", param.GetValue("defoutunit", "0"));
                dbHelper.AddParameter("@Comment1", param.GetValue("comment1", ""));
                dbHelper.AddParameter("@Comment2", param.GetValue("comment2", ""));
                dbHelper.AddParameter("@Comment3", param.GetValue("comment3", ""));
                dbHelper.AddParameter("@Comment4", param.GetValue("comment4", ""));
                dbHelper.AddParameter("@Comment5", param.GetValue("comment5", ""));
                dbHelper.AddParameter("@Comment6", param.GetValue("comment6", ""));
                dbHelper.AddParameter("@Comment7", param.GetValue("comment7", ""));
                dbHelper.AddParameter("@Comment8", param.GetValue("comment8", ""));
                dbHelper.AddParameter("@ShelfLife", param.GetValue("shelflife", 0));
                dbHelper.AddParameter("@TakeOut", param.GetValue("takeout", 0));
                // The default tax here is the literal 17.0, unlike the insert, which falls back to
                // the "AllRate" system value.
                dbHelper.AddParameter("@Tax", param.GetValue("tax", 17.0));
                dbHelper.AddParameter("@ProduceBeforeDay", 0);
                dbHelper.AddParameter("@ConsignBeforeDay", 0);
                dbHelper.AddParameter("@DefPandianUnit", param.GetValue("defpandianunit", "0"));
                // Records the current user's name as the modifier.
                dbHelper.AddParameter("@ModifyPerson", CurrentUser.GetCurrentUserName());
                // Only the procedure's return value is read here. No output parameters are needed
                // because the product id is already known.
                result = dbHelper.ExecuteReturnValueProcedure("P_BAS_updateP");

                // A negative return code rolls back at once. Units, pictures and after plug-ins
                // are skipped.
                if (result >= 0)
                {
                    IList<IHashObject> hlUnitInfo =
                        param.GetValue<IList>("unitinfos").Cast<IHashObject>().ToList();
                    // Unit rows are written against the existing "typeid". Each entry must be an
                    // IHashObject, and an empty list writes none.
                    dbHelper.Command.Parameters.Clear();
                    foreach (IHashObject parameters in hlUnitInfo)
                    {
                        dbHelper.AddParameter("@PtypeId", param.GetValue("typeid", ""));
                        dbHelper.AddParameter("@nUnit", parameters.GetValue("nunit", 0));
                        dbHelper.AddParameter("@UnitName", parameters.GetValue("unitname", string.Empty));
                        dbHelper.AddParameter("@UnitRate", parameters.GetValue("unitrate", 1.0));
                        dbHelper.AddParameter("@RetailPrice", parameters.GetValue("retailprice", 0.0));
                        dbHelper.AddParameter("@MinSalePrice", parameters.GetValue("minsaleprice", 0.0));
                        dbHelper.AddParameter("@DefaultPrice", parameters.GetValue("defaultprice", 0.0));
                        dbHelper.AddParameter("@Barcode", parameters.GetValue("barcode", string.Empty));
                        dbHelper.AddParameter("@TradePrice1", parameters.GetValue("tradeprice1", 0.0));
                        dbHelper.AddParameter("@TradePrice2", parameters.GetValue("tradeprice2", 0.0));
                        dbHelper.AddParameter("@TradePrice3", parameters.GetValue("tradeprice3", 0.0));
                        dbHelper.AddParameter("@TradePrice4", parameters.GetValue("tradeprice4", 0.0));
                        dbHelper.AddParameter("@TradePrice5", parameters.GetValue("tradeprice5", 0.0));
                        dbHelper.AddParameter("@TradePrice6", parameters.GetValue("tradeprice6", 0.0));
                        dbHelper.AddParameter("@TradePrice7", parameters.GetValue("tradeprice7", 0.0));
                        dbHelper.AddParameter("@TradePrice8", parameters.GetValue("tradeprice8", 0.0));
                        dbHelper.AddParameter("@TradePrice9", parameters.GetValue("tradeprice9", 0.0));
                        dbHelper.AddParameter("@TradePrice10", parameters.GetValue("tradeprice10", 0.0));
                        dbHelper.AddParameter("@TradePrice11", parameters.GetValue("tradeprice11", 0.0));
                        dbHelper.AddParameter("@TradePrice12", parameters.GetValue("tradeprice12", 0.0));
                        dbHelper.AddParameter("@TradePrice13", parameters.GetValue("tradeprice13", 0.0));
                        dbHelper.AddParameter("@TradePrice14", parameters.GetValue("tradeprice14", 0.0));
                        dbHelper.AddParameter("@TradePrice15", parameters.GetValue("tradeprice15", 0.0));
                        dbHelper.ExecuteNonQueryProcedure("P_Base_SavePtypeUnit");
                    }
                    // Picture slots are reconciled against the same existing product id.
                    SavePicture(dbHelper, param.GetValue("typeid", ""), param);
                    // 执行保存后的动作
                    foreach (string aProcName in afterPtypeSaveProcNames)
                    {
                        // A fresh holder and cleared parameters for each after plug-in, so one
                        // plug-in's @ErrMsg cannot be read as another's.
                        hoResultParam = new HashObject();
                        dbHelper.Command.Parameters.Clear();
                        // Marks the call as a modification and passes the existing product id with
                        // an empty parent id, matching the before call.
                        dbHelper.AddParameter("@nIsModify", 1);
                        dbHelper.AddParameter("@ParId", "");
                        dbHelper.AddParameter("@TypeId", param.GetValue("typeid", ""));
                        dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                        dbHelper.AddInputOutputParameter("@ErrMsg", "");
                        iResult = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(aProcName, out hoResultParam);
                        if (iResult < 0)
                        {
                            CommonFunc.RollbackTransaction(dbHelper);
                            throw new Exception(hoResultParam.GetValue("@ErrMsg", ""));
                        }
                    }
                    // P_Base_RefreshCustomConfig and the commit run only after every after plug-in
                    // has returned a non-negative code.
                    dbHelper.ExecuteNonQueryProcedure("P_Base_RefreshCustomConfig");
                    CommonFunc.CommitTransaction(dbHelper);
                }
                else
                    CommonFunc.RollbackTransaction(dbHelper);

            }
            // Receives the update's return code after the connection is disposed. It is not
            // reached when a plug-in throws.
            CheckPtypeError(result, param);
            return result;
        }

        #endregion

        #region 获得图片显示顺序

        /// <summary>
        /// 获得图片显示顺序
        /// </summary>
        /// <returns></returns>
        private static int GetImageOrder(DbHelper dbHelper, string ptypeid, int order)
        {
            // Looks up the stored image number (xwImageOrder) linked to one picture slot of a
            // product. SavePicture treats a value above zero as an existing stored image for that
            // slot.
            string sql = "select xwImageOrder from PtypeGraph where Ptypeid = @PtypeId and GraphOrder = @GraphOrder";
            dbHelper.AddParameter("@PtypeId", ptypeid);
            dbHelper.AddParameter("@GraphOrder", order);
            // The parameters are added without clearing the command first, so this relies on the
            // caller's parameter state before the query runs.
            return dbHelper.ExecuteIntSQL(sql);
        }

        #endregion

        #region 从数据库中删除指定物料的图片

        /// <summary>
        /// Removes one picture slot: first the product-to-picture link in PtypeGraph for that
        /// product and slot, then the image itself in xw_image by its number.
        /// </summary>
        private static void DelDBImage(DbHelper dbHelper, string ptypeid, int graphorder, int order)
        {
            //  先从物料图片表删除
            string sql = "delete from ptypegraph where ptypeid = @PtypeId and graphorder = @GraphOrder";
            dbHelper.AddParameter("@PtypeId", ptypeid);
            dbHelper.AddParameter("@GraphOrder", graphorder);
            // The link row is deleted before the image row, so no PtypeGraph entry is left
            // pointing at an xw_image row that is already gone.
            dbHelper.ExecuteNonQuerySQL(sql);
            //  再从图片表删除
            sql = "delete from xw_image where ord = @Order";
            // The image row is matched on ord, which is the value GetImageOrder returned for this
            // slot.
            dbHelper.AddParameter("@Order", order);
            dbHelper.ExecuteNonQuerySQL(sql);
        }

        #endregion

        #region 保存物料图片

        /// <summary>
        /// Reconciles three picture slots, numbered 0 to 2, for one product using the "btnImage1"
        /// to "btnImage3" values in param. Each slot is deleted, saved or left untouched depending
        /// on whether it already has an image and whether a name was sent.
        /// </summary>
        private static void SavePicture(DbHelper dbHelper, string ptypeid, HashObject param)
        {
            // One holder is reused for all three slots. Every key is overwritten on each pass, so
            // no slot's values carry over to the next.
            HashObject ho = new HashObject();
            //  以前，这边上传的是图片文件，我们需要将这些图片文件也存储到上传保存数据库中，并记住图片的序号用于之后显示图片
            for (int i = 0; i < 3; i++)
            {
                // Current stored image number for this slot. A value above zero means the slot
                // already holds an image.
                int order = GetImageOrder(dbHelper, ptypeid, i);
                // The param key is 1-based while the slot is 0-based: slot i = 1 reads "btnImage2"
                // and is stored with graphorder 1.
                string imageName = param.GetValue(string.Format("btnImage{0}", i + 1), "");
                ho["ptypeid"] = ptypeid;
                ho["graphorder"] = i;
                ho["imageName"] = imageName;
                ho["order"] = order;
                // Example: if slot 1 has stored order 5 and "btnImage2" is empty, the PtypeGraph
                // row for graphorder 1 and the xw_image row with ord 5 are deleted. If a name is
                // given, P_BS_SaveImage receives the product id, slot, name and current order. If
                // neither an image nor a name exists, the slot is left alone.
                if (order > 0 && imageName == string.Empty)
                    DelDBImage(dbHelper, ptypeid, i, order);
                else if (imageName != string.Empty)
                    P_BS_SaveImage(ho);
            }
        }

        #endregion
    }
}
