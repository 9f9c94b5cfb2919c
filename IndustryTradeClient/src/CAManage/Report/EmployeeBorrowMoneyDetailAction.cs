/*
 * Runs the employee borrowing detail report window on top of the shared detail report base. The
 * form is loaded from its gaml layout, and Initialize extends the base setup so the etypeid column
 * is captioned as the borrower. The report's query condition comes from the EBorrowMeney builder
 * on the shared report condition, and the grid's etypeid column is made expandable while the form
 * loads.
 */
using System;
using CommonClient.Report;
using IndustryTradeServer.CAManage.Report;
using IndustryTradeServer.CAManage.Report.Proxy;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace IndustryTradeClient.CAManage.Report
{
    /// <summary>
    /// 职员借款明细表。
    /// </summary>
    public class EmployeeBorrowMoneyDetailAction : DetailReportParentAction<EmployeeBorrowMoneyDetailForm, EmployeeBorrowMoneyDetailServiceProxy>
    {
        public override void Initialize()
        {
            // The base setup runs first; the replacements are then cleared so only the borrower
            // caption for etypeid is left.
            base.Initialize();
            ((XWGrid)this.Form.grid).ClearReplaceBaseInfoCaption();
            ((XWGrid)this.Form.grid).AddReplaceBaseInfoCaption("etypeid", "职员", "借款人");
        }


        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The base report class calls this to get its filter, so this report's rows are chosen
            // by the borrowing condition built from the user's query.
            return queryCondition.EBorrowMeney();
        }

        /// <summary>
        /// Lets the borrower column in the grid be expanded.
        /// </summary>
        internal void OnLoading(object sender, EventArgs e)
        {
            (this.Form.grid.FindColumn("etypeid") as Galbenia.Windows.Controls.XWBaseInfoColumn).AllowExpand = true;
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/职员借款汇总表", false);
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
        }
        #region Constructor & Gaml Builder

        /// <summary>首选构造器。</summary>
        public EmployeeBorrowMoneyDetailAction(EmployeeBorrowMoneyDetailForm form) : base(form) { }

        public EmployeeBorrowMoneyDetailAction() { }

        /// <summary>创建窗体实例。</summary>
        protected override EmployeeBorrowMoneyDetailForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<EmployeeBorrowMoneyDetailForm>("CAManage/Report/EmployeeBorrowMoneyDetail.gaml");
        }
        #endregion
    }
}
