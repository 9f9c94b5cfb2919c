/*
 * Handles a dialog that saves a calendar setting. It reads a start date, an end date and seven
 * weekday check boxes from the form, and rejects a range whose start is later than its end. It
 * sends all of these values to the server in a single asynchronous save call. The dialog closes
 * with OK only when the server reports success.
 */
using System;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using ClientCommonLibrary;
using Carpa.Net;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    public class CalenderSetAction : PageAction<CalenderSetForm, CalenderSetServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void BtnSave(object sender, EventArgs e)
        {
            // Both values are converted to DateTime before they are compared. Only a start
            // strictly later than the end raises the error, so a one-day range such as the 1st to
            // the 1st passes.
            DateTime sDate = Convert.ToDateTime(Form.startdate.Value);
            DateTime eDate = Convert.ToDateTime(Form.enddate.Value);
            UIUtils.CheckError(sDate > eDate, "开始日期不能大于结束日期，请重新选择。");
            // The seven flags wk1 to wk7 go to the server in this fixed order. The callback calls
            // DoOk only on a true result, so on false the dialog stays open with its input kept.
            Service.Save(sDate, eDate, Form.wk1.IsChecked, Form.wk2.IsChecked, Form.wk3.IsChecked, Form.wk4.IsChecked, Form.wk5.IsChecked, Form.wk6.IsChecked, Form.wk7.IsChecked, delegate(bool result)
            {
                if (result)
                    Form.DoOk();
            });
        }
        internal void BtnClose(object sender, EventArgs e)
        {
            Form.Close();
        }

        public CalenderSetAction(CalenderSetForm form)
            : base(form)
        {
            
        }

        public CalenderSetAction()
        {
            
        }

        protected override CalenderSetForm CreateForm()
        {
            return GamlReader.LoadForm<CalenderSetForm>("BasicInfo/BusinessManage/CalenderSet.gaml");
        }
    }
}
