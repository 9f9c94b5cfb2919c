/*
 * Adds an account selector to the inherited query conditions of AssReportQueryParentAction for an
 * account/contact-unit balance report. Each override calls its base first and then handles the
 * account field. Initialize restricts the selector, the root node clears it, and a node restores
 * it from condition06/condition07. Both checks require its text, and a summary query writes it
 * back to condition06/condition07. SetCondition also stores the account Value in PageParams under
 * is_Xtypeid.
 */
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Report.AssReport;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 会计科目/往来单位余额表——会计科目条件选择器控制器
    /// </summary>
    public class AtypeMtypeBalanceQueryAction : AssReportQueryParentAction<AtypeMtypeBalanceQueryForm, AtypeMtypeBalanceQueryServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

            #region 会计科目选择器
            Form.edtAtype.SelectorPageParams["ShowUsercode"] = true;
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.LastLevel }; //必须为明细节点;
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0000100000"; //为往来单位核算的科目
            #endregion
        }
        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            Form.edtAtype.Value = "";
            Form.edtAtype.Text = "";
        }
        /// <summary>根据节点设置表格检索界面参数值</summary>
        protected override void SetValueForNode(IHashObject hs)
        {
            base.SetValueForNode(hs);
            // Reads back the pair that SetSummaryQueryParam writes: condition06 holds the account
            // value and condition07 its display text.
            Form.edtAtype.Value = hs["condition06"].ToString();
            Form.edtAtype.Text = hs["condition07"].ToString();
        }
        protected override void CheckSummaryQueryParam()
        {
            base.CheckSummaryQueryParam();
            // Only Text is tested, so a selector with a value but empty text still fails this
            // check.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
        }
        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();
            // Same account rule as the summary check, applied on the non-summary check path.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
        }
        /// <summary>
        /// 设置前查询入参
        /// </summary>
        /// <param name="as_mode">路径</param>
        /// <param name="param">参数</param>
        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);

            // These run after the base call, so the fixed condition04 and condition05 values
            // replace anything the base wrote there.
            param["condition04"] = "00000";
            param["condition05"] = string.Empty;
            param["condition06"] = Form.edtAtype.Value;
            param["condition07"] =Form.edtAtype.Text;
        }

        /// <summary>设置查询条件</summary>
        protected override void SetCondition()
        {
            // After the base conditions are set, is_Xtypeid receives the account selector's Value
            // converted with ToString.
            base.SetCondition();
            //保存往来单位编码入参 
            PageParams["is_Xtypeid"] = Form.edtAtype.Value.ToString();
        }

        public AtypeMtypeBalanceQueryAction(AtypeMtypeBalanceQueryForm form) : base(form) { }

        public AtypeMtypeBalanceQueryAction() { }

        protected override AtypeMtypeBalanceQueryForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<AtypeMtypeBalanceQueryForm>("FAManage/Report/AssReport/MtypeReport/AtypeMtypeBalanceQuery.gaml");
        }
    }
}
