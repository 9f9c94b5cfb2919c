/*
 * Shared base for financial report pages that show rows whose "redword" value is "T" (in any case)
 * as negative amounts. After the grid binds, TakeRedWord negates the stored values of every column
 * named in needRedCol for each flagged row, then the base bind handler runs and the bind flags are
 * set. While cells are drawn, OnCellRendering paints those columns red, and DoGetDisplayText
 * rounds "rate" to two decimals and shows flagged rows negated, unless isBillStat is set;
 * DoAfterExecute1 clears that flag. needRedCol starts empty, so nothing is negated or colored
 * until column names are added to it.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.FAManage.Report.Proxy;

namespace IndustryTradeClient.FAManage.Report
{
    //财务报表

    /// <summary>
    /// 财务报表父类
    /// </summary>
    public abstract class FinancialReportParenAction<TForm, TService> : BaseReportAction<TForm, TService>
        where TForm : Form where TService : FinancialReportParentServiceProxy
    {
        #region 字段属性
        /// <summary>
        /// 要标红的行
        /// </summary>
        protected List<string> needRedCol = new List<string>();
        /// <summary>
        /// 判断是否是开账期后第一次进入查询界面
        /// </summary>
        protected bool isFrist = true;
        /// <summary>
        /// 判断是否数据已绑定到网格上
        /// </summary>
        protected bool isAfterBind = false;
        /// <summary>
        /// 判断当前查询结果是单据统计还是业务报表，因为业务报表金额列标识的红字属性可能会与单据金额标识的红字属性产生冲突
        /// </summary>
        protected bool isBillStat = false;
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public FinancialReportParenAction() { }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        public FinancialReportParenAction(TForm form): base(form) { }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void InitControls()
        {
            base.InitControls();
        }

        /// <summary>
        /// 给红字行标红
        /// </summary>
        internal virtual void OnCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            // Only columns whose DataField is listed in needRedCol can turn red; rows that are not
            // a HashObject or have no redword value keep the default color.
            string tmp = e.Column.DataField;
            if (needRedCol.Contains(tmp))
            {
                var row = e.RowData as HashObject;
                if (row == null) return;
                if (row.GetValue<string>("redword") == null) return;
                // ToUpper lets "t" match as well as "T".
                if (row.GetValue<string>("redword").ToUpper() == "T")
                    e.TextColor = "red";
            }
        }

        internal virtual void DoOnAfterDataBind(object sender, EventArgs e)
        {
            // The values are negated before base.OnAfterDataBind runs, so the base handler already
            // works on the negated data.
            TakeRedWord();
            base.OnAfterDataBind(sender, e);
            isFrist = true;
            isAfterBind = true;
        }

        private void TakeRedWord()
        {
            var Xgrid = Form.FindControl<XWGrid>("grid");
            // The loop is bounded by the grid's RowCount but reads DataSource by index; the Count
            // check stops it at once when the source is empty.
            for (int i = 0; i < Xgrid.RowCount; i++)
            {
                if (Xgrid.DataSource.Count <= 0) break;
                var rowData = (HashObject)Xgrid.DataSource[i];

                if (rowData.GetValue<string>("redword") != null && rowData.GetValue<string>("redword").ToUpper() == "T")
                {
                    for (int j = 0; j < needRedCol.Count; j++)
                    {
                        if (needRedCol.Contains(needRedCol[j]))
                        {
                            // This changes the row data itself: with needRedCol ["money"], a
                            // flagged row holding 150 is stored as -150, and a second pass over
                            // the same rows would turn it back to 150.
                            rowData[needRedCol[j]] = -1 * rowData.GetValue<double>(needRedCol[j]);
                        }
                    }
                }

            }
        }

        internal override void DoGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // For bill statistics the raw text is shown unchanged, with no rate rounding and no
            // sign change.
            if (isBillStat)
                return;


            // A column with ReplaceText set keeps its text as it is.
            if (!string.IsNullOrEmpty(e.Column.ReplaceText)) return;
            if (e.Column.DataField == "rate")
            {
                if (e.Text.Trim() != "")
                {
                    // decimal.Round with two digits uses round-half-to-even, so "12.3456" shows as
                    // 12.35 and "0.125" shows as 0.12.
                    decimal temp = decimal.Round(decimal.Parse(e.Text), 2);
                    e.Text = AppUtils.ToDouble(temp).ToString();
                }
            }
            if (e.Text == "") return;
            var tmp = e.RowData as HashObject;
            if (tmp == null) return;
            if (tmp.GetValue<string>("redword") == null) return;
            // Number columns rebuild their text from the raw field value, negated and formatted
            // with the column's DecimalDigits and UpperCaseKind; for example, 35.5 is formatted
            // from -35.5.
            if (e.Column is XWNumberColumn)
            {
                var col = e.Column as XWNumberColumn;
                if (tmp.GetValue<string>("redword").ToUpper() == "T")
                {
                    double value = -1 * tmp.GetValue(e.Column.DataField,0.0);

                    e.Text = NumberUtils.GetUpperCase(value, col.DecimalDigits, col.UpperCaseKind);
                }
            }
            else
            {
                // Other columns negate the text they already show, but only when it parses to a
                // nonzero number, so "0" and non-numeric text stay as they are; "35.5" becomes
                // "-35.5".
                if (tmp.GetValue<string>("redword").ToUpper() == "T" && AppUtils.ToDoubleDefault(e.Text, 0) != 0)
                    e.Text = (-AppUtils.ToDoubleDefault(e.Text, 0)).ToString();



            }
        }

        internal virtual void DoAfterExecute1(object sender, EventArgs e)
        {
            // Resetting the flag means the next results get red-word formatting again.
            isBillStat = false;
        }

    }
}
