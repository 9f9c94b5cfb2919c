/*
 * Serves as the query-condition page for the department multi-column balance report. It adds a
 * department selector, limited to the InsideOnly option, to the shared query page. Saved
 * conditions are restored from a hash keyed condition01 to condition07. Both query paths require a
 * department and a positive rights check from the service. The chosen department is written into
 * the summary parameters and into the "is_Xtypeid" page parameter for the report.
 */
using System;
using System.Windows;
using System.Windows.Browser;

using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage;
using Galbenia.Windows.Controls;
using Carpa.Net;
using System.Collections.Generic;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Windows.Controls.Primitives;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    public class DepartmentMutilColBalanceQueryAction : AssReportQueryParentAction<DepartmentMutilColBalanceQueryForm, IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy.DepartmentMutilColBalanceQueryServiceProxy>
    {
        #region DepartmentMutilColBalanceQueryAction
        public override void Initialize()
        {
            base.Initialize();
            this.Form.edtDepartment.SelectorPageParams["SelectOption"] = new System.Collections.Generic.List<ClientCommonLibrary.Common.BaseSelectOption> { ClientCommonLibrary.Common.BaseSelectOption.InsideOnly };

        }
        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            // The root node carries no saved department, so both the id and the display text are
            // cleared.
            this.Form.edtDepartment.Value = "";
            this.Form.edtDepartment.Text = "";

        }


        /// <summary>
        /// condition07 "1" restores condition01 and condition02 as begin and end periods; any other
        /// value restores them as dates. condition03 equal to 1, which is also the default, ticks
        /// chkAccount, and condition04 and condition05 hold the department id and text.
        /// </summary>
        protected override void SetValueForNode(Carpa.Collections.IHashObject hs)
        {
            periodOrDate.Value = hs.GetValue<int>("condition07", 1);
            beginPeriod.DefaultSelIndex0 = true;
            endPeriod.DefaultSelIndex0 = true;
            if (hs.GetValue<string>("condition07") == "1")
            {
                DoDateQueryCheck(true);
                beginPeriod.Value = hs.GetValue<string>("condition01");
                endPeriod.Value = hs.GetValue<string>("condition02");
            }
            else
            {
                DoDateQueryCheck(false);
                beginDate.Value = hs.GetValue<DateTime>("condition01");
                endDate.Value = hs.GetValue<DateTime>("condition02");
            }

            chkAccount.IsChecked = hs.GetValue<int>("condition03", 1) == 1;
            this.Form.edtDepartment.Value = hs["condition04"].ToString();
            this.Form.edtDepartment.Text = hs["condition05"].ToString();
            // Selects the first account-type child whose text equals condition06 and updates its
            // image. When nothing matches, the current selection is kept.
            foreach (TreeNode node in myAtype.ChildNodes)
            {
                if (node.Text.Equals(hs["condition06"].ToString()))
                {
                    myAtype.SelectedNode = node;
                    SetAtypeTreeNodeImage(node, myAtype.SelectedNode);
                    break;
                }
            }

        }

        protected override void CheckSummaryQueryParam()
        {
            base.CheckSummaryQueryParam();
            // The text is tested for emptiness, but the rights check uses the department's Value
            // id.
            UIUtils.CheckError(string.IsNullOrEmpty(this.Form.edtDepartment.Text),
                "部门条件不能为空，请选择部门。");
            UIUtils.CheckError(!Service.DepartmentHasRights(this.Form.edtDepartment.Value.ToString()),
                string.Format(
                "您没有\"{0}\"部门的基本信息权限，请重新选择部门。",
                this.Form.edtDepartment.Text));
        }

        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();
            UIUtils.CheckError(string.IsNullOrEmpty(this.Form.edtDepartment.Text),
                "部门条件不能为空，请选择部门。");
            UIUtils.CheckError(!Service.DepartmentHasRights(this.Form.edtDepartment.Value.ToString()),
                string.Format(
                "您没有\"{0}\"部门的基本信息权限，请重新选择部门。",
                this.Form.edtDepartment.Text));
        }

        /// <summary>
        /// Moves the value that base placed in condition09 into condition07 and blanks condition09.
        /// For example, "1" ends up in condition07, the key that SetValueForNode reads to choose
        /// period mode.
        /// </summary>
        protected override void SetSummaryQueryParam(string as_mode, Carpa.Collections.IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);

            param["condition07"] = param["condition09"];
            param["condition09"] = "";
            param["condition04"] = (this.Form.edtDepartment.Value);
            param["condition05"] = (this.Form.edtDepartment.Text);

        }

        protected override void SetCondition()
        {
            base.SetCondition();
            // Passes the selected department id to the report page as "is_Xtypeid".
            this.PageParams["is_Xtypeid"] = this.Form.edtDepartment.Value;

        }
        #endregion DepartmentMutilColBalanceQueryAction

        #region Constructor
        public DepartmentMutilColBalanceQueryAction(DepartmentMutilColBalanceQueryForm form)
            : base(form)
        {
        }
        public DepartmentMutilColBalanceQueryAction()
            : base()
        {
        }
        #endregion Constructor

        #region CreateForm
        protected override DepartmentMutilColBalanceQueryForm CreateForm()
        {
            return GamlReader.LoadForm<DepartmentMutilColBalanceQueryForm>(
                "FAManage/Report/AssReport/DepartmentReport/DepartmentMutilColBalanceQuery.gaml");
        }
        #endregion CreateForm
    }
}
