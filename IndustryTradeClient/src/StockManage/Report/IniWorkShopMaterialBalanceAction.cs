/*
 * Opening workshop-material balance report that reuses the tree-filtered grid of
 * IniGoodsParentAction but filters on workshops. The chosen workshop code is kept in
 * queryParams["wtypeid"], which starts as "00000". When the form loads, the first tree node is
 * expanded and selected, and each selection updates wtypeid, the 车间 label and the grid. The
 * selected workshop name is added to the print header. The detail button opens the
 * workshop-material detail page for the selected item after a permission flag check and a limit
 * lookup.
 */
using System;
using System.Windows;
using IndustryTradeServer.StockManage.Report.Proxy;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonClient.Report;
using CommonServer.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 期初车间材料一览表
    /// </summary>
    public class IniWorkShopMaterialBalanceAction : IniGoodsParentAction<IniWorkShopMaterialBalanceForm, IniWorkShopMaterialBalanceServiceProxy>
    {
        #region 命令
        public override void Initialize()
        {
            base.Initialize();
            // Set after base.Initialize so the default exists before any node is selected.
            this.queryParams["wtypeid"] = "00000";
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            // The label also serves as the data field key, so the workshop name is added both as a
            // master field and as a MasterData entry under 车    间.
            MasterFieldData masInfo = new MasterFieldData();
            masInfo.name = "车    间";
            masInfo.dataField = masInfo.name;
            // Requires a selected node; the chosen workshop's text becomes the printed value.
            masInfo.value = this.Form.tvParRec.SelectedNode.Text;
            e.MasterFields.Add(masInfo);
            e.MasterData.Add(masInfo.name, masInfo.value);
        }

        protected override void ShowConditionText(IHashObject tvData)
        {
            //车间
            if (tvData.GetValue<string>("typeid") == "00000")
                lblCondition.Text = "";
            else
                lblCondition.Text = "车    间 : " + tvData.GetValue<string>("fullname");
           
        }
        /// <summary>
        /// Nothing happens unless a grid row is selected and that row carries a non-empty ptypeid.
        /// </summary>
        internal void DobtnDetailViewClick(object sender, EventArgs e)
        {
            // 查看车间材料明细表
            if (Form.grid.SelectedRowData == null || string.IsNullOrEmpty(Form.grid.SelectedRowData.GetValue<string>("ptypeid")))
                return;

            // The permission flag comes from the hidden field IsShowDetail. Convert.ToBoolean
            // accepts "True" or "False" and throws a FormatException on other text.
            bool isShowDetail = Convert.ToBoolean(Form.FindControl<HiddenField>("IsShowDetail").Value);

            // CheckError receives the negated flag, which ties the no-permission message to the
            // case where IsShowDetail is false.
            UIUtils.CheckError(!isShowDetail, "没有使用期初车间材料明细表的权限。");

            // The detail page receives the item id, the current workshop code, and a caption that
            // joins the item's full name with the current condition label.
            IHashObject param = new HashObject();
            param["PTypeId"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            param["WTypeId"] = this.queryParams.GetValue<string>("wtypeid");
            param["labelStr"] = "存     货 : " + Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname")
                                        + "  " + Form.lblCondition.Text;

            // The page opens only inside the HasLimit callback, after the limit lookup returns.
            // detailLimit is passed on as powerdetail, or as an empty string when absent.
            Service.HasLimit(2156, limit =>// 现在使用了固定节点控制
                {
                    param["powerdetail"] = limit.GetValue<string>("detailLimit", "");
                    // The GAML path resolves to
                    // IndustryTrade/StockManage/Report/IniWorkShopMaterialDetail.gaml.
                    PageManager.ShowPage(
                            string.Format("{0}/StockManage/Report/IniWorkShopMaterialDetail.gaml", "IndustryTrade"),
                            param);
                }
                    );
                

            }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // Assumes the tree already has at least one root node when the form loads.
            Form.tvParRec.ChildNodes[0].IsExpanded = true;
            tvParRec.SelectedNode = tvParRec.ChildNodes[0];
        }
 /// <summary>
 /// Declared here with the same signature as the base handler, but it writes wtypeid instead of the
 /// base's pDataField key, which defaults to ktypeid.
 /// </summary>
 internal void TVSelectChanged(object sender, EventArgs e)
        {
            TreeView tvRec = sender as TreeView;

            TreeNode selectedNode = tvRec.SelectedNode;

            if (selectedNode != null)
            {
                IHashObject tvData = selectedNode.Data as IHashObject;

                // For example, picking a workshop node with typeid "00003" sets wtypeid to "00003"
                // before the grid reloads.
                this.queryParams["wtypeid"] = tvData.GetValue<string>("typeid");
                
                ShowConditionText(tvData);

                if (grid != null)
                {
                    grid.Pager.Refresh(queryParams);
                }
            }
        }      
        internal void BtnDoHelp(object sender, EventArgs e)
        {
           
        }
        #endregion
        #region 命令
        public IniWorkShopMaterialBalanceAction(IniWorkShopMaterialBalanceForm form)
            : base(form)
        {

        }
        public IniWorkShopMaterialBalanceAction()
        {
        }
        protected override IniWorkShopMaterialBalanceForm CreateForm()
        {
            // Loads the form layout from its GAML file.
            return GamlReader.LoadForm<IniWorkShopMaterialBalanceForm>("StockManage/Report/IniWorkShopMaterialBalance.gaml");
        }
        #endregion
    }
}
