/*
 * Runs the bill screen whose vchtype is 202: it loads the form from gaml, binds header controls to
 * FBills title entries, and decides which buttons and grid menu items are usable from
 * BillModifyState, BillState and the user's powers. Saved bills come in through LoadBillData. Rows
 * copied from a source bill come in through LoadBillDataFromOther, either automatically on a
 * BuildSelfData open or from the load-from-other button. On save, DisposeBillData turns each grid
 * row into base-unit, rounded values, and FormatBillXml hands those rows and their serial numbers
 * to FBillXml. Grid selector hooks, batch selection and unit switching all write back into the
 * shared grid rows and finish by setting BillModifyState to mdModifySelf, which is what enables
 * Save.
 */
using System;
using System.Collections;
using System.Windows.Threading;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using IndustryTradeClient.StockManage.Bills.BillSelector;
using IndustryTradeClient.StockManage.Bills.BillCheck;
using CommonClient.Bills.BillsXml.StockManage;
using CommonServer.Selector;
using CommonClient.Selector;
using CommonClient.Bills.BillByVchTypeSelecor;
using System.Collections.Generic;
using IndustryTradeServer.StockManage.Bills.Proxy;
using CommonClient.Bills;

namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// Pairs BillIniFactStockForm with its service proxy through BillParentAction. It also
    /// implements ColumnSelectorPageParams through SelectorPageParams and BillFillFuncs through
    /// IsRowEmpty, CalcOneRow and GetBills, so shared grid and selector helpers can call back into
    /// this bill.
    /// </summary>
    public class BillIniFactStockAction : BillParentAction<BillIniFactStockForm, BillIniFactStockServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        #region 变量

        /// <summary>
        /// Holds the row ktypeid captured when the row ktype selector opens. ClearBillData resets
        /// it to empty so a new bill starts without a leftover value. In this class it is only ever
        /// written, never read.
        /// </summary>
        private string oldKtypeId = ""; 
        #endregion

        #region 构造函数

        /// <summary>
        /// The form-taking constructor passes an existing form to the base. The parameterless one
        /// passes none; CreateForm below is the override that can build one from gaml.
        /// </summary>
        public BillIniFactStockAction(BillIniFactStockForm form) : base(form) { }
        public BillIniFactStockAction() { }

        #endregion

        protected override BillIniFactStockForm CreateForm()
        {
            // Builds the form from the gaml layout at this relative path. The generic argument
            // types the result, so Form exposes the named controls used throughout this class.
            return GamlReader.LoadForm<BillIniFactStockForm>("StockManage/Bills/BillIniFactStock.gaml");
        }

        #region 从窗体类重写的自继承函数

        public override void Initialize()
        {
            // The bill type is fixed before base.Initialize runs, so anything the base does during
            // initialization already sees 202. DoFormLoading assigns the same value again.
            FBills.vchtype = 202;

            base.Initialize();

            // The window title and the large title label both show the bill name that GetBillName
            // returns for this vchtype, drawn in black.
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.black;
            // Insert mode is set before the interface menu is built and the open type is
            // processed, so both run against a new, unsaved bill.
            BillModifyState = TBillModifyState.mdInsert;
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            ProcessBillOpenType();

            // Runs last so that it sees the open type left behind by ProcessBillOpenType.
            AutoBuildSelf();
        }

        private void AutoBuildSelf()
        {
            // Only a BuildSelfData open gets into the body. openType is switched back to Normal
            // first, so a second call does not rebuild the rows again.
            if (FBills.openType == TBillOpenType.BuildSelfData)
            {
                FBills.openType = TBillOpenType.Normal;
                // BeginInvoke queues the load on the form's dispatcher, so it runs after
                // Initialize has returned and the form has finished its current work, not in the
                // middle of initialization.
                Form.Dispatcher.BeginInvoke(() =>
                {
                    // bsiVchtype is set to 201 here. Because isBuild is true,
                    // LoadBillDataFromOther calls SetBillNdx before copying the rows, and that
                    // call replaces bsiVchtype with the ndx row's vchtype before any row copies it
                    // into sourcevchtype.
                    BillSourceInfo.bsiVchtype = 201;
                    this.LoadBillDataFromOther(PageParams, true);
                    // The header ktype is set from PageParams after the load, so it overrides what
                    // SetBillNdx wrote. An empty string is used when a key is missing.
                    Form.edtKType.Value = PageParams.GetValue<string>("ktypeid", "");
                    Form.edtKType.Text = PageParams.GetValue<string>("kfullname", "");
                    // mdModifySelf enables Save for any bill state as long as the user has Edit
                    // power (see SetButtonEnable), so the built rows can be saved at once.
                    this.BillModifyState = TBillModifyState.mdModifySelf;
                });
            }
        }

        protected override void ClearBillData()
        {
            // Cleared before base.ClearBillData so that nothing from the previous bill survives
            // into the next one.
            oldKtypeId = "";
            base.ClearBillData();
        }

        protected override void SetBillClass()
        {
            base.SetBillClass();

            // The XML formatter and the checker are replaced with this bill's own types after the
            // base has set its defaults. The XML formatter is keyed by vchtype, and the checker
            // holds FBills and Form so it can read both the data and the controls.
            FBillXml = new BillIniFactStockXml(FBills.vchtype);
            FBillChecker = new BillIniFactStockChecker(FBills, Form);
        }

        protected override void SetControlRelation()
        {
            base.SetControlRelation();

            // Points the base class's shared control fields at this form's controls. Base logic
            // and this class, for example the billDateEdit.Text passed to selectors, then read
            // this form.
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

            // In C# && binds tighter than ||, so Save needs Edit power and then either
            // mdModifySelf with any state, or mdModify with state CheckReject, UnSave or
            // MaybeChanged. For example, mdModify with state Opened gives false, and mdModifySelf
            // with state Opened gives true.
            Form.btnSave.MainBtnEnable = PowerDetail.Detail[FuncDetailPowers.Edit] && (
                BillModifyState == TBillModifyState.mdModifySelf || BillModifyState == TBillModifyState.mdModify &&
                (
                BillState == TBillState.CheckReject || BillState == TBillState.UnSave ||
                BillState == TBillState.MaybeChanged));
            // Cancel is on only while the bill is being edited. The Modify and Delete rules below
            // treat an enabled Cancel as "already editing" and switch themselves off.
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.mdModify || BillModifyState == TBillModifyState.mdModifySelf;
            // The Modify rule depends on whether auditing is in use. Both branches narrow
            // btnModify.IsEnabled in three steps, each one ANDing with the result of the step
            // before.
            if (BillUseAuditing)
            {
                // With auditing, the steps are: an UnSave bill needs Modify power and a
                // CheckReject bill needs SubModifyData; then Cancel must be off and the bill not
                // in an end state; then the bill must be UnSave or CheckReject in mdView. Example:
                // an UnSave bill in mdView with Modify power and not in an end state gives true.
                Form.btnModify.IsEnabled = BillState == TBillState.UnSave && PowerDetail.Detail[FuncDetailPowers.Modify] ||
                    BillState == TBillState.CheckReject && PowerDetail.Detail[FuncDetailPowers.SubModifyData];
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.UnSave || BillState == TBillState.CheckReject) &&
                BillModifyState == TBillModifyState.mdView;
            }
            else
            {
                // Without auditing, the first step accepts UnSave or MaybeChanged, but the third
                // step keeps only MaybeChanged or CheckReject. So an UnSave bill passes the first
                // step and is still refused at the end.
                Form.btnModify.IsEnabled = (BillState == TBillState.UnSave || BillState == TBillState.MaybeChanged) && PowerDetail.Detail[FuncDetailPowers.Modify] ||
                    BillState == TBillState.CheckReject && PowerDetail.Detail[FuncDetailPowers.SubModifyData];
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (
                PowerDetail.Detail[FuncDetailPowers.Modify] || PowerDetail.Detail[FuncDetailPowers.SubModifyData]) &&
                !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.MaybeChanged || BillState == TBillState.CheckReject) &&
                BillModifyState == TBillModifyState.mdView;
            }
            // A bill from last year can never be modified, whatever the rules above gave.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            // Delete needs no edit in progress, one of the five listed states and Delete power.
            // ExtendFuc.In checks whether BillState is among the states listed.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && ExtendFuc.In(BillState, TBillState.UnSave, TBillState.CheckReject, TBillState.Opened, TBillState.MaybeChanged, TBillState.Changed) && PowerDetail.Detail[FuncDetailPowers.Delete];
            // Load-from-other is available only while the bill is being inserted or edited, the
            // same modes in which its rows can change.
            Form.btnLoadFromOther.IsEnabled = BillModifyState == TBillModifyState.mdInsert || BillModifyState == TBillModifyState.mdModify || BillModifyState == TBillModifyState.mdModifySelf;
            Form.btnPrint.IsVisible = PowerDetail.Detail[FuncDetailPowers.Print];
            // Print is hidden without Print power. Even when shown, it stays disabled for an
            // unsaved insert and in mdNone.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.Print] && (BillModifyState != TBillModifyState.mdInsert) && (BillModifyState != TBillModifyState.mdNone) && PowerDetail.Detail[FuncDetailPowers.Print];
        }

        protected override void IniSetControl()
        {
            base.IniSetControl();

            // Gives the base this form's user-defined block, so base layout code can place the
            // sixteen user-defined edits.
            userDefinedBlock = Form.blkUserDefined;

            // Each bill title entry is linked to its header control, so base code that works
            // through FBills.BillTitles reads and writes these controls.
            FBills.BillTitles[TBillTitleProperty.BillDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.BillNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.BType].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.DType].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.EType].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.KType].Controls = Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.Summary].Controls = Form.edtSummary;

            // UserDefined01 to UserDefined16 each map to the edit of the same number.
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
            // The top image-button panel goes into userDefinedPanel when the base has created one,
            // and into hbImgBtn1 otherwise.
            if (userDefinedPanel != null) userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        protected override void SetBillTitle()
        {
            base.SetBillTitle();

            // Runs after base.SetBillTitle, so each user-defined edit's label shows the
            // displayName held in its title entry.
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

        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Each item's Tag is a TBillPopupItem, which DoMainGridPopopMenuLoaded uses to enable,
            // disable or hide it. BeginGroup starts a new group before the ptype, insert-row and
            // fill items. The picture item has the same ptype Tag as the first item.
            MenuItem item = new MenuItem();
            item.Text = "存货";
            item.Tag = TBillPopupItem.ptype;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "存货图片";
            item.Tag = TBillPopupItem.ptype;
            item.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "序列号";
            item.Tag = TBillPopupItem.gridSerial;
            item.Click += new EventHandler(DobtnSerialNoClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "前插一行";
            item.Tag = TBillPopupItem.InsertUpOneRow;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "后插一行";
            item.Tag = TBillPopupItem.AppendDownOneRow;
            item.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.DeleteOneRow;
            item.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "整列填充";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.FillAll;
            item.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.FillEmpty;
            item.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.CleanAll;
            item.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(item);
        }

        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            // After the base has run, each menu item whose Tag is a TBillPopupItem is checked. The
            // ptype, PtypeImage, Bitch and BatchImage cases leave the item unchanged.
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (item.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)item.Tag)
                    {
                        case TBillPopupItem.ptype:
                            break;
                        case TBillPopupItem.PtypeImage:
                            break;
                        case TBillPopupItem.Bitch:
                            break;
                        case TBillPopupItem.BatchImage:
                            break;
                        case TBillPopupItem.InsertUpOneRow:
                        case TBillPopupItem.AppendDownOneRow:
                        case TBillPopupItem.DeleteOneRow:
                            // Inserting and deleting rows is blocked only in view mode.
                            item.IsEnabled = !(this.BillModifyState == TBillModifyState.mdView);
                            break;
                        case TBillPopupItem.FillAll:
                        case TBillPopupItem.FillEmpty:
                        case TBillPopupItem.CleanAll:
                            // The fill and clear items are shown and enabled by default. They are
                            // then hidden and disabled when the focused column is read-only, is a
                            // basic column, or is one that AllHideFillColumn excludes, or when the
                            // bill is being viewed.
                            item.IsVisible = true;
                            item.IsEnabled = true;
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || this.BillModifyState == TBillModifyState.mdView ||
                                BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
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

            // The first entry of ndxData is the bill header. GetValue reads each header field from
            // it by key.
            IHashObject vchdata = (HashObject)billData.GetValue<IList>("ndxData")[0];
            Form.edtBillDate.Text = vchdata.GetValue<string>("date");
            Form.edtBillNumber.Text = vchdata.GetValue<string>("number");
            // An id is bound only when its full name is non-empty. This keeps an edit from holding
            // an id with no visible text. The same rule is used for the ETYPE, DType and ktype
            // edits.
            Form.edtBType.Value = string.IsNullOrEmpty(vchdata.GetValue<string>("bfullname")) ? string.Empty : vchdata.GetValue<string>("btypeid");
            Form.edtBType.Text = vchdata.GetValue<string>("bfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(vchdata.GetValue<string>("efullname")) ? string.Empty : vchdata.GetValue<string>("etypeid");
            Form.edtEType.Text = vchdata.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(vchdata.GetValue<string>("dfullname")) ? string.Empty : vchdata.GetValue<string>("projectid");
            Form.edtDType.Text = vchdata.GetValue<string>("dfullname");
            Form.edtKType.Value = string.IsNullOrEmpty(vchdata.GetValue<string>("kfullname")) ? string.Empty : vchdata.GetValue<string>("ktypeid");
            Form.edtKType.Text = vchdata.GetValue<string>("kfullname");
            // The header ktype's Tag holds the ManagePosition value from retHash. ColumnCanModify,
            // DoSelectionColumnChange, DoKTypeSelected and DoDataChange treat a Tag of 0 as a
            // header ktype without position management.
            Form.edtKType.Tag = billData.GetValue<IHashObject>("retHash").GetValue<int>("ManagePosition");
            Form.edtSummary.Text = vchdata.GetValue<string>("summary");
            LoadUserDefineData(vchdata);
            // inputno is kept here so that DisposeBillData can write it back on save for states
            // other than CheckNo, HasChanged and CheckReject.
            FBills.inputno = vchdata.GetValue<string>("inputno");
            // The loaded date, number, input name and timestamp are stored in BillOldBillInfo.
            // FormatBillXml later sends the timestamp with the save, except for CheckReject bills.
            BillOldBillInfo.obDate = vchdata.GetValue<string>("date");
            BillOldBillInfo.obNumber = vchdata.GetValue<string>("number");
            BillOldBillInfo.obInputName = vchdata.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = vchdata.GetValue<int>("timestamp");

            // State 2 is set before the grid is filled, and AfterLoadBill is called with the same
            // 2 once every row has been rebuilt.
            ReSetBillState(2);
            // The details are handed to FBillXml.SetBackDetailData before the grid shows them.
            IList mainData = billData.GetValue<IList>("details");
            FBillXml.SetBackDetailData(mainData);
            Form.MainGrid.Refresh(mainData);
            // serialdata is read with a null default, so a bill without serial data still loads.
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null), true);

            // Rows with no ptypeid are skipped. Each filled row has its unit fields rebuilt by
            // ResetUnit and is written back with ModifyRowData.
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject detailData = Form.MainGrid.GetRowData(i);
                if (detailData == null || string.IsNullOrEmpty(detailData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName))) continue;
                ResetUnit(Form.MainGrid, detailData);
                Form.MainGrid.ModifyRowData(i, detailData, true);
            }

            AfterLoadBill(2);
        }

        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);

            // The XML gets the current state. A CheckReject bill sends timestamp 0, and every
            // other state sends the timestamp captured in LoadBillData.
            FBillXml.BillState = BillState;
            if (BillState != TBillState.CheckReject) FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;

            // The serial list built by LoadBillSerialInfo from the same BillData is passed in, so
            // the XML and the serial records come from one set of rows.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            // Whatever the base returned is cleared, so the result holds only the entries built
            // below.
            List<TBillSerialInfo> result = base.LoadBillSerialInfo(billData);
            result.Clear();

            foreach (BillDetail billDetail in billData.Details)
            {
                // Rows without a serialguid or with manageserialno 0 produce no serial records.
                if (string.IsNullOrEmpty(billDetail.serialguid))
                {
                    continue;
                }

                if (billDetail.manageserialno == 0)
                {
                    //无序列号管理
                    continue;
                }

                List<TBillSerialNo> detailSerialNos;
                // FBillSerialNo is keyed by the row's serialguid. If the key is missing, the row
                // adds nothing.
                if (FBillSerialNo.TryGetValue(billDetail.serialguid, out detailSerialNos))
                {
                    for (int i = 0; i < detailSerialNos.Count; i++)
                    {
                        TBillSerialNo serialNo = detailSerialNos[i];
                        // One TBillSerialInfo is built for each serial number. It copies the row's
                        // vchcode, product, ktype, custom1–4, batch, production date, position and
                        // source-bill links, plus the serial number and its comment.
                        TBillSerialInfo serialInfo = new TBillSerialInfo();
                        serialInfo.VchCode = billData.vchcode;
                        serialInfo.VchType = FBills.vchtype;
                        serialInfo.DlyOrder = billDetail.dlyorder;
                        serialInfo.PtypeId = billDetail.ptypeid;
                        serialInfo.KtypeId = billDetail.ktypeid;
                        serialInfo.Custom1 = billDetail.ftypeid;
                        serialInfo.Custom2 = billDetail.stypeid;
                        serialInfo.Custom3 = billDetail.c3typeid;
                        serialInfo.Custom4 = billDetail.c4typeid;
                        serialInfo.BlockNo = billDetail.blockno;
                        serialInfo.ProDate = billDetail.prodate;
                        serialInfo.Position = billDetail.position;
                        serialInfo.SN = serialNo.SerialNo;
                        serialInfo.Comment = serialNo.Comment;
                        // The direction comes from the sign of qty: qty 3 gives InOut 1, while qty
                        // 0 or −2 gives −1.
                        if (billDetail.qty > 0)
                            serialInfo.InOut = 1;
                        else
                            serialInfo.InOut = -1;
                        serialInfo.RowNo = billDetail.rowNo;
                        serialInfo.UsedType = billDetail.usedtype;
                        serialInfo.SourceVchCode = billDetail.sourcevchcode;
                        serialInfo.SourceVchType = billDetail.sourcevchtype;
                        serialInfo.SourceDlyOrder = billDetail.sourcedlyorder;
                        result.Add(serialInfo);
                    }
                }
            }
            return result;
        }

        protected override BillData DisposeBillData(BillData billData)
        {
            BillData result = base.DisposeBillData(billData);
            // period is the month of billdate, 1 to 12. For example, a bill dated in March gets
            // period 3.
            result.period = result.billdate.Month;
            // For CheckNo, HasChanged and CheckReject states, inputno is left as the base produced
            // it. Every other state restores the inputno captured in LoadBillData.
            if (BillState != TBillState.CheckNo && BillState != TBillState.HasChanged && BillState != TBillState.CheckReject)
                result.inputno = FBills.inputno;

            // The bill total is SumTotal, and attach is always 1 for this bill.
            result.total = SumTotal;
            result.attach = 1;
            // flgKtypeid, flgKfullname and flgManageposition hold the first non-empty row ktype.
            // hasEmptyKtypeidRows counts rows that still have no ktypeid after the header
            // fallback. Both are used after the loop to fill an empty header ktype.
            string flgKtypeid = "", flgKfullname = "";
            int flgManageposition = 0, hasEmptyKtypeidRows = 0;
            int nDlyOrder = 0;
            // Tells whether the grid has a ktype column. Without one, every row's ktypeid is
            // cleared before the header fallback.
            bool ktypeEnabled = BillFunction.CheckKtypeColExists(Form.MainGrid);

            foreach (BillDetail detail in billData.Details)
            {
                nDlyOrder++;
                // custom5 is the 1-based position of the row as a string: "1", "2", and so on.
                detail.custom5 = nDlyOrder.ToString();

                detail.ktypeid = ktypeEnabled ? detail.ktypeid : string.Empty;
                // The grid-entry prices are copied before any unit conversion, so gridprice,
                // griddiscountprice and gridtaxprice keep the price per entered unit.
                detail.gridprice = detail.price;
                detail.griddiscountprice = detail.discountprice;
                detail.gridtaxprice = detail.taxprice;
                detail.btypeid = result.btypeid;
                // A row without its own ktypeid takes the header's, so an empty row ktype is saved
                // under the header ktype.
                detail.ktypeid = detail.ktypeid.Equals(string.Empty) ? result.ktypeid : detail.ktypeid;
                detail.usedtype = 1; //单据保存时设为不允许删除
                detail.groupId = 0;
                // An unset unitrate1 of 0 is turned into 1 before it is used as a divisor for unit
                // 2.
                detail.unitrate1 = detail.unitrate1 == 0 ? 1 : detail.unitrate1;

                // CheckReject bills are saved with dlyorder 0 on every row.
                if (BillState == TBillState.CheckReject) detail.dlyorder = 0;
                // For unit 2, prices are divided by unitrate1 to get a price per base unit. For
                // example, with rate 12 a price of 24 becomes 2. costprice is replaced only when
                // the converted value is above 0.00001. Unit 3 does the same with unitrate2.
                if (detail.unit == 2)
                {
                    detail.qty = detail.qty.ToQty() * detail.unitrate1;
                    detail.price = detail.price / detail.unitrate1;
                    detail.discountprice = detail.discountprice / detail.unitrate1;
                    detail.taxprice = detail.taxprice / detail.unitrate1;
                    double costprice = detail.costprice / detail.unitrate1;
                    if (costprice > 0.00001) detail.costprice = costprice;
                }
                else if (detail.unit == 3)
                {
                    detail.qty = detail.qty.ToQty() * detail.unitrate2;
                    detail.price = detail.price / detail.unitrate2;
                    detail.discountprice = detail.discountprice / detail.unitrate2;
                    detail.taxprice = detail.taxprice / detail.unitrate2;
                    double costprice = detail.costprice / detail.unitrate2;
                    if (costprice > 0.00001) detail.costprice = costprice;
                }
                // goodsno is kept only for MaybeChanged bills. All other states send 0.
                detail.goodsno = BillState != TBillState.MaybeChanged ? 0 : detail.goodsno;
                // Counts rows left without a ktypeid, and otherwise remembers the first row ktype
                // seen, with its full name and manageposition.
                if (detail.ktypeid.Equals(string.Empty)) hasEmptyKtypeidRows++;
                else if (flgKtypeid.Equals(string.Empty))
                {
                    flgKtypeid = detail.ktypeid;
                    flgKfullname = detail.kfullname;
                    flgManageposition = detail.manageposition;
                }

                // The saved qty is taken from baseqty, so the quantity stored is the base-unit
                // amount rounded by ToQty. The other quantities are rounded the same way.
                detail.qty = detail.baseqty.ToQty();
                detail.fzqty = detail.fzqty.ToQty();
                detail.fzqty2 = detail.fzqty2.ToQty();
                detail.toqty = detail.toqty.ToQty();
                detail.total = detail.total.ToTotal();
                // Discount and tax are fixed: discount 1, tax 0, and the discount and tax totals
                // equal total. For example, total 100 gives discounttotal 100, taxtotal 0 and
                // tax_total 100.
                detail.discount = 1;
                detail.discounttotal = detail.total;
                detail.tax = 0;
                detail.taxtotal = 0;
                detail.tax_total = detail.total;

                // The remaining money columns are rounded with ToTotal, and the numeric freedom
                // fields 14–16 with ToNumFreeDom.
                detail.costtotal = detail.costtotal.ToTotal();
                detail.invoicetotal = detail.invoicetotal.ToTotal();
                detail.vchtotal = detail.vchtotal.ToTotal();
                detail.gatheringtotal = detail.gatheringtotal.ToTotal();

                detail.freedom14 = detail.freedom14.ToNumFreeDom();
                detail.freedom15 = detail.freedom15.ToNumFreeDom();
                detail.freedom16 = detail.freedom16.ToNumFreeDom();

                // Price rounding depends on whether this vchtype is in DynamicPriceBitVchtypes. If
                // it is, ToTaxPrice is used; otherwise ToPrice.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    detail.price = detail.price.ToTaxPrice();
                    detail.discountprice = detail.discountprice.ToTaxPrice();
                    detail.taxprice = detail.taxprice.ToTaxPrice();
                }
                else
                {
                    detail.price = detail.price.ToPrice();
                    detail.discountprice = detail.discountprice.ToPrice();
                    detail.taxprice = detail.taxprice.ToPrice();
                }
            }

            // The header ktype is filled in only when it is empty, no row is left without a
            // ktypeid, and some row has one. For example, rows K1, K2, K1 set the header to K1
            // along with its name and manageposition Tag. If any row is empty, the header stays as
            // it is.
            if ((result.ktypeid.Equals(string.Empty) || string.IsNullOrEmpty(Form.edtKType.Text)) && hasEmptyKtypeidRows == 0 && !string.IsNullOrEmpty(flgKtypeid))
            {
                Form.edtKType.Value = flgKtypeid;
                Form.edtKType.Text = flgKfullname;
                Form.edtKType.Tag = flgManageposition;
                result.ktypeid = flgKtypeid;
            }

            return result;
        }

        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            // A new BillIniFactStockGridSelector is built on each init from the column's owning
            // grid, FBills and Form, and then handles the ptype column selection.
            BillIniFactStockGridSelector ptypeSelectAction = new BillIniFactStockGridSelector(((SelectorColumn)sender).OwningGrid as CMXWGrid, FBills, Form);
            ptypeSelectAction.DoPtypColumnSelected(sender);
        }

        public override void DoMainGridPositionSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // Position selection is handed to a new BillIniFactStockGridSelector built the same
            // way as for the ptype column.
            BillIniFactStockGridSelector blockSelectAction = new BillIniFactStockGridSelector(((SelectorColumn)sender).OwningGrid as CMXWGrid, FBills, Form);
            blockSelectAction.DoPositionColumnSelected(sender);
        }

        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);

            IHashObject rowData = Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;
            // On the product code or name columns, an empty row gets NoFilter, Ptype and
            // PtypeWithNoPack. A row that already has a product gets Ptype only. Both then get
            // PtypeWithoutDis, ShowStockQty and FilterByKtypeid. Every other column gets Ptype
            // only.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.NoFilter, BaseSelectOption.Ptype, BaseSelectOption.PtypeWithNoPack };
                else column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Ptype};
                ((List<BaseSelectOption>)column.SelectorPageParams["SelectOption"]).Add(BaseSelectOption.PtypeWithoutDis);
                ((List<BaseSelectOption>)column.SelectorPageParams["SelectOption"]).Add(BaseSelectOption.ShowStockQty);
                ((List<BaseSelectOption>)column.SelectorPageParams["SelectOption"]).Add(BaseSelectOption.FilterByKtypeid);
            }
            else
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Ptype };

            // The bill date is passed under both "billDate" and "billdate". Both keys are kept.
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The row's own ktypeid is used only when the grid has a ktype column and the row has
            // a value. Otherwise the header ktype value is passed.
            column.SelectorPageParams["ktypeid"] = (BillFunction.CheckKtypeColExists(Form.MainGrid) && rowData != null && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid"))) ? rowData.GetValue<string>("ktypeid") : Form.edtKType.Value;
            column.SelectorPageParams["btypeid"] = Form.edtBType.Value;
            // The typed text is sent as a filter only when the user has changed the edit's text.
            // Otherwise the filter is empty.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            column.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            column.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        public override void DoMainGridPositionColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPositionColumnButtonClick(sender, e);

            // A missing selected row is replaced by an empty HashObject, so each lookup below
            // falls back to its "" default and does not touch null.
            IHashObject rowData = Form.MainGrid.SelectedRowData == null ? new HashObject() : Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;
            // The same three options are sent for every position lookup, whatever the row holds.
            column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.NoFilter, BaseSelectOption.Ptype, BaseSelectOption.PtypeWithNoPack };
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            column.SelectorPageParams["ptypeid"] = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName, "");
            column.SelectorPageParams["ktypeid"] = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName, "");
            // When the row has no ktypeid, the header ktype value is used.
            if (string.IsNullOrEmpty(column.SelectorPageParams.GetValue<string>("ktypeid")))
                column.SelectorPageParams["ktypeid"] = Form.edtKType.Value.ToString();
            column.SelectorPageParams["blockno"] = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName, "");
            column.SelectorPageParams["prodate"] = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName, "");
            column.SelectorPageParams["custom1"] = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ftypeid].szDataBaseName, "");
            column.SelectorPageParams["custom2"] = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.stypeid].szDataBaseName, "");
            column.SelectorPageParams["custom3"] = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.c3typeid].szDataBaseName, "");
            column.SelectorPageParams["custom4"] = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.c4typeid].szDataBaseName, "");

            // searchstring is set only when the params already have isFilter set to true, and then
            // only to text the user has typed.
            if (column.SelectorPageParams.GetValue<bool>("isFilter", false)) column.SelectorPageParams["searchstring"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
        }

        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);

            XWGrid grid = (XWGrid)sender;

            string field = e.Column.DataField;
            IHashObject rowData = (IHashObject)e.RowData;
            // Editing is cancelled whenever ColumnCanModify refuses the column for this row.
            if (!ColumnCanModify(e.Column, e.RowIndex, rowData))
            {
                e.Cancel = true;
                return;
            }
        }

        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // The base rules are checked first, so this override can only take permissions away.
            if (!base.ColumnCanModify(column, rowIndex, data)) return false;

            string field = column.DataField;

            // Every column except product and ktype code/name stays locked until the row has a
            // ptypeid. A null row therefore returns false here, except on those four columns.
            if (field != "pusercode" && field != "pfullname" && field != "kusercode" && field != "kfullname" &&
                    (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))) return false;

            // For the position columns, the ktype to check is the row's, or the header's when the
            // row has none.
            if (field.Equals("psusercode") || field.Equals("psfullname"))
            {
                string vKtypeId = data == null ? "" : data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName, "");
                if (string.IsNullOrEmpty(vKtypeId))
                {
                    vKtypeId = string.IsNullOrEmpty(Form.edtKType.Text) ? "" : Form.edtKType.Value.ToString();
                    // A row without its own ktype can take a position only when the header ktype's
                    // Tag is not 0. The Tag is set in LoadBillData, SetBillNdx and
                    // DisposeBillData.
                    if (Form.edtKType.Tag.ToInt32() == 0)//是否仓库管理仓位
                        return false;
                }
                else
                {
                    //存货已选择仓库，且仓库已勾选仓位管理时，单据行仓位可选与可强录
                    if (data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.manageposition].szDataBaseName, 0) == 0) return false;
                }

                // Even when the Tag allows positions, an empty header ktype text leaves vKtypeId
                // empty and the column locked. For example, Tag 1 with empty text gives false.
                if (string.IsNullOrEmpty(vKtypeId)) return false;
            }

            //fzqty1不可见/使用性次要:行未输入单位、或qty=0，不允许修改fzqty1
            if (field.Equals(FBills.BillMainFields[TBillColumnNumField.qtyFuZhu].szDataBaseName))
            {
                // BillFunction decides whether the first auxiliary quantity can be edited, using
                // the grid and the row.
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data)) return false;
            }

            //fzqty2不可见/使用性次要:行未输入单位、或qty=0，不允许修改fzqty2
            if (field.Equals(FBills.BillMainFields[TBillColumnNumField.qtyFuZhu2].szDataBaseName))
            {
                // The second auxiliary quantity is checked the same way, with its own helper.
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data)) return false;
            }

            //当存货没有批次管理权限时，批次与生产日期不可编辑

            if ((field.Equals(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName) || field.Equals(FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName))
                    && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.pLength].szDataBaseName, 0) == 0)
                return false;
            else if (field.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.ct1Length].szDataBaseName, 0) == 0)
                return false;
            else if (field.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.ct2Length].szDataBaseName, 0) == 0)
                return false;
            else if (field.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.c3Length].szDataBaseName, 0) == 0)
                return false;
            else if (field.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.c4Length].szDataBaseName, 0) == 0)
                return false;
            else
                return true;
        }

        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridKtypeSelectorColumnInit(sender, e);

            // Records the row's current ktypeid before the selector opens, or empty when no row is
            // selected. The selector also gets the row's product id under "PTypeID".
            IHashObject data = Form.MainGrid.SelectedRowData;
            if (data == null)
                oldKtypeId = "";
            else
                oldKtypeId = data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName, "");

            SelectorColumn column = sender as SelectorColumn;
            column.SelectorPageParams["PTypeID"] = data == null ? string.Empty : data.GetValue<string>("ptypeid");
        }

        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);

            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = column.OwningGrid as XWGrid;

            IHashObject rowData;
            // isSelector is cleared as soon as it is read, so only the first column change after
            // it is set goes down this branch.
            if (isSelector)
            {
                isSelector = false;
                rowData = grid.SelectedRowData;

                // After a ktype is chosen from the selector, position data is cleared. That
                // happens when the row has no ktype and the header is empty or has Tag 0, or when
                // the row's ktype has manageposition 0. The row is then written back either way.
                if (column.DataField.Equals("kusercode") || column.DataField.Equals("kfullname"))
                {
                    if (rowData == null) return;
                    string ktypeid = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName, "");
                    if (string.IsNullOrEmpty(ktypeid))
                    {
                        if (string.IsNullOrEmpty(Form.edtKType.Text) || Form.edtKType.Tag.ToInt32() == 0)
                        {
                            //如果仓库为空或不是仓位仓库，则清空批次与仓位
                            rowData["position"] = "";
                            rowData["psusercode"] = "";
                            rowData["psfullname"] = "";
                        }
                    }
                    else
                    {
                        //存货已选择仓库，且仓库已勾选仓位管理时，单据行仓位可选与可强录
                        if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.manageposition].szDataBaseName, 0) == 0)
                        {
                            //如果仓库不是仓位管理按，则清空批次与仓位
                            rowData["position"] = "";
                            rowData["psusercode"] = "";
                            rowData["psfullname"] = "";
                        }
                    }

                    grid.ModifySelectedRowData(rowData);
                }
            }
            else
            {
                // Changes made by typing rather than through a selector are handled per column.
                switch (column.DataField)
                {
                    case "pusercode":
                    case "pfullname":
                        rowData = grid.SelectedRowData;
                        // Passing null to ModifySelectedRowData is the call this branch uses when
                        // the product text is cleared but ptypeid is still set.
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField))) grid.ModifySelectedRowData(null); //如果存货被还原则重新把数据还原回来
                        break;
                    case "kusercode":
                    case "kfullname":
                        rowData = grid.SelectedRowData;
                        // There are three cases. The row has no ktypeid. The ktype text is still
                        // present. Or the text was cleared while an id remained.
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                        {
                            if (string.IsNullOrEmpty(Form.edtKType.Text) || Form.edtKType.Tag.ToInt32() == 0)
                            {
                                //如果仓库为空或不是仓位仓库，则清空批次与仓位
                                rowData["position"] = "";
                                rowData["psusercode"] = "";
                                rowData["psfullname"] = "";
                                grid.ModifySelectedRowData(rowData);
                            }
                        }
                        else if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            //存货已选择仓库，且仓库已勾选仓位管理时，单据行仓位可选与可强录
                            if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.manageposition].szDataBaseName, 0) == 0)
                            {
                                //如果仓库不是仓位管理按，则清空批次与仓位
                                rowData["position"] = "";
                                rowData["psusercode"] = "";
                                rowData["psfullname"] = "";
                                grid.ModifySelectedRowData(rowData);
                            }
                        }
                        else
                        {
                            // The ktype text was cleared, so the row's ktype fields and
                            // manageposition are wiped. Position data is wiped too when the header
                            // ktype cannot hold positions. A row without a product is passed on as
                            // null instead.
                            rowData["ktypeid"] = "";
                            rowData["kusercode"] = "";
                            rowData["kfullname"] = "";
                            rowData["manageposition"] = 0;

                            bool canModify = true;
                            if (string.IsNullOrEmpty(Form.edtKType.Text) || Form.edtKType.Tag.ToInt32() == 0) canModify = false;
                            if (!canModify)
                            {
                                //如果仓库为空或不是仓位仓库，则清空批次与仓位
                                rowData["position"] = "";
                                rowData["psusercode"] = "";
                                rowData["psfullname"] = "";
                            }
                            if (!string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) grid.ModifySelectedRowData(rowData);
                            else grid.ModifySelectedRowData(null);
                        }
                        break;
                    case "psusercode":
                    case "psfullname":
                        // Clearing the position text while a position id exists wipes all three
                        // position fields together.
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("position")))
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                rowData = grid.SelectedRowData;
                                rowData["position"] = "";
                                rowData["psusercode"] = "";
                                rowData["psfullname"] = "";
                                grid.ModifySelectedRowData(rowData);
                            }
                        break;
                    case "ct1fullname":
                        // The ct1 and ct2 columns follow the same rule: clearing the name text
                        // while an id exists wipes both the id and the name.
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                rowData = grid.SelectedRowData;
                                rowData["ftypeid"] = "";
                                rowData["ct1fullname"] = "";
                                grid.ModifySelectedRowData(rowData);
                            }
                        break;
                    case "ct2fullname":
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                rowData = grid.SelectedRowData;
                                rowData["stypeid"] = "";
                                rowData["ct2fullname"] = "";
                                grid.ModifySelectedRowData(rowData);
                            }
                        break;
                }
            }
        }

        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            TBasicParams basicParams = new TBasicParams();
            // The header's BType, EType and MType values are passed as strings. An empty value
            // stays empty.
            basicParams.STypeId = string.IsNullOrEmpty(Form.edtBType.Value.ToString()) ? "" : Form.edtBType.Value.ToString();
            basicParams.ETypeId = string.IsNullOrEmpty(Form.edtEType.Value.ToString()) ? "" : Form.edtEType.Value.ToString();
            basicParams.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();

            // This is a two-step callback chain. The picker returns a VchCode and SelectList, the
            // service loads those rows, and then the rows are added with isBuild false and the
            // bill is put into mdModifySelf.
            GetIniGoodsStockIntf.GetIniGoodsStock(basicParams, new BillSelectedEventHandler(result =>
            {
                this.Service.LoadOtherBillData(result.GetValue<string>("VchCode"), result.GetValue<string>("SelectList"), loadresult =>
                {
                    this.LoadBillDataFromOther(loadresult, false);
                    this.BillModifyState = TBillModifyState.mdModifySelf;
                });
            }));
        }

        public void LoadBillDataFromOther(IHashObject data, bool isBuild)
        {
            // The bill name for type 201 is used below as the prefix of the default row comment.
            var builderName = GlobalStaticParams.GetBillName(201);
            //生成期初存货记录

            IList details = data.GetValue<IList>("details");
            // If there are no details, it returns before the grid is cleared, so the existing rows
            // stay.
            if (details == null) return;
            int dlyOrder = -1;

            // Existing rows are removed before the copied rows are written.
            Form.MainGrid.Clear();
            //清除明细数据
            if (isBuild)
                SetBillNdx(data.GetValue<IList>("ndxData")[0] as HashObject);

            foreach (HashObject hashObject in details)
            {
                if (dlyOrder == -1 && !isBuild)
                {
                    // For example, number "A01" and summary "x" give "源单号：【A01】等x". Only the first
                    // row is changed this way, because dlyOrder is still −1 only then.
                    hashObject["summary"] = string.Format("源单号：【{0}】等{1}", hashObject.GetValue<string>("number"), hashObject.GetValue<string>("summary"));
                    SetBillNdx(hashObject);
                }

                // Source-row keys are copied into the bill's own column names: base unit,
                // dlyorder, and vchcode as sourcevchcode. BillSourceInfo.bsiVchtype becomes
                // sourcevchtype.
                hashObject[FBills.BillMainFields[TBillColumnNumField.baseunit].szDataBaseName] = hashObject.GetValue<string>("baseunit");
                //'记录序号
                hashObject[FBills.BillMainFields[TBillColumnNumField.dlyorder].szDataBaseName] = hashObject.GetValue<int>("dlyorder");
                //'记录源单VchCode
                hashObject[FBills.BillMainFields[TBillColumnNumField.sourcevchcode].szDataBaseName] = hashObject.GetValue<int>("vchcode");
                //'记录源单VchType
                hashObject[FBills.BillMainFields[TBillColumnNumField.sourcevchtype].szDataBaseName] = BillSourceInfo.bsiVchtype;
                // Loaded rows get usedtype 0. DisposeBillData sets every row to 1 when the bill is
                // saved.
                hashObject[FBills.BillMainFields[TBillColumnNumField.usedtype].szDataBaseName] = 0; // '源单单据行
                //'备注字段
                if (hashObject.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName).Equals(string.Empty))
                    hashObject[FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName] = builderName + "：" + hashObject.GetValue<string>("number");

                //当前数量
                double qty = hashObject.GetValue<double>("qty");
                //可操作数量
                double toQty = hashObject.GetValue<double>("qty") - hashObject.GetValue<double>("toqty");
                if (!CommonFunc.DoubleValueSameDirection(toQty, qty)) toQty = 0;
                // qtyother is reduced by toqtyother the same way, but without the sign check.
                double toQtyOther = hashObject.GetValue<double>("qtyother") - hashObject.GetValue<double>("toqtyother");
                hashObject["qtyother"] = toQtyOther;
                //当前数量（源单数量）
                double qtyOth = toQty;
                //单据行已实施数量=源单行已实施数量
                hashObject[FBills.BillMainFields[TBillColumnNumField.toqty].szDataBaseName] = 0;
                //数量
                hashObject[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = toQty;
                //基本单位数量
                hashObject[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = toQty;

                // Unit fields are rebuilt for the new quantities before the row goes into the
                // grid.
                ResetUnit(Form.MainGrid, hashObject);

                // dlyOrder starts at −1, so the first detail goes to index 0. Indexes below
                // RowCount−1 are overwritten in place and the rest are appended. For example, with
                // RowCount 3, details 0 and 1 are modified and the third one onward is appended.
                dlyOrder++;

                if (dlyOrder < Form.MainGrid.RowCount - 1)
                    Form.MainGrid.ModifyRowData(dlyOrder, hashObject, true);
                else
                    Form.MainGrid.AppendRowData(hashObject);
            }

            // After all rows are in, the freedom fields are reset and the source serial numbers
            // are loaded.
            ResetBillFreedomField();

            LoadSerialInfo(data.GetValue<IList>("serialdata", null), true);
        }

        private void SetBillNdx(HashObject obj)
        {
            // Copies the header fields from a source row. The ktype Tag is fetched from the
            // service using the new ktype id, so position rules follow the loaded ktype.
            Form.edtBType.Value = obj.GetValue<string>("btypeid");
            Form.edtBType.Text = obj.GetValue<string>("bfullname");
            Form.edtEType.Value = obj.GetValue<string>("etypeid");
            Form.edtEType.Text = obj.GetValue<string>("efullname");
            Form.edtDType.Value = obj.GetValue<string>("projectid");
            Form.edtDType.Text = obj.GetValue<string>("dfullname");
            Form.edtKType.Value = obj.GetValue<string>("ktypeid");
            Form.edtKType.Text = obj.GetValue<string>("kfullname");
            Form.edtKType.Tag = Service.GetStockManagePosition(Form.edtKType.Value.ToString());
            Form.edtSummary.Text = obj.GetValue<string>("summary");
            LoadUserDefineData(obj);
            // BillSourceInfo takes the row's vchcode and vchtype, so rows copied afterwards point
            // back to that source.
            BillSourceInfo.bsiVchCode = obj.GetValue<int>("vchcode");
            BillSourceInfo.bsiVchtype = obj.GetValue<int>("vchtype");
        }

        #endregion

        #region Grid balance

        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            // After the base has run, nothing happens in view mode, for a row without a product,
            // or when the product's pLength is 0, meaning it has no batches.
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto); //期初存货调批次信息功能

            if (this.BillModifyState == TBillModifyState.mdView) return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.pLength].szDataBaseName) == 0) return;

            // selectRow stays fixed at the clicked row. AOldRow moves down as each extra batch row
            // is inserted below it.
            int AOldRow = ARow;
            int selectRow = AOldRow;
            bool hasRefreshSelectRow = false;
            // The header ktype is used, unless the grid has a ktype column and the row has its own
            // ktype.
            string ktypeid = ((object)Form.edtKType.Value).ToString();
            bool useKtypeCol = BillFunction.CheckKtypeColExists(AGrid);
            if (useKtypeCol) ktypeid = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? ktypeid : data.GetValue<string>("ktypeid");

            HashObject pageData = new HashObject();
            // The batch picker gets the row's product, ktype, custom1–4, position, bill date, real
            // vchtype and base quantity, so it can list the matching stock.
            pageData["style"] = TSelectPStyle.BatchStyle;
            pageData["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName);
            pageData["ktypeid"] = ktypeid;
            pageData["btypeid"] = "";
            pageData["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName);
            pageData["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName);
            pageData["custom3"] = data.GetValue<string>("c3typeid", "");
            pageData["custom4"] = data.GetValue<string>("c4typeid", "");
            pageData["pstypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.psguid].szDataBaseName);
            pageData["vchtype"] = FBills.realvchtype;
            pageData["billdate"] = billDateEdit.Text;
            pageData["qty"] = data.GetValue<double>("baseqty", 0);
            FactGoodsAction bathesAct = new FactGoodsAction();
            bathesAct.PageParams = pageData;
            bathesAct.Form.ShowModal();

            // Handles the picked batches. One batch updates the clicked row. Several batches are
            // merged into matching rows, or fill the clicked row and then add new rows.
            bathesAct.OnSelected += result =>
            {
                HashObjectList details = ((HashObjectList)result.Value);

                // Ktype and custom values are copied only when the grid has those columns, judged
                // by whether the column's database name is non-empty.
                if (details.Count == 1)
                {
                    if (BillFunction.CheckKtypeColExists(AGrid))
                    {
                        data["ktypeid"] = details[0].GetValue<string>("ktypeid");
                        data["kusercode"] = details[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = details[0].GetValue<string>("ktypeid_kfullname");
                        data["manageposition"] = details[0].GetValue<int>("manageposition");
                    }

                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName))
                    {
                        data["ftypeid"] = details[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = details[0].GetValue<string>("ftypeid_ffullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName))
                    {
                        data["stypeid"] = details[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = details[0].GetValue<string>("stypeid_sfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName))
                        data["c3typeid"] = details[0].GetValue<string>("c3typeid");

                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName))
                        data["c4typeid"] = details[0].GetValue<string>("c4typeid");

                    data["position"] = details[0].GetValue<string>("position");
                    data["psusercode"] = details[0].GetValue<string>("psusercode");
                    data["psfullname"] = details[0].GetValue<string>("psfullname");

                    data[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = details[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = details[0].GetValue<string>("prodate");
                    // The picked quantity replaces baseqty only when its absolute value is above
                    // 0.00001. Otherwise the row keeps its quantity.
                    if (Math.Abs(details[0].GetValue<double>("inputqty")) > 0.00001)
                        data[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = details[0].GetValue<double>("inputqty");
                    AGrid.ModifySelectedRowData(data);
                    IHashObject oldData = data.Clone();
                    Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                    ColumnChangeEventArgs ex = new ColumnChangeEventArgs(data, ARow, column, data.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));
                    // GridBaseQtyColumnChange is called with row index −1. This is the value
                    // passed for the selected row, while the other paths below pass real row
                    // indexes.
                    ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, ex, -1, true, oldData);

                    if (Math.Abs(details[0].GetValue<double>("inputqty")) > 0.00001)
                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName,
                                        AGrid.SelectedRowIndex, false);

                    // Grid formulas are rerun for the batch number and production date columns,
                    // and for baseqty when a quantity was picked.
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName,
                                    AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName,
                                    AGrid.SelectedRowIndex, false);
                } /*多展开*/
                else
                {
                    // Each picked batch is compared with the grid rows. A row with no ktype is
                    // compared using the header ktype.
                    for (int i = 0; i < details.Count; i++)
                    {
                        bool hasModify = false;

                        IHashObject oldData = data.Clone();
                        oldData["dlyorder"] = 0;

                        IHashObject ssData = details[i];
                        TBillBlockNoInfo blockNoInfo = new TBillBlockNoInfo();
                        blockNoInfo.PtypeId = ssData.GetValue<string>("ptypeid", "");
                        blockNoInfo.KtypeId = ssData.GetValue<string>("ktypeid", "");
                        blockNoInfo.UserDefined01 = ssData.GetValue<string>("ftypeid", "");
                        blockNoInfo.UserDefined02 = ssData.GetValue<string>("stypeid", "");
                        blockNoInfo.UserDefined03 = ssData.GetValue<string>("c3typeid", "");
                        blockNoInfo.UserDefined04 = ssData.GetValue<string>("c4typeid", "");
                        blockNoInfo.Position = ssData.GetValue<string>("position", "");

                        for (int rowIndex = 0; rowIndex <= AGrid.RecordCount - 1; rowIndex++)
                        {
                            IHashObject hashObject = AGrid.GetRowData(rowIndex);

                            if (hashObject == null) continue;

                            string tp = hashObject.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName, "");
                            string tk = hashObject.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ktypeid].szDataBaseName, "");

                            if (string.IsNullOrEmpty(tk)) tk = ((object)Form.edtKType.Value).ToString(); //如果明细为没选仓库则使用表头的仓库来判断
                            string tBath = hashObject.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, "");
                            string tprodate = hashObject.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, "");

                            string custom1 = hashObject.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName, "");
                            string custom2 = hashObject.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName, "");
                            string custom3 = hashObject.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName, "");
                            string custom4 = hashObject.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName, "");
                            string tpos = hashObject.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.psguid].szDataBaseName, "");

                            //找到存货、仓库、自定义项、仓位、批次与生产日期都相同的行
                            if (blockNoInfo.PtypeId.Equals(tp) && blockNoInfo.KtypeId.Equals(tk) && blockNoInfo.UserDefined01.Equals(custom1) && blockNoInfo.UserDefined02.Equals(custom2) &&
                                blockNoInfo.UserDefined03.Equals(custom3) && blockNoInfo.UserDefined04.Equals(custom4) && blockNoInfo.Position.Equals(tpos) &&
                                ssData.GetValue<string>("blockno").Equals(tBath) && ssData.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(tprodate) ? "" : tprodate))
                            {
                                // On a match, only the quantity of the existing row is updated and
                                // recalculated. If the matched row is the clicked row,
                                // hasRefreshSelectRow is set, so later unmatched batches are
                                // inserted instead of overwriting it.
                                oldData = hashObject.Clone();
                                if (Math.Abs(ssData.GetValue<double>("inputqty")) > 0.00001)
                                    hashObject[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = ssData.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(rowIndex, hashObject, true);
                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                ColumnChangeEventArgs ex = new ColumnChangeEventArgs(hashObject, rowIndex, column, hashObject.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));
                                ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, ex, rowIndex, true, oldData);
                                //重新计算参与方式
                                if (Math.Abs(ssData.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName,
                                                    rowIndex, false);

                                hasModify = true;
                                if (rowIndex == selectRow) hasRefreshSelectRow = true;
                                break;
                            }
                        }

                        // An unmatched batch fills the clicked row if that row has not been used
                        // yet. Any later unmatched batch becomes a new row.
                        if (!hasModify)
                        {
                            if (!hasRefreshSelectRow)
                            {
                                IHashObject selectData = AGrid.GetRowData(selectRow);

                                selectData[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = ssData.GetValue<string>("blockno");
                                selectData[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = ssData.GetValue<string>("prodate");

                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    selectData["ktypeid"] = ssData.GetValue<string>("ktypeid");
                                    selectData["kusercode"] = ssData.GetValue<string>("ktypeid_kusercode");
                                    selectData["kfullname"] = ssData.GetValue<string>("ktypeid_kfullname");
                                    selectData["manageposition"] = ssData.GetValue<int>("manageposition");
                                }

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName))
                                {
                                    selectData["ftypeid"] = ssData.GetValue<string>("ftypeid");
                                    selectData["ct1fullname"] = ssData.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName))
                                {
                                    selectData["stypeid"] = ssData.GetValue<string>("stypeid");
                                    selectData["ct2fullname"] = ssData.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName))
                                    selectData["c3typeid"] = ssData.GetValue<string>("c3typeid");

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName))
                                    selectData["c4typeid"] = ssData.GetValue<string>("c4typeid");

                                selectData["position"] = ssData.GetValue<string>("position");
                                selectData["psusercode"] = ssData.GetValue<string>("psusercode");
                                selectData["psfullname"] = ssData.GetValue<string>("psfullname");

                                //原有数据加入一行时，此行用于生成其他行的数据，并不保存
                                oldData = selectData.Clone();
                                if (Math.Abs(ssData.GetValue<double>("inputqty")) > 0.00001)
                                    selectData[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = ssData.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(selectRow, selectData, true);
                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                ColumnChangeEventArgs ex = new ColumnChangeEventArgs(selectData, selectRow, column, selectData.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));
                                ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, ex, selectRow, true, oldData);
                                if (Math.Abs(ssData.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName,
                                                    selectRow, false);

                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, selectRow, false);

                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                //初始其他行，设置批次，数量等；
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    oldData["ktypeid"] = ssData.GetValue<string>("ktypeid");
                                    oldData["kusercode"] = ssData.GetValue<string>("ktypeid_kusercode");
                                    oldData["kfullname"] = ssData.GetValue<string>("ktypeid_kfullname");
                                    oldData["manageposition"] = ssData.GetValue<int>("manageposition");
                                }

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName))
                                {
                                    oldData["ftypeid"] = ssData.GetValue<string>("ftypeid");
                                    oldData["ct1fullname"] = ssData.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName))
                                {
                                    oldData["stypeid"] = ssData.GetValue<string>("stypeid");
                                    oldData["ct2fullname"] = ssData.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c3typeid].szDataBaseName))
                                    oldData["c3typeid"] = ssData.GetValue<string>("c3typeid");

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.c4typeid].szDataBaseName))
                                    oldData["c4typeid"] = ssData.GetValue<string>("c4typeid");

                                oldData["position"] = ssData.GetValue<string>("position");
                                oldData["psusercode"] = ssData.GetValue<string>("psusercode");
                                oldData["psfullname"] = ssData.GetValue<string>("psfullname");

                                oldData[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = ssData.GetValue<string>("blockno");
                                oldData[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = ssData.GetValue<string>("prodate");

                                oldData[AGrid.CMVchNumbers[TBillColumnNumField.usedtype].szDataBaseName] = 0;
                                // The inserted row gets usedtype 0 and a fresh serialguid, so its
                                // serial numbers are stored under a separate FBillSerialNo key.
                                // Example: for clicked row 4 and three unmatched batches, row 4 is
                                // filled and new rows become 5 and 6.
                                oldData[AGrid.CMVchNumbers[TBillColumnNumField.serialguid].szDataBaseName] = Guid.NewGuid().ToString();
                                // The row is inserted after AOldRow and then treated as row
                                // AOldRow+1. Incrementing AOldRow keeps the next insert below this
                                // one, so batches stay in selection order.
                                AGrid.InsertForceRowData(AOldRow, oldData);
                                // A snapshot taken before the picked quantity is applied, so the
                                // change event carries both the old and the new baseqty.
                                IHashObject oldData2 = oldData.Clone();
                                if (Math.Abs(ssData.GetValue<double>("inputqty")) > 0.00001)
                                    oldData[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = ssData.GetValue<double>("inputqty");
                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                ColumnChangeEventArgs ex = new ColumnChangeEventArgs(oldData, AOldRow + 1, column, oldData.GetValue<double>(column.DataField), oldData2.GetValue<double>(column.DataField));
                                ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, ex, AOldRow + 1, true, oldData2);

                                if (Math.Abs(ssData.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName,
                                                    AOldRow + 1, false);

                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, AOldRow + 1, false);
                                AOldRow++;
                            }
                        }
                    }
                }

                // When asked, focus moves to the next editable column after the focused one, if
                // BlockNoFindNextEditColumn finds one.
                if (ASelectNextCol)
                {
                    Column field = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (field != null) field.Focus();
                }

                // Any batch pick marks the bill as self-modified, which enables Save.
                this.BillModifyState = TBillModifyState.mdModifySelf;
            };
        }

        #endregion

        #region 单位切换

        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            // Nothing happens in view mode. oldData is a clone of the row taken before any change,
            // for use in the unit recalculation.
            base.DoMainGridBaseUnitDblClick(sender, e);
            if (BillModifyState == TBillModifyState.mdView)
                return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject oldData = rowData == null ? null : rowData.Clone();

            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            string tunits = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.baseunit].szDataBaseName, "");
            string tunit2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.unit2].szDataBaseName, "");
            string tunit3 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.unit3].szDataBaseName, "");
            // The unit picker opens only for a row with a product, a base unit, and at least one
            // of unit2 or unit3.
            if (tunits.Equals(string.Empty) || (tunit2.Equals(string.Empty) && tunit3.Equals(string.Empty))) return;
            HashObject pageParams = new HashObject();
            pageParams["ptypeid"] = rowData.GetValue<string>("ptypeid", "");

            SelectUnitAction pSelectUnitAct = new SelectUnitAction();
            pSelectUnitAct.PageParams = pageParams;
            pSelectUnitAct.Form.ShowModal();
            // The handler is added to any existing OnSelected with Delegate.Combine. Missing unit
            // values default to 1, and nothing changes when the same unit is picked again.
            pSelectUnitAct.OnSelected = (SelectorEventHander)Delegate.Combine(pSelectUnitAct.OnSelected,
                new SelectorEventHander(result =>
                {
                    int oldUnit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName, 1);
                    int newUnit = result.GetValue<int>("unit", 1);
                    if (oldUnit != newUnit)
                    {
                        ChangeUnit(rowData, oldData, oldUnit, newUnit, result);
                    }
                }));
        }

        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            // A quantity below 1E-07 in absolute value is set exactly to 0 in both qty and baseqty
            // before the unit change is recalculated.
            if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, 0)) < 1E-07)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = 0;
            }

            rowData["unit"] = newUnit;
            //需先切至最新单位，再计算数量、单价、金额
            BillCalc.GridUnitColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName), null, -1, true, oldData);
            // AfterChangeUnit adjusts the row after the recalculation, and ModifySelectedRowData
            // writes the final row back to the grid.
            AfterChangeUnit(Form.MainGrid, rowData);
            Form.MainGrid.ModifySelectedRowData(rowData);
        }

        /// <summary>
        /// Builds the same options as DoMainGridPtypeColumnButtonClick, but without ShowStockQty or
        /// the bill dates. Here the row ktype is used without checking for a ktype column. The
        /// column's own params object is reused when present, so these writes change it.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject retParams = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    retParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.NoFilter, BaseSelectOption.Ptype, BaseSelectOption.PtypeWithNoPack };
                else retParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Ptype};
                ((List<BaseSelectOption>)retParams["SelectOption"]).Add(BaseSelectOption.PtypeWithoutDis);
                ((List<BaseSelectOption>)retParams["SelectOption"]).Add(BaseSelectOption.FilterByKtypeid);
            }
            else
                retParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Ptype };

            retParams["vchtype"] = FBills.vchtype;
            retParams["ktypeid"] = (rowData != null && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid"))) ? rowData.GetValue<string>("ktypeid") : Form.edtKType.Value;
            retParams["btypeid"] = Form.edtBType.Value;
            retParams["filterStr"] = edit.IsTextChanged ? edit.Text : "";

            return retParams;
        }

        #endregion

        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The bill type and the grid, serial-grid, button and menu references are set before
            // base.DoFormLoading, so the base finds them already assigned.
            FBills.vchtype = 202;

            billMainGrid = Form.MainGrid;
            MainSerialGrid = Form.SerialGrid;
            imgBtnMainSerialNo = Form.imgBtnSerialNo;
            imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            menuViewPrevBill = Form.meViewPrevBill;

            base.DoFormLoading(sender, e);
        }

        public override void DoKTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // After the header ktype is chosen, each row loses its position when its own ktype has
            // manageposition 0, or when it has no ktype and the header is empty or has Tag 0.
            // Every non-null row is written back.
            base.DoKTypeSelected(sender, e);
            for (int rowIndex = 0; rowIndex <= Form.MainGrid.RecordCount - 1; rowIndex++)
            {
                IHashObject hashObject = Form.MainGrid.GetRowData(rowIndex);

                if (hashObject == null) continue;

                if (!string.IsNullOrEmpty(hashObject.GetValue<string>("ktypeid")))
                {
                    if (hashObject.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.manageposition].szDataBaseName, 0) == 0)
                    {
                        //如果仓库不是仓位管理按，则清空批次与仓位
                        hashObject["position"] = "";
                        hashObject["psusercode"] = "";
                        hashObject["psfullname"] = "";
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(Form.edtKType.Text) || Form.edtKType.Tag.ToInt32() == 0)
                    {
                        //如果仓库为空或不是仓位仓库，则清空批次与仓位
                        hashObject["position"] = "";
                        hashObject["psusercode"] = "";
                        hashObject["psfullname"] = "";
                    }
                }
                Form.MainGrid.ModifyRowData(rowIndex, hashObject, true);
            }
        }

        public override void DoDataChange(object sender, EventArgs e)
        {
            base.DoDataChange(sender, e);
            //如果仓库位 则清空表体的批次与仓位
            if (sender == Form.edtKType)
            {
                for (int rowIndex = 0; rowIndex <= Form.MainGrid.RecordCount - 1; rowIndex++)
                {
                    IHashObject hashObject = Form.MainGrid.GetRowData(rowIndex);

                    if (hashObject == null) continue;

                    if (!string.IsNullOrEmpty(hashObject.GetValue<string>("ktypeid")))
                    {
                        if (hashObject.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.manageposition].szDataBaseName, 0) == 0)
                        {
                            //如果仓库不是仓位管理按，则清空批次与仓位
                            hashObject["position"] = "";
                            hashObject["psusercode"] = "";
                            hashObject["psfullname"] = "";
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(Form.edtKType.Text) || Form.edtKType.Tag.ToInt32() == 0)
                        {
                            //如果仓库为空或不是仓位仓库，则清空批次与仓位
                            hashObject["position"] = "";
                            hashObject["psusercode"] = "";
                            hashObject["psfullname"] = "";
                        }
                    }
                    Form.MainGrid.ModifyRowData(rowIndex, hashObject, true);
                }
            }
        }

        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            // A row counts as empty when it is missing or has no ptypeid.
            IHashObject rowData = grid.GetRowData(nRow);
            return (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName)));
        }

        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Bill types in AllNoCalcVchTypes use the no-calculation row routine. All others use
            // BillCalc.CalcBillRow.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype)) BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else BillCalc.CalcBillRow(nRow, column, e, oldData);
        }
        /// <summary>
        /// Explicit BillFillFuncs member that returns the bill object from base.GetBills.
        /// </summary>
        ClientCommonLibrary.Bills.Common.TBills BillFillFuncs.GetBills()
        {
            return base.GetBills();
        }
    }
}
