/*
 * Builds read-only text columns and appends them to a CMXWGrid: AddWtypeColumns adds a workshop
 * mnemonic-code column and a workshop remarks column, and AddMtypeColumns adds the matching
 * project pair. Every column gets the same settings: hidden in the grid but shown in design mode
 * and in reports. Each field name is also recorded in the grid's AllDefaultHideColumn list. Both
 * methods are virtual, so a derived bill form can replace or extend the columns it adds.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using CommonClient.Bills.BillSelector;

using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills;
using ClientCommonLibrary.Common;
using CommonServer.Bills.Proxy;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据父类
    /// </summary>
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm, BillSelector.ISelectorParentForm, IPrintReportInterceptor, IPrintReportCheckRight, IPrintGetPtypeImage, ICheckKRight, IBillCheckColumnCanModify, ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        /// <summary>
        /// 添加仓库相关信息字段
        /// </summary>
        protected virtual void AddWtypeColumns(CMXWGrid grid)
        {
            // IsVisible false hides the column on screen, while ReportVisible and DesignVisible
            // keep it available to printing and layout design; Caption and ReportField share one
            // label so screen and print headers match.
            TextColumn column1 = new TextColumn();
            column1.DataField = "wnamepy";
            column1.Caption = "车间助记码";
            column1.ReportField = "车间助记码";
            column1.ReportVisible = true;
            column1.IsReadOnly = true;
            column1.IsVisible = false;
            column1.DesignVisible = true;
            column1.SaveInitConfig = true;
            column1.SaveInitVisible = true;
            // The field name, not the column object, goes into AllDefaultHideColumn, so the entry
            // must match DataField exactly.
            grid.AllDefaultHideColumn.Add(column1.DataField);
            grid.Columns.Add(column1);

            // Reassigning column1 is safe because the first column is already held by
            // grid.Columns.
            column1 = new TextColumn();
            column1.DataField = "wcomment";
            column1.Caption = "车间备注";
            column1.ReportField = "车间备注";
            column1.ReportVisible = true;
            column1.IsReadOnly = true;
            column1.IsVisible = false;
            column1.DesignVisible = true;
            column1.SaveInitConfig = true;
            column1.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column1.DataField);
            grid.Columns.Add(column1);

        }

        /// <summary>
        /// 添加项目相关信息字段
        /// </summary>
        protected virtual void AddMtypeColumns(CMXWGrid grid)
        {
            // Same settings as the workshop columns, bound to the project fields mnamepy and
            // mcomment.
            Galbenia.Windows.Controls.TextColumn column1 = new TextColumn();
            column1.DataField = "mnamepy";
            column1.Caption = "项目助记码";
            column1.ReportField = "项目助记码";
            column1.ReportVisible = true;
            column1.IsReadOnly = true;
            column1.IsVisible = false;
            column1.DesignVisible = true;
            column1.SaveInitConfig = true;
            column1.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column1.DataField);
            grid.Columns.Add(column1);

            column1 = new TextColumn();
            column1.DataField = "mcomment";
            column1.Caption = "项目备注";
            column1.ReportField = "项目备注";
            column1.ReportVisible = true;
            column1.IsReadOnly = true;
            column1.IsVisible = false;
            column1.DesignVisible = true;
            column1.SaveInitConfig = true;
            column1.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(column1.DataField);
            grid.Columns.Add(column1);

        }
    }
}
