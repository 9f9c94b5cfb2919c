/*
 * Chains two modal dialogs to pick a business voucher. A query form collects the business type and
 * date range, and its OK opens the pick form seeded with those parameters. When the pick form
 * confirms, the caller's success delegate receives the pick form's PageParams. The caller's closed
 * handler goes on the pick form and its cancel handler on the query form.
 */
using System;
using System.ComponentModel;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// 获取财务凭证
    /// </summary>
    public static class GetFinanceVoucher
    {
        /// <summary>
        /// 显示获取财务凭证
        /// </summary>
        /// <param name="oldModeNo">原生单据业务类型 工资=1、固定资产=0 参考FAManage\Common\VoucherMode.cs </param>
        public static void ShowGetFinanceVoucher(int oldModeNo, OnGetFinanceVoucherSuccess success, EventHandler formClosed, EventHandler<CancelEventArgs> queryFormCancel)
        {
            var tBasicParams = new TBasicParams();
            var reportConditon = new ReportQueryCondition(tBasicParams);
            var queryform = new BaseQueryFormAction(reportConditon.GetFinanceVoucher());
            queryform.Form.Ok += (a, c) =>
            {
                // oldModeNo only controls which grid and which column the pick form shows.
                var getFinanceVoucher = new GetFinanceVoucherAction(oldModeNo);
                getFinanceVoucher.Form.PageParams = queryform.Form.PageParams;
                getFinanceVoucher.Form.Ok += (sender, e) =>
                {
                    // PageParams is read when the pick form confirms, after it has added vchcode,
                    // vchtype and modeNo to the query values.
                    success(getFinanceVoucher.Form.PageParams);
                };
                getFinanceVoucher.Form.Closed += formClosed;
                getFinanceVoucher.Form.ShowModal();
            };
            queryform.Form.Cancel += queryFormCancel;
            queryform.Form.ShowModal();
        }

        /// <summary>
        /// 获取函数
        /// </summary>
        public delegate void OnGetFinanceVoucherSuccess(Carpa.Collections.IHashObject param);
    }
}
