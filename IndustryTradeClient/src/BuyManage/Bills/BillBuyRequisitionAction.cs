/*
 * Drives the purchase requisition bill form. It loads the form layout, binds header and custom
 * fields to their editors, and decides which buttons and menu items are usable from the edit
 * state, the bill state and the user's powers. It also moves bill data between the server, the
 * detail grid and the saved form. Loading fills the header editors and the grid from the server's
 * ndxData and details lists. Saving runs DisposeBillData to turn each detail line into base units
 * and rounded amounts before FormatBillXml builds the XML. BillState, BillModifyState and the
 * BillOldBillInfo values set during loading are read by SetButtonEnable and by the grid and button
 * handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using IndustryTradeClient.BuyManage.Bills.BillSelector;
using IndustryTradeClient.BuyManage.Bills.BillCheck;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.BuyManage;
using CommonClient.Selector;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Bills
{
    //采购请购单动作类
    public class BillBuyRequisitionAction : BillParentAction<BillBuyRequisitionForm, BillBuyRequisitionServiceProxy>,
                                        ColumnSelectorPageParams,
                                        BillFillFuncs
    {
        public BillBuyRequisitionAction(BillBuyRequisitionForm form)
            : base(form)
        {
        }

        public BillBuyRequisitionAction()
        {
        }

        protected override BillBuyRequisitionForm CreateForm()
        {
            // The form is built from the GAML layout at this path rather than in code, so every
            // control name used below must exist in that layout.
            return GamlReader.LoadForm<BillBuyRequisitionForm>("BuyManage/Bills/BillBuyRequisition.gaml");
        }

        //初始化FORM设置
        public override void Initialize()
        {
            // The requisition type is already in FBills.vchtype when base.Initialize runs and when
            // GetBillName is called below, so both see this bill type.
            FBills.vchtype = (int)TVchType.BuyRequisition;
            base.Initialize();
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.Blue;
            // The form starts in the New edit state; the common interface menu, the open-type
            // handling and the self-copy that follow all run after this state is set.
            BillModifyState = TBillModifyState.New;
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            ProcessBillOpenType();
            AutoCopySelf();
        }

        protected override void ClearBillData()
        {
            base.ClearBillData();
        }

        protected override void SetBillClass()
        {
            base.SetBillClass();
            // The XML builder and the checker are created for the current vchtype and receive
            // FBills and Form, so FBills.vchtype must already hold the requisition type here.
            FBillXml = new BillBuyRequisitionXml(FBills.vchtype);
            FBillChecker = new BillCheck.BillBuyRequisitionChecker(FBills, Form);
        }

        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            // These shared fields point at this form's controls, so common code that reads the
            // bill number, date, audit image, auditor label, print count or pop-tip check box
            // works against this form.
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
            // Because && binds tighter than ||, Save is enabled for any UnSave bill, but for a
            // Modified bill only in Draft, UnAudited or Audited state. For example, a Modified
            // bill in Rejected state leaves Save disabled. The SAVE power is applied further down.
            Form.btnSave.MainBtnEnable =BillModifyState == TBillModifyState.UnSave || BillModifyState == TBillModifyState.Modified &&
                    (BillState == TBillState.Draft || BillState == TBillState.UnAudited || BillState == TBillState.Audited);
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Cancel is enabled only while there are edits to discard, and its visibility follows,
            // so it disappears instead of being greyed out.
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.Modified || BillModifyState == TBillModifyState.UnSave;
            Form.btnCancel.IsVisible = Form.btnCancel.IsEnabled;
         
            if(BillUseAuditing)
            {
                // With auditing on, Save-to-draft stays usable for any savable bill and also for
                // these saved states, including Rejected and ForcedClosed.
                Form.meSaveToDraft.IsEnabled = Form.meSaveBill.IsEnabled || 
                    BillState.In(TBillState.Draft, TBillState.Audited, TBillState.Rejected, TBillState.UnAudited, TBillState.CheckPersonOut,TBillState.ForcedClosed);
                // Modify is narrowed in three passes. First the power check: UnAudited needs ADD
                // and Draft needs EDIT. Then Cancel must be off and the bill must not be in end
                // state. Finally only an UnAudited or Draft bill in NotModified state qualifies.
                Form.btnModify.IsEnabled = (BillState == TBillState.UnAudited && PowerDetail.Detail[FuncDetailPowers.ADD]) || (BillState == TBillState.Draft && PowerDetail.Detail[FuncDetailPowers.EDIT]);
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (!FBills.isEndState);
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.UnAudited || BillState == TBillState.Draft) && BillModifyState == TBillModifyState.NotModified;
                
            }
            else
            {
                // Without auditing, a Rejected bill cannot reach Save-to-draft through the Save
                // path. The Modify rules below accept Audited bills where the auditing branch
                // accepted UnAudited ones.
                Form.meSaveToDraft.IsEnabled = (Form.meSaveBill.IsEnabled && BillState != TBillState.Rejected) || BillState.In(TBillState.Draft, TBillState.Audited, TBillState.CheckPersonOut, TBillState.ForcedClosed);
                Form.btnModify.IsEnabled = (BillState.In(TBillState.UnAudited,TBillState.Audited) && PowerDetail.Detail[FuncDetailPowers.ADD]) || (BillState == TBillState.Draft && PowerDetail.Detail[FuncDetailPowers.EDIT]);
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.ADD] || PowerDetail.Detail[FuncDetailPowers.EDIT]) && (!FBills.isEndState);
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.Audited || BillState == TBillState.Draft) && BillModifyState == TBillModifyState.NotModified;
            }
            // The SAVE power is applied after both branches, so it overrides the state-based
            // result, and the menu entry mirrors the button.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.SAVE];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;

            // Delete needs Cancel to be off, one of these saved states and the DELETE power;
            // ForcedClosed is not in the list, so a force-closed bill cannot be deleted.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && BillState.In(TBillState.UnAudited, TBillState.Draft, TBillState.Rejected, TBillState.Audited, TBillState.CheckPersonOut)
                  && PowerDetail.Detail[FuncDetailPowers.DELETE];
            // Printing needs a bill that has been loaded or saved, so New and Blank forms cannot
            // print.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.PRINT] && BillModifyState != TBillModifyState.New
                && BillModifyState != TBillModifyState.Blank;
            // Building an order is allowed only from an Audited bill without unsaved edits.
            Form.btnBuildBill.IsEnabled = (BillState == TBillState.Audited) &&
                BillModifyState == TBillModifyState.NotModified && BillState == TBillState.Audited;

            // The same menu item both stops and resumes execution (SetBillState sets its text), so
            // it is enabled for Audited and ForcedClosed bills alike, given the BILLFINISH power.
            Form.meForceClose.IsEnabled = PowerDetail.Detail[FuncDetailPowers.BILLFINISH] &&
                (BillState == TBillState.Audited || BillState == TBillState.ForcedClosed) && (!FBills.isEndState) &&
                BillModifyState == TBillModifyState.NotModified;
            if (BillUseAuditing)
            {
                // The audit button itself stays visible and enabled; only its main part follows
                // the state, enabled for NotModified bills that are UnAudited or Rejected and not
                // in end state.
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                Form.btnAuditing.MainBtnEnable = BillModifyState==TBillModifyState.NotModified&& 
                    (BillState==TBillState.UnAudited|| BillState == TBillState.Rejected)&&( !FBills.isEndState);
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Unaudit applies to Audited or Rejected bills, and re-audit to UnAudited, Audited
                // or Rejected ones, each only without pending edits and outside end state.
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.NotModified
                    && (BillState == TBillState.Audited || BillState == TBillState.Rejected)
                    && (!FBills.isEndState);

                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.NotModified && BillState.In(TBillState.UnAudited, TBillState.Audited, TBillState.Rejected)
                    && (!FBills.isEndState);

            }
            else
            {
                // Without auditing the audit button is hidden, and its menu items are not set in
                // this method.
                Form.btnAuditing.IsVisible = false;
            }
            // A saved bill whose loaded period is 0 cannot be modified, unaudited or re-audited;
            // drafts are exempt. obPeriod comes from the period field read in LoadBillData.
            if (BillOldBillInfo.obPeriod == 0 && BillState != TBillState.Draft)
            {
                Form.btnModify.IsEnabled = false;
                Form.meUnAuditBill.IsEnabled = false;
                Form.meReAuditBill.IsEnabled = false;
            }
            // These gates run after every other rule. A last-year bill can never be modified, and
            // the last-year or rejected flags block the audit actions whatever the earlier checks
            // decided.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear&&!FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }

        protected override void IniSetControl()
        {
            
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;
            // Binds each header property to its editor so shared code can reach header values
            // through FBills.BillTitles. The pairings stand as written: edeptid and eemployeeid go
            // to the second department and employee editors, and eprojectid goes to edtDType.
            FBills.BillTitles[TBillTitleProperty.billdate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.number].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.edeptid].Controls = Form.edtDType2;
            FBills.BillTitles[TBillTitleProperty.eemployeeid].Controls = Form.edtEType2;
            FBills.BillTitles[TBillTitleProperty.eprojectid].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.employeeid].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.summary].Controls = Form.edtSummary;
            // The sixteen custom header properties map one-to-one to the sixteen user-defined
            // editors; SetBillTitle later labels these same editors from the same properties.
            FBills.BillTitles[TBillTitleProperty.custom1].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.custom2].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.custom3].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.custom4].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.custom5].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.custom6].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.custom7].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.custom8].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.custom9].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.custom10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.custom11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.custom12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.custom13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.custom14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.custom15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.custom16].Controls = Form.edtUserDefined16;
        }

        protected override void SetImageButton()
        {
            base.SetImageButton();
            // The top image-button panel goes into the user-defined panel when one exists,
            // otherwise into the form's first image-button row.
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            // Each custom editor's label comes from the configured display name of its property,
            // so a renamed custom field shows its new caption here.
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.custom1].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.custom2].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.custom3].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.custom4].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.custom5].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.custom6].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.custom7].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.custom8].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.custom9].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.custom10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.custom11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.custom12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.custom13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.custom14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.custom15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.custom16].displayName;
        }

        protected override void SetBillState(TBillState value)
        {
            base.SetBillState(value);
            // The stop/resume menu item is relabelled on every state change. A force-closed bill
            // offers 恢复执行 (resume) and any other state offers 中止执行 (stop). DobtnForceClose
            // branches on the same state.
            if (BillState == TBillState.ForcedClosed)
                Form.meForceClose.Text = "恢复执行";
            else
                Form.meForceClose.Text = "中止执行";

        }

        //显示明细表格右键菜单
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Builds the detail grid's context menu. Each item's Tag holds a TBillPopupItem, so
            // DoMainGridPopopMenuLoaded can find the item and set whether it is enabled and
            // visible.
            MenuItem item = new MenuItem();
            item.Text = "存货";
            item.Tag = TBillPopupItem.PtypeInfo;
            // BeginGroup starts a separated group, which gives three groups: stock information,
            // row editing and column filling.
            item.BeginGroup = true;
            item.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "存货图片";
            // The picture item shares the PtypeInfo tag with the stock item, so any per-tag
            // handling in the loaded handler treats both stock items alike.
            item.Tag = TBillPopupItem.PtypeInfo;
            item.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "前插一行";
            item.Tag = TBillPopupItem.RowUpInsert;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "后插一行";
            item.Tag = TBillPopupItem.RowDownInsert;
            item.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(item);
            //------删除一行的菜单---------
            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.RowDelete;
            item.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);
            //--填充整列
            item = new MenuItem();
            item.Text = "整列填充";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.AllColumnFill;
            item.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(item);
            //--填充空白行
            item = new MenuItem();
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.ColumnRowEptFill;
            item.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(item);
            //--清空整列
            item = new MenuItem();
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.ColumnClear;
            item.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(item);
        }

        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // Runs after the menu is built. It walks every item and adjusts only those tagged with
            // a TBillPopupItem, leaving other items unchanged.
            base.DoMainGridPopopMenuLoaded(sender, e);
            MenuItem item;
            foreach(var menu in e.PopupMenu.Items)
            {
                item = menu as MenuItem;
                if (item.Tag is TBillPopupItem)
                {
                    switch((TBillPopupItem)item.Tag)
                    {
                        // Stock, bonus and IMEI items are left as they are.
                        case TBillPopupItem.PtypeInfo:
                            break;
                        case TBillPopupItem.BonusInfo:
                            break;
                        case TBillPopupItem.BonusDetail:
                            break;
                        case TBillPopupItem.IMEI:
                            break;
                        case TBillPopupItem.RowUpInsert:
                        case TBillPopupItem.RowDownInsert:
                        case TBillPopupItem.RowDelete:
                            // Row insert and delete are enabled only while the bill is being
                            // edited, that is, in any state other than NotModified.
                            item.IsEnabled = BillModifyState != TBillModifyState.NotModified; 
                            break;
                        case TBillPopupItem.AllColumnFill:
                        case TBillPopupItem.ColumnRowEptFill:
                        case TBillPopupItem.ColumnClear:
                            // Fill and clear items are first made visible and enabled. They are
                            // then hidden and disabled together when the focused column is
                            // read-only, when the bill is not being edited, or when the column is
                            // a basic column or one excluded from filling.
                            item.IsVisible = true;
                            item.IsEnabled = true;
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.NotModified
                                || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                item.IsVisible = false;
                                item.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }

        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            // Header values come from the first element of the ndxData list, while the details
            // list supplies the grid rows.
            HashObject ndxData = (HashObject)((IList)billData.GetValue<IList>("ndxData"))[0];
            Form.edtBillDate.Text = ndxData.GetValue<string>("date");
            Form.edtBillNumber.Text = ndxData.GetValue<string>("number");
            // An id is kept only when its display name is present, so an editor never holds an id
            // with an empty name; the three editor pairs below follow the same rule.
            Form.edtEType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("efullname")) ? "" :  ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("dfullname")) ? "" :  ndxData.GetValue<string>("projectid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtEType2.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("efullname2")) ? "" :  ndxData.GetValue<string>("etypeid2");
            Form.edtEType2.Text = ndxData.GetValue<string>("efullname2");
            Form.edtDType2.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("dfullname2")) ? "" :  ndxData.GetValue<string>("projectid2");
            Form.edtDType2.Text = ndxData.GetValue<string>("dfullname2");
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            LoadUserDefineData(ndxData);
            // The input number, audit level and BillOldBillInfo values are kept for later.
            // DisposeBillData reuses inputno, FormatBillXml sends obTimeStamp, and SetButtonEnable
            // checks obPeriod.
            FBills.inputno = ndxData.GetValue<string>("inputno");
            AuditLeveal = ndxData.GetValue<int>("auditleveal");
            BillOldBillInfo.obDate = ndxData.GetValue<string>("date");
            BillOldBillInfo.obNumber = ndxData.GetValue<string>("number");
            BillOldBillInfo.obInputName = ndxData.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = ndxData.GetValue<int>("timestamp");
            BillOldBillInfo.obPeriod = ndxData.GetValue<int>("period");
            // The order-over and user-over flags are stored before ReSetBillState applies the
            // draft value.
            FBillOverInfo.OrderOver = ndxData.GetValue<bool>("orderover");
            FBillOverInfo.UserOver = ndxData.GetValue<bool>("userover");
            ReSetBillState(ndxData.GetValue<int>("draft"));
            IList details = billData.GetValue<IList>("details");
            // The details list is handed to the XML builder wrapped in a one-element array, and
            // the grid is then refreshed with the same list.
            FBillXml.SetBackDetailData(new[] { details });
            Form.MainGrid.Refresh(details);
            // RefreshGridData must come after the grid refresh, because it walks the rows the grid
            // now holds.
            RefreshGridData();
            AfterLoadBill(ndxData.GetValue<int>("draft"));
        }

        private void RefreshGridData()
        {
            // Recomputes the unit data for each loaded row that has a stock id and writes the row
            // back; rows with no data or no ptypeid are skipped.
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject data = Form.MainGrid.GetRowData(i);
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName)))
                    continue;

                ResetUnit(Form.MainGrid, data);
                Form.MainGrid.ModifyRowData(i, data, true);
            }
        }

        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            // Drafts send a timestamp of 0. Every other state sends the timestamp held in
            // BillOldBillInfo, which was read at load time or updated by the stop/resume call.
            FBillXml.BillState = BillState;
            if (BillState != TBillState.Draft)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        protected override BillData DisposeBillData(BillData billData)
        {
            BillData _temp = base.DisposeBillData(billData);
            // The period is the month number of the bill date, so a bill dated in March gets
            // period 3.
            _temp.period = _temp.billdate.Month;
            // Only bills past the New, Blank and Draft states reuse the input number kept at load;
            // for those three states the value from base.DisposeBillData stays.
            if (BillState != TBillState.New && BillState != TBillState.Blank && BillState != TBillState.Draft)
                _temp.inputno = FBills.inputno;
            _temp.total = SumTotal;
            _temp.attach = 1;
            _temp.sourcevchcode = BillSourceInfo.bsiVchCode;
            _temp.sourcevchtype = BillSourceInfo.bsiVchtype;
            // Detail lines are numbered from 1 into custom5, so the third line gets "3", which
            // records the grid order.
            int nRowIndex = 0;
            foreach (BillDetail info in billData.Details)
            {
                nRowIndex++;
                info.custom5 = nRowIndex.ToString();
                // The grid-side prices are copied before the unit conversion below, so they keep
                // the values in the unit the user entered.
                info.gridprice = info.price;
                info.griddiscountprice = info.discountprice;
                info.gridtaxprice = info.taxprice;
                info.btypeid = _temp.btypeid;
                info.ktypeid = _temp.ktypeid;
                info.usedtype = 1;
                info.groupId = 0;
                // A zero first unit rate becomes 1, so the division by unitrate1 below cannot
                // divide by zero and leaves the prices unchanged.
                info.unitrate1 = info.unitrate1 == 0 ? 1 : info.unitrate1;
                if (BillState == TBillState.Draft)
                    info.dlyorder = 0;
                // Unit 2 and unit 3 lines are converted to base units, using unitrate1 or
                // unitrate2. For example, unit 2 with unitrate1 12 and a price of 24 gives a base
                // price of 2, and a qty of 3 becomes 36 in this step.
                if (info.unit == 2)
                {
                    info.qty = Func.ToQty(info.qty) * info.unitrate1;
                    info.price = Func.ToTaxPrice(info.price / info.unitrate1);
                    info.discountprice = Func.ToTaxPrice(info.discountprice / info.unitrate1);
                    info.taxprice = Func.ToTaxPrice(info.taxprice / info.unitrate1);
                    var costPrice = Func.ToTaxPrice(info.costprice / info.unitrate1);
                    // The cost price is replaced only when the converted value is above 0.00001,
                    // so a zero or negative converted cost leaves the original value.
                    if (costPrice > 0.00001)
                        info.costprice = costPrice;
                }
                else if (info.unit == 3)
                {
                    info.qty = Func.ToQty(info.qty) * info.unitrate2;
                    info.price = Func.ToTaxPrice(info.price / info.unitrate2);
                    info.discountprice = Func.ToTaxPrice(info.discountprice / info.unitrate2);
                    info.taxprice = Func.ToTaxPrice(info.taxprice / info.unitrate2);
                    var costPrice = Func.ToTaxPrice(info.costprice / info.unitrate2);
                    if (costPrice > 0.00001)
                        info.costprice = costPrice;
                }
                // Whichever unit branch ran, the final quantity is taken from baseqty and rounded
                // by ToQty, replacing the converted qty; the other quantity fields are rounded the
                // same way.
                info.qty = Func.ToQty(info.baseqty);
                info.fzqty = Func.ToQty(info.fzqty);
                info.fzqty2 = Func.ToQty(info.fzqty2);
                info.toqty = Func.ToQty(info.toqty);

                info.total = Func.ToTotal(info.total);
                // Discount and tax are flattened: the discount is 1, the tax is 0, and both the
                // discount total and the tax-inclusive total equal the rounded line total. A line
                // total T therefore gives discounttotal T, tax_total T and taxtotal 0.
                info.discount = 1;
                info.discounttotal = info.total;
                info.tax = 0;
                info.taxtotal = 0;
                info.tax_total = info.total;
                info.costtotal = Func.ToTotal(info.costtotal);
                info.invoicetotal = Func.ToTotal(info.invoicetotal);
                info.vchtotal = Func.ToTotal(info.vchtotal);
                info.gatheringtotal = Func.ToTotal(info.gatheringtotal);
                info.freedom14 = Func.ToNumFreeDom(info.freedom14);
                info.freedom15 = Func.ToNumFreeDom(info.freedom15);
                info.freedom16 = Func.ToNumFreeDom(info.freedom16);

                // Bill types listed in DynamicPriceBitVchtypes round prices with the tax-price
                // precision, and other types use the price precision; this rounding runs again
                // after any rounding done in the unit conversion.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    info.price = Func.ToTaxPrice(info.price);
                    info.discountprice = Func.ToTaxPrice(info.discountprice);
                    info.taxprice = Func.ToTaxPrice(info.taxprice);
                }
                else
                {
                    info.price = Func.ToPrice(info.price);
                    info.discountprice = Func.ToPrice(info.discountprice);
                    info.taxprice = Func.ToPrice(info.taxprice);
                }
            }
            return _temp;
        }

        #region XWGrid相关

        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            // A requisition-specific selector is created for each selection, given the owning
            // grid, FBills and Form, and then told which column was selected.
            BillBuyRequsitionGridSelector selector = new BillBuyRequsitionGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, Form);
            selector.DoPtypColumnSelected(sender);
        }

        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject row = Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;
            // On the stock code and name columns, an empty row offers history, stock info and
            // barcode search, while a row that already has a stock offers stock info only.
            // PtypesSaler and PtypesCustomer are appended in both cases, and other columns offer
            // stock info only.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.PtypeHistory, BaseSelectOption.PtypeInfo, BaseSelectOption.BarCode };
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() {BaseSelectOption.PtypeInfo};
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.PtypesSaler);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.PtypesCustomer);
            }
            else
            {
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.PtypeInfo };
            }
            // The bill date is passed under both billDate and billdate. The filter text is sent
            // only when the user has typed in the editor; otherwise the filter is empty.
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            column.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            column.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            IHashObject rowData = (IHashObject)e.RowData;
            // The cell edit is cancelled whenever ColumnCanModify refuses it, so the grid never
            // opens an editor for a cell these rules reject.
            if (!ColumnCanModify(e.Column, e.RowIndex, rowData))
                e.Cancel = true;                                    
        }

        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // The base rules run first and can veto any column.
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;

            string columnField = column.DataField;

            // The stock and warehouse code or name columns can be edited on an empty row, so a
            // line can be started there; every other column needs a row that has a ptypeid.
            if (columnField != "pusercode"  && columnField != "pfullname" && columnField != "kusercode" && columnField != "kfullname" )
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }

            // The two auxiliary quantity columns are further limited by BillFunction's checks on
            // the row.
            if (columnField.Equals(FBills.BillMainFields[TBillColumnNumField.qtyfuzhu1].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data))
                    return false;
            }

            if (columnField.Equals(FBills.BillMainFields[TBillColumnNumField.qtyother2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data))
                    return false;
            }
            
            // Each secondary-unit column is locked when the row's matching flag field is 0 or
            // missing, because the default of 0 applies. For example, ct1fullname cannot be edited
            // on a row whose fzuniteffect field is absent.
            if ((columnField.Equals(FBills.BillMainFields[TBillColumnNumField.fzqty2].szDataBaseName) || columnField.Equals(FBills.BillMainFields[TBillColumnNumField.fzqty3].szDataBaseName))
                && data != null 
                && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fzqty2bit].szDataBaseName,0) == 0)
                return false;
            else if (columnField.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fzuniteffect].szDataBaseName,0) == 0)
                return false;
            else if (columnField.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fzunit2effect].szDataBaseName,0) == 0)
                return false;
            else if (columnField.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unit3feffect].szDataBaseName,0) == 0)
                return false;
            else if (columnField.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unit4feffect].szDataBaseName,0) == 0)
                return false;
            else
                return true;
        }

        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            // When isSelector is set, this change is skipped and the flag reset, so the flag
            // suppresses exactly one pass of the clearing logic below.
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = ((Column)sender).OwningGrid as XWGrid;
            IHashObject currentRowData;
            switch ( column.DataField)
            {
                case "pusercode":
                case "pfullname":
                    // Erasing the code or name on a row that has a stock passes null to
                    // ModifySelectedRowData in place of the row's data.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    break;
                case "kusercode":
                case "kfullname":
                    // Erasing the warehouse clears its id, code and name together. The row is kept
                    // when it still has a stock; otherwise it is replaced with null.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject updateRowData = grid.SelectedRowData;
                            updateRowData["ktypeid"] = "";
                            updateRowData["kusercode"] = "";
                            updateRowData["kfullname"] = "";
                            if (!string.IsNullOrEmpty(updateRowData.GetValue<string>("ptypeid")))
                                grid.ModifySelectedRowData(updateRowData);
                            else
                                grid.ModifySelectedRowData(null);
                        }
                       
                    }
                    break;
                case "ct1fullname":
                    // Erasing a secondary unit name clears its id and name together, so no id is
                    // left without its name; ct2fullname below follows the same rule with stypeid.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            currentRowData = grid.SelectedRowData;
                            currentRowData["ftypeid"] = "";
                            currentRowData["ct1fullname"] = "";
                            grid.ModifySelectedRowData(currentRowData);
                        }
                    } 
                    break;
                case "ct2fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            currentRowData = grid.SelectedRowData;
                            currentRowData["stypeid"] = "";
                            currentRowData["ct2fullname"] = "";
                            grid.ModifySelectedRowData(currentRowData);
                        }
                    }
                    break;
                default:
                    break;
            }
        }


        //改变计量单位
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            base.DoMainGridBaseUnitDblClick(sender, e);
            // A unit can only be changed while the bill is being edited, and only on a row that
            // has a stock.
            if (BillModifyState == TBillModifyState.NotModified)
                return;
            var rowData = Form.MainGrid.SelectedRowData;
            // The row is cloned before any change, so the unit calculation can compare against the
            // previous values.
            var oldData = rowData == null ? null : rowData.Clone() as IHashObject;
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                return;
            var qtyfuzhu1bit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.qtyfuzhu1bit].szDataBaseName, "");
            var qtyfuzhu2bit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.qtyfuzhu2bit].szDataBaseName, "");
            var qtyother2bit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.qtyother2bit].szDataBaseName, "");
            // The unit picker opens only when the first auxiliary-unit field is non-empty and at
            // least one of the two second fields is non-empty.
            if (qtyfuzhu1bit.Equals(string.Empty) || (qtyfuzhu2bit.Equals(string.Empty) && qtyother2bit.Equals(string.Empty)))
                return;
            var param = new HashObject();
            param["ptypeid"] = rowData.GetValue<string>("ptypeid","");
            var selector = new SelectUnitAction();
            selector.PageParams = param;
            selector.Form.ShowModal();
            // The handler reads the row's current unit and the chosen one, both defaulting to 1,
            // and converts only when they differ.
            selector.OnSelected += (result) =>
            {
                int oldUnit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName, 1);
                int newUnit = result.GetValue<int>("unit", 1);
                if (oldUnit != newUnit)
                {
                    ChangeUnit(rowData, oldData, oldUnit, newUnit, result);
                }
            };
        }

        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            // A quantity within 0.0000001 of zero is forced to exactly 0 in both qty and baseqty,
            // so rounding noise is not carried into the recalculation.
            if (Math.Abs(rowData.GetValue(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, 0.0)) < 0.0000001)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = 0;
            }
            // The new unit is written before GridUnitColumnChange runs, and that call receives the
            // earlier clone as the old data. AfterChangeUnit then adjusts the row, and the result
            // is written back to the selected grid row.
            rowData["unit"] = newUnit;
            BillCalc.GridUnitColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName), null, -1, true, oldData);
            AfterChangeUnit(Form.MainGrid, rowData);
            Form.MainGrid.ModifySelectedRowData(rowData);
        }

        #endregion

        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            // Uses the same option rules as DoMainGridPtypeColumnButtonClick, but fills the
            // column's existing params when present, or a new HashObject otherwise, and adds no
            // date parameters.
            IHashObject row = Form.MainGrid.SelectedRowData;
            IHashObject pageParams = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid")))
                    pageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.PtypeHistory, BaseSelectOption.PtypeInfo, BaseSelectOption.BarCode };
                else
                    pageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.PtypeInfo };
                (pageParams["SelectOption"]as List<BaseSelectOption>).Add(BaseSelectOption.PtypesSaler);
                (pageParams["SelectOption"]as List<BaseSelectOption>).Add(BaseSelectOption.PtypesCustomer);
            }
            else
            {
                pageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.PtypeInfo };
            }
            pageParams["vchtype"] = FBills.vchtype;
            pageParams["filterStr"] = edit.IsTextChanged ?edit.Text : "";
            return pageParams;
        }

        #region 按钮事件

        #region 生成订单按钮
        internal void DobtnBuildOrderClick(object sender, EventArgs e)
        {
            // The build data is fetched with a callback. The callback tags the data with this bill
            // as the source and OrderMonthYield as the target type, lets the hook see the header
            // and details, and then hands everything to BillInterFace to build the new bill.
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, result =>
                {
                    IHashObject param = result;
                    param["sourcevchtype"] = FBills.vchtype;
                    param["sourcevchcode"] = FBills.vchcode;
                    param["dvchtype"] = (int)TVchType.OrderMonthYield;
                    HookObject.HookBillBuildBillDataTable(FBills.vchtype, (int)TVchType.OrderMonthYield, 0,
                        result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));
                    BillInterFace biIt = new BillInterFace();
                    biIt.AllBuildBill(param);
                });
        }
        #endregion


        #region 选择请购人后的事件

        internal void DoRequireETypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // The default department is looked up from the value in the requester editor, and its
            // id and name fill the second department editor, with empty strings when the result
            // lacks them. Both editors then run the related custom-info update.
            IHashObject result = Service.GetDefaultDepartMent(Form.edtEType2.Value.ToString());
            Form.edtDType2.Value = result.GetValue<string>("dtypeid", "");
            Form.edtDType2.Text = result.GetValue<string>("dfullname", "");
            AfterRelationCustomBaseInfo(sender);
            AfterRelationCustomBaseInfo(Form.edtDType2);
        }

        #endregion


        #region 中止/恢复执行按钮
        internal void DobtnForceClose(object sender, EventArgs e)
        {
            // The operation stops with the message when the current account set is not a formal
            // one.
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能进行单据操作。");
            if (BillState == TBillState.ForcedClosed)//已结案
            {
                // A flag of 0 resumes a force-closed bill, and the stop branch below passes 1. The
                // timestamp is taken from rethash before retCode is checked, so it is updated even
                // when the server returns a negative code.
                Service.UserFinishBill(FBills.vchcode, 0, result =>
                {
                    BillOldBillInfo.obTimeStamp = result.GetValue<HashObject>("rethash").GetValue<int>("timestamp");
                    if (result.GetValue<int>("retCode") >= 0)
                    {
                        string msg = string.Format("恢复单据【{0}】成功。", Form.edtBillNumber.Text);
                        // BillState becomes Audited only after the user closes the success
                        // message.
                        MessageBox.Show(msg, () => BillState = TBillState.Audited);
                    }
                });
            }
            else//未结案
            {
                UIUtils.CheckError(BillState == TBillState.ForcedClosed, "单据已中止执行。");
                string msg = "请你确认是否中止当前单据？";
                // Stopping needs an explicit confirmation, and only then is the server called with
                // flag 1.
                MessageBox.ConfirmOk(msg, () =>
                {
                    Service.UserFinishBill(FBills.vchcode, 1, result =>
                    {
                        BillOldBillInfo.obTimeStamp = result.GetValue<HashObject>("rethash").GetValue<int>("timestamp");
                        if (result.GetValue<int>("retCode") >= 0)
                        {
                            string msg2 = string.Format("中止单据【{0}】成功。", Form.edtBillNumber.Text);
                            // BillState becomes ForcedClosed only after the success message is
                            // closed, mirroring the resume branch.
                            MessageBox.Show(msg2, () => BillState = TBillState.ForcedClosed);
                        }
                    });
                });
            }
        }
        #endregion
        #endregion

        #region 公开方法
        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The requisition type, the base grid reference and the next-bill menu reference are
            // all set before base.DoFormLoading runs, so loading sees them.
            FBills.vchtype = (int)ClientCommonLibrary.Bills.Common.TVchType.BuyRequisition;
            billMainGrid = Form.MainGrid;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }

        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            var data = grid.GetRowData(nRow);
            // A row counts as empty when it has no data or no stock id.
            return data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName));
        }

        public void CalcOneRow(int nRow,Column column,ColumnChangeEventArgs e,IHashObject oldData)
        {
            // Bill types in AllNoCalcVchTypes use the non-calculating row calculator; all other
            // types use BillCalc's full row calculation.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }

        protected override void LoadCopyData(IHashObject param)
        {
            base.LoadCopyData(param);
            IList details = param.GetValue<IList>("details");
            // Copy data without detail lines is ignored here, so the header stays as the base copy
            // left it.
            if (details == null || details.Count == 0)
                return;
            // From the source header, only the first employee and department editors, the summary
            // and the custom fields are copied.
            IHashObject ndx = param.GetValue<IHashObject>("ndx");
            Form.edtEType.Value = ndx.GetValue<string>("etypeid");
            Form.edtEType.Text = ndx.GetValue<string>("efullname");
            Form.edtDType.Value = ndx.GetValue<string>("dtypeid");
            Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            Form.edtSummary.Text = ndx.GetValue<string>("summary");
            LoadUserDefineData(ndx);
            int nRow = -1;
            Form.MainGrid.Clear();
            foreach (IHashObject data in details)
            {
                // Each copied line starts with zero invoice and other quantities, and a line with
                // no source number takes the source bill's number.
                data[FBills.BillMainFields[TBillColumnNumField.qtytoinvoice].szDataBaseName] = 0;
                data["qtyother"] = 0;
                if (data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.srcvchnumber].szDataBaseName).Equals(string.Empty))
                    data[FBills.BillMainFields[TBillColumnNumField.srcvchnumber].szDataBaseName] = data.GetValue<string>("number");
                // Unit prices are rebuilt by dividing each total by the original qty; a zero qty
                // gives zero prices.
                double qtyTotal = data.GetValue<double>("qty");
                double toQty = data.GetValue<double>("qty") - data.GetValue<double>("toqty");
                double price = data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.priceqty].szDataBaseName);
                double discountPrice = data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.discountpriceqty].szDataBaseName);
                double taxPrice = data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.taxpriceqty].szDataBaseName);
                if (Math.Abs(qtyTotal) > 0)
                {
                    price = data.GetValue<double>("total")/qtyTotal;
                    discountPrice = data.GetValue<double>("discounttotal")/qtyTotal;
                    taxPrice = data.GetValue<double>("tax_total")/qtyTotal;
                }
                else
                {
                    price = 0;
                    discountPrice = 0;
                    taxPrice = 0;
                }
                // When part of the source line remains (qty minus toqty), the new line gets only
                // that remainder, with its totals rescaled. For example, qty 10, toqty 4, total
                // 100, discounttotal 100 and tax_total 113 give a remainder of 6 and prices of 10
                // and 11.3, so total and discounttotal become 60, tax_total 67.8 and taxtotal 7.8.
                if (Math.Abs(toQty) > 0.00001)
                {
                    data[FBills.BillMainFields[TBillColumnNumField.toqty].szDataBaseName] = 0;
                    data[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = toQty;
                    data[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = toQty;
                    data[FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName] = Func.ToTotal(toQty*price);
                    data[FBills.BillMainFields[TBillColumnNumField.discounttotal].szDataBaseName] =
                        Func.ToTotal(toQty*discountPrice);
                    data[FBills.BillMainFields[TBillColumnNumField.taxtotal].szDataBaseName] =
                        Func.ToTotal(toQty*taxPrice) - Func.ToTotal(toQty*discountPrice);
                    data[FBills.BillMainFields[TBillColumnNumField.tax_total].szDataBaseName] =
                        Func.ToTotal(toQty*taxPrice);
                }
                // The per-unit price fields are overwritten only for unit 2 or unit 3 lines, using
                // the prices derived from the totals.
                if (ExtendFuc.In(data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName), 2, 3))
                {
                    data[FBills.BillMainFields[TBillColumnNumField.priceqty].szDataBaseName] = price;
                    data[FBills.BillMainFields[TBillColumnNumField.discountpriceqty].szDataBaseName] = discountPrice;
                    data[FBills.BillMainFields[TBillColumnNumField.taxpriceqty].szDataBaseName] = taxPrice;
                }
                // toqty2 and toqty3 are zeroed and the units recomputed before the row is placed
                // in the grid.
                data["toqty2"] = 0;
                data["toqty3"] = 0;
                ResetUnit(Form.MainGrid, data);
                nRow ++;
                // nRow starts at -1 and is incremented before use, so the first copied line goes to
                // grid row 0. Rows within the current count minus one are overwritten, and
                // later ones are appended.
                if (nRow < Form.MainGrid.RowCount - 1)
                    Form.MainGrid.ModifyRowData(nRow, data, true);
                else
                    Form.MainGrid.AppendRowData(data);
            }
        }

        #endregion
    }

}
