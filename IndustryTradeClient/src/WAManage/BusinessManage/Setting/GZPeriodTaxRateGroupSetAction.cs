/*
 * Drives the period tax-rate group grid. Modify hands the selected row to a modal edit page. When
 * that page reports OK, the whole data source is fetched again from the service and the earlier
 * selected row index is restored. The form layout is loaded from its GAML file.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using CommonClient.Common;
using IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy;

namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
    /// <summary>
    /// 计时工资周期设置
    /// </summary>
    public class GZPeriodTaxRateGroupSetAction : PageAction<GZPeriodTaxRateGroupSetForm, GZPeriodTaxRateGroupSetServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void btnModifyClick(object sender, EventArgs e)
        {
            // With no selected row there is nothing to edit, so the handler returns without doing
            // anything.
            if (Form.grid.SelectedRowData == null) return;
            // The index is captured now because the grid is rebound after the edit. Restoring by
            // index assumes the reloaded rows keep the same order.
            int selindex = Form.grid.SelectedRowIndex;
            GZPeriodTaxRateGroupSetEditAction editForm = new GZPeriodTaxRateGroupSetEditAction();
            editForm.PageParams = Form.grid.SelectedRowData;
            editForm.Form.Ok += (se, ea) =>
            {
                Service.GetDataSource(result =>
                {
                    Form.grid.DataSource = result;
                    Form.grid.SetSelectedRowIndex(selindex, false);
                });
            };
            editForm.ExecuteModal();
        }


        public GZPeriodTaxRateGroupSetAction(GZPeriodTaxRateGroupSetForm form)
            : base(form)
        {
        }

        public GZPeriodTaxRateGroupSetAction()
            : base()
        {
        }

        protected override GZPeriodTaxRateGroupSetForm CreateForm()
        {
            return GamlReader.LoadForm<GZPeriodTaxRateGroupSetForm>("WAManage/BusinessManage/Setting/GZPeriodTaxRateGroupSet.gaml");
        }
    }
}
