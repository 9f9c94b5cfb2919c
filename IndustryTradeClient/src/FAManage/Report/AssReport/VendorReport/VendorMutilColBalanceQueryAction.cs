/*
 * Adds a vendor selector to the conditions of AssReportQueryParentAction for a vendor multi-column
 * balance report. Before a summary query, SetSummaryQueryParam moves the value the base wrote to
 * condition09 into condition07 and stores the vendor in condition04/condition05. SetValueForNode
 * reverses this: condition07 is the period-or-date choice, condition01/02 the range, condition03
 * the accounting checkbox, and condition06 the account tree node text. Both checks demand a vendor
 * name and service-confirmed rights to that vendor. SetCondition stores the vendor in is_Xtypeid.
 */
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Report.AssReport;
using IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
    /// <summary>
    /// 供应商多栏余额表条件选择器控制器
    /// </summary>
    public class VendorMutilColBalanceQueryAction : AssReportQueryParentAction<VendorMutilColBalanceQueryForm, VendorMutilColBalanceQueryServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

            Form.edtVendor.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.LastLevel }; //必须为明细节点;
        }
        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            Form.edtVendor.Value = "";
            Form.edtVendor.Text = "";
        }
        /// <summary>根据节点设置表格检索界面参数值</summary>
        protected override void SetValueForNode(IHashObject hs)
        {
            // condition07 defaults to 1 when absent, and both period lists are set to default to
            // their first entry before any value is assigned.
            periodOrDate.Value = hs.GetValue<int>("condition07", 1);
            beginPeriod.DefaultSelIndex0 = true;
            endPeriod.DefaultSelIndex0 = true;

            // A string value of "1" takes the period branch, which calls DoDateQueryCheck(true)
            // and reads condition01/02 as periods. Any other value takes the date branch and reads
            // the same keys as DateTime.
            if (hs.GetValue<string>("condition07") == "1")
            {
                DoDateQueryCheck(true);
                beginPeriod.Value = hs.GetValue<string>("condition01");
                endPeriod.Value = hs.GetValue<string>("condition02");
            }
            else
            {
                DoDateQueryCheck(false);
                beginDate.Value = hs.GetValue<System.DateTime>("condition01");
                endDate.Value = hs.GetValue<System.DateTime>("condition02");
            }

            // condition03 defaults to 1, so the box is checked unless the node stores another
            // value.
            chkAccount.IsChecked = hs.GetValue<int>("condition03", 1) == 1;
            Form.edtVendor.Value = hs["condition04"].ToString();
            Form.edtVendor.Text = hs["condition05"].ToString();
            
            // Compares the account tree's child nodes by display text with condition06. The first
            // match is selected and its image updated; with no match, the current selection is
            // kept.
            foreach (TreeNode node in this.myAtype.ChildNodes)
            {
                if (node.Text.Equals(hs["condition06"].ToString()))
                {
                    this.myAtype.SelectedNode = node;
                    SetAtypeTreeNodeImage(node, myAtype.SelectedNode);
                    break;
                }
            }
        }
        protected override void CheckSummaryQueryParam()
        {
            base.CheckSummaryQueryParam();

            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtVendor.Text), "供应商条件不能为空，请选择供应商。");
            // Besides a non-empty name, the service must confirm rights to the vendor's Value. The
            // message names the vendor by its Text.
            UIUtils.CheckError(!Service.BTypeHasRights(Form.edtVendor.Value.ToString()), string.Format("您没有\"{0}\"供应商的基本信息权限，请重新选择供应商。", Form.edtVendor.Text));
        }
        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();

            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtVendor.Text), "供应商条件不能为空，请选择供应商。");
            // Same two rules as the summary check, applied on the non-summary check path.
            UIUtils.CheckError(!Service.BTypeHasRights(Form.edtVendor.Value.ToString()), string.Format("您没有\"{0}\"供应商的基本信息权限，请重新选择供应商。", Form.edtVendor.Text));
        }
        /// <summary>
        /// 设置前查询入参
        /// </summary>
        /// <param name="as_mode">路径</param>
        /// <param name="param">参数</param>
        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);

            // Order matters: condition07 takes condition09's value before condition09 is blanked,
            // and SetValueForNode later reads that value from condition07.
            param["condition07"] = param["condition09"];
            param["condition09"] = "";
            param["condition04"] = Form.edtVendor.Value;
            param["condition05"] = Form.edtVendor.Text;
        }
        /// <summary>设置查询条件</summary>
        protected override void SetCondition()
        {
            // After the base conditions are set, is_Xtypeid receives the vendor selector's Value
            // as is, without ToString.
            base.SetCondition();
            //保存往来单位编码入参
            PageParams["is_Xtypeid"] = Form.edtVendor.Value;
        }
        public VendorMutilColBalanceQueryAction(VendorMutilColBalanceQueryForm form) : base(form) { }

        public VendorMutilColBalanceQueryAction() { }

        protected override VendorMutilColBalanceQueryForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<VendorMutilColBalanceQueryForm>("FAManage/Report/AssReport/VendorReport/VendorMutilColBalanceQuery.gaml");
        }
    }
}
