/*
 * Backs the fixed-asset change-history report. It loads its form from a Gaml layout and deletes
 * the current period's change records through the service after the user confirms. It opens the
 * voucher linked to the selected row and tints rows whose type is "变更". Deleting and voucher
 * lookup both use the base class's query parameters and Service proxy. A delete ends by reloading
 * the grid pager with the same query parameters.
 */
using System;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using Carpa.Collections;

using ClientCommonLibrary.Common;

using IndustryTradeClient.PAManage.BusinessManage;
using IndustryTradeServer.PAManage.Report.Proxy;

namespace IndustryTradeClient.PAManage.Report
{
    /// <summary>
    /// <desc>
    /// 功  能： 固定资产变更记录 Action 类
    /// </desc>
    /// </summary>
    public class FixedAssetChangeHistroyAction : FixedAssetBase<FixedAssetChangeHistroyForm, FixedAssetChangeHistroyServiceProxy>
    {
        public FixedAssetChangeHistroyAction(FixedAssetChangeHistroyForm form)
            : base(form)
        {
        }

        public FixedAssetChangeHistroyAction()
        {
        }

        protected override FixedAssetChangeHistroyForm CreateForm()
        {
            return GamlReader.LoadForm<FixedAssetChangeHistroyForm>("PAManage/Report/FixedAssetChangeHistroy.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();           
        }


        /// <summary>
        /// 删除 当期固定资产变更
        /// </summary>
        internal void Delete(object sender, EventArgs e)
        {  
            // The service call runs only inside the confirm callback, and the refresh only inside
            // the service's completion callback, so the grid reloads after the delete has
            // finished.
            MessageBox.ConfirmOk("确定要删除当期固定资产变更记录吗？", ()=> {

                Service.DeleteChangeHistroy(queryParams.GetValue<int>("vchcode"), () => {
                    MessageBox.Show("当期固定资产变更删除成功。");

                    // 刷新
                    Form.grid.Pager.Refresh(queryParams);
                 
                });
            
            });


        }

        /// <summary>
        /// 查看凭证
        /// </summary>
        internal void ViweVou(object sender, EventArgs e)
        {
            // Lookup stops with a message when system option 96 is off. A row must be selected,
            // and the service maps its "acountcode" to a voucher id, where zero or less means no
            // voucher exists.
            UIUtils.CheckError(!GlobalStaticParams.CheckSysCon(96), "财务控制中不能自动接收固定资产产生的凭证，因此不能查看凭证。");
            if (Form.grid.SelectedRowData == null) return;
            int refid = Service.ChecklvoucherID(Form.grid.SelectedRowData.GetValue<int>("acountcode"));
            UIUtils.CheckError(refid <= 0, "此固定资产" + (Form.grid.SelectedRowData.GetValue<string>("ctype").Trim().Equals("变更") ? "变更" : "") + "没有对应凭证。");

            LoadVoucher(refid);
             
        }


        internal void OnRowRender(object sender, DataGridRowRenderingEventArgs e)
        {
            IHashObject data = (IHashObject)e.RowData;
            if (data == null) return;

            // The string is compared without trimming, so a padded "变更" stays untinted.
            if (data.GetValue<string>("ctype") == "变更")
                e.BackColor = "#FFFDD9";
        }
    }
}
