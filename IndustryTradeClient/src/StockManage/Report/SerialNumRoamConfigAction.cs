/*
 * Edits which bill types are included in the serial-number flow, shown as a grid of config rows.
 * Initialize fills the grid from the service. SaveConfig requires at least one row marked
 * "visible", then sends the whole grid source back to the service and closes the form with Ok once
 * the save callback fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Carpa.Net;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;

using CommonClient.Common;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 序列号进销存流向配置单据类型
    /// </summary>
    public class SerialNumRoamConfigAction : PageAction<SerialNumRoamConfigForm, IndustryTradeServer.StockManage.Report.Proxy.SerialNumRoamConfigServiceProxy>
    {
        public SerialNumRoamConfigAction(SerialNumRoamConfigForm form)
            : base(form)
        {
        }

        public SerialNumRoamConfigAction()
        {
        }

        protected override SerialNumRoamConfigForm CreateForm()
        {
            return GamlReader.LoadForm<SerialNumRoamConfigForm>("StockManage/Report/SerialNumRoamConfig.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            GetConfig();
        }

        private void GetConfig()
        {
            // The grid is filled inside the callback, so it stays empty until the service answers.
            Service.GetConfig((IList list) =>
            {
                Form.grid.DataSource = list;
            });
        }

        private bool CheckData()
        {
            // Returns true at the first row whose "visible" flag is set. If the grid is empty or
            // no row is marked, it returns false.
            foreach(HashObject item in Form.grid.DataSource)
            {
                if (item.GetValue<bool>("visible"))
                    return true;
            }
            return false;
        }

        /*保存配置*/
        internal void SaveConfig(object sender, EventArgs e)
        {
            // If no bill type is chosen, the check raises the message before any save request is
            // sent.
            UIUtils.CheckError(!CheckData(), "请至少选择一个单据类型。");
            Service.SaveAllConfig(Form.grid.DataSource, () =>
                {
                    // Form.DoOk runs only inside the save callback, so the form closes with Ok
                    // after the service has replied.
                    Form.DoOk();
                }
            );
            

        }

    }
}
