/*
 * Client query action for a report over one account and one customer. It extends a shared report
 * query action, and each override calls the base first before adding its own step. The account and
 * customer pickers are copied to and from a parameter map under keys condition04 to condition07.
 * Filled-in and permission checks run before a query. Page parameters are then set, and a zero
 * period is replaced by the current period from the service.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage;
using IndustryTradeServer.FAManage.Report.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy;
using CommonClient;
using CommonServer;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    public class CustomerThreeColBalanceQueryAction : AssReportQueryParentAction<CustomerThreeColBalanceQueryForm, CustomerThreeColBalanceQueryServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            SetForeign();
            this.Form.edtAtype.SelectorPageParams["ShowUsercode"] = true;
            //选择会计科目
            this.Form.edtAtype.SelectorPageParams["CheckAssis"] = "0010000000";
            // Both pickers take only the Detail selection option.
            this.Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Detail };
            this.Form.edtBtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Detail };
        }

        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            // Clearing both Value and Text on the root node stops an earlier node's account or
            // customer from carrying into a new query.
            this.Form.edtBtype.Value = "";
            this.Form.edtBtype.Text = "";
            this.Form.edtAtype.Value = "";
            this.Form.edtAtype.Text = "";
        }

        protected override void SetValueForNode(IHashObject hs)
        {
            base.SetValueForNode(hs);
            // These keys must match the ones written in SetSummaryQueryParam, or a restored node
            // shows the wrong picker. Each entry must be non-null, because ToString is called on
            // it directly.
            this.Form.edtBtype.Value = hs["condition04"].ToString();
            this.Form.edtBtype.Text = hs["condition05"].ToString();
            this.Form.edtAtype.Value = hs["condition06"].ToString();
            this.Form.edtAtype.Text = hs["condition07"].ToString();
        }

        protected override void CheckSummaryQueryParam()
        {
            base.CheckSummaryQueryParam();
            // The checks test Text rather than Value. The permission check calls Value.ToString()
            // on the customer picker, so it comes after the emptiness checks.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtBtype.Text), "客户条件不能为空，请选择客户。");
            //客户权限
            UIUtils.CheckError(!Service.BTypeHasRights(Form.edtBtype.Value.ToString()),
                                       string.Format("您没有\"{0}\"客户的基本信息权限，请重新选择客户。", Form.edtBtype.Text));
        }

        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtBtype.Text), "客户条件不能为空，请选择客户。");
            // This repeats the three summary checks, so a change to one set of checks needs the
            // same change here.
            UIUtils.CheckError(!Service.BTypeHasRights(Form.edtBtype.Value.ToString()),
                                      string.Format("您没有\"{0}\"客户的基本信息权限，请重新选择客户。", Form.edtBtype.Text));
        }

        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);
            param["condition04"] = this.Form.edtBtype.Value;
            param["condition05"] = this.Form.edtBtype.Text;
            param["condition06"] = this.Form.edtAtype.Value;
            param["condition07"] = this.Form.edtAtype.Text;
        }

        protected override void SetCondition()
        {
            base.SetCondition();
            // Text is trimmed, so text that is only whitespace sends an empty id even if Value is
            // still set.
            PageParams["is_Xtypeid"] = string.IsNullOrEmpty(this.Form.edtBtype.Text.Trim()) ? "" : this.Form.edtBtype.Value;
            PageParams["is_AtypeId"] = string.IsNullOrEmpty(this.Form.edtAtype.Text.Trim()) ? "" : this.Form.edtAtype.Value;
            PageParams["IsCheckBase"] = 1;
            PageParams["ForeignInUse"] = this.Form.edtForeign.IsEnabled;
            PageParams["DateType"] = this.Form.Period.Value;
            // The period range is set only when DateType is 1. A zero begin or end period counts
            // as unset and falls back to the service value. For example, with begin 0 and end 5,
            // the service is called once, BeginPeriod gets its result, and EndPeriod stays 5.
            if (PageParams.GetValue<int>("DateType", 0) == 1)
            {
                int bPeriod = AppUtils.ToInt32(beginPeriod.Value);
                int ePeriod = AppUtils.ToInt32(endPeriod.Value);
                int period = 0;
                if (bPeriod == 0 || ePeriod == 0)
                    period = Service.GetCurrentPeriodSix();
                PageParams["BeginPeriod"] = bPeriod == 0 ? period : bPeriod;
                PageParams["EndPeriod"] = ePeriod == 0 ? period : ePeriod;
            }
        }

        public CustomerThreeColBalanceQueryAction(CustomerThreeColBalanceQueryForm form)
            : base(form)
        { }

        public CustomerThreeColBalanceQueryAction()
        { }

        protected override CustomerThreeColBalanceQueryForm CreateForm()
        {
            // The form is built from its layout file at the given path.
            return GamlReader.LoadForm<CustomerThreeColBalanceQueryForm>("FAManage/Report/AssReport/CustomerReport/CustomerThreeColBalanceQuery.gaml");
        }
    }
}
