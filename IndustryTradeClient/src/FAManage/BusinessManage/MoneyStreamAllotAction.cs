/*
 * Edits the cash-flow allocation for one voucher, which is identified by the "vchcode" page
 * parameter. ShowMoneyStreamAllot opens the form modally and turns its Ok and Closed events into
 * the caller's success and failure callbacks. Each grid edit is saved straight to the service. On
 * close, the signed row totals are compared with the voucher's cash-flow difference from the
 * service. A match finalises the allocation with mode -1. A mismatch asks the user, and on
 * confirmation it finalises with mode -2.
 */
using System;
using System.Windows;

using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage;
using ClientCommonLibrary;
using Galbenia.Windows.Controls;
using DataGrid = Galbenia.Windows.Controls.DataGrid;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public static class MoneyStreamAllot
    {
        public delegate void OnMoneyStreamAllotSuccess();
        public delegate void OnMoneyStreamAllotFaield();

        /// <summary>
        /// The vchcode is placed in the form's PageParams before the form is shown, and the action
        /// reads it back from there.
        /// </summary>
        public static void ShowMoneyStreamAllot(int vchcode, OnMoneyStreamAllotSuccess success, OnMoneyStreamAllotFaield faield)
        {
            MoneyStreamAllotAction action = new MoneyStreamAllotAction();
            action.Form.PageParams["vchcode"] = vchcode;
            // The flag is captured by both handlers, so Closed can tell whether Ok fired first.
            bool succeeded = false;
            action.Form.Ok += (sender, e) =>
            {
                succeeded = true;
                success();
            };
            // Closed fires on every close, including after Ok, so faield runs only when Ok did not.
            action.Form.Closed += (sender1, e1) =>
            {
                if (!succeeded && faield != null)
                    faield();
            };
            action.Form.ShowModal();
        }
    }
    public class MoneyStreamAllotAction : Galbenia.Windows.Controls.PageAction<MoneyStreamAllotForm, IndustryTradeServer.FAManage.BusinessManage.Proxy.MoneyStreamAllotServiceServiceProxy>
    {   
        #region MoneyStreamAllotAction
        public override void Initialize()
        {
            base.Initialize();
            this.Form.grid.IsModifyOnly = true;
        }

        /// <summary>
        /// Saves the selected row as soon as any column changes, stamping it with today's date as
        /// "yyyy-MM-dd". Rows whose id is zero or negative are not saved.
        /// </summary>
        internal void Grid_OnChange(object sender, ColumnChangeEventArgs e)
        {
            IHashObject row = this.Form.grid.SelectedRowData as HashObject;
            int id = row.GetValue<int>("id");
            if (id <= 0)
                return;
            int vchcode = this.PageParams.GetValue<int>("vchcode");
            string operDate = DateTime.Now.ToString("yyyy-MM-dd");
            double total = row.GetValue<double>("total");
            Service.SaveMoneyStreamAllot(vchcode, id, operDate, total);
        }
        /// <summary>
        /// Cancel is set first, so the close is held by default. The form closes only through the
        /// explicit Form.Close calls below, after the service accepts the result.
        /// </summary>
        internal void Form_Close(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            double total = 0;
            // Rows with direction "+" add their total and all other directions subtract it; for
            // example +100, -30 and +5 give 75. Null rows and rows without "total" are skipped.
            for (int i = 0; i < this.Form.grid.RecordCount; i++)
            {
                IHashObject ho = this.Form.grid.CMGetRowData(i);
                if (ho == null || !ho.ContainsKey("total"))
                {
                    continue;
                }
                if (ho.GetValue<string>("direction").Equals("+"))
                    total += ho.GetValue<double>("total", 0);
                else
                    total -= ho.GetValue<double>("total", 0);
            }
            double newTotal = Service.GetDiffMoney(this.PageParams.GetValue<int>("vchcode"));

            // The difference is passed through FloatToFloatBit with 2 digits, and TotalIsZero on
            // that value decides whether the two sides match.
            if (BasicFun.TotalIsZero(BasicFun.FloatToFloatBit(total - newTotal, 2)))
            {
                try
                {
                    // Mode -1 finalises a balanced allocation. A return of -1 is reported as an
                    // update failure.
                    int ret = Service.P_CW_AddMoneyStreamDly(-1, "", this.PageParams.GetValue<int>("vchcode"), 0, 0, 0);

                    UIUtils.CheckError(ret == -1, "数据更新失败，请稍候重试。");
                }
                catch
                {
                    // Any exception from the service or the error check keeps the form open.
                    e.Cancel = true;
                    return;
                }
                e.Cancel = false;
                Form.Close();
            }
            else
            {
                // The voucher's difference is shown first and the allocated difference second.
                string msg = string.Format(
                    "凭证中现金流量类科目借方、贷方差额为{0}\n而现金流量分配中流入、流出差额为{1}\n两者不相等，是否继续退出？",
                    newTotal,
                    total);
                string[] items = new string[] { "确定", "取消" };
                MessageBox.Ask(msg, items, result =>
                {
                    // Result 0 is the "确定" button. Only then is the allocation finalised with mode
                    // -2 and the form closed; "取消" keeps it open.
                    if (result == 0)
                    {
                        try
                        {
                            int ret = Service.P_CW_AddMoneyStreamDly(-2, "", this.PageParams.GetValue<int>("vchcode"), 0, 0, 0);
                            UIUtils.CheckError(ret == -1, "数据更新失败，请稍候重试。");
                        }
                        catch
                        {
                            e.Cancel = true;
                            return;
                        }
                        e.Cancel = false;
                        Form.Close();
                    }
                    else
                        e.Cancel = true;
                });
            }
        }
        #endregion MoneyStreamAllotAction

        #region MoneyStreamAllotFormEvent
        /// <summary>
        /// The close button goes through the same balance check, using a fresh CancelEventArgs
        /// whose Cancel value is not read afterwards.
        /// </summary>
        internal void btnClose_Click(object sender, EventArgs e)
        {
            this.Form_Close(sender, new System.ComponentModel.CancelEventArgs());
        }

        internal void FormLoaded(object sender, EventArgs e)
        {
            // Makes the grid read-only when it has no data source or no rows.
            this.Form.grid.IsReadOnly = (this.Form.grid.DataSource == null || this.Form.grid.DataSource.Count == 0);
        }
        #endregion MoneyStreamAllotFormEvent

        #region Constructor
        public MoneyStreamAllotAction(MoneyStreamAllotForm form)
            : base(form)
        {
        }
        public MoneyStreamAllotAction()
            : base()
        {
        }
        #endregion Constructor

        #region CreateForm
        protected override MoneyStreamAllotForm CreateForm()
        {
            return GamlReader.LoadForm<MoneyStreamAllotForm>(
                "FAManage/BusinessManage/MoneyStreamAllot.gaml");
        }        
        #endregion CreateForm
    }
}
