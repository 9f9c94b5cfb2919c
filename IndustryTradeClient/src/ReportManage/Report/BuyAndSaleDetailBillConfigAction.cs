/*
 * Lets the user choose which bill types the buy-and-sale detail report includes. Initialize loads
 * the configuration rows from the server into the grid, and SaveConfig sends the whole grid back
 * and closes with OK. Saving is refused unless at least one row has its visible flag set.
 */
using System;
using System.Windows;
using IndustryTradeServer.ReportManage.Report.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Report;

namespace IndustryTradeClient.ReportManage.Report
{
    public class BuyAndSaleDetailBillConfigAction : PageAction<BuyAndSaleDetailBillConfigForm, BuyAndSaleDetailBillConfigServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            GetConfig();
        }

        private void GetConfig()
        {
            Service.GetConfig((list) =>
            {
                Form.grid.DataSource = list;
            });
        }

        /// <summary>
        /// Returns true at the first row with visible set. An empty grid returns false.
        /// </summary>
        private bool CheckData()
        {
            
            foreach (HashObject item in Form.grid.DataSource)
            {
                if (item.GetValue<bool>("visible"))
                {
                    return true;
                }
            }
            return false;
        }
        
        

        internal void SaveConfig(object sender, EventArgs e)
        {
            UIUtils.CheckError(!CheckData(), "请至少选择一个单据类型。");
            // The whole grid source is sent, not just the changed rows. DoOk runs only in the
            // callback, after the save call returns.
            Service.SaveAllConfig(Form.grid.DataSource, () =>
            {
                Form.DoOk();
            });
        }

        public BuyAndSaleDetailBillConfigAction(BuyAndSaleDetailBillConfigForm form)
            : base(form)
        {
        }
        public BuyAndSaleDetailBillConfigAction()
        {
        }

        protected override BuyAndSaleDetailBillConfigForm CreateForm()
        {
            return GamlReader.LoadForm<BuyAndSaleDetailBillConfigForm>("ReportManage/Report/BuyAndSaleDetailBillConfig.gaml");
        }
    }
}
