/*
 * Runs the condition screen for the account balance query. Initialize sets up the begin and end
 * account selectors, the year dropdown and the currency list. When a saved condition set is picked
 * in the account book tree, BindAccountBookConditions restores it through SetValue; when none is
 * picked, it resets the form to defaults. SetValue reads keys condition01 to condition17, and
 * SetConditions writes the same keys both when saving a set and when building query parameters.
 * CheckQueryConditions validates levels, account rights, periods and balance bounds through
 * UIUtils.CheckError. Periods are encoded as year * 100 + month throughout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.Proxy;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.FAManage.Report
{
    public class AtypeBalanceQueryAction : AccountQueryBaseAction<AtypeBalanceQueryForm, AtypeBalanceQueryServiceProxy>
    {

        public override void Initialize()
        {
            ModuleName = "KMYE";

            base.Initialize();


            //科目起始和结束代码框的初始化
            Form.atypeBegin.SelectorPageParams["OnlyShowUsercode"] = true;//只显示代码
            Form.atypeBegin.SelectorPageParams["AddType"] = true;  //添加类别选择

            // The same list instance is placed in both the begin and the end selector's
            // parameters.
            List<ClientCommonLibrary.Common.BaseSelectOption> baseSelList = new List<ClientCommonLibrary.Common.BaseSelectOption> { ClientCommonLibrary.Common.BaseSelectOption.Basic };
            Form.atypeBegin.SelectorPageParams["SelectOption"] = baseSelList;

            Form.atypeEnd.SelectorPageParams["OnlyShowUsercode"] = true;//只显示代码
            Form.atypeEnd.SelectorPageParams["AddType"] = true;  //添加类别选择
            Form.atypeEnd.SelectorPageParams["SelectOption"] = baseSelList;

            Form.ddeAccountYear.DefaultSelIndex0 = true; //使“年度”一直默认选择第一项

            getCurrency();

        }

        /// <summary>
        /// Fills the currency dropdown with a -1 "全部" entry first, then one entry per item of the
        /// server's CurrencyList. It selects the first entry and disables the dropdown when the 多币种
        /// system option is off.
        /// </summary>
        private void getCurrency()
        {
            IList list = ServerContext["CurrencyList"] as IList;
            Form.ddpCurrency.Items.Add(new ListItem { Value = -1, Text = "全部" });
            foreach (IHashObject item in list)
            {
                // Missing keys fall back to -1 and "全部", so such an entry carries the same value
                // and text as the leading entry.
                Form.ddpCurrency.Items.Add(new ListItem { Value = item.GetValue<int>("foreignid", -1), Text = item.GetValue<string>("name", "全部") });
            }
            Form.ddpCurrency.SelectedIndex = 0;
            if (!GlobalStaticParams.CheckSysCon((int)ClientCommonLibrary.Common.SysContsPack.多币种))
                Form.ddpCurrency.IsEnabled = false;
        }

        protected override void BindAccountBookConditions()
        {
            base.BindAccountBookConditions();

            // Null node data means no saved condition set is selected, so save and delete are
            // enabled only when a saved node is chosen.
            object nodeData = Form.accountBook.SelectedNode.Data;
            Form.btnSave.IsEnabled = nodeData != null;
            Form.btnDelete.IsEnabled = nodeData != null;
            if (nodeData == null)
            {
                //清除上次的查询条件
                Form.atypeBegin.Value = "";
                Form.atypeEnd.Value = "";
                Form.chkAtype.IsChecked = false;
                // The defaults are level range 1 to 9, the "00000" type value, empty balance
                // bounds and currency -1.
                Form.ddeStartLevel.Value = 1;
                Form.ddeEndLevel.Value = 9;
                Form.ddeAtype.Value = "00000";
                Form.chkAccounte.IsChecked = false;
                Form.chkNoData.IsChecked = false;
                Form.chkNoMoney.IsChecked = false;

                Form.txtBanaceLarger.Text = "";
                Form.txtBanaceLess.Text = "";
                Form.ddpCurrency.Value = -1;

                //根据复选框的选中与否，禁用科目级次
               
                Form.ddeStartLevel.IsEnabled = !Form.chkAtype.IsChecked;
                Form.ddeEndLevel.IsEnabled = !Form.chkAtype.IsChecked;

                //根据当前的年月来初始化账期
                int curPeroid = BasicFun.StrToIntDef(ServerContext["CurrentPeriod"].ToString(), 1);
                string month = string.Format("{0:D2}", curPeroid % 100);
                Form.ddeAccountYear.Value = (curPeroid / 100).ToString();
                Form.ddeStartPeriod.Value = month;
                Form.ddeEndPeriod.Value = month;
            }
            else
                SetValue((IHashObject)nodeData);
        }

        /// <summary>
        /// Restores the form from a saved condition set, using the same key mapping that
        /// SetConditions writes. Flags are stored as 1 or 0, so comparing the string with "1" maps
        /// them back to checkbox states.
        /// </summary>
        private void SetValue(IHashObject hs)
        {
            Form.atypeBegin.Value = hs.GetValue<string>("condition01");
            Form.atypeBegin.Text = hs.GetValue<string>("condition02");
            Form.atypeEnd.Value = hs.GetValue<string>("condition03");
            Form.atypeEnd.Text = hs.GetValue<string>("condition04");
            Form.chkAtype.IsChecked = hs.GetValue<string>("condition05") == "1";
            //根据复选框的选中与否，禁用科目级次
            Form.ddeStartLevel.IsEnabled = !Form.chkAtype.IsChecked;
            Form.ddeEndLevel.IsEnabled = !Form.chkAtype.IsChecked;
            Form.ddeStartLevel.Value = hs.GetValue<string>("condition06");
            Form.ddeEndLevel.Value = hs.GetValue<string>("condition07");
            Form.ddeAtype.Value = hs.GetValue<string>("condition09");

            Form.ddeStartPeriod.DefaultSelIndex0 = true;
            Form.ddeEndPeriod.DefaultSelIndex0 = true;

            // condition10 is the start period. Both the year and the start month come from it, so
            // condition10 = 1203 gives year 12 and start month "03". Only the month of condition11
            // is used, and it is paired with that same year.
            int curYear = AppUtils.ToInt32(hs.GetValue<string>("condition10")) / 100;
            string startMonth = string.Format("{0:D2}", AppUtils.ToInt32(hs.GetValue<string>("condition10")) % 100);
            string endMonth = string.Format("{0:D2}", AppUtils.ToInt32(hs.GetValue<string>("condition11")) % 100);
            Form.ddeAccountYear.Value = curYear.ToString();
            Form.ddeStartPeriod.Value = startMonth;
            Form.ddeEndPeriod.Value = endMonth;

            Form.txtBanaceLarger.Text = hs.GetValue<string>("condition12");
            Form.txtBanaceLess.Text = hs.GetValue<string>("condition13");
            Form.chkAccounte.IsChecked = hs.GetValue<string>("condition14") == "1";
            Form.chkNoMoney.IsChecked = hs.GetValue<string>("condition15") == "1";
            Form.chkNoData.IsChecked = hs.GetValue<string>("condition16") == "1";
            if(GlobalStaticParams.CheckSysCon((int)ClientCommonLibrary.Common.SysContsPack.多币种))
            {
                // An empty Text after assigning the stored currency id is treated as no match, and
                // the dropdown falls back to -1, the "全部" entry.
                Form.ddpCurrency.Value = hs.GetValue<int>("condition17");
                if (Form.ddpCurrency.Text == "")
                    Form.ddpCurrency.Value = -1;
            }
            else
                Form.ddpCurrency.Value = -1;
            // As a last guard, the first entry is selected when nothing is selected after the
            // assignments above.
            if (Form.ddpCurrency.SelectedIndex < 0)
                Form.ddpCurrency.SelectedIndex = 0;
        }

        /// <summary>
        /// Turns a balance text box into a bound through the ref parameter. Empty text yields
        /// 9999999999 for the upper bound or -1 for the lower bound. Otherwise the text is parsed,
        /// and negative values or more than two decimals are reported; "12.345" gives dot 2 and
        /// length 6, so 6 - 1 - 2 = 3 decimals and an error.
        /// </summary>
        private void CheckBanlanceValue(string title, string totalText, bool endTotal, ref double total)
        {
            if (string.IsNullOrEmpty(totalText))
            {
                total = (endTotal ? 9999999999 : -1);
            }
            else
            {
                try
                {
                    total = double.Parse(totalText);
                }
                catch
                {
                    UIUtils.CheckError(true, string.Format("你录入的{0}的金额条件不正确，请重新输入。", title));
                }

                UIUtils.CheckError(total < 0, string.Format("你录入的{0}的金额必须是大于或等于零的数值，请重新输入。", title));
                int dot = totalText.IndexOf(".");
                int len = totalText.Length;
                UIUtils.CheckError(dot >= 0 && len - 1 - dot > 2, string.Format("你录入的{0}的金额的小数位数必须小于或等于两位，请重新输入。", title));
            }
        }

        /// <summary>
        /// Builds both periods from the one selected year. Year 12 with start month "03" and end
        /// month "11" gives 1203 and 1211.
        /// </summary>
        private void GetPeriodCondition(ref int startPeriod, ref int endPeriod)
        {
            int year = AppUtils.ToInt32(Form.ddeAccountYear.Value);
            startPeriod = year * 100 + AppUtils.ToInt32(Form.ddeStartPeriod.Value);
            endPeriod = year * 100 + AppUtils.ToInt32(Form.ddeEndPeriod.Value);
        }

        private void CheckBalanceConditions()
        {
            //检查科目级次条件
            int startLevel = 0, endLevel = 0;
            // The level range is checked only when the checkbox is unchecked, because the level
            // dropdowns are enabled only then.
            if (!Form.chkAtype.IsChecked)
            {
                startLevel = AppUtils.ToInt32(Form.ddeStartLevel.Text);
                endLevel = AppUtils.ToInt32(Form.ddeEndLevel.Text);
                UIUtils.CheckError(startLevel > endLevel, "你选择的科目开始级次不能大于结束级次。");
            }
            //检查开始结束科目有没有权限
            UIUtils.CheckError(!Service.ATypeHasRights(Form.atypeBegin.Value.ToString()), "开始科目没有权限，请重新选择。");
            UIUtils.CheckError(!Service.ATypeHasRights(Form.atypeEnd.Value.ToString()), "结束科目没有权限，请重新选择。");
            //检查会计期间条件
            int startPeriod = 0, endPeriod = 0;
            GetPeriodCondition(ref startPeriod, ref endPeriod);
            UIUtils.CheckError(startPeriod > endPeriod, "你选择的开始会计期间不能大于结束会计期间。");
            //检查余额条件
            double startTotal = 0, endTotal = 0;
            CheckBanlanceValue("余额大于", Form.txtBanaceLarger.Text, false, ref startTotal);
            CheckBanlanceValue("余额小于", Form.txtBanaceLess.Text, true, ref endTotal);
            // With an empty upper bound, any positive lower bound is reported here. The 9999999999
            // sentinel alone would let it pass the next check.
            UIUtils.CheckError(startTotal > 0 && string.IsNullOrEmpty(Form.txtBanaceLess.Text), "你录入的余额大于的金额不能比余额小于的金额还大，请重新输入。");
            // A lower bound of 100 and an upper bound of 50 is reported. An empty lower bound (-1)
            // never fails this comparison.
            UIUtils.CheckError(startTotal > endTotal, "你录入的余额大于的金额不能比余额小于的金额还大，请重新输入。");
        }

        /// <summary>
        /// Base checks run first, then the level, rights, period and balance checks above.
        /// </summary>
        protected override void CheckQueryConditions()
        {
            base.CheckQueryConditions();

            CheckBalanceConditions();
        }

        /// <summary>
        /// Writes the form state under keys condition01 to condition17, which SetValue reads back.
        /// Checkboxes become 1 or 0. condition10 and condition11 hold year * 100 + month, and
        /// condition17 holds the currency id, where -1 is the "全部" entry.
        /// </summary>
        private void SetConditions(IHashObject condition)
        {
            condition["condition01"] = Form.atypeBegin.Value;
            condition["condition02"] = Form.atypeBegin.Text;
            condition["condition03"] = Form.atypeEnd.Value;
            condition["condition04"] = Form.atypeEnd.Text;
            condition["condition05"] = Form.chkAtype.IsChecked ? 1 : 0;
            condition["condition06"] = Form.ddeStartLevel.Value;
            condition["condition07"] = Form.ddeEndLevel.Value;
            condition["condition08"] = Form.ddeAtype.Text;
            condition["condition09"] = Form.ddeAtype.Value;
            int curYear = AppUtils.ToInt32(Form.ddeAccountYear.Value);
            condition["condition10"] = curYear * 100 + AppUtils.ToInt32(Form.ddeStartPeriod.Value);
            condition["condition11"] = curYear * 100 + AppUtils.ToInt32(Form.ddeEndPeriod.Value);
            condition["condition12"] = Form.txtBanaceLarger.Text;
            condition["condition13"] = Form.txtBanaceLess.Text;
            condition["condition14"] = Form.chkAccounte.IsChecked ? 1 : 0;
            condition["condition15"] = Form.chkNoMoney.IsChecked ? 1 : 0;
            condition["condition16"] = Form.chkNoData.IsChecked ? 1 : 0;
            condition["condition17"] = Form.ddpCurrency.Value;
        }

        /// <summary>
        /// A saved condition set uses the same keys as the query, so SetValue can restore it later.
        /// </summary>
        protected override void GetAccountBookConditions(IHashObject condition)
        {
            base.GetAccountBookConditions(condition);

            SetConditions(condition);
        }

        protected override void GetQueryConditions(IHashObject param)
        {
            base.GetQueryConditions(param);

            SetConditions(param);

            // condition10 and condition11 are reassigned from GetPeriodCondition after
            // SetConditions has written them.
            int startPeriod = 0, endPeriod = 0;
            GetPeriodCondition(ref startPeriod, ref endPeriod);
            param["condition10"] = startPeriod;
            param["condition11"] = endPeriod;
        }

        //科目级次点选事件
        internal void chkAtype_Click(object sender, EventArgs e)
        {
            // This applies the same rule as BindAccountBookConditions and SetValue: the levels are
            // editable only while the checkbox is unchecked.
            Form.ddeStartLevel.IsEnabled = !Form.chkAtype.IsChecked;
            Form.ddeEndLevel.IsEnabled = !Form.chkAtype.IsChecked;
        }

        public AtypeBalanceQueryAction(AtypeBalanceQueryForm form) : base(form) { }

        public AtypeBalanceQueryAction() { }

        protected override AtypeBalanceQueryForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeBalanceQueryForm>("FAManage/Report/AtypeBalanceQuery.gaml");
        }
    }
}
