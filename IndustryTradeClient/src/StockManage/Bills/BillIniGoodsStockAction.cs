/*
 * Drives the form of a stock bill of voucher type 201 by overriding hooks of BillParentAction. It
 * loads the GAML layout, binds the header controls and sixteen user-defined fields, and sets
 * button and grid-menu enablement from BillState, BillModifyState and the user's function
 * permissions. A saved bill arrives through LoadBillData, which fills the header from the first
 * ndxData entry and the grid from details; a bill opened for building is instead filled by
 * AutoBuildSelf from PageParams after initialization finishes. Before saving, DisposeBillData
 * normalizes every detail row, and FormatBillXml passes the data and the serial records from
 * LoadBillSerialInfo to the FBillXml formatter created in SetBillClass. Grid handlers limit which
 * cells can be edited, clear rows when key text is erased, split or merge rows after a batch pick
 * and convert units, while DopmiToBillIniFactStockClick asks the service for data to build a bill
 * of type 202.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.StockManage.Bills.BillCheck;
using CommonServer.Selector;
using Galbenia.Windows.Common;
using IndustryTradeServer.StockManage.Bills.Proxy;
using CommonClient.Bills;
using CommonClient.Selector;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Carpa.Net;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills.BillsXml.StockManage;
using IndustryTradeClient.StockManage.Bills.BillSelector;
using ClientCommonLibrary.Bills.BillsCalc;

namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// The generic arguments fix the form and service proxy types. Form is therefore a
    /// BillIniGoodsStockForm with typed controls, and Service can be cast to
    /// BillIniGoodsStockServiceProxy when a follow-up bill is built.
    /// </summary>
    public class BillIniGoodsStockAction : BillParentAction<BillIniGoodsStockForm, BillIniGoodsStockServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {


        /// <summary>
        /// Hands an existing form to the base constructor, so no layout is loaded here.
        /// </summary>
        public BillIniGoodsStockAction(BillIniGoodsStockForm form)
            : base(form)
        {
        }

        public BillIniGoodsStockAction()
        {
        }

        protected override BillIniGoodsStockForm CreateForm()
        {
            // The layout is read from the GAML file at this relative path. The typed form exposes
            // its controls, such as MainGrid, SerialGrid and edtKType, which the rest of the class
            // uses directly by name.
            return GamlReader.LoadForm<BillIniGoodsStockForm>("StockManage/Bills/BillIniGoodsStock.gaml");
        }

        #region Form Events
        public override void Initialize()
        {
            // vchtype is set before base.Initialize, so the base setup and GetBillName see this
            // bill type.
            FBills.vchtype = 201;
            base.Initialize();
            // The title text is looked up from vchtype, so it reads correctly only because vchtype
            // was set to 201 above. The header label then shows the same text as the window title.
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            // The label's Tag carries the red colour marker from TLabelWordColor for the title
            // text.
            Form.LbTitle.Tag = TLabelWordColor.labelwordColorRed;
            // Every initialized form starts in the new-bill mode before any open-type handling
            // runs.
            BillModifyState = TBillModifyState.msNew;
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            // ProcessBillOpenType runs before AutoBuildSelf, which reads FBills.openType to decide
            // whether to fill the bill from PageParams.
            ProcessBillOpenType();
            AutoBuildSelf();
        }


        private void AutoBuildSelf()
        {
            // A build-open bill is switched to browse mode before loading, so the load runs only
            // once. Loading is posted to the dispatcher so it runs after initialization finishes.
            if (FBills.openType == TBillOpenType.botBuildBill)
            {
                // Because the open type is switched before the posted callback runs, a later call
                // to AutoBuildSelf finds browse mode and posts nothing.
                FBills.openType = TBillOpenType.botBrowse;
                Form.Dispatcher.BeginInvoke(() =>
                {
                    // PageParams must hold the details and ndxData lists that
                    // LoadBillDataFromOther reads. The serial data is optional: a missing
                    // serialdata key gives null to LoadSerialInfo.
                    LoadBillDataFromOther(PageParams);
                    LoadSerialInfo(PageParams.GetValue<IList>("serialdata", null));
                });
            }
        }

        /// <summary>
        /// Fills header controls and grid rows from data passed by another page. Unlike
        /// LoadBillData, it sets no date, number, input number or timestamp, and it leaves the bill
        /// state alone. Once details is present, ndxData must hold at least one entry.
        /// </summary>
        private void LoadBillDataFromOther(IHashObject data)
        {
            IList details = data.GetValue<IList>("details");
            // When details is missing, the method returns before the grid is cleared, so header
            // and rows keep whatever they showed.
            if (details == null)
                return;
            // i starts at -1, so the increment inside the loop makes the first row index 0.
            // Example: if the grid has RowCount 3 after Clear, details 0 and 1 overwrite rows 0
            // and 1, and the third and any later details are appended.
            int i = -1;
            Form.MainGrid.Clear();
            // The header is taken from the first entry of ndxData. The bill's warehouse, partner,
            // employee, department and summary come from that entry.
            IHashObject ndxHashObject = data.GetValue<IList>("ndxData")[0] as IHashObject;
            Form.edtBType.Value = ndxHashObject.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxHashObject.GetValue<string>("bfullname");
            Form.edtEType.Value = ndxHashObject.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxHashObject.GetValue<string>("efullname");
            Form.edtDType.Value = ndxHashObject.GetValue<string>("projectid");
            Form.edtDType.Text = ndxHashObject.GetValue<string>("dfullname");
            Form.edtKType.Value = ndxHashObject.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndxHashObject.GetValue<string>("kfullname");
            Form.edtSummary.Text = ndxHashObject.GetValue<string>("summary");
            // User-defined header values are read from the same first ndxData entry as the named
            // header fields above.
            LoadUserDefineData(ndxHashObject);

            foreach (HashObject detail in details)
            {
                // Each copied row starts at batch index 0. An empty operbillno falls back to the
                // source row's number.
                detail[FBills.BillMainFields[TBillColumnNumField.whichBatch].szDataBaseName] = 0;
                if (detail.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.operbillno].szDataBaseName).Equals(string.Empty))
                    detail[FBills.BillMainFields[TBillColumnNumField.operbillno].szDataBaseName] = detail.GetValue<string>("number");
                // Unit fields are reset on the detail object before it reaches the grid, so each
                // row is placed with its units already adjusted.
                ResetUnit(Form.MainGrid, detail);
                i++;
                // The first rows overwrite existing grid rows while the index stays below RowCount
                // - 1. Any remaining rows are appended.
                if (i < Form.MainGrid.RowCount - 1)
                    Form.MainGrid.ModifyRowData(i, detail);
                else
                    Form.MainGrid.AppendRowData(detail);
            }

            // Freedom fields are reset once, after every detail has been placed in the grid.
            ResetBillFreedomField();
        }

        protected override void ClearBillData()
        {
            base.ClearBillData();
        }

        /// <summary>
        /// The base runs first, then the formatter and checker for this bill are created.
        /// FormatBillXml and LoadBillData both call FBillXml, which is the BillIniGoodsStockXml
        /// created here once this override has run. The checker receives FBills and the form, so it
        /// sees the same bill state and controls.
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            FBillXml = new BillIniGoodsStockXml(FBills.vchtype);
            FBillChecker = new BillIniGoodsStockChecker(FBills, Form);
        }
        #endregion

        #region Set Form Control
        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            // Hands the form's header controls to fields the base keeps. billDateEdit is read
            // later for the bill date that is passed to the selectors and the batch picker.
            this.billNumberEdit = Form.edtBillNumber;
            this.billDateEdit = Form.edtBillDate;
            this.imageAudit = Form.imgAudit;
            this.imageBillMark = Form.imgBillMark;
            this.lbAuditor = Form.lbAuditor;
            this.lbPrintCount = Form.lbPrintCount;
            this.ckShowPopTip = Form.ckbShowPopTip;
        }

        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // Saving needs save permission and either an editing state, or a reading state with
            // the bill in audit, new or out state.
            Form.btnSave.MainBtnEnable = (PowerDetail.Detail[FuncDetailPowers.fdpSave] && (BillModifyState == TBillModifyState.msEditing || (BillModifyState == TBillModifyState.msReading && (!(BillState != TBillState.bsAudit && BillState != TBillState.bsNew) || BillState == TBillState.bsOut))));
            // Cancel is enabled in both the reading and the editing mode. Several rules below
            // switch Modify and Delete off whenever Cancel is on, so this value must be computed
            // before them.
            Form.btnCancel.IsEnabled = (BillModifyState == TBillModifyState.msReading || BillModifyState == TBillModifyState.msEditing);
            if (BillUseAuditing)
            {
                // With auditing on, Modify first needs either a new bill with the edit-other
                // permission or an audited bill with the modify-audited permission. Example: a new
                // bill with edit-other granted, Cancel off, not in its end state and shown in view
                // mode ends with Modify enabled.
                Form.btnModify.IsEnabled = (BillState == TBillState.bsNew && PowerDetail.Detail[FuncDetailPowers.fdpEditOtherBill]) || (BillState == TBillState.bsAudit && PowerDetail.Detail[FuncDetailPowers.fdpModifyAuditedBill]);
                // Modify is never enabled while Cancel is enabled or the bill is in its end state.
                // It also needs the view state.
                Form.btnModify.IsEnabled = (!Form.btnCancel.IsEnabled) && Form.btnModify.IsEnabled && (!FBills.isEndState);
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && ((BillState == TBillState.bsNew || BillState == TBillState.bsAudit)) && (BillModifyState == TBillModifyState.msViewBalanceBill);
            }
            else
            {
                // Without auditing, out-state bills join new bills under the edit-other
                // permission. The final step keeps only the out and audit states, so with auditing
                // off a new-state bill ends with Modify disabled.
                Form.btnModify.IsEnabled = ((BillState == TBillState.bsNew || BillState == TBillState.bsOut) && PowerDetail.Detail[FuncDetailPowers.fdpEditOtherBill]) || (BillState == TBillState.bsAudit && PowerDetail.Detail[FuncDetailPowers.fdpModifyAuditedBill]);
                Form.btnModify.IsEnabled = (!Form.btnCancel.IsEnabled) && Form.btnModify.IsEnabled && ((PowerDetail.Detail[FuncDetailPowers.fdpEditOtherBill]
                    || PowerDetail.Detail[FuncDetailPowers.fdpModifyAuditedBill])) && (!FBills.isEndState);
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && ((BillState == TBillState.bsOut || BillState == TBillState.bsAudit)) && (BillModifyState == TBillModifyState.msViewBalanceBill);
            }
            // Bills of the previous year can never be modified.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (!FIsLastYear);
            // Delete needs Cancel off, the delete permission and one of the five listed states.
            // ExtendFuc.In tests whether BillState is in that list.
            Form.btnDelete.IsEnabled = (!Form.btnCancel.IsEnabled) && ExtendFuc.In(BillState, TBillState.bsNew, TBillState.bsAudit, TBillState.bsModify, TBillState.bsOut, TBillState.bsNeedReAudit) && (PowerDetail.Detail[FuncDetailPowers.fdpDeleteBill]);
            // Print needs the print permission and a modify state other than new or none.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdpPrint]
                                      && BillModifyState != TBillModifyState.msNew && BillModifyState != TBillModifyState.msNone
                                      && PowerDetail.Detail[FuncDetailPowers.fdpPrint];
            // Building a follow-up bill is only possible while viewing a bill in the out state.
            Form.btnBuildBill.IsEnabled = Form.btnBuildBill.IsVisible && BillModifyState == TBillModifyState.msViewBalanceBill && BillState == TBillState.bsOut;
        }

        /// <summary>
        /// Links each header title entry to the control that shows it: date, number, partner,
        /// department, employee, warehouse, memo and sixteen user-defined edits. SetBillTitle later
        /// reads displayName from these same entries to set the labels.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;
            FBills.BillTitles[TBillTitleProperty.vchDate].Controls = (Form.edtBillDate);
            FBills.BillTitles[TBillTitleProperty.vchNumber].Controls = (Form.edtBillNumber);
            FBills.BillTitles[TBillTitleProperty.BTypeID].Controls = (Form.edtBType);
            FBills.BillTitles[TBillTitleProperty.DeptTypeID].Controls = (Form.edtDType);
            FBills.BillTitles[TBillTitleProperty.EtpTypeID].Controls = (Form.edtEType);
            FBills.BillTitles[TBillTitleProperty.KTypeID].Controls = (Form.edtKType);
            FBills.BillTitles[TBillTitleProperty.vchMemo].Controls = (Form.edtSummary);
            FBills.BillTitles[TBillTitleProperty.UserDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.UserDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.UserDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.UserDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.UserDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.UserDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.UserDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.UserDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.UserDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.UserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.UserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.UserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.UserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.UserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.UserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.UserDefined16].Controls = Form.edtUserDefined16;
        }

        protected override void SetImageButton()
        {
            base.SetImageButton();
            // The image buttons go into the user-defined panel when it exists, and otherwise into
            // hbImgBtn1.
            if (userDefinedPanel!=null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
               Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        protected override void SetBillTitle()
        {
            // The base runs first. Each user-defined edit's label then takes the displayName its
            // title entry holds at that point.
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.UserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.UserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.UserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.UserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.UserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.UserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.UserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.UserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.UserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.UserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.UserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.UserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.UserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.UserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.UserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.UserDefined16].displayName;
        }

        #endregion

        #region Form MainGrid Popoup Event
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Builds nine items in three groups, each group started by BeginGroup: product,
            // product picture and serial number; insert above, insert below and delete row; fill
            // column, fill blanks and clear column. DoMainGridPopopMenuLoaded switches on each
            // item's Tag, and both product items share popPType. The base is not called here.
            MenuItem menuItem;
            menuItem = new MenuItem();
            menuItem.Text = "存货";
            menuItem.Tag = TBillPopupItem.popPType;
            menuItem.BeginGroup = true;
            menuItem.Click += DoPtypeMenuClick;
            e.PopupMenu.Items.Add(menuItem);

            menuItem = new MenuItem();
            menuItem.Text = "存货图片";
            menuItem.Tag = TBillPopupItem.popPType;
            menuItem.Click += DoPtypePictureMenuClick;
            e.PopupMenu.Items.Add(menuItem);

            menuItem = new MenuItem();
            menuItem.Text = "序列号";
            menuItem.Tag = TBillPopupItem.popSerialNo;
            menuItem.Click += DobtnSerialNoClick;
            e.PopupMenu.Items.Add(menuItem);

            menuItem = new MenuItem();
            menuItem.Text = "前插一行";
            menuItem.Tag = TBillPopupItem.popInsertRow;
            menuItem.BeginGroup=true;
            menuItem.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(menuItem);

            menuItem = new MenuItem();
            menuItem.Text = "后插一行";
            menuItem.Tag = TBillPopupItem.popAddRow;
            menuItem.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(menuItem);

            menuItem = new MenuItem();
            menuItem.Text = "删除一行";
            menuItem.Tag = TBillPopupItem.popDelRow;
            menuItem.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(menuItem);

            menuItem = new MenuItem();
            menuItem.Text = "整列填充";
            menuItem.BeginGroup = true;
            menuItem.Tag = TBillPopupItem.popFillRow;
            menuItem.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(menuItem);

            menuItem = new MenuItem();
            menuItem.Text = "空白填充";
            menuItem.Tag = TBillPopupItem.popFillEmptyRow;
            menuItem.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(menuItem);

            menuItem = new MenuItem();
            menuItem.Text = "整列清空";
            menuItem.Tag = TBillPopupItem.popClearAllRow;
            menuItem.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(menuItem);
        }

        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // The base adjusts the menu first. This loop then overrides enablement only for items
            // tagged with a TBillPopupItem value.
            base.DoMainGridPopopMenuLoaded(sender, e);
            MenuItem menuItem;
            foreach (IControl control in e.PopupMenu.Items)
            {
                menuItem = (MenuItem)control;
                // Items whose Tag is not a TBillPopupItem keep whatever state they already had.
                if (menuItem.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)menuItem.Tag)
                    {

                        // Product, product-select, partner and warehouse items fall through to
                        // break and keep their state.
                        case TBillPopupItem.popPType:


                        case TBillPopupItem.popPTypeSelect:
                            break;
                        case TBillPopupItem.popBType:
                            break;
                        case TBillPopupItem.popKType:
                            //仓库选择
                            break;

                        case TBillPopupItem.popInsertRow:
                        case TBillPopupItem.popAddRow:
                        case TBillPopupItem.popDelRow:
                            // Row insert and delete are disabled while only viewing a bill.
                            menuItem.IsEnabled = (BillModifyState != TBillModifyState.msViewBalanceBill);
                            break;
                        case TBillPopupItem.popFillRow:
                        case TBillPopupItem.popFillEmptyRow:
                        case TBillPopupItem.popClearAllRow:
                            // Both flags are reset to true each time the menu opens, so an item
                            // hidden for an earlier focused column does not stay hidden.
                            menuItem.IsVisible = true;
                            menuItem.IsEnabled = true;
                            // Fill and clear commands are hidden on read-only, basic and
                            // fill-hidden columns, and while viewing.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.msViewBalanceBill || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                menuItem.IsVisible = false;
                                menuItem.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }
        #endregion

        #region Form Data Process



        protected override void LoadBillData(IHashObject billData)
        {
            // Base loading runs first. The header is then read from the first ndxData entry, which
            // must exist.
            base.LoadBillData(billData);


            // 获取表头数据
            HashObject ndxData = (HashObject)billData.GetValue<IList>("ndxData")[0];

            // 加载表头数据

            Form.edtBillDate.Text = ndxData.GetValue<string>("date");
            Form.edtBillNumber.Text = ndxData.GetValue<string>("number");
            // A type id is kept only when its full name is present, so a deleted or nameless type
            // shows as empty.
            Form.edtBType.Value = (string.IsNullOrEmpty(ndxData.GetValue<string>("bfullname")) ? "" :
                ndxData.GetValue<string>("btypeid"));
            Form.edtBType.Text = ndxData.GetValue<string>("bfullname");

            Form.edtEType.Value = (string.IsNullOrEmpty(ndxData.GetValue<string>("efullname")) ? "" :
                ndxData.GetValue<string>("etypeid"));
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");

            Form.edtDType.Value = (string.IsNullOrEmpty(ndxData.GetValue<string>("dfullname")) ? "" :
                ndxData.GetValue<string>("projectid"));
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtKType.Value = (string.IsNullOrEmpty(ndxData.GetValue<string>("kfullname")) ? "" :
                ndxData.GetValue<string>("ktypeid"));
            Form.edtKType.Text = ndxData.GetValue<string>("kfullname");

            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            LoadUserDefineData(ndxData);

            // inputno is kept on FBills. DisposeBillData copies it back into the saved data only
            // for states other than reject, none and audit.
            FBills.inputno = ndxData.GetValue<string>("inputno");

            // 表头Control属性赋值
            BillOldBillInfo.obDate = ndxData.GetValue<string>("date");
            // Together with the date above, the loaded number, input name and timestamp are kept
            // as the old bill info. FormatBillXml sends obTimeStamp only for bills that are not in
            // the audit state.
            BillOldBillInfo.obNumber = ndxData.GetValue<string>("number");

            BillOldBillInfo.obInputName = ndxData.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = ndxData.GetValue<int>("timestamp");
            // A loaded bill is treated as being in the audit state. This also makes FormatBillXml
            // send a timestamp of 0.
            ReSetBillState(TBillState.bsAudit);

            // 获取表体数据
            IList detailData = billData.GetValue<IList>("details");
            // The back detail data is set before the grid refresh, so the serial info and unit
            // reset below work on the loaded rows.
            FBillXml.SetBackDetailData(detailData);

            // The grid is refreshed from the same details list that was just passed to
            // SetBackDetailData.
            Form.MainGrid.Refresh(detailData);

            // 加载表体数据
            //加载序列数据
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null));
            // Only rows with a product get their unit reset. Empty rows are skipped.
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject data = Form.MainGrid.GetRowData(i);
                if (data==null|| string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName)))
                {
                }
                else
                {
                    ResetUnit(Form.MainGrid, data);
                    // ModifyRowData writes the reset row back to index i, so the grid shows the
                    // adjusted units before AfterLoadBill runs.
                    Form.MainGrid.ModifyRowData(i, data);
                }
            }
            // The state passed to AfterLoadBill is audit, which matches ReSetBillState above.
            AfterLoadBill(TBillState.bsAudit);
        }

        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            // Base formatting runs first. The bill state and timestamp are then set on FBillXml
            // before FormatAllXml reads them.
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            // A non-audit bill sends the timestamp read when it was loaded. An audit-state bill
            // always sends 0.
            if (BillState != TBillState.bsAudit)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;
            // Serial records are rebuilt from ABillData at this point, so they follow the same
            // detail rows that are being saved.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {

            List<TBillSerialInfo> serialNoList = base.LoadBillSerialInfo(billData);

            // The base list is cleared, so only serial numbers rebuilt from FBillSerialNo below
            // are sent.
            serialNoList.Clear();

            foreach (BillDetail detail in billData.Details)
            {
                // A row gives serial records only if it has a serial GUID, is serial-managed, and
                // has a non-zero quantity (0.00001 or more in absolute value).
                if (string.IsNullOrEmpty(detail.serialguid)) continue;
                if (detail.manageserialno == 0) continue;
                if (Math.Abs(detail.qty) < 0.00001) continue;
                List<TBillSerialNo> tmpSerialNoList;
                // A serial GUID with no list in FBillSerialNo gives no records, even when the row
                // is serial-managed and has a quantity.
                if (FBillSerialNo.TryGetValue(detail.serialguid, out tmpSerialNoList))
                {

                    // One record is added for each stored serial number. Example: a row with qty
                    // -3 and three serial numbers gives three records with InOut -1, each carrying
                    // the row's product, warehouse, custom types, batch and production date.
                    for (int j = 0; j < tmpSerialNoList.Count; j++)
                    {
                        TBillSerialNo serialNo = tmpSerialNoList[j];

                        TBillSerialInfo allSnItem = new TBillSerialInfo();
                        // The voucher code comes from billData and the type from FBills, so all
                        // records from one save share both values.
                        allSnItem.VchCode = billData.vchcode;
                        allSnItem.VchType = FBills.vchtype;
                        allSnItem.DlyOrder = detail.dlyorder;
                        allSnItem.PtypeId = detail.ptypeid;
                        allSnItem.KtypeId = detail.ktypeid;
                        // The four custom slots take ftypeid, stypeid, c3typeid and c4typeid, in
                        // that order.
                        allSnItem.Custom1 = detail.ftypeid;
                        allSnItem.Custom2 = detail.stypeid;
                        allSnItem.Custom3 = detail.c3typeid;
                        allSnItem.Custom4 = detail.c4typeid;
                        allSnItem.BlockNo = detail.blockno;
                        allSnItem.ProDate = detail.prodate;
                        allSnItem.Position = detail.position;
                        allSnItem.SN = serialNo.SerialNo;
                        allSnItem.Comment = serialNo.Comment;
                        // The direction follows the quantity sign: positive gives 1 (in), zero or
                        // negative gives -1.
                        if (detail.qty > 0)
                            allSnItem.InOut = 1;
                        else
                            allSnItem.InOut = -1;
                        allSnItem.RowNo = detail.rowNo; // 行号

                        // The used type and the source voucher code, type and detail order are
                        // copied as the row holds them when this method runs.
                        allSnItem.UsedType = detail.usedtype;
                        allSnItem.SourceVchCode = detail.sourcevchcode;
                        allSnItem.SourceVchType = detail.sourcevchtype;
                        allSnItem.SourceDlyOrder = detail.sourcedlyorder;

                        serialNoList.Add(allSnItem);

                    }
                }
            }
            return serialNoList;
        }

        protected override BillData DisposeBillData(BillData billData)
        {
            // Base preparation runs first. Its result, not the passed billData, is the object
            // whose header fields are set below, while the loop still walks billData.Details.
            BillData billData1 = base.DisposeBillData(billData);
            // The period is the month of the bill date, from 1 to 12.
            billData1.period = billData1.billdate.Month;
            // inputno is copied only for states other than reject, none and audit.
            if (BillState != TBillState.bsReject && BillState != TBillState.bsNone && BillState != TBillState.bsAudit)
                billData1.inputno = FBills.inputno;
            // The header total takes SumTotal as it stands. The per-row totals are rounded
            // separately below, and they are not summed again here.
            billData1.total = SumTotal;
            billData1.attach = 1;

			// inputKtypeid and inputKFullName hold the first row warehouse seen, ktypeRecordCount
			// counts rows left with no warehouse, and ktypeRecordRowCounter numbers the rows from
			// 1.
			string inputKtypeid = "";
			string inputKFullName = "";
			int ktypeRecordCount = 0;
			int ktypeRecordRowCounter = 0;
			// The column check is done once before the loop, because its result is the same for
			// every row.
			bool ktypeColExists = BillFunction.CheckKtypeColExists(Form.MainGrid);
			
            foreach (BillDetail detail in billData.Details)
            {
                ktypeRecordRowCounter++;
                // custom5 holds the 1-based position of the row in the saved details: the first
                // row gets "1", the second "2".
                detail.custom5 = ktypeRecordRowCounter.ToString();
                // Without a warehouse column, any warehouse a row carries is dropped, so the
                // header warehouse fills it a few steps further on.
                detail.ktypeid = ktypeColExists? detail.ktypeid:"";
                //文档要求
                detail.gridprice = detail.price;
                detail.griddiscountprice = detail.discountprice;
                detail.gridtaxprice = detail.taxprice;

                // Every row takes the header partner, whatever value it held before.
                detail.btypeid = billData1.btypeid;
                // A row without its own warehouse takes the header warehouse. When the grid has no
                // warehouse column, every row ends up with the header warehouse, because of the
                // reset at line 484.
                detail.ktypeid = detail.ktypeid.Equals(string.Empty) ? billData1.ktypeid : detail.ktypeid;
                // usedtype is set to 1 and groupId to 0 on every row, whatever the row held.
                detail.usedtype = 1;
                detail.groupId = 0;
                // A rate of zero is replaced by 1, so the divisions below never divide by zero for
                // unit 2. unitrate2 gets no such guard.
                detail.unitrate1 = (detail.unitrate1==0)?1:detail.unitrate1;             
                // For a bill in the audit state, detail order numbers are reset to 0 before
                // saving.
                if ((BillState==TBillState.bsAudit))
                    detail.dlyorder = 0;
                // Prices are turned into base-unit prices. Example: unit 2 with unitrate1 12 and
                // price 120 gives price 10. A qty of 2 becomes 24 here but is replaced from
                // baseqty a few steps later.
                if (detail.unit == 2)
                {
                    detail.qty = (Func.ToQty(detail.qty) * detail.unitrate1);
                    detail.price = detail.price / detail.unitrate1;
                    detail.discountprice = detail.discountprice / detail.unitrate1;
                    detail.taxprice = detail.taxprice / detail.unitrate1;
                    // The converted cost price only replaces the stored one when it is above
                    // 0.00001, so a zero or negative cost price is left as it was.
                    double _costPrice = detail.costprice / detail.unitrate1;
                    if (_costPrice > 0.00001)
                        detail.costprice = _costPrice;
                }
                else if (detail.unit == 3)
                {
                    detail.qty = (Func.ToQty(detail.qty) * detail.unitrate2);
                    detail.price = detail.price / detail.unitrate2;
                    detail.discountprice = detail.discountprice / detail.unitrate2;
                    detail.taxprice = detail.taxprice / detail.unitrate2;
                    double _costPrice = detail.costprice / detail.unitrate2;
                    if (_costPrice > 0.00001)
                        detail.costprice = _costPrice;
                }

				// Counts rows that have no warehouse and remembers the first warehouse seen. The
				// header fallback after the loop uses both values.
				if (detail.ktypeid.Equals(string.Empty))
					ktypeRecordCount++;
				else
					if (inputKtypeid.Equals(string.Empty))
					{
						inputKtypeid = detail.ktypeid;
						inputKFullName = detail.kfullname;
					}


                // This overwrites the quantity set just above with the base quantity. Only baseqty
                // decides the saved qty; the unit conversion above changes only the prices.
                detail.qty = Func.ToQty(detail.baseqty);
                // Quantities are rounded with Func.ToQty, totals with Func.ToTotal, and the three
                // numeric freedom fields with Func.ToNumFreeDom.
                detail.fzqty = Func.ToQty(detail.fzqty);
                detail.fzqty2 = Func.ToQty(detail.fzqty2);
                detail.toqty = Func.ToQty(detail.toqty);
                detail.total = Func.ToTotal(detail.total);
                // A discount of 1 and zero tax make discounttotal and tax_total equal to the
                // rounded total, with taxtotal at 0.
                detail.discount = 1;
                detail.discounttotal = detail.total;
                detail.tax = 0;
                detail.taxtotal = 0;
                detail.tax_total = detail.total;
                detail.costtotal = Func.ToTotal(detail.costtotal);
                detail.invoicetotal = Func.ToTotal(detail.invoicetotal);
                detail.vchtotal = Func.ToTotal(detail.vchtotal);
                detail.gatheringtotal = Func.ToTotal(detail.gatheringtotal);
                detail.freedom14 = Func.ToNumFreeDom(detail.freedom14);
                detail.freedom15 = Func.ToNumFreeDom(detail.freedom15);
                detail.freedom16 = Func.ToNumFreeDom(detail.freedom16);
                // Vouchers listed in DynamicPriceBitVchtypes round prices with the tax-price
                // precision. All others use the plain price precision. In both cases the discount
                // and tax prices are forced equal to the price, because this bill carries no
                // discount or tax.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    detail.price = Func.ToTaxPrice(detail.price);
                    detail.discountprice = detail.price;
                    detail.taxprice = detail.price;
                }
                else
                {
                    detail.price = Func.ToPrice(detail.price);
                    detail.discountprice = detail.price;
                    detail.taxprice = detail.price;
                }

                //0数量单据明细没有单价和金额
                if (Math.Abs(detail.qty) < 0.00001)
                {
                    detail.price = 0;
                    detail.discountprice = 0;
                    detail.taxprice = 0;
                    detail.settleprice = 0;
                }
            }
            //单头仓库为空，且明细有录入仓库，且统一（除空）
            if ((billData1.ktypeid.Equals(string.Empty)||string.IsNullOrEmpty(Form.edtKType.Text))
                && ktypeRecordCount == 0 && !string.IsNullOrEmpty(inputKtypeid))
            {
                // The fallback needs an empty header warehouse id or text, no row left without a
                // warehouse, and a warehouse seen on some row. It uses the first warehouse seen,
                // without comparing later rows with it, and writes it to the header control as
                // well as to the saved data.
                Form.edtKType.Value = inputKtypeid;
                Form.edtKType.Text = inputKFullName;
                billData1.ktypeid = inputKtypeid;
            }
            // The returned object is the base result with all the header changes above applied.
            return billData1;
        }


        #endregion

        #region Form Grid Selector
        public override void DoMainGridKtypeSelectorColumnInit(Object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridKtypeSelectorColumnInit(sender, e);
            SelectorColumn col = sender as SelectorColumn;

            IHashObject detailRow = Form.MainGrid.SelectedRowData;
            // The warehouse selector receives the selected row's product id, or an empty string
            // when no row is selected.
            col.SelectorPageParams["PTypeID"] = (detailRow == null ? string.Empty : detailRow.GetValue<string>("ptypeid"));
        }
        #endregion

        #region Form MainGrid Event
        public override void DoMainGridPtypeSelectorColumnInit(Object sender, SelectorInitEventArgs e)
        {
            //存货选择初始化
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            //利用基类的代码初始化表体
            BillIniGoodsStockGridSelector billGridSelector = new BillIniGoodsStockGridSelector(((XWSelectorColumn)sender).OwningGrid as CMXWGrid, FBills, Form);        
            // A new grid selector bound to the owning grid, FBills and the form is built on every
            // call, and it handles the product column that was picked.
            billGridSelector.DoPtypColumnSelected(sender);        
        }


        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            SelectorColumn selector = sender as SelectorColumn;
            if (selector.DataField == "pusercode" || selector.DataField == "pfullname")
            {
                // An empty row may pick classes and serial-managed products. A row that already
                // has a product only filters out stopped items. Both cases also allow modifying
                // from today and opening bills.
                if (rowData==null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))               
                    selector.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> {
                      BaseSelectOption.selIncludeClass,BaseSelectOption.selFilterStopUse,BaseSelectOption.selSerialNoMgr};
                else
                    selector.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> {
                      BaseSelectOption.selFilterStopUse};
                (selector.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.selCanModifyFromToday);
                (selector.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.selCanModifyIsOpenBill);
            }
            else
            { // 单据跳转时仓库存货
                selector.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> {
                      BaseSelectOption.selFilterStopUse};
            }

            // Both billDate and billdate receive the same date text, together with the voucher
            // type, real voucher type and header partner.
            selector.SelectorPageParams["vchtype"] = FBills.vchtype;
            selector.SelectorPageParams["billDate"] = billDateEdit.Text;
            // A row-level warehouse, when the column exists and is set, takes priority over the
            // header warehouse.
            selector.SelectorPageParams["ktypeid"] = BillFunction.CheckKtypeColExists(Form.MainGrid) && rowData != null && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")) ? rowData.GetValue<string>("ktypeid") : Form.edtKType.Value;
            selector.SelectorPageParams["btypeid"] = Form.edtBType.Value;
            // The filter text is passed only when the user has changed the edit text; otherwise it
            // is an empty string.
            selector.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            selector.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            selector.SelectorPageParams["billdate"] = billDateEdit.Text;
        }


        
        public override void DoCellBeginEdit(Object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            String szField = e.Column.DataField;
            IHashObject AData = (IHashObject)e.RowData;
            // Editing is cancelled whenever ColumnCanModify returns false, so all the per-column
            // rules sit in that one method.
            if (!ColumnCanModify(e.Column, e.RowIndex, AData))
                e.Cancel = true;
        }

        /// <summary>
        /// 列是否可编辑
        /// </summary>
        /// <param name="column"></param>
        /// <param name="rowIndex">行</param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool ColumnCanModify(Column column, Int32 rowIndex, IHashObject data)
        {
            // Until a product is chosen, only the product and warehouse columns can be edited.
            if (!base.ColumnCanModify(column, rowIndex, data) )
                return false;
            string field = column.DataField;
            if (field != "pusercode" && field != "pfullname" && field != "kusercode" && field != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }

            // The first and second auxiliary quantity columns defer to BillFunction checks made
            // against the grid and the row.
            if (field.Equals(FBills.BillMainFields[TBillColumnNumField.fzqty].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data))
                    return false;
            }


            if (field.Equals(FBills.BillMainFields[TBillColumnNumField.fzQty2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data))
                    return false;
            }
            // Batch, production date and the custom type columns stay locked unless the product
            // manages them. A missing flag counts as 0, meaning not managed.
            if ((field.Equals(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName)
                || field.Equals(FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName))
                && data != null
                && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.manageblockno].szDataBaseName, 0) == 0)
                return false;
            // The first two custom columns are checked by name against manageftype and
            // manageftype2. The last two are checked by their id columns against managec3type and
            // managec4type.
            if (field.Equals("ct1fullname")
                && data != null
                && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.manageftype].szDataBaseName, 0) == 0)
                return false;
            if (field.Equals("ct2fullname")
                && data != null
                && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.manageftype2].szDataBaseName, 0) == 0)
                return false;
            if (field.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.managec3type].szDataBaseName, 0) == 0)
                return false;
            if (field.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.managec4type].szDataBaseName, 0) == 0)
                return false;
            if (field == FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName
                || field == FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName
                || field == FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName)
            {
                // Prices cannot be entered on a row with zero quantity. This matches the save step
                // that clears prices on zero-quantity rows.
                if (data == null || Math.Abs(AppUtils.ToDouble(data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, 0))) < 0.0000001)
                {
                    return false;
                }
            }
            return true;
        }

        public override void DoSelectionColumnChange(Object sender, ColumnChangeEventArgs e)
        {
            // The base handler runs before the selector flag is tested.
            base.DoSelectionColumnChange(sender, e);
            // A change raised by a selector pick is skipped once, and the flag is reset.
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            SelectorColumn col = sender as SelectorColumn;
            // The handler reads and changes the owning grid's selected row, not a row passed in
            // the event.
            XWGrid grid = (XWGrid)col.OwningGrid;
            switch (col.DataField)
            {
                case "pusercode":
                case "pfullname":
                    // Only rows that already have a product id are checked, so clearing text on an
                    // empty row changes nothing.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        // When the product text is cleared, the whole row is cleared.
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(col.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    break;
                case "kusercode":
                case "kfullname":
                    // Only a row that already holds a warehouse id is checked. An empty row with
                    // cleared warehouse text is left as it is.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(col.DataField)))
                        {
                            // Clearing the warehouse text blanks the warehouse id, code and name.
                            // The row is kept only if it still has a product.
                            IHashObject dataRow = grid.SelectedRowData;
                            dataRow["ktypeid"] = "";
                            dataRow["kusercode"] = "";
                            dataRow["kfullname"] = "";
                            if (!string.IsNullOrEmpty(dataRow.GetValue<string>("ptypeid")))
                                grid.ModifySelectedRowData(dataRow);

                            else
                                grid.ModifySelectedRowData(null);
                        }
                    }
                    break;
                case "ct1fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(col.DataField)))
                        {//如果选择窗口为空 则修改选择窗口同时清空ftypeid 使普通cell同时为空
                            IHashObject dataRow = grid.SelectedRowData;
                            dataRow["ftypeid"] = "";
                            dataRow["ct1fullname"] = "";
                            grid.ModifySelectedRowData(dataRow);
                        }
                    }
                    break;
                // The second custom type works like the first: clearing its text blanks stypeid
                // and its name, and the row is kept.
                case "ct2fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(col.DataField)))
                        {
                            IHashObject dataRow = grid.SelectedRowData;
                            dataRow["stypeid"] = "";
                            dataRow["ct2fullname"] = "";
                            grid.ModifySelectedRowData(dataRow);
                        }

                    }
                    break;
            }
        }
        #endregion 修改每一行

        #region 批号选择窗口

        // 指定列批号填充
        protected override void SelectGridBlockNo(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid AGrid, Int32 ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            // The base runs first. Batch picking is then skipped in view mode, on rows without a
            // product, and when the product's manageblockno is 0.
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            if (BillModifyState == TBillModifyState.msViewBalanceBill)
                return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.manageblockno].szDataBaseName) == 0)
                return;
            // 插入时控制在第几行，操作这样是因为触发修改数量以后会导致程序定位行改变
            int AOldRow = ARow;
            // selectRow stays fixed on the starting row, while AOldRow moves down as rows are
            // inserted. hasRefreshSelectRow records whether the starting row has already taken a
            // batch.
            int selectRow = AOldRow;
            bool hasRefreshSelectRow = false;

            // redmine 002748 
            string billKtypeid = Form.edtKType.Value.ToString();
            bool ktypeColExists = BillFunction.CheckKtypeColExists(AGrid);

            // When the grid has a warehouse column, a warehouse set on the row takes priority over
            // the header warehouse.
            if (ktypeColExists)
                billKtypeid = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? (billKtypeid) : data.GetValue<string>("ktypeid");

            // Parameters for the batch picker: edit style, product, the warehouse chosen above,
            // the four custom types read through the freedom13 to freedom16 mappings, real voucher
            // type, bill date, and the row's base quantity, which is 0 when missing. Partner and
            // pstypeid are sent empty.
            IHashObject AInfo = new HashObject();
            AInfo["style"] = TSelectPStyle.pt_Edit;
            AInfo["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName);
            AInfo["ktypeid"] = billKtypeid;
            AInfo["btypeid"] = "";
            AInfo["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.freedom13].szDataBaseName);
            AInfo["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.freedom14].szDataBaseName);
            AInfo["custom3"] = data.GetValue<string>("c3typeid", "");
            AInfo["custom4"] = data.GetValue<string>("c4typeid", "");
            AInfo["pstypeid"] = "";
            AInfo["vchtype"] = FBills.realvchtype;
            AInfo["billdate"] = billDateEdit.Text;
            AInfo["qty"] = data.GetValue<double>("baseqty", 0);
            
            StocksGoodsAction itemAction = new StocksGoodsAction();
            itemAction.PageParams = AInfo;
            itemAction.Form.ShowModal();

            itemAction.OnSelected += delegate(HiddenField result)
            {
                // The result holds one hash object for each picked batch.
                IList<IHashObject> arrValue = (IList<IHashObject>)result.Value;

                // With a single batch picked, the current row is updated in place. With several,
                // each batch either merges into a matching row or fills or inserts a row.
                if (arrValue.Count == 1)
                {
                    // redmine 002748
                    if (ktypeColExists)
                    {
                        // The warehouse is taken from the picked batch only when the grid has a
                        // warehouse column; otherwise the row's warehouse is left as it is.
                        data["ktypeid"] = arrValue[0].GetValue<string>("ktypeid");
                        data["kusercode"] = arrValue[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = arrValue[0].GetValue<string>("ktypeid_kfullname");
                    }
                    // Each custom type is copied only when its freedom field has a non-empty
                    // database name in the grid's CMVchNumbers.
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.freedom13].szDataBaseName))
                    {
                        data["ftypeid"] = arrValue[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = arrValue[0].GetValue<string>("ftypeid_ffullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.freedom14].szDataBaseName))
                    {
                        data["stypeid"] = arrValue[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = arrValue[0].GetValue<string>("stypeid_sfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.freedom15].szDataBaseName))
                        data["c3typeid"] = arrValue[0].GetValue<string>("c3typeid");
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.freedom16].szDataBaseName))
                        data["c4typeid"] = arrValue[0].GetValue<string>("c4typeid");
                    // Batch number and production date are always taken from the pick, whatever
                    // the mappings.
                    data[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = arrValue[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = arrValue[0].GetValue<string>("prodate");
                    // The picked input quantity replaces the base quantity only when it is
                    // non-zero (0.00001 or more in absolute value). Otherwise the row keeps its
                    // quantity.
                    if (Math.Abs(arrValue[0].GetValue<double>("inputqty")) > 0.00001)
                        data[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = arrValue[0].GetValue<double>("inputqty");
                    AGrid.ModifySelectedRowData(data);
                    // The clone is taken after the row is modified, so old and new base quantity
                    // are equal here, and the recalculation runs without a quantity delta.
                    IHashObject oldBillRow = data.Clone();
                    Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);                  
                    ColumnChangeEventArgs e = new ColumnChangeEventArgs(data, ARow, column, data.GetValue<double>(column.DataField), oldBillRow.GetValue<double>(column.DataField));
                    BillCalc.GridBaseQtyColumnChange(column, e, -1, true, oldBillRow);
                    if (Math.Abs(arrValue[0].GetValue<double>("inputqty")) > 0.00001)
                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, AGrid.SelectedRowIndex, false);
                    // Formulas for the batch and production date always run on the selected row.
                    // The base-quantity formula runs only when a quantity was picked.
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    // Picked batches are handled in the order the picker returns them, so that
                    // order decides which batch overwrites the starting row.
                    for (int i = 0; i < arrValue.Count; i++)
                    {
                        bool hasEqual = false;
                        // Each batch starts from a fresh clone of the starting row, so an inserted
                        // row copies its product and other fields.
                        IHashObject AdataRow = data.Clone();
                        // The clone's order is reset to 0, so an inserted row is not taken for the
                        // saved row it was copied from.
                        AdataRow["dlyorder"] = 0;
                        IHashObject detailRow = arrValue[i];
                        TBillBlockNoInfo source = new TBillBlockNoInfo();

                        // Missing ids default to empty strings, so the equality checks below
                        // compare these fields with strings and not with null.
                        source.PtypeId = detailRow.GetValue<string>("ptypeid", "");
                        source.KtypeId = detailRow.GetValue<string>("ktypeid", "");
                        source.UserDefined01 = detailRow.GetValue<string>("ftypeid", "");
                        source.UserDefined02 = detailRow.GetValue<string>("stypeid", "");
                        source.UserDefined03 = detailRow.GetValue<string>("c3typeid", "");
                        source.UserDefined04 = detailRow.GetValue<string>("c4typeid", "");


                        // A grid row matches when product, warehouse, the four custom types, batch
                        // number and production date are all equal. A row without its own
                        // warehouse is compared using the header warehouse.
                        for (int j = 0; j <= AGrid.RecordCount - 1; j++)
                        {
                            // Null grid rows are skipped in the search for a match.
                            IHashObject detailRowGrid = AGrid.GetRowData(j);
                            if (detailRowGrid == null) continue;
                            string ptypeid = detailRowGrid.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName, "");
                            string ktypeid = detailRowGrid.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ktypeid].szDataBaseName, "");
                            if (string.IsNullOrEmpty(ktypeid)) ktypeid = Form.edtKType.Value.ToString();
                            string blockno = detailRowGrid.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, "");
                            string prodate = detailRowGrid.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, "");
                            string ftypeid = detailRowGrid.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.freedom13].szDataBaseName, "");
                            string stypeid = detailRowGrid.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.freedom14].szDataBaseName, "");
                            string c3typeid = detailRowGrid.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.freedom15].szDataBaseName, "");
                            string c4typeid = detailRowGrid.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.freedom16].szDataBaseName, "");
                            if (source.PtypeId.Equals(ptypeid)
                                && source.KtypeId.Equals(ktypeid)
                                && source.UserDefined01.Equals(ftypeid)
                                && source.UserDefined02.Equals(stypeid)
                                && source.UserDefined03.Equals(c3typeid)
                                    && source.UserDefined04.Equals(c4typeid)
                                    && detailRow.GetValue<string>("blockno").Equals(blockno)
                                    && detailRow.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(prodate) ? "" : prodate))
                            {
                                // The clone is taken before the quantity changes, so the
                                // recalculation sees the delta. Example: a matching row with base
                                // quantity 5 and a pick of 8 ends at 8, not 13, and the
                                // recalculation runs with old 5 and new 8.
                                IHashObject oldBillRow = detailRowGrid.Clone();
                                if (Math.Abs(detailRow.GetValue<double>("inputqty")) > 0.00001)
                                    detailRowGrid[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = detailRow.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(j, detailRowGrid);
                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                ColumnChangeEventArgs e = new ColumnChangeEventArgs(detailRowGrid, j, column, detailRowGrid.GetValue<double>(column.DataField), oldBillRow.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange(column, e, j, true, oldBillRow);
                                if (Math.Abs(detailRow.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, j, false);
                                hasEqual = true;
                                // If the merged row is the starting row, it counts as already
                                // refreshed, so the next unmatched batch is inserted instead of
                                // overwriting it.
                                if (j == selectRow) hasRefreshSelectRow = true;
                                // Only the first matching row takes the batch; the search stops
                                // there.
                                break;
                            }
                        }
                        if (!hasEqual)
                        {
                            // The first unmatched batch overwrites the starting row. Every later
                            // unmatched batch is inserted as a new row.
                            if (!hasRefreshSelectRow)
                            {
                                // The starting row takes the pick's batch, production date,
                                // warehouse and custom types in place.
                                IHashObject OldDetailRow = AGrid.GetRowData(selectRow);
                                OldDetailRow[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = detailRow.GetValue<string>("blockno");
                                OldDetailRow[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = detailRow.GetValue<string>("prodate");
                                if (ktypeColExists)
                                {
                                    OldDetailRow["ktypeid"] = detailRow.GetValue<string>("ktypeid");
                                    OldDetailRow["kusercode"] = detailRow.GetValue<string>("ktypeid_kusercode");
                                    OldDetailRow["kfullname"] = detailRow.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.freedom13].szDataBaseName))
                                {
                                    OldDetailRow["ftypeid"] = detailRow.GetValue<string>("ftypeid");
                                    OldDetailRow["ct1fullname"] = detailRow.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.freedom14].szDataBaseName))
                                {
                                    OldDetailRow["stypeid"] = detailRow.GetValue<string>("stypeid");
                                    OldDetailRow["ct2fullname"] = detailRow.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.freedom15].szDataBaseName))
                                    OldDetailRow["c3typeid"] = detailRow.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.freedom16].szDataBaseName))
                                    OldDetailRow["c4typeid"] = detailRow.GetValue<string>("c4typeid");

                                // The clone is taken after the batch fields change but before the
                                // quantity, so old and new rows differ only in base quantity for
                                // the recalculation.
                                IHashObject oldBillRow = OldDetailRow.Clone();
                                if (Math.Abs(detailRow.GetValue<double>("inputqty")) > 0.00001)
                                    OldDetailRow[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = detailRow.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(selectRow, OldDetailRow);
                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                ColumnChangeEventArgs e = new ColumnChangeEventArgs(OldDetailRow, selectRow, column, OldDetailRow.GetValue<double>(column.DataField), oldBillRow.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange(column, e, selectRow, true, oldBillRow);
                                if (Math.Abs(detailRow.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, selectRow, false);
                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                // An inserted row starts from the clone of the starting row and
                                // takes every field of the pick.
                                if (ktypeColExists)
                                {
                                    AdataRow["ktypeid"] = detailRow.GetValue<string>("ktypeid");
                                    AdataRow["kusercode"] = detailRow.GetValue<string>("ktypeid_kusercode");
                                    AdataRow["kfullname"] = detailRow.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.freedom13].szDataBaseName))
                                {
                                    AdataRow["ftypeid"] = detailRow.GetValue<string>("ftypeid");
                                    AdataRow["ct1fullname"] = detailRow.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.freedom14].szDataBaseName))
                                {
                                    AdataRow["stypeid"] = detailRow.GetValue<string>("stypeid");
                                    AdataRow["ct2fullname"] = detailRow.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.freedom15].szDataBaseName))
                                    AdataRow["c3typeid"] = detailRow.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.freedom16].szDataBaseName))
                                    AdataRow["c4typeid"] = detailRow.GetValue<string>("c4typeid");
                                AdataRow[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = detailRow.GetValue<string>("blockno");
                                AdataRow[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = detailRow.GetValue<string>("prodate");
                                // An inserted row starts at batch index 0 and gets a fresh serial
                                // GUID, so it never shares serial numbers with the row it was
                                // cloned from.
                                AdataRow[AGrid.CMVchNumbers[TBillColumnNumField.whichBatch].szDataBaseName] = 0;
                                AdataRow[AGrid.CMVchNumbers[TBillColumnNumField.serialGUID].szDataBaseName] = System.Guid.NewGuid().ToString();
                                // The new row goes in at AOldRow, yet the recalculation below
                                // targets AOldRow + 1. AOldRow is then advanced so the next insert
                                // lands after this one.
                                AGrid.InsertForceRowData(AOldRow, AdataRow);
								IHashObject oldBillRow = AdataRow.Clone();
								if (Math.Abs(detailRow.GetValue<double>("inputqty")) > 0.00001)
									AdataRow[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = detailRow.GetValue<double>("inputqty");
                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                ColumnChangeEventArgs e = new ColumnChangeEventArgs(AdataRow, AOldRow + 1, column, AdataRow.GetValue<double>(column.DataField), oldBillRow.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange(column, e, AOldRow + 1, true, oldBillRow);
                                if (Math.Abs(detailRow.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, AOldRow + 1, false);
                                // Trace: the first unmatched batch overwrites starting row 4. The
                                // second goes in with AOldRow 4 and recalculation on row 5, and
                                // AOldRow then becomes 5. A third goes in at 5, with recalculation
                                // on row 6.
                                AOldRow++;

                            }
                        }

                    }
                }


                if (ASelectNextCol)
                {
                    // When asked, focus moves to the next editable column after the focused one,
                    // if such a column exists.
                    Column col1 = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (col1 != null)
                        col1.Focus();
                }
                // After any batch pick, the bill is marked as being edited.
                BillModifyState = TBillModifyState.msEditing;
            };
        }
        #endregion

        #region  MainGrid Selector

        public override void DoMainGridBaseUnitDblClick(Object sender, System.EventArgs e)
        {
            base.DoMainGridBaseUnitDblClick(sender, e);
            // Unit changes are ignored in view mode.
            if (BillModifyState == TBillModifyState.msViewBalanceBill)
                return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // The row is cloned before anything changes, so the unit and price recalculations can
            // compare against the values before the change.
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                return;


            // The unit name and the rates are read as strings only to test whether they are empty.
            string szUnit2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.unit2].szDataBaseName, "");
            string szUnitRate2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.unitrate2].szDataBaseName, "");
            string szUnitRate1 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.unitrate1].szDataBaseName, "");
            // 只有双计量单位才能修改,且计量比不为空
            if (szUnit2.Equals(string.Empty) || (szUnitRate2.Equals(string.Empty) && szUnitRate1.Equals(string.Empty)))
                return;
            // The unit picker receives only the product id.
            IHashObject AInfo = new HashObject();
            AInfo["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            SelectUnitAction itemAction = new SelectUnitAction();
            itemAction.PageParams = AInfo;
            itemAction.Form.ShowModal();

            itemAction.OnSelected += delegate(IHashObject result)
            {
                // A missing unit counts as 1 on both sides, so a row with no unit and a result
                // with no unit compare equal.
                int oldUnit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName, 1);
                int newUnit = result.GetValue<int>("unit", 1);
                // Picking the same unit again does nothing.
                if (oldUnit != newUnit)
                {
                    ChangeUnit(rowData, oldData, oldUnit, newUnit, result);
                }
            };
        }

           private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
            {
            // A near-zero quantity (below 0.0000001) is cleared to exactly 0 before the unit
            // change, so the conversion does not carry rounding residue.
            if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, 0)) < 0.0000001)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = 0;
            }
            // The new unit is written into the row before the recalculations, so they work from
            // the chosen unit.
            rowData["unit"] = newUnit;
            // The order matters: unit recalculation runs first, then the unit follow-up, then the
            // price recalculation based on the new unit. Only after that is the row written back
            // and its formulas run.
            BillCalc.GridUnitColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName), null, -1, true, oldData);
            AfterChangeUnit(Form.MainGrid, rowData, false);
            BillQtyZeroCalc.GridPriceColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName), null, -1, true, oldData);
            // The recalculated row replaces the selected row, and the price formulas then run on
            // the selected row index.
            Form.MainGrid.ModifySelectedRowData(rowData);
            CalcGridFormula(Form.MainGrid, Form.MainGrid.CMVchNumbers[TBillColumnNumField.price].szDataBaseName, Form.MainGrid.SelectedRowIndex, false);
        }
        #endregion 数据选择【单位】

        #region MainSerialGrid SerialGrid Selector

        #endregion

        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject AInfo;
            // The column's own parameter object is reused when it exists, so the options set here
            // stay on the column after the call.
            AInfo = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            // These option lists match the ones built in DoMainGridPtypeColumnButtonClick for the
            // product code and name columns.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData==null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    AInfo["SelectOption"] = new List<BaseSelectOption> {
                      BaseSelectOption.selIncludeClass,BaseSelectOption.selFilterStopUse,BaseSelectOption.selSerialNoMgr};
                else
                    AInfo["SelectOption"] = new List<BaseSelectOption> {
                      BaseSelectOption.selFilterStopUse};
                (AInfo["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.selCanModifyFromToday);
                (AInfo["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.selCanModifyIsOpenBill);
            }
            else {
                AInfo["SelectOption"] = new List<BaseSelectOption> {
                      BaseSelectOption.selFilterStopUse};
            }
            // Unlike the button handler, this method adds no bill date and no real voucher type.
            AInfo["vchtype"] = FBills.vchtype;
            // A row-level warehouse takes priority over the header warehouse here, whether or not
            // the grid has a warehouse column.
            AInfo["ktypeid"] = rowData != null && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")) ? rowData.GetValue<string>("ktypeid") : Form.edtKType.Value;
            AInfo["btypeid"] = Form.edtBType.Value;//往来单位，筛选双单位

            // The filter text is passed only after the edit text has changed; otherwise it is
            // empty.
            AInfo["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return AInfo;
        }

        #region form action

        public override void DoFormLoading(Object sender, EventArgs e)
        {
            // vchtype and the grid and button references are set before base.DoFormLoading, so the
            // base can use them.
            FBills.vchtype = 201;
            billMainGrid = Form.MainGrid;
            MainSerialGrid = Form.SerialGrid;
            imgBtnMainSerialNo = Form.imgBtnSerialNo;
            imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            menuViewNextBill = Form.meViewNextBill;
            // Base form loading runs last, after every reference it may use has been assigned.
            base.DoFormLoading(sender, e);
        }
        #endregion

        #region 公共函数
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject data = grid.GetRowData(nRow);
            // A row counts as empty when it is null or has no product id. checkFocusColumn has no
            // effect here.
            return (data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName)));
        }


        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Row calculation is handed to BillQtyZeroCalc with the same arguments.
            BillQtyZeroCalc.CalcBillRow(nRow, column, e, oldData);
        }

        #endregion  数据选择【仓库】

        #region 单据生成
        /// <summary>
        /// Asks the service for build data from this bill's code and type toward voucher type 202.
        /// The callback reworks the result and hands it to BillInterFace.
        /// </summary>
        internal void DopmiToBillIniFactStockClick(object sender, EventArgs e)
        {
            ((BillIniGoodsStockServiceProxy)Service).LoadBuildData(
                        FBills.vchcode, FBills.vchtype,
                        202,
                        delegate(IHashObject result)
                        {
                            //为新生成单据表头构造必要信息
                            IList<IHashObject> ndxData = result.GetValue<IList<IHashObject>>("ndxData");

                            // Each source header's summary is prefixed with its source number, so
                            // the built bill points back to it.
                            foreach (IHashObject detailBill in ndxData)
                                detailBill["summary"] = string.Format("源单号：{0} {1}", detailBill.GetValue<string>("number"), detailBill.GetValue<string>("summary"));

                            // newBill is the same object as result, so the source, target and
                            // warehouse fields are written into the service result itself.
                            IHashObject newBill = result;
                            newBill["sourcevchtype"] = FBills.vchtype;
                            newBill["sourcevchcode"] = FBills.vchcode;
                            // The new bill keeps this bill as its source and takes the current
                            // header warehouse.
                            newBill["dvchtype"] = 202;
                            newBill["kfullname"] = Form.edtKType.Text;
                            newBill["ktypeid"] = Form.edtKType.Value;

                            // The header summaries have already been rewritten before this details
                            // check runs.
                            IList<IHashObject> detailList = result.GetValue<IList<IHashObject>>("details");
                            // Building stops with an error message when the source has no details
                            // to carry over.
                            UIUtils.CheckError(detailList.Count == 0, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(202)));
                            // The reworked result is passed to AllBuildBill as the new bill.
                            BillInterFace billIf = new BillInterFace();
                            billIf.AllBuildBill(newBill);
                        }
            );
        }



        #endregion 改变单位
    }
}
