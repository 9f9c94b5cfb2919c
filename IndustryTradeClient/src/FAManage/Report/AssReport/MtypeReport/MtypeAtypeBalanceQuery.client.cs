/*
 * Adds a multi-select Mtype selector to the shared assistant-report query page and ties it to the
 * parameters the base class passes around. Its value and text travel as condition04 and
 * condition05 in summary parameters and are read back from a node's hash; a plain query sends only
 * the value, as is_Xtypeid.
 */
namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    using System.Collections.Generic;
	using Carpa.Collections;
	using Galbenia.Windows;
	using Galbenia.Windows.Controls;
	using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport;
    using ClientCommonLibrary.Common;
    using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;

	
	public class MtypeAtypeBalanceQueryAction : AssReportQueryParentAction<MtypeAtypeBalanceQueryForm, MtypeAtypeBalanceQueryServiceProxy>
    {
        public override void Initialize()
		{
            // The selector is switched to multi-select after base initialisation, so several
            // entries can be picked.
            base.Initialize();
            ((SelectorEdit) Form.edtMtype).SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SelectMulti };
        }
        /// <summary>
        /// 设置科目主目上级 不需要 所有为空字符
        /// </summary>
        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            // At the root node both value and text are cleared to empty strings, not null.
            Form.edtMtype.Value = "";
            Form.edtMtype.Text = "";
        }
	    /// <summary>
        /// 科目主目级别（选择对应级别值）
        /// </summary>
        /// <param name="hs"></param>
        protected override void SetValueForNode(IHashObject hs)
        {
            base.SetValueForNode(hs);
            // The node must carry condition04 and condition05; ToString is called on them
            // directly, so a null entry throws here.
            Form.edtMtype.Value = hs["condition04"].ToString();//科目主目
            Form.edtMtype.Text = hs["condition05"].ToString();
        }
	    /// <summary>
        /// 选择按级别/明细科目汇总 需要检查科目主目
        /// </summary>
        protected override void CheckSummaryQueryParam()
        {
            // Only delegates to the base check; nothing Mtype-specific is added.
            base.CheckSummaryQueryParam();
    	}
        /// <summary>
        /// 按科目查询需要检查科目主目
        /// </summary>
        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();
    	}
        /// <summary>
        /// 设置高级查询中科目主目Id值及科目主目值到自定义参数
        /// </summary>
        /// <param name="as_mode">汇总方式</param>
        /// <param name="param">自定义参数</param>
        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);

            param["condition04"] = Form.edtMtype.Value;
            param["condition05"] = Form.edtMtype.Text;
            // condition06 and condition07 are sent as these fixed values whatever the summary
            // mode.
            param["condition06"] = "00000";
            param["condition07"] = "";
        }
       /// <summary>
        /// 按科目的查询赋值 科目主目
        /// </summary>
        protected override void SetCondition()
        {
            base.SetCondition();
           // The id is sent only when the shown text is non-blank: text "  " trims to empty and
           // yields "" even if Value still holds an id.
           PageParams["is_Xtypeid"] = string.IsNullOrEmpty(Form.edtMtype.Text.Trim()) ? "" : Form.edtMtype.Value;
        }
		public MtypeAtypeBalanceQueryAction(MtypeAtypeBalanceQueryForm form) : base(form){}
		public MtypeAtypeBalanceQueryAction ()
		{
		}

		protected override MtypeAtypeBalanceQueryForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<MtypeAtypeBalanceQueryForm> ("FAManage/Report/AssReport/MtypeReport/MtypeAtypeBalanceQuery.gaml");
		}
	}

}
