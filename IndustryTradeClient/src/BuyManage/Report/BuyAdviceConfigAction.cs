/*
 * Loads saved visibility flags from the service into nine check boxes on the form, and writes
 * their states back when OK is pressed. On Initialize, the GetConfig callback reads a two-element
 * list: rows in element 0 set four quantity check boxes by negative vchtype codes, and rows in
 * element 1 set five bill check boxes by positive codes. btnOKClick rebuilds all nine rows, each
 * with a vchtype, a "1"/"0" visible flag and a typeid, and sends them in one SaveAllConfig call.
 * The form closes only from that call's completion callback.
 */
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary;
using CommonClient;
using IndustryTradeServer.BuyManage.Report.Proxy;
using System.Collections;
using System;

namespace IndustryTradeClient.BuyManage.Report
{
    public class BuyAdviceConfigAction : PageAction<BuyAdviceConfigForm, BuyAdviceConfigServiceProxy>
    {
        public static int moduleno;

        public override void Initialize()
        {
            base.Initialize();

            // This runs after base.Initialize because the callback reads base.Service and writes
            // to controls on base.Form.
            this.InitConfig();
        }

        private void InitConfig()
        {
            // The reply arrives in a callback, so the check boxes keep their current state until
            // it runs.
            base.Service.GetConfig((config) =>
            {
                Carpa.Collections.ArrayList statConfig = config as Carpa.Collections.ArrayList;

                // Index 0 holds the quantity rows and index 1 the bill rows; btnOKClick writes the
                // same codes back.
                IList stat = statConfig[0] as IList;

                foreach (Carpa.Collections.IHashObject data in stat)
                {
                    // A row whose vchtype is not -1 to -4 changes nothing, and for a duplicate
                    // code the last row wins. For example, {vchtype: -2, visible: true} checks
                    // chkSafeQty.
                    switch (data.GetValue<int>("vchtype"))
                    {
                        case -1:
                            base.Form.chkStockQty.IsChecked = data.GetValue<bool>("visible");
                            break;
                        case -2:
                            base.Form.chkSafeQty.IsChecked = data.GetValue<bool>("visible");
                            break;
                        case -3:
                            base.Form.chkBuyQty.IsChecked = data.GetValue<bool>("visible");
                            break;
                        case -4:
                            base.Form.chkSaleQty.IsChecked = data.GetValue<bool>("visible");
                            break;
                    }
                }

                IList bills = statConfig[1] as IList;

                foreach (Carpa.Collections.IHashObject data in bills)
                {
                    // Only the codes 11, 45, 25, 30 and 141 set a check box here; any other bill
                    // row is ignored.
                    switch (data.GetValue<int>("vchtype"))
                    {
                        case 11:
                            base.Form.chkSaleBill.IsChecked = data.GetValue<bool>("visible");
                            break;
                        case 45:
                            base.Form.chkSaleBackBill.IsChecked = data.GetValue<bool>("visible");
                            break;
                        case 25:
                            base.Form.chkCommissionBill.IsChecked = data.GetValue<bool>("visible");
                            break;
                        case 30:
                            base.Form.chkCommissionBackBill.IsChecked = data.GetValue<bool>("visible");
                            break;
                        case 141:
                            base.Form.chkOutLibBill.IsChecked = data.GetValue<bool>("visible");
                            break;
                    }
                }
            });
        }

        internal void btnOKClick(object sender, EventArgs e)
        {
            // Each Add pairs a key array with a value array in the same order, giving one row per
            // check box.
            Carpa.Collections.HashObjectList conditions = new Carpa.Collections.HashObjectList();

            conditions.Add(
                new string[] { "vchtype", "visible", "typeid" },
                new string[] { "-1", base.Form.chkStockQty.IsChecked == true ? "1" : "0", "00010" }
            );

            conditions.Add(
                new string[] { "vchtype", "visible", "typeid" },
                new string[] { "-2", base.Form.chkSafeQty.IsChecked == true ? "1" : "0", "00010" }
            );

            conditions.Add(
                new string[] { "vchtype", "visible", "typeid" },
                new string[] { "-3", base.Form.chkBuyQty.IsChecked == true ? "1" : "0", "00010" }
            );

            conditions.Add(
                new string[] { "vchtype", "visible", "typeid" },
                new string[] { "-4", base.Form.chkSaleQty.IsChecked == true ? "1" : "0", "00010" }
            );

            conditions.Add(
                new string[] { "vchtype", "visible", "typeid" },
                new string[] { "11", base.Form.chkSaleBill.IsChecked == true ? "1" : "0", "00002" }
            );

            conditions.Add(
                new string[] { "vchtype", "visible", "typeid" },
                new string[] { "45", base.Form.chkSaleBackBill.IsChecked == true ? "1" : "0", "00002" }
            );

            conditions.Add(
                new string[] { "vchtype", "visible", "typeid" },
                new string[] { "25", base.Form.chkCommissionBill.IsChecked == true ? "1" : "0", "00002" }
            );

            conditions.Add(
                new string[] { "vchtype", "visible", "typeid" },
                new string[] { "30", base.Form.chkCommissionBackBill.IsChecked == true ? "1" : "0", "00002" }
            );

            conditions.Add(
                new string[] { "vchtype", "visible", "typeid" },
                new string[] { "141", base.Form.chkOutLibBill.IsChecked == true ? "1" : "0", "00002" }
            );

            // DoOk sits inside the save callback, so the form stays open until the service reports
            // that the save has finished.
            base.Service.SaveAllConfig(conditions, () =>
            {
                base.Form.DoOk();
            });
        }

        public BuyAdviceConfigAction(BuyAdviceConfigForm form)
            : base(form)
        {
        }

        public BuyAdviceConfigAction()
        {
        }

        protected override BuyAdviceConfigForm CreateForm()
        {
            // The form is built from its gaml layout when the action creates it, whereas the other
            // constructor receives a form that already exists.
            return GamlReader.LoadForm<BuyAdviceConfigForm>("BuyManage/Report/BuyAdviceConfig.gaml");
        }
    }
}
