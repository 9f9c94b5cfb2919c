/*
 * Drives an editing form for a bill whose account selectors accept only property-type subjects. It
 * loads the form layout and binds header edits to bill title properties. Saved data is turned into
 * form values, and form values are turned back into BillData for saving. Toolbar buttons and grid
 * menu items are enabled from the modify state, the bill state and the user's permissions. Most
 * methods override BillParentAction hooks, call the base version first and then apply settings for
 * this bill. A grid row must have an account before its other columns can be edited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

using Carpa;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Carpa.Collections;

using CommonClient.Bills;
using IndustryTradeServer.CAManage.Bills.Proxy;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;

using ClientCommonLibrary.Common;

namespace IndustryTradeClient.CAManage.Bills
{
    /// <summary>
    /// V2012转账单
    /// </summary>
    public class BillMoneyChangeAction : BillParentAction<BillMoneyChangeForm, BillMoneyChangeServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        public BillMoneyChangeAction(BillMoneyChangeForm form)
            : base(form)
        {
        }

        public BillMoneyChangeAction()
        {
        }

        protected override BillMoneyChangeForm CreateForm()
        {
            // The layout is read from the gaml resource at this relative path and typed as
            // BillMoneyChangeForm.
            return GamlReader.LoadForm<BillMoneyChangeForm>("CAManage/Bills/BillMoneyChange.gaml");
        }

        #region 初始化方法
        public override void Initialize()
        {
            // The bill type is assigned before base.Initialize so that base initialisation, and
            // the title lookup below, both read this type.
            FBills.vchtype = 77;
            base.Initialize();

            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            this.Form.LbTitle.Text = this.Form.Title;
            this.Form.LbTitle.Tag = TLabelWordColor.Blue;
            this.BillModifyState = TBillModifyState.Init;
            // Limits the header account selector to property subjects; SelectorPageParams applies
            // the same Mode to grid selector columns.
            this.Form.edtAccount.SelectorPageParams["Mode"] = TCMSubjectType.Property;//只识别资产类科目

            this.CreateBillIntfCommonMenu(this.Form.pmIntfBillMenu, this.Form.btnIntfCommon);
            this.ProcessBillOpenType();
        }

        protected override void ClearBillData()
        {
            base.ClearBillData();
        }

        protected override void SetBillClass()
        {
            base.SetBillClass();

            // The XML builder created here is the FBillXml that FormatBillXml fills in before a
            // save. The checker receives both the bill and the form.
            FBillXml = new CommonClient.Bills.BillsXml.CAManage.BillMoneyChangeXml(FBills.vchtype);
            FBillChecker = new BillCheck.BillMoneyChangeChecker(FBills, Form);
        }

        protected override void SetControlRelation()
        {
            base.SetControlRelation();

            // Fills the shared control fields with this form's controls. They are assigned after
            // base.SetControlRelation, so these values replace anything the base set.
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
            base.SetButtonEnable();

            // && binds tighter than ||, so New alone enables Save in any bill state, while Update
            // also needs Blank, Posted or Verified. Example: Update on a Normal bill gives false.
            // The permission check is added later, at the end of this method.
            Form.btnSave.MainBtnEnable = ((BillModifyState == TBillModifyState.New) ||
                                          (BillModifyState == TBillModifyState.Update) && ((BillState == TBillState.Blank || BillState == TBillState.Posted) || BillState == TBillState.Verified));
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            Form.btnCancel.IsEnabled = (BillModifyState == TBillModifyState.Update || BillModifyState == TBillModifyState.New);

            if (BillUseAuditing)
            {
                // This reads the save menu state before the save permission is applied. It reduces
                // to: enabled when Save is enabled, or when the state is Blank, Verified, Examined
                // or Posted. Example: browsing a Normal bill leaves draft save disabled.
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled && BillState != TBillState.Blank && BillState != TBillState.Verified && BillState != TBillState.Examined)) || (BillState == TBillState.Posted);
                // Modify is built in three passes. Posted needs the 反过帐 power and Blank needs the
                // 凭证流程单据修改 power. Modify is then cleared while editing (Cancel enabled) or in an
                // end state. Finally it stays only for Posted or Blank bills in Browse.
                Form.btnModify.IsEnabled = (BillState == TBillState.Posted && PowerDetail.Detail[FuncDetailPowers.反过帐])
                        || (BillState == TBillState.Blank && PowerDetail.Detail[FuncDetailPowers.凭证流程单据修改]);
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && ((BillState == TBillState.Posted || BillState == TBillState.Blank) && BillModifyState == TBillModifyState.Browse);

                if (this.BillState == TBillState.Verified) { Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod; }
            }
            else
            {
                // Without auditing, this reduces to: enabled when the state is Blank, or Verified,
                // or when Save is enabled and the state is not Examined.
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled || BillState == TBillState.Examined) && BillState != TBillState.Blank) || BillState == TBillState.Verified;
                // Unlike the auditing branch, the final pass below keeps only Verified or Blank
                // bills in Browse. A Posted bill therefore loses Modify here even with the 反过帐
                // power.
                Form.btnModify.IsEnabled = ((BillState == TBillState.Posted || BillState == TBillState.Verified) && PowerDetail.Detail[FuncDetailPowers.反过帐]) || BillState == TBillState.Blank && PowerDetail.Detail[FuncDetailPowers.凭证流程单据修改];
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.反过帐] || PowerDetail.Detail[FuncDetailPowers.凭证流程单据修改]) && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.Verified || BillState == TBillState.Blank) && BillModifyState == TBillModifyState.Browse;

                // A Verified bill additionally cannot be modified once isEndPeriod is set.
                if (this.BillState == TBillState.Verified) { Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod; }
            }

            // The save permission is applied only after all the state logic. The save menu item is
            // synced again, because the draft-save rules above used the value it had before this
            // check.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.单据保存];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;

            // Delete requires that no edit is in progress (Cancel disabled), a state in the listed
            // set, and the delete permission.
            Form.btnDelete.IsEnabled = (!Form.btnCancel.IsEnabled && ExtendFuc.In(BillState, TBillState.Posted, TBillState.Blank, TBillState.Examined, TBillState.Verified, TBillState.Written)) && (PowerDetail.Detail[FuncDetailPowers.单据作废删除]);

            // Printing needs the print power and a bill that has left the Init and None modify
            // states.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.打印] && BillModifyState != TBillModifyState.Init && BillModifyState != TBillModifyState.None && PowerDetail.Detail[FuncDetailPowers.打印];

            // Viewing the voucher is allowed only while browsing a bill in one of the listed
            // states.
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.单据编辑查看凭证] && BillModifyState == TBillModifyState.Browse && ((BillState == TBillState.Verified || BillState == TBillState.Normal || BillState == TBillState.Cancel || BillState == TBillState.PartChargedoff) || BillState == TBillState.Chargedoff);

            if (BillUseAuditing)
            {
                // 使用审核流程机制进行审核
                Form.btnAuditing.IsVisible = true;
                // Audit is possible only while browsing a Posted or Examined bill that is not in
                // an end state; the menu item mirrors the main button.
                Form.btnAuditing.IsEnabled = true;
                Form.btnAuditing.MainBtnEnable = (BillModifyState == TBillModifyState.Browse)
                                              && (BillState == TBillState.Posted || BillState == TBillState.Examined)
                                              && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Unaudit applies to Verified or Examined bills, and re-audit to Posted, Verified
                // or Examined bills, in each case only while browsing.
                Form.meUnAuditBill.IsEnabled = (BillModifyState == TBillModifyState.Browse)
                                                && (BillState == TBillState.Verified || BillState == TBillState.Examined)
                                                && !FBills.isEndState;
                Form.meReAuditBill.IsEnabled = (BillModifyState == TBillModifyState.Browse)
                                                && ExtendFuc.In(BillState, TBillState.Posted, TBillState.Verified, TBillState.Examined)
                                                && !FBills.isEndState;
            }
            else
            {
                // The button is hidden here, but its IsEnabled is still adjusted at the end of the
                // method.
                Form.btnAuditing.IsVisible = false;
            }

            // These last-year and rejected checks run last, so they override every earlier result
            // and nothing later re-enables these controls.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }

        protected override void IniSetControl()
        {
            base.IniSetControl();

            // Stores this form's block for user-defined fields in the shared field.
            userDefinedBlock = Form.blkUserDefined;

            // Pairs each header title property with its editor. User-defined slots 1 to 16 map
            // one-to-one to edtUserDefined01 to edtUserDefined16, the same pairs whose labels
            // SetBillTitle sets.
            FBills.BillTitles[TBillTitleProperty.tpDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.tpNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.tpdType].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.tpeType].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.tpCustom1].Controls = Form.edtCustom1;
            FBills.BillTitles[TBillTitleProperty.tpSummary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.tpSubject].Controls = Form.edtAccount;

            FBills.BillTitles[TBillTitleProperty.tpUserDefined1].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined2].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined3].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined4].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined5].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined6].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined7].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined8].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined9].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined16].Controls = Form.edtUserDefined16;
        }

        protected override void SetImageButton()
        {
            base.SetImageButton();

            // The top image button panel goes into the user-defined panel when one exists, and
            // otherwise into hbImgBtn1.
            if (userDefinedPanel != null)
            {
                userDefinedPanel.Items.Add(topImageBtnPanel);
            }
            else
            {
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
            }
        }

        protected override void SetBillTitle()
        {
            base.SetBillTitle();

            // Each user-defined editor's label comes from displayName in its title setting.
            Form.edtUserDefined01.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined1].displayName;
            Form.edtUserDefined02.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined2].displayName;
            Form.edtUserDefined03.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined3].displayName;
            Form.edtUserDefined04.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined4].displayName;
            Form.edtUserDefined05.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined5].displayName;
            Form.edtUserDefined06.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined6].displayName;
            Form.edtUserDefined07.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined7].displayName;
            Form.edtUserDefined08.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined8].displayName;
            Form.edtUserDefined09.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined9].displayName;
            Form.edtUserDefined10.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined10].displayName;
            Form.edtUserDefined11.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined11].displayName;
            Form.edtUserDefined12.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined12].displayName;
            Form.edtUserDefined13.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined13].displayName;
            Form.edtUserDefined14.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined14].displayName;
            Form.edtUserDefined15.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined15].displayName;
            Form.edtUserDefined16.Label = this.FBills.BillTitles[TBillTitleProperty.tpUserDefined16].displayName;
        }

        /// <summary>
        /// 设置弹出菜单和相应的处理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Adds six items in two groups: row insert and delete, then column fill and clear.
            // BeginGroup on the first and fourth items starts each group. The Tag values are what
            // DoMainGridPopopMenuLoaded switches on to set each item's state.
            MenuItem item = new MenuItem();
            item.Text = "前插一行";
            item.Tag = TBillPopupItem.pmAddOneRowUp;
            item.BeginGroup = true;
            item.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "后插一行";
            item.Tag = TBillPopupItem.pmAddOneRowDown;
            item.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.pmDeleteOneRow;
            item.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "整列填充";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.pmFillAllRow;
            item.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.pmFillEmptyRow;
            item.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.pmClearAllRow;
            item.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(item);
        }

        /// <summary>
        /// 对表格弹出菜单初始化时进行处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            // Items whose Tag is not a TBillPopupItem, and the cases that only break, keep
            // whatever state the base method gave them.
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (item.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)item.Tag)
                    {
                        case TBillPopupItem.pmClearToBlankRow:
                            break;
                        case TBillPopupItem.pmSelectGoods:
                            break;
                        case TBillPopupItem.pmModify:
                            break;
                        case TBillPopupItem.pmSave_pmCancelModify:
                            break;
                        case TBillPopupItem.pmAddOneRowUp:
                        case TBillPopupItem.pmAddOneRowDown:
                        case TBillPopupItem.pmDeleteOneRow:
                            // Inserting or deleting rows is blocked while browsing.
                            item.IsEnabled = !(BillModifyState == TBillModifyState.Browse);
                            break;
                        case TBillPopupItem.pmFillAllRow:
                        case TBillPopupItem.pmFillEmptyRow:
                        case TBillPopupItem.pmClearAllRow:
                            // Fill and clear items are first reset to visible and enabled, so
                            // their final state depends only on the current focused column and
                            // modify state. They are hidden when that column is read-only, basic
                            // or excluded by AllHideFillColumn, or when browsing.
                            item.IsVisible = true;
                            item.IsEnabled = true;

                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.Browse
                                || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn)
                                || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                item.IsVisible = false;
                                item.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }


        #endregion

        #region 帐单相关方法
        /// <summary>
        /// 读取单据数据并加载到界面
        /// </summary>
        /// <param name="billData"></param>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);

            // The header values come from the first row of the ndxData list, so loading requires
            // that list to hold at least one row.
            IHashObject ndxData = billData.GetValue<System.Collections.IList>("ndxData")[0] as HashObject;
            Form.edtBillDate.Text = ndxData.GetValue<string>("date");
            Form.edtBillNumber.Text = ndxData.GetValue<string>("number");
            // The id is kept only when a full name is present, so an id without a name leaves the
            // selector empty. The project id on the next lines is handled the same way.
            Form.edtEType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("efullname")) ? "" : ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("dfullname")) ? "" : ndxData.GetValue<string>("projectid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            Form.edtCustom1.Text = ndxData.GetValue<string>("notecode");
            LoadUserDefineData(ndxData);
            // inputno is kept so that DisposeBillData can send it back when an existing bill is
            // saved again.
            FBills.inputno = ndxData.GetValue<string>("inputno");

            // The timestamp captured here is what FormatBillXml sends for any bill that is not
            // Blank.
            BillOldBillInfo.obDate = ndxData.GetValue<string>("date");
            BillOldBillInfo.obNumber = ndxData.GetValue<string>("number");
            BillOldBillInfo.obInputName = ndxData.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = ndxData.GetValue<int>("timestamp");

            AuditLeveal = ndxData.GetValue<int>("auditleveal");
            // The draft flag sets the bill state, which drives SetButtonEnable. The same flag is
            // passed to AfterLoadBill once everything else is loaded.
            ReSetBillState(ndxData.GetValue<int>("draft"));

            System.Collections.IList details = billData.GetValue<System.Collections.IList>("details");
            Form.MainGrid.Refresh(details);

            System.Collections.IList detailsfoot = billData.GetValue<System.Collections.IList>("detailsfoot");
            // The header account comes from the first detailsfoot row when one exists; otherwise
            // this method leaves the account edit unchanged.
            if (detailsfoot != null && detailsfoot.Count > 0)
            {
                Form.edtAccount.Value = (detailsfoot[0] as HashObject).GetValue<string>("atypeid");
                Form.edtAccount.Text = (detailsfoot[0] as HashObject).GetValue<string>("afullname");
            }

            AfterLoadBill(ndxData.GetValue<int>("draft"));
        }

        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);

            // Blank bills send timestamp 0. Every other state sends the timestamp read in
            // LoadBillData.
            FBillXml.BillState = BillState;
            if (BillState != TBillState.Blank)
            {
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            }
            else
            {
                FBillXml.TimeStamp = 0;
            }

            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }


        protected override BillData DisposeBillData(BillData billData)
        {
            BillData data = base.DisposeBillData(billData);
            // The accounting period is the month number of the bill date; a bill dated in March
            // gets period 3.
            data.period = data.billdate.Month;
            // Only bills that are already saved keep their stored inputno. New, UnSaved and Blank
            // bills do not.
            if (BillState != TBillState.New && BillState != TBillState.UnSaved && BillState != TBillState.Blank)
            {
                data.inputno = FBills.inputno;
            }
            data.total = SumTotal;
            data.attach = 1;
            data.notecode = Form.edtCustom1.Text;
            // Each grid row takes the header btypeid and is marked usedtype 1 in group 0. Blank
            // bills also reset the row order to 0.
            foreach (BillDetail detail in billData.Details)
            {
                detail.btypeid = data.btypeid;
                detail.usedtype = 1;
                detail.groupId = 0;
                if (BillState == TBillState.Blank)
                    detail.dlyorder = 0;
            }

            // One extra row with usedtype 2 is appended after the grid rows. It carries the header
            // account, project and mtype, and the same SumTotal as the bill. Calling ToString on
            // each Value requires all three edits to hold a value.
            BillDetail detailAll;
            detailAll = new BillDetail();

            detailAll.atypeid = Form.edtAccount.Value.ToString();
            detailAll.projectid = Form.edtDType.Value.ToString();
            detailAll.mtypeid = Form.edtMType.Value.ToString();
            detailAll.total = SumTotal;
            detailAll.usedtype = 2;
            detailAll.dlyorder = 0;
            detailAll.groupId = 0;
            data.Details.Add(detailAll);

            return data;
        }

        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);

            XWGrid grid = (XWGrid)sender;
            string dataField = e.Column.DataField;
            IHashObject data = (IHashObject)e.RowData;

            // Editing is cancelled whenever ColumnCanModify refuses the cell.
            if (!ColumnCanModify(e.Column, e.RowIndex, data))
                e.Cancel = true;
        }

        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;
            // The account code and name columns stay editable whenever the base allows it. Every
            // other column also needs a non-empty atypeid on the row. Example: on a fresh empty
            // row only those two account columns can be edited.
            var filed = column.DataField;
            switch (filed)
            {
                case "ausercode":
                case "afullname":break;
                default:
                    if (data == null || String.IsNullOrEmpty(data.GetValue<string>("atypeid")))
                        return false;
                    break;
            }     
            return true;
        }

        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            // isSelector works as a one-shot flag: the first change after it is set only clears
            // it, and nothing else runs.
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = column.OwningGrid as XWGrid;
            switch (column.DataField)
            {
                case "ausercode":
                case "afullname":
                    // After an account change, rows whose account has the acheckmtype flag set
                    // take the header's mtype. All other rows have their mtype id and name
                    // cleared.
                    if (grid.SelectedRowData.GetValue<bool>("acheckmtype", false))
                    {
                        grid.SelectedRowData["mtypeid"] = Form.edtMType.Value;
                        grid.SelectedRowData["mfullname"] = Form.edtMType.Text;
                    }
                    else
                    {
                        grid.SelectedRowData["mtypeid"] = "";
                        grid.SelectedRowData["mfullname"] = "";
                    }
                
                    // When the row still has an account id but its code or name text was emptied,
                    // ModifySelectedRowData is called with null.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("atypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    break;
                case "musercode":
                case "mfullname":
                    // Clearing the text of an mtype column blanks all five mtype fields together
                    // and writes the row back.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("mtypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject data = grid.SelectedRowData;
                            data["mtypeid"] = "";
                            data["musercode"] = "";
                            data["mfullname"] = "";
                            data["mnamepy"] = "";
                            data["mcomment"] = "";
                            grid.ModifySelectedRowData(data);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject selectedRowData = Form.MainGrid.SelectedRowData;
            // The column's own parameter object is reused when it exists, so the options written
            // below are stored on that object.
            IHashObject selectorPageParams = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            // Project columns on a row with no project get None, LeafNodes and
            // DirectUnBanlanceProject. Once a project is chosen they get only LeafNodes. Both
            // cases then add CheckProject and CashProject. All other columns get LeafNodes alone.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (selectedRowData == null || String.IsNullOrEmpty(selectedRowData.GetValue<string>("ptypeid")))
                    selectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.None, BaseSelectOption.LeafNodes, BaseSelectOption.DirectUnBanlanceProject };
                else
                    selectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.LeafNodes };
                (selectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.CheckProject);
                (selectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.CashProject);
            }
            else
                selectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.LeafNodes };
            selectorPageParams["vchtype"] = FBills.vchtype;
            // The typed text is passed as the filter only when the user changed it; otherwise the
            // filter is empty.
            selectorPageParams["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            selectorPageParams["Mode"] = TCMSubjectType.Property;//只识别资产类科目
            return selectorPageParams;
        }
        #endregion

        #region 表格相关方法

        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The bill type is set here as well, again ahead of the base call, along with the grid
            // the base code works on.
            FBills.vchtype = 77;
            billMainGrid = Form.MainGrid;
            base.DoFormLoading(sender, e);
        }

        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject data = grid.GetRowData(nRow);
            // A row counts as empty when it has no data, or when the field named by the SKU-code
            // main field is empty in that row.
            return (data == null || String.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.tbcnSKUCode].szDataBaseName)));
        }

        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Bill types listed in AllNoCalcVchTypes use the non-calculating grid routine; all
            // other types use BillCalc.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }

        #endregion
    }
}
