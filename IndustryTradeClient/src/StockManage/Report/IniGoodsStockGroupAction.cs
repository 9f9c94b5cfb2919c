/*
 * Action for an opening-stock report grouped by a warehouse tree. Initialize defaults the
 * warehouse key to "00000". InitDefaultShowCaptions lists the columns and base-info fields shown
 * by default, and printing adds the selected warehouse as a header field. The detail button
 * checks, in order, that a real row is selected, that it is not a grouping summary row, and that
 * the form's IsShowDetail flag allows it. It then asks the server for right 2121 and opens the
 * detail page from that callback, passing product, warehouse and a label.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    ///  期初库存表页面 action
    /// </summary>
    public class IniGoodsStockGroupAction : IniGoodsParentAction<IniGoodsStockGroupForm, IniGoodsStockGroupServiceProxy>
    {
        /// <summary>
        /// 页面初始化方法
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // This is written after the base initialization, and DobtnDetailViewClick later
            // forwards it as KTypeId.
            queryParams["ktypeid"] = "00000";
        }

        protected override void InitDefaultShowCaptions()
        {
            // Captions listed here are the report columns shown by default.
            defaultShowCaptions.Add("批号");
            defaultShowCaptions.Add("到期日期");
            defaultShowCaptions.Add("期初数量");
            defaultShowCaptions.Add("单位成本");
            defaultShowCaptions.Add("期初金额");
            defaultShowCaptions.Add("副单位数量");
            // Base-info fields shown by default, keyed by data field name rather than caption.
            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("ftypeid");
            defaultShowBaseInfoFields.Add("stypeid");
        }

        protected override void LoadPrintMasterData(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            var conditionStr = new Galbenia.Windows.Common.MasterFieldData();
            conditionStr.name = "仓    库";
            conditionStr.dataField = conditionStr.name;
            // The printed warehouse header is the text of the node currently selected in the tree.
            conditionStr.value = this.Form.tvParRec.SelectedNode.Text;
            // The same name is used as dataField and as the MasterData key, so the field and its
            // value line up.
            e.MasterFields.Add(conditionStr);
            e.MasterData.Add(conditionStr.name, conditionStr.value);
        }

        #region 按钮事件
        // 明细表
        internal void DobtnDetailViewClick(object sender, EventArgs e)
        {
            if (this.Form.grid.SelectedRowData == null || string.IsNullOrEmpty(this.Form.grid.SelectedRowData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(this.Form.grid, this.Form.grid.SelectedRowData)) return;
            // The permission comes from the string value of a hidden field on the form, parsed as
            // a boolean.
            bool isShowDetail = Convert.ToBoolean(this.Form.FindControl<HiddenField>("IsShowDetail").Value);
            UIUtils.CheckError(!isShowDetail, "没有使用期初库存结存单明细表的权限。");


            var param = new HashObject();
            param["PTypeId"] = this.Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            param["KTypeId"] = queryParams.GetValue<string>("ktypeid");
            // The detail page gets the product full name followed by the current condition label,
            // for example "存     货 : <name>  <condition text>".
            param["labelStr"] = "存     货 : " + this.Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname") + "  " + this.Form.lblCondition.Text;

            this.Service.HasLimit(2121, (limit) =>
            {
                // detailLimit falls back to "" when the answer has none, and the page opens only
                // after this callback runs.
                param["powerdetail"] = limit.GetValue<string>("detailLimit", "");
                PageManager.ShowPage(string.Format("{0}/StockManage/Report/IniGoodsStocksDetail.gaml", "IndustryTrade"), param);
            });
        }
        // 节点展开事件
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // On load, the first tree node is expanded and selected.
            this.Form.tvParRec.ChildNodes[0].IsExpanded = true;
            this.tvParRec.SelectedNode = this.tvParRec.ChildNodes[0];
        }
        // 帮助
        internal void BtnDoHelp(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("期初/204期初库存表", false);
        }
        #endregion 按钮事件

        #region 构造函数
        // 构造函数
        public IniGoodsStockGroupAction(IniGoodsStockGroupForm form)
            : base(form)
        {
        }

        public IniGoodsStockGroupAction()
            : base()
        { 
        }
        #endregion 构造函数

        /// <summary>
        /// 编辑窗口工厂方法
        /// </summary>
        /// <returns></returns>
        protected override IniGoodsStockGroupForm CreateForm()
        {
            // The form is built from the gaml layout at this relative path.
            return GamlReader.LoadForm<IniGoodsStockGroupForm>("StockManage/Report/iniGoodsStockGroup.gaml");
        }
    }
}
