/*
 * Condition dialog for financial index analysis, letting the user pick a month, quarter or year.
 * The first combo chooses the granularity, and BindControlValue refills the second combo with
 * periods, quarters or years from the service, then selects one on the dispatcher. On OK both
 * choices go into PageParams. The year value is scaled by 100 so that all three kinds share the
 * year*100+n form, which BindControlValue reads back when the dialog reopens.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.Proxy;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.FAManage.Report
{
    public class FinancialIndexAnalysisQueryAction : PageAction<FinancialIndexAnalysisQueryForm, FinancialIndexAnalysisQueryServiceProxy>
    {
        public FinancialIndexAnalysisQueryAction(FinancialIndexAnalysisQueryForm form)
            : base(form)
        {
        }

        public FinancialIndexAnalysisQueryAction()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            BindControlData();
        }

        internal void edtSetConditionChange(object sender, EventArgs e)
        {
            // A change made by the user passes isFirstIn as false, so the selection follows the
            // server's current period rather than any saved value.
            BindControlValue(Form.edtSetCondition.SelectedIndex, false);
        }

        internal void btnSetClick(object sender, EventArgs e)
        {
            FinancialIndexAnalysisSettingAction setAction = new FinancialIndexAnalysisSettingAction();
            setAction.Form.ShowModal();
        }

        internal void btnOkClick(object sender, EventArgs e)
        {
            PageParams["SetCondition"] = AppUtils.ToInt32(Form.edtSetCondition.Value);
            // Index 2 is yearly: year Y is stored as Y*100, so reopening divides by 100 to find it
            // again; month and quarter values are stored as selected.
            PageParams["SetValue"] = Form.edtSetCondition.SelectedIndex == 2 ?
                AppUtils.ToInt32(Form.edtSetValue.Value) * 100 : AppUtils.ToInt32(Form.edtSetValue.Value);

            Form.DoOk();
        }

        private void BindControlData()
        {
            Form.edtSetCondition.Items.Add(new ListItem { Text = "按月", Value = 0 });
            Form.edtSetCondition.Items.Add(new ListItem { Text = "按季", Value = 1 });
            Form.edtSetCondition.Items.Add(new ListItem { Text = "按年", Value = 2 });

            // A saved SetCondition picks the granularity; without one it starts at 0, monthly.
            int setCondition = PageParams.GetValue<int>("SetCondition", 0);
            
            Form.edtSetCondition.SelectedIndex = setCondition; // 这一句不能删掉，也不能弄到BindControlVlue（BindControlValue会调用edtSetConditionChange，再调用BindControlValue(2)导致异常

            // Called with isFirstIn true so that a saved SetValue is restored.
            BindControlValue(setCondition);
            
            Form.lbShowNote.Text = "提示：按季、按年分析必须将当前季度或本年的数据" + Environment.NewLine + "页保存在同一报表文件中。";
        }


        //月转换为季
        private int PeriodtoSeason(int period)
        {
            // Values of 3 or less, including 0 and negatives, give 1; 4-6 give 2; 7-9 give 3;
            // 10-12 give 4; anything above 12 also gives 1.
            if (period <= 3) return 1;
            else if (period <= 6 && period > 3) return 2;
            else if (period <= 9 && period > 6) return 3;
            else if (period <= 12 && period > 9) return 4;
            return 1;
        }


        private void BindControlValue(int setIndex, bool isFirstIn = true)
        {
            Form.edtSetValue.Items.Clear();

            #region------系统设置控制

            // currentPeriod holds the value to select, and changeSeason says whether it is still a
            // month period that must become a quarter. A saved SetValue is already in the target
            // form, while the server's CurrentPeriod is a month period.
            int currentPeriod = 0;
            bool changeSeason = true;
            
            if (!isFirstIn)
            {
                currentPeriod = AppUtils.ToInt32(ServerContext["CurrentPeriod"]);
            }
            else
            {
                if (this.PageParams.ContainsKey("SetValue"))
                {
                    currentPeriod = AppUtils.ToInt32(this.PageParams["SetValue"]);
                    changeSeason = false;
                }
                
                // A missing or non-positive saved value falls back to the server period.
                if (currentPeriod <= 0)
                {
                    currentPeriod = AppUtils.ToInt32(ServerContext["CurrentPeriod"]);
                    changeSeason = true;
                }
            }

            #endregion

            if (setIndex == 0)
            {
                var periodDatas = Service.GetPeriodData();
                foreach (string period in periodDatas)
                {
                    ListItem item = new ListItem();
                    item.Text = CommonFunc.FormatPointPeriod(AppUtils.ToInt32(period));
                    item.Value = period;
                    Form.edtSetValue.Items.Add(item);
                }

                // Selection is queued on the dispatcher after the items are added. It starts at 0
                // and the last item whose value equals currentPeriod wins, so no match leaves the
                // first item selected.
                this.Form.Dispatcher.BeginInvoke(delegate
                {
                    this.Form.edtSetValue.SelectedIndex = 0;
                    for (int i = 0; i < this.Form.edtSetValue.ItemCount; i++)
                    {
                        if (AppUtils.ToInt32(this.Form.edtSetValue.Items[i].Value) == currentPeriod)
                            this.Form.edtSetValue.SelectedIndex = i;
                    }
                });

            }
            else if (setIndex == 1)
            {

                var periodYears = Service.GetYearData();
                foreach (string year in periodYears)
                {
                    for (int i = 1; i <= 4; i++)
                    {
                        ListItem item = new ListItem();
                        item.Text = string.Format("{0}.{1}", year, i.ToString());
                        // Each year Y yields four items valued Y*100+1 to Y*100+4, shown as "Y.1"
                        // to "Y.4".
                        item.Value = AppUtils.ToInt32(year) * 100 + i;
                        Form.edtSetValue.Items.Add(item);
                    }
                }

                this.Form.Dispatcher.BeginInvoke(delegate
                {
                    this.Form.edtSetValue.SelectedIndex = 0;
                    for (int i = 0; i < this.Form.edtSetValue.ItemCount; i++)
                    {
                        if (changeSeason)
                        {
                            // A month period Y*100+8 becomes quarter item Y*100+3 through
                            // PeriodtoSeason(8).
                            if (AppUtils.ToInt32(this.Form.edtSetValue.Items[i].Value) == currentPeriod / 100 * 100 + PeriodtoSeason(currentPeriod % 100))
                                this.Form.edtSetValue.SelectedIndex = i;
                        }
                        else
                        {
                            if (AppUtils.ToInt32(this.Form.edtSetValue.Items[i].Value) == currentPeriod)
                                this.Form.edtSetValue.SelectedIndex = i;
                        }
                    }
                });
            }
            else
            {
                var periodYears = Service.GetYearData();
                foreach (string year in periodYears)
                {
                    ListItem item = new ListItem();
                    item.Text = year;
                    item.Value = year;
                    Form.edtSetValue.Items.Add(item);
                }
                this.Form.Dispatcher.BeginInvoke(delegate
                {
                    this.Form.edtSetValue.SelectedIndex = 0;
                    for (int i = 0; i < this.Form.edtSetValue.ItemCount; i++)
                    {
                        // Integer division drops the month or the scaling, so both Y*100+8 and a
                        // saved Y*100 select year Y.
                        if (AppUtils.ToInt32(this.Form.edtSetValue.Items[i].Value) == currentPeriod / 100)
                            this.Form.edtSetValue.SelectedIndex = i;
                    }
                });
            }
        }

        protected override FinancialIndexAnalysisQueryForm CreateForm()
        {
            return GamlReader.LoadForm<FinancialIndexAnalysisQueryForm>("FAManage/Report/FinancialIndexAnalysisQuery.gaml");
        }
    }
}
