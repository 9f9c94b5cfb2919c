/*
 * Backs a page for editing one Price row keyed by ptypeid and btypeid. Initialize fills
 * PriceFollowData with zero defaults, or with the stored row when edittype is "modify". It also
 * flags whether T_JXC_PtypeUnit has named units 1 and 2 for the product. Web methods let the
 * client check an id against a given table, check whether a Price row already exists and check the
 * modify right, and Save passes twelve prices and discounts plus both ids to
 * P_Jxc_UpdatePriceFollow. Each database call opens its own DbHelper in a using block, so no
 * connection is shared between calls.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report
{
    public class PriceFollowEditService: PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // These are zero defaults for the base level and levels 1 and 2, each with a cost
            // price, sale price and discounts. Save reads back the same lowercase keys.
            IHashObject objdata = new HashObject();
            objdata["costprice"] = 0;
            objdata["saleprice"] = 0;
            objdata["costdiscount"] = 0;
            objdata["salediscount"] = 0;
            objdata["costprice1"] = 0;
            objdata["saleprice1"] = 0;
            objdata["costdiscount1"] = 0;
            objdata["salediscount1"] = 0;
            objdata["costprice2"] = 0;
            objdata["saleprice2"] = 0;
            objdata["costdiscount2"] = 0;
            objdata["salediscount2"] = 0;

            if (PageParams.GetValue<string>("edittype") == "modify")
            {
                // In modify mode the defaults are dropped entirely and replaced by GetEditInfo's
                // row, whose keys follow the SQL column aliases.
                objdata = GetEditInfo();
                Context["PriceFollowData"] = objdata;
            }
            else
            {
                Context["PriceFollowData"] = objdata;
            }

            Context["showfzunit1"] = CheckHasFZUnit(1, PageParams.GetValue<string>("ptypeid"));
            Context["showfzunit2"] = CheckHasFZUnit(2, PageParams.GetValue<string>("ptypeid"));
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckHasFZUnit(int nunit, string ptypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PTypeID", ptypeid);
                dbHelper.AddParameter("@nUnit", nunit);
                 
                // This yields 1 only when a row exists for this product and unit number with a
                // non-empty UnitName; a row whose UnitName is '' counts as absent.
                int row = dbHelper.ExecuteIntSQL(@"IF EXISTS(SELECT 1 FROM T_JXC_PtypeUnit WHERE PTypeID = @PTypeID and nUnit = @nUnit and UnitName <> '') SELECT 1 ELSE SELECT 0");
                if (row == 1)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Reads the Price row for the ptypeid and btypeid page params; DataTableFirstRowToObject
        /// keeps only the first row of the result.
        /// </summary>
        public IHashObject GetEditInfo()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PTypeID", PageParams.GetValue<string>("ptypeid"));
                dbHelper.AddParameter("@BTypeID", PageParams.GetValue<string>("btypeid"));
                // Each Discount column is split by the partner's IsClient flag. With IsClient = 0
                // it becomes the cost discount and the sale discount is 0; with IsClient = 1 it is
                // the reverse. Example: IsClient 1 and Discount 0.9 give CostDiscount 0 and
                // SaleDiscount 0.9. If the LEFT JOIN finds no btype row, IsClient is NULL and both
                // discounts are 0.
                return DbHelper.DataTableFirstRowToObject(
                    dbHelper.ExecuteSQL(
                    @"SELECT pr.PtypeID,pr.BtypeID,pr.CostPrice,pr.SalePrice,
	                                            (CASE WHEN b.IsClient = 0 THEN pr.Discount ELSE 0 END) AS CostDiscount,
	                                            (CASE WHEN b.IsClient = 1 THEN pr.Discount ELSE 0 END) AS SaleDiscount,
	                                            pr.CostPrice1,pr.SalePrice1,
	                                            (CASE WHEN b.IsClient = 0 THEN pr.Discount1 ELSE 0 END) AS CostDiscount1,
	                                            (CASE WHEN b.IsClient = 1 THEN pr.Discount1 ELSE 0 END) AS SaleDiscount1,
	                                            pr.CostPrice2,pr.SalePrice2,
	                                            (CASE WHEN b.IsClient = 0 THEN pr.Discount2 ELSE 0 END) AS CostDiscount2,
	                                            (CASE WHEN b.IsClient = 1 THEN pr.Discount2 ELSE 0 END) AS SaleDiscount2,
                                                b.FullName AS bFullName,p.FullName AS pFullName, b.isclient
                                            FROM Price pr
	                                            LEFT JOIN btype b on pr.BtypeID = b.TypeID
                                                LEFT JOIN ptype p on pr.PtypeID = p.TypeID
                                            WHERE pr.PtypeID = @PTypeid and pr.BTypeID  = @BTypeID"));

            }
        }


        /// <summary>保存修改</summary>
        [WebMethod, NeedSyncProxy]
        public void Save(IHashObject savedata)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Every value except the two ids is read as a double, and the procedure receives
                // all fourteen parameters even when a level was left at its zero default.
                dbHelper.AddParameter("@BtypeID", savedata.GetValue<string>("btypeid"));
                dbHelper.AddParameter("@PtypeID", savedata.GetValue<string>("ptypeid"));
                dbHelper.AddParameter("@CostPrice", savedata.GetValue<double>("costprice"));
                dbHelper.AddParameter("@SalePrice", savedata.GetValue<double>("saleprice"));
                dbHelper.AddParameter("@CostDiscount", savedata.GetValue<double>("costdiscount"));
                dbHelper.AddParameter("@SaleDiscount", savedata.GetValue<double>("salediscount"));
                dbHelper.AddParameter("@CostPrice1", savedata.GetValue<double>("costprice1"));
                dbHelper.AddParameter("@SalePrice1", savedata.GetValue<double>("saleprice1"));
                dbHelper.AddParameter("@CostDiscount1", savedata.GetValue<double>("costdiscount1"));
                dbHelper.AddParameter("@SaleDiscount1", savedata.GetValue<double>("salediscount1"));
                dbHelper.AddParameter("@CostPrice2", savedata.GetValue<double>("costprice2"));
                dbHelper.AddParameter("@SalePrice2", savedata.GetValue<double>("saleprice2"));
                dbHelper.AddParameter("@CostDiscount2", savedata.GetValue<double>("costdiscount2"));
                dbHelper.AddParameter("@SaleDiscount2", savedata.GetValue<double>("salediscount2"));

                dbHelper.ExecuteNonQueryProcedure("P_Jxc_UpdatePriceFollow");
            }
        }


        [NeedSyncProxy, WebMethod]
        public bool CheckBaseType(string basetype, string stringId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // basetype is formatted into the FROM clause as a table name instead of being
                // passed as a parameter, so only letters, digits, underscores and dots are
                // accepted. Null becomes an empty string, which the + quantifier rejects, and
                // CheckError then receives true with the message.
                CommonFunc.CheckError(!Regex.IsMatch(basetype ?? string.Empty, @"^[A-Za-z0-9_\.]+$"), "无效的基本信息类型。");
                dbHelper.AddParameter("@TypeID", stringId ?? string.Empty);
                // The result is inverted: 1 comes back when the table has no row with this typeid
                // and sonnum = 0. So the method returns true for an id that is absent or whose row
                // has a non-zero sonnum.
                string sql = string.Format(
                                               @" If not Exists(select 1 from {0} where typeid = @TypeID and sonnum = 0)
	                                              SELECT 1
                                              ELSE
	                                              SELECT 0
", basetype);

                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckHasPriceInfo(string btypeid,string ptypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Null ids are sent as empty strings, so they match only rows stored with an empty
                // id.
                dbHelper.AddParameter("@BTypeID", btypeid ?? string.Empty);
                dbHelper.AddParameter("@PTypeID", ptypeid ?? string.Empty);
                string sql = @" If Exists(select 1 from price where btypeid = @BTypeID and ptypeid = @PTypeID)
	                                              SELECT 1
                                              ELSE
	                                              SELECT 0
";

                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        [NeedSyncProxy, WebMethod]
        public void CheckHasModifyRight()
        {
            // The right comes from GetDetailLimit(1117, 4); when that returns false, CheckError
            // receives true with the message about overwriting.
            CommonFunc.CheckError(CommonFunc.GetDetailLimit(1117, 4) == false, "没有修改价格跟踪的权限，不能覆盖。");
        }
    }
}
