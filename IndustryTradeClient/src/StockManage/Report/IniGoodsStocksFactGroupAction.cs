/*
 * Drives an opening-stock group report that sits beside a warehouse tree, with the grid query
 * keyed by ktypeid starting at "00000". Initialize and the refresh button both reset ktypeid to
 * that value, and the refresh button also rebuilds the tree from the service before reloading the
 * grid. On load the first tree node is expanded and selected. Printing adds the selected node's
 * text as a header field. The detail button checks a permission held in a hidden field, then a
 * service limit, before it opens the detail page for the selected goods row.
 */
using System;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    public class IniGoodsStocksFactGroupAction : CommonClient.Report.IniGoodsParentAction<IniGoodsStocksFactGroupForm, IniGoodsStocksFactGroupServiceProxy>
    {

        public override void Initialize()
        {
            base.Initialize();
            // This is the same starting value that btnRefresh1Click restores after it rebuilds the
            // tree.
            queryParams["ktypeid"] = "00000";
        }
      

        protected override void InitDefaultShowCaptions()
        {
            // The captions and base-info field names added here are shown by default; both
            // collections are inherited.
            defaultShowCaptions.Add("批号");
            defaultShowCaptions.Add("到期日期");
            defaultShowCaptions.Add("期初数量");
            defaultShowCaptions.Add("副单位数量");

            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("ftypeid");
            defaultShowBaseInfoFields.Add("stypeid");

        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            // The header field's data field equals its display name, and MasterData is keyed by
            // that same name. The value is the selected tree node's text, so a node must be
            // selected before printing.
            var masterField = new MasterFieldData { name = "仓    库" };
            masterField.dataField = masterField.name;
            masterField.value = Form.tvParRec.SelectedNode.Text;
            e.MasterFields.Add(masterField);
            e.MasterData.Add(masterField.name, masterField.value);
        }
        internal void DobtnDetailViewClick(object sender, EventArgs e)
        {            if (Form.grid.SelectedRowData == null || string.IsNullOrEmpty(Form.grid.SelectedRowData.GetValue<string>("ptypeid"))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(Form.grid, Form.grid.SelectedRowData)) return;
            bool bPower = Convert.ToBoolean(Form.FindControl<HiddenField>("IsShowDetail").Value);
            UIUtils.CheckError(!bPower, "没有使用期初实物库存结存单明细表的权限。");
            var param = new HashObject();
            param["PTypeId"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            param["KTypeId"] = queryParams.GetValue<string>("ktypeid");
            // The label joins the goods full name from the row to the current condition text.
            param["labelStr"] = "存    货" + " : " + Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname") + "  " + Form.lblCondition.Text;

            // The detail page opens only inside the HasLimit callback, after detailLimit (an empty
            // string if absent) has been stored as powerdetail.
            Service.HasLimit(2122, limit =>
            {
                param["powerdetail"] = limit.GetValue<string>("detailLimit", "");
                PageManager.ShowPage(String.Format("{0}/StockManage/Report/IniGoodsStocksFactDetail.gaml", "IndustryTrade"), param);
            });
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // This reads ChildNodes[0], so it requires the tree to have at least one node by the
            // time the form loads.
            Form.tvParRec.ChildNodes[0].IsExpanded = true;
            tvParRec.SelectedNode = tvParRec.ChildNodes[0];
        }
        internal void btnRefresh1Click(object sender, EventArgs e)
        {
            // The tree is rebuilt from the service for pDBName. The callback then expands the
            // first node, clears the condition label, resets ktypeid to "00000" and reloads the
            // grid. Selecting the first node is queued through Dispatcher.BeginInvoke rather than
            // set inline.
            if (null != tvParRec)
                Service.CreateTreeNode(pDBName, result =>
                {
                    tvParRec.DataSource = result;
                    tvParRec.ChildNodes[0].IsExpanded = true;
                    Form.Dispatcher.BeginInvoke(() => { tvParRec.SelectedNode = tvParRec.ChildNodes[0]; });
                    lblCondition.Text = "";
                    queryParams["ktypeid"] = "00000";
                    Form.grid.Pager.Refresh(queryParams);
                });
        }
       
        internal void BtnDoHelp(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("期初/206期初实物库存", false);
        }

        public IniGoodsStocksFactGroupAction(IniGoodsStocksFactGroupForm form) : base(form)
        {
        }

        public IniGoodsStocksFactGroupAction()
        {
        }

        protected override IniGoodsStocksFactGroupForm CreateForm()
        {
            return GamlReader.LoadForm<IniGoodsStocksFactGroupForm>("StockManage/Report/IniGoodsStocksFactGroup.gaml");
        }
    }
}
