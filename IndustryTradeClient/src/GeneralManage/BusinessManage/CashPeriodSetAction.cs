/*
 * Sets the period from which cash management starts. Initialize preselects the month matching the
 * server's current period. Changing the month rejects any period before the system opening period
 * and reloads the grid. OK repeats that check, refuses if opening bank data or statements already
 * exist relative to the period's start date, and then saves and closes.
 */
using System;

using Carpa;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using IndustryTradeServer.GeneralManage.BusinessManage;
using IndustryTradeServer.GeneralManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;


namespace IndustryTradeClient.GeneralManage.BusinessManage
{
	public class CashPeriodSetAction:PageAction<CashPeriodSetForm,CashPeriodSetServiceProxy>
	{
		public CashPeriodSetAction(CashPeriodSetForm form):base(form)
		{
		}
		
		public CashPeriodSetAction()
		{
		}

		protected override CashPeriodSetForm CreateForm()
		{
			return GamlReader.LoadForm<CashPeriodSetForm>("GeneralManage/BusinessManage/CashPeriodSet.gaml");
		}

		public override void Initialize()
		{
			base.Initialize();
            Form.grid.AllowReorder = false;
            // Index 0 remains selected when no item's value matches the server period.
            Form.edtMonth.SelectedIndex = 0;
            int iPeriod = AppUtils.ToInt32(ServerContext["period"]);
            for (int i = 0; i < Form.edtMonth.ItemCount; i++)
            {
                // Item values and the server period are both converted to integers before
                // comparing, and the first match wins.
                if (AppUtils.ToInt32(Form.edtMonth.Items[i].Value) == iPeriod)
                {
                    Form.edtMonth.SelectedIndex = i;
                    break;
                }
            }
		}

        internal void OnPeriodChange(object sender, System.EventArgs e)
        {
            //如果会计期间小于系统开账期间 自动Mass 系统开账期间
            int openPeriod = Service.GetOpenPeriod();
            HashObject queryParam = new HashObject();
            // An earlier period triggers a message whose callback resets the month to the opening
            // period.
            if (AppUtils.ToInt32(Form.edtMonth.Value) < openPeriod)
            {
                MessageBox.Show(string.Format("不能选择系统开账期间【{0}】前的期间。", openPeriod), delegate
                {
                    Form.edtMonth.Value = openPeriod;
                });
                        
            }

            // The grid query uses the month value as read at this point.
            queryParam["Period"] = AppUtils.ToInt32(Form.edtMonth.Value);
           
            Form.grid.Refresh(Service.GetGridData(queryParam));
        }

        internal void BtnOkClick(object sender, System.EventArgs e)
        {
            int Period = AppUtils.ToInt32(Form.edtMonth.Value);
            int openPeriod = Service.GetOpenPeriod();
            // On OK an earlier period is refused. The month is reset to the opening period and the
            // grid is redrawn from its current data without a new query.
            if (Period < openPeriod)
            {
                UIUtils.ShowMessage(string.Format("不能选择系统开账期间【{0}】前的期间。", openPeriod));
                Form.edtMonth.Value = openPeriod;
                Form.grid.Refresh(Form.grid.DataSource);
                return;
            }
            // Both checks below use the start date of the chosen period.
            string sPeriod = Service.PeriodToStartDate(Period);
            UIUtils.CheckError(Service.IsExistsIniBills(sPeriod), string.Format("系统已经有了银行期初数据(结算日期大于等于{0})，不能修改启用期间。", sPeriod));
            UIUtils.CheckError(Service.IsExistsBills(sPeriod), string.Format("系统已经有了流水账或对账单(结算日期小于{0})，不能修改启用期间。", sPeriod));
            // The form closes only in the save callback, after SavePeriod finishes.
            Service.SavePeriod(Period, () =>
            {
                Form.Close();
            });
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("出纳管理/出纳期初", false);
        }
	}
}
