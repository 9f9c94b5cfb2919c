/*
 * Serves the inventory-item list page and the web methods it calls. Initialize fills Context with
 * the caption, flags and a price mask. The web methods check the barcode-print right and the
 * item's state, read item rows, unit prices, visible price columns and other-code mappings, change
 * the cost mode for all items in one batch, and report which custom fields are shown. Each method
 * that touches the database opens its own DbHelper in a using block, so the connection lasts only
 * for that call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BasicInfo.Report
{
    public class PtypeListService : BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["baseInfoCaption"] = "存货档案";
            this.Context["IsGM"] = CommonFunc.IsGM();
            this.Context["IsGM6680"] = CommonFunc.IsGM() ? false : false;
            this.Context["IsGM5680"] = CommonFunc.IsGM() ? false : false;

            this.Context["IsVisibleUnitOther"] = true;
            // The price entry is an empty string when CheckDetailLimit(1023, 62) passes and the
            // literal "***" when it fails.
            this.Context["price"] = CommonFunc.CheckDetailLimit(1023, 62) ? "" : "***";
        }

        /// <summary>
        /// 获取更改到列表前获取初始数据以便反加载
        /// </summary>
        /// <returns></returns>
        private DataTable GetBaseInfo()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                BaseInfoHelper helper = new BaseInfoHelper(dbHelper, baseParams.GetValue<string>("BaseMode", ""));
                DataTable[] tables = helper.QueryBaseData(dbHelper, baseParams);
                return tables[0];
            }
        }

        [WebMethod]
        public void CheckBarcodePrint(string typeid)
        {
            // The condition passed to CheckError is true when the current user lacks the
            // barcode-print function. The item check in CheckPType is reached only after this
            // permission test.
            CommonFunc.CheckError(!CommonFunc.CheckFunction("条码打印", CurrentUser.GetCurrentUserId()), "您没有条码打印权限，不能进行打印。");
            CheckPType(typeid);
        }

        [WebMethod]
        public void CheckBarcodePrintSet(string typeid)
        {
            // Runs the same permission test as CheckBarcodePrint, with a different message and
            // without the item check, for the print-setup action.
            CommonFunc.CheckError(!CommonFunc.CheckFunction("条码打印", CurrentUser.GetCurrentUserId()), "您没有条码打印权限，不能进行打印设置。");
        }        

        /// <summary>
        /// Runs two counts on the same typeid. The first tests that the ptype row exists at all.
        /// The second tests that the row is a leaf, meaning SonNum &lt;= 0. For example, an
        /// existing item with SonNum 3 gives 1 and then 0, so only the second condition is true.
        /// </summary>
        public void CheckPType(string typeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@typeid", typeid);
                int count = dbHelper.ExecuteIntSQL("select Count(1) from Ptype where Typeid = @typeid");
                CommonFunc.CheckError(count == 0, "存货已被删除，不能打印条码。");
                // The same command object is reused for the second query. Clearing its parameters
                // first means the query runs with a single @typeid instead of a duplicate.
                dbHelper.Command.Parameters.Clear();
                dbHelper.AddParameter("@typeid", typeid);
                count = dbHelper.ExecuteIntSQL("select Count(1) from Ptype where Typeid = @typeid and SonNum <= 0");
                CommonFunc.CheckError(count == 0, "存货已被分类，不能打印条码。");
            }
        }

        [WebMethod]
        public DataTable GetPtype(string ptypeid)
        {
            // Selects one item's code, names, barcode, spec, type, PrePrice4 and its eight Comment
            // fields by typeId.
            string sql = "SELECT  UserCode,FullName,barcode,Standard,[Type],PrePrice4,Name,Comment1,Comment2,Comment3,Comment4,Comment5,Comment6,Comment7,Comment8   FROM ptype WHERE typeId=@ptypeid ";
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@ptypeid", ptypeid);
                return db.ExecuteSQL(sql);
            }
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetPtypePrice(string ptypeid, int nUnit)
        {
            using(DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@ptypeid", ptypeid);
                db.AddParameter("@nUnit", nUnit);
                DataTable dt = db.ExecuteSQL("SELECT * FROM T_Jxc_PtypeUnit WHERE PtypeId = @ptypeid AND nUnit = @nUnit");
                // The first matching unit row becomes a hash object. When no row matches this item
                // and unit number, an empty HashObject is returned, so callers always get an
                // object.
                if (dt.Rows.Count > 0)
                    return DbHelper.DataTableFirstRowToObject(dt);
                return new HashObject();
            }
        }

        [WebMethod]
        public int SetCostMode(int costmode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@CostMode", costmode);
                // The procedure's return value decides the outcome, and a negative value maps to
                // the "already in use" error. After the check, the ptype base-info cache is
                // invalidated so cached item data is reloaded with the new cost mode.
                int result = dbHelper.ExecuteReturnValueProcedure("P_BAS_BatchModifyCostMode");
                CommonFunc.CheckError(result < 0, "有存货已被使用，不能再批量修改成本计价方式。");
                Galbenia.XiWa.Script.XWProfileCache.Current.InvalidateBaseInfoCache("ptype");
                return result;
            }
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetPtypePriceColumn()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Only visible columns are returned, except RetailPrice and MinSalePrice, in
                // ColumnOrder order. An empty ShowName falls back to FieldName.
                return db.ExecuteSQL(@"select ColumnOrder, FieldName, DataField, 
                                                    case ShowName WHEN '' THEN FieldName ELSE ShowName END AS ShowName, 
                                                    Visible, CanSet 
                                             from T_JXC_PtypePriceColumn where Visible = 1 and DataField not in ('RetailPrice', 'MinSalePrice')  order by ColumnOrder");
            }
        }

        [WebMethod, NeedSyncProxy]
        public string GetPtypeOtherCodeFullName(string ptypeid)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@ptypeid", ptypeid);
                // The LEFT JOIN keeps mapping rows whose item is missing; their fullname is
                // DBNull, and ToString turns it into an empty string. When no BtypeOtherCodeDetail
                // row exists, the method also returns string.Empty.
                DataTable dt = db.ExecuteSQL("select d.ptypeid, p.fullname from BtypeOtherCodeDetail d LEFT JOIN dbo.ptype p ON p.typeId = d.ptypeid where d.ptypeid = @ptypeid");
                if (dt.Rows.Count > 0)
                    return dt.Rows[0]["fullname"].ToString();
                return string.Empty;
            }
        }

        [WebMethod]
        public void DeletePtypeOtherCode(string ptypeid)
        {
            BaseInfoProc.P_BAS_DeleteBtypeOtherCode_Ptype(ptypeid);
        }

        [WebMethod, NeedSyncProxy]
        public List<bool> GetCustomVisible()
        {
            using (Galbenia.Web.Script.DbHelper db = AppUtils.CreateDBHelper())
            {
                //不刷新将会数据可能供应链客户端 产生误杀
                db.ExecuteNonQueryProcedure("P_Base_RefreshCustomConfig");
            }
            // The list positions are fixed: index 0 to 3 stand for Custom01 to Custom04. An entry
            // is true only when that config row exists with Visible = 1, which makes the query
            // return "1".
            List<bool> res = new List<bool>();
            // The {0} placeholder is filled only with the constant names below.
            string sql = " IF EXISTS(SELECT 1 FROM CustomConfig WHERE CustomName = '{0}' AND Visible = 1) SELECT 1 ELSE SELECT 0 ";
            res.Add(CommonFunc.GetStrValueFromSQL(string.Format(sql, "Custom01")) == "1");
            res.Add(CommonFunc.GetStrValueFromSQL(string.Format(sql, "Custom02")) == "1");
            res.Add(CommonFunc.GetStrValueFromSQL(string.Format(sql, "Custom03")) == "1");
            res.Add(CommonFunc.GetStrValueFromSQL(string.Format(sql, "Custom04")) == "1");
            //这里还可以保留或增加相关客户自定义字段是否显示的判断

            return res;
        }

    }
}
