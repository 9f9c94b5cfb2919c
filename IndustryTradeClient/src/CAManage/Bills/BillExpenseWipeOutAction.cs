/*
 * Drives the entry form for bill type 145, labelled in its own summary as prepaid-expense
 * apportionment: it binds form controls to bill title fields, enables buttons by edit state, audit
 * state and user powers, and fills the form from server data. A loaded bill arrives as a hash
 * whose "ndxData", "details", "details2" and "detailsfoot" lists feed the header, the grid, the
 * apportioned account and the footer totals. On save, DisposeBillData rebuilds the detail rows and
 * appends one account row, and FormatBillXml passes the result to the bill's XML builder. A
 * type-144 bill can also be pulled in as the source, which fills the header and leaves the bill in
 * draft mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Bills.BillsXml.CAManage;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Controls;
using IndustryTradeClient.CAManage.Bills.BillCheck;
using IndustryTradeClient.CAManage.Bills.BillSelector;
using IndustryTradeServer.CAManage.Bills.Proxy;

namespace IndustryTradeClient.CAManage.Bills
{
    /// <summary>
    /// 待摊费用分摊录入
    /// </summary>
    public class BillExpenseWipeOutAction : BillParentAction<BillExpenseWipeOutForm, BillExpenseWipeOutServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        #region 构造函数

        /// <summary>
        /// Wraps an existing form; the base class takes ownership of it.
        /// </summary>
        public BillExpenseWipeOutAction(BillExpenseWipeOutForm form)
            : base(form)
        {
        }

        /// <summary>
        /// Parameterless form for callers that let the base create the form, which CreateForm loads
        /// from the gaml layout.
        /// </summary>
        public BillExpenseWipeOutAction()
        {
        }

        #endregion

        #region 界面初始化

        /// <summary>
        /// 界面初始化方法
        /// </summary>
        public override void Initialize()
        {
            //获得单据类型
            FBills.vchtype = 145;
            // The bill type is set to 145 before the base initialization runs, and it is read
            // again just below for the title and the counterpart-type selector.
            base.Initialize();

            //设置单据头的标题
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            
            // The caption label shows the same bill name as the window title.
            Form.LbTitle.Text = Form.Title;

            // The label's Tag carries the colour choice rather than data.
            Form.LbTitle.Tag = TLabelWordColor.BlackColor;

            #region 为字段赋值

            //单据修改状态
            BillModifyState = TBillModifyState.Quit;

            //附件张数
            Form.edtAccessoryCount.MaxValue = 100000000;

            //科目
            Form.edtAccount.SelectorPageParams["Mode"] = TCMSubjectType.BottomLevel;

            //对方类型
            Form.edtOType.SelectorPageParams["vchtype"] = FBills.vchtype;  //有参数，单据类型
            // The counterpart-type selector in the header gets the same three options that
            // DoMainGridColumnButtonClick gives the grid's selector column, but a positive
            // vchtype, whereas the grid column passes it negated.
            Form.edtOType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.CloseRights, BaseSelectOption.KeyWard, BaseSelectOption.SelectLinkDataBase };

            //摘要
            Form.edtSummary.Value = string.IsNullOrEmpty(PageParams.GetValue<string>("billsummary")) ? "" : PageParams.GetValue<string>("billsummary");

            // Pressing Enter in the amount box fills it with the still-unapportioned balance; see
            // AccountTotalKeyDown.
            Form.edtAccountTotal.KeyDown += AccountTotalKeyDown;
            #endregion

            // Builds the interface menu, then handles how the bill was opened, once all fields
            // above are set.
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            ProcessBillOpenType();
        }

        /// <summary>
        /// Clears the three footer total labels in addition to whatever the base clears;
        /// LoadBillData and the load-from-other path are what fill them.
        /// </summary>
        protected override void ClearBillData()
        {
            base.ClearBillData();

            Form.lbBillTotal.Text = "";
            Form.lbBalanceTotal.Text = "";
            Form.lbBalanceedTotal.Text = "";
        }

        protected override void SetBillClass()
        {
            base.SetBillClass();
            // FormatBillXml fills this builder on submit, so it must exist before any save.
            FBillXml = new BillExpenseWipeOutXml(FBills.vchtype);
            // The checker gets both the bill model and the form, so it can validate against the
            // live controls.
            FBillChecker = new BillExpenseWipeOutChecker(FBills, Form);
        }

        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            // Hands this form's controls to the base-class fields that the shared bill logic works
            // through.
            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            ckShowPopTip = Form.ckbShowPopTip;
        }

        protected override void SetButtonEnable()
        {
            // Base rules run first; every assignment below overrides or narrows them, and later
            // lines in this method override earlier ones, so order matters.
            base.SetButtonEnable();

            #region 草稿按钮
            // Save is allowed while drafting, or while modifying a bill whose state is Draft,
            // UnCheck or CheckPass; the Add power is ANDed in further down.
            Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.OnDraft || (BillModifyState == TBillModifyState.OnModify && (BillState == TBillState.Draft || BillState == TBillState.UnCheck || BillState == TBillState.CheckPass));
            // The menu entry mirrors the main save button here and again after the Add-power gate
            // below.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            #endregion 草稿按钮

            #region 撤消
            // Cancel is only meaningful while an edit or draft is in progress.
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.OnModify || BillModifyState == TBillModifyState.OnDraft;
            #endregion

            //**************************审核按钮
            //如果启审核
            if (BillUseAuditing)
            {
                // With auditing this reduces to: enabled if save is enabled, or the state is
                // Draft, CheckPass, Confirm or UnCheck. It reads meSaveBill before the Add-power
                // gate below, so only the state test feeds it.
                Form.meSaveToDraft.IsEnabled = !(!Form.meSaveBill.IsEnabled && BillState != TBillState.Draft && BillState != TBillState.CheckPass && BillState != TBillState.Confirm) || BillState == TBillState.UnCheck;

                // With auditing, UnCheck bills need the Modify power and Draft bills need
                // ModifyAfterAudit; the next lines only narrow this result.
                Form.btnModify.IsEnabled = BillState == TBillState.UnCheck && PowerDetail.Detail[FuncDetailPowers.Modify] || BillState == TBillState.Draft && PowerDetail.Detail[FuncDetailPowers.ModifyAfterAudit];
                //撤消可用时不能修改
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;

                // Final narrowing: modify is only offered from browse mode on an UnCheck or Draft
                // bill. For example, an UnCheck bill open for edit has Cancel enabled, so Modify
                // ends disabled.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && ((BillState == TBillState.UnCheck || BillState == TBillState.Draft) && BillModifyState == TBillModifyState.OnBrowse);

                if (BillState == TBillState.CheckPass) //如果已经结账
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else //不启用审核
            {
                // Without auditing this reduces to (save enabled and state not Confirm) or state
                // Draft or CheckPass. For example, a Confirm bill with save enabled gets false
                // here.
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled || BillState == TBillState.Confirm) && BillState != TBillState.Draft) || BillState == TBillState.CheckPass;

                // Without auditing, UnCheck and CheckPass need Modify and Draft needs
                // ModifyAfterAudit.
                Form.btnModify.IsEnabled = (BillState == TBillState.UnCheck || BillState == TBillState.CheckPass) && PowerDetail.Detail[FuncDetailPowers.Modify] || BillState == TBillState.Draft && PowerDetail.Detail[FuncDetailPowers.ModifyAfterAudit];

                // Also requires Cancel off, at least one of the two modify powers, and a bill not
                // in its end state.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled &&
                                           (PowerDetail.Detail[FuncDetailPowers.Modify] || PowerDetail.Detail[FuncDetailPowers.ModifyAfterAudit]) && !FBills.isEndState;

                // Only CheckPass or Draft bills in browse mode survive, so an UnCheck bill cannot
                // be modified when auditing is off.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.CheckPass || BillState == TBillState.Draft) && BillModifyState == TBillModifyState.OnBrowse;
                // A CheckPass bill is further blocked once the period is closed.
                if (BillState == TBillState.CheckPass) //如果已经结账
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }

            //新增
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.Add];
            // The save menu entry is re-synced after the Add-power gate so both controls agree.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            //删除
            Form.btnDelete.IsEnabled = Form.btnCancel.IsEnabled == false && ExtendFuc.In(BillState, new TBillState[] { TBillState.UnCheck, TBillState.Draft, TBillState.Confirm, TBillState.CheckPass, TBillState.Return }) && PowerDetail.Detail[FuncDetailPowers.Delete];

            //载入,查询
            Form.btnLoadFromOther.IsEnabled = (BillModifyState == TBillModifyState.OnModify || BillModifyState == TBillModifyState.OnDraft) || BillModifyState == TBillModifyState.Quit;
            //打印
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.Print] &&  BillModifyState != TBillModifyState.Quit && BillModifyState != TBillModifyState.OnAdd && PowerDetail.Detail[FuncDetailPowers.Print];

            //查看凭证
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.ViewVoucher] && BillModifyState == TBillModifyState.OnBrowse && (BillState == TBillState.CheckPass || BillState == TBillState.Voucher || BillState == TBillState.Have_Deleted || BillState == TBillState.CreatedVoucher || BillState == TBillState.GMChecked);
            // Audit, unaudit and re-audit controls exist only when auditing is used; otherwise the
            // audit button is hidden.
            if (BillUseAuditing)
            {
                // The button itself stays enabled so its drop-down stays usable, while
                // MainBtnEnable governs the main click.
                Form.btnAuditing.IsVisible = true;
                //草稿界面，审核按钮可用
                Form.btnAuditing.IsEnabled = true;
                // Audit applies to UnCheck or Confirm bills viewed in browse mode and not in end
                // state.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.OnBrowse && (BillState == TBillState.UnCheck || BillState == TBillState.Confirm) && !FBills.isEndState;
                // The audit menu entry follows the main audit button.
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Unaudit applies to CheckPass or Confirm bills; re-audit covers UnCheck,
                // CheckPass and Confirm, all only in browse mode.
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.OnBrowse && (BillState == TBillState.CheckPass || BillState == TBillState.Confirm) && !FBills.isEndState;
                // Re-audit covers UnCheck, CheckPass and Confirm bills viewed in browse mode and
                // not in end state.
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.OnBrowse && (BillState == TBillState.UnCheck || BillState == TBillState.CheckPass || BillState == TBillState.Confirm) && !FBills.isEndState;
            }
            else Form.btnAuditing.IsVisible = false;
            //来源为待摊费用单据时特殊处理
            if (BillSourceInfo.bsiVchtype == 144)
            {
                // For a type-144 source, the server is asked whether that source bill has a source
                // of its own; if so the salesperson is locked even while editing. Otherwise it is
                // read-only only in browse mode.
                if (Service.CheckHasSourceBill(BillSourceInfo.bsiVchtype, BillSourceInfo.bsiVchCode))
                    Form.edtEType.IsReadOnly = true;
                else
                    Form.edtEType.IsReadOnly = BillModifyState == TBillModifyState.OnBrowse;
            }
            else
                Form.edtEType.IsReadOnly = BillModifyState == TBillModifyState.OnBrowse;
            
            // The three footer totals are display-only and are never typed in.
            Form.lbBillTotal.IsReadOnly = true;
            // The balance total is display-only; AccountTotalKeyDown reads it to compute the
            // remaining amount.
            Form.lbBalanceTotal.IsReadOnly = true;
            // The apportioned total is display-only as well.
            Form.lbBalanceedTotal.IsReadOnly = true;
            // These last-year and rejected checks run last, so they override every earlier enable
            // rule for modify and the audit actions.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            // A last-year or rejected bill cannot be audited, whatever the rules above decided.
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            // Unaudit is also blocked for last-year or rejected bills.
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            // Re-audit is blocked under the same two conditions.
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }

        /// <summary>
        /// Binds each header title property to the control that shows it, so shared code can read
        /// and write header values through FBills.BillTitles.
        /// </summary>
        protected override void IniSetControl()
        {
            // The base binding runs first, then the user-defined block is handed over before the
            // field bindings below.
            base.IniSetControl();
            // The base fields use this block for the user-defined header area.
            userDefinedBlock = Form.blkUserDefined;
            //单据主表字段绑定

            //业务日期
            FBills.BillTitles[TBillTitleProperty.BillDate].Controls = Form.edtBillDate;
            //单据编号
            FBills.BillTitles[TBillTitleProperty.BillNumber].Controls = Form.edtBillNumber;
            //部门
            FBills.BillTitles[TBillTitleProperty.DType].Controls = Form.edtDType;
            //业务员
            FBills.BillTitles[TBillTitleProperty.EType].Controls = Form.edtEType;
            //摘要
            FBills.BillTitles[TBillTitleProperty.Summary].Controls = Form.edtSummary;
            //科目
            FBills.BillTitles[TBillTitleProperty.Account].Controls = Form.edtAccount;
            //金额
            FBills.BillTitles[TBillTitleProperty.AccountTotal].Controls = Form.edtAccountTotal;
            //对方类型
            FBills.BillTitles[TBillTitleProperty.OType].Controls = Form.edtOType;
            //附件张数
            FBills.BillTitles[TBillTitleProperty.ACCSUM].Controls = Form.edtAccessoryCount;

            //自定义1~16
            FBills.BillTitles[TBillTitleProperty.UserDefined01].Controls = Form.edtUserDefined01;
            // The sixteen user-defined fields follow one pattern: field N binds to
            // edtUserDefinedN.
            FBills.BillTitles[TBillTitleProperty.UserDefined02].Controls = Form.edtUserDefined02;
            // Same pattern for user-defined field 3.
            FBills.BillTitles[TBillTitleProperty.UserDefined03].Controls = Form.edtUserDefined03;
            // Same pattern for user-defined field 4.
            FBills.BillTitles[TBillTitleProperty.UserDefined04].Controls = Form.edtUserDefined04;
            // Same pattern for user-defined field 5.
            FBills.BillTitles[TBillTitleProperty.UserDefined05].Controls = Form.edtUserDefined05;
            // Same pattern for user-defined field 6.
            FBills.BillTitles[TBillTitleProperty.UserDefined06].Controls = Form.edtUserDefined06;
            // Same pattern for user-defined field 7.
            FBills.BillTitles[TBillTitleProperty.UserDefined07].Controls = Form.edtUserDefined07;
            // Same pattern for user-defined field 8.
            FBills.BillTitles[TBillTitleProperty.UserDefined08].Controls = Form.edtUserDefined08;
            // Same pattern for user-defined field 9.
            FBills.BillTitles[TBillTitleProperty.UserDefined09].Controls = Form.edtUserDefined09;
            // Same pattern for user-defined field 10.
            FBills.BillTitles[TBillTitleProperty.UserDefined10].Controls = Form.edtUserDefined10;
            // Same pattern for user-defined field 11.
            FBills.BillTitles[TBillTitleProperty.UserDefined11].Controls = Form.edtUserDefined11;
            // Same pattern for user-defined field 12.
            FBills.BillTitles[TBillTitleProperty.UserDefined12].Controls = Form.edtUserDefined12;
            // Same pattern for user-defined field 13.
            FBills.BillTitles[TBillTitleProperty.UserDefined13].Controls = Form.edtUserDefined13;
            // Same pattern for user-defined field 14.
            FBills.BillTitles[TBillTitleProperty.UserDefined14].Controls = Form.edtUserDefined14;
            // Same pattern for user-defined field 15.
            FBills.BillTitles[TBillTitleProperty.UserDefined15].Controls = Form.edtUserDefined15;
            // Same pattern for user-defined field 16, the last one.
            FBills.BillTitles[TBillTitleProperty.UserDefined16].Controls = Form.edtUserDefined16;
        }

        /// <summary>
        /// Places the top image-button panel, built by the base, inside the user-defined panel when
        /// one exists, else in the form's own button strip.
        /// </summary>
        protected override void SetImageButton()
        {
            // The base must run first so that the panel exists before it is added.
            base.SetImageButton();
            // Falls back to hbImgBtn1 when no user-defined panel is set.
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        /// <summary>
        /// After the base sets titles, each user-defined control takes its label from its title's
        /// display name, so renamed fields show their configured captions.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            // The labels follow the same one-to-one pattern as the bindings in IniSetControl.
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.UserDefined01].displayName;
            // Same pattern for label 2.
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.UserDefined02].displayName;
            // Same pattern for label 3.
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.UserDefined03].displayName;
            // Same pattern for label 4.
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.UserDefined04].displayName;
            // Same pattern for label 5.
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.UserDefined05].displayName;
            // Same pattern for label 6.
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.UserDefined06].displayName;
            // Same pattern for label 7.
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.UserDefined07].displayName;
            // Same pattern for label 8.
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.UserDefined08].displayName;
            // Same pattern for label 9.
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.UserDefined09].displayName;
            // Same pattern for label 10.
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.UserDefined10].displayName;
            // Same pattern for label 11.
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.UserDefined11].displayName;
            // Same pattern for label 12.
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.UserDefined12].displayName;
            // Same pattern for label 13.
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.UserDefined13].displayName;
            // Same pattern for label 14.
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.UserDefined14].displayName;
            // Same pattern for label 15.
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.UserDefined15].displayName;
            // Same pattern for label 16, the last one.
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.UserDefined16].displayName;
        }

        #endregion

        #region 方法通用

        /// <summary>
        /// Builds the grid's context menu here without calling the base; each item's Tag is a
        /// TBillPopupItem, which DoMainGridPopopMenuLoaded switches on to enable or hide it.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Row insert and delete form the first group.
            MenuItem menuItem = new MenuItem();
            // The menu text reads "insert a row before".
            menuItem.Text = "前插一行";
            // The Tag lets the loaded handler find this item by its role rather than by its text.
            menuItem.Tag = TBillPopupItem.InsertBefore;
            // Opens the first group of the menu.
            menuItem.BeginGroup = true;
            // Each click is routed to the shared row-editing handler named on its line.
            menuItem.Click += new EventHandler(DoAddOneRowUp);
            // Items are added in display order.
            e.PopupMenu.Items.Add(menuItem);

            // Adds the "insert a row after" item.
            menuItem = new MenuItem();
            menuItem.Text = "后插一行";
            // Tagged as InsertAfter for the loaded handler.
            menuItem.Tag = TBillPopupItem.InsertAfter;
            // Routed to the shared handler for adding a row below.
            menuItem.Click += new EventHandler(DoAddOneRowDown);
            // Added second in display order.
            e.PopupMenu.Items.Add(menuItem);

            // Adds the "delete a row" item.
            menuItem = new MenuItem();
            menuItem.Text = "删除一行";
            // Tagged as DeleteOne, which shares the browse-mode rule with the insert items.
            menuItem.Tag = TBillPopupItem.DeleteOne;
            // Routed to the shared handler for deleting one row.
            menuItem.Click += new EventHandler(DoDeleteOneRow);
            // Added third, closing the first group.
            e.PopupMenu.Items.Add(menuItem);

            // Column fill-all, fill-empty and clear form a second group, started by BeginGroup.
            menuItem = new MenuItem();
            menuItem.Text = "整列填充";
            // Opens the second group of the menu.
            menuItem.BeginGroup = true;
            // Tagged as Select_Fill, one of the three fill items the loaded handler may hide.
            menuItem.Tag = TBillPopupItem.Select_Fill;
            // Routed to the shared fill-all handler.
            menuItem.Click += new EventHandler(DoFillAllRow);
            // First item of the second group.
            e.PopupMenu.Items.Add(menuItem);

            // Adds the "fill blanks" item.
            menuItem = new MenuItem();
            menuItem.Text = "空白填充";
            // Tagged as Select_Empty.
            menuItem.Tag = TBillPopupItem.Select_Empty;
            // Routed to the shared fill-empty handler.
            menuItem.Click += new EventHandler(DoFillEmptyRow);
            // Second item of the second group.
            e.PopupMenu.Items.Add(menuItem);

            // Adds the "clear whole column" item.
            menuItem = new MenuItem();
            menuItem.Text = "整列清空";
            // Tagged as Select_CLear, the last of the three fill items.
            menuItem.Tag = TBillPopupItem.Select_CLear;
            // Routed to the shared clear-column handler.
            menuItem.Click += new EventHandler(DoClearAllRow);
            // Added last.
            e.PopupMenu.Items.Add(menuItem);
        }

        /// <summary>
        /// Runs each time the menu opens, so item states track the current edit mode and focused
        /// column.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // The base adjusts the menu first; this pass then overrides the items it recognises by
            // their Tag.
            base.DoMainGridPopopMenuLoaded(sender, e);
            // Walks every item on the menu.
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                // Items without a TBillPopupItem Tag are left as they are.
                if (item.Tag is TBillPopupItem)
                {
                    // Switches on the role stored in the item's Tag.
                    switch ((TBillPopupItem)item.Tag)
                    {
                        // Paging and row-navigation items are left as they are.
                        case TBillPopupItem.PageUp: //向上翻页
                            // No change for page up.
                            break;
                        // No change for page down.
                        case TBillPopupItem.PageDown: //向下翻页
                            // Paging stays as the base left it.
                            break;
                        // No change for moving up a row.
                        case TBillPopupItem.Up: //向上翻行
                            // Row navigation stays as the base left it.
                            break;
                        // No change for moving down a row.
                        case TBillPopupItem.Down: //向下翻行
                            // Row navigation stays as the base left it.
                            break;
                        // Row insert and delete share one rule.
                        case TBillPopupItem.InsertBefore:
                        // Insert-after shares the same rule.
                        case TBillPopupItem.InsertAfter:
                        // Delete shares the same rule.
                        case TBillPopupItem.DeleteOne:
                            // Row insert and delete are disabled only in browse mode.
                            item.IsEnabled = BillModifyState != TBillModifyState.OnBrowse;
                            // Ends the row-editing case.
                            break;
                        // The three fill items share one rule.
                        case TBillPopupItem.Select_Fill:
                        // Fill-empty shares the same rule.
                        case TBillPopupItem.Select_Empty:
                        // Clear shares the same rule.
                        case TBillPopupItem.Select_CLear:
                            // They are reset to shown and enabled first, so a state hidden on an
                            // earlier opening does not stick.
                            item.IsVisible = true;
                            // Reset to enabled before the checks below.
                            item.IsEnabled = true;
                            // They are hidden and disabled for a read-only column, in browse mode,
                            // for a basic column, or when the fill menu is suppressed for this
                            // column.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.OnBrowse || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                // Hidden rather than only greyed out.
                                item.IsVisible = false;
                                // Disabled as well as hidden.
                                item.IsEnabled = false;
                            }
                            // Ends the fill-item case.
                            break;
                    }
                }
            }
        }

        #endregion
        #region 呈现单据数据
        /// <summary>
        /// Fills the form from a loaded bill; only the first "ndxData" row is read as the header,
        /// so an empty list there would fail at this index.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            // The base load runs before the form-specific fields are filled.
            base.LoadBillData(billData);
            // Takes the first header row; every header field below is read from it.
            HashObject singleballData = (HashObject)billData.GetValue<IList>("ndxData")[0];

            //加载单据头数据
            Form.edtBillDate.Text = singleballData.GetValue<string>("date");
            // The number is shown as stored.
            Form.edtBillNumber.Text = singleballData.GetValue<string>("number");
            // An id is kept only when its full name is non-empty, so a stale id without a name
            // loads as an empty selection.
            Form.edtEType.Value = string.IsNullOrEmpty(singleballData.GetValue<string>("efullname")) ? "" : singleballData.GetValue<string>("etypeid");
            // The display text is the full name itself.
            Form.edtEType.Text = singleballData.GetValue<string>("efullname");
            // The department's id comes from the "projectid" column.
            Form.edtDType.Value = string.IsNullOrEmpty(singleballData.GetValue<string>("dfullname")) ? "" : singleballData.GetValue<string>("projectid");
            // The department's display text is its full name.
            Form.edtDType.Text = singleballData.GetValue<string>("dfullname");
            // The summary text is loaded as stored.
            Form.edtSummary.Text = singleballData.GetValue<string>("summary");
            //加载自定义字段1－16
            LoadUserDefineData(singleballData);
            //载入附件张数
            Form.edtAccessoryCount.Text = singleballData.GetValue<string>("acc");

            // The counterpart id follows the same name-present rule as the salesperson and
            // department.
            Form.edtOType.Value = string.IsNullOrEmpty(singleballData.GetValue<string>("ofullname")) ? "" : singleballData.GetValue<string>("otypeid");
            // The counterpart's display text is its full name.
            Form.edtOType.Text = singleballData.GetValue<string>("ofullname");
            // The Tag holds the counterpart's difatype, or "0" when there is no counterpart;
            // DisposeBillData converts it back to an int on save.
            Form.edtOType.Tag = string.IsNullOrEmpty(singleballData.GetValue<string>("ofullname")) ? "0" : singleballData.GetValue<string>("difatype");

            // Kept on FBills so that DisposeBillData can restore it for bills past the add, modify
            // and draft states.
            FBills.inputno = singleballData.GetValue<string>("inputno");
            //审核级别
            AuditLeveal = singleballData.GetValue<int>("auditleveal");

            //载入原始单据信息
            BillSourceInfo.bsiVchtype = singleballData.GetValue<int>("sourcevchtype");
            // The source type and code read here drive the salesperson lock in SetButtonEnable and
            // are written back onto every detail on save.
            BillSourceInfo.bsiVchCode = singleballData.GetValue<int>("sourcevchcode");

            // The loaded identity and timestamp are kept, and FormatBillXml later sends the
            // timestamp for non-draft bills.
            BillOldBillInfo.obDate = singleballData.GetValue<string>("date");
            // The bill number is kept with the loaded identity.
            BillOldBillInfo.obNumber = singleballData.GetValue<string>("number");
            // The input name is kept with the loaded identity.
            BillOldBillInfo.obInputName = singleballData.GetValue<string>("inputname");
            // This timestamp is what FormatBillXml sends back for any non-draft save.
            BillOldBillInfo.obTimeStamp = singleballData.GetValue<int>("timestamp");

            #region 设置单据的状态
            // The stored draft flag is mapped to the bill state before the grid loads;
            // AfterLoadBill receives the same flag at the end.
            ReSetBillState(singleballData.GetValue<int>("draft")); //设置单据的状态

            #endregion

            //加载单据主表格
            IList queryData = billData.GetValue<IList>("details");
            // The grid is refreshed with the detail rows as delivered.
            Form.MainGrid.Refresh(queryData);

            // Only the first row of "details2" is used; it holds the apportioned account and its
            // amount.
            IList selAccountTotal = billData.GetValue<IList>("details2");
            //加载分摊科目金额
            if (selAccountTotal != null && selAccountTotal.Count > 0)
            {
                // The account id is taken from that row.
                Form.edtAccount.Value = (selAccountTotal[0] as HashObject).GetValue<string>("atypeid");
                // The account name is looked up locally by id rather than taken from the server
                // row.
                Form.edtAccount.Text = LocalBaseInfo.GetBasicLocalValueByString("atypecw", "afullname", (selAccountTotal[0] as HashObject).GetValue<string>("atypeid"));
                // The amount is shown as the server sent it.
                Form.edtAccountTotal.Text = (selAccountTotal[0] as HashObject).GetValue<string>("total");
            }

            //载入单据表尾的数据
            IList detailsfootData = billData.GetValue<IList>("detailsfoot");
            //加载合计数据
            if (detailsfootData != null && detailsfootData.Count > 0)
            {
                // The footer shows the source total, the balance and the amount already
                // apportioned, taken from the first "detailsfoot" row.
                Form.lbBillTotal.Text = (detailsfootData[0] as HashObject).GetValue<string>("sourcetotal");
                // AccountTotalKeyDown reads this balance to compute the amount still to apportion.
                Form.lbBalanceTotal.Text = (detailsfootData[0] as HashObject).GetValue<string>("balancetotal");
                // The amount already apportioned.
                Form.lbBalanceedTotal.Text = (detailsfootData[0] as HashObject).GetValue<string>("balancedtotal");
            }
            // Runs the post-load step with the same draft flag used for the state.
            AfterLoadBill(singleballData.GetValue<int>("draft"));

        }
        #endregion
        #region 提交前单据数据准备
        /// <summary>
        /// Prepares the XML for submission after the base step, then builds it from the bill data
        /// and its serial info.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            // The base step runs first, then the state and timestamp are set on the builder.
            base.FormatBillXml(FBillProcessType, ABillData);
            // 加载单据时间戳
            FBillXml.BillState = BillState;
            // Drafts carry timestamp 0; any other state sends the timestamp captured at load.
            if (BillState != TBillState.Draft)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;

            // The XML is built last, once the state and timestamp are in place.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// Reshapes the base's bill data for this bill type: header fields are set, the grid
        /// details are remapped, empty rows are removed, and one account row is appended.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            // Starts from the base's reshaped data and adjusts it below.
            BillData newBillData = base.DisposeBillData(billData);
            //保存时，根据业务日期，生成会计期间
            newBillData.period = newBillData.billdate.Month;
            // The accounting period is the month of the business date: a date in March gives 3.
            // The input number is carried over only for states other than Add, Modify and Draft.
            if (BillState != TBillState.Add && BillState != TBillState.Modify && BillState != TBillState.Draft)
                newBillData.inputno = FBills.inputno;
            // The header total is the grid's running sum.
            newBillData.total = SumTotal;
            // Header and details are stamped with the same source type and code.
            newBillData.sourcevchcode = BillSourceInfo.bsiVchCode;
            // The source type is written alongside the code.
            newBillData.sourcevchtype = BillSourceInfo.bsiVchtype;
            // The attachment count is parsed from the text box.
            newBillData.attach = AppUtils.ToInt32(Form.edtAccessoryCount.Text);
            // Counterpart fields are sent only when a counterpart is chosen; the Tag gives its
            // difatype.
            if (!Form.edtOType.Value.ToString().Equals(string.Empty))
            {
                // The difatype comes back from the Tag set in LoadBillData or the load-from-other
                // path.
                newBillData.difatype = AppUtils.ToInt32(Form.edtOType.Tag);
                // The counterpart's id is sent as the header account id.
                newBillData.atypeid = Form.edtOType.Value.ToString();
            }
            // Walks the details from last to first; a row whose order number "orec" is 0 or below
            // counts as empty and is dropped.
            for (int i = billData.Details.Count - 1; i >= 0; i--)
            {
                // Takes the detail at the current index.
                BillDetail subDetail = billData.Details[i];
                // A row with an order number of 0 or below counts as empty.
                if (AppUtils.ToInt32(subDetail.orec) <= 0)
                {
                    // Removes the empty row and moves on to the next one.
                    newBillData.Details.Remove(subDetail);
                    // Skips the remapping below for a removed row.
                    continue;
                }
                // Grid rows are marked usedtype 1, and their ids are copied into the columns the
                // server reads: mtypeid to ptypeid, dtypeid to projectid, gtypeid to custom1, and
                // orec as text to custom2.
                subDetail.btypeid = newBillData.btypeid;
                // Usedtype 1 marks a grid detail row.
                subDetail.usedtype = 1;
                // Group id is always 0 on these rows.
                subDetail.groupId = 0;
                // The project id is copied into ptypeid.
                subDetail.ptypeid = subDetail.mtypeid;
                // The department id is copied into projectid.
                subDetail.projectid = subDetail.dtypeid;
                // The gtypeid is carried in custom1.
                subDetail.custom1 = subDetail.gtypeid;
                // The order number is carried as text in custom2.
                subDetail.custom2 = subDetail.orec.ToString();
                // Each detail gets the header's source code.
                subDetail.sourcevchcode = BillSourceInfo.bsiVchCode;
                // Each detail gets the header's source type.
                subDetail.sourcevchtype = BillSourceInfo.bsiVchtype;
                // Draft saves reset the row order to 0.
                if (BillState == TBillState.Draft)
                    subDetail.dlyorder = 0;
            }
            //加入科目分摊金额
            if (!string.IsNullOrEmpty(Form.edtAccount.Value.ToString()) && Math.Abs(AppUtils.ToDouble(Form.edtAccountTotal.Text)) > 0.0000001)
            {
                // The account row is added only when an account is chosen and the amount's
                // absolute value exceeds 1e-7, so "0" or an empty amount adds nothing; it is
                // marked usedtype 2 and takes the header's salesperson, department and project.
                BillDetail detailAccount = new BillDetail();
                // The account row carries the chosen account id.
                detailAccount.atypeid = Form.edtAccount.Value.ToString();
                // It takes the header's salesperson.
                detailAccount.etypeid = Form.edtEType.Value.ToString();
                // It takes the header's department.
                detailAccount.projectid = Form.edtDType.Value.ToString();
                // It takes the header's project.
                detailAccount.mtypeid = Form.edtMType.Value.ToString();
                // Its amount comes from the amount box.
                detailAccount.total = Func.ToTotal(Form.edtAccountTotal.Text);
                // Usedtype 2 marks the account row.
                detailAccount.usedtype = 2;
                // Its row order is always 0.
                detailAccount.dlyorder = 0;
                // Its group id is always 0.
                detailAccount.groupId = 0;
                // It carries the same source code as the header and details.
                detailAccount.sourcevchcode = BillSourceInfo.bsiVchCode;
                // It carries the same source type as well.
                detailAccount.sourcevchtype = BillSourceInfo.bsiVchtype;
                // Appended after the grid rows.
                newBillData.Details.Add(detailAccount);
            }
            // Returns the reshaped data for FormatBillXml to build from.
            return newBillData;
        }

        #endregion
        #region 一级列表选择处理 ==需要强制转换成 SelectorColumn 类型

        /// <summary>
        /// 在单据单据明细处理筛选器中的列之前产生
        /// </summary>
        public override void DoMainGridSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // A grid selector is built for the owning grid and bill, and counterpart selection is
            // delegated to it.
            BillExpenseWipeOutGridSelector xwGridSelector = new BillExpenseWipeOutGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills);
            
            // Delegates counterpart-column selection to the grid selector.
            xwGridSelector.DoOtypeColumnSelected(sender);
        }

        /// <summary>
        /// 选择器动作：单据明细对方类型参数处理
        /// </summary>
        public override void DoMainGridColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            // Assumes the sender is a selector column.
            SelectorColumn gridColumn = sender as SelectorColumn;
            // The grid's counterpart selector gets the same options as the header field, with
            // vchtype negated: 145 becomes -145.
            gridColumn.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.CloseRights, BaseSelectOption.KeyWard, BaseSelectOption.SelectLinkDataBase };
            // Negates the bill type, so 145 is passed as -145.
            gridColumn.SelectorPageParams["vchtype"] = -1 * FBills.vchtype;
            // The bill date is passed to the selector.
            gridColumn.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The filter is the typed text only when the user changed it; otherwise it is empty,
            // so the full list opens.
            gridColumn.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged == true ? e.Edit.Text : "";
        }

        #endregion

        /// <summary>
        /// 网格单元格编辑开始处理
        /// </summary>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // The base check runs first; the edit is then cancelled when ColumnCanModify rejects
            // this cell.
            base.DoCellBeginEdit(sender, e);
            // Casts the sender to the grid.
            XWGrid grid = (XWGrid)sender;
            string fieldName = e.Column.DataField;
            // The row data may be null, and ColumnCanModify handles that case.
            IHashObject data = e.RowData as IHashObject;
            // Cancels the edit when the cell may not be changed.
            if (ColumnCanModify(e.Column, e.RowIndex, data) == false)
            {
                // Setting Cancel stops the edit before it starts.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 判断当前单元格是否可编辑
        /// </summary>
        /// <param name="column"></param>
        /// <param name="rowIndex"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // Base rules come first. Past them, the counterpart column is always editable, and
            // every other column needs a gtypeid on the row: a row without gtypeid allows only
            // "ofullname".
            if (base.ColumnCanModify(column, rowIndex, data) == false)
                return false;
            // The switch is on the column's data field.
            string dataField = column.DataField;
            // Only "ofullname" is singled out below.
            switch (dataField)
            {
                // The counterpart column is always open once the base allows it.
                case "ofullname":
                    // Returns true for the counterpart column.
                    return true; //人为科目列 总能编辑
                // Every other column is tested below.
                default:
                    // A missing row or an empty gtypeid blocks every column except the
                    // counterpart.
                    if ((data == null || string.IsNullOrEmpty(data.GetValue<string>("gtypeid"))))
                        return false;
                    // Rows that pass fall through to the final return.
                    break;
            }
            // Reached only for rows that have a gtypeid.
            return true;
        }


        #region 列的选择


        /// <summary>
        /// Handles a change in a selector column and clears the fields linked to it when the column
        /// is emptied.
        /// </summary>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // The base handling runs first.
            base.DoSelectionColumnChange(sender, e);
            // isSelector marks a change made by the selector itself; it is consumed once here and
            // the handling is skipped.
            if (isSelector)
            {
                // Resets the flag so the next change is handled.
                isSelector = false;
                // Skips the clearing logic for that one change.
                return;
            }
            // Assumes the sender is a selector column in an XWGrid.
            SelectorColumn column = sender as SelectorColumn;
            // The owning grid is used to read and rewrite the selected row.
            XWGrid owningGrid = (XWGrid)column.OwningGrid;

            //若清空，则连接还有相关的信息都会清空
            switch (column.DataField)
            {
                // For the counterpart column, the row is reset when it has no order number, or
                // when it has one and the cell was emptied.
                case "ofullname": //科目
                    // Checks whether the row has a positive order number.
                    if (AppUtils.ToInt32(owningGrid.SelectedRowData.GetValue<string>("orec")) > 0)
                    {
                        // A numbered row is reset only when the cell was cleared.
                        if (string.IsNullOrEmpty(owningGrid.SelectedRowData.GetValue<string>(column.DataField)))
                            owningGrid.ModifySelectedRowData(null);
                    }
                    else
                        owningGrid.ModifySelectedRowData(null);
                    // Ends the counterpart case.
                    break;
                // Department code and name share one rule.
                case "dusercode": //部门编码
                // The department name column shares the same rule.
                case "dfullname": //部门名称
                    {
                        //连带清空
                        if (!string.IsNullOrEmpty(owningGrid.SelectedRowData.GetValue<string>("dtypeid")))
                        {
                            // When a set department's cell is emptied, its id, code, name, pinyin
                            // and comment are all blanked so that no orphaned id is left.
                            if (string.IsNullOrEmpty(owningGrid.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                // The selected row is edited in place.
                                IHashObject rowData = owningGrid.SelectedRowData;
                                // Blanks the department id.
                                rowData["dtypeid"] = "";
                                // Blanks the department code.
                                rowData["dusercode"] = "";
                                // Blanks the department name.
                                rowData["dfullname"] = "";
                                // Blanks the department pinyin.
                                rowData["dnamepy"] = "";
                                // Blanks the department comment.
                                rowData["dcomment"] = "";
                                // Writes the blanked row back to the grid.
                                owningGrid.ModifySelectedRowData(rowData);
                            }
                        }
                    }
                    // Ends the department case.
                    break;
                // Project code and name share one rule.
                case "musercode": //项目编码
                // The project name column shares the same rule.
                case "mfullname": //项目名称
                    {
                        //连带清空
                        if (!string.IsNullOrEmpty(owningGrid.SelectedRowData.GetValue<string>("mtypeid")))
                        {
                            // The same cascade as the department, for the project's five fields.
                            if (string.IsNullOrEmpty(owningGrid.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                // The selected row is edited in place.
                                IHashObject rowData = owningGrid.SelectedRowData;
                                // Blanks the project id.
                                rowData["mtypeid"] = "";
                                // Blanks the project code.
                                rowData["musercode"] = "";
                                // Blanks the project name.
                                rowData["mfullname"] = "";
                                // Blanks the project pinyin.
                                rowData["mnamepy"] = "";
                                // Blanks the project comment.
                                rowData["mcomment"] = "";
                                // Writes the blanked row back to the grid.
                                owningGrid.ModifySelectedRowData(rowData);
                            }
                        }
                    }
                    // Ends the project case.
                    break;
                // Clearing this name blanks its paired id, ftypeid.
                case "ct1fullname":
                    {
                        //连帯清空
                        if (!string.IsNullOrEmpty(owningGrid.SelectedRowData.GetValue<string>("ftypeid")))
                        {
                            // Blanks the id only when the name cell was emptied.
                            if (string.IsNullOrEmpty(owningGrid.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                // The selected row is edited in place.
                                IHashObject rowData = owningGrid.SelectedRowData;
                                // Blanks the paired id.
                                rowData["ftypeid"] = "";
                                // Blanks the name.
                                rowData["ct1fullname"] = "";
                                // Writes the blanked row back to the grid.
                                owningGrid.ModifySelectedRowData(rowData);
                            }
                        }
                    }
                    // Ends this case.
                    break;
                // Clearing this name blanks its paired id, stypeid.
                case "ct2fullname":
                    {
                        //连帯清空
                        if (!string.IsNullOrEmpty(owningGrid.SelectedRowData.GetValue<string>("stypeid")))
                        {
                            // Blanks the id only when the name cell was emptied.
                            if (string.IsNullOrEmpty(owningGrid.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                // The selected row is edited in place.
                                IHashObject rowData = owningGrid.SelectedRowData;
                                // Blanks the paired id.
                                rowData["stypeid"] = "";
                                // Blanks the name.
                                rowData["ct2fullname"] = "";
                                // Writes the blanked row back to the grid.
                                owningGrid.ModifySelectedRowData(rowData);
                            }
                        }
                    }
                    // Ends the last case; other columns need no clearing.
                    break;
            }
        }

        #endregion

        #region 自定义方法

        /// <summary>
        /// 科目金额回车处理
        /// </summary>
        internal void AccountTotalKeyDown(object sender, KeyEventArgs e)
        {
            // Reacts only to Enter.
            if (e.Key == Key.Enter)
            {
                // In browse mode the amount is left as it is.
                if (BillModifyState != TBillModifyState.OnBrowse)
                {
                    // Fills the remainder: the footer balance minus the grid sum, clamped to the
                    // box's range. For example, a balance of 1000 and a grid sum of 300 give 700.
                    double total = Func.ToTotal(Form.lbBalanceTotal.Text) - SumTotal;
                    // Caps the value at the box's maximum.
                    total = total > Func.ToTotal(Form.edtAccountTotal.MaxValue) ? Func.ToTotal(Form.edtAccountTotal.MaxValue) : total;
                    // Raises the value to the box's minimum if it falls below.
                    total = total < Func.ToTotal(Form.edtAccountTotal.MinValue) ? Func.ToTotal(Form.edtAccountTotal.MinValue) : total;
                    // The decimal cast keeps the text free of binary floating-point formatting.
                    Form.edtAccountTotal.Text = ((decimal)total).ToString();
                }
            }
        }


        /// <summary>
        /// 载入其他单据按钮方法
        /// </summary>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            // When no salesperson is set, the query uses the fixed code written below as its
            // ETypeId.
            TBasicParams param = new TBasicParams()
            {
                ETypeId = string.IsNullOrEmpty(Form.edtEType.Value.ToString()) ? "00000" : Form.edtEType.Value.ToString(),
                MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString()
            };
            // The query conditions are built from these parameters.
            ReportQueryCondition query = new ReportQueryCondition(param);
            // The query form is built from the expense query conditions.
            BaseQueryFormAction queryform = new BaseQueryFormAction(query.ExpenseCondGetQueryCond());
            // The query form is shown first; its Ok handler then opens a picker over type-144
            // bills, whose selection loads that bill from the server.
            queryform.Form.ShowModal();
            // This Ok handler opens the bill picker.
            queryform.Form.Ok += (sen, ee) =>
            {
                // The picker lists type-144 bills and is told this bill's type as the requesting
                // source.
                queryform.Form.PageParams["vchtype"] = 144; //传入待摊费用录入
                // This bill's type is passed as the source type.
                queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype; // 传入来源单据类型
                // The picker reuses the query form's page parameters.
                ExpenseBillByVchTypeAction childAction = new ExpenseBillByVchTypeAction();
                // Hands the query form's parameters to the picker.
                childAction.PageParams = queryform.Form.PageParams;
                // The picker's OnSelected handler loads the chosen bill.
                childAction.Form.ShowModal();
                // Fires when the user picks a bill.
                childAction.OnSelected += (result) =>
                {
                    //待摊费用录入
                    Service.LoadOtherBill(result.GetValue<int>("VchCode"), 144, (loadresult) =>
                    {
                        //加载表头数据
                        IList head = loadresult.GetValue<IList>("ndxData");
                        //加载表体数据
                        IList detail = loadresult.GetValue<IList>("otherData");

                        //保存来源单据的信息
                        BillSourceInfo.bsiVchCode = result.GetValue<int>("VchCode");
                        // The picked bill becomes the source, which SetButtonEnable and
                        // DisposeBillData read.
                        BillSourceInfo.bsiVchtype = 144;
                        //重置单据金额
                        Form.edtAccountTotal.Text = "";
                        //表头的加载
                        if (head.Count > 0)
                        {
                            //业务员
                            Form.edtEType.Value = (head[0] as HashObject).GetValue<string>("etypeid");
                            // Header fields are copied from the first header row; a missing row
                            // leaves them unchanged.
                            Form.edtEType.Text = (head[0] as HashObject).GetValue<string>("efullname");
                            // The department's id comes from the "projectid" column.
                            Form.edtDType.Value = (head[0] as HashObject).GetValue<string>("projectid");
                            // The department's display text.
                            Form.edtDType.Text = (head[0] as HashObject).GetValue<string>("dfullname");
                            // The summary is copied from the source.
                            Form.edtSummary.Text = (head[0] as HashObject).GetValue<string>("summary");
                            //科目
                            Form.edtAccount.Value = (head[0] as HashObject).GetValue<string>("atypeid");
                            // The source's account name is used as is.
                            Form.edtAccount.Text = (head[0] as HashObject).GetValue<string>("afullname");
                            //自定义字段
                            LoadUserDefineData(head[0] as HashObject);
                            //载入表尾数据
                            Form.lbBillTotal.Text = (head[0] as HashObject).GetValue<string>("sourcetotal");
                            // The footer totals come from the same header row.
                            Form.lbBalanceTotal.Text = (head[0] as HashObject).GetValue<string>("balancetotal");
                            // The apportioned total is copied too.
                            Form.lbBalanceedTotal.Text = (head[0] as HashObject).GetValue<string>("balancedtotal");
                        }
                        //表体的加载
                        if (detail.Count > 0)
                        {
                            //加载来源单据的对方类型和摘要
                            Form.edtOType.Value = (detail[0] as HashObject).GetValue<string>("atype");
                            // The counterpart comes from the first detail row: "atype" gives the
                            // id, "memo" the text, and "rec" the Tag that DisposeBillData turns
                            // into difatype.
                            Form.edtOType.Text = (detail[0] as HashObject).GetValue<string>("memo");
                            // The Tag holds the value read back as difatype on save.
                            Form.edtOType.Tag = (detail[0] as HashObject).GetValue<string>("rec");
                        }
                        //重设自由项
                        ResetBillFreedomField();

                        //设置按钮状态为打开单据的状态
                        BillModifyState = TBillModifyState.OnDraft;
                    });
                };
            };
        }
        #endregion

        #region 列选择器页面处理
        /// <summary>
        ///当列属的选择器被呈现时，会触发SelectorPageParams事件
        ///这时，你可以设置相关列的选择参数。通过下面的更改不同的数据集
        /// </summary>
        /// <param name="column">当前列</param>
        /// <param name="edit">单元格编辑器</param>
        /// <returns>返回页面参数给列选择器</returns>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            // Builds the page parameters for a grid column's selector; the column's own parameters
            // are reused and modified when present.
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // Falls back to a new hash when the column has none.
            IHashObject result = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();

            // The product columns get broader rights options while the row has no ptypeid yet, and
            // CloseRights only once one is set; SelectLinkSelf and Default are appended in both
            // cases.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                // No ptypeid yet, or no row at all.
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    result["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.CancelRights, BaseSelectOption.CloseRights, BaseSelectOption.AutoRights };
                else
                    result["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.CloseRights };
                (result["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.SelectLinkSelf);
                (result["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.Default);
            }
            else
                result["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.CloseRights };
            // Unlike DoMainGridColumnButtonClick, this passes the bill type positive.
            result["vchtype"] = FBills.vchtype;
            // The typed text is used as a filter only when the user changed it.
            result["filterStr"] = edit.IsTextChanged == true ? edit.Text : "";
            // Returns the parameters for the column's selector.
            return result;
        }
        #endregion 列选择器页面处理

        /// <summary>
        /// 窗体加载
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The type and the grid and menu references are set before the base load, so it sees
            // them.
            FBills.vchtype = 145;
            // The base uses this grid as the bill's main grid.
            billMainGrid = Form.MainGrid;
            // The base uses this menu entry to view the previous bill.
            menuViewPrevBill = Form.meViewPrevBill;
            // Runs the base load after these fields are in place.
            base.DoFormLoading(sender, e);
        }

        /// <summary>
        /// 判断当前行是否为空行
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            // A row counts as empty when it is missing or its order-number field is 0 or below,
            // the same test DisposeBillData uses to drop rows.
            IHashObject item = grid.GetRowData(nRow);
            // A missing row counts as empty.
            if (item == null)
                return true;
            else if (AppUtils.ToInt32(item.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.OrderNum].szDataBaseName)) <= 0)
                return true;
            // Any row with a positive order number counts as filled.
            return false;
        }

        /// <summary>
        /// 单行计算
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            //如果是不用计算的类型单据
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }

        /// <summary>
        /// 绘制单据界面布局框架
        /// </summary>
        /// <returns></returns>
        protected override BillExpenseWipeOutForm CreateForm()
        {
            // Loads the form layout from the gaml resource.
            return GamlReader.LoadForm<BillExpenseWipeOutForm>("CAManage/Bills/BillExpenseWipeOut.gaml");
        }


        /// <summary>
        /// Explicit interface implementation that forwards to the base's bills.
        /// </summary>
        TBills BillFillFuncs.GetBills()
        {
            // Forwards to the base class.
            return base.GetBills();
        }
    }
}
