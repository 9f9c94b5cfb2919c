/*
 * Base for detail reports whose rows can carry a redword mark. For the columns listed in
 * needRedCol, marked rows are coloured red and shown with the sign reversed. After a data bind,
 * TakeRedWord negates those values in the bound rows. DoGetDisplayText and GetRowPrintData adjust
 * the shown and printed text, and the isBillStat and isTakeRedWord flags switch these steps on or
 * off. ViewBill opens a row's source document through BillInterFace. The Account variants colour
 * and format by the value's own sign instead of by the mark.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Common;
using CommonServer.Report.Proxy;
using CommonClient.Bills;

namespace CommonClient.Report
{
    public abstract class DetailReportParentAction<TForm, TService> : BaseReportAction<TForm, TService>, IGetRowPrintData
        where TForm : Form
        where TService : DetailReportParentServiceProxy
    {
        /// <summary>
        /// These are the data field names that get red-word handling. The list starts empty, so a
        /// derived report must fill it before any red-word step has an effect.
        /// </summary>
        protected List<string> needRedCol = new List<string>();
        protected string defaultVchType = string.Empty;
        protected bool isFrist = true;
        protected bool isAfterBind = false;
        /// <summary>
        /// While this is true, both display-text handlers return at once. DoAfterExecute1 resets
        /// it.
        /// </summary>
        protected bool isBillStat = false;
        /// <summary>
        /// Set once TakeRedWord has run. GetRowPrintData negates values only when it is set.
        /// </summary>
        protected bool isTakeRedWord = false;

        public DetailReportParentAction()
            : base()
        {
        }

        public DetailReportParentAction(TForm form)
            : base(form)
        {

        }
        

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 初始化控件设置
        /// </summary>
        protected override void InitControls()
        {
            base.InitControls();
        }

        internal virtual void BtnViewBillClick(object sender, EventArgs e)
        {
            ViewBill(grid);
        }

        /// <summary>
        /// Returns silently when no row is selected, when the row lacks vchcode or vchtype, or when
        /// either value is zero or negative. Otherwise the bill is opened by its id and type.
        /// </summary>
        protected void ViewBill(DataGrid tGrid)
        {
            IHashObject rowData = tGrid.SelectedRowData;
            if (rowData == null)
            {
                return;
            }
            if (!rowData.ContainsKey("vchcode") || !rowData.ContainsKey("vchtype"))
            {
                return;
            }
            int vchcode = AppUtils.ToInt32(rowData.GetValue<int>("vchcode"));
            int vchtype = AppUtils.ToInt32(rowData.GetValue<int>("vchtype"));
            if (vchcode <= 0 || vchtype <= 0)
            {
                return;
            }
            FunParams funParams = new FunParams();
            funParams.vchcode = vchcode;
            funParams.vchtype = vchtype;
            BillInterFace billInterFace = new BillInterFace();
            billInterFace.AllLoadBill(funParams);
        }

        /// <summary>
        /// Opens a bill from ids supplied by the caller, without any of the checks made by the grid
        /// overload.
        /// </summary>
        internal void ViewBill(int vchcode, int vchtype)
        {
            FunParams funParams = new FunParams();
            funParams.vchcode = vchcode;
            funParams.vchtype = vchtype;
            BillInterFace billInterFace = new BillInterFace();
            billInterFace.AllLoadBill(funParams);
        }

        internal virtual void OnCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            string dataKey = e.Column.DataField;
            // The mark is compared after ToUpper, so both "t" and "T" colour the cell red. A null
            // row, or a row with no mark, is left untouched.
            if (needRedCol.Contains(dataKey))
            {
                HashObject hashData = e.RowData as HashObject;
                if (hashData == null)
                {
                    return;
                }
                if (hashData.GetValue<string>("redword") == null)
                {
                    return;
                }
                if (hashData.GetValue<string>("redword").ToUpper() == "T")
                {
                    e.TextColor = "red";
                }
            }
        }

        internal virtual void DoOnAfterDataBind(object sender, EventArgs e)
        {
            // Order matters here: values are negated before the derived OnAfterDataBind runs, so
            // that method sees the already reversed numbers.
            TakeRedWord();
            OnAfterDataBind(sender, e);
            isFrist = true;
            isAfterBind = true;
        }

        private void TakeRedWord()
        {
            XWGrid xwGrid = Form.FindControl<XWGrid>("grid");
            // Changes the row objects held by the grid's data source in place. If the data source
            // is empty, the method returns before setting isTakeRedWord. If RowCount is zero, the
            // loop is skipped and the flag is still set.
            for (int i = 0; i < xwGrid.RowCount; i++)
            {
                if (((ICollection)xwGrid.DataSource).Count <= 0)
                {
                    return;
                }
                HashObject hashData = (HashObject)xwGrid.DataSource[i];
                if (hashData.GetValue<string>("redword") != null && hashData.GetValue<string>("redword").ToUpper() == "T")
                {
                    for (int j = 0; j < needRedCol.Count; j++)
                    {
                        if (hashData.ContainsKey(needRedCol[j]))
                        {
                            // For example, a stored 12.5 becomes -12.5. A listed column that is
                            // missing from the row is skipped.
                            hashData[needRedCol[j]] = -1d * hashData.GetValue<double>(needRedCol[j]);
                        }
                    }
                }
            }
            isTakeRedWord = true;
        }

        /// <summary>
        /// 为打印数据重新处理数据源的显示
        /// </summary>
        /// <param name="printGrid"></param>
        /// <returns></returns>
        public virtual IHashObject GetRowPrintData(DataGrid printGrid, int nRow)
        {
            if (printGrid == null)
                return null;

            if (printGrid.GetRowData(nRow) == null)
                return null;

            // Edits the value returned by Clone() rather than the grid's row object.
            IHashObject hash = printGrid.GetRowData(nRow).Clone();

            if (hash != null && hash.GetValue<string>("redword") != null && hash.GetValue<string>("redword").ToUpper() == "T")
            {
                for (int i = 0; i < needRedCol.Count; i++)
                {
                    if (hash.ContainsKey(needRedCol[i]))
                    {
                        // Without the CheckViewCost parameter, marked columns that are also listed
                        // in needStartCol print as "***" instead of a number. Other marked columns
                        // are negated only when isTakeRedWord is set.
                        if (!queryParams.GetValue<bool>("CheckViewCost") && needStartCol.Contains(needRedCol[i]))
                        {
                            hash[needRedCol[i]] = "***";
                        }
                        else if (isTakeRedWord)
                        {
                            hash[needRedCol[i]] = -1d * hash.GetValue<double>(needRedCol[i]);
                        }
                    }
                }
            }

            return hash;
        }

        internal override void DoGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            if (isBillStat)
            {
                return;
            }
            // Columns that have replacement text keep it unchanged.
            if (!string.IsNullOrEmpty(e.Column.ReplaceText))
            {
                return;
            }
            if (e.Column.DataField == "rate")
            {
                if (e.Text.Trim() != "")
                {
                    // decimal.Round rounds halves to even by default, so "12.345" becomes 12.34
                    // and "12.355" becomes 12.36. Non-numeric text makes decimal.Parse throw.
                    // After rounding, the method goes on to the red-word handling.
                    decimal rate = decimal.Round(decimal.Parse(e.Text), 2);
                    e.Text = AppUtils.ToDouble(rate).ToString();
                }
            }
            if (e.Text == "")
            {
                return;
            }
            HashObject hashData = e.RowData as HashObject;
            if (hashData == null)
            {
                return;
            }
            if (hashData.GetValue<string>("redword") == null)
            {
                return;
            }
            // Number columns are reformatted from the stored field, not from the text. A marked
            // row storing 8 shows -8, using the column's decimal digits and case style. An absent
            // field counts as 0.
            if (e.Column is XWNumberColumn)
            {
                XWNumberColumn numberColumn = e.Column as XWNumberColumn;
                if (hashData.GetValue<string>("redword").ToUpper() == "T")
                {
                    double value = -1d * hashData.GetValue<double>(e.Column.DataField, 0d);
                    e.Text = NumberUtils.GetUpperCase(value, numberColumn.DecimalDigits, numberColumn.UpperCaseKind);
                }
            }
            else
            {
                // Other columns parse their text, so "5" on a marked row becomes "-5". Text that
                // is zero or not a number is left as it is.
                if (hashData.GetValue<string>("redword").ToUpper() == "T" && AppUtils.ToDoubleDefault(e.Text, 0d) != 0d)
                {
                    e.Text = (-AppUtils.ToDoubleDefault(e.Text, 0d)).ToString();
                }
            }
        }

        /// <summary>
        /// 行号：有下级的行（sonnum 大于 0）行号后加“*”，同汇总报表
        /// </summary>
        internal void DoGetRowNo(object sender, DataGridGetRowNoEventArgs e)
        {
            IHashObject rowData = e.RowData as IHashObject;
            // A row without sonnum counts as 0 and keeps its plain row number.
            if (rowData != null && rowData.GetValue<int>("sonnum", 0) > 0)
                e.RowNo = string.Format("{0}*", e.RowNo);
        }

        internal virtual void DoAfterExecute1(object sender, EventArgs e)
        {
            isBillStat = false;
        }

        internal void OnCellRenderingAccount(object sender, DataGridCellRenderingEventArgs e)
        {
            string dataKey = e.Column.DataField;
            if (!needRedCol.Contains(dataKey))
            {
                return;
            }
            HashObject hashData = e.RowData as HashObject;
            if (hashData == null)
            {
                return;
            }
            // Here the red colour depends on the stored value being negative, not on the redword
            // mark.
            if (hashData.GetValue<double>(dataKey) < 0d)
            {
                e.TextColor = "red";
            }
        }

        internal void DoGetDisplayTextAccout(object sender, ColumnGetDisplayTextEventArgs e)
        {
            if (isBillStat)
            {
                return;
            }
            if (!string.IsNullOrEmpty(e.Column.ReplaceText))
            {
                return;
            }
            string dataKey = e.Column.DataField;
            if (e.Text == "")
            {
                return;
            }
            HashObject hashData = e.RowData as HashObject;
            if (hashData == null)
            {
                return;
            }
            // Both branches format e.Value with two decimals, and the first drops the sign of
            // negative values. For example, -1234.5 is shown as its magnitude, and
            // OnCellRenderingAccount makes that cell red.
            if (hashData.GetValue<double>(dataKey) < 0d)
            {
                e.Text = NumberUtils.Format(Math.Abs(Convert.ToDouble(e.Value)), 2, 2, true, true);
            }
            else
            {
                e.Text = NumberUtils.Format(Convert.ToDouble(e.Value), 2, 2, true, true);
            }
        }

    }
}
