/*
 * Client action for the opening subcontract material balance report, filtered by the processing
 * unit chosen in a tree. The selected node's typeid is stored in queryParams as wbtypeid, which
 * starts at '00000'. That value is shown as condition text and drives the grid pager's refresh.
 * For printing, the selected node's text is added as a 加工单位 master field. The detail button opens
 * the material detail page for the selected product after checking a hidden permission field and
 * fetching a detail limit from the service.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using IndustryTradeServer.StockManage.Report.Proxy;
using CommonServer.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 期初委外加工材料余额表
    /// </summary>
    public class IniSubcontractMaterialBalanceAction : IniGoodsParentAction<IniSubcontractMaterialBalanceForm, IniSubcontractMaterialBalanceServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // The report starts unfiltered; '00000' is also the value for which ShowConditionText
            // shows no label.
            this.queryParams["wbtypeid"] = "00000";
        }

        #region 打印自定义字段部分

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            // The value is the selected tree node's text, so printing needs a selected node;
            // DoFormLoaded selects the first node.
            MasterFieldData field = new MasterFieldData
            {
                name = "加工单位",
                dataField = "加工单位",
                value = this.Form.tvParRec.SelectedNode.Text
            };
            e.MasterFields.Add(field);
            // The same name and value are added both as a field definition and as a master data
            // entry.
            e.MasterData.Add(field.name, field.value);
        }

        #endregion

        #region 第二个界面逻辑

        protected override void ShowConditionText(IHashObject tvData)
        {
            // '00000' clears the label, and any other node shows its full name.
            if (tvData.GetValue<string>("typeid") == "00000")
                this.lblCondition.Text = "";
            else
                this.lblCondition.Text = "加工单位 : " + tvData.GetValue<string>("fullname");
        }

        /// <summary>
        /// 加工材料明细
        /// </summary>
        internal void DobtnDetailViewClick(object sender, EventArgs e)
        {

            // Nothing happens without a selected row that carries a product id.
            if (this.Form.grid.SelectedRowData == null || string.IsNullOrEmpty(this.Form.grid.SelectedRowData.GetValue<string>("ptypeid")))
                return ;

            // Permission is read from the IsShowDetail hidden field; when it is false, CheckError
            // reports the missing right.
            bool ShowDetail = Convert.ToBoolean(this.Form.FindControl<HiddenField>("IsShowDetail").Value);
            UIUtils.CheckError(!ShowDetail, "没有使用期初委外加工材料明细表的权限。");

            // The detail page receives the product, the current processing unit, and a label made
            // of the product name plus the current condition text.
            IHashObject param = new HashObject()
            {
                ["PTypeId"] = this.Form.grid.SelectedRowData.GetValue<string>("ptypeid"),
                ["WBTypeId"] = this.queryParams.GetValue<string>("wbtypeid"),
                ["labelStr"] = "存     货 : " + this.Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname") + "  " + this.Form.lblCondition.Text
            };

            // The page opens inside the callback, after detailLimit has been added to param as
            // powerdetail (empty when absent).
            this.Service.HasLimit(2158, limit =>
            {
                param["powerdetail"] = limit.GetValue<string>("detailLimit","");
                PageManager.ShowPage(string.Format("{0}/StockManage/Report/IniSubcontractMaterialDetail.gaml", "IndustryTrade"), param);                
            });
        }
        #endregion

        /// <summary>
        /// 窗口加载时，展开并选中第一个节点
        /// </summary>
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // The tree must have at least one root node; the first node is expanded and then
            // selected.
            this.Form.tvParRec.ChildNodes[0].IsExpanded = true;
            tvParRec.SelectedNode = tvParRec.ChildNodes[0];
        }

        /// <summary>
        /// 树形控件选择改变时触发
        /// </summary>
        internal void TVSelectChanged(object sender, EventArgs e)
        {
            TreeView tv = sender as TreeView;
            if (tv.SelectedNode != null)
            {
                // The node's Data is read as an IHashObject holding typeid and fullname.
                IHashObject node = tv.SelectedNode.Data as IHashObject;
                // The filter is stored before the refresh, so the pager reloads with the new
                // processing unit.
                this.queryParams["wbtypeid"] = node.GetValue<string>("typeid");
                ShowConditionText(node);
                // The refresh happens only when grid is set; the filter and label are updated
                // either way.
                if (grid != null)
                {
                    this.grid.Pager.Refresh(this.queryParams);                                            
                }
            }
        }

        public IniSubcontractMaterialBalanceAction(IniSubcontractMaterialBalanceForm form)
            : base(form)
        { }

        public IniSubcontractMaterialBalanceAction()
            : base()
        {
        }

        internal void BtnDoHelp(object sender, EventArgs e) { }

        protected override IniSubcontractMaterialBalanceForm CreateForm()
        {
            return GamlReader.LoadForm<IniSubcontractMaterialBalanceForm>("StockManage/Report/IniSubcontractMaterialBalance.gaml");
        }
    }
}
