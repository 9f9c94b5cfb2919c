/*
 * Backs the customer agreement-price editor. Initialize puts into Context the customer's existing
 * price rows, captions for the retail and minimum-sale price columns, and the tax-inclusive flag.
 * The web methods read and replace a per-customer pricing formula, look up a product's per-unit
 * prices and unit count, and save the price list. SaveAgreeMentPrice runs the configured "before"
 * plug-in procedures, the save procedure and the "after" plug-ins inside one transaction. At the
 * first failure it rolls back and returns error rows, and an empty list means the save succeeded.
 * GetPriceFormulaData relies on CheckBillDetailLimit to hide the purchase-price and latest-cost
 * fields from users without that right.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    /// <summary>
    /// 客户协议价设置
    /// </summary>
    public class CustomerAgreeMentPriceEditorService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            // Copy mode is read here and again in the CustomerEnable line below, so both see the
            // same page parameter.
            Context["IsCopy"] = PageParams.GetValue("IsCopy", false);
            // With no BtypeID the grid starts empty (null). Otherwise it is filled with that
            // customer's saved rows from GetGridData.
            Context["dataSource"] = string.IsNullOrEmpty(PageParams.GetValue("BtypeID", "")) ? null : GetGridData(PageParams.GetValue("BtypeID", ""));
            // The customer picker stays editable for a new entry (no BtypeID) or when copying an
            // existing customer's prices to another one.
            Context["CustomerEnable"] = string.IsNullOrEmpty(PageParams.GetValue("BtypeID", "")) || PageParams.GetValue("IsCopy", false);
            Context["BtypeID"] = PageParams.GetValue("BtypeID", "");
            // The full name stays blank when no customer is passed, so no lookup is made.
            Context["BFullName"] = string.IsNullOrEmpty(PageParams.GetValue("BtypeID", "")) ? "" : BaseLocalData.GetBctypeFullName(PageParams.GetValue("BtypeID", ""));
            Context["RetailCaption"] = GetColumnShowName("RetailPrice");
            Context["MinSaleCaption"] = GetColumnShowName("MinSalePrice");
            // When the page does not pass HasRight, it counts as having the right.
            Context["HasRight"] = PageParams.GetValue("HasRight", true);
            // True only when a customer is given and GetIsTaxPrice returns 1. A customer with no
            // saved rows gets 0, so the flag is false.
            Context["IsTaxPrice"] = !string.IsNullOrEmpty(PageParams.GetValue("BtypeID", "")) && GetIsTaxPrice(PageParams.GetValue("BtypeID", "")) == 1;
        }

        /// <summary>
        /// 获取列显示名称
        /// </summary>
        private string GetColumnShowName(string fieldName)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@DataField", fieldName);
                // An empty ShowName falls back to FieldName. Only visible columns are considered,
                // and TOP 1 takes one row if several match.
                return Convert.ToString(helper.ExecuteScalerSQL(@"SELECT TOP 1 CASE [ShowName] WHEN '' THEN [FieldName] ELSE [ShowName] END AS [ShowName] 
                    FROM T_JXC_PtypePriceColumn WHERE Visible = 1 AND DataField = @DataField"));
            }
        }

        private int GetIsTaxPrice(string btypeId)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@BtypeID", btypeId);
                // The bit is cast to int and read from one of the customer's rows. With no ORDER
                // BY, which row is used is not fixed.
                DataTable dt = helper.ExecuteSQL("SELECT top 1 cast(IsTaxPrice as Int) as IsTaxPrice FROM T_Jxc_CustomerAgreeMentPrice WHERE BtypeId = @BtypeID");
                if (dt.Rows.Count > 0)
                    return int.Parse(dt.Rows[0][0].ToString());
                // A customer with no agreement-price rows counts as not tax-inclusive.
                return 0;
            }
        }

        [WebMethod]
        public DataTable GetGridData(string btypeId)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@BtypeID", btypeId);
                // Each saved row is joined to its unit, product, brand and recorded prices. For
                // nUnit 2 the ...ZQPrice1 columns are used, for 3 the ...ZQPrice2 columns, and for
                // any other value the base columns; missing prices become 0. RefPrice is scaled by
                // the unit rate, treated as 1 when the unit row is missing, so 10 × 12 gives 120.
                // The INNER JOIN on ptype drops rows whose product no longer exists. Cost-mode
                // codes 0, 1, 3 and 4 map to method names, and any other code gives ''.
                return helper.ExecuteSQL(@"
    SELECT p.Vchcode, p.BtypeId, p.PtypeId, p.nUnit, p.AgreeMentPrice, u.UnitName, u.MinSalePrice, u.RetailPrice, p1.UserCode AS PUserCode,
    p1.FullName AS PFullName, p1.Name AS PName, p1.Namepy AS PNamePy, p1.Area AS PArea, p1.Safedaycount AS PSafedaycount, p1.Type AS PType,
    p1.Standard AS PStandard, u.BarCode AS PBarcode, p1.Comment AS pcomment, p1.UnitOther AS PUnitOther, b.FullName AS pbrandtypename, p1.Comment1,
    p1.Comment2, p1.Comment3, p1.Comment4, p1.Comment5, p1.Comment6, p1.Comment7, p1.Comment8, p1.Unit1, p1.Unit2, p1.Unit3, p1.UnitFz, p1.UnitRate1,
    p1.UnitRate2, p1.Tax, CASE p1.costmode WHEN 0 THEN '移动平均法' WHEN 1 THEN '先进先出法' WHEN 3 THEN '个别计价法' WHEN 4 THEN '全月平均法' ELSE '' END AS pcostmode,
    p1.RefPrice * ISNULL(u.UnitRate, 1) AS RefPrice,
    CASE p.nUnit WHEN 2 THEN ISNULL(rp.SaleZQPrice1, 0)WHEN 3 THEN ISNULL(rp.SaleZQPrice2, 0)ELSE ISNULL(rp.SaleZQPrice, 0)END AS SalePrice,
    CASE p.nUnit WHEN 2 THEN ISNULL(rp.BuyZQPrice1, 0)WHEN 3 THEN ISNULL(rp.BuyZQPrice2, 0)ELSE ISNULL(rp.BuyZQPrice, 0)END AS BuyPrice
    FROM dbo.T_Jxc_CustomerAgreeMentPrice p
    LEFT JOIN dbo.T_Jxc_PtypeUnit u ON p.PtypeId = u.PtypeId AND p.nUnit = u.nUnit
    INNER JOIN dbo.ptype p1 ON p.PtypeId = p1.typeId
    LEFT JOIN dbo.BrandType b ON p1.Brandtypeid = b.TypeID
    LEFT JOIN dbo.RecPrice rp ON p.PtypeId = rp.PtypeID
    WHERE p.BtypeId = @BtypeID
    ORDER BY p.Vchcode");
            }
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetPriceFormulaData(string btypeId)
        {
            IHashObject hash = new HashObject();

            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@BtypeID", btypeId);

                // Returns null when the customer has no formula row, which the branch below
                // handles.
                DataRow row = helper.ExecuteFirstRowSQL(@"SELECT  PriceField, Operat, OtherPrice
                                            FROM dbo.T_Jxc_CustomerAgreeMentFormula WHERE BtypeId = @BtypeID");

                // With no formula, a blank BtypeID, blank fields and a zero OtherPrice tell the
                // client that none is set.
                if (row == null)
                {
                    hash["BtypeID"] = "";
                    hash["PriceField"] = "";
                    hash["Operat"] = "";
                    hash["OtherPrice"] = 0;
                }
                else
                {
                    hash["BtypeID"] = btypeId;
                    hash["PriceField"] = row[0].ToString();
                    hash["Operat"] = row[1].ToString();
                    hash["OtherPrice"] = Convert.ToDouble(row[2]);

                    //没有节点详细记录权限时，禁用客户协议价定价公式的采购价和最新成本价
                    if (!CheckBillDetailLimit() && (hash["PriceField"].ToString().ToLower() == "buyprice" || 
                        hash["PriceField"].ToString().ToLower() == "refprice"))
                    {
                        hash["PriceField"] = "";
                    }
                }
            }

            return hash;
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetAgreeMentMakePrice(string detailXml)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@DetailXML", detailXml);
                // Passes the client's detail XML to P_Jxc_CustomerAgreeMentMakePrice and returns
                // its result table as is.
                return helper.ExecuteProcedure("P_Jxc_CustomerAgreeMentMakePrice");
            }
        }

        [WebMethod, NeedSyncProxy]
        public void DeletePriceFormula(string btypeId)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@BtypeID", btypeId);
                // Removes only the formula row. The customer's agreement-price rows are not
                // touched.
                helper.ExecuteNonQuerySQL("DELETE FROM dbo.T_Jxc_CustomerAgreeMentFormula WHERE BtypeId = @BtypeID");
            }
        }

        [WebMethod, NeedSyncProxy]
        public void SavePriceFormula(string btypeId, IHashObject formula)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@BtypeID", btypeId);
                helper.AddParameter("@PriceField", formula.GetValue<string>("PriceField"));
                helper.AddParameter("@Operat", formula.GetValue<string>("Operat"));
                helper.AddParameter("@OtherPrice", formula.GetValue<double>("OtherPrice"));

                // The DELETE and INSERT are sent as one batch, so the customer's formula is
                // replaced by the given values rather than added to.
                helper.ExecuteNonQuerySQL(@"DELETE FROM dbo.T_Jxc_CustomerAgreeMentFormula WHERE BtypeId = @BtypeID
                                            INSERT INTO dbo.T_Jxc_CustomerAgreeMentFormula
                                            ( BtypeId, PriceField, Operat, OtherPrice ) 
                                            VALUES( @BtypeID, @PriceField, @Operat, @OtherPrice )");
            }
        }

        /// <summary>
        /// 获取商品多单位个数
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public int GetPtypeUnitCount(string ptypeId)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@PtypeID", ptypeId);
                // Counts units numbered above 1 that have a name. A result of 0 means the product
                // has only its base unit.
                return helper.ExecuteIntSQL("SELECT COUNT(1) FROM dbo.T_Jxc_PtypeUnit WHERE PtypeId = @PtypeID AND nUnit > 1 AND UnitName <> ''");
            }
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetUnitPrice(string ptypeId, int unitType)
        {
            IHashObject hash = new HashObject();

            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@PtypeID", ptypeId);
                helper.AddParameter("@nUnit", unitType);

                // Same unit-to-price mapping and RefPrice scaling as GetGridData, for one product
                // and unit.
                DataRow row = helper.ExecuteFirstRowSQL(@"SELECT p.RetailPrice, p.MinSalePrice, p0.RefPrice * ISNULL(p.UnitRate, 1) AS RefPrice,
                  CASE p.nUnit WHEN 2 THEN ISNULL(rp.SaleZQPrice1, 0)WHEN 3 THEN ISNULL(rp.SaleZQPrice2, 0)ELSE ISNULL(rp.SaleZQPrice, 0)END AS SalePrice,
                  CASE p.nUnit WHEN 2 THEN ISNULL(rp.BuyZQPrice1, 0)WHEN 3 THEN ISNULL(rp.BuyZQPrice2, 0)ELSE ISNULL(rp.BuyZQPrice, 0)END AS BuyPrice
                  FROM dbo.T_Jxc_PtypeUnit p
                  LEFT JOIN dbo.RecPrice rp ON p.PtypeId = rp.PtypeID
                  LEFT JOIN dbo.ptype p0 ON p.PtypeId = p0.typeId
                  WHERE p.PtypeId = @PtypeID AND p.nUnit = @nUnit");

                // The keys here are lower-case, unlike the mixed-case keys GetPtypePrice returns,
                // so callers must use the matching spelling.
                hash["retailprice"] = Convert.ToDouble(row[0]);
                hash["minsaleprice"] = Convert.ToDouble(row[1]);
                hash["refprice"] = Convert.ToDouble(row[2]);
                hash["saleprice"] = Convert.ToDouble(row[3]);
                hash["buyprice"] = Convert.ToDouble(row[4]);
            }

            return hash;
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetPtypePrice(string ptypeId, int unitType)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@PtypeID", ptypeId);
                helper.AddParameter("@nUnit", unitType);
                // Returns the unit's name and barcode along with the same price set as
                // GetUnitPrice.
                DataRow Dr = helper.ExecuteFirstRowSQL(@"select p.UnitName, p.MinSalePrice, p.RetailPrice, p.BarCode, p0.RefPrice * ISNULL(p.UnitRate, 1) AS RefPrice,
                                                                    CASE p.nUnit WHEN 2 THEN ISNULL(rp.SaleZQPrice1, 0)WHEN 3 THEN ISNULL(rp.SaleZQPrice2, 0)ELSE ISNULL(rp.SaleZQPrice, 0)END AS SalePrice,
                                                                    CASE p.nUnit WHEN 2 THEN ISNULL(rp.BuyZQPrice1, 0)WHEN 3 THEN ISNULL(rp.BuyZQPrice2, 0)ELSE ISNULL(rp.BuyZQPrice, 0)END AS BuyPrice 
                                                            From T_Jxc_PtypeUnit p 
                                                            LEFT JOIN dbo.RecPrice rp ON p.PtypeId = rp.PtypeID LEFT JOIN dbo.ptype p0 ON p.PtypeId = p0.typeId Where p.PTypeID = @PtypeID AND p.nUnit = @nUnit");

                IHashObject hash = new HashObject();
                hash["UnitName"] = Dr[0].ToString();
                hash["MinSalePrice"] = Convert.ToDouble(Dr[1]);
                hash["RetailPrice"] = Convert.ToDouble(Dr[2]);
                hash["BarCode"] = Dr[3].ToString();
                hash["RefPrice"] = Convert.ToDouble(Dr[4]);
                hash["SalePrice"] = Convert.ToDouble(Dr[5]);
                hash["BuyPrice"] = Convert.ToDouble(Dr[6]);
                return hash;
            }
        }

        /// <summary>
        /// 存在客户协议价记录
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public bool ExistsAgreeMentPriceInfo(string btypeId)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@BtypeID", btypeId);
                // The SQL yields 1 or 0, and only 1 becomes true.
                return helper.ExecuteIntSQL(@"IF EXISTS(SELECT 1 FROM dbo.T_Jxc_CustomerAgreeMentPrice WHERE BtypeId = @BtypeID)  
                                                SELECT 1 ELSE SELECT 0") == 1;
            }
        }

        /// <summary>
        /// 获取商品默认单位价格
        /// </summary>
        [NeedSyncProxy, WebMethod]
        public DataTable GetPtypeDefaultUnitType(string ptypeXml)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@PtypeXml", ptypeXml);
                // Hands the product XML to P_Jxc_GetPtypeAgreeMentPriceUnitType and returns its
                // table, which holds each product's default unit for agreement prices.
                return helper.ExecuteProcedure("P_Jxc_GetPtypeAgreeMentPriceUnitType");
            }
        }

        [WebMethod]
        public List<IHashObject> SaveAgreeMentPrice(string btypeId, string detailXml, string operatorName)
        {
            // Each entry holds one "errinfo" message, and an empty list tells the caller the save
            // was committed.
            List<IHashObject> result = new List<IHashObject>();
            IHashObject hashResult;
            // Created without using, because the transaction spans several steps. The finally
            // block disposes it on every path.
            DbHelper dbhelper = AppUtils.CreateDBHelper();
            try
            {
                int QueryResult = 0;

                //读取客户协议价插件
                IHashObject OutputParam;
                IList<string> BeforePlugInList = new List<string>();
                IList<string> AfterPlugInList = new List<string>();
                string SqlPlugIn = "Select ProcName, IsBefore From T_Inf_PlugIn_CustomerNegotiatedPrice";
                // Plug-in names are read before the transaction starts. A row with isbefore 1 runs
                // before the save, and any other value runs after it.
                DataTable PlugInDt = dbhelper.ExecuteSQL(SqlPlugIn);
                for (int i = 0; i < PlugInDt.Rows.Count; i++)
                {
                    if (AppUtils.ToInt32(PlugInDt.Rows[i]["isbefore"]) == 1)
                        BeforePlugInList.Add(PlugInDt.Rows[i]["procname"].ToString());
                    else
                        AfterPlugInList.Add(PlugInDt.Rows[i]["procname"].ToString());
                }
                dbhelper.BeginTransaction();
                foreach (string beforePlugIn in BeforePlugInList)
                {
                    OutputParam = new HashObject();
                    // Parameters are cleared so each plug-in gets only @BtypeId and the @ErrMsg
                    // in/out parameter.
                    dbhelper.Command.Parameters.Clear();
                    dbhelper.AddParameter("@BtypeId", btypeId);
                    dbhelper.AddInputOutputParameter("@ErrMsg", "");
                    QueryResult = dbhelper.ExecuteOutputParameterProcedureAndReturnValue(beforePlugIn, out OutputParam);
                    // A negative return value marks failure. The plug-in's @ErrMsg becomes the
                    // only result entry, and the whole transaction is rolled back.
                    if (QueryResult < 0)
                    {
                        hashResult = new HashObject();
                        hashResult["errinfo"] = OutputParam.GetValue("@ErrMsg", "");
                        result.Add(hashResult);
                        CommonFunc.RollbackTransaction(dbhelper);
                        return result;
                    }
                }
                // Parameters for the save procedure: customer, detail XML and operator name.
                dbhelper.AddParameter("@BtypeID", btypeId);
                dbhelper.AddParameter("@DetailXML", detailXml);
                dbhelper.AddParameter("@OperatorName", operatorName);
                DataTable dt = dbhelper.ExecuteProcedure("P_Jxc_SaveCustomerAgreeMentPrice");
                // The save procedure returns rows only to report errors. An empty table means the
                // save passed, so the "after" plug-ins run next.
                if (dt.Rows.Count <= 0)
                {
                    foreach (string afterPlugIn in AfterPlugInList)
                    {
                        OutputParam = new HashObject();
                        dbhelper.Command.Parameters.Clear();
                        dbhelper.AddParameter("@BtypeId", btypeId);
                        dbhelper.AddInputOutputParameter("@ErrMsg", "");
                        QueryResult = dbhelper.ExecuteOutputParameterProcedureAndReturnValue(afterPlugIn, out OutputParam);
                        // An "after" plug-in failure also rolls back the save that already ran in
                        // this transaction.
                        if (QueryResult < 0)
                        {
                            hashResult = new HashObject();
                            hashResult["errinfo"] = OutputParam.GetValue("@ErrMsg", "");
                            result.Add(hashResult);
                            CommonFunc.RollbackTransaction(dbhelper);
                            return result;
                        }
                    }
                }
                else
                {
                    // Every error row the procedure returned is copied into the result before the
                    // rollback.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        hashResult = new HashObject();
                        hashResult["errinfo"] = dt.Rows[i]["errinfo"];
                        result.Add(hashResult);
                    }
                    CommonFunc.RollbackTransaction(dbhelper);
                    return result;
                }
                // Reached only when the save and all plug-ins passed, so the committed call
                // returns an empty list.
                CommonFunc.CommitTransaction(dbhelper);
                return result;
            }
            finally
            {
                // Disposes the helper on every return path, including the early returns after a
                // rollback.
                if (dbhelper != null)
                    dbhelper.Dispose();
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckBillDetailLimit()
        {
            // Delegates to CommonFunc.GetDetailLimit with fixed arguments. GetPriceFormulaData
            // calls it before returning the price field.
            return CommonFunc.GetDetailLimit(2221, 71);
        }
    }
}
