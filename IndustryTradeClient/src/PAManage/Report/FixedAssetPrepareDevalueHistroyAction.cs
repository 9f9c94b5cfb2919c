/*
 * Backs the fixed-asset impairment-provision history report. Like the change-history action, it
 * builds its form from a Gaml layout, tints "变更" rows and opens the voucher of the selected row.
 * Deleting the current period's impairment record is a chain of steps. The user confirms, the
 * service deletes, then CalDiscount recomputes the asset's depreciable quantity and amount from
 * its stored detail and writes them back, and only then is the grid refreshed.
 */
using System;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using Carpa.Collections;

using ClientCommonLibrary.Common;
using CommonClient.Bills.BillSelector;
using CommonClient.Common;

using IndustryTradeClient.PAManage.BusinessManage;  // 固定资产当期减值
using IndustryTradeServer.PAManage.Report.Proxy;

namespace IndustryTradeClient.PAManage.Report
{
    /// <summary>
    /// <desc>
    /// 功  能： 固定资产减值准备和历史 Action 类
    /// </desc>
    /// </summary>
    public class FixedAssetPrepareDevalueHistroyAction : FixedAssetBase<FixedAssetPrepareDevalueHistroyForm, FixedAssetPrepareDevalueHistroyServiceProxy>
    {
        public FixedAssetPrepareDevalueHistroyAction(FixedAssetPrepareDevalueHistroyForm form)
            : base(form)
        {
        }

        public FixedAssetPrepareDevalueHistroyAction()
        {
        }

        protected override FixedAssetPrepareDevalueHistroyForm CreateForm()
        {
            return GamlReader.LoadForm<FixedAssetPrepareDevalueHistroyForm>("PAManage/Report/FixedAssetPrepareDevalueHistroy.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
        }


        /// <summary>
        /// 删除减值记录
        /// </summary>
        internal void Delete(object sender, EventArgs e)
        {
            MessageBox.ConfirmOk("确定要删除当期减值准备记录吗？", () =>
            {
                // The recalculation and the refresh both run in the delete's completion callback,
                // so they see the data after the record is gone. The same "vchcode" query
                // parameter is the delete key and the id passed to CalDiscount.
                Service.DeletePrepareDevalueHistroy(queryParams.GetValue<int>("vchcode"), () =>
            {
                CalDiscount(queryParams.GetValue<int>("vchcode"));
                MessageBox.Show("当期固定资产减值删除成功。");
                Form.grid.Pager.Refresh(queryParams);
            });/* 回调函数 的括号*/
            });
        }

        /// <summary>
        /// 调用核心算法更新累计可折旧量或累计可折耗量
        /// </summary>
        /// <param name="id">固定资产id</param>
        private void CalDiscount(int id)
        {
            // Reads the asset's detail and, for a time-based depreciation method with months still
            // left, asks FixAssetAddAction.CalcDepreciation to fill the two ref values. Both are
            // rounded to two decimals before the update.
            IHashObject obj = Service.GetFixDetail(id);
            double oritotal, hisdep, netvalue, pvalrate, pvalue, canDiscountQty = 0, yzje = 0;
            int pmonth, amonth;
            string deptype;
            if (obj != null)
            {
                oritotal = obj.GetValue<double>("oritotal");
                hisdep = obj.GetValue<double>("hisdep");               // 累计折旧
                netvalue = obj.GetValue<double>("netvalue");           // 净额
                pvalrate = obj.GetValue<double>("pvalrate");           // 净残值率
                pvalue = obj.GetValue<double>("pvalue");               // 净残值
                pmonth = obj.GetValue<int>("pmonth");                 // 预计使用年限
                amonth = obj.GetValue<int>("amonth");                 // 已使用月份数
                deptype = obj.GetValue<string>("deptype");             // 折旧方法

                // The workload method, or no method at all, returns before any update, so the
                // stored values stay as they were.
                if (deptype.Equals("工作量法") || deptype.Equals(""))
                    return;


                // Once used months reach the expected months (for example pmonth 60 and amonth
                // 60), both values become zero without calling the calculation. A calculation that
                // returns false also yields zero.
                if (pmonth <= amonth)
                {
                    canDiscountQty = 0;
                    yzje = 0;
                }
                else
                {
                    if (!new FixAssetAddAction().CalcDepreciation(deptype, oritotal, hisdep, netvalue, pvalrate,
                    pvalue, pmonth, amonth, 0, ref canDiscountQty, ref yzje))
                    {
                        canDiscountQty = 0;
                        yzje = 0;
                    }
                }
            }
            // When no detail is found, canDiscountQty and yzje keep their initial 0, so the update
            // still runs and stores 0 for both.
            Service.UpdateFixAssetYZJLYZJE(id, canDiscountQty.Round(2), yzje.Round(2));
        }


        /// <summary>
        /// 联查凭证
        /// </summary>
        internal void ViewVou(object sender, EventArgs e)
        {
            // Same voucher lookup as the change-history report: option 96 must be on, and a
            // voucher id of zero or less stops with a message.
            UIUtils.CheckError(!GlobalStaticParams.CheckSysCon(96), "财务控制中不能自动接收固定资产产生的凭证，因此不能查看凭证。");
            int refid = Service.ChecklvoucherID(Form.grid.SelectedRowData.GetValue<int>("acountcode"));
            UIUtils.CheckError(refid <= 0, "此固定资产" + (Form.grid.SelectedRowData.GetValue<string>("ctype").Trim().Equals("变更") ? "减值" : "") + "没有对应凭证。");

            LoadVoucher(refid);
        }


        internal void OnRowRender(object sender, DataGridRowRenderingEventArgs e)
        {
            IHashObject data = (IHashObject)e.RowData;
            if (data == null) return;

            // Only rows whose "ctype" is exactly "变更" get the tinted background.
            if (data.GetValue<string>("ctype") == "变更")
                e.BackColor = "#FFFDD9";
        }
    }
}
