/*
 * Loads a list of rows from the configuration service into the form's grid when the page
 * initializes, and on save sends the whole grid list back, closing the form only from the
 * service's completion callback. Saving is gated on at least one row having its visible flag set,
 * so the grid must already hold the loaded list when the save handler runs.
 */
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary;
using CommonClient.Common;
using IndustryTradeServer.StockManage.Bills;
using IndustryTradeServer.StockManage.Report.Proxy;
using System.Collections;
using System.Windows;
using System;
using System.Collections.Generic;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 实存账单据配置
    /// <summary>
    public class GoodsStockFactDetailConfigAction : PageAction<GoodsStockFactDetailConfigForm, GoodsStockFactDetailConfigServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            GetConfig();
        }

        private void GetConfig()
        {
            this.Service.GetConfig(delegate(IList list)
            {
                Form.grid.DataSource = list;
            });
        }

        //检查数据
        private bool CheckData()
        {
            // Stops at the first row whose visible flag is true; an empty grid returns false, the
            // same as one with no visible rows.
            foreach (HashObject row in Form.grid.DataSource)
            {
                if (row.GetValue<bool>("visible"))
                    return true;
            }
            return false;
        }


        internal void SaveConfig(object sender, EventArgs e)
        {
            // The negated check is passed as the error condition, so the message is raised exactly
            // when no row is visible.
            UIUtils.CheckError(!CheckData(), "请至少选择一个单据类型。");
            // DoOk is called only from the completion callback, after the service has finished
            // saving the list.
            Service.SaveAllConfig(Form.grid.DataSource as IList, delegate() { this.Form.DoOk(); });
        }

        public GoodsStockFactDetailConfigAction(GoodsStockFactDetailConfigForm form)
            : base(form)
        {
        }

        public GoodsStockFactDetailConfigAction()
        {
        }

        protected override GoodsStockFactDetailConfigForm CreateForm()
        {
            return GamlReader.LoadForm<GoodsStockFactDetailConfigForm>("StockManage/Report/GoodsStockFactDetailConfig.gaml");
        }
    }
}
