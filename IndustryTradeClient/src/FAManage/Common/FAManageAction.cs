/*
 * Base page action for the FA manage forms. On initialize it attaches a popup menu to each grid,
 * and it acts as the print interceptor for the form. Before a report runs, subclasses get a hook
 * and a chance to cancel, then master and detail data are loaded and the report is executed.
 * Printing also takes the form title as the report name, and it consults an overridable check for
 * print rights. A display-text handler rounds "rate" cells and negates values on rows flagged with
 * redword "T". The public interface methods only dispatch to protected virtual hooks, which
 * subclasses override.
 */
using System;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Common.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.FAManage.Common
{
    public abstract class FAManageAction<TForm, TService> : 
        PageAction<TForm, TService> ,
        ClientCommonLibrary.Common.IPrintReportInterceptor,
        ClientCommonLibrary.Common.IPrintReportCheckRight,
        ClientCommonLibrary.Common.IPrintSetReportName
        where TForm:Form 
        where TService:FAManageServiceProxy
    {

        public FAManageAction()
            : base()
        {
        }

        public FAManageAction(TForm form)
            : base(form)
        { }

        /// <summary>
        /// Only entries of Form.Controls that are XWGrid get the popup menu; every other control in
        /// that collection is skipped.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            //表格弹出菜单事件
            for (int i = 0; i < this.Form.Controls.Count; i++)
            {
                if (!(this.Form.Controls[i] is XWGrid)) continue;
                XWGrid grid = this.Form.Controls[i] as XWGrid;
                AccountCommon.SetGridPopMenu(grid);
            }
        }

        #region IPrintReportCheckRight
        /// <summary>
        /// Default grants printing; HasPrintRight returns whatever an override decides, so
        /// returning false here denies print for the whole form.
        /// </summary>
        protected virtual  bool CanPrint()
        {
            return true;
        }
        public bool HasPrintRight()
        {
            return CanPrint();
        }
        #endregion

        #region IPrintReportInterceptor 打印接口
        /// <summary>
        /// If a master field with the same name exists, its value is replaced in both MasterFields
        /// and MasterData, so calling twice with one name updates rather than duplicates. Otherwise
        /// a new field is appended whose dataField equals its name.
        /// </summary>
        protected void AddMasterField(String fieldName, String value, ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            foreach (MasterFieldData itemFieldData in e.MasterFields)
            {
                // Name match is an exact, case-sensitive string comparison.
                if (itemFieldData.name == fieldName)
                {
                    itemFieldData.value = value;
                    e.MasterData[fieldName] = value;
                    return;
                }
            }
            MasterFieldData temp = new MasterFieldData();
            temp.name = fieldName;
            temp.dataField = temp.name;
            temp.value = value;
            e.MasterFields.Add(temp);
            e.MasterData.Add(temp.name, temp.value);
        }

        /// <summary>
        /// 加载主数据
        /// </summary>
        /// <param name="e"></param>
        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            ClientCommonLibrary.Common.PrintCommon.LoadPrintMasterData(ref e);
        }
        /// <summary>
        /// 加载明细数据
        /// </summary>
        /// <param name="e"></param>
        protected virtual void LoadPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            //新老版本兼容处理
            if (e.Sender.IsUsingCarpaReport)
                ClientCommonLibrary.Common.PrintCommon.LoadCarpaPrintDetailData(ref e);
            else
                ClientCommonLibrary.Common.PrintCommon.LoadOldPrintDetailData(ref e);
        }
        /// <summary>
        /// Master data is always loaded before detail data; both steps are virtual and can be
        /// replaced separately.
        /// </summary>
        protected void LoadPrintData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            this.LoadPrintMasterData(ref e);
            this.LoadPrintDetailData(ref e);
        }

        /// <summary>
        /// 打印、预览之前验证是否可以打印
        /// </summary>
        protected virtual void BeforePrint(Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            //抛出方法
        }

        /// <summary>
        /// 是否继续打印
        /// </summary>
        protected virtual bool CanContinuePrint(Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            return true;
        }

        /// <summary>
        /// A subclass can cancel through CanContinuePrint, which returns before any data is loaded
        /// and before the report is run.
        /// </summary>
        public virtual void DoBeforePrint(Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            //触发前方法
            BeforePrint(e);
            //是否可以继续在此方法返回前加载数据
            if (!CanContinuePrint(e)) return;
            //主数据&明细数据
            this.LoadPrintData(ref e);
            //执行打印或者预览
            try
            {                
                // Any exception thrown while producing the report is caught and discarded, so the
                // caller never sees it.
                e.DoReport();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 打印完成之后
        /// </summary>
        /// <param name="e"></param>
        protected virtual void AfterPrint(Galbenia.Windows.Controls.BusinessReportInterceptorAfterReportEventArgs e)
        {
            //抛出方法
        }
        /// <summary>
        /// Forwards to the AfterPrint hook, which does nothing unless overridden.
        /// </summary>
        public void DoAfterReport(Galbenia.Windows.Controls.BusinessReportInterceptorAfterReportEventArgs e)
        {
            //触发后方法

            this.AfterPrint(e);

        }
        #endregion
        #region  打印
        /// <summary>
        /// 打印标题
        /// </summary>
        /// <param name="action"></param>
        protected virtual void SetReportTitle(CMReportAction action)
        {
            // With no form or no action the name is left unchanged; otherwise the report is named
            // after the form title.
            if (this.Form == null) return;
            if (action == null) return;
            action.CMReportName = this.Form.Title;
        }

        #endregion
        #region IPrintSetReportName 成员

        public void SetReportName(CMReportAction action)
        {
            SetReportTitle(action);
        }

        #endregion
        /// <summary>
        /// Columns with ReplaceText keep their text untouched. "rate" cells are rounded to 2
        /// decimals first, e.g. "12.345" becomes 12.34 under decimal.Round's default
        /// midpoint-to-even rule. Then rows with redword "T" (any case) show negated values.
        /// </summary>
        internal virtual void DoGetDisplayText(System.Object sender, ColumnGetDisplayTextEventArgs e)
        {
            
            if (!String.IsNullOrEmpty(e.Column.ReplaceText))
                return;

            if (e.Column.DataField == "rate")
            {
                if (e.Text.Trim() != "")
                {
                    decimal rateValue = decimal.Round(decimal.Parse(e.Text), 2);
                    e.Text = AppUtils.ToDouble(rateValue).ToString();
                }
            }

            // Empty text, non-HashObject rows and rows without a redword value skip the sign
            // handling.
            if (e.Text == "") return;
            HashObject item = e.RowData as HashObject;
            if (item == null) return;
            //没有标识符的,不处理
            if (item.GetValue<String>("redword") == null) return;
            if (e.Column is XWNumberColumn)
            {
                //数值单元格
                XWNumberColumn column = e.Column as XWNumberColumn;
                
                if (item.GetValue<String>("redword").ToUpper() == "T")
                {
                    // The sign is taken from the stored row value (0 if missing), not from the
                    // displayed text. It is formatted with the column's DecimalDigits and
                    // UpperCaseKind, e.g. stored 150 shows as the formatted form of -150.
                    double aa = -1 * item.GetValue<double>(e.Column.DataField, 0);
                    e.Text = NumberUtils.GetUpperCase(aa, column.DecimalDigits, column.UpperCaseKind);
                      
                }
            }
            else
            {
                //处理文本单元格
                if (item.GetValue<String>("redword").ToUpper() == "T"
                    && AppUtils.ToDoubleDefault(e.Text, 0) != 0)
                    e.Text = (-AppUtils.ToDoubleDefault(e.Text, 0)).ToString();
            }
        }

        /// <summary>
        /// 根据某个数据属性定位grid的行
        /// </summary>
        /// <param name="grid">grid对象</param>
        /// <param name="fieldName">数据属性</param>
        /// <param name="value">数据属性的srt值</param>
        /// <returns>找到的行数，未找到返回-1</returns>
        protected int LocateGridRow(XWGrid grid, String fieldName, String value)
        {
            //返回值
            int r = -1;
            // Returns -1 for a null grid, an empty field name or an empty data source.
            if (grid == null) return r;
            if (String.IsNullOrEmpty(fieldName)) return r;
            if (grid.DataSource.Count == 0) return r;


            // Linear scan from row 0; the first row containing the key with an equal string value
            // wins. For example, field values "A","B","B" searched for "B" give 1.
            int i = 0;
            while (i < grid.RowCount)
            {
                IHashObject rowData = grid.GetRowData(i);
                if (rowData != null && (rowData.ContainsKey(fieldName) &&
                    (rowData.GetValue<String>(fieldName) == value)))
                {
                    r = i;
                    break;
                }
                i = i + 1;
            }
            return r; 
        }
    }
}
