/*
 * Runs the customer multi-column balance report query on top of a shared report query action,
 * adding a customer selector that must be filled in. Initialization limits the selector to
 * subsidiaries, and choosing the root node clears it. Saved condition hashes restore the period or
 * date range, account flag, customer and type node. Both query paths require a customer the user
 * has rights to, and the customer id and name go into the summary parameters and page parameters.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient;
using CommonClient.Common;
using IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy;
using Newtonsoft.Json;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    public class CustomerMutilColBalanceQueryAction : AssReportQueryParentAction<CustomerMutilColBalanceQueryForm, CustomerMutilColBalanceQueryServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            Form.edtCustomer.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.Subsidiary };
        }
        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            Form.edtCustomer.Value = "";
            Form.edtCustomer.Text = "";
        }
        protected override void SetValueForNode(IHashObject hs)
        {
            // condition07 holds the mode flag, and its integer value defaults to 1 when absent.
            periodOrDate.Value = hs.GetValue<int>("condition07", 1);
            beginPeriod.DefaultSelIndex0 = true;
            endPeriod.DefaultSelIndex0 = true;
            // When the flag is the string "1", condition01/02 are read as period values; any other
            // value reads them as DateTimes for the date range.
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
            // condition03 defaults to 1, so the account box is checked unless the hash stores
            // another value.
            chkAccount.IsChecked = hs.GetValue<int>("condition03", 1) == 1;
            Form.edtCustomer.Value = hs["condition04"].ToString();
            Form.edtCustomer.Text = hs["condition05"].ToString();
            // Selects the first child whose text equals condition06; if none matches, the current
            // selection stays.
            foreach (TreeNode ta in myAtype.ChildNodes)
            {
                if (ta.Text.Equals(hs["condition06"].ToString()))
                {
                    myAtype.SelectedNode = ta;
                    SetAtypeTreeNodeImage(ta, myAtype.SelectedNode);
                    break;
                }
            }

        }

        protected override void CheckSummaryQueryParam()
        {
            base.CheckSummaryQueryParam();
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtCustomer.Text), "客户条件不能为空，请选择客户。");
            // Rights are checked with the customer id in Value, while the message shows the name
            // in Text.
            UIUtils.CheckError(!Service.BTypeHasRights(Form.edtCustomer.Value.ToString()), "您没有\"" + Form.edtCustomer.Text + "\"客户的基本信息权限，请重新选择客户。");
        }

        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtCustomer.Text), "客户条件不能为空，请选择客户。");
            UIUtils.CheckError(!Service.BTypeHasRights(Form.edtCustomer.Value.ToString()), "您没有\"" + Form.edtCustomer.Text + "\"客户的基本信息权限，请重新选择客户。");
        }

        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);
            // Moves the base class's condition09 value into condition07 and blanks condition09, so
            // SetValueForNode reads the mode back from condition07.
            param["condition07"] = param["condition09"];
            param["condition09"] = "";
            // The customer id and name are stored in condition04/05, the keys SetValueForNode
            // restores them from.
            param["condition04"] = Form.edtCustomer.Value;
            param["condition05"] = Form.edtCustomer.Text;
        }
        protected override void SetCondition()
        {
            base.SetCondition();

            // Runs after the base conditions are set and adds the selected customer id as
            // is_Xtypeid.
            PageParams["is_Xtypeid"] = Form.edtCustomer.Value;
        }

        public CustomerMutilColBalanceQueryAction(CustomerMutilColBalanceQueryForm form)
            : base(form)
        {
        }
        public CustomerMutilColBalanceQueryAction()
        {

        }

        protected override CustomerMutilColBalanceQueryForm CreateForm()
        {
            return GamlReader.LoadForm<CustomerMutilColBalanceQueryForm>("FAManage" +
                           "/Report/AssReport/CustomerReport/CustomerMutilColBalanceQuery.gaml");
        }
    }
}
