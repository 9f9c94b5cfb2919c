/*
 * Shows a list of export errors that the caller passes in through PageParams "dataSource".
 * Confirming closes the form with Ok. If the caller also set "checkError", a message saying that
 * not one bill was exported is shown first. The close button closes the form without Ok.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Carpa.Net;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;


namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class ShowExportErrorAction : PageAction<ShowExportErrorForm, IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy.ShowExportErrorServiceProxy>
    {
        public ShowExportErrorAction(ShowExportErrorForm form)
            : base(form)
        {
        }

        public ShowExportErrorAction()
        {
        }

        protected override ShowExportErrorForm CreateForm()
        {
            return GamlReader.LoadForm<ShowExportErrorForm>("SysMaintainManage/BusinessManage/ShowExportError.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // The caller must put an IList under "dataSource". It is bound as the grid's paged
            // data source.
            Form.grid.PagerDataSource = PageParams.GetValue<IList>("dataSource");
        }

        internal void btnSureClick(object sender, EventArgs e)
        {
            // When the caller sets "checkError", the Ok result waits until the user has closed the
            // warning message.
            if (PageParams.GetValue<bool>("checkError"))
            { 
                MessageBox.Show("未能成功导出一张单据，请检查数据。", () => 
                {
                    Form.DoOk();
                });
            }
            else
                Form.DoOk();
        }

        internal void OnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
    }
}
