/*
 * Drives the bill form for voucher type 203, using the bill description held in FBills. It binds
 * the form's header editors and detail grid to FBills, and fills them either from a saved bill
 * (LoadBillData) or, after the form is set up, from data handed over by another page
 * (AutoBuildSelf). DisposeBillData and FormatBillXml turn the grid back into a BillData for the
 * XML builder created in SetBillClass. Grid handlers decide which cells may be edited, give
 * selector dialogs their options, clear linked ids when a name cell is emptied, and apply dialog
 * results by rewriting, appending or inserting rows. BillModifyState and BillState, kept by the
 * base class, control buttons, menus and edits throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using System.Collections;
using IndustryTradeClient.StockManage.Bills.BillSelector;
using IndustryTradeClient.StockManage.Bills.BillCheck;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using System.Windows;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills;
using CommonClient.Selector;
using IndustryTradeServer.StockManage.Bills.Proxy;
using CommonClient.Bills.BillsXml.StockManage;

namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// 委托代销期初结存
    /// </summary>
    public class BillIniCommissionAction : BillParentAction<BillIniCommissionForm, BillIniCommissionServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        #region Iniliaze

        /// <summary>
        /// Sets up the form in a fixed order: voucher type, base setup, title, starting state,
        /// interface menu, then open-type handling. AutoBuildSelf must run last because it reads
        /// the openType that ProcessBillOpenType has just dealt with.
        /// </summary>
        public override void Initialize()
        {
            // The voucher type is written before base.Initialize so that everything running after
            // it, including the title lookup two lines down, sees this bill's type.
            this.FBills.vchtype = 203;
            base.Initialize();
            this.Form.Title = GlobalStaticParams.GetBillName(this.FBills.vchtype);
            this.Form.LbTitle.Text = this.Form.Title;
            // The tag holds a colour choice for the title label; this bill uses the special
            // colour.
            this.Form.LbTitle.Tag = TLabelWordColor.lwcSpecial;
            // Stays None until open-type handling or a later load moves it to another state.
            base.BillModifyState = TBillModifyState.None;

            base.CreateBillIntfCommonMenu(this.Form.pmIntfBillMenu, this.Form.btnIntfCommon);
            base.ProcessBillOpenType();
            AutoBuildSelf();
        }

        private void AutoBuildSelf()
        {
            // Only a bill opened in build mode is filled from the incoming page parameters; every
            // other open type is left as the base class set it.
            if (this.FBills.openType == TBillOpenType.tboBuild)
            {
                // The open type is switched to add before loading, so the rest of the code treats
                // the filled bill as a new one.
                this.FBills.openType = TBillOpenType.tboAdd;
                // The load is queued on the dispatcher rather than run inline, so it happens after
                // Initialize and the rest of the current setup have finished on the UI thread.
                this.Form.Dispatcher.BeginInvoke(() =>
                {
                    LoadBillDataFromOther(this.PageParams);
                    // The build state is set only after all rows are in the grid, so the row
                    // writes during loading happen in the earlier state.
                    this.BillModifyState = TBillModifyState.Build;
                });
            }
        }

        /// <summary>
        /// Fills the header and grid from a hash passed in by another page. Rows come from
        /// "details", a list of HashObject rows, and the header comes from the first entry of
        /// "ndxData", which must be present with at least one item once details is non-null. Called
        /// only from the deferred block in AutoBuildSelf.
        /// </summary>
        private void LoadBillDataFromOther(IHashObject data)
        {
            IList details = data.GetValue<IList>("details");
            // With no detail list the form is left untouched: the grid is not cleared and the
            // header is not set.
            if (details == null)
            {
                return;
            }
            // The counter starts at -1 and is raised before each use, so the first detail row goes
            // to index 0.
            int focusRow = -1;
            // The grid is emptied first so rows from an earlier bill cannot mix with the incoming
            // ones.
            this.Form.MainGrid.Clear();
            IHashObject ini = data.GetValue<IList>("ndxData")[0] as IHashObject;
            this.Form.edtBType.Value = ini.GetValue<string>("btypeid");
            this.Form.edtBType.Text = ini.GetValue<string>("bfullname");
            this.Form.edtEType.Value = ini.GetValue<string>("etypeid");
            this.Form.edtEType.Text = ini.GetValue<string>("efullname");
            this.Form.edtDType.Value = ini.GetValue<string>("projectid");
            this.Form.edtDType.Text = ini.GetValue<string>("dfullname");
            this.Form.edtBType.Value = ini.GetValue<string>("btypeid");
            this.Form.edtBType.Text = ini.GetValue<string>("bfullname");
            // The other header editors get both an id (Value) and a display name (Text) from the
            // header hash; the summary has text only.
            this.Form.edtSummary.Text = ini.GetValue<string>("summary");
            // User-defined header fields are read from the same header hash.
            LoadUserDefineData(ini);
            HashObject d;
            foreach (var item in details)
            {
                d = item as HashObject;
                // The unit-rate field of each incoming row is cleared to 0 before ResetUnit works
                // on the row.
                d[FBills.BillMainFields[TBillColumnNumField.ffBillUnitRate].szDataBaseName] = 0;
                ResetUnit(this.Form.MainGrid, d);
                focusRow += 1;
                // Rows overwrite existing grid rows while the index is below RowCount - 1 and are
                // appended after that. For example, with RowCount 3, items 0 and 1 replace rows 0
                // and 1, and item 2 fails the test (2 < 2) and is appended.
                if (focusRow < this.Form.MainGrid.RowCount - 1)
                    this.Form.MainGrid.ModifyRowData(focusRow, d, true);
                else
                    this.Form.MainGrid.AppendRowData(d);
            }
            // Runs once after all rows are placed, not per row.
            ResetBillFreedomField();
        }

        protected override void ClearBillData()
        {
            base.ClearBillData();
        }

        /// <summary>
        /// Creates the bill's XML builder and checker for the current voucher type. Both take
        /// FBills.vchtype as it stands at the time of the call, so the type must already be set.
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            this.FBillXml = new BillIniCommissionXml(this.FBills.vchtype);
            this.FBillChecker = new BillIniCommissionChecker(this.FBills, this.Form);
        }

        /// <summary>
        /// Points the base class's generic control fields at this form's controls. The base code
        /// that shows the number, date, audit image, bill mark, auditor, print count and pop-up tip
        /// option then acts on these instances.
        /// </summary>
        protected override void SetControlRelation()
        {
            base.SetControlRelation();

            this.billNumberEdit = this.Form.edtBillNumber;
            this.billDateEdit = this.Form.edtBillDate;
            this.imageAudit = this.Form.imgAudit;
            this.imageBillMark = this.Form.imgBillMark;
            this.lbAuditor = this.Form.lbAuditor;
            this.lbPrintCount = Form.lbPrintCount;
            this.ckShowPopTip = this.Form.ckbShowPopTip;
        }

        /// <summary>
        /// Recomputes button availability from the permission table (PowerDetail), the edit mode
        /// (BillModifyState), the bill's own state (BillState) and FBills.isEndState.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // Save needs the save permission. It is allowed while building, or while amending a
            // bill whose state is Build, Audit or Check; the negated pair reduces to "state is
            // Build or Audit".
            this.Form.btnSave.MainBtnEnable = (PowerDetail.Detail[FuncDetailPowers.baSave]) && (
                 BillModifyState == TBillModifyState.Build ||
                (BillModifyState == TBillModifyState.Amend && (!(BillState != TBillState.Build && BillState != TBillState.Audit) || BillState == TBillState.Check)));
            // Cancel is available only while the bill is being built or amended. The Modify and
            // Delete rules below test this result, so it must be set first.
            this.Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.Amend || BillModifyState == TBillModifyState.Build;
            // Modify is worked out in three steps, each narrowing the last result, and the rules
            // differ depending on whether the auditing setting is on.
            if (this.BillUseAuditing)
            {
                // With auditing on, an audited bill can be modified by a user holding the audit
                // right, and a bill in Build state by a user holding the anti-audit right.
                this.Form.btnModify.IsEnabled = !(BillState != TBillState.Audit || !PowerDetail.Detail[FuncDetailPowers.baAudit]) || (BillState == TBillState.Build && PowerDetail.Detail[FuncDetailPowers.baAntiAudit]);
                // Modify is also blocked while Cancel is available, since the bill is then already
                // in an edit mode, and when FBills.isEndState is set.
                this.Form.btnModify.IsEnabled = !this.Form.btnCancel.IsEnabled && this.Form.btnModify.IsEnabled && !FBills.isEndState;
                // Example: auditing on, state Audit, audit right held, mode Browse and not end
                // state gives Modify enabled; the same bill in Amend mode gives it disabled.
                this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && (BillState == TBillState.Audit || BillState == TBillState.Build) && BillModifyState == TBillModifyState.Browse;
            }
            else
            {
                // Without auditing, Audit and Check states count as audited, and modifying them
                // needs the audit right. A Build-state bill needs the anti-audit right, as before.
                this.Form.btnModify.IsEnabled = !((BillState != TBillState.Audit && BillState != TBillState.Check) || !PowerDetail.Detail[FuncDetailPowers.baAudit]) || (BillState == TBillState.Build && PowerDetail.Detail[FuncDetailPowers.baAntiAudit]);
                // In this branch the user must also hold at least one of the audit or anti-audit
                // rights.
                this.Form.btnModify.IsEnabled = !this.Form.btnCancel.IsEnabled && this.Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.baAudit] || PowerDetail.Detail[FuncDetailPowers.baAntiAudit]) && !FBills.isEndState;
                // The last narrowing allows only Build or Check states in Browse mode.
                this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && (BillState == TBillState.Build || BillState == TBillState.Check) && BillModifyState == TBillModifyState.Browse;
            }
            // Applies to both branches: a bill flagged as last year's (FIsLastYear) can never be
            // modified here.
            this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !FIsLastYear;
            // Delete needs the delete right, Cancel not being available, and one of the five
            // listed saved states.
            this.Form.btnDelete.IsEnabled = !this.Form.btnCancel.IsEnabled && ExtendFuc.In(BillState, TBillState.Audit, TBillState.Build, TBillState.ReAudit, TBillState.Check, TBillState.Tally) && PowerDetail.Detail[FuncDetailPowers.baDelete];
            // Print needs the print right and an edit mode other than None or NotUsed.
            this.Form.btnPrint.IsEnabled = this.PowerDetail.Detail[FuncDetailPowers.baPrint] && (BillModifyState != TBillModifyState.None && BillModifyState != TBillModifyState.NotUsed) && PowerDetail.Detail[FuncDetailPowers.baPrint];
        }
        #endregion

        #region Method

        /// <summary>
        /// Links each header control to its entry in FBills.BillTitles, including all sixteen
        /// user-defined editors, so base code can reach each control through the title property it
        /// serves.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            // The block holding the user-defined editors is handed to the base class as well.
            this.userDefinedBlock = this.Form.blkUserDefined;

            this.FBills.BillTitles[TBillTitleProperty.ftBillDate].Controls = this.Form.edtBillDate;
            this.FBills.BillTitles[TBillTitleProperty.ftBillNumber].Controls = this.Form.edtBillNumber;
            this.FBills.BillTitles[TBillTitleProperty.ftBType].Controls = this.Form.edtBType;
            this.FBills.BillTitles[TBillTitleProperty.ftDType].Controls = this.Form.edtDType;
            this.FBills.BillTitles[TBillTitleProperty.ftEType].Controls = this.Form.edtEType;
            this.FBills.BillTitles[TBillTitleProperty.ftSummary].Controls = this.Form.edtSummary;

            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined01].Controls = this.Form.edtUserDefined01;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined02].Controls = this.Form.edtUserDefined02;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined03].Controls = this.Form.edtUserDefined03;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined04].Controls = this.Form.edtUserDefined04;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined05].Controls = this.Form.edtUserDefined05;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined06].Controls = this.Form.edtUserDefined06;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined07].Controls = this.Form.edtUserDefined07;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined08].Controls = this.Form.edtUserDefined08;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined09].Controls = this.Form.edtUserDefined09;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined10].Controls = this.Form.edtUserDefined10;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined11].Controls = this.Form.edtUserDefined11;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined12].Controls = this.Form.edtUserDefined12;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined13].Controls = this.Form.edtUserDefined13;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined14].Controls = this.Form.edtUserDefined14;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined15].Controls = this.Form.edtUserDefined15;
            this.FBills.BillTitles[TBillTitleProperty.ftUserDefined16].Controls = this.Form.edtUserDefined16;

        }


        /// <summary>
        /// The top image-button panel built by the base class is added to the user-defined panel
        /// when one exists, and to the form's first image-button bar otherwise.
        /// </summary>
        protected override void SetImageButton()
        {
            base.SetImageButton();
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                this.Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        /// <summary>
        /// After the base titles are set, each user-defined editor's label is taken from the
        /// displayName of its matching title entry.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            this.Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined01].displayName;
            this.Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined02].displayName;
            this.Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined03].displayName;
            this.Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined04].displayName;
            this.Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined05].displayName;
            this.Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined06].displayName;
            this.Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined07].displayName;
            this.Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined08].displayName;
            this.Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined09].displayName;
            this.Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined10].displayName;
            this.Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined11].displayName;
            this.Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined12].displayName;
            this.Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined13].displayName;
            this.Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined14].displayName;
            this.Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined15].displayName;
            this.Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.ftUserDefined16].displayName;
        }
        #endregion

        #region Event Method


        /// <summary>
        /// Builds the detail grid's right-click menu from scratch with eight items: item, item
        /// picture, insert row above, insert row below, delete row, and three whole-column
        /// fill/clear actions. Each Tag is a TBillPopupItem value that DoMainGridPopopMenuLoaded
        /// uses to enable or hide the item; BeginGroup starts a new visual group at the item,
        /// picture-free row and fill sections.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // One MenuItem variable is reused; each item gets a new instance before it is
            // configured and added.
            MenuItem mi;
            mi = new MenuItem();
            mi.Text = "存货";
            mi.Tag = TBillPopupItem.popMItem;
            mi.BeginGroup = true;
            mi.Click += DoPtypeMenuClick;
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "存货图片";
            mi.Tag = TBillPopupItem.popMItem;
            mi.Click += DoPtypePictureMenuClick;
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "前插一行";
            mi.Tag = TBillPopupItem.popAddOneRowUp;
            mi.BeginGroup = true;
            mi.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "后插一行";
            mi.Tag = TBillPopupItem.popAddOneRowDown;
            mi.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "删除一行";
            mi.Tag = TBillPopupItem.popDeleteOneRow;
            mi.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "整列填充";
            mi.BeginGroup = true;
            mi.Tag = TBillPopupItem.popClearAllRow;
            mi.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "空白填充";
            mi.Tag = TBillPopupItem.popFillEmptyRow;
            mi.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "整列清空";
            mi.Tag = TBillPopupItem.popFillAllRow;
            mi.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(mi);
        }

        /// <summary>
        /// Adjusts the menu items after the base handling, based on the current mode and the
        /// focused column. Items whose Tag is not a TBillPopupItem, and tagged values not listed in
        /// the switch (such as popMItem), are left as they are.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem mi in e.PopupMenu.Items)
            {
                if (mi.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)mi.Tag)
                    {
                        case TBillPopupItem.popAddOneRowUp:
                        case TBillPopupItem.popAddOneRowDown:
                        case TBillPopupItem.popDeleteOneRow:
                            // Inserting and deleting rows is disabled in Browse mode and allowed
                            // in any other mode.
                            mi.IsEnabled = !(BillModifyState == TBillModifyState.Browse);
                            break;

                        case TBillPopupItem.popClearAllRow:
                        case TBillPopupItem.popFillEmptyRow:
                        case TBillPopupItem.popFillAllRow:
                            // The fill/clear items are first shown and enabled, then both hidden
                            // and disabled if any blocking condition below applies.
                            mi.IsVisible = true;
                            mi.IsEnabled = true;
                            // Blocking conditions: the focused column is read-only, the bill is in
                            // Browse mode, or BillFunction classes the column as basic or as one
                            // that hides fill actions. The grid is expected to have a focused
                            // column here.
                            if (this.Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.Browse ||
                                BillFunction.IsBasicColumn(this.Form.MainGrid.FocusedColumn) ||
                                BillFunction.AllHideFillColumn(this.Form.MainGrid.FocusedColumn))
                            {
                                mi.IsVisible = false;
                                mi.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads a saved bill. The header comes from the first entry of "ndxData" and rows from
        /// "details"; the header values are also copied into BillOldBillInfo for use when saving.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            // The first ndxData entry is cast directly to HashObject, so the list must be present
            // and non-empty.
            HashObject ini = (HashObject)billData.GetValue<IList>("ndxData")[0];
            this.Form.edtBillDate.Text = ini.GetValue<string>("date");
            this.Form.edtBillNumber.Text = ini.GetValue<string>("number");
            // The id is set only when the matching full name is non-empty; otherwise it is
            // blanked, so an editor never holds an id without a displayed name. The same rule
            // applies to the staff and department editors below.
            this.Form.edtBType.Value = (string.IsNullOrEmpty(ini.GetValue<string>("bfullname"))) ? "" : ini.GetValue<string>("btypeid");
            this.Form.edtBType.Text = ini.GetValue<string>("bfullname");
            this.Form.edtEType.Value = (string.IsNullOrEmpty(ini.GetValue<string>("efullname"))) ? "" : ini.GetValue<string>("etypeid");
            this.Form.edtEType.Text = ini.GetValue<string>("efullname");
            this.Form.edtDType.Value = (string.IsNullOrEmpty(ini.GetValue<string>("dfullname"))) ? "" : ini.GetValue<string>("projectid");
            this.Form.edtDType.Text = ini.GetValue<string>("dfullname");
            this.Form.edtSummary.Text = ini.GetValue<string>("summary");
            LoadUserDefineData(ini);

            // The input number is kept in FBills, where DisposeBillData reads it back for bills
            // that are no longer in Build state.
            this.FBills.inputno = ini.GetValue<string>("inputno");
            this.BillOldBillInfo.obDate = ini.GetValue<string>("date");
            this.BillOldBillInfo.obNumber = ini.GetValue<string>("number");
            this.BillOldBillInfo.obInputName = ini.GetValue<string>("inputname");
            // The stored timestamp is what FormatBillXml sends for any bill not in Build state.
            this.BillOldBillInfo.obTimeStamp = ini.GetValue<int>("timestamp");

            // Sets the bill state from the loaded data using the base class's mode value 2, which
            // also goes to AfterLoadBill at the end.
            this.ReSetBillState(2);
            IList detailList = billData.GetValue<IList>("details");

            // Detail rows pass through the XML builder's SetBackDetailData before they are shown,
            // so the grid displays the list after that step.
            this.FBillXml.SetBackDetailData(detailList);
            this.Form.MainGrid.Refresh(detailList);
            // After the grid refresh, each row that carries an item id has its unit data rebuilt
            // by ResetUnit and is written back; empty or null rows are skipped.
            for (Int32 index = 0; index < this.Form.MainGrid.RecordCount; index++)
            {
                IHashObject iniDetail = this.Form.MainGrid.GetRowData(index);
                if (iniDetail == null || string.IsNullOrEmpty(iniDetail.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField.ffBillPtypeValue].szDataBaseName)))
                {
                    continue;
                }
                //单位换算
                this.ResetUnit(this.Form.MainGrid, iniDetail);
                // The rebuilt row is written back in place at the same index, so the row count
                // does not change.
                this.Form.MainGrid.ModifyRowData(index, iniDetail, true);
            }
            // Called after every row is in place, so its work sees the complete grid.
            this.AfterLoadBill(2);
        }



        /// <summary>
        /// Prepares the XML builder with the current bill state and a timestamp, then has it format
        /// the whole bill with the serial-number info read from the bill data.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            // A new bill (Build state) sends timestamp 0. Any other state sends the value read by
            // LoadBillData, tying the save to the version that was loaded.
            if (BillState != TBillState.Build)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// Turns the base class's BillData into the form saved for this voucher type: header totals
        /// and period, then per detail row the ordering, warehouse, unit conversion and rounding
        /// rules below.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData fBillData = base.DisposeBillData(billData);
            //处理表头
            fBillData.period = fBillData.billdate.Month;
            // The input number read at load time is kept only for bills already in a saved state;
            // new bills go without it.
            if (BillState != TBillState.None && BillState != TBillState.NotUsed && BillState != TBillState.Build) fBillData.inputno = FBills.inputno;
            // The header total is the base class's SumTotal; attach is always 1 for this bill.
            fBillData.total = base.SumTotal;
            fBillData.attach = 1;
            //处理表体
            string firstKType = "";
            // These track the first warehouse seen and how many rows have none, updated in the
            // loop below.
            string firstKTypeName = "";
            int noneKType = 0;
            int i = 0;
            // Checked once before the loop, because the answer does not change between rows.
            bool ktypeColExists = BillFunction.CheckKtypeColExists(base.Form.MainGrid);
            foreach (BillDetail detail in billData.Details)
            {
                // Rows are numbered from 1 in custom5 as strings, so three rows carry "1", "2" and
                // "3".
                i++;
                detail.custom5 = i.ToString();
                // Without a warehouse column in the grid, any warehouse id a row carries is
                // dropped; the next fallback then gives it the header warehouse.
                detail.ktypeid = ktypeColExists ? detail.ktypeid : "";
                // The prices as entered, in the row's chosen unit, are copied to the grid-price
                // fields before the unit conversion below divides them.
                detail.gridprice = detail.price;
                detail.griddiscountprice = detail.discountprice;
                detail.gridtaxprice = detail.taxprice;
                // Every row takes the header's business partner, whatever it held before.
                detail.btypeid = fBillData.btypeid;
                // A row with no warehouse of its own inherits the header warehouse.
                detail.ktypeid = detail.ktypeid.Equals(string.Empty) ? fBillData.ktypeid : detail.ktypeid;
                // Each row is saved with usedtype 1 and groupId 0.
                detail.usedtype = 1;
                detail.groupId = 0;
                // A unit rate of 0 is turned into 1 so the unit-2 division below never divides by
                // zero.
                detail.unitrate1 = detail.unitrate1 == 0 ? 1 : detail.unitrate1;
                // New bills reset each row's dlyorder to 0.
                if (BillState == TBillState.Build)
                    detail.dlyorder = 0;
                // Rows entered in unit 2 or unit 3 are converted to the base unit with unitrate1
                // or unitrate2. Example: unit 2, rate 12, qty 3, price 24 gives qty 36 and price
                // 2. The discount and tax prices are divided by the same rate.
                if (detail.unit == 2)
                {
                    // The quantity is first rounded by ToQty and then multiplied by the rate.
                    detail.qty = detail.qty.ToQty() * detail.unitrate1;
                    detail.price = detail.price / detail.unitrate1;
                    detail.discountprice = detail.discountprice / detail.unitrate1;
                    detail.taxprice = detail.taxprice / detail.unitrate1;
                    // The cost price is replaced only when the converted value is above 0.00001,
                    // so a zero or negative cost stays as entered. The same rule applies for unit
                    // 3.
                    double mdTemp = detail.costprice / detail.unitrate1;
                    if (mdTemp > 0.00001) detail.costprice = mdTemp;
                }
                else if (detail.unit == 3)
                {
                    // The unit-3 case mirrors unit 2 but uses unitrate2.
                    detail.qty = detail.qty.ToQty() * detail.unitrate2;
                    detail.price = detail.price / detail.unitrate2;
                    detail.discountprice = detail.discountprice / detail.unitrate2;
                    detail.taxprice = detail.taxprice / detail.unitrate2;
                    double mdTemp = detail.costprice / detail.unitrate2;
                    if (mdTemp > 0.00001) detail.costprice = mdTemp;
                }
                // Rows with no warehouse are counted; the first row that has one records its id
                // and name.
                if (detail.ktypeid.Equals(string.Empty))
                    noneKType++;
                else if (firstKType.Equals(string.Empty))
                {
                    firstKType = detail.ktypeid;
                    firstKTypeName = detail.kfullname;
                }
                // The saved quantity is the row's baseqty rounded by ToQty. The auxiliary and
                // target quantities are rounded the same way.
                detail.qty = ((detail.baseqty)).ToQty();
                detail.fzqty = ((detail.fzqty)).ToQty();
                detail.fzqty2 = ((detail.fzqty2)).ToQty();
                detail.toqty = ((detail.toqty)).ToQty();
                // Totals are rounded with ToTotal, and numeric free fields 14 to 16 with
                // ToNumFreeDom.
                detail.total = ((detail.total)).ToTotal();
                // This bill carries no discount or tax: discount 1, tax 0, and discount total and
                // tax-inclusive total both equal to the row total.
                detail.discount = 1;
                detail.discounttotal = detail.total;
                detail.tax = 0;
                detail.taxtotal = 0;
                detail.tax_total = detail.total;
                detail.costtotal = ((detail.costtotal)).ToTotal();
                detail.invoicetotal = ((detail.invoicetotal)).ToTotal();
                detail.vchtotal = ((detail.vchtotal)).ToTotal();
                detail.gatheringtotal = ((detail.gatheringtotal)).ToTotal();
                detail.freedom14 = ((detail.freedom14)).ToNumFreeDom();
                detail.freedom15 = ((detail.freedom15)).ToNumFreeDom();
                detail.freedom16 = ((detail.freedom16)).ToNumFreeDom();
                // The price is rounded with the tax-price precision when this voucher type is in
                // the dynamic-price list, and with the plain price precision otherwise. Either way
                // the discount price and tax price are set equal to the rounded price.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    detail.price = detail.price.ToTaxPrice();
                    detail.discountprice = detail.price;
                    detail.taxprice = detail.price;
                }
                else
                {
                    detail.price = detail.price.ToPrice();
                    detail.discountprice = detail.price;
                    detail.taxprice = detail.price;
                }
                // A quantity within 0.00001 of zero clears the price, discount price, tax price
                // and settle price, so an empty quantity is never saved with a price.
                if (Math.Abs(detail.qty) < 0.00001)
                {
                    detail.price = 0;
                    detail.discountprice = 0;
                    detail.taxprice = 0;
                    detail.settleprice = 0;
                }
            }
            return fBillData;
        }


        /// <summary>
        /// After the base setup, a grid selector helper is built for the grid that owns the column,
        /// together with this bill and form, and the column is passed to it as the selected column.
        /// </summary>
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            BillIniCommissionGridSelector bgs = new BillIniCommissionGridSelector(((Column)sender).OwningGrid as CMXWGrid, this.FBills, this.Form);
            bgs.DoPtypColumnSelected(sender);
        }

        /// <summary>
        /// 处理表格中点击选择列按钮触发的选择,业务编码和商品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            // Fills the selector's page parameters before its dialog opens. The options depend on
            // the column and on whether the row already has an item, and the header partner and
            // bill date are added as context.
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            // The row may be null when no row is selected; the item-column branch treats that like
            // an empty row.
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            SelectorColumn sc = sender as SelectorColumn;
            // For the item code and name columns, an empty row gets the authorised-only, valuation
            // and search-click options, and a filled row gets only valuation. Both also get
            // multi-select and the item-class option.
            if (sc.DataField == "pusercode" || sc.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    sc.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.tsoOnlyShowAuth, BaseSelectOption.tsoOnlyShowValuate, BaseSelectOption.tsoSearchClick };
                else
                    sc.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.tsoOnlyShowValuate };
                (sc.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.tsoShowPtypMulti);
                (sc.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.tsoShowProTypeClass);
            }
            else
            {
                // Any other selector column gets only the valuation option.
                sc.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.tsoOnlyShowValuate };
            }

            (sc.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.tsoShowPrice);

            // Every column also gets the show-price option, the voucher type, the bill date, the
            // header partner and the real voucher type.
            sc.SelectorPageParams["vchtype"] = FBills.vchtype;

            // The bill date is put under both the "billDate" and the "billdate" keys.
            sc.SelectorPageParams["billDate"] = billDateEdit.Text;
            sc.SelectorPageParams["btypeid"] = this.Form.edtBType.Value;
            // Typed text is passed as a filter only when the user changed it; otherwise the filter
            // is empty.
            sc.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";

            sc.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            sc.SelectorPageParams["billdate"] = billDateEdit.Text;
        }        

        

        /// <summary>
        /// Cancels the cell edit whenever ColumnCanModify refuses the column for this row.
        /// </summary>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            String dataField = e.Column.DataField;
            IHashObject rowData = e.RowData;
            if (!this.ColumnCanModify(e.Column, e.RowIndex, rowData))
                e.Cancel = true;
        }

        /// <summary>
        /// Decides whether a cell may be edited. The base rule is checked first, then this bill's
        /// rules; the first rule that refuses returns false, and true is returned only when none
        /// does. Also used through DoCellBeginEdit.
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;
            String fieldName = column.DataField;
            // Except for the item and warehouse code/name columns, a row with no item id cannot be
            // edited at all, so a new row must start with an item.
            if (fieldName != "pusercode" && fieldName != "pfullname" && fieldName != "kusercode" && fieldName != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }
            // The first and second auxiliary quantity columns are allowed only when BillFunction's
            // checks on the row agree.
            if (fieldName.Equals(this.FBills.BillMainFields[TBillColumnNumField.ffBillFzBaseQty1].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(this.Form.MainGrid, data))
                    return false;
            }

            if (fieldName.Equals(this.FBills.BillMainFields[TBillColumnNumField.ffBillFzBaseQty2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(this.Form.MainGrid, data))
                    return false;
            }
            //当未选定波段号时，波段期和上市期不能被修改
            if ((fieldName.Equals(this.FBills.BillMainFields[TBillColumnNumField.ffBillBlockNoValue].szDataBaseName) || fieldName.Equals(this.FBills.BillMainFields[TBillColumnNumField.ffBillBlockProDate].szDataBaseName)) &&
                data != null &&
                (data.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField.ffBillServiceChargeType].szDataBaseName, 0) == 0))
                return false;
            else if (fieldName.Equals("ct1fullname") && data != null && (Convert.ToInt32(data.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField.ffBillFreedom01Used].szDataBaseName, 0))) == 0)
            {
                // The ct1fullname, ct2fullname, c3typeid and c4typeid columns each depend on a
                // flag field read from the row. A missing field reads as 0 and blocks the edit.
                return false;
            }
            else if (fieldName.Equals("ct2fullname") && data != null && (Convert.ToInt32(data.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField.ffBillInvoiceTotal].szDataBaseName, 0))) == 0)
            {
                return false;
            }
            else if (fieldName.Equals("c3typeid") && data != null && (Convert.ToInt32(data.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField.ffBillInvoiceAmt].szDataBaseName, 0))) == 0)
            {
                return false;
            }
            else if (fieldName.Equals("c4typeid") && data != null && (Convert.ToInt32(data.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField.ffBillInvoiceIdent].szDataBaseName, 0))) == 0)
            {
                return false;
            }
            // The currency rate, price and amount columns can be edited only when the row's
            // currency-id field differs from zero by at least 0.0000001; a null row blocks them.
            if (fieldName == this.FBills.BillMainFields[TBillColumnNumField.ffBillCurrencyRate].szDataBaseName || fieldName == this.FBills.BillMainFields[TBillColumnNumField.ffBillCurrencyPrice].szDataBaseName || fieldName == this.FBills.BillMainFields[TBillColumnNumField.ffBillCurrencyAmt].szDataBaseName)
            {
                if (data == null || Math.Abs(data.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.ffBillCurrencyID].szDataBaseName, 0).ToDouble()) < 0.0000001)
                    return false;
            }
            // Reached only when no rule refused.
            return true;
        }

        /// <summary>
        /// Reacts to a selector column's text being changed by hand. When a name or code cell is
        /// emptied on a row that had a linked id, the id is cleared too, so a row never keeps an id
        /// whose name was removed.
        /// </summary>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            // When isSelector is set, this one change is skipped and the flag is cleared, so only
            // the next change is handled.
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            SelectorColumn sc = sender as SelectorColumn;
            XWGrid grid = sc.OwningGrid as XWGrid;
            // Emptying the item code or name on a row that had an item clears the whole selected
            // row.
            if ((sc.DataField == "pusercode") || (sc.DataField == "pfullname"))
            {
                // The row must already hold a ptypeid; text typed into a new row does not clear
                // anything.
                if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                {
                    if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(sc.DataField)))
                        grid.ModifySelectedRowData(null);
                }
            }
            else if ((sc.DataField == "kusercode") || (sc.DataField == "kfullname"))
            {
                // Emptying the warehouse code or name clears all three warehouse fields. The row
                // is written back if it still has an item, and cleared entirely if it does not.
                if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                {
                    if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(sc.DataField)))
                    {
                        IHashObject rowData = grid.SelectedRowData;
                        rowData["ktypeid"] = "";
                        rowData["kusercode"] = "";
                        rowData["kfullname"] = "";
                        if (!string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                            grid.ModifySelectedRowData(rowData);
                        else
                            grid.ModifySelectedRowData(null);
                    }
                }
            }
            else if (sc.DataField == "ct1fullname")
            {
                // Emptying ct1fullname clears ftypeid with it, and emptying ct2fullname below
                // clears stypeid; the rest of the row is kept.
                if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                {
                    if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(sc.DataField)))
                    {
                        IHashObject rowData = grid.SelectedRowData;
                        rowData["ftypeid"] = "";
                        rowData["ct1fullname"] = "";
                        grid.ModifySelectedRowData(rowData);
                    }
                }
            }
            else if (sc.DataField == "ct2fullname")
            {
                if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                {
                    if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(sc.DataField)))
                    {
                        IHashObject rowData = grid.SelectedRowData;
                        rowData["stypeid"] = "";
                        rowData["ct2fullname"] = "";
                        grid.ModifySelectedRowData(rowData);
                    }
                }
            }

        }

        /// <summary>
        /// Opens the block-number dialog for the row's item and applies the chosen block numbers to
        /// the grid. All grid changes happen in the OnSelected handler: one result updates the
        /// current row, and several results either update matching rows, fill the selected row or
        /// insert copies below it.
        /// </summary>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, Int32 ARow, IHashObject data, Boolean ASelectNextCol, Boolean isAuto)
        {
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            // Does nothing in Browse mode, on a row without an item, or when the row's
            // service-charge-type field is 0. The same field gates block-number editing in
            // ColumnCanModify.
            if (BillModifyState == TBillModifyState.Browse) return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            if (data.GetValue<Int32>(AGrid.CMVchNumbers[TBillColumnNumField.ffBillServiceChargeType].szDataBaseName) == 0)
                return;
            // AOldRow moves down as copies are inserted, while selectRow keeps the original index.
            // hasRefreshSelectRow records whether the selected row has already received a result.
            int AOldRow = ARow;
            int selectRow = AOldRow;
            bool hasRefreshSelectRow = false;

            // The dialog gets the item, the header partner, the row's four user-defined values,
            // the real voucher type, the bill date and the base quantity. The warehouse and
            // pstypeid are passed empty.
            IHashObject param = new HashObject();
            param["style"] = TSelectPStyle.psByPTypeIDWithChangeType;
            param["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ffBillPtypeValue].szDataBaseName);
            param["ktypeid"] = "";
            // Value is boxed before ToString, so it must not be null at this point.
            param["btypeid"] = ((object)(this.Form.edtBType.Value)).ToString();   //客户代码或供应商代码
            param["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom01].szDataBaseName);
            param["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom02].szDataBaseName);
            param["custom3"] = data.GetValue<string>("c3typeid", "");
            param["custom4"] = data.GetValue<string>("c4typeid", "");
            param["pstypeid"] = "";
            param["vchtype"] = FBills.realvchtype;
            param["billdate"] = billDateEdit.Text;
            param["qty"] = data.GetValue<double>("baseqty", 0);
            CommissionGoodsAction action = new CommissionGoodsAction();
            action.PageParams = param;
            // The dialog is shown first, and the OnSelected handler that applies its results is
            // attached afterwards.
            action.Form.ShowModal();
            action.OnSelected += result =>
            {
                // The selected value is cast to a HashObjectList; each entry holds ids, names,
                // block number, production date and an optional input quantity.
                HashObjectList resultList = (HashObjectList)(object)result.Value;
                // A single result updates the row that was passed in. Warehouse and user-defined
                // fields are written only when the grid has the matching column, and the block
                // number and production date are written always.
                if (resultList.Count == 1)
                {
                    if (BillFunction.CheckKtypeColExists(AGrid))
                    {
                        data["ktypeid"] = resultList[0].GetValue<string>("ktypeid");
                        data["kusercode"] = resultList[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = resultList[0].GetValue<string>("ktypeid_kfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom01].szDataBaseName))
                    {
                        data["ftypeid"] = resultList[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = resultList[0].GetValue<string>("ftypeid_ffullname");
                    }

                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom02].szDataBaseName))
                    {
                        data["stypeid"] = resultList[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = resultList[0].GetValue<string>("stypeid_sfullname");
                    }

                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom13].szDataBaseName))
                        data["c3typeid"] = resultList[0].GetValue<string>("c3typeid");
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom14].szDataBaseName))
                        data["c4typeid"] = resultList[0].GetValue<string>("c4typeid");

                    data[AGrid.CMVchNumbers[TBillColumnNumField.ffBillBlockNoValue].szDataBaseName] = resultList[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.ffBillBlockProDate].szDataBaseName] = resultList[0].GetValue<string>("prodate");

                    // The clone is taken before the quantity is written, so the change handler
                    // receives the old and new values and can restore the old row.
                    IHashObject oldRowData1 = data.Clone();
                    // The input quantity replaces the first auxiliary quantity only when its
                    // magnitude is above 0.00001; a zero leaves the row's quantity alone.
                    if (Math.Abs(resultList[0].GetValue<double>("inputqty")) > 0.00001)
                        data[AGrid.CMVchNumbers[TBillColumnNumField.ffBillFzBaseQty1].szDataBaseName] = resultList[0].GetValue<double>("inputqty");

                    // The row is written to the grid before the recalculations so they run on the
                    // updated values.
                    AGrid.ModifySelectedRowData(data);
                    Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFzBaseQty1].szDataBaseName);
                    // The change event carries the new and old values of the first auxiliary
                    // quantity, so the calculation can work from the difference.
                    ColumnChangeEventArgs cce = new ColumnChangeEventArgs(data, ARow, column, data.GetValue(column.DataField), oldRowData1.GetValue(column.DataField));
                    BillIniCommissionCalc.FieldColumnChange(column, cce, -1, true, oldRowData1);
                    // The quantity formula runs only when a quantity was set; the block-number and
                    // production-date formulas always run.
                    if (Math.Abs(resultList[0].GetValue<double>("inputqty")) > 0.00001)
                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ffBillFzBaseQty1].szDataBaseName, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ffBillBlockNoValue].szDataBaseName, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ffBillBlockProDate].szDataBaseName, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    // Several results: each is first matched against existing rows. A match has
                    // its quantity updated; otherwise the result fills the selected row if that
                    // row is still unused, or else goes into a copy inserted below.
                    for (int k = 0; k < resultList.Count; k++)
                    {
                        bool hasInsert = false;
                        // Each result starts from a fresh copy of the original row, so values from
                        // earlier results never leak into later inserted rows.
                        IHashObject oldData = data.Clone();
                        // dlyorder is cleared so the inserted copy does not keep the source row's
                        // value.
                        oldData["dlyorder"] = 0;
                        IHashObject rso = resultList[k];
                        TBillBlockNoInfo billBlockNoInfo = new TBillBlockNoInfo();
                        billBlockNoInfo.PtypeId = rso.GetValue<string>("ptypeid", "");
                        billBlockNoInfo.UserDefined01 = rso.GetValue<string>("ftypeid", "");
                        billBlockNoInfo.UserDefined02 = rso.GetValue<string>("stypeid", "");
                        billBlockNoInfo.UserDefined03 = rso.GetValue<string>("c3typeid", "");
                        billBlockNoInfo.UserDefined04 = rso.GetValue<string>("c4typeid", "");
                        // Searches every grid row; the first one that matches is updated and the
                        // search stops there.
                        for (int j = 0; j <= AGrid.RecordCount - 1; j++)
                        {
                            IHashObject rowData = AGrid.GetRowData(j);
                            if (rowData == null) continue;
                            string curPTypeID = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ffBillPtypeValue].szDataBaseName, "");
                            string curBlockNo = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ffBillBlockNoValue].szDataBaseName, "");
                            string curProDate = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ffBillBlockProDate].szDataBaseName, "");

                            string curFree01 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom01].szDataBaseName, "");
                            string curFree02 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom02].szDataBaseName, "");
                            string curFree13 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom13].szDataBaseName, "");
                            string curFree14 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom14].szDataBaseName, "");

                            // A row matches when its item, all four user-defined values, block
                            // number and production date equal the result's. A missing production
                            // date on the row counts as an empty string.
                            if (billBlockNoInfo.PtypeId.Equals(curPTypeID) &&
                                billBlockNoInfo.UserDefined01.Equals(curFree01) &&
                                billBlockNoInfo.UserDefined02.Equals(curFree02) &&
                                billBlockNoInfo.UserDefined03.Equals(curFree13) &&
                                billBlockNoInfo.UserDefined04.Equals(curFree14) &&

                                rso.GetValue<string>("blockno").Equals(curBlockNo) &&
                                rso.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(curProDate) ? "" : curProDate))
                            {
                                // As in the single-result path, the old row is cloned before the
                                // quantity is set, so the change event gets both values.
                                IHashObject oldRowData = rowData.Clone();
                                if (Math.Abs(rso.GetValue<double>("inputqty")) > 0.00001)
                                    rowData[AGrid.CMVchNumbers[TBillColumnNumField.ffBillFzBaseQty1].szDataBaseName] = rso.GetValue<double>("inputqty");

                                AGrid.ModifyRowData(j, rowData, true);

                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFzBaseQty1].szDataBaseName);
                                ColumnChangeEventArgs cce = new ColumnChangeEventArgs(rowData, j, column, rowData.GetValue(column.DataField), oldRowData.GetValue(column.DataField));
                                BillIniCommissionCalc.FieldColumnChange(column, cce, j, true, oldRowData);
                                if (Math.Abs(rso.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ffBillFzBaseQty1].szDataBaseName, j, false);
                                hasInsert = true;
                                // If the matching row is the originally selected row, that row
                                // counts as used, and a later unmatched result is inserted below
                                // it rather than written over it.
                                if (j == selectRow)
                                    hasRefreshSelectRow = true;
                                break;
                            }
                        }
                        // No existing row matched this result.
                        if (!hasInsert)
                        {
                            // The first unmatched result, if the selected row was not already
                            // updated by a match, is written into the selected row itself,
                            // including warehouse, user-defined, block number and date.
                            if (!hasRefreshSelectRow)
                            {
                                IHashObject rowData = AGrid.GetRowData(selectRow);
                                rowData[AGrid.CMVchNumbers[TBillColumnNumField.ffBillBlockNoValue].szDataBaseName] = rso.GetValue<string>("blockno");
                                rowData[AGrid.CMVchNumbers[TBillColumnNumField.ffBillBlockProDate].szDataBaseName] = rso.GetValue<string>("prodate");
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    rowData["ktypeid"] = rso.GetValue<string>("ktypeid");
                                    rowData["kusercode"] = rso.GetValue<string>("ktypeid_kusercode");
                                    rowData["kfullname"] = rso.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom01].szDataBaseName))
                                {
                                    rowData["ftypeid"] = rso.GetValue<string>("ftypeid");
                                    rowData["ct1fullname"] = rso.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom02].szDataBaseName))
                                {
                                    rowData["stypeid"] = rso.GetValue<string>("stypeid");
                                    rowData["ct2fullname"] = rso.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom13].szDataBaseName))
                                    rowData["c3typeid"] = rso.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom14].szDataBaseName))
                                    rowData["c4typeid"] = rso.GetValue<string>("c4typeid");
                                // The clone is taken after the other fields are set but before the
                                // quantity, so only the quantity differs between the old and new
                                // values.
                                IHashObject oldRowData = rowData.Clone();
                                if (Math.Abs(rso.GetValue<double>("inputqty")) > 0.00001)
                                    rowData[AGrid.CMVchNumbers[TBillColumnNumField.ffBillFzBaseQty1].szDataBaseName] = rso.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(selectRow, rowData, true);

                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFzBaseQty1].szDataBaseName);
                                ColumnChangeEventArgs cce = new ColumnChangeEventArgs(rowData, selectRow, column, rowData.GetValue(column.DataField), oldRowData.GetValue(column.DataField));
                                BillIniCommissionCalc.FieldColumnChange(column, cce, selectRow, true, oldRowData);
                                if (Math.Abs(rso.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ffBillFzBaseQty1].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ffBillBlockNoValue].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ffBillBlockProDate].szDataBaseName, selectRow, false);
                                // From here on, further unmatched results are inserted as new
                                // rows.
                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                // The row copy takes this result's warehouse, user-defined values,
                                // block number and date, then is inserted at AOldRow.
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    oldData["ktypeid"] = rso.GetValue<string>("ktypeid");
                                    oldData["kusercode"] = rso.GetValue<string>("ktypeid_kusercode");
                                    oldData["kfullname"] = rso.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom01].szDataBaseName))
                                {
                                    oldData["ftypeid"] = rso.GetValue<string>("ftypeid");
                                    oldData["ct1fullname"] = rso.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom02].szDataBaseName))
                                {
                                    oldData["stypeid"] = rso.GetValue<string>("stypeid");
                                    oldData["ct2fullname"] = rso.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom13].szDataBaseName))
                                    oldData["c3typeid"] = rso.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFreedom14].szDataBaseName))
                                    oldData["c4typeid"] = rso.GetValue<string>("c4typeid");

                                oldData[AGrid.CMVchNumbers[TBillColumnNumField.ffBillBlockNoValue].szDataBaseName] = rso.GetValue<string>("blockno");
                                oldData[AGrid.CMVchNumbers[TBillColumnNumField.ffBillBlockProDate].szDataBaseName] = rso.GetValue<string>("prodate");
                                // The code then treats the new row as index AOldRow + 1 for the
                                // change event and formulas.
                                AGrid.InsertForceRowData(AOldRow, oldData);

                                IHashObject oldRowData = oldData.Clone();
                                if (Math.Abs(rso.GetValue<double>("inputqty")) > 0.00001)
                                    oldData[AGrid.CMVchNumbers[TBillColumnNumField.ffBillFzBaseQty1].szDataBaseName] = rso.GetValue<double>("inputqty");

                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.ffBillFzBaseQty1].szDataBaseName);
                                ColumnChangeEventArgs cce = new ColumnChangeEventArgs(oldData, AOldRow + 1, column, oldData.GetValue(column.DataField), oldRowData.GetValue(column.DataField));
                                BillIniCommissionCalc.FieldColumnChange(column, cce, AOldRow + 1, true, oldRowData);
                                if (Math.Abs(rso.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ffBillFzBaseQty1].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ffBillBlockNoValue].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ffBillBlockProDate].szDataBaseName, AOldRow + 1, false);
                                // Moving AOldRow down keeps inserts in result order. For example,
                                // with selected row 4 and three unmatched results, the first fills
                                // row 4, the second is handled as row 5 and the third as row 6.
                                AOldRow = AOldRow + 1;
                            }
                        }
                    }
                }
                // When asked, focus moves to the next editable column after the focused one, if
                // there is one.
                if (ASelectNextCol)
                {
                    Column next = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (next != null)
                        next.Focus();
                }
                // Set after every result is applied, whatever the earlier mode was.
                this.BillModifyState = TBillModifyState.Build;
            };
        }

        /// <summary>
        /// Double-clicking the base-unit cell opens a unit picker for the row's item and, if a
        /// different unit is chosen, converts the row to it through ChangeUnit.
        /// </summary>
        public override void DoMainGridBaseUnitDblClick(object sender, System.EventArgs e)
        {
            //先记个老的单位编码，以后有用
            base.DoMainGridBaseUnitDblClick(sender, e);
            // Ignored in Browse mode and on rows without an item.
            if (BillModifyState == TBillModifyState.Browse) return;
            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            // The clone is taken before any change, so ChangeUnit and the hook get the row as it
            // was before the unit switch.
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            string freedom14 = rowData.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField.ffBillBaseUnitName].szDataBaseName, "");
            string freedom13 = rowData.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField.ffBillUnit2Name].szDataBaseName, "");
            string specialwarehouse = rowData.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField.ffBillFreedom15].szDataBaseName, "");
            // && binds tighter than ||, so this returns when the base unit name is empty, or when
            // the unit-2 name and the Freedom15 field are both empty. Example: base unit set,
            // unit-2 name empty, Freedom15 set lets the picker open.
            if (freedom14.Equals(string.Empty) || freedom13.Equals(string.Empty) && specialwarehouse.Equals(string.Empty)) return;
            IHashObject param = new HashObject();
            param["ptypeid"] = rowData.GetValue<string>("ptypeid", "");

            // The picker receives only the item id.
            SelectUnitAction action = new SelectUnitAction();
            action.PageParams = param;
            action.Form.ShowModal();
            // Both the old and the new unit default to 1 when missing. ChangeUnit runs only when
            // they differ, so picking the current unit changes nothing.
            action.OnSelected += (result) =>
            {
                int oldUnit = rowData.GetValue<int>(this.FBills.BillMainFields[TBillColumnNumField.ffBillUnitType].szDataBaseName, 1);
                int newUnit = result.GetValue<int>("unit", 1);
                if (!oldUnit.Equals(newUnit))
                {
                    this.ChangeUnit(rowData, oldData, oldUnit, newUnit, result);
                }
            };
        }

        /// <summary>
        /// Switches a row to a new unit and recalculates it. The hook sees the old row first, the
        /// new unit is then written, and the unit-column calculation, AfterChangeUnit and the
        /// currency-rate formula follow before the row is written back to the selected grid row.
        /// </summary>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            // When the currency-id field is zero or missing, it and the FzBaseQty1_nobr field are
            // set to an explicit 0 before the recalculation.
            if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.ffBillCurrencyID].szDataBaseName, 0.0)) < 0.0000001)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.ffBillCurrencyID].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.ffBillFzBaseQty1_nobr].szDataBaseName] = 0;
            }
            // The hook receives the old row together with both unit values, before the row's unit
            // is changed.
            HookObject.HookBillAfterChangeUnit(this.FBills.vchtype, this.billMainGrid, oldData, newUnit, oldUnit);
            // The new unit is written to the row before the recalculation calls that follow.
            rowData["unit"] = newUnit;

            // Runs with null event args and row -1, passing only the unit column and the old row.
            BillIniCommissionCalc.GridUnitColumnChange(this.Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.ffBillUnitType].szDataBaseName), null, -1, true, oldData);
            this.AfterChangeUnit(this.Form.MainGrid, rowData, false);
            base.CalcGridFormula(Form.MainGrid, Form.MainGrid.CMVchNumbers[TBillColumnNumField.ffBillCurrencyRate].szDataBaseName, Form.MainGrid.SelectedRowIndex, false);
            // Writes the recalculated row into the selected grid row, so the row must still be
            // selected when the picker returns.
            this.Form.MainGrid.ModifySelectedRowData(rowData);
        }

        /// <summary>
        /// Builds selector parameters for a column, as ColumnSelectorPageParams requires. It reuses
        /// the column's own parameter hash when it has one, so changes stay on that object, and
        /// otherwise starts a new hash.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            IHashObject param = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            // The option rules match DoMainGridPtypeColumnButtonClick, but this version adds
            // neither the show-price option nor the dates and real voucher type.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    param["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.tsoOnlyShowAuth, BaseSelectOption.tsoOnlyShowValuate, BaseSelectOption.tsoSearchClick};
                else
                    param["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.tsoOnlyShowValuate };
                (param["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.tsoShowPtypMulti);
                (param["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.tsoShowProTypeClass);
            }
            else
            {
                param["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.tsoOnlyShowValuate };
            }
            param["vchtype"] = FBills.vchtype;

            param["btypeid"] = this.Form.edtBType.Value;
            // Typed text becomes the filter only when the user changed it.
            param["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return param;
        }
        #endregion

        #region 供应商期初
        /// <summary>
        /// Sets the voucher type and the main grid reference before the base loading runs, so the
        /// base loading sees this bill's type and grid.
        /// </summary>
        public override void DoFormLoading(object sender, System.EventArgs e)
        {
            this.FBills.vchtype = 203;
            billMainGrid = this.Form.MainGrid;
            base.DoFormLoading(sender, e);
        }
        #endregion

        #region 辅助帮助

        /// <summary>
        /// Opens the help topic for this bill; false is passed as the second argument.
        /// </summary>
        internal void DobtnHelpClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("期初/203委托代销期初结存单", false);
        }


        #endregion
        #region BillFillFuncs 成员

        /// <summary>
        /// A row is empty when it is missing or has no item id; checkFocusColumn does not change
        /// the result.
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject rowData = grid.GetRowData(nRow);
            return rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(this.FBills.BillMainFields[TBillColumnNumField.ffBillPtypeValue].szDataBaseName));
        }

        /// <summary>
        /// Row calculation for the fill functions is handed entirely to
        /// BillIniCommissionCalc.CalcBillRow.
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            BillIniCommissionCalc.CalcBillRow(nRow, column, e, oldData);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Passes an existing form to the base class.
        /// </summary>
        public BillIniCommissionAction(BillIniCommissionForm form)
            : base(form)
        {
        }

        public BillIniCommissionAction()
        {
        }
        #endregion

        #region Override
        /// <summary>
        /// Builds the form from the gaml layout file at this resource path.
        /// </summary>
        protected override BillIniCommissionForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BillIniCommissionForm>("StockManage/Bills/BillIniCommission.gaml");
        }
        #endregion


        /// <summary>
        /// Explicit BillFillFuncs member that forwards to the base class's GetBills.
        /// </summary>
        TBills BillFillFuncs.GetBills()
        {
            return this.GetBills();
        }
    }
}
