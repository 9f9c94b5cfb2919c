/*
 * Lets a page view and save the calculation formula of one bill column. Initialize looks up the
 * column through V_Bill_VchColumn by bill type, column number and data area, and puts its field
 * and column names into the context. GetFormula reads the stored BillFormula rows for the same
 * three keys. The three save methods hand their arguments to stored procedures with @Calc and
 * @FormulaType fixed at 1; they differ in whether they pass a data area, the caller's bill type,
 * or bill type 0. OtherFormulaExist first checks that the bill type shows one of the listed
 * columns, then returns the existing formulas for a column name.
 */
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;



namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class DateIntervalFormulaService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Each missing page parameter defaults to 0.
            LoadColumnPro(PageParams.GetValue<int>("vchtype", 0), PageParams.GetValue<int>("columnno", 0), PageParams.GetValue<int>("dataarea", 0));
        }
        #region 加载列的属性
        private void LoadColumnPro(int vchtype, int columnno, int dataarea)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                //单据的VchType和对应的属性列VchType可能不一样
                db.AddParameter("@VchType", vchtype);
                db.AddParameter("@dataarea", dataarea);
                db.AddParameter("@columnno", columnno);
                DataTable table = db.ExecuteSQL(@"SELECT fieldname, columnname 
                        FROM V_Bill_VchColumn where Vchtype = @VchType AND CMXwColumnNo = @columnno and dataarea = @dataarea   ");
                // Only the first matching row is used. When none matches, both context values are
                // set to empty strings so the page always finds the keys.
                if (table.Rows.Count > 0)
                {
                    Context["FFieldName"] = table.Rows[0]["fieldname"].ToString();
                    // The column name is lower-cased for the page while the field name keeps its
                    // case.
                    Context["FColumnName"] = table.Rows[0]["columnname"].ToString().ToLower();
                }
                else 
                {
                    Context["FFieldName"] = "";
                    Context["FColumnName"] = "";
                }
            }
        }
        #endregion


        #region 获取方案

        [WebMethod, NeedSyncProxy]
        public DataTable GetFormula(int vchtype, int columnno, int dataarea)
        {

            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@VchType", vchtype);
                db.AddParameter("@dataarea", dataarea);
                db.AddParameter("@columnno", columnno);
                // The join matches BillFormula to the view on bill type, data area and column
                // name, so only formulas whose column maps to the requested column number come
                // back, with every BillFormula column.
                return db.ExecuteSQL(@"SELECT bf.* FROM BillFormula bf 
                                                INNER JOIN V_Bill_VchColumn vc ON bf.Vchtype = vc.vchtype AND 
                                                            bf.DataArea = vc.dataarea and bf.columnname = vc.columnname
                                                WHERE bf.Vchtype = @VchType AND vc.CMXwColumnNo = @columnno and bf.dataarea = @dataarea ");
            }
        }

        #endregion

        #region 保存计算公式
        [WebMethod]
        public void SaveFormula(int vchtype, string ColumnName, string fieldname, string FormulaContent, string formula, int dataarea, string DetailXML)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@VchType", vchtype);
                db.AddParameter("@nDataArea", dataarea);
                db.AddParameter("@ColumnName", ColumnName);
                db.AddParameter("@FFieldName", fieldname);
                db.AddParameter("@FormulaContent", FormulaContent);
                db.AddParameter("@Formula", formula);
                // Calc and FormulaType are always sent as 1 from this page; the caller only
                // chooses the column, the formula texts and the detail XML.
                db.AddParameter("@Calc", 1);
                db.AddParameter("@FormulaType", 1);
                db.AddParameter("@DetailXML", DetailXML);
                // Unlike the other two save methods, this one also passes the data area and field
                // name, and it uses P_XIWA_SaveBillFormula.
                db.ExecuteNonQueryProcedure("P_XIWA_SaveBillFormula");

            }
        }
        #endregion

        #region 保存其它公式方案
        [WebMethod]
        public void SaveOtherFormula(int vchtype, string ColumnName, string FormulaContent, string formula, string DetailXML)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@VchType", vchtype);
                db.AddParameter("@ColumnName", ColumnName);
                db.AddParameter("@FormulaContent", FormulaContent);
                db.AddParameter("@Formula", formula);
                db.AddParameter("@Calc", 1);
                db.AddParameter("@FormulaType", 1);
                db.AddParameter("@DetailXML", DetailXML);
                // Shares P_XIWA_SaveAsAllBillFormula with SaveAllVchtypeFormula; the only
                // difference is that the caller's bill type is passed instead of 0.
                db.ExecuteNonQueryProcedure("P_XIWA_SaveAsAllBillFormula");
            }
        }
        #endregion

        #region 保存所有单据的方案
        [WebMethod]
        public void SaveAllVchtypeFormula(string ColumnName, string FormulaContent, string formula, string DetailXML)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Bill type 0 is what this method sends for the all-bills case.
                db.AddParameter("@VchType", 0);
                db.AddParameter("@ColumnName", ColumnName);
                db.AddParameter("@FormulaContent", FormulaContent);
                db.AddParameter("@Formula", formula);
                db.AddParameter("@Calc", 1);
                db.AddParameter("@FormulaType", 1);
                db.AddParameter("@DetailXML", DetailXML);
                db.ExecuteNonQueryProcedure("P_XIWA_SaveAsAllBillFormula");
            }
        }
        #endregion

        #region 如果除了参照，公式已经存在，返回公式
        /// <summary>
        /// 如果除了参照，公式已经存在，返回公式
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="columnname"></param>
        /// <param name="dataarea"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable OtherFormulaExist(string vchtype, string columnname, int dataarea)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string strSql = @"Select CMXwColumnNo from V_Bill_VchColumn where vchtype = @VchType 
                                    and display = 1 and CMXwColumnNo in(111,112,113,117)";
                db.AddParameter("@VchType", vchtype);
                // One displayed column whose number is in the listed set is enough; the first row
                // found is used only for the null check.
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(db, strSql);
                // vchtype is parsed with int.Parse while the arguments are built, so a non-numeric
                // vchtype throws a FormatException whether or not a row was found.
                CommonFunc.CheckError(dr == null, "【{0}】没有【日期间隔】所需的自由项，不能对其设置公式。", GlobalStaticParams.GetBillName(int.Parse(vchtype)));
                strSql = @"Select * From BillFormula Where Vchtype = @VchType and ColumnName = @columnname";

                db.AddParameter("@VchType", vchtype);
                db.AddParameter("@columnname", columnname);
                // Returns every BillFormula row for the bill type and column name, with no
                // data-area filter; an empty table means no formula exists yet.
                return db.ExecuteSQL(strSql);
            }
        }
        #endregion

    }
}
