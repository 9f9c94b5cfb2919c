/*
 * Adds two selector filters, edtMtype and edtAtype, to a summary-tree query form whose remaining
 * behaviour comes from the base action. The selector values travel through the param keys
 * condition04 to condition08. SetSummaryQueryParam writes them, and SetValueForNode and
 * DoTreeNodeDataOut read them back when a tree node is chosen. edtAtype must be filled before
 * edtMtype can be opened. Choosing an edtAtype record sets the edtMtype selector's "levelid", and
 * that same value is also copied into PageParams["checkMtypeId"].
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
	public class MtypeThreeColBalanceQueryAction : AssReportQueryParentAction<MtypeThreeColBalanceQueryForm, MtypeThreeColBalanceQueryServiceProxy>
	{
        public override void Initialize()
        {
            // The base setup runs first, then both selectors are limited to leaf entries. edtAtype
            // also gets the extra page params shown.
            base.Initialize();
            (Form.edtAtype.SelectorPageParams as IDictionary<string, object>)["ShowUsercode"] = true;
            (Form.edtAtype.SelectorPageParams as IDictionary<string, object>)["CheckAssis"] = "0000100000";
            (Form.edtAtype.SelectorPageParams as IDictionary<string, object>)["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Leaf };

            (Form.edtMtype.SelectorPageParams as IDictionary<string, object>)["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Leaf };
        }

        /// <summary>
        /// The root node stands for no filter, so both Value and Text of each selector are cleared.
        /// </summary>
        protected override void SetValueForRootNode()
        {
            base.SetValueForRootNode();
            Form.edtMtype.Value = "";
            Form.edtMtype.Text = "";
            Form.edtAtype.Value = "";
            Form.edtAtype.Text = "";
        }

        /// <summary>
        /// This expects the node hash to hold the keys condition04 to condition07, as
        /// SetSummaryQueryParam writes them.
        /// </summary>
        protected override void SetValueForNode(IHashObject hs)
        {
            base.SetValueForNode(hs);
            Form.edtMtype.Value = hs["condition04"].ToString();
            Form.edtMtype.Text = hs["condition05"].ToString();
            Form.edtAtype.Value = hs["condition06"].ToString();
            Form.edtAtype.Text = hs["condition07"].ToString();
        }

        /// <summary>
        /// Both the summary check and the plain query check stop the query when edtAtype has no
        /// text.
        /// </summary>
        protected override void CheckSummaryQueryParam()
        {
            base.CheckSummaryQueryParam();
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
        }

        protected override void CheckQueryParam()
        {
            base.CheckQueryParam();
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtAtype.Text), "会计科目不能为空，请选择会计科目。");
        }

        protected override void SetSummaryQueryParam(string as_mode, IHashObject param)
        {
            base.SetSummaryQueryParam(as_mode, param);
            param["condition04"] = Form.edtMtype.Value;
            param["condition05"] = Form.edtMtype.Text;
            param["condition06"] = Form.edtAtype.Value;
            param["condition07"] = Form.edtAtype.Text;
            // condition08 saves the levelid that edtAtype_Selected set, so DoTreeNodeDataOut can
            // put it back on the edtMtype selector later.
            param["condition08"] = Form.edtMtype.SelectorPageParams.GetValue<string>("levelid");
        }

        protected override void SetCondition()
        {
            base.SetCondition();
            // Only Text is tested here, after trimming. For example, Text "  " with Value "123"
            // sends "" as is_Xtypeid, so a stale Value is not sent.
            PageParams["is_Xtypeid"] = string.IsNullOrEmpty(Form.edtMtype.Text.Trim()) ? "" : Form.edtMtype.Value;
            PageParams["is_AtypeId"] = Form.edtAtype.Value;
        }

        internal void edtMtype_Click(object sender, EventArgs e)
        {
            // CheckError stops the click while edtAtype is empty, which forces the order edtAtype
            // first, then edtMtype.
            UIUtils.CheckError(Form.edtAtype.Text == "", "请先确定你要选择的科目条件。");
        }

        internal void edtAtype_Selected(object sender, SelectorSelectedEventArgs e)
        {
            // This reads the records returned by the selector form from its hidden field
            // "retRecords". Only the first record is used, cast to Atype.
            HiddenField val = e.Form.FindControl<HiddenField>("retRecords");
            Atype vo = ((List<BaseInfo>)val.Value)[0] as Atype;
            (Form.edtMtype.SelectorPageParams as IDictionary<string, object>)["levelid"] = vo.CheckMtypeID;
            PageParams["checkMtypeId"] = vo.CheckMtypeID;
        }

        protected override void DoTreeNodeDataOut()
        {
            base.DoTreeNodeDataOut();
            (Form.edtMtype.SelectorPageParams as IDictionary<string, object>)["levelid"] = (Form.mySummary.SelectedNode.Data as IHashObject).GetValue<string>("condition08");
            PageParams["checkMtypeId"] = (Form.mySummary.SelectedNode.Data as IHashObject).GetValue<string>("condition08");
        }

        public MtypeThreeColBalanceQueryAction(MtypeThreeColBalanceQueryForm form)
            : base(form)
        { }

        public MtypeThreeColBalanceQueryAction()
        { }

        protected override MtypeThreeColBalanceQueryForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeThreeColBalanceQueryForm>("FAManage/Report/AssReport/MtypeReport/MtypeThreeColBalanceQuery.gaml");
        }
    }
}
