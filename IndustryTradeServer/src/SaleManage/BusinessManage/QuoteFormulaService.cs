/*
 * Manages quote formulas for an item. It loads formula data by item, unit and tax rate, lists the
 * price-table columns, and checks, saves and deletes formulas. SaveFormula calls VerifyFormula
 * with showError true, so a formula that fails FormulaCommon.QuoteFormulaCal stops the save before
 * any database work. The save then confirms the item is an existing leaf before inserting.
 * Initialize puts the formula data and the cost/GM display flags into Context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

using ServerCommonLibrary.Bills;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
namespace IndustryTradeServer.SaleManage.BusinessManage
{
    public class QuoteFormulaService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Missing page parameters fall back to an empty ptypeid, unit 1 and tax 0.
            Context["formulaData"] = GetFormulaData(PageParams.GetValue<string>("ptypeid", ""),
                PageParams.GetValue<int>("unit",1),
                PageParams.GetValue<double>("tax",0));
            Context["IsGM"] = CommonFunc.IsGM();
            bool vc = CommonFunc.GetLimit(1519);
            Context["ViewCost"] = vc;  //1519查看成本
            // Results for each combination of view-cost and GM: both true sets all three flags
            // false. Cost only sets ShowVSpacer and VCVSpacer true. GM only sets ShowVSpacer and
            // GMVSpacer true. Neither sets only ShowVSpacer true.
            bool spacer = !vc || !CommonFunc.IsGM(); //是否需要显示VSpacer
            Context["ShowVSpacer"] = spacer;
            Context["VCVSpacer"] = spacer && vc;
            Context["GMVSpacer"] = spacer && CommonFunc.IsGM();//只为GM
        }

        /// <summary>
        /// 取公式信息
        /// </summary>
        /// <param name="ptypeid"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetFormulaData(string ptypeid, int unit, double taxrate)
        {            
            return BillProcFactory.GetFormulaData(ptypeid, unit, taxrate);
        }

        /// <summary>
        /// 基础资料-报价公式-获取报价表的列
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetPtypePriceColumn()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // An empty ShowName falls back to FieldName, and rows come back ordered by
                // ColumnOrder.
                string sql = "select ColumnOrder, FieldName, DataField, case ShowName WHEN '' THEN FieldName ELSE ShowName END AS ShowName, Visible, CanSet from T_JXC_PtypePriceColumn order by ColumnOrder ";

                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 基础资料-报价公式-保存公式
        /// </summary>
        /// <param name="ptypeid"></param>
        /// <param name="formula"></param>
        [WebMethod]
        public void SaveFormula(string ptypeid, string formula,List<IHashObject> priceColumn)
        {
            VerifyFormula(formula, true, priceColumn);
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //13852 ip升级成功后，整个存货档案已经发生了变化，产生了子父结构，同时一些数据置为非法（表存货档案没有typeid )
                //加这么一个判断，是为着我们之后使用的时候方便。
                string isExistsPtype = @"if exists(select 1 from ptype where typeid = '{0}' and sonnum = 0 and deleted = 0)
                                    Select 1
                                Else
                                    Select 0";
                isExistsPtype = string.Format(isExistsPtype,SqlText(ptypeid));
                // The batch returns 1 only for a ptype row with this typeid that has no children
                // (sonnum = 0) and is not deleted. Any other case yields 0, and the save stops.
                int PtypeExistsOrNot = dbHelper.ExecuteIntSQL(isExistsPtype);
                CommonFunc.CheckError(PtypeExistsOrNot == 0,"该存货已被删除或分类，不能再做公式保存操作。");
                // Each save inserts a new row, so saving twice for one item leaves two rows. The
                // items column is stored empty.
                dbHelper.ExecuteNonQuerySQL(string.Format(
                "INSERT INTO T_XunJia_Formula (ptypeid,Formula,items) VALUES ('{0}','{1}','{2}')", SqlText(ptypeid), SqlText(formula),""));
            }
        }

        /// <summary>
        /// 基础资料-报价公式-删除报价公式
        /// </summary>
        /// <param name="selectData"></param>
        [WebMethod]
        public void DelFormula(HashObject selectData)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // A missing id defaults to 0. The affected row count is not checked, so deleting a
                // row that does not exist raises no error.
                int result = dbHelper.ExecuteNonQuerySQL(string.Format("DELETE FROM T_XunJia_Formula WHERE ID = {0}", selectData.GetValue<int>("id",0)));
            }
        }

        /// <summary>
        /// 校验公式合法性
        /// </summary>
        /// <param name="formulaText">公式内容</param>
        /// <param name="showError">成功后是否显示错误</param>
        /// <returns>HashObject(error,...)</returns>
        [WebMethod]
        public HashObject VerifyFormula(string formulaText, bool showError, List<IHashObject> priceColumn) { 
            // Whitespace-only text counts as empty, and the inner check repeats the same
            // condition, so it is raised whenever this branch is entered. A null formulaText
            // throws NullReferenceException at Trim.
            if(formulaText.Trim() == string.Empty)
            {
                CommonFunc.CheckError((formulaText.Trim() == string.Empty), "公式内容为空。");
            }
            HashObject info = FormulaCommon.QuoteFormulaCal(formulaText, priceColumn);
            // With showError false, a formula error is returned in the error key instead of being
            // raised, so the client can show it itself.
            CommonFunc.CheckError(showError && info.GetValue<string>("error","")!="",info.GetValue<string>("error", ""));
            return info;
        }

        /// <summary>
        /// Doubles single quotes for SQL string literals and maps null to an empty string; for
        /// example, a'b becomes a''b.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
