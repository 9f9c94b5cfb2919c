/*
 * Backs the editor for quantity-tiered promotion prices of stock items for a customer. Initialize
 * loads the header of the bill being edited and of an optional source bill. It fills the item and
 * tier grids from the source bill when one is given, otherwise from the bill itself, and leaves
 * them null for a new bill. The web methods answer the page's lookups: unit counts, unit prices
 * and barcodes, default units, promotions that overlap for the same customer, and whether a number
 * is already used. SaveData passes the header fields and the detail XML to a stored procedure.
 * Each method opens and disposes its own DbHelper, so no state is carried between calls.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;


namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    /// <summary>
    /// 存货多级促销价格编辑器 
    /// </summary>
    public class PtypePromotionPriceEditorService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // A Vchcode of 0 means a new bill. A non-zero SourceVchcode names an existing bill
            // whose items and tiers are copied into this one.
            int vchcode = base.PageParams.GetValue<int>("Vchcode", 0);
            int sourceVchcode = base.PageParams.GetValue<int>("SourceVchcode", 0);
            // Both headers are queried even when their code is 0, so the page receives whatever
            // the helper returns for a missing row.
            Context["TitleData"] = GetTitleData(vchcode);
            Context["SourceTitleData"] = GetTitleData(sourceVchcode);
            // The customer can be chosen only on a new bill. Once a bill exists, its customer is
            // fixed in the editor.
            Context["CustomerEnable"] = vchcode == 0;
            // The source bill takes precedence. With Vchcode 5 and SourceVchcode 9, rows come from
            // bill 9. With Vchcode 5 and SourceVchcode 0, they come from bill 5. With both 0 the
            // grid starts empty (null). The same rule applies to the tier rows on the next line.
            Context["PtypeDataSource"] = sourceVchcode == 0 ? (vchcode == 0 ? null : GetPtypeData(vchcode)) : GetPtypeData(sourceVchcode);
            Context["LevelDataSource"] = sourceVchcode == 0 ? (vchcode == 0 ? null : GetLevelData(vchcode)) : GetLevelData(sourceVchcode);
            // The retail price column caption comes from the price column settings, so the grid
            // shows the configured name.
            Context["RetailCaption"] = GetColumnShowName("RetailPrice");
            // Defaults to true when the caller passes no HasRight.
            Context["HasRight"] = PageParams.GetValue<bool>("HasRight", true); //外层有无修改权限
        }

        /// <summary>
        /// Looks only at visible price columns. It returns ShowName, or FieldName when ShowName is
        /// an empty string.
        /// </summary>
        private string GetColumnShowName(string fieldName)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@DataField", fieldName);
                return Convert.ToString(db.ExecuteScalerSQL(
                    @"SELECT TOP 1 CASE [ShowName] WHEN '' THEN [FieldName] ELSE [ShowName] END AS [ShowName] 
                    FROM T_JXC_PtypePriceColumn WHERE Visible = 1 AND DataField = @DataField"));
            }
        }

        /// <summary>
        /// An empty BtypeId is returned as '00000'. The customer name comes through a LEFT JOIN, so
        /// the header row is still returned, with BFullName null, when the customer record is
        /// missing.
        /// </summary>
        private DataRow GetTitleData(int vchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@Vchcode", vchcode);
                return db.ExecuteFirstRowSQL(@"SELECT  ndx.Vchcode, ndx.Date, ndx.Number, ndx.FullName,
                                                    CASE ndx.BtypeId WHEN '' THEN '00000' ELSE ndx.BtypeId END AS BtypeId,
                                                    ndx.BeginDate, ndx.EndDate, ndx.Summary, ndx.IsTaxPrice,
                                                    ndx.InputName, ndx.Modifier, ndx.ModifyTime, b.FullName AS BFullName 
                                                    FROM dbo.T_Jxc_PromotionPriceNdx ndx
                                                    LEFT JOIN dbo.Btype b
                                                    ON ndx.BtypeId = b.typeid
                                                    WHERE Vchcode = @Vchcode");
            }
        }

        /// <summary>
        /// 获取存货设置的计量单位
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public int GetPtypeUnitCount(string ptypeId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@PtypeID", ptypeId);
                // Counts the item's units numbered above 1 that have a non-empty name. A result of
                // 0 means the item has no such extra units.
                return db.ExecuteIntSQL(
                    @"SELECT COUNT(1) FROM dbo.T_Jxc_PtypeUnit WHERE PtypeId = @PtypeID AND nUnit > 1 AND UnitName <> ''");
            }
        }

        /// <summary>
        /// 获取指定计量单位的零售价
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetPtypePrice(string ptypeId, int unitType)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@PtypeID", ptypeId);
                db.AddParameter("@nUnit", unitType);
                // The columns are read below by position (0 UnitName, 1 RetailPrice, 2 BarCode),
                // so the SELECT order must stay in step with those indexes.
                DataRow drResult = db.ExecuteFirstRowSQL(
                    @"select UnitName, RetailPrice, BarCode From T_Jxc_PtypeUnit 
                                                        Where PTypeID = @PtypeID AND nUnit = @nUnit");
                IHashObject htResult = new HashObject();
                htResult["UnitName"] = drResult[0].ToString();
                htResult["RetailPrice"] = Convert.ToDouble(drResult[1]);
                htResult["BarCode"]=drResult[2].ToString();
                return htResult;
            }
        }


        /// <summary>
        /// 获取每个存货对应的默认计量单位
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetPtypeDefaultUnitType(string ptypeXml)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@PtypeXml", ptypeXml);
                // The XML string goes straight to the procedure as @PtypeXml, and its result table
                // is returned unchanged.
                return db.ExecuteProcedure("P_Jxc_GetPtypeAgreeMentPriceUnitType");
            }
        }

        [WebMethod, NeedSyncProxy]
        public double GetUnitPrice(string ptypeId, int unitType)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@PtypeID", ptypeId);
                db.AddParameter("@nUnit", unitType);
                return Convert.ToDouble(db.ExecuteScalerSQL(
                    "SELECT RetailPrice FROM dbo.T_Jxc_PtypeUnit WHERE PtypeId = @PtypeID AND nUnit = @nUnit"));
            }
        }


        /// <summary>
        /// The distinct (PtypeId, nUnit, ShowOrder) subquery collapses the several tier rows of one
        /// item and unit into a single grid row, in ShowOrder. The INNER JOIN to ptype drops detail
        /// rows whose item no longer exists. The LEFT JOIN to T_Jxc_PtypeUnit keeps rows whose unit
        /// record is gone, with null UnitName and price. Cost mode codes 0, 1, 3 and 4 map to
        /// method names, and any other code gives ''.
        /// </summary>
        private DataTable GetPtypeData(int vchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@Vchcode", vchcode);
                return db.ExecuteSQL(
                    @"SELECT  p.UserCode AS PUserCode, p.FullName AS PFullName, dly.PtypeId,
                                                    dly.nUnit, u.UnitName, u.RetailPrice, '' AS [GUID], p.Name AS PName, p.Namepy AS PNamePy,
                                                    p.Area AS PArea, p.Safedaycount AS PSafedaycount, p.Type AS PType,
                                                    p.Standard AS PStandard, u.barcode AS PBarcode,
                                                    p.Comment AS pcomment, p.UnitOther AS PUnitOther,
                                                    b.FullName AS pbrandtypename, p.Comment1, p.Comment2, p.Comment3,
                                                    p.Comment4, p.Comment5, p.Comment6, p.Comment7, p.Comment8,
                                                    p.unit1, p.unit2, p.unit3, p.UnitFz, p.UnitRate1, p.UnitRate2, p.tax, 
                                                    CASE p.costmode
                                                        WHEN 0 THEN '移动平均法'
                                                        WHEN 1 THEN '先进先出法'
                                                        WHEN 3 THEN '个别计价法'
                                                        WHEN 4 THEN '全月平均法'
                                                        ELSE ''
                                                    END AS pcostmode
                                            FROM    ( SELECT  DISTINCT
                                                                PtypeId, nUnit, ShowOrder
                                                        FROM    dbo.T_Jxc_PromotionPriceDly
                                                        WHERE   Vchcode = @Vchcode ) dly
                                            LEFT JOIN dbo.T_Jxc_PtypeUnit u
                                            ON      dly.PtypeId = u.PtypeId
                                                    AND dly.nUnit = u.nUnit
                                            INNER JOIN dbo.ptype p
                                            ON      dly.PtypeId = p.typeId
                                            LEFT JOIN dbo.BrandType b
                                            ON      p.Brandtypeid = b.TypeID
                                            ORDER BY ShowOrder");

            }
        }


        /// <summary>
        /// Returns one row per quantity tier of the bill, with no de-duplication. Each row holds
        /// its LowerQty to HigherQty range, its SalePrice and its Discount, keyed by PtypeId, nUnit
        /// and RowNo.
        /// </summary>
        private DataTable GetLevelData(int vchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@Vchcode", vchcode);
                return db.ExecuteSQL(
                    @"SELECT  Vchcode, BtypeId, BeginDate, EndDate, PtypeId, nUnit,
                                            RowNo, LowerQty, HigherQty, SalePrice, Discount 
                                            FROM dbo.T_Jxc_PromotionPriceDly WHERE Vchcode = @Vchcode"
                    );
            }
        }


        /// <summary>
        /// 获取与客户所购存货存在促销时间重叠的促销计划
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetExistsPtypeUnitData(IHashObject queryParams)
        {
            // Finds detail rows of other bills for the same customer whose period overlaps the
            // requested one. For a request from day 10 to day 20, a plan from 15 to 30 matches by
            // BeginDate. A plan from 5 to 12 matches by EndDate. A plan from 1 to 31 matches by
            // enclosing the range. The test ndx.Vchcode <> @Vchcode sits in the WHERE clause, so
            // detail rows with no header row are dropped despite the LEFT JOIN. It also leaves out
            // the bill being edited, and a new bill passes 0.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@BtypeID", queryParams.GetValue<string>("BtypeID"));
                db.AddParameter("@Vchcode", queryParams.GetValue<int>("Vchcode"));
                db.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate"));
                db.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate"));

                return db.ExecuteSQL(
                    @"SELECT  dly.Vchcode, dly.BtypeId, dly.BeginDate, dly.EndDate, dly.PtypeId, dly.nUnit,
                                                dly.RowNo, dly.LowerQty, dly.HigherQty, dly.SalePrice, dly.Discount, ndx.Number, ndx.FullName
                                            FROM dbo.T_Jxc_PromotionPriceDly dly
                                            LEFT JOIN dbo.T_Jxc_PromotionPriceNdx ndx
                                            ON ndx.Vchcode = dly.Vchcode
                                            WHERE   dly.BtypeId = @BtypeID
                                            AND ndx.Vchcode <> @Vchcode
                                            AND ( dly.BeginDate BETWEEN @BeginDate AND @EndDate
                                                    OR dly.EndDate BETWEEN @BeginDate AND @EndDate 
                                                    OR (dly.BeginDate <= @BeginDate AND dly.EndDate >= @EndDate ) )"
                    );
            }
        }

        /// <summary>
        /// 保存存货促销价
        /// </summary>
        [WebMethod]
        public IHashObject SaveData(IHashObject saveParams)
        {
            // Vchcode 0 saves a new bill. The procedure's output parameters come back in result,
            // and its returned table is attached as CheckResult for the page to inspect.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                IHashObject result;
                db.AddParameter("@Vchcode", saveParams.GetValue<int>("Vchcode"));
                db.AddParameter("@Number", saveParams.GetValue<string>("Number"));
                db.AddParameter("@FullName", saveParams.GetValue<string>("FullName"));
                db.AddParameter("@Date", saveParams.GetValue<string>("Date"));
                db.AddParameter("@BtypeID", saveParams.GetValue<string>("BtypeID"));
                db.AddParameter("@BeginDate", saveParams.GetValue<string>("BeginDate"));
                db.AddParameter("@EndDate", saveParams.GetValue<string>("EndDate"));
                db.AddParameter("@Summary", saveParams.GetValue<string>("Summary"));
                db.AddParameter("@IsTaxPrice", saveParams.GetValue<bool>("IsTaxPrice"));
                db.AddParameter("@DetailXML", saveParams.GetValue<string>("DetailXML"));
                db.AddParameter("@OperatorName", saveParams.GetValue<string>("OperatorName"));
                // Declared as an output parameter so that its value after the procedure runs is
                // included in result.
                db.AddOutputParameter("@ReturnVchcode", 0);
                DataTable dataTable = db.ExecuteProcedureAndOutputParameter("P_Jxc_SavePromotionPrice", out result);
                result["CheckResult"] = dataTable;
                return result;
            }
        }

        /// <summary>
        /// 验证单据编码是否已被使用
        /// </summary>
        /// <param name="number">单据编码</param>
        /// <param name="vchcode">单据Vchcode;新增时传0</param>
        /// <returns>true:已存在 false:不存在</returns>
        [WebMethod, NeedSyncProxy]
        public bool ExistsNumber(string number, int vchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@Number", number);
                db.AddParameter("@Vchcode", vchcode);
                // The bill's own Vchcode is excluded, so re-saving an existing bill under its
                // unchanged number does not count as a duplicate. A new bill passes 0.
                return Convert.ToInt32(
                    db.ExecuteScalerSQL(
                        @"IF EXISTS (SELECT 1 FROM dbo.T_Jxc_PromotionPriceNdx WHERE Number = @Number AND Vchcode <> @Vchcode)
                                                        SELECT 1 ELSE SELECT 0")) == 1;
            }
        }
    }
}
