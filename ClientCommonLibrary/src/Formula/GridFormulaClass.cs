/*
 * Recalculates formula-driven user-defined columns in one row of a bill grid, either after a
 * single column changes or as a full or empty-only pass. CalcGridColumn is the entry point. It
 * loads the bill header values into a lookup, then takes one of two routes. The first follows the
 * changed column through Grid.ColumnAffectFormulaColumnDic (EnteringColumn, CurrChangeColumn,
 * SetCalcColumnList, IsGridSelfCalcColumn) to collect its dependent columns. The second walks a
 * fixed list of columns (CalcAllFreeDom). Collected columns are de-duplicated and evaluated by
 * CalcFormula, which substitutes row values into the formula text through FormatFormula and writes
 * results back with Grid.ModifyRowData. The instance's lists and dictionaries are scratch state
 * for one calculation, emptied by ClearAllData, and the grid's CMFreeDomCalcModified flag is off
 * while a calculation runs, so nested calls return at once.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace ClientCommonLibrary.Formula
{
    /// <summary>
    /// 网格公式处理类
    /// </summary>
    public class GridFormulaClass
    {
        /// <summary>
        /// Union of the members of every self-calculation group reached during the current
        /// calculation. IsGridSelfCalcColumn fills it, and SetCalcColumnList treats reaching one of
        /// these columns again as a loop once more than one column has triggered a group.
        /// </summary>
        private readonly List<string> GridSelfCalcColumnList = new List<string>();

        //  已经计算过的字段
        private readonly List<string> HasCalcColumnList = new List<string>();

        //  其他关联字段数据，
        //  就是计算列公式会引用到单据上面的其他数据
        private readonly Dictionary<string, string> OtherAffectData = new Dictionary<string, string>();
        /// <summary>
        /// Captions for the header values held in OtherAffectData. They are used only to name
        /// header entries in the loop path text that SetCalcColumnList builds.
        /// </summary>
        private readonly Dictionary<string, string> OtherAffectCaption = new Dictionary<string, string>();
        //  公式计算对象
        private readonly Function formcal = new Function();
        /// <summary>
        /// vchtype and billType are passed to HookObject.HookBillFormulaTakeOverControl together
        /// with the grid and a column name. That call decides per column whether the hook takes
        /// over formula handling.
        /// </summary>
        private int vchtype; //  单据类型
        private int billType; //  单据类别，

        //  重复列，可能存在重复的需要重新计算的列
        private readonly List<string> AllCalcColumnListCanRepeat = new List<string>();
        //  去掉重复字段后的需要计算的字段，字段计算时通过此变量循环计算
        private readonly List<string> AllRealCalcColumnList = new List<string>();

        //  发生自身关联的计算字段，比如数量变化和金额变化就是自身关联
        private readonly List<string> EffectSelfCalcField = new List<string>();

        //  对应计算网格对象
        private CMXWGrid Grid;
        /// <summary>
        /// Grids whose CMFreeDomCalcModified flag is switched back on when a loop is reported. The
        /// constructor does not add the primary grid here; only AddAllCalcGrid fills this list.
        /// </summary>
        private readonly List<CMXWGrid> AllBillGrid = new List<CMXWGrid>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="vchtype"> 单据类型 </param>
        /// <param name="billType"> 单据类型 </param>
        /// <param name="AGrid"></param>
        public GridFormulaClass(int vchtype, int billType, CMXWGrid AGrid)
        {
            // The grid may be null. In that case CalcGridColumn returns at its first check and
            // nothing is calculated.
            this.vchtype = vchtype;
            this.billType = billType;
            Grid = AGrid;
        }

        /// <summary>
        /// 网格编辑后调用
        /// </summary>
        /// <param name="AColumnName">发生变化的列，如freedom01,freedom02,freedom03</param>
        /// <param name="ARow">发生变化的行</param>
        /// <param name="FOtherData"> 单据上面本身的一些数据内容，如：表头自定义项 </param>
        /// <param name="ACalcAllFreeDom">计算临时自定义项内容，如数量*重量 </param>
        /// <param name="ACalcEmptyFreeDom"> 只计算临时自定义项的值为空的字段的值 </param>
        public void CalcGridColumn(string AColumnName, int ARow, TOtherData FOtherData, bool ACalcAllFreeDom,
            bool ACalcEmptyFreeDom)
        {
            // Every guard below returns before ClearAllData, so a rejected call leaves any state
            // of a running calculation untouched.
            if (Grid == null) return;
            // EnteringColumn and CalcAllFreeDom turn this flag off while they work. A nested call,
            // such as one caused by CalcOneRow editing the row, therefore stops here instead of
            // wiping the running calculation's lists.
            if (!Grid.CMFreeDomCalcModified) return;
            // The column name matters only in single-column mode. It is trimmed and lower-cased so
            // that it matches the keys of the grid's formula dictionaries, and a blank name ends
            // the call.
            if (!ACalcAllFreeDom && !ACalcEmptyFreeDom)
            {
                if (string.IsNullOrEmpty(AColumnName)) return;
                AColumnName = AColumnName.Trim().ToLower();
                if (string.IsNullOrEmpty(AColumnName)) return;
            }
            // Valid rows run from 0 to RecordCount - 1. With RecordCount 0 every row is rejected.
            if (ARow < 0 || ARow > Grid.RecordCount - 1) return;
            // The clear must come before the AddOtherData calls. AddOtherData keeps the first
            // value stored for a key, so leftovers from a previous call would otherwise hide the
            // new header values.
            ClearAllData();
            //  先进行字段赋值，用于后续的公式计算
            AddOtherData("titleuserdefined01", FOtherData.TitleUserDefined01, FOtherData.TitleUserDefined01Caption);
            AddOtherData("titleuserdefined02", FOtherData.TitleUserDefined02, FOtherData.TitleUserDefined02Caption);
            AddOtherData("titleuserdefined03", FOtherData.TitleUserDefined03, FOtherData.TitleUserDefined03Caption);
            AddOtherData("titleuserdefined04", FOtherData.TitleUserDefined04, FOtherData.TitleUserDefined04Caption);
            AddOtherData("titleuserdefined05", FOtherData.TitleUserDefined05, FOtherData.TitleUserDefined05Caption);
            AddOtherData("titleuserdefined06", FOtherData.TitleUserDefined06, FOtherData.TitleUserDefined06Caption);
            AddOtherData("titleuserdefined07", FOtherData.TitleUserDefined07, FOtherData.TitleUserDefined07Caption);
            AddOtherData("titleuserdefined08", FOtherData.TitleUserDefined08, FOtherData.TitleUserDefined08Caption);
            AddOtherData("titleuserdefined09", FOtherData.TitleUserDefined09, FOtherData.TitleUserDefined09Caption);
            AddOtherData("titleuserdefined10", FOtherData.TitleUserDefined10, FOtherData.TitleUserDefined10Caption);
            AddOtherData("titleuserdefined11", FOtherData.TitleUserDefined11, FOtherData.TitleUserDefined11Caption);
            AddOtherData("titleuserdefined12", FOtherData.TitleUserDefined12, FOtherData.TitleUserDefined12Caption);
            AddOtherData("titleuserdefined13", FOtherData.TitleUserDefined13, FOtherData.TitleUserDefined13Caption);
            AddOtherData("titleuserdefined14", FOtherData.TitleUserDefined14, FOtherData.TitleUserDefined14Caption);
            AddOtherData("titleuserdefined15", FOtherData.TitleUserDefined15, FOtherData.TitleUserDefined15Caption);
            AddOtherData("titleuserdefined16", FOtherData.TitleUserDefined16, FOtherData.TitleUserDefined16Caption);
            // ACalcAllFreeDom or ACalcEmptyFreeDom runs the fixed-order recalculation. Otherwise only the changed
            // column and its dependents are followed.
            if (ACalcAllFreeDom || ACalcEmptyFreeDom)
                CalcAllFreeDom(ARow, ACalcEmptyFreeDom);
            else
                EnteringColumn(AColumnName, ARow);
        }


        /// <summary>
        /// 添加关联计算网格
        /// </summary>
        /// <param name="AGrid"></param>
        public void AddAllCalcGrid(CMXWGrid AGrid)
        {
            // Null grids are skipped. The list is read only by ReSetGridCalcSign.
            if (AGrid != null)
                AllBillGrid.Add(AGrid);
        }

        /// <summary>
        /// 重新设置计算标志
        /// </summary>
        void ReSetGridCalcSign()
        {
            // Runs just before a loop error is reported. It switches the flag back on, because
            // EnteringColumn turned it off and would otherwise leave the grid unable to calculate
            // again.
            for (int i = 0; i < AllBillGrid.Count; i++)
            {
                if (AllBillGrid[i] != null &&
                    AllBillGrid[i] != null)
                    AllBillGrid[i].CMFreeDomCalcModified = true;
            }
        }


        /// <summary>
        /// 是不是数字字段，如单价、金额、数量等都是
        /// </summary>
        /// <param name="AColumnName"></param>
        /// <returns></returns>
        bool IsNumFieldList(string AColumnName)
        {
            // True for NumberColumn and its subclasses. A missing column comes back null, and the
            // is test turns that into false.
            var Column = Grid.FindColumn(AColumnName);
            return Column is NumberColumn;
        }

        /// <summary>
        /// 格式化计算公式
        /// </summary>
        /// <param name="AColumnName">计算字段,如freedom01,freedom02</param>
        /// <param name="ARow"> 当前行 </param>
        /// <param name="takeOverControl"> 控制公式的计算方式 </param>
        /// <param name="AFormulaType">传入和传出的参数，公式类型</param>
        /// <param name="AIsCalc">公式计算出来的类型，有2种：1为整数，2为小数</param>
        /// <param name="ADigit"></param>
        /// <param name="ANumColumn"></param>
        /// <param name="AExpression">自定义项公式的原本表达式</param>
        /// <param name="AFormatExpression">是不是格式化公式,有的情况下只是需要计算量公式的原始表达式，此时就不能格式化</param>
        /// <returns>格式化后的公式字符串</returns>
        string FormatFormula(string AColumnName, int ARow, bool takeOverControl, ref int AFormulaType, ref bool AIsCalc,
            ref int ADigit, ref bool ANumColumn, ref string AExpression, bool AFormatExpression = true)
        {
            // Looks up the column's formula, reports its type, integer flag and digits through the
            // ref parameters, and optionally replaces each referenced field name with the row's
            // current value. It returns an empty string when the column has no formula.
            string sValue = "";
            string Expression = "";
            // Reset first, so a caller sees an empty AExpression when no formula exists and can
            // stop. CalcFormula and SetCalcColumnList both rely on this.
            AExpression = "";

            TFormulaInfo FormData;
            // An entry that is present but null counts as no formula.
            if (Grid.FormulaColumnDic.TryGetValue(AColumnName, out FormData) && FormData != null)
            {
                Expression = FormData.Formula;
                AExpression = FormData.Formula.Trim();
                AFormulaType = FormData.FormulaType;
                // For date-offset types 2 to 6, the minus signs are swapped to '~' before values
                // are substituted. Only the formula's own operators become '~', while substituted
                // yyyy-MM-dd dates keep their hyphens, and CalcFormula later splits on '~'.
                AIsCalc = FormData.IsCalc;
                //  日期相加类的公式
                if (AFormulaType.In(new[] {2, 3, 4, 5, 6}))
                    Expression = Expression.Replace("-", "~");
                var Column = Grid.FindColumn(AColumnName);
                // Plain number columns round to their own DecimalScale. Expression-number columns
                // and non-numeric columns use the digit count stored with the formula.
                if (IsNumFieldList(AColumnName) && !(Column is CMXWExpressionNumberColumn))
                {
                    ANumColumn = true;
                    ADigit = (Column as NumberColumn).DecimalScale;
                }
                else
                {
                    ANumColumn = false;
                    ADigit = FormData.Digit;
                }

                //  如果需要格式化公式表达式
                if (AFormatExpression)
                {
                    // The row data is read once here and used for every reference in the loop.
                    var RowData = Grid.CMGetRowData(ARow);
                    for (int i = 0; i <= FormData.FormulaColumnList.Count - 1; i++)
                    {
                        Column = Grid.FindColumn(FormData.FormulaColumnList[i]);
                        // Unless the hook has taken over, a referenced column that has ReplaceText
                        // contributes 0 instead of its row value.
                        if (Column != null && !takeOverControl && !string.IsNullOrEmpty(Column.ReplaceText))
                            sValue = "0";
                        else
                        {
                            // Value source by column kind: drop-downs give their list item text,
                            // dates are normalised to yyyy-MM-dd, numbers are parsed and rendered
                            // at the column's scale, and other columns give raw text. A name not
                            // found in the grid or row comes from the header values, or becomes
                            // empty.
                            if (Column != null && RowData.ContainsKey(Column.DataField))
                            {
                                if (Column is DropDownColumn)
                                    sValue = ((DropDownColumn) Column).GetListItemText(RowData[Column.DataField]);
                                else if (Column is DateColumn)
                                {
                                    sValue = RowData.GetValue<string>(Column.DataField);
                                    // A blank or whitespace-only date is passed through unchanged
                                    // rather than parsed.
                                    if (!string.IsNullOrEmpty(sValue) && !string.IsNullOrEmpty(sValue.Trim()))
                                        sValue = AppUtils.ToDateTime(sValue).ToString("yyyy-MM-dd");
                                }
                                else if (Column is NumberColumn)
                                {
                                    sValue = RowData.GetValue<string>(Column.DataField);
                                    var Digit = ((NumberColumn) Column).DecimalScale;
                                    // For example, the text "3.456" in a column with scale 2 is
                                    // parsed with digit count 2 before being turned back into
                                    // text, so the formula sees the parsed number and not the raw
                                    // string.
                                    sValue = Func.StringToDouble(sValue, Digit).ToString();
                                }
                                else
                                    sValue = RowData.GetValue<string>(Column.DataField);
                            }
                            else if (!OtherAffectData.TryGetValue(FormData.FormulaColumnList[i], out sValue)) 
                                sValue = ""; //  可能数据源已经不存在该字段了
                        }
                        //  如果是加法公式,则“”为0
                        if (AFormulaType == 0 && FormData.IsCalc && string.IsNullOrEmpty(sValue))
                            sValue = "0";
                        // String.Replace substitutes every occurrence of the field name in the
                        // formula, and references are handled in FormulaColumnList order.
                        Expression = Expression.Replace(FormData.FormulaColumnList[i], sValue);
                    }
                }
            }
            //  整数公式返回值
            if (AIsCalc) Expression = Expression.Replace("--", "+");
            // For integer formulas, the '--' to '+' swap above cleans up substituted negatives.
            // For example, formula a-b with b = -3 and a = 5 becomes "5--3" and then "5+3".
            return Expression;
        }

        /// <summary>
        /// 列是否可以编辑，
        /// 根据当前列单据定义和单据编辑参数的定义判断
        /// </summary>
        /// <param name="column"> 列 </param>
        /// <param name="ARow"> 行 </param>
        /// <returns></returns>
        bool CellCanModify(Column column, int ARow)
        {
            // A read-only grid or column blocks the write. Otherwise the bill form's action
            // decides per cell, given the column, the row index and the row data.
            if (Grid.IsReadOnly || column.IsReadOnly) return false;
            var Action = Grid.Form.Action as BillForm;
            return Action.ColumnCanModify(column, ARow, Grid.GetRowData(ARow));
        }

        /// <summary>
        /// 计算指定的行数据
        /// </summary>
        /// <param name="nRow"> 行数 </param>
        /// <param name="column"> 列 </param>
        /// <param name="e">
        /// 列改变事件带参数
        /// 包括： Column 列名，OldData 改变默认值，NewData 新值，Row 行号
        /// </param>
        /// <param name="oldData"> 未变值前行数据 </param>
        protected virtual void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            //  加多接口
            if (Grid.Form.Action is BillFillFuncs)
                ((BillFillFuncs) Grid.Form.Action).CalcOneRow(nRow, column, e, oldData);
            else
                Bills.BillsCalc.BillCalc.CalcBillRow(nRow, column, e, oldData);
        }

        /// <summary>
        /// 获取由表达式得到的表达式的值
        /// </summary>
        /// <param name="formula"> value </param>
        /// <param name="IsError"> 是否有错 </param>
        /// <param name="rMax"> 数值以最大值处理，（设为最大）,解决数值在计算时放大超过最大值 </param>
        /// <returns></returns>
        string GetFormulaValue(string formula, ref bool IsError, bool rMax)
        {
            // Runs the expression through the shared evaluator, then copies its IsError state to
            // the caller. That state must be read right after Eval, before the next evaluation
            // changes it.
            string sRet = formcal.Eval(formula, rMax);
            IsError = formcal.IsError;
            return sRet;
        }

        /// <summary>
        /// 表达式通过计算得到具体值
        /// </summary>
        /// <param name="AColumnName">计算字段,如freedom01,freedom02</param>
        /// <param name="ARow"> 当前行 </param>
        /// <returns></returns>
        bool CalcFormula(string AColumnName, int ARow)
        {
            // Evaluates one column's formula against one row and writes the result into the row.
            // It returns false when the column, its formula or the result is rejected.
            if (string.IsNullOrEmpty(AColumnName)) return false;
            AColumnName = AColumnName.Trim();
            if (string.IsNullOrEmpty(AColumnName)) return false;
            // A formula may name a column that the grid no longer has; that case is simply
            // skipped.
            var Column = Grid.FindColumn(AColumnName);
            if (Column == null) return false; //  说明该列不存在

            //  如果公式中已经存在修改方法的钩子，则以钩子处理为主
            bool takeOverControl = HookObject.HookBillFormulaTakeOverControl(vchtype, billType, Grid, AColumnName);
            // The column named freedomdatedif is always calculated, even when the cell cannot be
            // edited.
            if (!takeOverControl && !AColumnName.Equals("freedomdatedif") && !CellCanModify(Column, ARow)) return false;
            // These defaults are only used when FormatFormula finds no formula. In that case
            // Expression stays empty and the method returns on the next check.
            int AFormulaType = 0;
            bool AIsCalc = true;
            bool IsNumColumn = true;
            int ADigit = 2;
            //  整理出来的公式字符串  
            string Expression = "";
            // The substituted text is held in expr, while Expression receives the raw formula and
            // serves only to test whether a formula exists.
            string expr = FormatFormula(AColumnName, ARow, takeOverControl, ref AFormulaType, ref AIsCalc, ref ADigit,
                ref IsNumColumn, ref Expression, true).Trim();
            if (string.IsNullOrEmpty(Expression)) return false;
            // Substituted expressions longer than 3000 characters are not evaluated.
            if (expr.Length > 3000) return false;

            // This is the row object that every branch below changes and writes back through
            // ModifyRowData.
            var RowData = Grid.CMGetRowData(ARow);
            bool lerror;
            string sRet;
            double dVal;
            NumberColumn ACol;
            IHashObject OldRow;
            object OldContent;
            ColumnChangeEventArgs e;
            string[] arr;
            string startColValue, endColValue;
            DateTime startColDate, endColDate;
            int oldAFomulaType;
            bool isMinus;
            int PlusPos, MinsPos;
            bool isStartDate, isEndDate;
            //  根据不同类型，以不同方式计算表达式
            //  加法公式,整平公式
            if (AFormulaType == 0)
            {
                // Integer (calculated) formulas are evaluated numerically. The others copy the
                // substituted text into the column as it stands.
                if (AIsCalc)
                {
                    //  整数计算
                    //  如果包含--的符号，去掉包含无效
                    if (expr.Contains("--") || expr.Contains("/*") || expr.Contains("*/")) return false;
                    // The expression is rejected if it still contains comment markers or any of
                    // these characters, so only plain arithmetic reaches the evaluator.
                    if (expr.Contains("%") || expr.Contains("&") || expr.Contains("^") || expr.Contains("|") ||
                        expr.Contains(",") || expr.Contains("~") || expr.Contains("'"))
                        return false;
                    lerror = false;
                    sRet = GetFormulaValue(expr, ref lerror, takeOverControl);
                    //  计算错误
                    if (lerror) return false;
                    // An evaluator error stops here, and the column keeps its previous value.
                    dVal = Func.StringToDouble(sRet, 20);
                    // A number column gets bounds checks and a full bill-row recalculation. A text
                    // column just receives the formatted number.
                    if (IsNumColumn)
                    {
                        //  判断计算结果值是否超过自定义项设置值的范围
                        ACol = Column as NumberColumn;
                        // A bound of 0 counts as no bound. For example, with MaxValue 100 a result
                        // of 120 is stored as 100, while with MaxValue 0 it stays 120.
                        if (ACol.MaxValue != null && AppUtils.ToDouble(ACol.MaxValue) != 0 &&
                            dVal > AppUtils.ToDouble(ACol.MaxValue))
                            dVal = AppUtils.ToDouble(ACol.MaxValue);
                        // The same zero-means-unset rule applies to the lower bound.
                        if (ACol.MinValue != null && AppUtils.ToDouble(ACol.MinValue) != 0 &&
                            dVal < AppUtils.ToDouble(ACol.MinValue))
                            dVal = AppUtils.ToDouble(ACol.MinValue);
                        //  如果计算得到的值是0，则直接则设为自定义项定义的默认值
                        if (ACol.NumberType == NumberType.GreaterThanOrEqualtoZero && dVal <= 0 &&
                            ACol.DefaultValue > 0)
                            dVal = ACol.DefaultValue;

                        // The row is cloned before the write so that it can be restored if the row
                        // recalculation cancels.
                        OldRow = RowData.Clone();
                        OldContent = RowData.GetValue<double>(AColumnName);
                        RowData[AColumnName] = Func.FormatFloat(dVal, ADigit);
                        e = new ColumnChangeEventArgs(RowData, ARow, Column, RowData[AColumnName], OldContent);
                        // The row is written first, so CalcOneRow sees the new value. e carries
                        // both the new value and the old one.
                        Grid.ModifyRowData(ARow, RowData, true);
                        CalcOneRow(ARow, Column, e, OldRow);
                        // If the bill recalculation sets Cancel, the whole row is restored from
                        // the clone and the formula result is dropped.
                        if (e.Cancel)
                        {
                            Grid.ModifyRowData(ARow, OldRow, true);
                            return false;
                        }
                    }
                    else
                    {
                        // In a text column a result of 0 is stored as an empty string rather than
                        // "0".
                        if (dVal == 0)
                            RowData[AColumnName] = "";
                        else
                            RowData[AColumnName] = Func.FormatFloat(dVal, ADigit).ToString();
                        Grid.ModifyRowData(ARow, RowData, true);
                    }
                }
                else
                {
                    // Non-calculated formulas store the substituted text itself, for example
                    // joined field values.
                    RowData[AColumnName] = expr;
                    Grid.ModifyRowData(ARow, RowData, true);
                }
            }
                //  时间相减计算天数
            else if (AFormulaType == 1)
            {
                try
                {
                    // The substituted formula is expected to hold two values separated by ';'. The
                    // stored result is the absolute number of whole days between them, so the
                    // order of the two dates does not matter.
                    arr = expr.Split(';');
                    if (arr.Length < 2) return false;
                    startColValue = arr[0];
                    endColValue = arr[1];
                    // If either side is not a legal date, 0 is stored. Any exception in this
                    // branch is swallowed, and the method still returns true.
                    if (AppUtils.IsLegalDate(startColValue) && AppUtils.IsLegalDate(endColValue))
                    {
                        startColDate = AppUtils.ToDateTime(startColValue);
                        endColDate = AppUtils.ToDateTime(endColValue);
                        RowData[AColumnName] = Math.Abs(startColDate.Subtract(endColDate).Days);
                    }
                    else RowData[AColumnName] = "0";
                    Grid.ModifyRowData(ARow, RowData, true);
                }
                catch
                {
                }
            }
            else if (AFormulaType.In(new[] {2, 3, 4, 5, 6}))
            {
                // Date-offset formulas: one side of a single + or ~ is a date, and the other side
                // is a numeric amount added to it.
                try
                {
                    // The original type is kept because type 6 is rewritten below into types 2 to
                    // 5, yet still needs its one-day adjustment and its zero check.
                    oldAFomulaType = AFormulaType;
                    // For type 6 the unit word in the expression chooses the branch below: the
                    // types add days, weeks (days times 7), months or years. The word is then
                    // removed, and an expression with none of the four words is rejected.
                    if (AFormulaType == 6)
                    {
                        if (expr.Contains("天"))
                        {
                            AFormulaType = 2;
                            expr = expr.Replace("天", "");
                        }
                        else if (expr.Contains("周"))
                        {
                            AFormulaType = 3;
                            expr = expr.Replace("周", "");
                        }
                        else if (expr.Contains("个月"))
                        {
                            AFormulaType = 4;
                            expr = expr.Replace("个月", "");
                        }
                        else if (expr.Contains("年"))
                        {
                            AFormulaType = 5;
                            expr = expr.Replace("年", "");
                        }
                        else return false;
                    }
                    //  去掉别字符 “ ”
                    expr = expr.Replace(" ", "");
                    //  加减转换
                    expr = expr.Replace("++", "+");
                    // Sign pairs are collapsed so that one operator is left between the two sides.
                    // For example, "D+~5" becomes "D~5" and "D~~5" becomes "D+5".
                    expr = expr.Replace("~~", "+");
                    expr = expr.Replace("+~", "~");
                    expr = expr.Replace("~+", "~");
                    isMinus = false;
                    startColValue = "";
                    endColValue = "";
                    sRet = "";
                    // The split happens at whichever of '+' or '~' comes first. A date's own
                    // hyphens were not turned into '~', so they never count as operators.
                    PlusPos = expr.IndexOf("+", 0);
                    MinsPos = expr.IndexOf("~", 0);
                    //  先查出+字符，如果没有再查出~字符
                    if (PlusPos >= 0 && (PlusPos < MinsPos || MinsPos < 0))
                    {
                        // For example, "D+10" gives the start "D" and the end "10".
                        startColValue = expr.Substring(0, PlusPos);
                        endColValue = expr.Substring(PlusPos + 1, expr.Length - (PlusPos + 1));
                    }
                    else if (MinsPos >= 0)
                    {
                        // For example, "D~3" gives the start "D", the end "3" and isMinus true.
                        startColValue = expr.Substring(0, MinsPos);
                        endColValue = expr.Substring(MinsPos + 1, expr.Length - (MinsPos + 1));
                        isMinus = true;
                    }
                    else return false;
                    // Exactly one side must be a legal date. If both sides or neither side are
                    // dates, the formula is rejected further down.
                    isStartDate = AppUtils.IsLegalDate(startColValue);
                    isEndDate = AppUtils.IsLegalDate(endColValue);
                    if (isStartDate && !isEndDate) //  说明前面是日期，后面是数字
                    {
                        // The numeric side may itself be arithmetic. Its '~' signs are turned back
                        // into '-' for the evaluator, so "D+5~2" adds 3.
                        endColValue = endColValue.Replace("~", "-");
                        // A subtraction is applied by evaluating "0-" in front of the amount. For
                        // example, "D~3" becomes the amount -3, which moves the date 3 units
                        // earlier.
                        endColValue = isMinus ? "0-" + endColValue : endColValue;
                        lerror = false;
                        endColValue = GetFormulaValue(endColValue, ref lerror, false);
                        //  计算错误
                        if (lerror) return false;
                        try
                        {
                            // For type 6, an amount of zero leaves the column unchanged.
                            if (oldAFomulaType == 6 && AppUtils.ToInt32(endColValue) == 0)
                                return false;
                            // The amount is converted to an integer before it is applied, so
                            // fractional amounts do not count as partial days, months or years.
                            if (AFormulaType == 2)
                            {
                                startColDate = AppUtils.ToDateTime(startColValue);
                                startColDate = startColDate.AddDays(AppUtils.ToDouble(AppUtils.ToInt32(endColValue)));
                                sRet = startColDate.ToString("yyyy-MM-dd");
                            }
                            else if (AFormulaType == 3)
                            {
                                startColDate = AppUtils.ToDateTime(startColValue);
                                startColDate =
                                    startColDate.AddDays(AppUtils.ToDouble(AppUtils.ToInt32(endColValue)*7));
                                sRet = startColDate.ToString("yyyy-MM-dd");
                            }
                            else if (AFormulaType == 4)
                            {
                                startColDate = AppUtils.ToDateTime(startColValue);
                                startColDate = startColDate.AddMonths(AppUtils.ToInt32(endColValue));
                                sRet = startColDate.ToString("yyyy-MM-dd");
                            }
                            else if (AFormulaType == 5)
                            {
                                startColDate = AppUtils.ToDateTime(startColValue);
                                startColDate = startColDate.AddYears(AppUtils.ToInt32(endColValue));
                                sRet = startColDate.ToString("yyyy-MM-dd");
                            }
                            //  加减增减一天
                            if (oldAFomulaType == 6)
                            {
                                // Type 6 then moves the result one day back for an addition, and
                                // one day forward for a subtraction. For example, D plus 10 with
                                // the day unit gives 10 days after D, then 9 days after D.
                                startColDate = AppUtils.ToDateTime(sRet);
                                startColDate = startColDate.AddDays(AppUtils.ToDouble(isMinus ? 1 : -1));
                                sRet = startColDate.ToString("yyyy-MM-dd");
                            }
                        }
                        catch
                        {
                            return false;
                        }
                        //  修改列内容
                        RowData[AColumnName] = sRet;
                        // The result is always written as yyyy-MM-dd text.
                        Grid.ModifyRowData(ARow, RowData, true);
                    }
                    else if (!isStartDate && isEndDate) //  说明后是日期，前面是数字
                    {
                        //  进行替换
                        startColValue = startColValue.Replace("~", "-");
                        // This is the mirror case, with the amount on the left and the date on the
                        // right. A leading subtraction such as "5~D" still gives the amount -5
                        // added to D.
                        startColValue = isMinus ? "0-" + startColValue : startColValue;
                        lerror = false;
                        startColValue = GetFormulaValue(startColValue, ref lerror, false);
                        //  计算错误
                        if (lerror) return false;
                        try
                        {
                            // The same zero check, unit handling and one-day adjustment as the
                            // left-date case follow, using endColValue as the date.
                            if (oldAFomulaType == 6 && AppUtils.ToInt32(startColValue) == 0)
                                return false;
                            if (AFormulaType == 2)
                            {
                                startColDate = AppUtils.ToDateTime(endColValue);
                                startColDate = startColDate.AddDays(AppUtils.ToDouble(AppUtils.ToInt32(startColValue)));
                                sRet = startColDate.ToString("yyyy-MM-dd");
                            }
                            else if (AFormulaType == 3)
                            {
                                startColDate = AppUtils.ToDateTime(endColValue);
                                startColDate =
                                    startColDate.AddDays(AppUtils.ToDouble(AppUtils.ToInt32(startColValue)*7));
                                sRet = startColDate.ToString("yyyy-MM-dd");
                            }
                            else if (AFormulaType == 4)
                            {
                                startColDate = AppUtils.ToDateTime(endColValue);
                                startColDate = startColDate.AddMonths(AppUtils.ToInt32(startColValue));
                                sRet = startColDate.ToString("yyyy-MM-dd");
                            }
                            else if (AFormulaType == 5)
                            {
                                startColDate = AppUtils.ToDateTime(endColValue);
                                startColDate = startColDate.AddYears(AppUtils.ToInt32(startColValue));
                                sRet = startColDate.ToString("yyyy-MM-dd");
                            }
                            //  加减增减一天
                            if (oldAFomulaType == 6)
                            {
                                startColDate = AppUtils.ToDateTime(sRet);
                                startColDate = startColDate.AddDays(AppUtils.ToDouble(isMinus ? 1 : -1));
                                sRet = startColDate.ToString("yyyy-MM-dd");
                            }
                        }
                        catch
                        {
                            return false;
                        }
                        //  修改列内容
                        RowData[AColumnName] = sRet;
                        Grid.ModifyRowData(ARow, RowData, true);
                    }
                    else return false;
                }
                catch
                {
                }
            }
            else return false;
            // Reached after a write, and also after an exception was swallowed in the type 1 to 6
            // branches.
            return true;
        }

        /// <summary>
        /// 将影响的公式放到参加计算的字段集合里面
        /// </summary>
        /// <param name="AColumnName">计算字段,如freedom01,freedom02</param>
        /// <param name="ARow"> 当前行 </param>
        /// <param name="ALeveal"> 当前计算所处的级别 </param>
        /// <returns></returns>
        bool SetCalcColumnList(string AColumnName, int ARow, int ALeveal)
        {
            // Records AColumnName as a column to recalculate at depth ALeveal, checks for loops,
            // and then descends into the columns its formula affects.
            if (string.IsNullOrEmpty(AColumnName)) return false;
            AColumnName = AColumnName.Trim();
            if (string.IsNullOrEmpty(AColumnName)) return false;
            // Both the hook takeover and the editability check (freedomdatedif exempt) then apply
            // exactly as in CalcFormula, so a column that CalcFormula would skip is never queued.
            var Column = Grid.FindColumn(AColumnName);
            //  如果列数量据源时不存在的，此时不能进行计算
            if (Column == null) return false; //  说明该列不存在

            //  判断是否定义了钩子，如果有，则按照钩子定义则计算其中的关系
            bool takeOverControl = HookObject.HookBillFormulaTakeOverControl(vchtype, billType, Grid, AColumnName);
            //  如果不存在重新计算的钩子，则判断编辑属性
            if (!takeOverControl && !AColumnName.Equals("freedomdatedif") && !CellCanModify(Column, ARow)) return false;
            //  出现循环计算
            if (HasCalcColumnList.Contains(AColumnName) ||
                (GridSelfCalcColumnList.Contains(AColumnName) && EffectSelfCalcField.Count > 1))
            {
                // A loop is found when the column is already on the current path, or when it
                // belongs to a self-calculation group while more than one column has triggered
                // such groups. The error text names the column that closed the loop.
                string FirstColumnText = Column.DisplayCaption;
                string ErrorInfo = string.Format("单据公式设置导致计算列[{0}]时循环计算，请检查。", FirstColumnText);
                string FormulaColumnList = "";
                string Caption = "";
                // The path is built from every column on the current path. Header entries use
                // their stored captions, and names found in neither place are skipped.
                for (int i = 0; i <= HasCalcColumnList.Count - 1; i++)
                {
                    Column = Grid.FindColumn(HasCalcColumnList[i]);
                    if (Column == null)
                    {
                        if (!OtherAffectCaption.TryGetValue(HasCalcColumnList[i], out Caption))
                            continue;
                    }
                    else
                        Caption = Column.DisplayCaption;
                    if (string.IsNullOrEmpty(FormulaColumnList)) FormulaColumnList = Caption;
                    else FormulaColumnList = FormulaColumnList + "->" + Caption;
                }
                // For example, the path [qty, freedom01] and a current column freedom02 gives "qty
                // caption->freedom01 caption->freedom02 caption".
                if (string.IsNullOrEmpty(FormulaColumnList))
                    FormulaColumnList = FirstColumnText;
                else
                    FormulaColumnList = FormulaColumnList + "->" + FirstColumnText;
                // The flags are switched back on before reporting, and false is returned so that
                // this branch is not followed further.
                ReSetGridCalcSign();
                CommonFunc.ThrowErrorMsg(ErrorInfo + "\n" + FormulaColumnList);
                return false;
            }
            //  开始计算
            //  公式类型
            int AFormulaType = 0;
            //  是否是整数类型
            bool AIsCalc = true;
            //  是不是数值类型
            bool IsNumColumn = true;
            //  小数计保留位数
            int ADigit = 2;
            string Expression = "";
            // The formula is looked up without substitution, since only its type and existence are
            // needed here. The same 3000-character limit as in CalcFormula applies to the raw
            // text.
            string expr = FormatFormula(AColumnName, ARow, takeOverControl, ref AFormulaType, ref AIsCalc, ref ADigit,
                ref IsNumColumn, ref Expression, false).Trim();
            if (string.IsNullOrEmpty(Expression)) return false;
            if (expr.Length > 3000) return false;
            //  不是通用的公式都不需要
            int oldAFomulaType = AFormulaType;
            // Only formula types 0 to 6, the ones CalcFormula can evaluate, are queued.
            if (!oldAFomulaType.In(new[] {0, 1, 2, 3, 4, 5, 6}))
                return false;
            //  将自己定义的字段的公式都放到集合里面去
            HasCalcColumnList.Add(AColumnName);
            // The column goes onto the path at index ALeveal and into the discovery list, which
            // may repeat it. Its dependents are then explored one level deeper.
            AllCalcColumnListCanRepeat.Add(AColumnName);
            //  将影响的公式放到计算集合里面，如果自身有影响，则按照时间方式来处理这个影响关系。
            if (!IsGridSelfCalcColumn(AColumnName, ARow, ALeveal + 1))
                CurrChangeColumn(AColumnName, ARow, ALeveal + 1);
            // True means the column was queued. Whether its dependents were queued as well depends
            // on the recursive calls.
            return true;
        }

        /// <summary>
        /// 得到去掉重复的数据的数组
        /// 以便后续的公式优先计算
        /// </summary>
        void SetRealCalcColumnList()
        {
            // Keeps each column once, at its last position in discovery order.
            AllRealCalcColumnList.Clear();
            //  由后向前
            for (int i = AllCalcColumnListCanRepeat.Count - 1; i >= 0; i--)
            {
                // For example, the discovery list [A, B, C, B] read backwards gives [B, C, A].
                // CalcAllNeedCalcColumn then evaluates A, C, B, so B runs after C, which it was
                // found to depend on.
                string AColumnName = AllCalcColumnListCanRepeat[i];
                if (!AllRealCalcColumnList.Contains(AColumnName))
                    AllRealCalcColumnList.Add(AColumnName);
            }
        }

        /// <summary>
        /// 计算所有需要计算的项目
        /// </summary>
        /// <param name="ARow"> 行数 </param>
        void CalcAllNeedCalcColumn(int ARow)
        {
            //  需要从前往后计算，因此使用循环逆向执行
            for (int i = AllRealCalcColumnList.Count - 1; i >= 0; i--)
            {
                // Results are not checked, so a column that fails leaves its old value, and the
                // later columns still read that old value.
                CalcFormula(AllRealCalcColumnList[i], ARow);
            }
        }


        /// <summary>
        /// 删除当前计算过的元素
        /// </summary>
        /// <param name="ALeveal"> 计算所处级别 </param>
        void DeleteCalcCompleteItem(int ALeveal)
        {
            // Truncates the path to its first ALeveal entries. For example, [qty, f01, f02] at
            // level 1 becomes [qty]. Callers keep Count at least ALeveal, because each level adds
            // its own column before descending.
            int removeCount = HasCalcColumnList.Count - ALeveal;
            HasCalcColumnList.RemoveRange(ALeveal, removeCount);
        }


        /// <summary>
        /// 某列发生变化之后
        /// 设置需要重新计算的公式列表
        /// </summary>
        /// <param name="AColumnName">计算字段,如freedom01,freedom02</param>
        /// <param name="ARow"> 当前行 </param>
        /// <param name="ALeveal"> 当前计算所处的级别 </param>
        void CurrChangeColumn(string AColumnName, int ARow, int ALeveal)
        {
            // A column that no formula depends on ends the walk here.
            if (Grid.ColumnAffectFormulaColumnDic.ContainsKey(AColumnName))
            {
                List<string> AffectColumnList = Grid.ColumnAffectFormulaColumnDic[AColumnName];

                //  判断对只影响自身某个计算组的，循环是否超过本身的字段的个数
                for (int j = 0; j <= Grid.GridSelfCalcColumnGroup.Count - 1; j++)
                {
                    // The counter restarts for each group. When one column affects more than one
                    // member of the same self-calculation group, that is reported as a loop before
                    // anything is queued.
                    int SelfCalcColumnCount = 0;
                    for (int i = 0; i <= AffectColumnList.Count - 1; i++)
                    {
                        if (string.IsNullOrEmpty(AffectColumnList[i])) continue;
                        string ColName = AffectColumnList[i].Trim();
                        if (string.IsNullOrEmpty(ColName)) continue;
                        var Column = Grid.FindColumn(ColName);
                        if (Column == null) continue;

                        if (Grid.GridSelfCalcColumnGroup[j].Contains(ColName))
                            SelfCalcColumnCount++;
                        // For example, if a changed column feeds both the quantity and the amount
                        // of one group, the count reaches 2 here. The error names the second
                        // affected column.
                        if (SelfCalcColumnCount > 1)
                        {
                            // The flags are reset before reporting, as in SetCalcColumnList, and
                            // the dependents are not queued.
                            ReSetGridCalcSign();
                            CommonFunc.ThrowErrorMsg(string.Format("单据公式设置导致计算列[{0}]时循环计算，请检查。",
                                Column.DisplayCaption));
                            return;
                        }
                    }
                }

                //  有公式需要重新计算
                for (int i = 0; i <= AffectColumnList.Count - 1; i++)
                {
                    // The path is cut back to this level before each dependent, so sibling
                    // dependents share the same ancestors. A repeat between siblings is not
                    // reported as a loop; it is only a repeat in the discovery list.
                    DeleteCalcCompleteItem(ALeveal); //  当前计算在哪个级，则删除该级后面的数据
                    SetCalcColumnList(AffectColumnList[i], ARow, ALeveal);
                }
            }
        }

        /// <summary>
        /// 是不是有本身关联的字段
        /// </summary>
        /// <param name="AColumnName">计算字段,如freedom01,freedom02</param>
        /// <param name="ARow"> 发生变化的那行 </param>
        /// <param name="ALeveal"></param>
        /// <returns></returns>
        bool IsGridSelfCalcColumn(string AColumnName, int ARow, int ALeveal)
        {
            // Returns true when the column belongs to any self-calculation group. In that case the
            // dependents of every group member are followed here, and the caller skips its own
            // CurrChangeColumn.
            bool GridSelfCalcFunc = false;
            for (int i = 0; i <= Grid.GridSelfCalcColumnGroup.Count - 1; i++)
            {
                if (Grid.GridSelfCalcColumnGroup[i].Contains(AColumnName))
                {
                    GridSelfCalcFunc = true;
                    // Each column that triggers a group is recorded once. A second entry switches
                    // on the group-member loop check in SetCalcColumnList.
                    if (!EffectSelfCalcField.Contains(AColumnName))
                        EffectSelfCalcField.Add(AColumnName);
                    for (int j = 0; j <= Grid.GridSelfCalcColumnGroup[i].Count - 1; j++)
                    {
                        string ColumnName = Grid.GridSelfCalcColumnGroup[i][j];
                        if (string.IsNullOrEmpty(ColumnName)) continue;
                        // Members accumulate over the whole calculation, not just this call, and
                        // empty names are ignored.
                        if (!GridSelfCalcColumnList.Contains(ColumnName))
                            GridSelfCalcColumnList.Add(ColumnName);
                    }
                }
            }
            if (GridSelfCalcFunc)
            {
                //  处理GridSelfCalcColumnList
                for (int i = 0; i <= GridSelfCalcColumnList.Count - 1; i++)
                {
                    // The loop re-reads Count on every pass, so members added by the nested calls
                    // are also followed at this same level.
                    CurrChangeColumn(GridSelfCalcColumnList[i], ARow, ALeveal);
                }
            }
            return GridSelfCalcFunc;
        }

        /// <summary>
        /// 某列发生变化后，调用处理方法
        /// </summary>
        /// <param name="AColumnName">计算字段,如freedom01,freedom02</param>
        /// <param name="ARow"> 行数 </param>
        void EnteringColumn(string AColumnName, int ARow)
        {
            // Single-column mode: the changed column is put at index 0 of the path and its
            // dependents are explored from level 1.
            if (Grid == null) return;
            //  当前表体网格是否只读
            if (Grid.IsReadOnly) return;
            //  当前表体是否启用了计算标志
            if (!Grid.CMFreeDomCalcModified) return;
            // After the flag is turned off, the changed column becomes the root of the path, so a
            // formula leading back to it is reported as a loop. It is not added to the discovery
            // list, so it is never recalculated itself. De-duplication, evaluation, turning the
            // flag back on and clearing follow in that order.
            Grid.CMFreeDomCalcModified = false; //  关闭计算标志，避免重复计算
            //  将当前发生变化的列加入到变化集合
            HasCalcColumnList.Add(AColumnName);
            //  如果自身发生了关联，则将自身关联的列保存到集合里面
            if (!IsGridSelfCalcColumn(AColumnName, ARow, 1))
                CurrChangeColumn(AColumnName, ARow, 1);
            //  得到去掉重复的数据的数组
            SetRealCalcColumnList();
            //  计算表达式
            CalcAllNeedCalcColumn(ARow);
            //  打开计算标志
            Grid.CMFreeDomCalcModified = true;
            //  清空内存中的临时数据
            ClearAllData();
        }

        /// <summary>
        /// 计算所有临时用户自定义项
        /// </summary>
        /// <param name="ARow"> 行数 </param>
        /// <param name="ACalcEmptyFreeDom"> 只计算临时自定义项的值为空的字段的值 </param>
        void CalcAllFreeDom(int ARow, bool ACalcEmptyFreeDom)
        {
            // Full or empty-only mode: columns are evaluated directly in a fixed order, without
            // dependency tracing or loop detection.
            if (Grid == null) return;
            //  当前表体网格是否只读
            if (Grid.IsReadOnly) return;
            //  当前表体是否启用了计算标志
            if (!Grid.CMFreeDomCalcModified) return;
            // The fixed order matters because FormatFormula reads the row afresh for each column.
            // A formula that refers to a column earlier in the list sees that column's freshly
            // calculated value.
            Grid.CMFreeDomCalcModified = false; //  关闭计算标志，避免重复计算
            //  必须是按照计算的先后顺序来计算的，以达到以下计算
            //  如果计算某列为空，则才需要计算。
            if (ACalcEmptyFreeDom)
            {
                // In empty-only mode, each value is tested against this single read of the row.
                var RowData = Grid.CMGetRowData(ARow);
                // Columns 01 to 10 are treated as text and recalculated when they are empty.
                if (string.IsNullOrEmpty(RowData.GetValue<string>(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom01].szDataBaseName)))
                    CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom01].szDataBaseName, ARow);
                if (string.IsNullOrEmpty(RowData.GetValue<string>(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom02].szDataBaseName)))
                    CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom02].szDataBaseName, ARow);
                if (string.IsNullOrEmpty(RowData.GetValue<string>(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom03].szDataBaseName)))
                    CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom03].szDataBaseName, ARow);
                if (string.IsNullOrEmpty(RowData.GetValue<string>(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom04].szDataBaseName)))
                    CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom04].szDataBaseName, ARow);
                if (string.IsNullOrEmpty(RowData.GetValue<string>(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom05].szDataBaseName)))
                    CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom05].szDataBaseName, ARow);
                if (string.IsNullOrEmpty(RowData.GetValue<string>(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom06].szDataBaseName)))
                    CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom06].szDataBaseName, ARow);
                if (string.IsNullOrEmpty(RowData.GetValue<string>(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom07].szDataBaseName)))
                    CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom07].szDataBaseName, ARow);
                if (string.IsNullOrEmpty(RowData.GetValue<string>(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom08].szDataBaseName)))
                    CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom08].szDataBaseName, ARow);
                if (string.IsNullOrEmpty(RowData.GetValue<string>(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom09].szDataBaseName)))
                    CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom09].szDataBaseName, ARow);
                if (string.IsNullOrEmpty(RowData.GetValue<string>(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom10].szDataBaseName)))
                    CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom10].szDataBaseName, ARow);
                // Columns 13 to 15 are read as numbers and recalculated when they are zero. Column
                // 16 is only calculated in the full pass.
                if(BasicFun.IsZero(RowData.GetValue<double>(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom13].szDataBaseName)))
                    CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom13].szDataBaseName, ARow);
                if(BasicFun.IsZero(RowData.GetValue<double>(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom14].szDataBaseName)))
                    CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom14].szDataBaseName, ARow);
                if(BasicFun.IsZero(RowData.GetValue<double>(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom15].szDataBaseName)))
                    CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom15].szDataBaseName, ARow);
            }
            else
            {
                // Full pass: every listed column is recalculated whatever its current value.
                CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom01].szDataBaseName, ARow);
                CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom02].szDataBaseName, ARow);
                CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom03].szDataBaseName, ARow);
                CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom04].szDataBaseName, ARow);
                CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom05].szDataBaseName, ARow);
                CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom06].szDataBaseName, ARow);
                CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom07].szDataBaseName, ARow);
                CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom08].szDataBaseName, ARow);
                CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom09].szDataBaseName, ARow);
                CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom10].szDataBaseName, ARow);
                CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom13].szDataBaseName, ARow);
                CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom14].szDataBaseName, ARow);
                CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom15].szDataBaseName, ARow);
                CalcFormula(Grid.CMVchNumbers[CMDEFIN.DefineCol.cFreeDom16].szDataBaseName, ARow);
            }
            //  打开计算标志
            Grid.CMFreeDomCalcModified = true;
            //  清空内存中的临时数据
            ClearAllData();
        }

        /// <summary>
        /// 清除所有数据信息
        /// </summary>
        void ClearAllData()
        {
            // Empties all per-calculation state, including the header values, so every calculation
            // starts from a blank path and blank lists.
            GridSelfCalcColumnList.Clear();
            HasCalcColumnList.Clear();
            OtherAffectData.Clear();
            OtherAffectCaption.Clear();
            AllCalcColumnListCanRepeat.Clear();
            AllRealCalcColumnList.Clear();
            EffectSelfCalcField.Clear();
        }

        /// <summary>
        /// 添加其他数据
        /// </summary>
        /// <param name="AKey">要求全部为小写</param>
        /// <param name="AValue"></param>
        /// <param name="ACaption"></param>
        void AddOtherData(string AKey, string AValue, string ACaption)
        {
            // The first value stored for a key wins and later ones are ignored, which is why
            // CalcGridColumn clears the dictionaries before adding. Keys are matched exactly
            // against formula reference names.
            if (!OtherAffectData.ContainsKey(AKey))
                OtherAffectData.Add(AKey, AValue);
            if (!OtherAffectCaption.ContainsKey(AKey))
                OtherAffectCaption.Add(AKey, ACaption);
        }
    }
}
