/*
 * Action for an opening-stock report of goods held by consignment units, grouped by a tree of
 * units keyed by btypeid. Initialize points the shared tree logic at the btype data and defaults
 * the unit key to "00000". ShowConditionText shows that key as no label. Printing adds the
 * selected unit as a "客    户" header. The detail button follows the same checks as the warehouse
 * variant: selected row, not a summary row, and the IsShowDetail flag. It then requests right 2123
 * and opens the consignment detail page with product, unit and label.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    ///  往来存货结存单（委托单位）页面 action
    /// </summary>
    public class IniGoodsStocksComGroupAction : IniGoodsParentAction<IniGoodsStocksComGroupForm, IniGoodsStocksComGroupServiceProxy>
    {
        /// <summary>
        /// 页面初始化方法
        /// </summary>
        public override void Initialize()
        {  
            // pDataField is assigned before base.Initialize runs, so any read of it inside the
            // base initialization already sees btypeid; pDBName and the default key are set
            // afterwards.
            pDataField = "btypeid";
            base.Initialize();
            pDBName = "btype";
            // "00000" is the same key ShowConditionText treats as all units, so the initial label
            // is empty.
            queryParams["btypeid"] = "00000";
        }

        protected override void InitDefaultShowCaptions()
        {
            // Columns shown by default; unlike the warehouse report this one includes cost and
            // settlement price and amount.
            defaultShowCaptions.Add("批号");
            defaultShowCaptions.Add("到期日期");
            defaultShowCaptions.Add("期初数量");
            defaultShowCaptions.Add("成本单价");
            defaultShowCaptions.Add("成本金额");
            defaultShowCaptions.Add("结算单价");
            defaultShowCaptions.Add("结算金额");
            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("ftypeid");
            defaultShowBaseInfoFields.Add("stypeid");
        }

        protected override void LoadPrintMasterData(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            var conditionStr = new Galbenia.Windows.Common.MasterFieldData();
            conditionStr.name = "客    户";
            conditionStr.dataField = conditionStr.name;
            // The tree's root text "全部委托单位" is printed as "全部客户"; any other node prints its own
            // text.
            conditionStr.value = string.Equals(this.Form.tvParRec.SelectedNode.Text, "全部委托单位") ? "全部客户" : this.Form.tvParRec.SelectedNode.Text;
            e.MasterFields.Add(conditionStr);
            e.MasterData.Add(conditionStr.name, conditionStr.value);
        }

        // 重写
        protected override void ShowConditionText(IHashObject tvData)
        {
            // Example: typeid "00000" clears the label, while a unit named X gives "客     户 : X",
            // which the detail button later appends to labelStr.
            if (tvData.GetValue<string>("typeid") == "00000")
                this.Form.lblCondition.Text = "";
            else
                this.Form.lblCondition.Text = "客     户 : " + tvData.GetValue<string>("fullname");
        }

        #region 按钮事件
        // 明细表
        internal void DobtnDetailViewClick(object sender, EventArgs e)
        {
            if (this.Form.grid.SelectedRowData == null || string.IsNullOrEmpty(this.Form.grid.SelectedRowData.GetValue<string>("ptypeid")))
                return;
            if (CheckSelectRowDataIsGroupingSummaryRow(this.Form.grid, this.Form.grid.SelectedRowData)) return;


            // Permission is read from the string in the IsShowDetail hidden field.
            bool isShowDetail = Convert.ToBoolean(this.Form.FindControl<HiddenField>("IsShowDetail").Value);
            UIUtils.CheckError(!isShowDetail, "没有使用期初委托结存单明细表的权限。");


            var param = new HashObject();
            param["PTypeId"] = this.Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            // The selected unit key goes to the detail page as CTypeId.
            param["CTypeId"] = queryParams.GetValue<string>("btypeid");
            param["labelStr"] = "存    货 : " + this.Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname") + "  " + this.Form.lblCondition.Text;

            // Right 2123 is fetched, and the page opens inside the callback with detailLimit
            // defaulting to "".
            this.Service.HasLimit(2123, (limit) =>
            {
                param["powerdetail"] = limit.GetValue<string>("detailLimit", "");
                PageManager.ShowPage(string.Format("{0}/StockManage/Report/IniGoodsStocksComDetail.gaml", "IndustryTrade"), param);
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
        internal void BtnDoClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("期初/208期初委托代销库存", false);
        }
        #endregion 按钮事件

        #region 构造函数
        // 构造函数
        public IniGoodsStocksComGroupAction(IniGoodsStocksComGroupForm form)
            : base(form)
        {
        }

        public IniGoodsStocksComGroupAction()
            : base()
        { 
        }
        #endregion 构造函数

        /// <summary>
        /// 编辑窗口工厂方法
        /// </summary>
        /// <returns></returns>
        protected override IniGoodsStocksComGroupForm CreateForm()
        {
            // The form is built from the gaml layout at this relative path.
            return GamlReader.LoadForm<IniGoodsStocksComGroupForm>("StockManage/Report/IniGoodsStocksComGroup.gaml");
        }
    }
}
