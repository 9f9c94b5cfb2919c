/*
 * Drives the entry form for bill type 146. It wires the form's header editors and detail grid into
 * the shared bill base class, turns loaded bill data into grid rows and grid rows back into save
 * data, and decides which buttons, menu items and cells the user may use in each state. Rows can
 * be pulled from a source bill of type 150 in two ways: the load-from-other button chains a query
 * form, a bill picker and a server load, and opening the bill in build mode loads them on its own.
 * Both paths end in LoadBillDataFromOther. The header BType value is tracked in oldBTypeId, so
 * that picking a different BType drops the source link and clears the grid. SelectGridBlockNo
 * spreads a multi-batch choice over matching, selected and newly inserted rows and reruns the
 * quantity calculations for each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Selector;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using CommonServer.Selector.Proxy;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BuyManage.Bills.BillCheck;
using IndustryTradeServer.BuyManage.Bills.Proxy;

namespace IndustryTradeClient.BuyManage.Bills
{
    /// <summary>
    /// 采购送货单－物业
    /// </summary>
    public class BillBuySendCheckAction : BillParentAction<BillBuySendCheckForm, BillBuySendCheckServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        public override void Initialize()
        {
            // FBills.vchtype is set to 146 before base.Initialize runs, so the base initialization
            // and the title lookup just below already see this bill's type. DoFormLoading sets the
            // same value again.
            FBills.vchtype = 146;
            base.Initialize();
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.LabelWordColorBlue;
            // A fresh action starts in add mode. SetButtonEnable reads this mode to choose which
            // buttons are live.
            BillModifyState = TBillModifyState.bmsAdd;
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            // Only a bill opened as new triggers Load. Its callback moves the open type to normal,
            // so later code no longer treats the bill as new. Bills opened in build mode skip this
            // branch and are handled by AutoBuildSelf.
            if (FBills.openType == TBillOpenType.motNew)
                Load((loadResult) =>
                {
                    FBills.openType = TBillOpenType.motNormal;
                }, false);
            AutoBuildSelf();
        }

        /// <summary>
        /// Runs a one-time build from the page parameters when the bill was opened in build mode.
        /// The open type is reset to normal first, so a repeated call does nothing. The load is
        /// queued through Form.Dispatcher.BeginInvoke, so it runs after Initialize returns rather
        /// than inside it. The page parameters must hold "details" and "ndxData", because
        /// LoadBillDataFromOther is called with isBuild true and reads the header from the first
        /// ndxData entry.
        /// </summary>
        private void AutoBuildSelf()
        {
            if (FBills.openType == TBillOpenType.motBuild)
            {
                FBills.openType = TBillOpenType.motNormal;
                Form.Dispatcher.BeginInvoke(() =>
                {
                    LoadBillDataFromOther(PageParams, true);
                });
            }
        }

        /// <summary>
        /// Hands the product id of the grid's selected row to the warehouse selector, so its list
        /// can be narrowed to that product. With no selected row an empty string is passed, so no
        /// old id is left in the parameters.
        /// </summary>
        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridKtypeSelectorColumnInit(sender, e);
            SelectorColumn selector = sender as SelectorColumn;
            IHashObject data = Form.MainGrid.SelectedRowData;
            selector.SelectorPageParams["PTypeID"] = data == null ? string.Empty : data.GetValue<string>("ptypeid");
        }

        /// <summary>
        /// Points the base class fields at this form's controls, so shared base code can read the
        /// number, date, auditor label, print count and pop-tip checkbox without knowing the form
        /// type. imageAudit gets a new Image that is not taken from the form. The bill mark image
        /// is the form's imgBillMark, which SetBillState later updates.
        /// </summary>
        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;
            imageAudit = new Image();
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            ckShowPopTip = Form.ckbShowPopTip;
        }

        protected override void ClearBillData()
        {
            base.ClearBillData();
        }

        /// <summary>
        /// Creates the XML builder and the checker for this bill. Both are built from FBills or its
        /// vchtype, so the type must already be 146 when this runs. FormatBillXml later uses
        /// FBillXml to build save data, and LoadBillData uses it to hand back detail data.
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            FBillXml = new CommonClient.Bills.BillsXml.BuyManage.BillBuySendCheckXml(FBills.vchtype);
            FBillChecker = new BillBuySendCheckChecker(FBills, Form);
        }

        /// <summary>
        /// Recomputes button availability from three inputs: the user's detail powers, BillState
        /// (the stored state of the bill) and BillModifyState (the current editing mode). The order
        /// of the Modify assignments matters, because each step narrows the result of the one
        /// before it.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // Save needs write power and either add-input mode, or modify mode on a bill whose
            // state is save, audit or check. The double negation reads as "state is save or
            // audit". Example: a bill in check state being modified with write power gets an
            // enabled Save button, and that state is copied to the main button part.
            Form.btnSave.IsEnabled = PowerDetail.Detail[FuncDetailPowers.mdtDataWrite] && (BillModifyState == TBillModifyState.bmsAddInput || BillModifyState == TBillModifyState.bmsModify && (!(BillState != TBillState.bsSave && BillState != TBillState.bsAudit) || BillState == TBillState.bsCheck));
            Form.btnSave.MainBtnEnable = Form.btnSave.IsEnabled;
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.bmsModify || BillModifyState == TBillModifyState.bmsAddInput;
            // Modify is narrowed in four stages: first by state and the matching power, then by
            // cancel being off, by holding either power and by the bill not being in end state,
            // then to save or check state in audit mode, and last to a bill that is not from the
            // last year. Traced through: a save-state bill in audit mode needs mdtDataModify, a
            // check-state bill needs mdtDataCheck, and an audit-state bill ends disabled because
            // the third stage drops it.
            Form.btnModify.IsEnabled = (BillState == TBillState.bsAudit || BillState == TBillState.bsCheck) && PowerDetail.Detail[FuncDetailPowers.mdtDataCheck] ||
                                            BillState == TBillState.bsSave && PowerDetail.Detail[FuncDetailPowers.mdtDataModify];
            Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.mdtDataCheck] || PowerDetail.Detail[FuncDetailPowers.mdtDataModify]) && !FBills.isEndState;
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsCheck || BillState == TBillState.bsSave) && BillModifyState == TBillModifyState.bmsAudit;
            // Delete is offered only when no edit is pending (cancel is disabled), the bill is in
            // one of the five listed states, and the user holds delete power.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && (BillState == TBillState.bsSave || BillState == TBillState.bsModify || BillState == TBillState.bsAudit || BillState == TBillState.bsCheck || BillState == TBillState.bsAmend) &&
                                       PowerDetail.Detail[FuncDetailPowers.mdtDataDelete];
            // Loading rows from a source bill is allowed in add, add-input and modify modes, the
            // modes in which LoadBillDataFromOther may replace the grid.
            Form.btnLoadFromOther.IsEnabled = BillModifyState == TBillModifyState.bmsAddInput || BillModifyState == TBillModifyState.bmsModify || BillModifyState == TBillModifyState.bmsAdd;
            // Building a follow-on bill is enabled only for a bill in check state shown in audit
            // mode.
            Form.btnBuildBill.IsEnabled = BillState == TBillState.bsCheck && BillModifyState == TBillModifyState.bmsAudit && BillState == TBillState.bsCheck;
            // Printing needs print power and a mode other than add or normal.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.mdtDataPrint] && BillModifyState != TBillModifyState.bmsAdd && BillModifyState != TBillModifyState.bmsNormal;
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
        }

        /// <summary>
        /// Binds each header title property to its editor, so base code can move values between
        /// FBills.BillTitles and the form by property key. The sixteen user-defined fields follow
        /// the same pattern, and SetBillTitle later gives them their labels.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;
            FBills.BillTitles[TBillTitleProperty.ztp_Date].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.ztp_Number].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.ztp_BTypeId].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.ztp_DTypeId].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.ztp_ETypeId].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.ztp_Summary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.ztp_UserDefined16].Controls = Form.edtUserDefined16;
        }

        /// <summary>
        /// The shared top image button panel goes into the user-defined panel when one exists, and
        /// otherwise into the form's hbImgBtn1 row.
        /// </summary>
        protected override void SetImageButton()
        {
            base.SetImageButton();
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        /// <summary>
        /// After the base titles are set, each user-defined editor takes its caption from the
        /// configured display name in FBills.BillTitles. Renaming a field in the title settings
        /// therefore renames it on the form.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.ztp_UserDefined16].displayName;
        }

        /// <summary>
        /// Builds the grid's context menu: product, product picture, delete row, split into two or
        /// many rows, and fill or clear for the focused column. Each item's Tag holds a
        /// TBillPopupItem value, which DoMainGridPopopMenuLoaded uses to enable or hide it.
        /// BeginGroup starts a new group before the product, split-into-two and fill items.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem item = new MenuItem();
            item.Text = "存货";
            item.Tag = TBillPopupItem.bpiPType;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "存货图片";
            item.Tag = TBillPopupItem.bpiPType;
            item.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.BpiDelete;
            item.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "拆分成两行";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.bpiSepLine;
            item.Click += new EventHandler(DoSplitTwoRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "拆分成多行";
            item.Tag = TBillPopupItem.bpiSplitLine;
            item.Click += new EventHandler(DoSplitRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "整列填充";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.BpiFillAllRow;
            item.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.BpiFillEmptyRow;
            item.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.BpiClearAllRow;
            item.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(item);                     
        }

        /// <summary>
        /// Runs after the menu is built and sets each item's state from its Tag. Items whose Tag is
        /// not a TBillPopupItem are left as they are. The product, picture, insert and append cases
        /// also keep whatever state they already have.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            MenuItem mi;
            foreach (object new_name in e.PopupMenu.Items)
            {
                mi = (MenuItem)new_name;
                if (mi.Tag is TBillPopupItem)
                    switch ((TBillPopupItem)(mi.Tag))
                    {
                        case TBillPopupItem.bpiPType:
                            break;
                        case TBillPopupItem.bpiPictType:
                            break;
                        case TBillPopupItem.BpiInsert:
                            break;
                        case TBillPopupItem.BpiAppend:
                            break;
                        case TBillPopupItem.BpiPriIndex:
                        case TBillPopupItem.BpiNextIndex:
                            // Moving to the previous or next index is blocked in audit mode and
                            // whenever GlobalStaticParams.CheckSysCon(146) returns true.
                            mi.IsEnabled = BillModifyState != TBillModifyState.bmsAudit && !GlobalStaticParams.CheckSysCon(146);
                            break;
                        case TBillPopupItem.BpiDelete:
                            mi.IsEnabled = BillModifyState != TBillModifyState.bmsAudit;
                            break;
                        case TBillPopupItem.BpiFillAllRow:
                        case TBillPopupItem.BpiFillEmptyRow:
                        case TBillPopupItem.BpiClearAllRow:
                            // Fill and clear items start visible and enabled. They are hidden and
                            // disabled together when the focused column is read-only, is a basic
                            // column, or is one that AllHideFillColumn marks, or when the bill is
                            // in audit mode.
                            mi.IsVisible = true;
                            mi.IsEnabled = true;
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.bmsAudit
                                || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn)
                                || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                mi.IsVisible = false;
                                mi.IsEnabled = false;
                            }
                            break;
                        case TBillPopupItem.bpiSepLine:
                        case TBillPopupItem.bpiSplitLine:
                            // Splitting needs a mode other than audit and a selected row that
                            // holds data. A negative index, a null row or a blank selected row
                            // disables both split items.
                            mi.IsEnabled = BillModifyState != TBillModifyState.bmsAudit &&
                                billMainGrid.SelectedRowIndex >= 0 && billMainGrid.SelectedRowData != null &&
                                !billMainGrid.IsEmptyRow(billMainGrid.SelectedRowIndex);
                            break;
                    }
            }
        }

        /// <summary>
        /// Fills the form from a bill loaded from the server. The header comes from the first entry
        /// of "ndxData" and the rows from "details". The original date, number, entry name and
        /// timestamp are kept in BillOldBillInfo, and FormatBillXml later writes that timestamp to
        /// FBillXml. The state is reset to save before the rows reach the grid and AfterLoadBill
        /// runs.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            HashObject ndxData = (HashObject)billData.GetValue<IList>("ndxData")[0];
            Form.edtBillDate.Text = ndxData.GetValue<string>("date");
            Form.edtBillNumber.Text = ndxData.GetValue<string>("number");
            // A selector id is kept only when its full name is present. With an empty "bfullname"
            // the value is set to "", so the editor never holds an id that shows no text. The
            // EType and DType editors below follow the same rule, with the DType value read from
            // "projectid".
            Form.edtBType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("bfullname")) ? "" : ndxData.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxData.GetValue<string>("bfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("efullname")) ? "" : ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("dfullname")) ? "" : ndxData.GetValue<string>("projectid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            base.LoadUserDefineData(ndxData);
            // inputno is stored on FBills, so DisposeBillData can put it back into the save data
            // when a bill in a later state is saved again.
            FBills.inputno = ndxData.GetValue<string>("inputno");
            BillOldBillInfo.obDate = ndxData.GetValue<string>("date");
            BillOldBillInfo.obNumber = ndxData.GetValue<string>("number");
            BillOldBillInfo.obInputName = ndxData.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = ndxData.GetValue<int>("timestamp");
            FBillOverInfo.OrderOver = ndxData.GetValue<bool>("orderover");
            // The bill is marked as saved before its rows load, matching the state later passed to
            // AfterLoadBill.
            base.ReSetBillState((int)TBillState.bsSave);
            IList details = billData.GetValue<IList>("details");
            // SetBackDetailData receives the detail list before the grid does, so whatever the XML
            // builder does to those rows shows in the grid.
            FBillXml.SetBackDetailData(details);
            Form.MainGrid.Refresh(details);
            RefreshGridData();
            AfterLoadBill((int)TBillState.bsSave);
        }

        private void RefreshGridData()
        {
        }

        /// <summary>
        /// State and timestamp are copied into FBillXml before FormatAllXml runs, so the produced
        /// XML carries the current state and the timestamp taken at load time. Serial data comes
        /// from LoadBillSerialInfo for the same bill data.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = base.BillState;
            FBillXml.TimeStamp = base.BillOldBillInfo.obTimeStamp;
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// Adjusts the save data after the base pass. The period is the month of the bill date, so
        /// a date in month 3 gives period 3. The input number kept at load time is restored only
        /// when the state is none of add, none or save.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData resData = base.DisposeBillData(billData);
            resData.period = resData.billdate.Month;
            if (BillState != TBillState.bsAdd && BillState != TBillState.bsNone && BillState != TBillState.bsSave)
                resData.inputno = FBills.inputno;
            // Each detail gets a running number in custom5 starting at 1, so three rows get "1",
            // "2" and "3". Its quantities and the three numeric free fields are normalised through
            // ToQty and ToNumFreeDom.
            int detailXh = 0;
            foreach (BillDetail detail in billData.Details)
            {
                detailXh = detailXh + 1;
                detail.custom5 = detailXh.ToString();
                detail.qty = detail.qty.ToQty();
                detail.fzqty = detail.fzqty.ToQty();
                detail.fzqty2 = detail.fzqty2.ToQty();
                detail.freedom14 = detail.freedom14.ToNumFreeDom();
                detail.freedom15 = detail.freedom15.ToNumFreeDom();
                detail.freedom16 = detail.freedom16.ToNumFreeDom();
            }
            return resData;
        }

        /// <summary>
        /// Cancels the edit when the row has no data or ColumnCanModify refuses the column, so the
        /// editor never opens on a row without data.
        /// </summary>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            var grid = (XWGrid)sender;
            string dataField = e.Column.DataField;
            IHashObject data = (IHashObject)e.RowData;
            if (data == null || !this.ColumnCanModify(e.Column, e.RowIndex, data))
                e.Cancel = true;
        }

        /// <summary>
        /// Decides whether a cell may be edited, after the base rules have passed. Product code and
        /// name are never editable here. The two assist-unit quantities defer to BillFunction
        /// checks. Batch number, batch code and produce date need a non-zero batch flag on the row,
        /// and the ct1, ct2, c3 and c4 columns each need their own check flag. A flag missing from
        /// the row reads as 0 and so blocks the edit.
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;
            string dataField = column.DataField;
            if (dataField == "pusercode" || dataField == "pfullname")
                return false;
            else
            {
                if (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.zbmInputQty_F1].szDataBaseName))
                {
                    if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data))
                        return false;
                }
                if (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.zbmInputQty_F11].szDataBaseName))
                {
                    if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data))
                        return false;
                }
                // A row whose batch flag is 0 or missing cannot take a batch number or produce
                // date. SelectGridBlockNo checks the same flag before it opens the batch picker.
                if ((dataField.Equals(FBills.BillMainFields[TBillColumnNumField.zbmBlockNo].szDataBaseName) || dataField.Equals(FBills.BillMainFields[TBillColumnNumField.zbmProduceDate].szDataBaseName) || dataField.Equals(FBills.BillMainFields[TBillColumnNumField.zbmBlockNo_c].szDataBaseName)) 
                        && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.zbmIfBatch].szDataBaseName, 0) == 0)
                    return false;
                else if (dataField.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.zbmFType_IsCk].szDataBaseName,
                    0) == 0)
                    return false;
                else if (dataField.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.zbmSType_IsCk].szDataBaseName,
                    0) == 0)
                    return false;
                else if (dataField.Equals("c3typeid") && data != null &&
                    data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.zbmC3CheckRef].szDataBaseName,
                    0) == 0)
                    return false;
                else if (dataField.Equals("c4typeid") && data != null &&
                    data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.zbmC4CheckRef].szDataBaseName,
                    0) == 0)
                    return false;
                else
                    return true;
            }
        }
      
        /// <summary>
        /// Starts loading rows from a source bill. Header values are copied into TBasicParams to
        /// seed a query form. On Ok, the query's page params are set to search bills of type 150
        /// for the current BType and are handed to a bill picker. The picked bill is loaded through
        /// Service.LoadOtherBillData, the hook sees its details, and the rows go into
        /// LoadBillDataFromOther with isBuild false before the mode moves to add input.
        /// </summary>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            var baseParam = new TBasicParams();
            #region 给参数赋值
            baseParam.UserDefined01 = Form.edtUserDefined01.Text;
            baseParam.UserDefined02 = Form.edtUserDefined02.Text;
            baseParam.UserDefined03 = Form.edtUserDefined03.Text;
            baseParam.UserDefined04 = Form.edtUserDefined04.Text;
            baseParam.UserDefined05 = Form.edtUserDefined05.Text;
            baseParam.UserDefined06 = Form.edtUserDefined06.Text;
            baseParam.UserDefined07 = Form.edtUserDefined07.Text;
            baseParam.UserDefined08 = Form.edtUserDefined08.Text;
            baseParam.UserDefined09 = Form.edtUserDefined09.Text;
            baseParam.UserDefined10 = Form.edtUserDefined10.Text;
            baseParam.UserDefined11 = Form.edtUserDefined11.Text;
            baseParam.UserDefined12 = Form.edtUserDefined12.Text;
            baseParam.UserDefined13 = Form.edtUserDefined13.Text;
            baseParam.UserDefined14 = Form.edtUserDefined14.Value.ToDouble();
            baseParam.UserDefined15 = Form.edtUserDefined15.Value.ToDouble();
            baseParam.UserDefined16 = Form.edtUserDefined16.Value.ToDouble();
            // Empty editor values become "" for the three ids. STypeId carries the BType editor
            // value and is passed on as "BTypeId" to the picker.
            baseParam.STypeId = string.IsNullOrEmpty(Form.edtBType.Value.ToString()) ? "" : Form.edtBType.Value.ToString();
            baseParam.ETypeId = string.IsNullOrEmpty(Form.edtEType.Value.ToString()) ? "" : Form.edtEType.Value.ToString();
            baseParam.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
            #endregion
            // The query form opens with the bill-date ranges that
            // ReportQueryCondition.CondDateBuyRanges builds from these parameters.
            var queryCond = new ReportQueryCondition(baseParam);
            var queryform = new BaseQueryFormAction(queryCond.CondDateBuyRanges());
            queryform.Form.ShowModal();
            queryform.Form.Ok += (sen, ee) =>
            {
                // These page params steer the picker: vchtype 150 is the bill type searched and
                // sourcevchtype names the bill that asks. DTypeId and KTypeId are fixed to
                // "00000", while BTypeId follows the header.
                queryform.Form.PageParams["CMode"] = "N";
                queryform.Form.PageParams["Custom1"] = 0;
                queryform.Form.PageParams["vchtype"] = 150;
                queryform.Form.PageParams["isbuysalevchtype"] = 1;
                queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;
                queryform.Form.PageParams["resulttype"] = ResultType.rrBasic;
                queryform.Form.PageParams["DTypeId"] = "00000";
                queryform.Form.PageParams["KTypeId"] = "00000";
                queryform.Form.PageParams["BTypeId"] = baseParam.STypeId;
                var x = new JxcOrderBillAction();
                // The picker is given the query form's page params object itself, so every value
                // set above reaches it.
                x.PageParams = queryform.Form.PageParams;
                x.Form.ShowModal();
                x.OnSelected += new BillSelectedEventHandler(
                                (result) =>
                                {
                                    // "VchCode" and "SelectList" from the picker's result name the
                                    // source bill and the chosen lines for the server load.
                                    Service.LoadOtherBillData(result.GetValue<string>("VchCode"), result.GetValue<string>("SelectList"), (loadresult) =>
                                    {
                                        // The hook runs on the loaded details before they reach
                                        // the grid, with 150 as the source type and this bill's
                                        // type as the target.
                                        HookObject.HookBillBuildBillDataTable(150, FBills.vchtype, 0, null, loadresult.GetValue<IList>("details"));
                                        LoadBillDataFromOther(loadresult, false);
                                        BillModifyState = TBillModifyState.bmsAddInput;
                                    });
                                });
            };
        }

        /// <summary>
        /// Replaces the grid rows with rows from a source bill. The BType snapshot is taken first.
        /// With no "details" list the method returns before touching the grid or the header. When
        /// isBuild is true the header comes from the first ndxData entry. Otherwise the first
        /// detail row supplies it, with its summary prefixed by its order number in brackets: order
        /// number A1 with summary x gives "订单号：【A1】x".
        /// </summary>
        public void LoadBillDataFromOther(IHashObject data, bool isBuild)
        {
            oldBTypeId = Form.edtBType.Value.ToString();
            IList detailsData = data.GetValue<IList>("details");
            if (detailsData == null)
                return;
            if (isBuild)
            {
                SetBillNdx(data.GetValue<IList>("ndxData")[0] as HashObject);
            }
            
            int row = -1;
            Form.MainGrid.Clear();
            foreach (Object detail_loopVariable in detailsData)
            {
                var dr = detail_loopVariable as HashObject;
                // row is still -1 only for the first detail, so the header is filled once.
                // SetBillNdx must run before the source fields below, because it sets
                // BillSourceInfo.bsiVchtype, which every row copies.
                if (row == -1 && !isBuild)
                {
                    dr["summary"] = string.Format("订单号：【{0}】{1}", dr.GetValue<string>("ordernumber"), dr.GetValue<string>("summary"));
                    SetBillNdx(dr);
                }

                // Each row is turned into a line of this bill. The unit shows the base unit, and
                // the source serial and source bill code come from "dlyorder" and "vchcode". The
                // source vch serial is set to 0, and the "toqty" and "toqty2" counters start at 0.
                dr[FBills.BillMainFields[TBillColumnNumField.zbmUnitName].szDataBaseName] = dr.GetValue<string>("baseunit");
                dr[FBills.BillMainFields[TBillColumnNumField.zbmSrcSerial].szDataBaseName] =
                    dr.GetValue<int>("dlyorder");
                dr[FBills.BillMainFields[TBillColumnNumField.zbmSrcVchCode].szDataBaseName] =
                    dr.GetValue<int>("vchcode");
                dr[FBills.BillMainFields[TBillColumnNumField.zbmSrcVchTypeID]
                    .szDataBaseName] = BillSourceInfo.bsiVchtype;
                dr[FBills.BillMainFields[TBillColumnNumField.zbmSrcVchSerial].szDataBaseName] = 0;
                dr["toqty"] = 0;
                dr["toqty2"] = 0;
                // A row without its own summary gets the name of bill type 150 followed by its
                // order number. In the non-build path the first row already carries the prefixed
                // summary, so it keeps that one.
                if (
                    dr.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.zbmSummary].szDataBaseName)
                        .Equals(string.Empty))
                    dr[FBills.BillMainFields[TBillColumnNumField.zbmSummary].szDataBaseName] = GlobalStaticParams.GetBillName(150) + "：" + dr.GetValue<string>("ordernumber");
                // Negative source quantities are cut to 0 before they are used as both quantity
                // and base quantity: -3 becomes 0 and 5 stays 5. ResetUnit then runs on the row
                // with these values.
                var orderCurKc = dr.GetValue<double>("qty");
                if (orderCurKc < 0)
                    orderCurKc = 0;
                dr[FBills.BillMainFields[TBillColumnNumField.zbmQty].szDataBaseName] = orderCurKc;
                dr[FBills.BillMainFields[TBillColumnNumField.zbmBaseQty].szDataBaseName] = orderCurKc;
                ResetUnit(Form.MainGrid, dr);
                row++;
                // Rows overwrite existing grid rows while the index is below RowCount - 1, and are
                // appended after that. For example, with 5 rows left after Clear, details 0 to 3
                // overwrite rows 0 to 3, and the fifth detail onward is appended.
                if (row < Form.MainGrid.RowCount - 1)
                    Form.MainGrid.ModifyRowData(row, dr);
                else
                    Form.MainGrid.AppendRowData(dr);
            }

            // Free fields are reset once, after all rows are in place.
            ResetBillFreedomField();
        }

        /// <summary>
        /// Copies the header from a source row and marks the bill as sourced from that row's bill
        /// code with type 150. oldBTypeId is refreshed last, so a later DoBTypeSelected compares
        /// against the value set here and does not clear the rows just loaded.
        /// </summary>
        private void SetBillNdx(HashObject obj)
        {
            Form.edtBType.Value = obj.GetValue<string>("btypeid");
            Form.edtBType.Text = obj.GetValue<string>("bfullname");
            Form.edtEType.Value = obj.GetValue<string>("etypeid");
            Form.edtEType.Text = obj.GetValue<string>("efullname");
            Form.edtDType.Value = obj.GetValue<string>("projectid");
            Form.edtDType.Text = obj.GetValue<string>("dfullname");
            Form.edtSummary.Text = obj.GetValue<string>("summary");
            base.LoadUserDefineData(obj);
            BillSourceInfo.bsiVchCode = obj.GetValue<int>("vchcode");
            BillSourceInfo.bsiVchtype = 150;
            oldBTypeId = Form.edtBType.Value.ToString();
        }

        /// <summary>
        /// Supplies parameters for grid selector columns. The column's own SelectorPageParams
        /// object is reused and changed in place when it exists; otherwise a new one is made. For
        /// product code or name, a row with no product yet allows own, disabled and rights options,
        /// while a row that already has one allows only disabled. Both cases then add selected and
        /// multi-select. Other columns get only the disabled option.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject row = Form.MainGrid.SelectedRowData;
            IHashObject PageParams = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();

            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid")))
                    PageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Own, BaseSelectOption.Disabled, BaseSelectOption.Rights };
                else
                    PageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Disabled };
                (PageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.Selected);
                (PageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.PTypeMutilSelect);
            }
            else
                PageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Disabled };

            // Every column also gets the bill type, the selected row's warehouse ("" with no row)
            // and the header BType. The editor text is sent as the filter only after the user has
            // typed in it.
            PageParams["vchtype"] = FBills.vchtype;
            PageParams["ktypeid"] = row == null ? string.Empty : row.GetValue<string>("ktypeid");
            PageParams["btypeid"] = Form.edtBType.Value;
            PageParams["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return PageParams;
        }

        /// <summary>
        /// Records the BType before the selector opens, trimmed, with an empty value stored as "",
        /// so DoBTypeSelected can tell whether the selection changed it.
        /// </summary>
        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            string BTypeId = Form.edtBType.Value.ToString().Trim();
            if (string.IsNullOrEmpty(BTypeId))
                oldBTypeId = "";
            else
                oldBTypeId = BTypeId;
        }

        /// <summary>
        /// After a BType selection, DoDataChange runs first, then the trimmed value is compared
        /// with oldBTypeId. A different value drops the source bill link and clears the grid. Going
        /// from 001 to 002 clears the rows, while picking 001 again keeps them.
        /// base.DoBTypeSelected runs in both cases.
        /// </summary>
        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            DoDataChange(sender, e);
            string BTypeId = Form.edtBType.Value.ToString().Trim();
            if (!BTypeId.Equals(oldBTypeId))
            {
                BillSourceInfo.bsiVchCode = 0;
                BillSourceInfo.bsiVchtype = 0;
                Form.MainGrid.Clear();
            }
            base.DoBTypeSelected(sender, e);
        }

        /// <summary>
        /// Header BType value seen at the last selector init, header fill or source load. It holds
        /// "" when there is none.
        /// </summary>
        private string oldBTypeId = "";

        /// <summary>
        /// The type, main grid and previous/next menu items are assigned before base.DoFormLoading,
        /// so they are already set when the base method runs.
        /// </summary>
        public override void DoFormLoading(object sender, System.EventArgs e)
        {
            FBills.vchtype = 146;
            billMainGrid = Form.MainGrid;
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }

        /// <summary>
        /// A row counts as empty when the grid returns no data for it or its product id field is
        /// empty. Other filled cells do not make it non-empty.
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject data = grid.GetRowData(nRow);
            return data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.zbmPTypeID].szDataBaseName));
        }
        
        /// <summary>
        /// Bill types listed in BillBasicConfig.AllNoCalcVchTypes take the no-calculation row path.
        /// All other types go through BillCalc.CalcBillRow with the same arguments.
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }

        /// <summary>
        /// Asks BillInterFace to build a bill of type 147, passing this bill's type and
        /// FBills.vchcode as the source.
        /// </summary>
        internal void DopmiToBillBuyQMCheckClick(object sender, EventArgs e)
        {
            IHashObject PageParams = new HashObject();
            PageParams["dvchtype"] = 147;
            PageParams["sourcevchtype"] = FBills.vchtype;
            PageParams["sourcevchcode"] = FBills.vchcode;
            var billif = new BillInterFace();
            billif.AllBuildBill(PageParams);
        }

        /// <summary>
        /// After the base state change, the bill mark image is pointed at the CheckOver image in
        /// ClientCommonLibrary. The URL is the same whatever state is passed.
        /// </summary>
        protected override void SetBillState(TBillState value)
        {
            base.SetBillState(value);
            imageBillMark.Url = string.Format("{0}Images/CheckOver.png", "/ClientCommonLibrary;component/");
        }

        /// <summary>
        /// Shows the order number column in blue with a hand cursor, marking it as clickable;
        /// billMainGrid_CellClick opens the source bill when it is clicked. A grid without that
        /// column is left as it is.
        /// </summary>
        protected override void SetGridBillNumberColumnTextAndCursor()
        {
            base.SetGridBillNumberColumnTextAndCursor();
            if (billMainGrid != null)
            {
                Column column = billMainGrid.FindColumn("ordernumber", false);
                if (column != null)
                    billMainGrid.SetColumnTextColorAndCursor(column, "Blue", System.Windows.Input.Cursors.Hand);
            }
        }

        /// <summary>
        /// A click on the order number cell opens the source bill named by the row's
        /// "sourcevchtype" and "sourcevchcode". Clicks on rows with no data or an empty order
        /// number do nothing. The column name is compared ignoring case.
        /// </summary>
        protected override void billMainGrid_CellClick(object sender, DataGridCellClickEventArgs e)
        {
            base.billMainGrid_CellClick(sender, e);
            HashObject row = e.RowData as HashObject;
            if (row == null)
                return;
            if (string.Equals(e.Column.DataField, "ordernumber", StringComparison.CurrentCultureIgnoreCase))
            {
                if (string.IsNullOrEmpty(row.GetValue<string>("ordernumber")))
                    return;
                FunParams p = new FunParams();
                p.vchtype = row.GetValue<int>("sourcevchtype");
                p.vchcode = row.GetValue<int>("sourcevchcode");
                var billif = new BillInterFace();
                billif.AllLoadBill(p);
            }
        }

        /// <summary>
        /// Opens the stock batch picker for a batch-tracked row and writes the chosen batches back.
        /// Nothing happens in audit mode, on a row without a product, or when the row's batch flag
        /// is 0. The picker gets the row's product and warehouse, the four extra type ids, the real
        /// bill type, the header date and the row's base quantity. After any choice the mode
        /// becomes add input.
        /// </summary>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto = false)
        {
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            if (BillModifyState == TBillModifyState.bmsAudit)
                return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.zbmIfBatch].szDataBaseName) == 0)
                return;
            // AOldRow is the position used for inserting extra batches, and it moves down as rows
            // are added. selectRow stays on the row the user started from. hasRefreshSelectRow
            // records whether that row has already taken a batch.
            int AOldRow = ARow;
            int selectRow = AOldRow;
            bool hasRefreshSelectRow = false;
            string ktypeId = data.GetValue<string>("ktypeid");
            var param = new HashObject();
            param["style"] = TSelectPStyle.tspMarket;
            param["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.zbmPTypeID].szDataBaseName);
            param["ktypeid"] = ktypeId;
            param["btypeid"] = "";
            param["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.zbmFTypeID].szDataBaseName); 
            param["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.zbmSTypeID].szDataBaseName);
            param["custom3"] = data.GetValue<string>("c3typeid","");
            param["custom4"] = data.GetValue<string>("c4typeid","");
            param["pstypeid"] = "";
            param["vchtype"] = FBills.realvchtype;
            param["billdate"] = billDateEdit.Text;
            param["qty"] = data.GetValue<double>("baseqty",0);
            var action = new StocksGoodsAction() { PageParams = param };
            action.Form.ShowModal();
            action.OnSelected += (result) =>
            {
                // With exactly one picked batch, the batch always goes into the selected row. With
                // several, they are spread over matching, selected and new rows.
                var test = (HashObjectList)result.Value;
                if (test.Count == 1)
                {
                    // The warehouse is copied only when the grid has a warehouse column, and each
                    // extra type id and name only when the grid defines that field.
                    if (BillFunction.CheckKtypeColExists(AGrid))
                    {
                        data["ktypeid"] = test[0].GetValue<string>("ktypeid");
                        data["kusercode"] = test[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = test[0].GetValue<string>("ktypeid_kfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.zbmFTypeID].szDataBaseName))
                    {
                        data["ftypeid"] = test[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = test[0].GetValue<string>("ftypeid_ffullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.zbmSTypeID].szDataBaseName))
                    {
                        data["stypeid"] = test[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = test[0].GetValue<string>("stypeid_sfullname");
                    }

                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.zbmC3TypeID].szDataBaseName))
                        data["c3typeid"] = test[0].GetValue<string>("c3typeid");
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.zbmC4TypeID].szDataBaseName))
                        data["c4typeid"] = test[0].GetValue<string>("c4typeid");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.zbmBlockNo].szDataBaseName] = test[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.zbmProduceDate].szDataBaseName] = test[0].GetValue<string>("prodate");
                    SetProduceDate(AGrid, data);
                    // A picked quantity within 0.00001 of zero counts as none, and the row keeps
                    // its own base quantity. Otherwise that quantity replaces it: inputqty 2.5
                    // sets base quantity 2.5.
                    if (Math.Abs(test[0].GetValue<double>("inputqty")) > 0.00001)
                        data[AGrid.CMVchNumbers[TBillColumnNumField.zbmBaseQty].szDataBaseName] =
                            test[0].GetValue<double>("inputqty");
                    AGrid.ModifySelectedRowData(data);
                    var oldRowData = data.Clone();
                    var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.zbmBaseQty].szDataBaseName);
                    ColumnChangeEventArgs a = new ColumnChangeEventArgs(data, ARow, column, data.GetValue<double>(column.DataField), oldRowData.GetValue<double>(column.DataField));
                    // The base quantity change is pushed through BillCalc.GridBaseQtyColumnChange
                    // so that dependent amounts are recomputed. The formula pass for base quantity
                    // runs only when a quantity was picked, while the batch number and produce
                    // date formulas always run.
                    BillCalc.GridBaseQtyColumnChange(column, a, -1, true, oldRowData);
                    if (Math.Abs(test[0].GetValue<double>("inputqty")) > 0.00001)
                        this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.zbmBaseQty].szDataBaseName, AGrid.SelectedRowIndex, false);
                    this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.zbmBlockNo].szDataBaseName, AGrid.SelectedRowIndex, false);
                    this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.zbmProduceDate].szDataBaseName, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    // Several batches are placed one at a time. First the grid is searched for a
                    // row with the same product, warehouse (compared with the row's PZS field),
                    // the four extra type ids, batch number and produce date. If one is found,
                    // only its base quantity and calculations change. If not, the selected row
                    // takes the first unmatched batch, and each later unmatched batch becomes a
                    // copy of the original row inserted at AOldRow. Example: selected row 2 with
                    // three unmatched batches gives batch one in row 2, then rows 3 and 4.
                    for (int i = 0; i < test.Count; i++)
                    {
                        bool isCreater = false;
                        // The copy is taken from the row as passed in, with "dlyorder" reset to 0.
                        IHashObject dataClone = data.Clone();
                        dataClone["dlyorder"] = 0;
                        var rowData = test[i];
                        TBillBlockNoInfo fitem = new TBillBlockNoInfo();
                        fitem.PtypeId = rowData.GetValue<string>("ptypeid", "");
                        fitem.KtypeId = rowData.GetValue<string>("ktypeid", "");
                        fitem.UserDefined01 = rowData.GetValue<string>("ftypeid", "");
                        fitem.UserDefined02 = rowData.GetValue<string>("stypeid", "");
                        fitem.UserDefined03   = rowData.GetValue<string>("c3typeid", "");
                        fitem.UserDefined04   = rowData.GetValue<string>("c4typeid", "");
                        for (int j = 0; j <= AGrid.RecordCount - 1; j++)
                        {
                            IHashObject items = AGrid.GetRowData(j);
                            if (items == null)
                                continue;
                            var ptypeid = items.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.zbmPTypeID].szDataBaseName, "");
                            var pzs = items.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.zbmPZS].szDataBaseName, "");
                            var blockno2 = items.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.zbmBlockNo].szDataBaseName, "");
                            var prodate = items.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.zbmProduceDate].szDataBaseName, "");
                            var ftypeId = items.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.zbmFTypeID].szDataBaseName, "");
                            var stypeid = items.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.zbmSTypeID].szDataBaseName, "");
                            var c3typeid = items.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.zbmC3TypeID].szDataBaseName, "");
                            var c4typeid = items.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.zbmC4TypeID].szDataBaseName, "");
                            if (fitem.PtypeId.Equals(ptypeid) && fitem.KtypeId.Equals(pzs) 
                                && fitem.UserDefined01.Equals(ftypeId) 
                                && fitem.UserDefined02.Equals(stypeid)
                                && fitem.UserDefined03.Equals(c3typeid)
                                && fitem.UserDefined04.Equals(c4typeid)
                                && rowData.GetValue<string>("blockno").Equals(blockno2)
                                && rowData.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(prodate) ? "" : prodate))
                            {
                                var oldRowData = items.Clone();
                                if (Math.Abs(rowData.GetValue<double>("inputqty")) > 0.00001)
                                    items[AGrid.CMVchNumbers[TBillColumnNumField.zbmBaseQty].szDataBaseName] =
                                        rowData.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(j, items);
                                var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.zbmBaseQty].szDataBaseName);
                                ColumnChangeEventArgs a = new ColumnChangeEventArgs(items, j, column, items.GetValue<double>(column.DataField), oldRowData.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange(column, a, j, true, oldRowData);
                                if (Math.Abs(rowData.GetValue<double>("inputqty")) > 0.00001)
                                    this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.zbmBaseQty].szDataBaseName, j, false);
                                isCreater = true;
                                // When the matched row is the selected row, it counts as already
                                // updated, so a later unmatched batch is inserted as a new row
                                // instead of overwriting it.
                                if (j == selectRow)
                                    hasRefreshSelectRow = true;
                                break;
                            }
                        }

                        if (!isCreater)
                        {
                            if (!hasRefreshSelectRow)
                            {
                                // The selected row is overwritten with the batch's number, date,
                                // warehouse and extra type ids. Its quantity is then updated and
                                // calculations run, after which hasRefreshSelectRow is set, so
                                // later unmatched batches are inserted instead.
                                var selectRowData = AGrid.GetRowData(selectRow);
                                selectRowData[AGrid.CMVchNumbers[TBillColumnNumField.zbmBlockNo].szDataBaseName] =
                                    rowData.GetValue<string>("blockno");
                                selectRowData[AGrid.CMVchNumbers[TBillColumnNumField.zbmProduceDate].szDataBaseName] =
                                    rowData.GetValue<string>("prodate");
                                SetProduceDate(AGrid, selectRowData);
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    selectRowData["ktypeid"] = rowData.GetValue<string>("ktypeid");
                                    selectRowData["kusercode"] =
                                        rowData.GetValue<string>("ktypeid_kusercode");
                                    selectRowData["kfullname"] =
                                        rowData.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.zbmFTypeID].szDataBaseName))
                                {
                                    selectRowData["ftypeid"] =
                                        rowData.GetValue<string>("ftypeid");
                                    selectRowData["ct1fullname"] =
                                        rowData.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.zbmSTypeID].szDataBaseName))
                                {
                                    selectRowData["stypeid"] =
                                        rowData.GetValue<string>("stypeid");
                                    selectRowData["ct2fullname"] =
                                        rowData.GetValue<string>("stypeid_sfullname");
                                }

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.zbmC3TypeID].szDataBaseName))
                                    selectRowData["c3typeid"] = rowData.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.zbmC4TypeID].szDataBaseName))
                                    selectRowData["c4typeid"] = rowData.GetValue<string>("c4typeid");

                                var oldRowData = selectRowData.Clone();
                                if (Math.Abs(rowData.GetValue<double>("inputqty")) > 0.00001)
                                    selectRowData[AGrid.CMVchNumbers[TBillColumnNumField.zbmBaseQty].szDataBaseName] =
                                        rowData.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(selectRow, selectRowData);
                                var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.zbmBaseQty].szDataBaseName);
                                ColumnChangeEventArgs a = new ColumnChangeEventArgs(selectRowData, selectRow, column, selectRowData.GetValue<double>(column.DataField), oldRowData.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange(column, a, selectRow, true, oldRowData);
                                if (Math.Abs(rowData.GetValue<double>("inputqty")) > 0.00001)
                                    this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.zbmBaseQty].szDataBaseName, selectRow, false);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.zbmBlockNo].szDataBaseName, selectRow, false);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.zbmProduceDate].szDataBaseName, selectRow, false);
                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                // Later unmatched batches fill a fresh copy of the original row
                                // with that batch's warehouse, type ids, batch number and produce
                                // date.
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    dataClone["ktypeid"] = rowData.GetValue<string>("ktypeid");
                                    dataClone["kusercode"] = rowData.GetValue<string>("ktypeid_kusercode");
                                    dataClone["kfullname"] = rowData.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.zbmFTypeID].szDataBaseName))
                                {
                                    dataClone["ftypeid"] = rowData.GetValue<string>("ftypeid");
                                    dataClone["ct1fullname"] = rowData.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.zbmSTypeID].szDataBaseName))
                                {
                                    dataClone["stypeid"] = rowData.GetValue<string>("stypeid");
                                    dataClone["ct2fullname"] = rowData.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.zbmC3TypeID].szDataBaseName))
                                    dataClone["c3typeid"] = rowData.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.zbmC4TypeID].szDataBaseName))
                                    dataClone["c4typeid"] = rowData.GetValue<string>("c4typeid");
                                dataClone[AGrid.CMVchNumbers[TBillColumnNumField.zbmBlockNo].szDataBaseName] =
                                    rowData.GetValue<string>("blockno");
                                dataClone[AGrid.CMVchNumbers[TBillColumnNumField.zbmProduceDate].szDataBaseName] =
                                    rowData.GetValue<string>("prodate");
                                SetProduceDate(AGrid, dataClone);
                                // Inserted rows get a source vch serial of 0, an original prime
                                // cost of 0 and a new GUID, so each one has its own identity
                                // rather than the one of the row it was copied from.
                                dataClone[AGrid.CMVchNumbers[TBillColumnNumField.zbmSrcVchSerial].szDataBaseName] = 0;
                                dataClone[AGrid.CMVchNumbers[TBillColumnNumField.zbmOriginalPrimeCost].szDataBaseName] = 0;
                                dataClone[AGrid.CMVchNumbers[TBillColumnNumField.zbmBillGUID].szDataBaseName] = Guid.NewGuid().ToString();
                                // After insertion, the calculations run on row AOldRow + 1.
                                // AOldRow then advances by one, so the next inserted batch goes
                                // one row further down.
                                AGrid.InsertForceRowData(AOldRow, dataClone);
                                var oldRowData = dataClone.Clone();
                                if (Math.Abs(rowData.GetValue<double>("inputqty")) > 0.00001)
                                    dataClone[AGrid.CMVchNumbers[TBillColumnNumField.zbmBaseQty].szDataBaseName] =
                                        rowData.GetValue<double>("inputqty");
                                var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.zbmBaseQty].szDataBaseName);
                                ColumnChangeEventArgs a = new ColumnChangeEventArgs(dataClone, AOldRow + 1, column, dataClone.GetValue<double>(column.DataField), oldRowData.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange(column, a, AOldRow + 1, true, oldRowData);
                                if (Math.Abs(rowData.GetValue<double>("inputqty")) > 0.00001)
                                    this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.zbmBaseQty].szDataBaseName, AOldRow + 1, false);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.zbmBlockNo].szDataBaseName, AOldRow + 1, false);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.zbmProduceDate].szDataBaseName, AOldRow + 1, false);
                                AOldRow = AOldRow + 1;
                            }
                        }
                    }
                }
                // When asked, focus moves to the column that BlockNoFindNextEditColumn returns for
                // the focused column. A null result leaves focus where it is.
                if (ASelectNextCol)
                {
                    Column column = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (column != null)
                        column.Focus();
                }
                // The mode becomes add input after any batch choice, including one that only
                // updated rows already present.
                BillModifyState = TBillModifyState.bmsAddInput;
            };
        }

        /// <summary>
        /// Handles a change in a selector cell. If isSelector is set, the flag is cleared and
        /// nothing else happens for this call. Otherwise an emptied cell clears the matching id.
        /// Empty product text clears the whole row. Empty warehouse text clears the three warehouse
        /// fields, and the whole row when it has no product. Empty ct1 or ct2 text clears that id
        /// and name. A row that lacks the id in question is left untouched.
        /// </summary>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            if (isSelector)
                isSelector = false;
            else
            {
                SelectorColumn column = sender as SelectorColumn;
                XWGrid grid = column.OwningGrid as XWGrid;
                switch (column.DataField)
                {
                    case "pusercode":
                    case "pfullname":
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                            return;
                        // Clearing the product code or name replaces the whole selected row with
                        // null, so the row's other values go with the product.
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);
                        break;
                    case "kusercode":
                    case "kfullname":
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                            return;
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject row = grid.SelectedRowData;
                            row["ktypeid"] = "";
                            row["kusercode"] = "";
                            row["kfullname"] = "";
                            if (string.IsNullOrEmpty(row.GetValue<string>("ptypeid")))
                                grid.ModifySelectedRowData(null);
                            else
                                grid.ModifySelectedRowData(row);
                        }
                        break;
                    case "ct1fullname":
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                            return;
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject row = grid.SelectedRowData;
                            row["ftypeid"] = "";
                            row["ct1fullname"] = "";
                            grid.ModifySelectedRowData(row);
                        }
                        break;
                    case "ct2fullname":
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                            return;
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject row = grid.SelectedRowData;
                            row["stypeid"] = "";
                            row["ct2fullname"] = "";
                            grid.ModifySelectedRowData(row);
                        }
                        break;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Puts quantity, the two assist quantities, base prime cost and base quantity into one
        /// self-calculation group for the grid. Existing groups are cleared first, so calling this
        /// again does not add a second copy.
        /// </summary>
        protected override void SetGridCalcGroup(CMXWGrid grid)
        {
            grid.GridSelfCalcColumnGroup.Clear();
            List<string> columns = new List<string>();
            this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.zbmQty].szDataBaseName, ref columns);
            this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.zbmInputQty_F1].szDataBaseName, ref columns);
            this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.zbmInputQty_F11].szDataBaseName, ref columns);
            this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.zbmBaseCurPrimeCost].szDataBaseName, ref columns);
            this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.zbmBaseQty].szDataBaseName, ref columns);
            grid.GridSelfCalcColumnGroup.Add(columns);
        }

        public BillBuySendCheckAction(BillBuySendCheckForm form) : base(form)
        {
        }

        public BillBuySendCheckAction()
        {
        }

        /// <summary>
        /// Loads the form layout from the BillBuySendCheck.gaml resource under BuyManage/Bills.
        /// </summary>
        protected override BillBuySendCheckForm CreateForm()
        {
            return GamlReader.LoadForm<BillBuySendCheckForm>("BuyManage/Bills/BillBuySendCheck.gaml");
        }
    }
}
