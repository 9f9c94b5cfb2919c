/*
 * Sets up a goods detail report. Initialize runs the base setup and limits red highlighting to
 * quantity and amount columns. SetMyRight then applies the print and export setting and restricts
 * cost columns, and Initialize finally sets the default grid columns. CreateForm loads the form
 * layout from a gaml resource. GetQueryCondition turns the shared report condition into the
 * goods-detail condition.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.SaleManage.Report.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Report;



namespace IndustryTradeClient.SaleManage.Report
{
    public class GetGoodsDetailAction : DetailReportParentAction<GetGoodsDetailForm, GetGoodsDetailServiceProxy>
    {
        public GetGoodsDetailAction(GetGoodsDetailForm form)
            : base(form)
        {
        }

        public GetGoodsDetailAction()
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            // The inherited needRedCol list is replaced, so only these four columns get red
            // highlighting.
            needRedCol.Clear();
            needRedCol.Add("qty");
            needRedCol.Add("total");
            needRedCol.Add("taxtotal");
            needRedCol.Add("tax_total");

            SetMyRight();
            // The default columns are given as one comma-separated string of Chinese captions,
            // followed by a separate ptypeid,ktypeid field string.
            CommonFunc.SetGridDefaultColumns(Form.grid, "日期,单据编号,单据类型,摘要,数量,单价,金额,税额,含税金额", "ptypeid,ktypeid", false);
        }

        private void SetMyRight()
        {
            // Print, export and distribution are all driven by the same IsShowPrint query
            // parameter.
            Form.btnPrint.IsVisible = queryParams.GetValue<bool>("IsShowPrint");
            Form.grid.AllowExport = queryParams.GetValue<bool>("IsShowPrint");
            Form.grid.AllowDistributingReport = queryParams.GetValue<bool>("IsShowPrint");

            ClientCommonLibrary.Common.DynamicColumn dc = new ClientCommonLibrary.Common.DynamicColumn(Form.grid, false);
            // Without the CheckViewCost right, the price and amount columns are restricted.
            if (!System.Convert.ToBoolean(ServerContext["CheckViewCost"]))
            {
                // The restricted fields are passed as one comma-separated string; total, taxtotal
                // and tax_total are also among the red-highlighted columns.
                dc.AddFieldLimit("price,total,taxprice,taxtotal,tax_total");
            }
        }

        protected override GetGoodsDetailForm CreateForm()
        {
            return GamlReader.LoadForm<GetGoodsDetailForm>("SaleManage/Report/GetGoodsDetail.gaml");
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // Building the condition is handed entirely to KGoodsDetailCondition on the shared
            // query condition.
            return queryCondition.KGoodsDetailCondition();
        }    
    }
}
