/*
 * Query dialog for cashier data. It preselects the current accounting period in the month list
 * and, on OK, turns the chosen period into a start and end date that it returns to the caller
 * through the page parameters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class CashierQueryAction : PageAction<CashierQueryForm, CashierQueryServiceProxy>
    {
        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            int cur = AppUtils.ToInt32(ServerContext["CurrentPeriod"]);
            // Picks the first list item whose value equals the server's CurrentPeriod; if none
            // matches, the list keeps its existing selection.
            for (int iIndex = 0; iIndex < Form.ddlMonth.ItemCount; iIndex++)
            {
                if (AppUtils.ToInt32(Form.ddlMonth.Items[iIndex].Value) == cur)
                {
                    Form.ddlMonth.SelectedIndex = iIndex;
                    break;
                }
            }
        }
        #endregion
     

        internal void btnOk_Click(object sender, EventArgs e)
        {
            // The service converts the chosen period number into its date range. The dates and the
            // cashier check state go back through PageParams, not through a return value.
            IHashObject data = Service.PeriodToDates(AppUtils.ToInt32(Form.ddlMonth.Value));
            PageParams["startDate"] = data.GetValue<string>("StartDate");
            PageParams["endDate"] = data.GetValue<string>("EndDate");
            PageParams["isCashier"] = Form.chkCashier.IsChecked;

        }

        #region 构造函数
        public CashierQueryAction(CashierQueryForm form)
            : base(form)
        {
        }

        public CashierQueryAction()
        {
        }
        #endregion
        #region 内部方法
        /// <summary>
        /// 加载页面对象
        /// </summary>
        /// <returns></returns>
        protected override CashierQueryForm CreateForm()
        {
            return GamlReader.LoadForm<CashierQueryForm>("FAManage/BusinessManage/CashierQuery.gaml");
        }

        #endregion
    }

}
