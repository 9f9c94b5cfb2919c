/*
 * Backs the page for editing a quantity formula on a bill column. Initialize loads the column's
 * name, field name and any saved formula into the page context. The web methods verify, save,
 * delete or copy formulas for one bill type or for all of them. Every save verifies first:
 * VerifyFormula throws through CheckError on malformed text and returns the message of the column
 * check, which callers either raise or test. GetControlsList supplies the displayed columns
 * numbered 111 and 112 that FormulaCommon resolves formula text against. Each method opens and
 * disposes its own DbHelper.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Text.RegularExpressions;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using Galbenia.Web;

using ServerCommonLibrary;

using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Carpa;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage {
    public class DateFormulaService : PageService {
        
        public override void Initialize() {
            base.Initialize();
            // Missing page parameters default to 0 before the lookup.
            var rs = GetFormula(PageParams.GetValue<int>("vchtype", 0), PageParams.GetValue<int>("columnno", 0), PageParams.GetValue<int>("dataarea", 0));
            Context["formula"] = rs.GetValue<string>("formula");
            // isShow is true only when the page's column number is 113.
            Context["isShow"] = (PageParams.GetValue<int>("columnno", 0) == 113);
            Context["FFieldName"] = rs.GetValue<string>("fieldname");
            Context["FColumnName"] = rs.GetValue<string>("columnname").ToLower();
        }       
        
        /// <summary>
        /// Runs two lookups. The first finds the column name and field name for the bill type, data
        /// area and column number. The second finds the saved formula text and Calc for that column
        /// name. Both results go into one HashObject, and a lookup that finds nothing yields an
        /// empty row rather than null.
        /// </summary>
        private IHashObject GetFormula(int vchtype,int columnno,int dataarea) {
            IHashObject param = new HashObject();
            using (var dbHelper = AppUtils.CreateDBHelper()) {                                
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@columnno",columnno);
                dbHelper.AddParameter("@dataarea", dataarea);
                var dt = dbHelper.ExecuteSQL(@"select columnname, fieldname from V_Bill_VchColumn where vchtype = @vchtype and DataArea = @dataarea and CMXwColumnNo = @columnno");               
                param = GetTableFirstRowToHashObject(dt);

                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@columnname", param.GetValue<string>("columnname"));
                dbHelper.AddParameter("@dataarea", dataarea);
                dt = dbHelper.ExecuteSQL(@"Select FormulaContent as formula, Calc From 
                                                   BillFormula                                                    
                                                    Where Vchtype = @vchtype and ColumNname = @columnname and DataArea = @dataarea");
                var frt = GetTableFirstRowToHashObject(dt);
                param["formula"] = frt.GetValue<string>("formula");
                param["calc"] = frt.GetValue<int>("calc");
                return param;
            }   
           
        }

        /// <summary>
        /// Lists the displayed columns numbered 111 or 112 for the bill type and data area, in
        /// column order. FormulaCommon checks and translates formula text against this table.
        /// </summary>
        private DataTable GetControlsList(int vchtype, int dataarea) {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@nDataArea", dataarea);
                return dbHelper.ExecuteSQL(@"SELECT CMXwColumnNo, ColumnName, fieldname 
                                                from V_Bill_VchColumn where dataarea = @nDataArea and vchtype = @VchType and display = 1 and CMXwColumnNo in (111, 112) order by columnorder");
                   
            }
        }

        /// <summary>
        /// Reads the setting named UserDefine{n}_Dec, e.g. freeitem 3 looks up UserDefine3_Dec. It
        /// yields 2 when the stored value is null and 0 when no row exists; int.Parse throws if the
        /// stored value is not an integer.
        /// </summary>
        private int GetDec(int freeitem) {
            using (DbHelper dbHelper= AppUtils.CreateDBHelper()) {
               dbHelper.AddParameter("@subname",string.Format("UserDefine{0}_Dec",freeitem));
               var dt = dbHelper.ExecuteSQL("select isnull(subvalue,'2') Dec from t_gbl_sysdatacw where subname =@subname");
                if (dt.Rows.Count>0) return int.Parse(dt.Rows[0][0].ToString());
                else return 0;         
            }
        }

        [WebMethod]
        public void DeleteFormula(int vchtype, int dataarea, string columnname) {
            using (var dbHelper = AppUtils.CreateDBHelper()) {
                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@nDataArea", dataarea);
                dbHelper.AddParameter("@ColumnName",columnname);
                // The delete procedure receives only bill type, data area and column name.
                dbHelper.ExecuteNonQueryProcedure("P_XIWA_DelBillFormula");
            }
        }

        [WebMethod]
        public void SaveFormula(int vchtype, int columnno, int dataarea, string formulaText, string columnname, string fieldname) {

            // Verification with showError true throws before anything is written if the formula is
            // malformed or fails the column check.
            var formula = VerifyFormula(vchtype, columnno, dataarea, formulaText, true);
            var dtBillFormat = GetControlsList(vchtype, dataarea);
        

            using (var dbHelper = AppUtils.CreateDBHelper()) {                 
                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@nDataArea", dataarea);
                dbHelper.AddParameter("@ColumnName", columnname);
                dbHelper.AddParameter("@FFieldName", fieldname);
                dbHelper.AddParameter("@FormulaContent", formulaText);
                 // 保存Formula
                dbHelper.AddParameter("@Formula", FormulaCommon.GetFormula(formulaText, dtBillFormat, false));
                // Calc is passed as the string 1 on every save in this class.
                dbHelper.AddParameter("@Calc", "1");
                dbHelper.AddParameter("@FormulaType", 2);// 数量运算
                //保存公式详细表
                dbHelper.AddParameter("@DetailXML",FormulaCommon.GetFormulaDetailXML(formulaText,dtBillFormat));
                dbHelper.ExecuteNonQueryProcedure("P_XIWA_SaveBillFormula");
            }
        }

        
        [WebMethod]
        public string VerifyFormula(int vchtype, int columnno, int dataarea, string formulaText, bool showError) {
            // When columnno is 112, any text containing 自由项12 is rejected.
            if (columnno == 112) {
                CommonFunc.CheckError(formulaText.Contains("自由项12"),
                    "公式错误，请检查公式。");
            }

            // Both free-item names become Formula and spaces are removed. The result must be
            // Formula followed by any number of groups, each one or more + or - signs then one to
            // four digits. E.g. 自由项11 + 30 becomes Formula+30 and matches; 30+自由项11 becomes
            // 30+Formula and does not.
            var regExp = new Regex(@"(^Formula)(((\+|\-)+)[0-9999]{1,4})*$");
            var morder = formulaText.Replace("自由项11", "Formula")
                .Replace("自由项12", "Formula").Replace(" ", "");
            CommonFunc.CheckError(!regExp.IsMatch(morder), "公式错误，请检查公式。");
            CommonFunc.CheckError(formulaText.Trim() == string.Empty, "公式内容为空。");
            // Each free item is replaced by 0, so only the constant part is evaluated; e.g.
            // Formula+30-5 becomes 0+30-5 before evaluation.
            morder = morder.Replace("Formula", "0");
            var isFormula = false;
            // int.Parse throws if the evaluated result is not an integer string; a result above
            // 9999 is rejected.
            CommonFunc.CheckError(int.Parse(Function.GetFormulaValue(morder, ref isFormula, true)) > 9999,
                "计算结果超过系统允许的围范。");

            // 取得单据的可用列表
            var dtBillFormat = GetControlsList(vchtype, dataarea);
            // A non-empty result from CheckFormula is treated as an error message. showError
            // decides whether it is thrown here or handed back to the caller.
            var formula = FormulaCommon.CheckFormula(formulaText, dtBillFormat, true);
            CommonFunc.CheckError(showError && !string.IsNullOrEmpty(formula), formula);
            return formula;
        }

        /// <summary>
        /// Pads numbers below 10 with a leading 0, e.g. 5 gives 05 while 12 stays 12.
        /// </summary>
        string GetFreeDomStr(int nFreeItem) {
            if (nFreeItem < 10)
                return @"0" + nFreeItem.ToString();
            else
                return nFreeItem.ToString();
        }
        #region 存在性检验,是否重置原公式
        /// <summary>
        /// 存在性检验,是否重置原公式
        /// </summary>
        [WebMethod]
        public IHashObject OtherFormulaExist(string vchtype, int dataarea, string columnname, string fieldname) {
            // Fails when the bill type has no displayed column numbered 112 or 113. Otherwise it
            // returns the saved formula text for the column, or an empty HashObject when there is
            // none. vchtype arrives as a string and is parsed only for the bill name in the
            // message.
            using (var dbHelper = AppUtils.CreateDBHelper()) {
                var sql = @"Select CMXwColumnNo from V_Bill_VchColumn where vchtype = @VchType 
                                      and display = 1 and CMXwColumnNo in(112, 113)";
                dbHelper.AddParameter("@VchType", vchtype);
                var hs = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);

                CommonFunc.CheckError(hs == null, "【{0}】没有【{1}】，不能对其设置公式。"
                    , GlobalStaticParams.GetBillName(int.Parse(vchtype)), fieldname);

                sql = @"Select FormulaContent From BillFormula Where Vchtype = @VchType and ColumnName = @ColumnName";
                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@ColumnName", columnname);
                return GetTableFirstRowToHashObject(dbHelper.ExecuteSQL(sql));
            }
        }

        [WebMethod]
        public void SaveOtherVchtypeFormula(int vchtype, int columnno, string columnname, int dataarea, string formulaText) {
            
            // showError is false, so a failed column check is raised below with the target bill's
            // name instead of the raw message.
            var formula = VerifyFormula(vchtype, columnno, dataarea, formulaText, false);
            CommonFunc.CheckError(!string.IsNullOrEmpty(formula),
                string.Format("公式无法应用，可能是公式的某些变量在【{0}】中不存在。", GlobalStaticParams.GetBillName(vchtype)));
            var dtBillFormat = GetControlsList(vchtype, dataarea);
            using (var dbHelper = AppUtils.CreateDBHelper()) {
                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@ColumnName", columnname);
                dbHelper.AddParameter("@FormulaContent", formulaText);
                // 保存Formula
                dbHelper.AddParameter("@Formula", FormulaCommon.GetFormula(formulaText, dtBillFormat, false));
                dbHelper.AddParameter("@Calc", "1");
                dbHelper.AddParameter("@FormulaType", 2);// 数量运算
                //保存公式详细表
                dbHelper.AddParameter("@DetailXML", FormulaCommon.GetFormulaDetailXML(formulaText, dtBillFormat));
                // Unlike SaveFormula, no data area or field name is passed, and a different
                // procedure stores the formula.
                dbHelper.ExecuteNonQueryProcedure("P_XIWA_SaveAsAllBillFormula");
            }
        }

        [WebMethod]
        public void SaveAllVchtypeFormula(int vchtype, int dataarea,string columnname, string formulaText) {

            // columnno 0 skips the column-112 rule. The formula is built from this bill type's
            // columns even though the procedure is given bill type 0.
            VerifyFormula(vchtype, 0, dataarea, formulaText, true);
            // 取得单据的可用列表
            var dtBillFormat = GetControlsList(vchtype, dataarea);

            using (var dbHelper = AppUtils.CreateDBHelper()) {
                // VchType 0 is passed to the procedure.
                dbHelper.AddParameter("@VchType", 0);
                dbHelper.AddParameter("@ColumnName", columnname);
                dbHelper.AddParameter("@FormulaContent", formulaText);
                // 保存Formula
                dbHelper.AddParameter("@Formula", FormulaCommon.GetFormula(formulaText, dtBillFormat, false));
                // 计算运算方式
                dbHelper.AddParameter("@Calc", "1");
                dbHelper.AddParameter("@FormulaType",2);// 数量运算
                //保存公式详细表
                dbHelper.AddParameter("@DetailXML", FormulaCommon.GetFormulaDetailXML(formulaText, dtBillFormat));
                dbHelper.ExecuteNonQueryProcedure("P_XIWA_SaveAsAllBillFormula");
            }
        }

        /// <summary>
        /// Returns an empty HashObject instead of null when the table has no rows, so callers
        /// always receive an object.
        /// </summary>
        private IHashObject GetTableFirstRowToHashObject(DataTable table) {
            var param = DbHelper.DataTableFirstRowToObject(table);
            return param == null ? new HashObject() : param;
        }

        #endregion
    }
}
