/*
 * Runs the customer balance report query behind a form loaded from a gaml layout, with a customer
 * selector that offers only last-level entries. Each override calls the base step first and then
 * adds the customer part. The customer's code and name go into the summary parameters as
 * condition04 and condition05, and SetValueForNode reads them back from those same keys when a
 * drill-down node is restored. Both checks require a customer, and the detail check also asks the
 * service about rights. SetCondition sends the customer, foreign-ledger and date-type settings to
 * the page.
 */
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    public class CustomerAtypeBalanceQueryAction
        : AssReportQueryParentAction<CustomerAtypeBalanceQueryForm,CustomerAtypeBalanceQueryServiceProxy>
    {
        #region 构造函数
 
        public CustomerAtypeBalanceQueryAction(CustomerAtypeBalanceQueryForm form)
            : base(form)
        {
        }

        public CustomerAtypeBalanceQueryAction()
        {
        }

        #endregion

        /// <summary>
        /// 创建窗口，由子类实现
        /// </summary>
        protected override CustomerAtypeBalanceQueryForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<CustomerAtypeBalanceQueryForm>("FAManage/Report/AssReport/CustomerReport/CustomerAtypeBalanceQuery.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            (Form.edtBtype.SelectorPageParams)["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.OnlyLastLevel };
            SetForeign();
        }

        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            // At the root node the customer is cleared, so the root query does not keep a customer
            // picked at a lower level.
            Form.edtBtype.Value = "";
            Form.edtBtype.Text = "";
        }

        protected override void SetValueForNode(IHashObject hs)
        {
            base.SetValueForNode(hs);
            // Reads the keys that SetSummaryQueryParam writes: condition04 holds the code and
            // condition05 holds the name.
            Form.edtBtype.Value = hs["condition04"].ToString();
            Form.edtBtype.Text = hs["condition05"].ToString();
        }

        /// <summary>
        /// 执行衍生汇总操作当查询条件校验
        /// </summary>
        protected override void CheckSummaryQueryParam()
        {
            base.CheckSummaryQueryParam();
            // The summary check only needs a customer name. The first argument to CheckError is
            // the error condition.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtBtype.Text),"客户条件不能为空，请选择客户。");
        }

        /// <summary>
        /// 执行明细查询当查询条件校验
        /// </summary>
        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtBtype.Text),"客户条件不能为空，请选择客户。");
            // The detail check also asks the service whether the user has rights to the selected
            // customer code. It runs only after the empty check above.
            UIUtils.CheckError(!Service.HasVendorOrCustomerRights(Form.edtBtype.Value.ToString()),string.Format("您没有{0}客户的基本信息权限，请重新选择客户。",Form.edtBtype.Text));
        }

        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);
            param["condition04"] = Form.edtBtype.Value;//客户代码
            param["condition05"] = Form.edtBtype.Text; //客户名称
        }

        protected override void SetCondition()
        {
            base.SetCondition();
            // A blank or whitespace-only name sends an empty id, so a Value left behind after the
            // text is cleared is not sent.
            PageParams["is_Xtypeid"] = string.IsNullOrEmpty(Form.edtBtype.Text.Trim())  ? "" : Form.edtBtype.Value;//客户代码
            PageParams["IsCheckBase"] = 1; //检查客户或职员基础数据权限
            PageParams["ForeignInUse"] = Form.edtForeign.IsEnabled;//是否启用外账
            PageParams["DateType"] = Form.Period.Value;//日期类型
            // The period range is filled in only when DateType is 1.
            if (PageParams.GetValue<int>("DateType", 0) == 1)
            {
                int iBeginPeriod = AppUtils.ToInt32(beginPeriod.Value);
                int iEndPeriod = AppUtils.ToInt32(endPeriod.Value);
                int iPeriod = 0;
                // The current period is fetched only when one bound is 0, and it replaces only
                // that bound. For example, begin 3, end 0 and current 5 give BeginPeriod 3 and
                // EndPeriod 5.
                if (iBeginPeriod == 0 || iEndPeriod == 0)
                {
                    iPeriod = Service.GetCurrentPeriodSix();
                }
                PageParams["BeginPeriod"] = iBeginPeriod == 0 ? iPeriod : iBeginPeriod;//起始期
                PageParams["EndPeriod"] = iEndPeriod == 0 ? iPeriod : iEndPeriod;//结束期
            }
        }
    }

}
