/*
 * Backs a page for editing the formula of one bill column, which is identified by bill type, data
 * area and column number. Initialize reads the column's field and column names and any stored
 * formula into the page context, along with a filtered list of the columns a formula may use.
 * VerifyFormula splits the text into tokens and checks them against the unfiltered column list.
 * SaveFormula and SaveOtherVchtypeFormula translate the text with FormulaCommon and store it
 * through a save procedure; the second does this once for each data area of the bill type. Each
 * database step opens its own DbHelper from AppUtils and disposes of it when done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class FormulaService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The list given to the editor leaves out the edited column's own row and every row
            // that is not visible. GetFormula on the next line takes the column number before the
            // data area, the reverse of GetControlsList.
            Context["ControlsList"] = GetControlsList(PageParams.GetValue<string>("vchtype", ""), PageParams.GetValue<int>("dataarea", 0), PageParams.GetValue<int>("columnno", 0));
            IHashObject Formuladata = GetFormula(PageParams.GetValue<string>("vchtype", ""), PageParams.GetValue<int>("columnno", 0), PageParams.GetValue<int>("dataarea", 0));

            Context["FormulaData"] = Formuladata;
            Context["FFieldName"] = Formuladata.GetValue<string>("fieldname");
            Context["FColumnName"] = Formuladata.GetValue<string>("columnname").ToLower();
        }

        /// <summary>
        /// Builds a comma-terminated list of free-item labels from freeItem up to 16, skipping 11
        /// to 13. For freeItem 9 it gives 自由项09,自由项10,自由项14,自由项15,自由项16, and for a start above 16
        /// the loop never runs, so the result is an empty string.
        /// </summary>
        string GetNOFreeItems(int freeItem)
        {
            string freeItems = "";
            for (int i = freeItem; i <= 16; i++)
            {
                if (i >= 11 && i <= 13)
                    continue;
                freeItems = string.Format(@"{0}自由项{1},", freeItems, GetFreeDomStr(i));
            }
            return freeItems;
        }

        /// <summary>
        /// Pads numbers below 10 to two digits, so 7 becomes 07 while 14 stays 14.
        /// </summary>
        string GetFreeDomStr(int nFreeItem)
        {
            if (nFreeItem < 10)
                return "0" + nFreeItem.ToString();
            return nFreeItem.ToString();
        }

        /// <summary>
        /// Loads the bill's columns for one data area through a stored procedure. With isFilter
        /// true, only visible rows are kept, and a row is dropped when it is a column (IsColumn
        /// nonzero) and its number equals columnno. Callers that translate or verify formulas pass
        /// false so they get every column, including the edited one and hidden ones.
        /// </summary>
        DataTable GetControlsList(string vchtype, int dataarea, int columnno, bool isFilter = true)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@nDataArea", dataarea);
                DataTable data = dbHelper.ExecuteProcedure("P_XIWA_LoadBillColumnName");
                if (isFilter)
                    return CommonServer.Selector.BaseSelectorService.ViewFilter(data,
                        string.Format(" ( CMXwColumnNo <> {0} or IsColumn = 0) and visible = 1 ", columnno));

                return data;
            }
        }

        /// <summary>
        /// Builds one hash in two steps: first the column's names from V_Bill_VchColumn, then its
        /// stored formula from BillFormula. The second query is keyed by the column name found by
        /// the first, not by the column number.
        /// </summary>
        IHashObject GetFormula(string vchtype, int columnno, int dataarea)
        {
            IHashObject data = new HashObject();

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@columnno", columnno);
				dbHelper.AddParameter("@dataarea", dataarea);
                DataTable dt = dbHelper.ExecuteSQL("select columnname, fieldname from V_Bill_VchColumn where vchtype = @vchtype and DataArea = @dataarea and CMXwColumnNo = @columnno");
                data = GetTableFirstRowToHashObject(dt);


                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@columnname", data.GetValue<string>("columnname"));
                dbHelper.AddParameter("@dataarea", dataarea);
                dt = dbHelper.ExecuteSQL(@"Select FormulaContent as formula, Calc From 
                                                   BillFormula                                                    
                                                    Where Vchtype = @vchtype and ColumNname = @columnname and DataArea = @dataarea");

                IHashObject aisSQ = GetTableFirstRowToHashObject(dt);
                data["formula"] = aisSQ.GetValue<string>("formula");
                // Calc is stored inverted: a stored 0 reads back as true and 1 as false. When
                // there is no formula row the default 1 applies, so calc comes out false.
                // SaveFormula writes the same encoding.
                data["calc"] = aisSQ.GetValue<int>("calc", 1) == 0;

                return data;
            }
        }

        /// <summary>
        /// Wraps DataTableFirstRowToObject so that a query with no rows yields an empty HashObject
        /// instead of null, letting callers read values without a null check.
        /// </summary>
        private IHashObject GetTableFirstRowToHashObject(DataTable table)
        {
            IHashObject result = DbHelper.DataTableFirstRowToObject(table);

            return result == null ? new HashObject() : result;
        }

        [WebMethod]
        public void SaveFormula(string vchtype, string ColumnName, string fieldname, int Columnno, int dataarea, string formulaText, bool aCalc)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Text that is blank or only whitespace removes the stored formula instead of
                // saving an empty one.
                if (formulaText.Trim() == string.Empty)
                {
                    dbHelper.AddParameter("@VchType", vchtype);
                    dbHelper.AddParameter("@nDataArea", dataarea);
                    dbHelper.AddParameter("@ColumnName", ColumnName);
                    dbHelper.ExecuteNonQueryProcedure("P_XIWA_DelBillFormula");
                }
                else
                {
                    // The unfiltered column list is used so FormulaCommon can resolve every column
                    // the text names, including columns hidden from the editor.
                    DataTable data = GetControlsList(vchtype, dataarea, Columnno, false);
                    // Encodes the flag the way GetFormula reads it back: true is stored as 0 and
                    // false as 1.
                    string calc = aCalc ? "0" : "1";

                    dbHelper.AddParameter("@VchType", vchtype);
                    dbHelper.AddParameter("@nDataArea", dataarea);
                    dbHelper.AddParameter("@ColumnName", ColumnName);
                    dbHelper.AddParameter("@FFieldName", fieldname);
                    dbHelper.AddParameter("@FormulaContent", formulaText);
                    // Both the translated formula and the detail XML are derived from formulaText
                    // against the same column list. FormulaContent keeps the text as typed, and
                    // that is what GetFormula shows again.
                    dbHelper.AddParameter("@Formula", FormulaCommon.GetFormula(formulaText, data, false));
                    dbHelper.AddParameter("@Calc", calc);
                    dbHelper.AddParameter("@FormulaType", 0);
                    dbHelper.AddParameter("@DetailXML", FormulaCommon.GetFormulaDetailXML(formulaText, data));
                    dbHelper.ExecuteNonQueryProcedure("P_XIWA_SaveBillFormula");    
                }
            }
        }
        /// <summary>
        /// 用于验证期初列是否存在公式,以便复制
        /// </summary>
        [WebMethod]
        public IHashObject OtherFormulaExist(string vchtype, string fieldname, string columnname, int dataarea)
        {
            // The first query needs the column to be displayed, writable and enabled in the bill.
            // When no row matches, CheckError gets a message naming the bill, and vchtype must
            // parse as an integer for that name lookup. The second query returns the first stored
            // formula text for the column, or an empty hash if there is none.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@columnname", columnname);
                dbHelper.AddParameter("@fieldname", fieldname);
                DataTable dt = dbHelper.ExecuteSQL(@"Select CMXwColumnNo from V_Bill_VchColumn where vchtype = @VchType 
                                    and display = 1 and columnname = @columnname and fieldname = @fieldname and readonly = 0 and enabled = 1");

                CommonFunc.CheckError(dt.Rows.Count == 0, "【{0}】没有【{1}】或该字段为只读，不能对其设置公式。", GlobalStaticParams.GetBillName(int.Parse(vchtype)), fieldname);
                string sql = @"Select b.FormulaContent From BillFormula b  
                                INNER JOIN V_Bill_VchColumn v ON b.Vchtype = v.vchtype AND   
                                b.DataArea = v.dataarea AND b.ColumnName = v.columnname
                                Where b.Vchtype = @VchType and b.ColumnName = @columnname and v.fieldname = @fieldname";

                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@columnname", columnname);
                dbHelper.AddParameter("@fieldname", fieldname);
                return GetTableFirstRowToHashObject(dbHelper.ExecuteSQL(sql));
            }
        }

        /// <summary>
        /// Returns the distinct data areas of the bill type that have tab config rows of type 1 or
        /// 2, as strings. SaveOtherVchtypeFormula parses each one back with int.Parse.
        /// </summary>
        private List<string> GetVchTypeDataAreas(string vchtype)
        {
            List<string> dataAreaList = new List<string>();

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                DataTable dt = dbHelper.ExecuteSQL("SELECT DISTINCT dataarea FROM V_Bill_VchTabConfig WHERE TabType in(1, 2) AND  vchtype = @vchtype");

                foreach (DataRow row in dt.Rows)
                {
                    dataAreaList.Add(row[0].ToString());
                }
            }

            return dataAreaList;
        }

        /// <summary>
        /// Verifies and saves the same formula in every data area of the bill type. Each area is
        /// verified with showError false and with the inverse of aCalc. A failing area is skipped
        /// and sets errMsg to a generic message; a passing area is saved and sets flag. Because
        /// errMsg is overwritten on each pass, the final check only reports when no area was saved
        /// and the last area failed. With areas 0 and 1, if 0 fails and 1 passes, nothing is
        /// reported; with no data areas, nothing is saved or reported.
        /// </summary>
        [WebMethod]
        public void SaveOtherVchtypeFormula(string vchtype, int dataarea, string fieldname, string ColumnName, int Columnno, string formulaText, bool aCalc)
        {
            List<string> dataareas = GetVchTypeDataAreas(vchtype);
            string errMsg = "";
            bool flag = false;
            foreach (string da in dataareas)
            {
                errMsg = VerifyFormula(vchtype, int.Parse(da), Columnno, fieldname, formulaText, !aCalc, false);
                if (!string.IsNullOrEmpty(errMsg))
                {
                    errMsg = string.Format(@"公式无法应用，可能是公式的某些变量在【{0}】中不存在。", GlobalStaticParams.GetBillName(int.Parse(vchtype)));
                }
                else
                {
                    string calc = aCalc ? "0" : "1";
                    // The column list comes from the area being saved, so each area is
                    // translated against its own columns.
                    DataTable data = GetControlsList(vchtype, int.Parse(da), Columnno, false);

                    // Each area's save starts from a fresh DbHelper, so parameters added for one
                    // area are not on the helper used for the next.
                    using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                    {
                        dbHelper.AddParameter("@VchType", vchtype);
                        dbHelper.AddParameter("@nDataArea", da);
                        dbHelper.AddParameter("@ColumnName", ColumnName);
                        dbHelper.AddParameter("@FFieldName", fieldname);
                        dbHelper.AddParameter("@FormulaContent", formulaText);
                        dbHelper.AddParameter("@Formula", FormulaCommon.GetFormula(formulaText, data, false));
                        dbHelper.AddParameter("@Calc", calc);
                        dbHelper.AddParameter("@FormulaType", 0);
                        dbHelper.AddParameter("@DetailXML", FormulaCommon.GetFormulaDetailXML(formulaText, data));
                        dbHelper.ExecuteNonQueryProcedure("P_XIWA_SaveBillFormula");
                        flag = true;
                    }
                }
            }
            CommonFunc.CheckError(!flag && !string.IsNullOrEmpty(errMsg), errMsg);
        }

        /// <summary>
        /// Checks formula text and returns the message from FormulaCommon.CheckFormula, or an
        /// earlier fixed message when aCalc is set and the text contains an apostrophe. The
        /// blank-text and self-reference checks do not depend on showError. The unknown-variable
        /// check and the final message go through CheckError only when showError is true; otherwise
        /// the caller gets the message text back.
        /// </summary>
        [WebMethod]
        public string VerifyFormula(string vchtype, int dataarea, int Columnno, string fieldname, string formulaText, bool aCalc,bool showError)
        {
            CommonFunc.CheckError(formulaText.Trim() == string.Empty,"公式内容为空。");
            DataTable data = GetControlsList(vchtype, dataarea, Columnno, false);
            List<string> Flist = FormulaCommon.GetFormulaList(formulaText);

            // A token equal to the column's own field name means the formula refers to the column
            // it is stored on.
            bool isTemp = Flist.Contains(fieldname);
            CommonFunc.CheckError(isTemp, "公式中的变量【{0}】设置错误，请不要手工录入公式本身字段。", fieldname);

            float tempFloat;
            if (aCalc)
            {
                // Apostrophes are rejected before the token loop, so the tokens placed inside the
                // quoted Select filter below come from text that has no apostrophe.
                if (formulaText.Contains("'"))
                {
                    CommonFunc.CheckError(showError, "公式中不能包含'。");  
                    
                    return "公式中不能包含'。";
                }

                foreach (string temp in Flist)
                {
                    // Operators, numbers and empty tokens are skipped, and every other token must
                    // equal a fieldname in the full column list. For example, in a+2*b only a and
                    // b are looked up.
                    if (!temp.In("+", "-", "*", "/", "(", ")") && !float.TryParse(temp, out tempFloat) &&
                        !string.IsNullOrEmpty(temp))//如果当前写的不是符号 且 浮点型 
                    {
                        DataRow[] rows = data.Select(string.Format("fieldname = '{0}'" ,temp));
                        CommonFunc.CheckError((rows == null || rows.Length==0) && showError, "公式中的变量【{0}】设置错误，请不要手工录入单据中没有的变量。", temp);
                    }
                }
            }

            string message = FormulaCommon.CheckFormula(formulaText, data, aCalc);
            CommonFunc.CheckError(showError && !string.IsNullOrEmpty(message), message);

            return message;
        }
    }
}
