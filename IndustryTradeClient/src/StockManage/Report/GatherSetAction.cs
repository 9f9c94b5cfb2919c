/*
 * Lets the user choose how a stock report gathers its figures, in one of two modes. The first is a
 * list mode with codes B, N, E or O chosen from rdlist. The second is a percent-and-quantity mode
 * whose code, C or Z, is taken from the lMode page parameter. Initialize copies cMode, Percent and
 * Qty from PageParams into the form, then calls doonclick so the enabled controls match the
 * checked radio button. dook builds the result on a clone of PageParams, stores it through
 * SaveData and hands it back through retRecords before closing the form.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    public class GatherSetAction : PageAction<GatherSetForm, GatherSetServiceProxy>
    {
        public GatherSetAction(GatherSetForm form)
            : base(form)
        {
        }

        public GatherSetAction()
        {
        }

        protected override GatherSetForm CreateForm()
        {
            return GamlReader.LoadForm<GatherSetForm>("StockManage/Report/GatherSet.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            string cMode = PageParams.GetValue<string>("cMode");
            // C and Z select the second radio button; every other code selects the first and maps
            // B, N, E and O to list indexes 0 to 3.
            if (cMode.Equals("C") || cMode.Equals("Z"))
            {
                Form.radiobutton1.IsChecked = false;
                Form.radiobutton2.IsChecked = true;
                // Percent is held as a fraction and shown as a whole percentage, so a stored 0.15
                // displays as 15.
                Form.num1.Value = PageParams.GetValue<double>("Percent") * 100;
                Form.num2.Value = PageParams.GetValue<double>("Qty");
            }
            else
            {
                Form.radiobutton1.IsChecked = true;
                Form.radiobutton2.IsChecked = false;
                if (cMode.Equals("B"))
                    Form.rdlist.SelectedIndex = 0;
                if (cMode.Equals("N"))
                    Form.rdlist.SelectedIndex = 1;
                if (cMode.Equals("E"))
                    Form.rdlist.SelectedIndex = 2;
                if (cMode.Equals("O"))
                    Form.rdlist.SelectedIndex = 3;
                Form.num1.Value = PageParams.GetValue<double>("Percent") * 100;
                Form.num2.Value = PageParams.GetValue<double>("Qty");
            }
            // Called with null arguments only to sync the enabled state with the radio button just
            // set; doonclick reads neither argument.
            doonclick(null, null);

        }

        /// <summary>
        /// The first radio button enables panel1, lb1 and lb2 and disables panel2 and lb3; the
        /// second does the reverse.
        /// </summary>
        internal void doonclick(object sender, EventArgs e)
        {
            if (Form.radiobutton1.IsChecked)
            {
                Form.panel1.IsEnabled = true;
                Form.panel2.IsEnabled = false;
                Form.lb1.IsEnabled = true;
                Form.lb2.IsEnabled = true;
                Form.lb3.IsEnabled = false;
            }
            if (Form.radiobutton2.IsChecked)
            {
                Form.panel1.IsEnabled = false;
                Form.panel2.IsEnabled = true;
                Form.lb1.IsEnabled = false;
                Form.lb2.IsEnabled = false;
                Form.lb3.IsEnabled = true;
            }
        }

        internal void dook(object sender, EventArgs e)
        {
            // Working on a clone leaves PageParams unchanged; the caller gets the new values only
            // through retRecords.
            var res = PageParams.Clone();
            if (Form.radiobutton1.IsChecked)
            {
                // Indexes 0 to 3 map back to B, N, E and O, the inverse of the mapping in
                // Initialize.
                if (Form.rdlist.SelectedIndex == 0)
                {
                    res["cMode"] = "B";
                }
                if (Form.rdlist.SelectedIndex == 1)
                {
                    res["cMode"] = "N";
                }
                if (Form.rdlist.SelectedIndex == 2)
                {
                    res["cMode"] = "E";
                }
                if (Form.rdlist.SelectedIndex == 3)
                {
                    res["cMode"] = "O";
                }
                // Dividing by 100 turns the displayed percentage back into a fraction, so an entry
                // of 15 is stored as 0.15.
                res["Percent"] = Convert.ToDouble(Form.num1.Value) / 100;

                // An empty quantity is stored as 0, so SaveData can always read Qty as a double.
                if (Form.num2.Value == null)
                {
                    res["Qty"] = 0;
                }
                else
                {
                    res["Qty"] = Form.num2.Value;
                }
                SaveData(res);
            }
            if (Form.radiobutton2.IsChecked)
            {
                res["Percent"] = Convert.ToDouble(Form.num1.Value) / 100;
                // In this mode the code is not chosen by the user; it is copied from lMode, so
                // only C and Z are written here.
                if (res.GetValue<string>("lMode").Equals("C"))
                {
                    res["cMode"] = "C";
                    if (Form.num2.Value == null)
                    {
                        res["Qty"] = 0;
                    }
                    else
                    {
                        res["Qty"] = Form.num2.Value;
                    }
                }
                if (res.GetValue<string>("lMode").Equals("Z"))
                {
                    res["cMode"] = "Z";
                    if (Form.num2.Value == null)
                    {
                        res["Qty"] = 0;
                    }
                    else
                    {
                        res["Qty"] = Form.num2.Value;
                    }
                }
                SaveData(res);
            }
            // retRecords is filled before DoOk, so the result is in place by the time the form
            // closes.
            Form.retRecords.Value = res;
            Form.DoOk();

        }

        /// <summary>
        /// lMode C selects the FULLSALE setting names and Z selects the UNSALE ones. The mode,
        /// percent and quantity are each saved as a string in three separate asynchronous calls.
        /// Each callback raises an error through CheckError when its result is negative.
        /// </summary>
        internal void SaveData(IHashObject Data)
        {
            string MName = "";
            string PName = "";
            string QName = "";
            if (Data.GetValue<string>("lMode").Equals("C"))
            {
                MName = "FULLSALENAME";
                PName = "FULLSALEPERCENT";
                QName = "FULLSALEQTY";
            }
            if (Data.GetValue<string>("lMode").Equals("Z"))
            {
                MName = "UNSALENAME";
                PName = "UNSALEPERCENT";
                QName = "UNSALEQTY";
            }
            var MValue = Data.GetValue<string>("cMode");
            // For example, a Percent of 0.15 is saved as the string "0.15".
            var PValue = Data.GetValue<double>("Percent").ToString();
            var QValue = Data.GetValue<double>("Qty").ToString();
            Service.SaveData(MName, MValue, result =>
                                             {
                                                 UIUtils.CheckError(result < 0, "保存统计配置失败");
                                             });
            Service.SaveData(PName, PValue, result =>
                                                 {
                                                     UIUtils.CheckError(result < 0, "保存统计配置失败");
                                                 });
            Service.SaveData(QName, QValue, result =>
                                                {
                                                    UIUtils.CheckError(result < 0, "保存统计配置失败");
                                                });
             
        }

        /// <summary>
        /// When focus leaves, rdlist is reset to its first item, which dook maps to code B.
        /// </summary>
        internal void OnLostFocus(object sender, EventArgs e)
        {
            Form.FindControl<RadioButtonList>("rdlist").SelectedIndex = 0;
        }
    }
}
