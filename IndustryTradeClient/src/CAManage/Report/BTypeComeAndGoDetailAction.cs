/*
 * Sets up the business-unit come-and-go detail report on top of a shared come-and-go base action.
 * After the base initialization runs, it relabels three base-info columns and picks the grid's
 * default visible columns. The form itself is loaded from its GAML layout file.
 */
using System.Linq.Expressions;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeClient.CAManage.Common;
using IndustryTradeServer.CAManage.Report.Proxy;

namespace IndustryTradeClient.CAManage.Report
{
    public class BTypeComeAndGoDetailAction : CSComeAndGoDetailBaseAction<BTypeComeAndGoDetailForm, BTypeComeAndGoDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

            // Earlier caption replacements are dropped before these three are registered.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            Form.grid.AddReplaceBaseInfoCaption("bvtypeid", "单位", "结算单位");
            Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "发货单位");


            // The first list gives the captions shown by default, and the second gives the
            // base-info field ids that were relabelled just above.
            CommonFunc.SetGridDefaultColumns(Form.grid, "日期,单据类型,单据编号,摘要,付款日期,制单人,本期增加,本期减少,余额", "bvtypeid,btypeid,etypeid", false);
        }

        public BTypeComeAndGoDetailAction(BTypeComeAndGoDetailForm form) : base(form) { }

        public BTypeComeAndGoDetailAction() { }

        protected override BTypeComeAndGoDetailForm CreateForm() { return GamlReader.LoadForm<BTypeComeAndGoDetailForm>("CAManage/Report/BTypeComeAndGoDetail.gaml"); }
    }
}
