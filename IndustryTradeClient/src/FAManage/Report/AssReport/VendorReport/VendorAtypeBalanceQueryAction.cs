/*
 * Drives the query-condition form for the vendor balance report by extending the shared query base
 * action with a vendor selector, edtBtype. Each override calls the base step first, then restores,
 * clears, validates or saves the vendor id and name under condition04 and condition05. Before
 * printing, CheckQueryParam also asks the service whether the user has rights to the chosen
 * vendor. SetCondition then fills the page parameters handed on, including a period range in which
 * a zero bound is replaced by the current period.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy;
using Galbenia.Windows.Common;
using IndustryTradeServer.FAManage.Report.AssReport;

namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
    public class VendorAtypeBalanceQueryAction : AssReportQueryParentAction<VendorAtypeBalanceQueryForm, VendorAtypeBalanceQueryServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            SetForeign();
            // Passes only the Detail select option to the vendor selector's page.
            Form.edtBtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.Detail };
        }

                /// <summary>
        /// 给供应商科目编码Tree的根节点赋值
        /// </summary>
        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            Form.edtBtype.Value = "";
            Form.edtBtype.Text = "";
        }

        /// <summary>
        /// 给供应商科目编码Tree的明细节点赋值
        /// </summary>
        /// <param name="hs">条件参数hashObject</param>
        protected override void SetValueForNode(IHashObject hs)
        {
            base.SetValueForNode(hs);

            // The vendor id and name come from the keys that SetSummaryQueryParam writes, so the
            // two methods must stay in step.
            Form.edtBtype.Value = hs["condition04"].ToString();
            Form.edtBtype.Text = hs["condition05"].ToString();
        }

        /// <summary>
        /// 检验条件界面预处理选项
        /// </summary>
        protected override void CheckSummaryQueryParam()
        {
            base.CheckSummaryQueryParam();
            // Only the display text is tested, so an empty name fails the check whatever Value
            // holds.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtBtype.Text), "供应商条件不能为空，请选择供应商。");
        }

        /// <summary>
        /// 检验打印界面预处理选项
        /// </summary>
        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtBtype.Text), "供应商条件不能为空，请选择供应商。");
            // Unlike the summary check, the print check also asks the service about rights for the
            // selected vendor id and names the vendor's text in the message.
            UIUtils.CheckError(!Service.HasVendorOrCustomerRights(Form.edtBtype.Value.ToString()), string.Format("您没有{0}供应商的基本信息权限，请重新选择供应商。", Form.edtBtype.Text));
        }

        /// <summary>
        /// 保存摘要条件
        /// </summary>
        /// <param name="as_mode">查询模式</param>
        /// <param name="param">条件参数hashObject</param>
        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);
            param["condition04"] = Form.edtBtype.Value;
            param["condition05"] = Form.edtBtype.Text;

        }

                /// <summary>
        /// 进入打印界面所需参数
        /// </summary>
        protected override void SetCondition()
        {
            base.SetCondition();
            PageParams["is_Xtypeid"] = string.IsNullOrEmpty(Form.edtBtype.Text.Trim()) ? "" : Form.edtBtype.Value;
            // ForeignInUse follows whether the foreign-currency editor is enabled, not what it
            // holds.
            PageParams["IsCheckBase"] = 1;
            PageParams["ForeignInUse"] = Form.edtForeign.IsEnabled;

            //期间
            PageParams["DateType"] = Form.Period.Value;
            // Period bounds are filled only when the date type is 1. With a missing DateType, the
            // default 0 skips this block.
            if(PageParams.GetValue<int>("DateType",0) == 1)
            {
                int liBeginPeriod = AppUtils.ToInt32(beginPeriod.Value);
                int liEndPeriod = AppUtils.ToInt32(endPeriod.Value);
                int currentPeriod = 0;
                // The service is called at most once, and only when a bound is 0. For example,
                // begin 0 and end 5 with a current period of 3 gives BeginPeriod 3 and EndPeriod
                // 5; nonzero bounds pass through unchanged.
                if (liBeginPeriod == 0 || liEndPeriod == 0)                     //如果期间为0，则复制当前期间
                    currentPeriod = Service.GetCurrentPeriodSix();
                PageParams["BeginPeriod"] = liBeginPeriod == 0 ? currentPeriod : liBeginPeriod;
                PageParams["EndPeriod"] = liEndPeriod == 0 ? currentPeriod : liEndPeriod;                                          //期间
            }
        }
        #region 构造函数
        public VendorAtypeBalanceQueryAction(VendorAtypeBalanceQueryForm form)
            : base(form)
        {
        }

        public VendorAtypeBalanceQueryAction()
        {
        }

        protected override VendorAtypeBalanceQueryForm CreateForm()
        {
            return GamlReader.LoadForm<VendorAtypeBalanceQueryForm>(@"FAManage/Report/AssReport/VendorReport/VendorAtypeBalanceQuery.gaml");
        }
        #endregion
    }
}
