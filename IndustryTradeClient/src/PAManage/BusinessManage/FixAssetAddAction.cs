/*
 * Runs the fixed-asset entry page. It loads page parameters into a private FixAsset record and
 * fills and locks the form according to that record's mode and flags. As each editor loses focus
 * it keeps the value fields (original value, accumulated depreciation, impairment, net value,
 * residual rate and residual value) in step, and it recomputes the monthly depreciation rate and
 * amount through CalcDepreciation. Picker buttons open modal selectors and copy the chosen value
 * and text back into the form. BtnOK validates the form and the side-equipment grid, copies form
 * data into the record, turns the record into a hash by reflection and sends it to the service
 * with the grid rows; BtnSave handles modes "X" and "D" through chained confirmation callbacks.
 * Initialize must fill the shared record before MainRun, because enabling, loading and saving all
 * read its mode, flags and code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Windows.Controls;
using IndustryTradeServer.PAManage.BusinessManage.Proxy;
using Carpa.Collections;
using System.Reflection;

using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using CommonClient.Selector;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.PAManage.BusinessManage
{
    public class FixAssetAddAction : PageAction<FixAssetAddForm, FixAssetAddServiceProxy>, IPrintReportInterceptor, IPrintReportCheckRight, IPrintSetReportName
    {

        /// <summary>
        /// Caps the numeric tail that GetNextCode will increment: at most 10 digits, and a value
        /// below 9999999999. A tail outside these limits makes GetNextCode return the code
        /// unchanged.
        /// </summary>
        private static long maxNo = 9999999999;
        private static int maxDigit = 10;
        public long MaxNo
        {
            get
            {
                return maxNo;
            }
        }
        public int MaxDigit
        {
            get
            {
                return maxDigit;
            }
        }

        /// <summary>
        /// Page-wide state. It is filled from page parameters, then from the loaded asset and from
        /// form values, and is converted to a hash on save. Because it is a struct held in a field,
        /// its members are assigned in place, and each hash built from it is a separate snapshot
        /// taken at that moment.
        /// </summary>
        private FixAsset CurrentFixAsset;

        public FixAssetAddAction(FixAssetAddForm form)
            : base(form)
        {
        }

        public FixAssetAddAction()
        {
        }

        protected override FixAssetAddForm CreateForm()
        {
            return GamlReader.LoadForm<FixAssetAddForm>("PAManage/BusinessManage/FixAssetAdd.gaml");
        }

        /// <summary>
        /// The order is required: the record must exist and hold the page parameters before MainRun
        /// runs, because ReadEdit, ClearEdit and LoadSideData read its mode, its read-only and
        /// initial flags, and its asset code.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            CurrentFixAsset = new FixAsset();
            LoadCurrentFixAssetBaseInfo();
            LoadTitle();
            MainRun();
        }

        /// <summary>
        /// Copies the four page parameters that steer the page: the read-only flag, the asset code
        /// (0 means no existing asset is loaded, see LoadDisplayData), the initial-period flag and
        /// the mode string.
        /// </summary>
        private void LoadCurrentFixAssetBaseInfo()
        {
            CurrentFixAsset.bRead = PageParams.GetValue<bool>("ReadOnly");
            CurrentFixAsset.lPubCode = PageParams.GetValue<int>("IpubCode");
            CurrentFixAsset.bInitial = PageParams.GetValue<bool>("ib_Initial");
            CurrentFixAsset.is_Mode = PageParams.GetValue<string>("is_Mode");
        }

        private void LoadTitle()
        {
            // The page title goes both to the title label and to the window Title; SetReportTitle
            // later reuses Form.Title as the report name.
            Form.title.Text = PageParams.GetValue<string>("title");
            Form.Title = PageParams.GetValue<string>("title");
        }

        /// <summary>
        /// Switches the month fields' labels and the visibility of FixGUnite and ZW between the
        /// workload method ("工作量法") and the month-based methods, matching on the untrimmed method
        /// text.
        /// </summary>
        private void SetControl()
        {
            if (Form.BeOldWay.Text.Equals("工作量法"))
            {
                Form.FixPMonth.Label = "预计工作量";
                Form.FixAMonth.Label = "已提工作量";
                Form.FixGUnite.IsVisible = true;
                Form.ZW.IsVisible = false;
            }
            else
            {
                Form.FixPMonth.Label = "预计使用月份";
                Form.FixAMonth.Label = "已计提月份";
                Form.FixGUnite.IsVisible = false;
                Form.ZW.IsVisible = true;
            }
        }


        ///以下为原界面Handle函数

        #region 按钮、事件处理

        internal void btnShowStandard(object sender, EventArgs e)
        {
            // Opens the base-option picker with cMode "LB". On confirm, the picker's hidden
            // "result" field holds a hash: its "orderno" becomes the class value and "fullname"
            // the shown text, and focus moves on to the standard field.
            IHashObject showParamsQXZD = new HashObject();
            showParamsQXZD["cMode"] = "LB";
            Form ResultForm = PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixedAssetBaseOption.gaml", "IndustryTrade"), showParamsQXZD);
            ResultForm.Ok += (sd, ed) =>
            {
                HashObject ReList = ResultForm.FindControl<HiddenField>("result").Value as HashObject;
                Form.FixClass.Value = ReList.GetValue<int>("orderno");
                Form.FixClass.Text = ReList.GetValue<string>("fullname");
                Form.FixStandard.Focus();
            };

        }

        internal void btnShowFixMoreOrLessMode(object sender, EventArgs e)
        {
            IHashObject showParamsZJFS = new HashObject();
            // Same picker, with cMode "ZJFS" and a "guolv" value of "zj". The chosen entry fills
            // FixMoreOrLessMode, which CheckGDAccount and CheckFixInfoBtnOk later check against
            // the service.
            showParamsZJFS["cMode"] = "ZJFS";
            showParamsZJFS["guolv"] = "zj";
            Form ResultForm = PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixedAssetBaseOption.gaml", "IndustryTrade"), showParamsZJFS);
            ResultForm.Ok += (sd, ed) =>
            {
                HashObject ReList = ResultForm.FindControl<HiddenField>("result").Value as HashObject;
                Form.FixMoreOrLessMode.Value = ReList.GetValue<int>("orderno");
                Form.FixMoreOrLessMode.Text = ReList.GetValue<string>("fullname");
                Form.FixUserStatus.Focus();
            };
        }

        internal void btnShowUserStatus(object sender, EventArgs e)
        {
            IHashObject showParamsZJFS = new HashObject();
            // Same picker with cMode "SYZK". The chosen entry fills FixUserStatus, and focus then
            // moves to the original-value field.
            showParamsZJFS["cMode"] = "SYZK";
            Form ResultForm = PageManager.ShowModal(string.Format("{0}/PAManage/BusinessManage/FixedAssetBaseOption.gaml", "IndustryTrade"), showParamsZJFS);
            ResultForm.Ok += (sd, ed) =>
            {
                HashObject ReList = ResultForm.FindControl<HiddenField>("result").Value as HashObject;
                Form.FixUserStatus.Value = ReList.GetValue<int>("orderno");
                Form.FixUserStatus.Text = ReList.GetValue<string>("fullname");
                Form.FixOriTotal.Focus();
            };
        }

        internal void BtnShowDepartment(object sender, EventArgs e)
        {
            List<BaseSelectOption> dxfls = null;
            // In mode "X" the selector gets an empty option list; in every other mode it gets
            // BaseSelectOption.GS. Only the first selected row is used: its TypeId is turned into
            // FixDepartmentRec through the service.
            if (this.CurrentFixAsset.is_Mode == "X")
                dxfls = new List<BaseSelectOption>();
            else
                dxfls = new List<BaseSelectOption>() { BaseSelectOption.GS };

            SelectorIntf.SelectDtype(Form.FixDepartment, dxfls, res =>
            {
                Form.FixDepartmentRec.Value = Service.GetDRec(res[0].TypeId);
                Form.FixMoreOrLessMode.Focus();
            });
        }

        internal void BtnShowAtype(object sender, EventArgs e)
        {
            IHashObject kmInfo = new HashObject();
            // The previous account value and name are captured before the selector opens, so that
            // the cancel callback below can put them back.
            string lastATypeId = Form.FixAtype.Value.ToString(); // 记录上次输入的科目信息
            string lastATypeName = Form.FixAtype.Text.Trim();
            kmInfo["AddType"] = true;
            SelectorIntf.SelectAtype(Form.FixAtype, kmInfo, res =>
            {
                // When the service check on the chosen subject passes, the assistant-input dialog
                // opens for the four assistant item kinds; otherwise the assistant-accounting
                // fields are cleared and focus moves to InputTax.
                if (Service.CheckSubject(res[0].TypeId))
                {
                    AssistantRecord asstAcnt = default(AssistantRecord);
                    InputAssistantItems.InputAsstAcnt(Form, res[0].TypeId, true, true, asstAcnt, AssistantItem.WLDW | AssistantItem.YWY | AssistantItem.XM | AssistantItem.BM, 0,
                        row =>
                         {
                             // Clearing first means a value the dialog does not return cannot keep
                             // an earlier account's data; the dialog's result is then read back
                             // from the "asstAcnt" page parameter.
                             ClearFZHS();
                             asstAcnt = PageParams.GetValue<AssistantRecord>("asstAcnt");

                             // Null ids become "" so that the saved hash always carries strings
                             // for the four assistant ids. The credit quantity is always reset to
                             // 0 here.
                             CurrentFixAsset.BtypeIDFZHS = asstAcnt.BTypeID == null ? "" : asstAcnt.BTypeID;
                             CurrentFixAsset.ETypeIDFZHS = asstAcnt.ETypeID == null ? "" : asstAcnt.ETypeID;
                             CurrentFixAsset.ProjectIDFZHS = asstAcnt.DTypeID == null ? "" : asstAcnt.DTypeID;
                             CurrentFixAsset.MTypeIDFZHS = asstAcnt.MTypeID == null ? "" : asstAcnt.MTypeID;
                             CurrentFixAsset.debitqty = asstAcnt.Qty;
                             CurrentFixAsset.Lendqty = 0;
                             CurrentFixAsset.total = asstAcnt.Total;
                         },
                        0,
                        () =>
                        {
                            // On cancel the restore is posted through the dispatcher, so it runs
                            // after the current dialog callback returns rather than inside it.
                            Form.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Form.FixAtype.Value = lastATypeId;
                                Form.FixAtype.Text = lastATypeName;
                                Form.InputTax.Focus(true);
                            }));
                        },
                        null, true, false);
                }
                else
                {
                    ClearFZHS();
                    Form.InputTax.Focus(true);
                }
            });
        }

        internal void BtnClose(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        /// <summary>
        /// Recomputes net value and residual value from the original value. Example: original
        /// 12000, accumulated 2000, impairment 0, rate 5 gives net 12000-2000-0 = 10000.00 and
        /// residual 12000*5/100 = 600.00, after which the depreciation is recomputed.
        /// </summary>
        internal void FixOritotalLost(object sender, EventArgs e)
        {
            double zrz = Func.ToTotal(Form.FixOriTotal.Text);
            // An original value of zero, or a blank or unparsable one (which counts as 0), zeroes
            // both net and residual value instead of deriving them.
            if (zrz == 0)
            {
                Form.FixNetValue.Text = "0";
                Form.FixPValue.Text = "0";
            }
            else
            {
                double yjzj = Func.ToTotal(Form.FixHisdep.Text);
                double jzzb = Func.ToTotal(Form.FixLess.Text);
                double pval = StringToDouble(Form.FixPValRate.Text);
                Form.FixNetValue.Text = (zrz - yjzj - jzzb).ToString("f2");
                Form.FixPValue.Text = (zrz * pval / 100).ToString("f2");
            }
            ComputeFixDe();
        }

        /// <summary>
        /// Only the net value depends on accumulated depreciation, so the residual value is left as
        /// it is; ComputeFixDe still runs because the net value feeds the monthly amount.
        /// </summary>
        internal void FixHisdepLost(object sender, EventArgs e)
        {
            double zrz = Func.ToTotal(Form.FixOriTotal.Text);
            if (zrz == 0)
            {
                Form.FixNetValue.Text = "0";
                Form.FixPValue.Text = "0";
            }
            else
            {
                double yjzj = Func.ToTotal(Form.FixHisdep.Text);
                double jzzb = Func.ToTotal(Form.FixLess.Text);
                Form.FixNetValue.Text = (zrz - yjzj - jzzb).ToString("f2");
            }
            ComputeFixDe();
        }

        /// <summary>
        /// Same recomputation as FixHisdepLost. ClearEdit also calls it with null arguments after
        /// loading an asset, so the loaded net value is replaced by original minus accumulated
        /// minus impairment.
        /// </summary>
        internal void LessFixLost(object sender, EventArgs e)
        {
            double zrz = Func.ToTotal(Form.FixOriTotal.Text);
            if (zrz == 0)
            {
                Form.FixNetValue.Text = "0";
                Form.FixPValue.Text = "0";
            }
            else
            {
                double yjzj = Func.ToTotal(Form.FixHisdep.Text);
                double jzzb = Func.ToTotal(Form.FixLess.Text);
                Form.FixNetValue.Text = (zrz - yjzj - jzzb).ToString("f2");
            }
            ComputeFixDe();
        }

        /// <summary>
        /// Works the other way round: the net value the user entered fixes the accumulated
        /// depreciation. Example: original 12000, net 9000, impairment 500 gives accumulated
        /// 2500.00. Depreciation is not recomputed here.
        /// </summary>
        internal void NetValueFixLost(object sender, EventArgs e)
        {
            double zrz = Func.ToTotal(Form.FixOriTotal.Text);
            if (zrz == 0)
            {
                Form.FixHisdep.Text = "0";
                Form.FixPValRate.Text = "0";
            }
            else
            {
                double jzzb = Func.ToTotal(Form.FixLess.Text);
                double jz = Func.ToTotal(Form.FixNetValue.Text);
                Form.FixHisdep.Text = (zrz - jz - jzzb).ToString("f2");
            }
        }

        internal void PValRateLost(object sender, EventArgs e)
        {
            //检验预计净残值率是否大于100，如果大于则给予提示
            if (StringToDouble(Form.FixPValRate.Text) > 100)
            {
                string s = @"预计净残值率不能大于100%。";
                MessageBox.Show(s, () =>
                {
                    Form.FixPValRate.Text = "0";
                    CalcValueAndRate();
                });
                return ;
            }
            CalcValueAndRate();
        }

        /// <summary>
        /// Derives the residual value from the rate, e.g. 12000 at 5 percent gives 600.00, then
        /// recomputes depreciation. With a zero original value the net and residual values are
        /// zeroed instead.
        /// </summary>
        private void CalcValueAndRate()
        {
            double zrz = Func.ToTotal(Form.FixOriTotal.Text);
            if (zrz == 0)
            {
                Form.FixNetValue.Text = "0";
                Form.FixPValue.Text = "0";
            }
            else
            {
                double pval = StringToDouble(Form.FixPValRate.Text);
                Form.FixPValue.Text = (zrz * pval / 100).ToString("f2");
            }
            ComputeFixDe();
        }

        /// <summary>
        /// Turns an entered residual value back into a rate, e.g. 600*100/12000 = 5.00. The call to
        /// PValRateLost then range-checks that rate: a residual of 13000 on 12000 gives 108.33,
        /// which triggers the over-100 message.
        /// </summary>
        internal void PValueLost(object sender, EventArgs e)
        {
            double zrz = Func.ToTotal(Form.FixOriTotal.Text);
            if (zrz == 0)
            {
                Form.FixNetValue.Text = "0";
                Form.FixPValue.Text = "0";
            }
            else
            {
                double jzzb = Func.ToTotal(Form.FixPValue.Text);
                Form.FixPValRate.Text = (jzzb * 100 / zrz).ToString("f2");
                PValRateLost(null, null);
            }
        }

        internal void PMonthLost(object sender, EventArgs e)
        {
            // CanMonth returns -1 for fewer than 24 months and -2 for a count that is not a
            // multiple of 12. Either message resets the estimated months to "0" before
            // recomputing; a 0 result recomputes at once.
            int ifg = CanMonth();
            if (ifg < 0)
            {
                string s1 = (ifg == -1) ? (@"在双倍余额递减法、年数总和法中预计使用月份应大于等于24。") : (@"在双倍余额递减法、年数总和法中预计使用月份应能被12整除。");
                MessageBox.Show(s1, () =>
                    {
                        Form.FixPMonth.Text = "0";
                        ComputeFixDe();
                    });
            }
            else
                ComputeFixDe();
        }

        internal void AMonthLost(object sender, EventArgs e)
        {
            ComputeFixDe();
        }

        internal void SBMCLost(object sender, EventArgs e)
        {
            // Once the selected grid row has a non-empty name, any missing columns get defaults:
            // quantity and amount 0, use date set to the login date in yyyy-MM-dd form, and blank
            // standard, unit and comment.
            IHashObject rowData = Form.grid.SelectedRowData;
            if (rowData != null && rowData.ContainsKey("fullname") && !rowData.GetValue<string>("fullname").Equals(""))
            {
                if (!rowData.ContainsKey("qty"))
                    rowData["qty"] = 0;
                if (!rowData.ContainsKey("total"))
                    rowData["total"] = 0;
                if (!rowData.ContainsKey("userdate"))
                    rowData["userdate"] = DateTime.Parse(Service.GetloginDate()).ToString("yyyy-MM-dd");
                if (!rowData.ContainsKey("stand"))
                    rowData["stand"] = "";
                if (!rowData.ContainsKey("unite"))
                    rowData["unite"] = "";
                if (!rowData.ContainsKey("comment"))
                    rowData["comment"] = "";
                Form.grid.ModifySelectedRowData(rowData);
            }
        }

        internal void SBSLLost(object sender, EventArgs e)
        {
            IHashObject rowData = Form.grid.SelectedRowData;
            if (rowData == null || !rowData.ContainsKey("qty"))
                return;

            // A quantity column that exists but holds null is written back as 0. Rows without the
            // column are left alone.
            if (rowData.GetValue<object>("qty") == null)
            {
                rowData["qty"] = 0;
                Form.grid.ModifySelectedRowData(rowData);
            }
        }

        internal void SBJELost(object sender, EventArgs e)
        {
            IHashObject rowData = Form.grid.SelectedRowData;
            if (rowData == null || !rowData.ContainsKey("total"))
                return;

            // Same null-to-zero repair for the amount column of the selected row.
            if (rowData.GetValue<object>("total") == null)
            {
                rowData["total"] = 0;
                Form.grid.ModifySelectedRowData(rowData);
            }
        }

        private void ComputeFixDe()
        {
            double fMonthrate = 0;//月折旧率
            double fMontnDep = 0;//月折旧额
            // Both outputs are zeroed first, so every early return below leaves the displayed rate
            // and amount at 0.
            Form.FixMonthRate.Text = "0";
            Form.FixMontnDep.Text = "0";
            double dBorn = Func.ToTotal(Form.FixOriTotal.Text);
            if (dBorn == 0)
                return;
            int dUserM = StringToInt(Form.FixPMonth.Text);
            if (dUserM == 0)
                return;
            int dCountM = StringToInt(Form.FixAMonth.Text);
            // Once the used months reach the estimated months, nothing is left to depreciate;
            // CalcDepreciation applies the same three guards.
            if (dUserM <= dCountM)
                return;
            double dfzhje = Func.ToTotal(Form.FixHisdep.Text);
            double dNetV = Func.ToTotal(Form.FixNetValue.Text);
            double dFutuP = StringToDouble(Form.FixPValRate.Text);
            double dFutuV = Func.ToTotal(Form.FixPValue.Text);
            // The work amount is passed as 0, so the workload branch of CalcDepreciation yields 0
            // from here in any case.
            if (CalcDepreciation(Form.BeOldWay.Text, dBorn, dfzhje, dNetV, dFutuP, dFutuV, dUserM, dCountM, 0, ref fMonthrate, ref fMontnDep))
            {
                // For the workload method, or when no method is chosen, zeros are displayed even
                // when the calculation succeeded; other methods show the results rounded to two
                // decimals.
                if (Form.BeOldWay.Text.Equals("工作量法") || Form.BeOldWay.Text.Equals(""))
                {
                    Form.FixMonthRate.Text = "0";
                    Form.FixMontnDep.Text = "0";
                }
                else
                {
                    Form.FixMonthRate.Text = fMonthrate.ToString("f2");
                    Form.FixMontnDep.Text = fMontnDep.ToString("f2");
                }
            }
        }

        /// <summary>
        /// Returns the monthly depreciation amount in dMAVal and the monthly rate in dMAMod, as a
        /// percentage of the original value. Both outputs are zeroed first, and false is returned
        /// for a zero original value, zero estimated months, no remaining months or an unknown
        /// method name.
        /// </summary>
        public bool CalcDepreciation(string sAbaterMode, double dBorn, double dAllA, double dNetV,
            double dFutuP, double dFutuV, int dUserM, int dCountM, int dWorkdays, ref double dMAMod, ref double dMAVal)
        {
            dMAMod = 0.00;
            dMAVal = 0.00;
            if (dBorn == 0 || dUserM == 0 || dUserM <= dCountM)
                return false;
            // A 12-month sum-of-years asset is treated as straight-line. Example: net 10000,
            // residual 400, estimated 60, used 12 gives (10000-400)/48 = 200 per month; on an
            // original value of 12000 that is 200/12000*100 = 1.67 percent.
            if (sAbaterMode == "平均年限法(一)" || (dUserM == 12 && sAbaterMode == "年数总和法"))
            {
                //月份数满12月的年数总和法按平均年限法(一)法计算
                //(净值-预计残值) /(预计使用月份-已计提月份)
                dMAVal = (dNetV - dFutuV) / (dUserM - dCountM);
                dMAMod = dMAVal / dBorn * 100;
            }
            else if (sAbaterMode == "平均年限法(二)")
            {
                dMAVal = (dNetV - dFutuV) / (dUserM - dCountM);
                dMAMod = dMAVal / dBorn * 100;
            }
            else if (sAbaterMode == "平均年限法")
            {
                dMAVal = (dNetV - dFutuV) / (dUserM - dCountM);
                dMAMod = dMAVal / dBorn * 100;
            }
            else if (sAbaterMode == "双倍余额递减法")
            {
                // iyear counts whole years of the full estimate, while days holds the remaining
                // months, not days. With 24 or fewer months left, net minus residual is spread
                // evenly over them.
                int iyear = dUserM / 12;//年数
                int days = dUserM - dCountM;
                if (days <= 24)
                    dMAVal = (dNetV - dFutuV) / days;
                else
                {
                    // Beyond 24 remaining months the net value is divided by 6 per estimated year,
                    // less an offset for a partial year. Example: 60 estimated, 18 used leaves 42;
                    // 42%12 = 6 gives an offset of 12-6 = 6, so the divisor is 30-6 = 24. A
                    // remainder of 0 gives an offset of 12, which is reset to 0.
                    int alreadyIdx = 12 - days % 12;
                    if (12 == alreadyIdx)
                        alreadyIdx = 0;
                    dMAVal = dNetV / (6 * iyear - alreadyIdx);
                }
                dMAMod = dMAVal / dBorn * 100;
            }
            else if (sAbaterMode == "年数总和法")
            {
                // The remaining months are split into years and leftover months, and a year is
                // borrowed when the leftover is 0. Example: 30 remaining gives 2 years and 6
                // months, a divisor of 6*2+6 = 18; 24 remaining becomes 1 year and 12 months, also
                // 18.
                double rzzj = dNetV - dFutuV;
                int aleadyMonthCnt = dUserM - dCountM;
                int year = aleadyMonthCnt / 12;
                int days = aleadyMonthCnt % 12;
                if (year > 0 && days == 0)
                {
                    year--;
                    days += 12;
                }
                dMAVal = rzzj / (6 * year + days);
                dMAMod = dMAVal / dBorn * 100;
            }
            else if (sAbaterMode == "工作量法")
            {
                // The depreciable amount per remaining unit, times the work done in the period
                // (dWorkdays).
                double rzzj = dNetV - dFutuV;
                int days = dUserM - dCountM;
                dMAVal = rzzj / days * dWorkdays;
                dMAMod = dMAVal / dBorn * 100;
            }
            else
            {
                return false;
            }
            return true;
        }

        internal void BeOldWayChange(object sender, EventArgs e)
        {
            // Same label and visibility switch as SetControl, but on the trimmed text. The
            // estimated months are then re-checked against the newly chosen method before
            // depreciation is recomputed.
            if (Form.BeOldWay.Text.Trim().Equals("工作量法"))
            {
                Form.FixPMonth.Label = "预计工作量";
                Form.FixAMonth.Label = "已提工作量";
                Form.FixGUnite.IsVisible = true;
                Form.ZW.IsVisible = false;
            }
            else
            {
                Form.FixPMonth.Label = "预计使用月份";
                Form.FixAMonth.Label = "已计提月份";
                Form.FixGUnite.IsVisible = false;
                Form.ZW.IsVisible = true;
            }
            int ifg = CanMonth();
            if (ifg < 0)
            {
                string s1 = (ifg == -1) ? (@"在双倍余额递减法、年数总和法中预计使用月份应大于等于24。") : (@"在双倍余额递减法、年数总和法中预计使用月份应能被12整除。");

                MessageBox.Show(s1, () =>
                    {
                        Form.FixPMonth.Text = "0";
                        ComputeFixDe();
                    });
            }
            else
                ComputeFixDe();
        }

        private int CanMonth()
        {
            // Applies only when the method dropdown index is 2 or 3. Example: 18 returns -1 (under
            // 24), 30 returns -2 (not a multiple of 12), 36 returns 0. Blank text passes, and
            // non-numeric text counts as 0, which gives -1.
            if (Form.BeOldWay.SelectedIndex == 2 || Form.BeOldWay.SelectedIndex == 3)
            {
                if (!Form.FixPMonth.Text.Equals("") && StringToInt(Form.FixPMonth.Text) < 24)
                    return -1;
                if (!Form.FixPMonth.Text.Equals("") && StringToInt(Form.FixPMonth.Text) % 12 != 0)
                    return -2;
            }
            return 0;
        }

        internal void BtnOK(object sender, EventArgs e)
        {
            // Focus moves off the field being edited before anything is read; the lost-focus
            // handlers in this class recompute the derived fields for the editor they belong to.
            Form.title.Focus();
            // A read-only page returns silently, without any message.
            if (CurrentFixAsset.bRead)
                return;

            // Each CheckError call receives a condition that is true for unacceptable input,
            // together with the message to show. This one rejects a query-only account set, and
            // the next rejects a current period later than the last configured period.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            int currentPeriod = Service.GetCurrentPeriod();
            int maxPeriod = Service.GetMaxPeriod();
            UIUtils.CheckError(currentPeriod > maxPeriod, "当前会计期间不在基础资料设置的会计期间内，不能保存。");

            // The service check for a deleted asset runs only for an existing asset that has a
            // voucher id, is editable, is not initial, and is not in mode "C".
            if (CurrentFixAsset.lVoucherID != 0 && !CurrentFixAsset.bRead && !CurrentFixAsset.bInitial && CurrentFixAsset.is_Mode != "C")
                UIUtils.CheckError(Service.CheckGDExist(CurrentFixAsset.lVoucherID), "该固定资产已经被删除，不能保存。");

            // The account mapping for the increase/decrease mode, the form fields, the duplicate
            // equipment names and the equipment use dates are all checked before any form data is
            // copied into the record.
            CheckGDAccount();
            CheckFixInfoBtnOk();
            CheckGrid();
            CheckFSSBDate();

            // In mode "C" the voucher id loaded from the source asset is dropped, so the new
            // record is not tied to that asset's voucher.
            if (CurrentFixAsset.is_Mode.Equals("C"))
                CurrentFixAsset.lVoucherID = 0;
            IHashObject formData = Form.SaveData();
            FormDataAddToCurrentFixAsset(formData);
            // The posting period comes from the entry date normalised to yyyy-MM-dd, and the
            // service converts that date to a period.
            CurrentFixAsset.lPeriod = Service.DateToPeriod(DateTime.Parse(formData.GetValue<string>("date")).ToString("yyyy-MM-dd"));

            IHashObject currentFixAssetHash = CurrentFixAssetStrutToHashObject();
            // The grid rows and the record hash are sent together. The value the service returns
            // is stored in the "newVchcode" page parameter before the form closes with OK.
            PageParams["newVchcode"] = Service.AddFixOrUpdate(Form.grid.SaveData(), currentFixAssetHash);

            Form.DoOk();
        }

        internal void BtnSave(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            Form.title.Focus();
            IHashObject formData = new HashObject();
            IHashObject fixH = new HashObject();
            bool NeedSaveVou = false;

            // Mode "X": duplicate names and the period are checked first, and the remaining checks
            // and the save run only inside the confirmation callback, after the user agrees.
            if (CurrentFixAsset.is_Mode.Equals("X"))
            {
                CheckGrid();
                int currentPeriod = Service.GetCurrentPeriod();

                int maxPeriod = Service.GetMaxPeriod();
                UIUtils.CheckError(currentPeriod > maxPeriod, "当前会计期间不在基础资料设置的会计期间内，不能保存。");
                string strMsg = @"请确认是否需要保存该变更信息。";
                MessageBox.ConfirmOk(strMsg, () =>
                    {
                        CheckFixInfoBtnSave();
                        formData = Form.SaveData();
                        FormDataAddToCurrentFixAsset(formData);
                        fixH = CurrentFixAssetStrutToHashObject();
                        // If the original value is the same as when the asset was loaded, the user
                        // is told no voucher is needed. The voucher id is fetched from the
                        // service, and the change is saved without a voucher; otherwise the change
                        // is saved with a voucher.
                        if (fixH.GetValue<double>("fOriTotal") - fixH.GetValue<double>("OldOriTotal") == 0)
                            MessageBox.Show(@"账面价值未发生变化不需要制作凭证。", () =>
                            {
                                CurrentFixAsset.lVoucherID = Service.GetVoucherId(CurrentFixAsset.lPubCode);
                                NeedSaveVou = false;
                                Service.FixedAssetChangeAddDevalue(NeedSaveVou, fixH, () =>
                                {
                                    // After the change is saved, the user chooses whether to save
                                    // the side-equipment grid as well. Both choices end with DoOk,
                                    // and saving the grid waits for SaveSide to finish.
                                    MessageBox.Confirm(@"如果你修改了附属设备，保存后将不能恢复到以前的状态，请确认需要保存附属设备。", isOk =>
                                    {
                                        if (isOk)
                                            Service.SaveSide(CurrentFixAsset.lPubCode, 0, Form.grid.SaveData(), () =>
                                            {
                                                Form.DoOk();
                                            });
                                        else
                                            Form.DoOk();
                                    });
                                });
                            });
                        else // 变更金额不为0时，制作凭证
                        {
                            NeedSaveVou = true;
                            Service.FixedAssetChangeAddDevalue(NeedSaveVou, fixH, () =>
                            {
                                MessageBox.Confirm(@"如果你修改了附属设备，保存后将不能恢复到以前的状态，请确认需要保存附属设备。", isOk =>
                                {
                                    if (isOk)
                                        Service.SaveSide(CurrentFixAsset.lPubCode, 0, Form.grid.SaveData(), () =>
                                        {
                                            Form.DoOk();
                                        });
                                    else
                                        Form.DoOk();
                                });
                            });
                        }
                    });
            }

            // Mode "D" records an impairment. The impairment must be non-zero, must keep original
            // minus accumulated minus impairment minus residual at or above 0, and must differ
            // from the impairment loaded with the asset; the change is always saved with a
            // voucher.
            if (CurrentFixAsset.is_Mode.Equals("D"))
            {
                CheckGDAccount();
                UIUtils.CheckError(Func.ToTotal(Form.FixLess.Text) == 0, "固定资产减值准备不能为0。");
                // Rounding to 8 decimals keeps floating-point remainders from turning an exact
                // zero into a tiny negative value.
                double fNetValue = Func.Round(Func.ToTotal(Form.FixOriTotal.Text) - Func.ToTotal(Form.FixHisdep.Text) - Func.ToTotal(Form.FixLess.Text) - Func.ToTotal(Form.FixPValue.Text), 8);//固定资产减去预计净残值小于0
                UIUtils.CheckError(fNetValue < 0, "固定资产净额减预计净残值必须大于等于0。");
                UIUtils.CheckError(Func.ToTotal(Form.FixLess.Text) == CurrentFixAsset.OldLessFix, "账面价值未发生变化不用减值。");
                formData = Form.SaveData();
                FormDataAddToCurrentFixAsset(formData);
                fixH = CurrentFixAssetStrutToHashObject();
                NeedSaveVou = true;
                Service.FixedAssetChangeAddDevalue(NeedSaveVou, fixH, () =>
                {
                    Form.DoOk();
                });
            }
        }

        /// <summary>
        /// Copies the form hash, keyed by lower-case field names, into the record. Money fields go
        /// through Func.ToTotal, and rates and months go through StringToDouble or StringToInt, so
        /// blank or unparsable text becomes 0.
        /// </summary>
        private void FormDataAddToCurrentFixAsset(IHashObject FormData)
        {
            CurrentFixAsset.Date = FormData.GetValue<string>("date");
            CurrentFixAsset.FixName = FormData.GetValue<string>("fullname");
            CurrentFixAsset.fOriTotal = Func.ToTotal(FormData.GetValue<string>("oritotal"));
            CurrentFixAsset.fHisdep = Func.ToTotal(FormData.GetValue<string>("hisdep"));
            CurrentFixAsset.fLessFix = Func.ToTotal(FormData.GetValue<string>("lessfix"));
            // The checkbox is stored inverted: checked gives fDoFixDep 0 and unchecked gives 1,
            // matching how ClearEdit sets the checkbox from "dofixdep" on load.
            if (Form.chkIsDec.IsChecked)
                CurrentFixAsset.fDoFixDep = 0;
            else
                CurrentFixAsset.fDoFixDep = 1;
            CurrentFixAsset.fNetValue = Func.ToTotal(FormData.GetValue<string>("jz"));
            CurrentFixAsset.fPvalrate = StringToDouble(FormData.GetValue<string>("pvalrate"));
            CurrentFixAsset.fPvalue = StringToDouble(FormData.GetValue<string>("pvalue"));
            CurrentFixAsset.lPMonth = StringToInt(FormData.GetValue<string>("pmonth"));
            CurrentFixAsset.lAMonth = StringToInt(FormData.GetValue<string>("amonth"));
            CurrentFixAsset.fMonthrate = StringToDouble(FormData.GetValue<string>("monthrate"));
            CurrentFixAsset.fMonthdep = StringToDouble(FormData.GetValue<string>("monthdep"));
            CurrentFixAsset.BeOldWay = Form.BeOldWay.Text;
            // The work unit is kept only for the workload method, and is cleared to "" for every
            // other method.
            if (FormData.ContainsKey("gunite") && Form.BeOldWay.Text.Equals("工作量法"))
                CurrentFixAsset.Guite = FormData.GetValue<string>("gunite");
            else
                CurrentFixAsset.Guite = "";
            CurrentFixAsset.UserCode = FormData.GetValue<string>("usercode");
            CurrentFixAsset.Stand = FormData.GetValue<string>("stand");
            CurrentFixAsset.Stockplace = FormData.GetValue<string>("stockplace");
            CurrentFixAsset.lFixTypeID = FormData.GetValue<int>("fixtypeid");
            CurrentFixAsset.sDepartmentID = FormData.GetValue<string>("dtypeid");
            CurrentFixAsset.lDepartmentID = FormData.GetValue<int>("departmentid");
            CurrentFixAsset.lEmployeeID = FormData.GetValue<int>("employeeid");
            CurrentFixAsset.lAddminusID = FormData.GetValue<int>("addminus");
            CurrentFixAsset.lStateID = FormData.GetValue<int>("stateid");
            CurrentFixAsset.szDepatypeID = FormData.GetValue<string>("depatypeid");
            CurrentFixAsset.InputTax = StringToDouble(FormData.GetValue<string>("inputtax"));
        }

        private void CheckGrid()
        {
            int curRow = 0;
            int findRow = 0;
            // The names are collected first; rows that are null, have no name or have a blank name
            // get "" and are skipped in the comparison.
            string[] names = new string[Form.grid.RowCount];

            for (int i = 0; i < Form.grid.RowCount; i++)
            {
                IHashObject rowData = Form.grid.FindRowData(i);
                if (rowData == null || !rowData.ContainsKey("fullname") || rowData.GetValue<string>("fullname").Equals(""))
                    names[i] = "";
                else
                    names[i] = rowData.GetValue<string>("fullname");
            }

            // Each named row is compared with every later row, ignoring case. Example: "Pump" in
            // row 1 and "pump" in row 3 raise the message naming rows 1 and 3, for the first such
            // pair found.
            for (int i = 0; i < names.Length - 1; i++)
            {
                string cur = names[i];
                if (cur.Equals(""))
                    continue;
                for (int j = i + 1; j < names.Length; j++)
                {
                    if (names[j].Equals(""))
                        continue;
                    else if (names[i].Equals(names[j], StringComparison.InvariantCultureIgnoreCase))
                    {
                        curRow = i;
                        findRow = j;
                        UIUtils.CheckError(true, "第" + (curRow + 1) + "行与第" + (findRow + 1) + "行" + "附属设备名称相同，不能保存。");
                    }
                }
            }
        }

        private void CheckGDAccount()
        {
            int zjfs = 0;
            // A mode value that does not parse as an integer, or parses as 0, skips the check.
            // Otherwise the service is asked whether the mode lacks a mapped account.
            if (int.TryParse(Form.FixMoreOrLessMode.Value.ToString(), out zjfs))
            {
                if(zjfs != 0)
                    UIUtils.CheckError(Service.CheckGDAccount(zjfs), "固定资产增减方式没有设置对应科目，请到“固定资产-固定资产增减方式”中完成设置。");
            }
        }

        private void CheckFixInfoBtnOk()
        {
            UIUtils.CheckError(Form.FixUserCode.Text.Equals(""), "固定资产编号不能为空。");
            // The user code must be non-empty and unused by other assets; the current asset's code
            // is passed so that its own number is not counted as a clash.
            UIUtils.CheckError(Service.CheckBiaoHaoExists(Form.FixUserCode.Text, CurrentFixAsset.lPubCode), "固定资产编号已存在请重新输入。");
            UIUtils.CheckError(Form.FixName.Text.Equals(""), "固定资产名称不能为空。");
            UIUtils.CheckError(Form.FixClass.Text.Equals(""), "请选择正确的固定资产类别。");
            UIUtils.CheckError(Form.FixDepartment.Text.Equals(""), "请选择正确的部门。");
            UIUtils.CheckError(Form.FixMoreOrLessMode.Text.Equals(""), "请选择正确的增减方式。");
            // The selected increase/decrease mode is re-checked against the service for deletion
            // and for modification, since it may have changed after it was picked.
            UIUtils.CheckError(Service.CheckZJFSExists(AppUtils.ToInt32(Form.FixMoreOrLessMode.Value)), "增减方式已被删除，请重新选择。");
            UIUtils.CheckError(Service.CheckZJFSModify(AppUtils.ToInt32(Form.FixMoreOrLessMode.Value)), "增减方式已被修改，请重新选择。"); // 检测增减方式是否被修改过
            UIUtils.CheckError(Form.FixUserStatus.Text.Equals(""), "使用状况不能为空，请选择使用状况。");
            UIUtils.CheckError(Form.FixOriTotal.Text.Equals("") || Func.ToTotal(Form.FixOriTotal.Text) <= 0, "不能没有入账原值或入账原值无效。");
            UIUtils.CheckError(Func.ToTotal(Form.FixHisdep.Text) < 0 && !Form.FixHisdep.Text.Equals(""), "固定资产累计折旧值必须大于或者等于零。");
            int iPeriod = Service.GetCurrentPeriod();
            int iYear = iPeriod / 100;
            // The start date of the current period is the lower bound for non-initial entry dates.
            DateTime dBDate = Service.PeriodToBeginAndEndDate(iPeriod, "B");
            DateTime dDate;
            dDate = DateTime.MinValue;
            UIUtils.CheckError(!(DateTime.TryParse(Form.InDate.Text, out dDate)), "入账日期有误，请重新录入。");
            // For initial assets the entry date must be before the opening period start date. For
            // other assets it must map to a configured period and must not precede the current
            // period's start.
            UIUtils.CheckError(dDate >= Service.GetOpenPeriodStartDate() && CurrentFixAsset.bInitial, "入账日期不在开账日期之前，不能保存。");
            UIUtils.CheckError(Service.DateToPeriod(Form.InDate.Text) == 0 && !CurrentFixAsset.bInitial, "入账日期不在设置的会计期间范围内，不能保存。");
            UIUtils.CheckError(dDate < dBDate && !CurrentFixAsset.bInitial, "入账日期必须在当前期间开始日期之后。");
            UIUtils.CheckError(Form.BeOldWay.SelectedIndex < 0, "折旧方法不能为空,请选择折旧方法。");
            UIUtils.CheckError(Form.FixPMonth.Text.Equals("") || StringToInt(Form.FixPMonth.Text) <= 0, "不能没有预计使用月份或工作总量。");
            // The net value minus the residual must be at least 0. Example: 12000-2000-0-600 =
            // 9400 passes.
            double fNetValue = Func.Round(Func.ToTotal(Form.FixOriTotal.Text) - Func.ToTotal(Form.FixHisdep.Text) - Func.ToTotal(Form.FixLess.Text) - Func.ToTotal(Form.FixPValue.Text), 8);//固定资产减去预计净残值小于0
            UIUtils.CheckError(fNetValue < 0, "固定资产净值减预计净残值不能小于0。");
            // fMonth is the remaining months, or remaining work units under the workload method.
            // When depreciation is allowed, a positive depreciable amount needs fMonth above 0.
            int fMonth = StringToInt(Form.FixPMonth.Text) - StringToInt(Form.FixAMonth.Text);
            UIUtils.CheckError(fMonth < 0, Form.BeOldWay.Text.Equals("工作量法") ? "能使用的工作量必须大于等于0。" : "能使用的月份必须大于等于0。");
            if (!Form.chkIsDec.IsChecked)
                UIUtils.CheckError(fNetValue > 0 && fMonth == 0, Form.BeOldWay.Text.Equals("工作量法") ? "在允许计提折旧的情况下，固定资产净值减预计净残值大于0时，能使用的工作量也必须大于0。" : "在允许计提折旧的情况下，固定资产净值减预计净残值大于0时，能使用的月份也必须大于0。");

            UIUtils.CheckError(Form.FixAtype.Text.Equals(""), "必须填写固定资产对应折旧科目。");
        }

        private void CheckFixInfoBtnSave()
        {
            // The validation run on save in mode "X". Besides the value, rate and month checks,
            // the service rejects the save if a change or impairment for this asset was already
            // recorded in the current period.
            UIUtils.CheckError(StringToDouble(Form.FixPValRate.Text) > 100, "预计净残值率不能大于100%。");
            UIUtils.CheckError(Func.ToTotal(Form.FixOriTotal.Text) <= 0, "固定资产原值必须大于零。");
            UIUtils.CheckError(Func.ToTotal(Form.FixHisdep.Text) < 0, "固定资产累计折旧值必须大于或者等于零。");
            double fNetValue = Func.Round(Func.ToTotal(Form.FixOriTotal.Text) - Func.ToTotal(Form.FixHisdep.Text) - Func.ToTotal(Form.FixLess.Text) - Func.ToTotal(Form.FixPValue.Text), 8);//固定资产减去预计净残值小于0
            UIUtils.CheckError(fNetValue < 0, "固定资产净值减预计净残值不能小于0。");
            int fMonth = StringToInt(Form.FixPMonth.Text) - StringToInt(Form.FixAMonth.Text);
            UIUtils.CheckError(fMonth < 0, Form.BeOldWay.Text.Equals("工作量法") ? "能使用的工作量必须大于等于0。" : "能使用的月份必须大于等于0。");
            UIUtils.CheckError(!Form.chkIsDec.IsChecked && fNetValue > 0 && fMonth == 0, Form.BeOldWay.Text.Equals("工作量法") ? "在允许计提折旧的情况下，固定资产净值减预计净残值大于0时，能使用的工作量也必须大于0。" : "在允许计提折旧的情况下，固定资产净值减预计净残值大于0时，能使用的月份也必须大于0。");

            UIUtils.CheckError(Form.FixAtype.Text.Equals(""), "必须填写固定资产对应折旧科目。");
            UIUtils.CheckError(StringToInt(Form.FixPMonth.Text) < StringToInt(Form.FixAMonth.Text), "预计使用月份不能小于已计提月份。");
            UIUtils.CheckError(Service.CheckChange(CurrentFixAsset.lPubCode), "本期已经做了固定资产变更或减值准备，如果需要再变更，请先删除上一次变更或减值准备记录。");
        }

        private void CheckFSSBDate()
        {
            // Each named, non-empty grid row needs a non-blank use date no earlier than
            // 1900-01-01. The row number in the message counts from 1.
            DateTime beginDate = DateTime.Parse("1900-01-01");
            for (int i = 0; i <= Form.grid.RowCount - 1; i++)
            {
                if (Form.grid.IsEmptyRow(i))
                    continue;
                IHashObject rowData = Form.grid.GetRowData(i);
                if (rowData == null || !rowData.ContainsKey("fullname") || rowData.GetValue<string>("fullname").Equals(""))
                    continue;
                UIUtils.CheckError(rowData.GetValue<string>("userdate") == null || rowData.GetValue<string>("userdate").Trim() == "", String.Format("第{0}行的附属设备使用日期不正确。", i + 1));
                UIUtils.CheckError(rowData.GetValue<DateTime>("userdate") < beginDate, "请录入1900-01-01以后的日期。");
            }
        }

        /// <summary>
        /// Scans from the end and returns the index of the last non-digit character, or -1 for an
        /// empty or all-digit code. Example: "AB12" gives 1.
        /// </summary>
        private int DigitIndexOf(string userCode)
        {
            int res = -1;
            for (int i = userCode.Length - 1; i >= 0; i--)
            {
                if (!"0123456789".Contains(userCode[i].ToString()))
                {
                    res = i;
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Builds the next code by incrementing the numeric tail and keeping its zero padding.
        /// Example: "FA0099" splits into "FA" and "0099"; 99+1 = 100 is padded to "0100", giving
        /// "FA0100". An empty input returns "".
        /// </summary>
        private string GetNextCode(string maxUserCode, int maxlength = 25)
        {
            if (maxUserCode == "")
                return "";
            int maxUserCodeLength = maxUserCode.Length;

            int digitIndex = DigitIndexOf(maxUserCode);
            // A code ending in a non-digit, such as "ABC", has nothing to increment and is
            // returned unchanged.
            if (digitIndex + 1 == maxUserCodeLength)
                return maxUserCode;

            // Only the last MaxDigit digits are treated as the number. Example: "A123456789012"
            // moves the split to index 13-10-1 = 2, so the prefix is "A12" and the tail
            // "3456789012".
            if (maxUserCodeLength - (digitIndex + 1) > this.MaxDigit)
                digitIndex = maxUserCodeLength - this.MaxDigit - 1;


            string prefix;
            string lastDigitCode;

            // An all-digit code, such as "123", has no prefix and the whole code is the number.
            if (digitIndex < 0)
            {
                prefix = string.Empty;
                lastDigitCode = maxUserCode;
            }
            else
            {
                prefix = maxUserCode.Substring(0, digitIndex + 1);
                lastDigitCode = maxUserCode.Substring(digitIndex + 1, maxUserCodeLength - (digitIndex + 1));
                if (lastDigitCode == "")
                    lastDigitCode = prefix;
            }

            int lastCodeLength = lastDigitCode.Length;

            long lastDigitCodeValue = 0;

            try
            {
                // If the tail cannot be parsed, only the prefix is returned.
                lastDigitCodeValue = long.Parse(lastDigitCode);
            }
            catch
            {
                return prefix;
            }

            // A tail at or above MaxNo, or longer than MaxDigit, leaves the code unchanged.
            if (lastDigitCodeValue < 0
                || lastCodeLength > this.MaxDigit
                || lastDigitCodeValue >= this.MaxNo)
                return maxUserCode;

            lastDigitCodeValue++;

            string res = string.Empty;

            // When the number grows past its padding, the longer number is used as it is. Example:
            // "X999" gives "X1000", and an all-digit "123" gives "124". A result longer than
            // maxlength falls back to the input code.
            if (lastDigitCodeValue.ToString().Length < lastCodeLength)
                res = prefix + lastDigitCodeValue.ToString(new string('0', lastCodeLength).ToString());
            else if (maxUserCode.Length == lastCodeLength)
                res = lastDigitCodeValue.ToString();
            else
                res = prefix + lastDigitCodeValue.ToString();
            //判断是否大于长度(25)
            if (res.Length > maxlength)
                res = maxUserCode;
            return res;
        }

        private void MainRun()
        {
            // Display and side-equipment data are loaded while lPubCode still holds the source
            // asset's code. Only then does mode "C" take the next user code and set the code to 0,
            // so the save creates a new asset that starts from the source's values and equipment
            // rows.
            LoadDisplayData();
            LoadSideData();
            if (CurrentFixAsset.is_Mode.Equals("C"))
            {
                Form.FixUserCode.Text = GetNextCode(Form.FixUserCode.Text.Trim(), 25);
                CurrentFixAsset.lPubCode = 0;
            }
            // The voucher-view button is hidden when the service reports that the initial period
            // is not yet finished.
            if (!Service.CheckIniOver())
                Form.ViewBill.IsVisible = false;

        }

        /// <summary>
        /// Resets the assistant-accounting ids to "" and the quantities and total to 0, ready for a
        /// new account choice.
        /// </summary>
        private void ClearFZHS()
        {
            CurrentFixAsset.BtypeIDFZHS = "";
            CurrentFixAsset.ETypeIDFZHS = "";
            CurrentFixAsset.ProjectIDFZHS = "";
            CurrentFixAsset.MTypeIDFZHS = "";
            CurrentFixAsset.debitqty = 0;
            CurrentFixAsset.Lendqty = 0;
            CurrentFixAsset.total = 0;
        }

        // 加载固定资产界面信息
        private void LoadDisplayData()
        {
            // Enabled states are set before data is loaded. A code of 0 loads defaults through
            // ClearEdit "C"; otherwise ClearEdit "E" loads the service detail.
            ReadEdit();
            if (CurrentFixAsset.lPubCode == 0)
                ClearEdit("C", null);
            else
            {
                ClearEdit("E", Service.GetFixDetail(CurrentFixAsset.lPubCode));
                if (!CurrentFixAsset.is_Mode.Equals("C"))
                {
                    Form.btnQRCode.IsEnabled = true;
                    // Outside mode "C", the QR button encodes the server code, the database name
                    // and the asset code as the scan payload.
                    Form.btnQRCode.QrCode.Data = string.Format("{{\"serverid\":\"{0}\",\"dbname\":\"{1}\",\"functype\"=\"fix\",\"fixid\"={2}}}", Service.GetServerUniqueCode(), GlobalStaticParams.CurrPubDbName, CurrentFixAsset.lPubCode);
                }
            }
        }

        /// <summary>
        /// Only "C" and "E" are handled. "C" fills an empty form with zeros and a default date, and
        /// "E" loads an existing asset from data and records its original values.
        /// </summary>
        private void ClearEdit(string cType, IHashObject data)
        {
            if (cType.Equals("C"))
            {
                Form.BeOldWay.SelectedIndex = 0;
                Form.BeOldWay.Tag = 0;
                Form.FixPMonth.Label = "预计使用月份";
                Form.FixAMonth.Label = "已计提月份";
                Form.FixGUnite.IsVisible = false;
                Form.ZW.IsVisible = true;
                //清屏
                IHashObject formDefData = new HashObject();
                formDefData["oritotal"] = 0;
                formDefData["lessfix"] = 0;
                formDefData["hisdep"] = 0;
                formDefData["jz"] = 0;
                formDefData["pvalue"] = 0;
                formDefData["pvalrate"] = 0;
                formDefData["amonth"] = 0;
                formDefData["pmonth"] = 0;
                formDefData["monthrate"] = 0;
                formDefData["monthdep"] = 0;
                // Initial assets default to the day before the opening period start; other assets
                // default to the login date. The same date becomes the fallback used by
                // DoTimeLostFocus.
                if (CurrentFixAsset.bInitial)
                    formDefData["date"] = Service.GetOpenPeriodStartDate().AddDays(-1);
                else
                    formDefData["date"] = DateTime.Parse(Service.GetloginDate()).ToString("yyyy-MM-dd");
                Form.InDate.DefaultValue = DateTime.Parse(formDefData.GetValue<string>("date")).ToString("yyyy-MM-dd");
                Form.DataSource = formDefData;
                ClearFZHS();
            }
            else if (cType.Equals("E"))
            {
                // Selects the method whose item text equals "deptype". If none matches, the
                // selection is left as it was.
                for (int i = 0; i < Form.BeOldWay.Items.Count; i++)
                {
                    if (Form.BeOldWay.Items[i].Text.ToString().Equals(data.GetValue<string>("deptype")))
                    {
                        Form.BeOldWay.SelectedIndex = i;
                        Form.BeOldWay.Tag = i;
                        break;
                    }
                }
                // Here the workload layout is chosen by dropdown index 1, not by the method text.
                if (Form.BeOldWay.SelectedIndex == 1)
                {
                    Form.FixPMonth.Label = "预计工作量";
                    Form.FixAMonth.Label = "已提工作量";
                    Form.FixGUnite.IsVisible = true;
                    Form.ZW.IsVisible = false;
                }
                else
                {
                    Form.FixPMonth.Label = "预计使用月份";
                    Form.FixAMonth.Label = "已计提月份";
                    Form.FixGUnite.IsVisible = false;
                    Form.ZW.IsVisible = true;
                }
                if (data.GetValue<int>("dofixdep") == 0)
                    Form.chkIsDec.IsChecked = true;
                else
                    Form.chkIsDec.IsChecked = false;
                // A copy that is not initial starts with no impairment. Its net value is original
                // minus accumulated, rounded to 2 decimals; other modes take the stored
                // "netvalue".
                if (CurrentFixAsset.is_Mode.Equals("C") && !CurrentFixAsset.bInitial)
                    data["lessfix"] = 0;
                if (CurrentFixAsset.is_Mode.Equals("C"))
                    data["jz"] = Func.Round(data.GetValue<double>("oritotal") - data.GetValue<double>("hisdep"), 2);
                else
                    data["jz"] = data.GetValue<double>("netvalue");
                Form.InDate.DefaultValue = DateTime.Parse(data.GetValue<string>("date")).ToString("yyyy-MM-dd");
                Form.DataSource = data;
                // This first computation uses the loaded "jz". LessFixLost at the end recomputes
                // the net value and then the depreciation again.
                ComputeFixDe();// 计算本期发生额，本期是否计提不同显示不同的折旧率和折旧额
                CurrentFixAsset.lVoucherID = data.GetValue<int>("acountcode");
                CurrentFixAsset.lPeriod = data.GetValue<int>("period");
                //取修改前的信息
                CurrentFixAsset.OldOriTotal = data.GetValue<double>("oritotal");
                // The values read from data at load time are stored in the Old fields. BtnSave
                // compares against them to see whether the original value or the impairment
                // actually changed.
                CurrentFixAsset.OldHisdep = data.GetValue<double>("hisdep");
                CurrentFixAsset.OldLessFix = data.GetValue<double>("lessfix");
                CurrentFixAsset.OldlAddminusID = data.GetValue<int>("addminus");
                CurrentFixAsset.OldDate = data.GetValue<string>("date");
                CurrentFixAsset.OldInputTax = data.GetValue<double>("inputtax");
                CurrentFixAsset.BtypeIDFZHS = data.GetValue<string>("btypeid");
                CurrentFixAsset.ETypeIDFZHS = data.GetValue<string>("etypeid");
                CurrentFixAsset.ProjectIDFZHS = data.GetValue<string>("projectid");
                CurrentFixAsset.MTypeIDFZHS = data.GetValue<string>("mtypeid");
                CurrentFixAsset.debitqty = data.GetValue<double>("debitqty");
                CurrentFixAsset.Lendqty = data.GetValue<double>("lendqty");
                CurrentFixAsset.total = data.GetValue<double>("total");
                LessFixLost(null, null);
            }
        }

        private void ReadEdit()
        {
            // Modes "X", "V" and "D" first disable every input control. "X" then re-enables the
            // fields a change may edit, "V" makes everything read-only for viewing, and "D"
            // re-enables only the impairment field.
            if (CurrentFixAsset.is_Mode.Equals("X") || CurrentFixAsset.is_Mode.Equals("V") || CurrentFixAsset.is_Mode.Equals("D"))
            {
                if (CurrentFixAsset.is_Mode.Equals("X"))
                {
                    SetAllControlOnFormNotEnable();
                    Form.FixDepartment.IsEnabled = true;
                    Form.FixEmployee.IsEnabled = true;
                    Form.FixUserStatus.IsEnabled = true;
                    Form.FixOriTotal.IsEnabled = true;
                    Form.chkIsDec.IsEnabled = true;
                    Form.FixPValRate.IsEnabled = true;
                    Form.FixPValue.IsEnabled = true;
                    Form.BeOldWay.IsEnabled = true;
                    Form.FixPMonth.IsEnabled = true;
                    Form.FixAtype.IsEnabled = true;
                    Form.ViewBill.IsVisible = false;
                    Form.AddOk.IsVisible = false;
                }

                if (CurrentFixAsset.is_Mode.Equals("V"))
                {
                    SetAllControlOnFormNotEnable();
                    Form.grid.IsReadOnly = true;
                    Form.AddOk.IsVisible = false;
                    Form.Save.IsVisible = false;
                    Form.ViewBill.Text = "查看凭证";
                    Form.BtnCancel.Text = "退出";
                }

                if (CurrentFixAsset.is_Mode.Equals("D"))
                {
                    SetAllControlOnFormNotEnable();
                    Form.FixLess.IsEnabled = true;
                    Form.grid.IsReadOnly = true;
                    Form.AddOk.IsVisible = false;
                    Form.ViewBill.IsVisible = false;
                }
            }
            else if (CurrentFixAsset.bRead)
            {
                // A read-only page outside those modes disables the inputs and the grid and blocks
                // saving.
                SetAllControlOnFormNotEnable();
                Form.Save.IsVisible = false;
                Form.AddOk.IsEnabled = false;
                Form.grid.IsReadOnly = true;
            }
            else
            {
                // In normal entry, Save is hidden and OK saves. The computed net value and monthly
                // fields stay disabled, and the impairment field is editable only for initial
                // assets.
                Form.Save.IsVisible = false;
                if (!CurrentFixAsset.bInitial)
                    Form.FixLess.IsEnabled = false;
                Form.FixNetValue.IsEnabled = false;
                Form.FixMonthRate.IsEnabled = false;
                Form.FixMontnDep.IsEnabled = false;
            }
        }

        private void SetAllControlOnFormNotEnable()
        {
            // The editor types whose controls get disabled. Matching is on the exact runtime type,
            // so subclasses of these types are not caught.
            ArrayList ctrlArray = new ArrayList();
            ctrlArray.Add(typeof(TextEdit));
            ctrlArray.Add(typeof(SelectorEdit));
            ctrlArray.Add(typeof(NumberEdit));
            ctrlArray.Add(typeof(DateEdit));
            ctrlArray.Add(typeof(DropDownEdit));
            ctrlArray.Add(typeof(CheckBox)); 
            SetControlNotEnable(Form.Controls, ctrlArray);
        }

        private void SetControlNotEnable(ControlCollection ctl,ArrayList type)
        {
            // Only controls directly in the given collection are visited; the method does not go
            // into nested children.
            foreach (IControl ic in ctl)
            {
                if (type.Contains(ic.GetType()))
                    ic.IsEnabled = false;
            }
        }

        private void LoadSideData()
        {
            // A new asset (code 0) has no equipment to load. After the initial period is finished,
            // the service gives the code to load from, and a result of 0 or below leaves the grid
            // empty.
            if (CurrentFixAsset.lPubCode == 0)
                return;
            int maxSubCode = CurrentFixAsset.lPubCode;
            if (Service.CheckIniOver())
            {
                maxSubCode = Service.CheckSideExist(maxSubCode);
                if (maxSubCode <= 0)
                    return;
            }
            Form.grid.DataSource = Service.GetSide(maxSubCode);
        }

        /// <summary>
        /// Blank or unparsable text becomes 0.0, so empty rate fields count as zero in every
        /// calculation.
        /// </summary>
        private double StringToDouble(string s)
        {
            double result;
            if (!double.TryParse(s, out result))
                result = 0.0;
            return result;
        }

        /// <summary>
        /// Unparsable text becomes 0. int.TryParse also rejects decimals, so "12.5" months counts
        /// as 0.
        /// </summary>
        private int StringToInt(string s)
        {
            int i;
            if (!int.TryParse(s, out i))
                i = 0;
            return i;
        }

        /// <summary>
        /// Reflects over the record's public fields and stores each one under its field name.
        /// GetValue boxes a copy, so later changes to CurrentFixAsset do not reach a hash already
        /// built.
        /// </summary>
        private HashObject CurrentFixAssetStrutToHashObject()
        {
            HashObject res = new HashObject();
            Type t = CurrentFixAsset.GetType();
            FieldInfo info;
            FieldInfo[] infos = t.GetFields();
            for (int i = 0; i < infos.Length; ++i)
            {
                info = infos[i];
                res[info.Name] = info.GetValue(CurrentFixAsset);
            }
            return res;
        }

        #endregion

        #region 菜单、工具栏处理

        internal void BtnViewVoucher(object sender, EventArgs e)
        {
            // Initial assets have no voucher. Mode "V" checks the system control, the voucher id
            // and the mapped certificate, while other modes check the viewing permission and the
            // voucher state first.
            UIUtils.CheckError(CurrentFixAsset.bInitial, "期初固定资产没有生成凭证，无法调阅。");
            int lcertificationID;
            if (CurrentFixAsset.is_Mode.Equals("V"))
            {
                UIUtils.CheckError(!GlobalStaticParams.CheckSysCon(96), "财务控制中不能自动接收固定资产产生的凭证，因此不能查看凭证。");
                UIUtils.CheckError(CurrentFixAsset.lVoucherID <= 0, "期初固定资产没有对应凭证。");
                lcertificationID = Service.ChecklvoucherID(CurrentFixAsset.lVoucherID);
                UIUtils.CheckError(lcertificationID <= 0, "打开凭证错误，原因：没有对应的财务凭证，可能是期初固定资产或没有接收到凭证。");
                LoadVoucher(lcertificationID);
            }
            else
            {
                UIUtils.CheckError(!Service.CheckVouLimit(), "您没有查看凭证的权限。");
                // A new asset with no voucher id (unless read-only), or any mode "C" page, has no
                // voucher to open yet.
                UIUtils.CheckError((CurrentFixAsset.lVoucherID == 0 && !CurrentFixAsset.bRead) || CurrentFixAsset.is_Mode.Equals("C"), "没有对应凭证信息，请先录入固定资产并确定保存。");
                lcertificationID = Service.ChecklvoucherID(CurrentFixAsset.lVoucherID);
                UIUtils.CheckError(!GlobalStaticParams.CheckSysCon(96), "财务控制中不能自动接收固定资产产生的凭证，因此不能查看凭证。");
                // Read-only pages need a non-zero certificate id; editable pages ask the service
                // whether that certificate still exists.
                if (CurrentFixAsset.bRead)
                    UIUtils.CheckError(lcertificationID == 0, "该固定资产没有对应凭证信息或凭证已被删除，请选择其他固定资产查看。");
                else
                    UIUtils.CheckError(Service.CheckPZ(lcertificationID), "没有对应凭证信息，凭证可能已被删除。");
                LoadVoucher(lcertificationID);
            } 
        }

        /// <summary>
        /// Stays false while a voucher window is open, so repeated clicks cannot open a second one.
        /// The close callback passed in LoadVoucher sets it back to true.
        /// </summary>
        private bool canLoadVoucher = true;
        private void LoadVoucher(int id)
        {
            if (!canLoadVoucher)
                return;
            canLoadVoucher = false;
            CommonFunc.LoadVoucher(id, false, true, true, (voucherForm, closedArgs) => { canLoadVoucher = true; });
        }
        #endregion

        internal void DoTimeLostFocus(object sender, EventArgs e)
        {
            // A read-only date editor is left alone. A blank entry date is restored from the
            // default that ClearEdit set, normalised to yyyy-MM-dd.
            if ((sender as DateEdit).IsReadOnly)
                return;
            if (Form.InDate.Text.Trim() == "")
            {
                Form.InDate.Text = DateTime.Parse(Form.InDate.DefaultValue.ToString()).ToString("yyyy-MM-dd");
            }
        }

        #region 打印

        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Master data is loaded for every report action except Print.
            if (e.ExecuteAction != ReportExecuteAction.Print)
                PrintCommon.LoadPrintMasterData(ref e);
        }

        protected virtual void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadOldPrintDetailData(ref e);
        }

        protected virtual void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadCarpaPrintDetailData(ref e);
        }

        /// <summary>
        /// Loads master data, then the detail data for whichever report engine the sender uses, and
        /// only then runs the report.
        /// </summary>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            LoadPrintMasterData(ref e);
            if (e.Sender.IsUsingCarpaReport)
                LoadCarpaPrintDetailData(ref e);
            else
                LoadOldPrintDetailData(ref e);
            e.DoReport();
        }

        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
        }
        #endregion

        #region IPrintSetReportName 成员
        /// <summary>
        /// Uses the window title set in LoadTitle as the report name; nothing is set while the form
        /// is null.
        /// </summary>
        protected virtual void SetReportTitle(CMReportAction action)
        {
            if (Form != null)
                action.CMReportName = Form.Title;
        }

        public void SetReportName(CMReportAction action)
        {
            SetReportTitle(action);
        }
        #endregion


        #region 权限控制接口
        /// <summary>
        /// Printing is allowed in every case.
        /// </summary>
        public bool HasPrintRight()
        {
            return true;
        }
        #endregion

        internal void OnGetMasterData(object sender, ReportGetMasterDataEventArgs e)
        {
            // The master fields of the report are cleared.
            e.ClearMasterFields();
        }

        internal void userdate_LostFocus(object sender, EventArgs e)
        {
            IHashObject rowData = Form.grid.SelectedRowData;
            if (rowData == null || !rowData.ContainsKey("userdate"))
                return;

            // A selected equipment row whose use date is null or empty gets the login date.
            if (string.IsNullOrEmpty(rowData.GetValue<string>("userdate")))
            {
                rowData["userdate"] = DateTime.Parse(Service.GetloginDate()).ToString("yyyy-MM-dd");
                Form.grid.ModifySelectedRowData(rowData);
            }
        }

        internal void BtnShowEmployee(object sender, EventArgs e)
        {
            List<BaseSelectOption> dxfls = null;
            if (this.CurrentFixAsset.is_Mode == "X")
                dxfls = new List<BaseSelectOption>();
            else
                dxfls = new List<BaseSelectOption>() { BaseSelectOption.GS };
            // Mode "X" passes an empty option list and other modes pass GS, as in
            // BtnShowDepartment. The employee's default department from the service replaces the
            // department only when its "dtypeid" is non-empty.
            SelectorIntf.SelectEtype(Form.FixEmployee, dxfls, res =>
            {
                Form.FixEmployee.Value = res[0].Rec;
                Form.FixEmployee.Text = res[0].FullName;
                IHashObject depMent = Service.GetDefaultDepartMent(res[0].TypeId);
                if (!string.IsNullOrEmpty(depMent.GetValue<string>("dtypeid")))
                {
                    Form.FixDepartmentRec.Value = depMent.GetValue<int>("drec");
                    Form.FixDepartment.Value = depMent.GetValue<string>("dtypeid");
                    Form.FixDepartment.Text = depMent.GetValue<string>("dfullname");
                }
                Form.FixDepartment.Focus();
            });
        }

        /// <summary>
        /// The record that CurrentFixAssetStrutToHashObject sends to the service. Its public field
        /// names become the hash keys, so renaming a field changes the keys the service receives.
        /// </summary>
        private struct FixAsset
        {
            public bool bRead;							// 编辑状态
            public bool bInitial;							// 启用前状态
            public int lPubCode;							// 固定资产编号
            public int lVoucherID;							// 凭证号
            public int lFixTypeID;							// 固定资产类型
            public int lAddminusID;						// 增减方式
            public int lStateID;							// 使用状况
            public int lDepartmentID;						//部门
            public int lEmployeeID;						//雇员
            public int fDoFixDep;							// 是否计提折旧
            public int lPMonth;							// 预计使用月份
            public int lAMonth;							// 已计提月份
            public int lPeriod;							// 月份
            public double fOriTotal;							// 原值
            public double fLessFix;							// 减值准备
            public double fHisdep;							// 已折旧额
            public double fNetValue;							// 净值
            public double fPvalrate;						// 预计残值率
            public double fPvalue;							// 预计残值
            public double fMonthrate;							// 月折旧率
            public double fMonthdep;							// 月折旧额
            public double OldOriTotal;						// 原始原值
            public double OldHisdep;							// 原始已折旧额
            public double OldLessFix;							// 原始预计减值额
            public int	  OldlAddminusID;						//原始增减方式
            public string OldDate;						//原始日期
            public string is_Mode;						// 界面类型
            public string sDepartmentID;						//部门
            public string szDepatypeID;
            public string UserCode;						// 固定资产编号
            public string Date;							// 入账日期
            public string FixName;							// 固定资产名称
            public string Stand;							// 规格型号
            public string BeOldWay;						// 折旧方法
            public string Guite;							// 工作量单位
            public string Stockplace;						// 存放地点  
            public string BtypeIDFZHS;						// 单位辅助核算要求
            public string ETypeIDFZHS;						// 个人
            public string ProjectIDFZHS;						// 项目
            public string MTypeIDFZHS;						// 商品
            public double debitqty;						// 借方数量
            public double Lendqty;						// 贷方数量	
            public double total;							// 核算金额
            public double OldInputTax;						//增减凭证价税合计
            public double InputTax;							//增减凭证价税合计
        }
    }
}
