/*
 * Shows account balances for one vendor. Each row holds opening, debit, credit and closing figures
 * per account, in one of three column layouts picked by the text of the ddeMode dropdown. The
 * query dialog, the vendor selector and the mode dropdown all follow the same order: first update
 * PageParams or the mode, then rebuild the columns with InitGrid, then reload with
 * RefreshGridData. RefreshGridData writes the mode text into PageParams["GridType"] before every
 * load. The mode must be set before InitGrid runs, because InitGrid branches on the mode text
 * alone. The vendor id moves between is_Xtypeid and is_BtypeId.
 */
using System;
using System.Collections.Generic;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
    public class VendorAtypeBalanceAction : AssReportParenAction<VendorAtypeBalanceForm, IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy.VendorAtypeBalanceServiceProxy>
    {
        public override void Initialize()
        {
            // ResetGridType runs after the base mode setup, so its choice is the one InitGrid
            // reads below.
            base.InitialAccountMode(base.Form.ddeMode);            
            // A missing ForeignId defaults to 0, which selects the plain amount layout.
            ResetGridType(base.PageParams.GetValue<int>("ForeignId", 0));
            isXXKM = true;//是否是显示一级科目，还是明细科目
            base.Initialize();
            // Columns are built after base initialization and before the first data load, so rows
            // bind to the right layout.
            InitGrid();
            this.RefreshGridData();
            // The selector is given UseOption as its only option before its value is set.
            base.Form.edtBtype.SelectorPageParams["SelectOption"] = new List<ClientCommonLibrary.Common.BaseSelectOption>() { ClientCommonLibrary.Common.BaseSelectOption.UseOption };
            base.Form.edtBtype.Value = base.PageParams["is_Xtypeid"];
            // The full-name lookup is queued on the UI dispatcher, so it runs after Initialize
            // returns. The editor's Text is filled later than its Value.
            base.Form.Dispatcher.BeginInvoke(() =>
            {
                base.Form.edtBtype.Text = this.Service.GetBasicFullName(base.Form.edtBtype.Value.ToString(), "Btype", "");
            });
        }

        /// <summary>
        /// Any ForeignId above 0 picks the foreign-currency layout (value 3). Zero or a negative id
        /// picks the amount layout (value 1). For example, ForeignId 5 gives 外币金额式. Text is set
        /// along with Value because InitGrid compares Text, not Value.
        /// </summary>
        private void ResetGridType(int foreignId)
        {
            if (foreignId > 0)
            {
                base.Form.ddeMode.Value = 3;//默认为外币金额式
                base.Form.ddeMode.Text = "外币金额式";
            }
            else
            {
                base.Form.ddeMode.Value = 1;//默认为金额式
                base.Form.ddeMode.Text = "金额式";
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            // The GAML path is prefixed with "IndustryTrade" for PageManager. The dialog is modal,
            // and the Ok handler below applies its result.
            var form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/VendorReport/VendorAtypeBalanceQuery.gaml", "IndustryTrade"));
            form.Ok += (sender1, e1) =>
            {
                // The dialog's parameters are merged into this report's PageParams, not replaced,
                // so keys the dialog does not set keep their values.
                form.PageParams.CopyTo(base.PageParams);
                // The currency choice may have changed in the dialog, so the layout is reset
                // before the columns are rebuilt.
                ResetGridType(base.PageParams.GetValue<int>("ForeignId", 0));
                this.InitGrid();
                ((XWSelectorEdit)Form.edtBtype).Value = PageParams["is_Xtypeid"];
                Form.edtBtype.Text = this.Service.GetBasicFullName(this.Form.edtBtype.Value.ToString(), "Btype", "");
                // The vendor id is copied into is_BtypeId, as DoSelectorSelected does, so both
                // keys agree before the reload.
                PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];
                this.RefreshGridData();
            };
        }

        /// <summary>
        /// 点击明细按钮查看供应商的明细应收账
        /// </summary>
        internal void DoBtnDetailClick(object sender, EventArgs e)
        {
            var action = new VendorAtypeDetailAction()
            {
                //为什么要clone再传输：主要是为了独立性，主界面变化的话不会影响子界面
                PageParams = this.PageParams.Clone()
            };
            // The detail report opens as an MDI child with the cloned filters, including the
            // current vendor keys.
            action.ExecuteMDI();
        }

        /// <summary>
        /// Rebuilds every column from scratch for the current mode text. 数量金额式 gives quantity,
        /// price and amount under grouped 期初/借方/贷方/余额 headers. 外币金额式 adds a currency column and
        /// original/local amount pairs. Any other text gives flat single-amount columns. Each
        /// layout begins with the account code and full-name columns.
        /// </summary>
        protected override void InitGrid(bool isLoadAType = true)
        {
            // Bands and columns are both cleared, so group headers from a previous layout do not
            // carry into the new one.
            grid.RemoveBands();
            grid.Columns.Clear();
            //编号
            grid.Columns.Add(new TextColumn()
            {
                DataField = "ausercode",
                Caption = "科目编号"
            });
            //全名
            grid.Columns.Add(new TextColumn()
            {
                DataField = "afullname",
                Caption = "科目全名"
            });
            // parentC holds the current header group. Each group is added to the grid once its
            // child columns are attached.
            Column parentC;
            if (Form.ddeMode.Text == "数量金额式")
            {
                grid.Columns.Add(new TextColumn()
                {
                    DataField = "inidirection",
                    Caption = "方向",
                    ReportField = "期初方向"
                });
                parentC = new Column() { Caption = "期初" };
                // These number columns are not added to grid.Columns directly. Each one is linked
                // to the current group through Parent, and only the group is added.
                new XWNumberColumn()
                {
                    DataField = "iniqty",
                    Caption = "数量",
                    ReportField = "期初数量",
                    TypeName = "qty",
                    DisplayEmptyForZero=true,
                    Parent=parentC
                };
                new XWNumberColumn()
                {
                    // Price columns set no DecimalDigits, so their format comes from the price4
                    // type name alone.
                    DataField = "iniprice",
                    Caption = "单价",
                    ReportField = "期初单价",
                    TypeName = "price4",
                    DisplayEmptyForZero = true,
                    Parent = parentC
                };
                new XWNumberColumn()
                {
                    // Amount columns fix 2 decimals, and zero values show as blank in every
                    // layout.
                    DataField = "initotal",
                    Caption = "金额",
                    ReportField = "期初金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent=parentC
                };
                grid.Columns.Add(parentC);
                parentC = new Column() { Caption = "借方" };
                new XWNumberColumn()
                {
                    DataField = "debitqty",
                    Caption = "数量",
                    ReportField = "借方数量",
                    TypeName = "qty",
                    DisplayEmptyForZero = true,
                    Parent=parentC
                };
                new XWNumberColumn()
                {
                    DataField = "debittotal",
                    Caption = "金额",
                    ReportField = "借方金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent=parentC
                };
                grid.Columns.Add(parentC);
                parentC = new Column() { Caption = "贷方" };
                new XWNumberColumn()
                {
                    DataField = "lendqty",
                    Caption = "数量",
                    ReportField = "贷方数量",
                    TypeName = "qty",
                    DisplayEmptyForZero = true,
                    Parent=parentC
                };
                new XWNumberColumn()
                {
                    DataField = "lendtotal",
                    Caption = "金额",
                    ReportField = "贷方金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent=parentC
                };
                grid.Columns.Add(parentC);
                // The balance direction sits outside any group, between the credit group and the
                // balance group.
                grid.Columns.Add(new TextColumn()
                {
                    DataField = "balancedirection",
                    Caption = "方向",
                    ReportField = "余额方向"
                });
                parentC = new Column() { Caption = "余额" };
                new XWNumberColumn()
                {
                    DataField = "balanceqty",
                    Caption = "数量",
                    ReportField = "余额数量",
                    TypeName = "qty",
                    DisplayEmptyForZero = true,
                    Parent=parentC
                };
                new XWNumberColumn()
                {
                    DataField = "balanceprice",
                    Caption = "单价",
                    ReportField = "余额单价",
                    TypeName = "price4",
                    DisplayEmptyForZero = true,
                    Parent = parentC
                };
                new XWNumberColumn()
                {
                    DataField = "balancetotal",
                    Caption = "金额",
                    ReportField = "余额金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent=parentC
                };
                grid.Columns.Add(parentC);
            }
            else if (Form.ddeMode.Text == "外币金额式")
            {
                // The currency name comes first, so each row's original-currency figures can be
                // read against it.
                grid.Columns.Add(new TextColumn()
                {
                    DataField = "foreignname",
                    Caption = "币种",
                });
                grid.Columns.Add(new TextColumn()
                {
                    DataField = "inidirection",
                    Caption = "方向",
                    ReportField = "期初方向"
                });
                parentC = new Column() { Caption = "期初" };
                new XWNumberColumn()
                {
                    // Original-currency columns use the same accounttotal type and 2 decimals as
                    // local amounts.
                    DataField = "iniwtotal",
                    Caption = "原币",
                    ReportField = "期初原币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent=parentC
                };
                new XWNumberColumn()
                {
                    DataField = "initotal",
                    Caption = "本币",
                    ReportField = "期初本币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent=parentC
                };
                grid.Columns.Add(parentC);
                parentC = new Column() { Caption = "借方" };
                new XWNumberColumn()
                {
                    DataField = "wdebittotal",
                    Caption = "原币",
                    ReportField = "借方原币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent=parentC
                };
                new XWNumberColumn()
                {
                    DataField = "debittotal",
                    Caption = "本币",
                    ReportField = "借方本币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent=parentC
                };
                grid.Columns.Add(parentC);
                parentC = new Column() { Caption = "贷方" };
                new XWNumberColumn()
                {
                    DataField = "wlendtotal",
                    Caption = "原币",
                    ReportField = "贷方原币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent=parentC
                };
                new XWNumberColumn()
                {
                    DataField = "lendtotal",
                    Caption = "本币",
                    ReportField = "贷方本币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent=parentC
                };
                grid.Columns.Add(parentC);
                grid.Columns.Add(new TextColumn()
                {
                    DataField = "balancedirection",
                    Caption = "方向",
                    ReportField = "余额方向"
                });
                parentC = new Column() { Caption = "余额" };
                new XWNumberColumn()
                {
                    DataField = "balancewtotal",
                    Caption = "原币",
                    ReportField = "余额原币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent=parentC
                };
                new XWNumberColumn()
                {
                    DataField = "balancetotal",
                    Caption = "本币",
                    ReportField = "余额本币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = parentC
                };
                grid.Columns.Add(parentC);
            }
            else 
            {
                // This branch handles 金额式 and any mode text the two branches above do not match.
                grid.Columns.Add(new TextColumn()
                {
                    DataField = "inidirection",
                    Caption = "方向",
                    ReportField = "期初方向"
                });
                // Flat columns have no Parent group, so their Caption alone names them. Only the
                // direction columns here set a ReportField.
                grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "initotal",
                    Caption = "期初金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2
                });
                grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "debittotal",
                    Caption = "借方",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2
                });
                grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "lendtotal",
                    Caption = "贷方",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2
                });
                grid.Columns.Add(new TextColumn()
                {
                    DataField = "balancedirection",
                    Caption = "方向",
                    ReportField = "余额方向"
                });
                grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "balancetotal",
                    Caption = "余额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2
                });
            }
            // Called last, once every number column of the chosen layout exists.
            SetNumberColumnsEvent();
        }

        /// <summary>
        /// The chosen vendor is written to both parameter keys, then the columns are rebuilt and
        /// the data reloaded for that vendor.
        /// </summary>
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            //供应商、员工，部门默认使用的是BType字段保存
            PageParams["is_BtypeId"] = PageParams["is_Xtypeid"] = (sender as XWSelectorEdit).Value;
            InitGrid();
            this.RefreshGridData();
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The printed title carries the current layout text, for example 供应商科目总账--金额式.
            action.CMReportName = string.Format("供应商科目总账--{0}", Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        protected override void RefreshGridData()
        {
            // The layout text is sent with every load, so the returned columns match the grid just
            // built.
            PageParams["GridType"] = Form.ddeMode.Text;
            base.RefreshGridData();
        }

        /// <summary>
        /// A mode change must rebuild the columns before reloading, because each layout binds
        /// different data fields.
        /// </summary>
        internal override void DoDropDownEditChange(object sender, EventArgs e)
        {
            InitGrid();
            RefreshGridData();
        }

        /// <summary>
        /// Refresh reloads with the current parameters and keeps the existing columns.
        /// </summary>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }

        public VendorAtypeBalanceAction(VendorAtypeBalanceForm form) : base(form) { }

        public VendorAtypeBalanceAction() { }

        protected override VendorAtypeBalanceForm CreateForm()
        {
            // The form layout is read from this GAML path under the vendor report folder.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<VendorAtypeBalanceForm>("FAManage/Report/AssReport/VendorReport/VendorAtypeBalance.gaml");
        }
    }
}
