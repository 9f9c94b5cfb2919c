/*
 * Drives a dialog that edits the auxiliary accounting details of one AssistantRecord for a given
 * subject account. Initialize first asks the service for the account's check flags, then shows and
 * enables panels from those flags and from editItem, and fills the editors from the record. While
 * the user types, the quantity, price and total editors recompute one another. The KeyDown
 * handlers keep the last good values so a bad entry can be undone. On OK, CheckData validates,
 * GetAssistantData and FormDoOk write the editors back into the same record object, and callers
 * read the result through GetFAsstAcnt.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using CommonServer.CommonBox.Proxy;

#endregion Using Directives

namespace CommonClient.CommonBox {
    /// <summary>
    /// Page action bound to InputAssistantItemsForm and its service proxy. Every handler reads and
    /// writes the shared asstAcnt in place instead of building a new record.
    /// </summary>
    public class InputAssistantItemsAction: PageAction<InputAssistantItemsForm, InputAssistantItemsServiceProxy> {

        private double oldQty = 0;		// 之前有关数量的编辑信息
        private double oldPrice = 0;	// 之前有关价格的编辑信息
        private double oldTotal = 0;	// 之前有关金额的编辑信息
        /// <summary>
        /// Longest part of the built title that is kept before "..." is appended.
        /// </summary>
        private const int MaxTitleLength = 40;
        /// <summary>
        /// Gates whether visible panels are enabled at all; the quantity panel also needs
        /// canEditQty.
        /// </summary>
        private bool canChange;
        /// <summary>
        /// False only for mode 1 when system setting 105 is on.
        /// </summary>
        private bool canEditQty;
        /// <summary>
        /// Together with editItem == 0, decides whether the JType panel may be shown.
        /// </summary>
        private bool countVUse;
        /// <summary>
        /// Enables the total editor and the debit/credit choice when the quantity panel shows.
        /// </summary>
        private bool canEditTotal;
        /// <summary>
        /// When false, the foreign panel is hidden whatever editItem says.
        /// </summary>
        private bool FShowForeign;
        private AssistantRecord asstAcnt;	// 输入、输出的辅助核算信息
        /// <summary>
        /// Either a single item such as Qty or Department, 0 or NotJS for all panels, or a
        /// combination tested bit by bit through EditsItem.
        /// </summary>
        private AssistantItem editItem;

        // editItem 中含有组合项 item（WLDW、YWY、XM、BM）
        private bool EditsItem(AssistantItem item) { return (editItem & item) != 0; }
        private string subjectID;			// 科目编码

        /// <summary>
        /// Builds the action around an existing form; the fields stay at their defaults.
        /// </summary>
        public InputAssistantItemsAction(InputAssistantItemsForm form) : base(form) { }
        public InputAssistantItemsAction() { }

        #region -- 重载Create方法 --
        /// <summary>
        /// Loads the form layout from the gaml resource instead of constructing it in code.
        /// </summary>
        protected override InputAssistantItemsForm CreateForm() {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<InputAssistantItemsForm>("CommonBox/InputAssistantItems.gaml");
        }
        #endregion

        /// <summary>
        /// 做为查询对帐单审核项目时
        /// bcanEdit控制
        /// </summary>
        /// <param name="subjectID">科目ID</param>
        /// <param name="canChange">是否允许编辑</param>
        /// <param name="asstAcnt">本项目业务数据</param>
        /// <param name="modeNo">操作类型，1：销售发货</param>
        /// <param name="canInputTotal">是否允许录入总金额</param>
        public InputAssistantItemsAction(string subjectID, bool canChange, bool countVuse, AssistantRecord asstAcnt, AssistantItem editItem, int modeNo, bool canInputTotal, bool AShowForeign = false) {
            // Only stores the arguments; nothing is queried until Initialize runs GetCheckItem.
            this.subjectID = subjectID;
            this.editItem = editItem;
            this.asstAcnt = asstAcnt;
            this.canChange = canChange;
            this.canEditTotal = canInputTotal;
            FShowForeign = AShowForeign;

            this.countVUse = countVuse;
            // Example: modeNo 1 with setting 105 on gives false, so the quantity panel stays
            // disabled even when canChange is true.
            this.canEditQty = !(modeNo == 1 && GlobalStaticParams.CheckSysCon(105));
        }

        /// <summary>
        /// Returns the same record passed to the constructor, now carrying any values written on
        /// OK.
        /// </summary>
        public AssistantRecord GetFAsstAcnt() {
            return this.asstAcnt;
        }

        /// <summary>
        /// GetCheckItem runs before base.Initialize, so panel visibility and editor values are set
        /// before the base setup.
        /// </summary>
        public override void Initialize() {
            GetCheckItem();
            base.Initialize();
        }

        #region -- 数据操作 --

        /// <summary>
        /// Returns false when the service finds no row for subjectID, and then leaves the form
        /// untouched. Only the first row is used.
        /// </summary>
        private bool GetCheckItem() {
            string sJTypeId = "";

            IList it = Service.GetCheckItem(subjectID);
            // An empty list skips every panel and field setup below.
            bool ok = (it.Count > 0);
            if (ok) {
                IHashObject item = it[0] as HashObject;
                string title = string.Format(" {0} 科目：{1} - {2}", Form.Title, item.GetValue<string>("fullname"), item.GetValue<string>("usercode"));
                // Substring starts at index 1, which drops the leading space. Example: a
                // 50-character title keeps characters 1 to 40, then adds "...", giving 43
                // characters.
                if (title.Length > MaxTitleLength) title = title.Substring(1, MaxTitleLength) + "...";
                Form.Title = title;

                // An editItem of 0 or NotJS shows every panel the account enables. Any other value
                // shows only the panel that matches it, or those of the WLDW/YWY/XM/BM it combines.
                if (editItem == AssistantItem.Qty || editItem == 0 || editItem == AssistantItem.NotJS) {
                    // The quantity panel follows the account's checkqty flag; the enabling below
                    // applies only when it shows.
                    Form.cbpQty.IsVisible = item.GetValue<bool>("checkqty");

                    if (Form.cbpQty.IsVisible) {
                        Form.cbpQty.IsEnabled = canChange && canEditQty;
                        Form.edtTotal.IsEnabled = canEditTotal;
                        Form.rdbDebit.IsEnabled = canEditTotal;
                    }
                }
                // Department also shows when editItem contains the BM part of a combination.
                if (editItem == AssistantItem.Department || EditsItem(AssistantItem.BM) || editItem == 0 || editItem == AssistantItem.NotJS) {
                    Form.cbpDepartment.IsVisible = item.GetValue<bool>("checkdep");
                    if (Form.cbpDepartment.IsVisible) {
                        Form.cbpDepartment.IsEnabled = canChange;
                    }
                }
                if (editItem == AssistantItem.Employee || EditsItem(AssistantItem.YWY) || editItem == 0 || editItem == AssistantItem.NotJS) {
                    Form.cbpEmployee.IsVisible = item.GetValue<bool>("checketype");
                    if (Form.cbpEmployee.IsVisible) {
                        Form.cbpEmployee.IsEnabled = canChange;
                    }
                }
                // Customer and supplier share one branch, and IsClient is set here.
                // GetAssistantData later uses IsClient to pick which selector fills BTypeID.
                if (editItem == AssistantItem.Supplier || editItem == AssistantItem.Customer || EditsItem(AssistantItem.WLDW) || editItem == 0 || editItem == AssistantItem.NotJS) {
                    Form.cbpCustomer.IsVisible = item.GetValue<bool>("checkclient");
                    Form.cbpSupplier.IsVisible = item.GetValue<bool>("checkbtype");
                    asstAcnt.IsClient = item.GetValue<bool>("checkclient");
                    if (Form.cbpCustomer.IsVisible) {
                        Form.cbpCustomer.IsEnabled = canChange;
                    }
                    if (Form.cbpSupplier.IsVisible) {
                        Form.cbpSupplier.IsEnabled = canChange;
                    }
                }
                if (editItem == AssistantItem.Mtype || EditsItem(AssistantItem.XM) || editItem == 0 || editItem == AssistantItem.NotJS) {
                    Form.cbpMType.IsVisible = item.GetValue<bool>("checkmtype");
                    if (Form.cbpMType.IsVisible) {
                        Form.cbpMType.IsEnabled = canChange;
                        // Limits the MType selector to the level id stored on the account.
                        Form.edtMType.SelectorPageParams["levelid"] = item.GetValue<string>("checkmtypeid");
                    }
                }

                if (this.FShowForeign) {
                    if (editItem == AssistantItem.Foreign || editItem == 0 || editItem == AssistantItem.NotJS) {
                        // Shows foreign currency only when the account checks it and checkwaibiid
                        // does not convert to a positive number.
                        Form.cbpForeign.IsVisible = item.GetValue<bool>("checkwaibi") && !(AppUtils.ToInt32(item.GetValue<string>("checkwaibiid")) > 0);
                        if (Form.cbpForeign.IsVisible) {
                            Form.cbpForeign.IsEnabled = canChange;
                        }
                    }
                } else {
                    // Hidden even for editItem 0 or NotJS when foreign display was not requested.
                    Form.cbpForeign.IsVisible = false;
                }

                // The date takes the record's value first; the JType branch may replace a missing
                // date with the log-on date.
                Form.dtpJDate.Value = asstAcnt.JDate;
                // The JType panel is considered only when all panels are shown (editItem 0) and
                // countVUse is true.
                if (editItem == 0 && countVUse) {
                    Form.cbpJType.IsVisible = item.GetValue<bool>("checkjtype");
                    sJTypeId = item.GetValue<string>("customitemselect");
                    if (Form.cbpJType.IsVisible) {
                        Form.cbpJType.IsEnabled = canChange;
                        Form.dtpJDate.DefaultValue = GlobalStaticParams.CurrLogOnDate;
                        if (asstAcnt.JDate.HasValue) {
                            Form.dtpJDate.Value = asstAcnt.JDate;
                        } else {
                            Form.dtpJDate.Value = GlobalStaticParams.CurrLogOnDate;
                        }
                    }
                }

                Form.edtQty.Text = asstAcnt.Qty.ToString();
                Form.edtTotal.Text = asstAcnt.Total.ToString();
                Form.lblUnit.Text = asstAcnt.Unit;
                // Price is derived rather than stored. Example: Qty 4 and Total 10 give "2.5000";
                // a quantity within 0.00001 of zero shows "0" instead of dividing.
                if (Math.Abs(asstAcnt.Qty) < 0.00001) {
                    Form.edtPrice.Text = "0";
                } else {
                    Form.edtPrice.Text = (asstAcnt.Total / asstAcnt.Qty).ToString("f4");
                }

                // The selector values and names are queued on the form's dispatcher rather than
                // set inline. Each selector is limited to the SelectSelf option.
                Form.Dispatcher.BeginInvoke(() => {
                    Form.edtDepartment.Value = asstAcnt.DTypeID;
                    Form.edtDepartment.Text = asstAcnt.DFullName;
                    Form.edtDepartment.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SelectSelf };
                    Form.edtEmployee.Value = asstAcnt.ETypeID;
                    Form.edtEmployee.Text = asstAcnt.EFullName;
                    Form.edtEmployee.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SelectSelf };
                    Form.edtCustomer.Value = asstAcnt.BTypeID;
                    Form.edtCustomer.Text = asstAcnt.BFullName;
                    Form.edtCustomer.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SelectSelf };
                    Form.edtSupplier.Value = asstAcnt.BTypeID;
                    Form.edtSupplier.Text = asstAcnt.BFullName;
                    Form.edtSupplier.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SelectSelf };
                    Form.edtJType.Value = asstAcnt.JTypeID;
                    Form.edtJType.Text = asstAcnt.JFullName;
                    Form.edtJType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SelectSelf };
                    Form.edtMType.Value = asstAcnt.MTypeID;
                    Form.edtMType.Text = asstAcnt.MFullName;
                    Form.edtMType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.SelectSelf };
                    // A non-positive id clears the foreign selector to an empty string, while the
                    // name is still copied.
                    if (asstAcnt.WaibiId > 0) {
                        Form.edtForeign.Value = asstAcnt.WaibiId;
                    } else {
                        Form.edtForeign.Value = "";
                    }
                    Form.edtForeign.Text = asstAcnt.WaibiName;
                });
                Form.edtBillNo.Text = asstAcnt.BillNo;

                // 'd' selects index 0; any other character selects index 1, which FormDoOk turns
                // back into 'l'.
                if (asstAcnt.Director == 'd') {
                    Form.rdbDebit.SelectedIndex = 0;
                } else {
                    Form.rdbDebit.SelectedIndex = 1;
                }
            }
            // Reports whether the account row was found.
            return ok;

        }

        /// <summary>
        /// Callback that CheckData runs once validation passes or the user confirms a negative
        /// price.
        /// </summary>
        public delegate void OnSuccess();

        /// <summary>
        /// OK goes through CheckData, which copies the selectors into the record before FormDoOk
        /// writes the amounts.
        /// </summary>
        internal void FormOk_Click(object sender, EventArgs e) {
            CheckData(() => {
                FormDoOk();
            });
        }
        private void FormDoOk() {
            // Unparsable text is stored as 0.
            asstAcnt.Qty = BasicFun.StrToFloatDef(Form.edtQty.Text, 0);
            asstAcnt.Total = BasicFun.StrToFloatDef(Form.edtTotal.Text, 0);

            // Bill number, date and JType name are taken only when the JType panel is visible.
            if (Form.cbpJType.IsVisible) {
                asstAcnt.BillNo = Form.edtBillNo.Text;
                asstAcnt.JDate = BasicFun.StrToDateTime(Form.dtpJDate.Value.ToString());
                asstAcnt.JFullName = Form.edtJType.Text;
            }

            // Price is recomputed from the stored total and quantity, not read from edtPrice.
            // Example: Total 10, Qty -4 gives -2.5.
            if (Math.Abs(asstAcnt.Qty) < 0.00001) {
                asstAcnt.Price = 0;
            } else {
                asstAcnt.Price = asstAcnt.Total / asstAcnt.Qty;
            }

            // Radio value 0 means debit 'd'; any other value means 'l'.
            if (AppUtils.ToInt64(Form.rdbDebit.Value) == 0) {
                asstAcnt.Director = 'd';
            } else {
                asstAcnt.Director = 'l';
            }

            Form.DoOk();
        }

        /// <summary>
        /// Checks each visible panel whose selector is empty, but only when both the panel and its
        /// editor are enabled. It then runs GetAssistantData and the callback.
        /// </summary>
        private void CheckData(OnSuccess onSuccess) {
            if (Form.cbpDepartment.IsVisible && Form.edtDepartment.Value.ToString() == "") {
                if (Form.cbpDepartment.IsEnabled && Form.edtDepartment.IsEnabled) {
                    Form.edtDepartment.Focus(true);
                    UIUtils.CheckError(true, "必须输入部门。");
                }
            }
            if (Form.cbpEmployee.IsVisible && Form.edtEmployee.Value.ToString() == "") {
                if (Form.cbpEmployee.IsEnabled && Form.edtEmployee.IsEnabled) {
                    UIUtils.CheckError(true, "必须输入职员。");
                    Form.edtEmployee.Focus(true);
                }
            }
            if (Form.cbpSupplier.IsVisible && Form.edtSupplier.Value.ToString() == "") {
                if (Form.cbpSupplier.IsEnabled && Form.edtSupplier.IsEnabled) {
                    Form.edtSupplier.Focus(true);
                    UIUtils.CheckError(true, "必须输入供应商。");
                }
            }
            if (Form.cbpCustomer.IsVisible && Form.edtCustomer.Value.ToString() == "") {
                if (Form.cbpCustomer.IsEnabled && Form.edtCustomer.IsEnabled) {
                    Form.edtCustomer.Focus(true);
                    UIUtils.CheckError(true, "必须输入客户。");
                }
            }
            if (Form.cbpMType.IsVisible && Form.edtMType.Value.ToString() == "") {
                if (Form.cbpMType.IsEnabled && Form.edtMType.IsEnabled) {
                    Form.edtMType.Focus(true);
                    UIUtils.CheckError(true, "必须输入项目。");
                }
            }

            // Amount, quantity and price limits apply only while the quantity panel is visible.
            if (Form.cbpQty.IsVisible) {
                // Text containing "E" is exponent notation, reported as out of range.
                if (Form.edtTotal.Text.Contains("E")) {
                    if (Form.edtTotal.IsEnabled) {
                        Form.edtTotal.Focus(true);
                        UIUtils.CheckError(true, "金额超出系统允许的范围，请重新输入。");
                    }
                }
                if (AppUtils.ToDouble(Form.edtTotal.Text) == 0) {
                    if (Form.edtTotal.IsEnabled) {
                        Form.edtTotal.Focus(true);
                        UIUtils.CheckError(true, "必须输入金额。");
                    }
                } else {
                    double tTotal = AppUtils.ToDouble(Form.edtTotal.Text);
                    // Totals are limited to an absolute value of 9999999999.99.
                    if (Math.Abs(tTotal) > 9999999999.99) {
                        if (Form.edtTotal.IsEnabled) {
                            Form.edtTotal.Focus(true);
                            UIUtils.CheckError(true, "金额超出系统允许的范围，请重新输入。");
                        }
                    }
                }

                // Quantity limit is 99999999999999 and price limit is 9999999999.99 in absolute
                // value, whether or not the editors are enabled.
                UIUtils.CheckError(Math.Abs(AppUtils.ToDouble(Form.edtQty.Text)) > 99999999999999.0, "数量超出系统允许的范围，请重新输入。");
                UIUtils.CheckError(Math.Abs(AppUtils.ToDouble(Form.edtPrice.Text)) > 9999999999.99, "单价超出系统允许的范围，请重新输入。");
                // A negative price asks for confirmation. Saving then happens inside the dialog
                // callback, and the return stops the code below from running it again.
                if (AppUtils.ToDouble(Form.edtPrice.Text) < 0) {
                    Galbenia.Windows.Common.MessageBox.ConfirmOk("输入的单价为负数，是否要保存？", () => {
                        GetAssistantData();
                        onSuccess();
                    });
                    return;
                }
            }

            // Reached when the quantity panel is hidden or the price is not negative.
            GetAssistantData();
            onSuccess();

        }

        /// <summary>
        /// 获取一掉记录的值
        /// </summary>
        private void GetAssistantData() {
            // Copies every selector into the record, even for hidden panels, so hidden ones pass
            // back whatever was loaded into them.
            asstAcnt.DTypeID = Form.edtDepartment.Value.ToString();
            asstAcnt.DFullName = Form.edtDepartment.Text;
            asstAcnt.ETypeID = Form.edtEmployee.Value.ToString();
            asstAcnt.EFullName = Form.edtEmployee.Text;
            // BTypeID is shared by customer and supplier; IsClient from GetCheckItem picks which
            // selector supplies it.
            if (!asstAcnt.IsClient) {
                asstAcnt.BTypeID = Form.edtSupplier.Value.ToString();
                asstAcnt.BFullName = Form.edtSupplier.Text;
            } else {
                asstAcnt.BTypeID = Form.edtCustomer.Value.ToString();
                asstAcnt.BFullName = Form.edtCustomer.Text;
            }

            asstAcnt.MTypeID = Form.edtMType.Value.ToString();
            asstAcnt.MFullName = Form.edtMType.Text;

            asstAcnt.JTypeID = Form.edtJType.Value.ToString();
            asstAcnt.JFullName = Form.edtJType.Text;
            // A visible foreign panel with blank text forces the id to 0 whatever the selector
            // value.
            int FWaibiId = AppUtils.ToInt32(Form.edtForeign.Value);
            if (Form.cbpForeign.IsVisible && string.IsNullOrEmpty(Form.edtForeign.Text.Trim())) {
                FWaibiId = 0;
            }
            // The id is kept only if the service returns currency info; otherwise id and name are
            // cleared to 0 and "".
            var foreignInfo = Service.GetForeignInfo(FWaibiId);
            if (foreignInfo != null) {
                asstAcnt.WaibiId = FWaibiId;
                asstAcnt.WaibiName = foreignInfo.GetValue<string>("foreignname");
            } else {
                asstAcnt.WaibiId = 0;
                asstAcnt.WaibiName = "";
            }
        }

        /// <summary>
        /// “数量” 更改处理
        /// </summary>
        internal void edtQty_Change(object sender, EventArgs e) {
            // Empty quantity becomes "0", so the next check returns only when the price is empty.
            if (Form.edtQty.Text == "") Form.edtQty.Text = "0";
            if (Form.edtQty.Text == "" || Form.edtPrice.Text == "") return;
            try {
                double dtemp = Convert.ToDouble(Form.edtQty.Text);
                // Text that fails to parse is replaced with the last good value from
                // edtQty_KeyDown.
                Form.edtQty.Text = BasicFun.FloatToStringBit(dtemp, 4);
            } catch {
                Form.edtQty.Text = oldQty.ToString();
                return;
            }
            // A zero quantity leaves price and total alone, which avoids dividing by zero below.
            if (Math.Abs(AppUtils.ToDouble(Form.edtQty.Text)) < 0.00001) return;

            // With the total editable, total follows quantity × price (Qty 3, Price 2.5 gives
            // 7.5). Otherwise price is re-derived from the fixed total.
            if (Form.edtTotal.IsEnabled) {
                Form.edtTotal.Text = BasicFun.FloatToStringBit(AppUtils.ToDouble(Form.edtQty.Text) * AppUtils.ToDouble(Form.edtPrice.Text), 2);
            } else {
                Form.edtPrice.Text = BasicFun.FloatToStringBit(AppUtils.ToDouble(Form.edtTotal.Text) / AppUtils.ToDouble(Form.edtQty.Text), 4);
            }
        }

        /// <summary>
        /// “单价” 更改处理
        /// </summary>
        internal void edtPrice_Change(object sender, EventArgs e) {
            // Same pattern as the quantity handler: empty becomes "0", unparsable text reverts to
            // oldPrice.
            if (Form.edtPrice.Text == "") Form.edtPrice.Text = "0";
            if (Form.edtQty.Text == "" || Form.edtPrice.Text == "") return;
            double dtemp;
            try {
                dtemp = Convert.ToDouble(Form.edtPrice.Text);
                Form.edtPrice.Text = BasicFun.FloatToStringBit(dtemp, 4);
            } catch {
                Form.edtPrice.Text = oldPrice.ToString();
                return;
            }
            if (Math.Abs(AppUtils.ToDouble(Form.edtQty.Text)) < 0.00001) return;

            double dPrice = AppUtils.ToDouble(Form.edtPrice.Text);
            // With the total editable, total follows quantity × price. Otherwise quantity is
            // re-derived, skipped for a zero price. Example: Total 10, Price 4 gives Qty 2.5.
            if (Form.edtTotal.IsEnabled) {
                Form.edtTotal.Text = BasicFun.FloatToStringBit(AppUtils.ToDouble(Form.edtQty.Text) * AppUtils.ToDouble(dPrice), 2);
            } else {
                if (!BasicFun.IsZero(dPrice))
                    Form.edtQty.Text = BasicFun.FloatToStringBit(AppUtils.ToDouble(Form.edtTotal.Text) / dPrice, 4);
            }
        }

        /// <summary>
        /// “金额” 更改处理
        /// </summary>
        internal void edtTotal_Change(object sender, EventArgs e) {
            // Empty total becomes "0"; unparsable text reverts to oldTotal.
            if (Form.edtTotal.Text == "") Form.edtTotal.Text = "0";
            if (Form.edtQty.Text == "" || Form.edtTotal.Text == "") return;
            double dtemp;
            double total;
            double qty;
            try {
                dtemp = Convert.ToDouble(Form.edtTotal.Text);
                Form.edtTotal.Text = BasicFun.FloatToStringBit(dtemp, 2);
            } catch {
                Form.edtTotal.Text = oldTotal.ToString();
                return;
            }
            total = AppUtils.ToDouble(Form.edtTotal.Text);
            qty = AppUtils.ToDouble(Form.edtQty.Text);
            // With no quantity, the price cannot be derived and is shown as 0.
            if (Math.Abs(qty) < 0.00001) {
                Form.edtPrice.Text = "0";
                return;
            } else {
                // When the price was positive but total and quantity differ in sign, the quantity
                // is negated so the price stays positive. Example: Total -10, Qty 4 becomes Qty
                // -4, Price 2.5.
                if (AppUtils.ToDouble(Form.edtPrice.Text) > 0) {
                    if (total < 0 && qty > 0 || total > 0 && qty < 0) {
                        qty = -1 * qty;
                        Form.edtQty.Text = BasicFun.FloatToStringBit(qty, 4);
                        Form.edtPrice.Text = BasicFun.FloatToStringBit(total / qty, 4);
                    } else {
                        Form.edtPrice.Text = BasicFun.FloatToStringBit(total / qty, 4);
                    }
                } else {
                    Form.edtPrice.Text = BasicFun.FloatToStringBit(total / qty, 4);
                }
            }
        }

        /// <summary>
        /// Stores the last non-zero quantity; a zero reading keeps the earlier value, so a later
        /// revert never falls back to 0 unless nothing was stored.
        /// </summary>
        internal void edtQty_KeyDown(object sender, EventArgs e) {
            oldQty = Func.StringToQty(Form.edtQty.Text) == 0 ? oldQty : Func.StringToQty(Form.edtQty.Text);
        }

        /// <summary>
        /// Same rule for price: zero keeps the earlier stored value.
        /// </summary>
        internal void edtPrice_KeyDown(object sender, EventArgs e) {
            oldPrice = Func.StringToPrice(Form.edtPrice.Text) == 0 ? oldPrice : Func.StringToPrice(Form.edtPrice.Text);
        }

        /// <summary>
        /// Same rule for total: zero keeps the earlier stored value.
        /// </summary>
        internal void edtTotal_KeyDown(object sender, EventArgs e) {
            oldTotal = Func.StringToTotal(Form.edtTotal.Text) == 0 ? oldTotal : Func.StringToTotal(Form.edtTotal.Text);
        }

        /// <summary>
        /// Closes through the form's cancel path without writing anything to the record.
        /// </summary>
        internal void DoCancelClick(object sender, EventArgs e) {
            Form.DoCancel();
        }

        /// <summary>
        /// Fills the employee's default department, but only when the department panel shows and an
        /// employee is chosen.
        /// </summary>
        internal void DoEtypeSelected(object sender, EventArgs e) {
            if (Form.cbpDepartment.IsVisible == false) {
                return;
            }
            if (string.IsNullOrEmpty(Form.edtEmployee.Value.ToString())) {
                return;
            }

            IHashObject dtinfo = Service.GetDefaultDepartMent(Form.edtEmployee.Value.ToString());
            // The department is replaced only when the default is non-empty and differs from the
            // current value.
            if (!string.IsNullOrEmpty(dtinfo.GetValue<string>("dtypeid")) && dtinfo.GetValue<string>("dtypeid") != Form.edtDepartment.Value.ToString()) {
                Form.edtDepartment.Value = dtinfo.GetValue<string>("dtypeid", "");
                Form.edtDepartment.Text = dtinfo.GetValue<string>("dfullname", "");
            }
        }

        /// <summary>
        /// Ignores non-positive ids. Otherwise it asks the service about the chosen currency and
        /// clears the selection when the callback reports not ok.
        /// </summary>
        internal void DoWbSelectoChange(object sender, EventArgs e) {
            int wId = AppUtils.ToInt32(Form.edtForeign.Value);
            if (wId <= 0)
                return;
            Service.CheckWbDeleted(wId, (ok) => {
                if (!ok) {
                    Form.edtForeign.Value = null;
                    Form.edtForeign.Text = "";
                }
            });
        }
        #endregion 操作数据
    }
}
