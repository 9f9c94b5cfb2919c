/*
 * Drives the editing form for an opening settlement bill. It loads the GAML layout, links each
 * header control to a title slot in FBills, fills the form from a saved bill or from data handed
 * over by another page, and packages the form back into BillData and XML when saving. The bill
 * type combo (cbbBillType) chooses between two modes. Index 0 settles by inventory: detail rows
 * live in the main grid and the header totals follow the grid summaries. Index 1 settles by
 * balance: the header total and settle total are typed in, the grid is disabled, and one detail
 * row is built from the header at save time. The batch-number picker merges the chosen stock
 * batches into grid rows. BillModifyState, BillState, FBills and the form controls are shared by
 * all the methods, so the enabling rules have to be re-run after anything that changes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using CommonClient.Selector;
using CommonServer.Selector.Proxy;
using IndustryTradeServer.CAManage.Bills.Proxy;
using CommonClient.Bills.BillsXml.CAManage;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using IndustryTradeClient.CAManage.Bills.BillCheck;
using IndustryTradeClient.CAManage.Bills.BillSelector;
using CommonClient;
using CommonClient.Bills;

namespace IndustryTradeClient.CAManage.Bills
{
    //处理步骤:打开保存删除撤销关闭
    //打开方式:查询单据;单据分析;(按钮新增)上一张;下一张;
    public class BillIniSettleAction : BillParentAction<BillIniSettleForm, BillIniSettleServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Wraps a form that already exists; the base class keeps it as Form.
        /// </summary>
        public BillIniSettleAction(BillIniSettleForm form)
            : base(form)
        {
        }

        public BillIniSettleAction()
        {
        }

        /// <summary>
        /// Builds the form from the GAML layout at this relative path; the layout must declare the
        /// controls that this class reads through Form.
        /// </summary>
        protected override BillIniSettleForm CreateForm()
        {
            return GamlReader.LoadForm<BillIniSettleForm>("CAManage/Bills/BillIniSettle.gaml");
        }

        //初始化控件,这是指在不同的表单中控件绑定不同的函数所用
        public override void Initialize()
        {
            // The voucher type is set before base.Initialize so that the base setup and
            // GetBillName both see this bill's type; DoFormLoading sets the same value for the
            // same reason.
            FBills.vchtype = 204;
            base.Initialize();
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.editValueWordColor;
            Form.dtpGatheringDate.Tag = TLabelWordColor.editValueWordColor;
            // Starts in msNone; SetButtonEnable treats msNone like add and modify when it decides
            // whether the balance-mode header totals are editable.
            BillModifyState = TBillModifyState.msNone;
            // Clears the gathering date so that no leftover or default value shows before a bill
            // is loaded.
            Form.dtpGatheringDate.Text = "";
            //绑定打印,查询,辅助功能,单据分析...
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            // The open type is handled first, because AutoBuildSelf reads FBills.openType right
            // after this call.
            ProcessBillOpenType();
            AutoBuildSelf();
            // Keeps the header totals in step with the grid's summary row (see
            // billMainGrid_SummaryChanged), which only matters in by-inventory mode.
            this.billMainGrid.SummaryChanged += new EventHandler(billMainGrid_SummaryChanged);
        }

        public override void DoFormLoading(object sender, EventArgs e)
        {
            FBills.vchtype = 204;
            // The main grid and the next-bill menu are handed to the base fields before
            // base.DoFormLoading runs, so the base loading code works on this form's controls.
            billMainGrid = Form.MainGrid;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }

        private void AutoBuildSelf()
        {
            // Only open mode 3 (data passed in from another page) builds the bill by itself. The
            // open type is reset to default first, so this runs once and later opens go down the
            // normal path.
            if (FBills.openType == TBillOpenType.otOpenMode3)
            {
                FBills.openType = TBillOpenType.otDefault;
                // Queued on the dispatcher rather than called directly, so the fill runs after the
                // current initialization has returned and the form controls are set up.
                Form.Dispatcher.BeginInvoke(() => LoadBillDataFromOther(PageParams));
            }
        }

        /// <summary>
        /// Fills the form from PageParams sent by another page: the header comes from the first
        /// ndxData entry, then either the header totals (billtype 1) or the grid rows (any other
        /// billtype) come from "details". With no details list, nothing is changed, not even the
        /// grid.
        /// </summary>
        private void LoadBillDataFromOther(IHashObject data)
        {
            IList IDetails = data.GetValue<IList>("details");
            if (IDetails == null) return;
            // Starts at -1 because the index is incremented before use, so the first detail goes
            // to row 0.
            int nProcessRowIndex = -1;
            Form.MainGrid.Clear();
            //加载抬头信息并转给界面
            IHashObject ndxInfo = data.GetValue<IList>("ndxData")[0] as IHashObject;
            Form.edtBType.Value = ndxInfo.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxInfo.GetValue<string>("bfullname");
            Form.edtEType.Value = ndxInfo.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxInfo.GetValue<string>("efullname");
            Form.edtDType.Value = ndxInfo.GetValue<string>("projectid");
            Form.edtDType.Text = ndxInfo.GetValue<string>("dfullname");
            Form.edtKType.Value = ndxInfo.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndxInfo.GetValue<string>("kfullname");
            Form.edtSummary.Text = ndxInfo.GetValue<string>("summary");
            Form.dtpGatheringDate.Text = ndxInfo.GetValue<string>("jsdate");
            // The stored billtype becomes the combo index directly, so 0 selects by-inventory and
            // 1 selects by-balance.
            Form.cbbBillType.SelectedIndex = ndxInfo.GetValue<int>("billtype");
            LoadUserDefineData(ndxInfo);
            if (ndxInfo.GetValue<int>("billtype") == 1)
            {
                // In balance mode only the first detail row is read, and its total and settle
                // total are copied as text into the header fields.
                IHashObject sitem = IDetails[0] as IHashObject;
                Form.edtTotal.Text = sitem.GetValue<string>("total");
                Form.edtSettleTotal.Text = sitem.GetValue<string>("settletotal");
            }
            else
            {
                HashObject item;
                foreach (object obj in IDetails)
                {
                    item = obj as HashObject;
                    // The detail order of every incoming row is zeroed, so the rows are treated as
                    // new lines and not as existing saved detail rows.
                    item[FBills.BillMainFields[TBillColumnNumField.bnDlyOrder].szDataBaseName] = 0;
                    // When the main-unit number field is empty, it is filled from the row's
                    // "number" value, so each row has a main unit before ResetUnit runs.
                    if (item.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bnMpsNumber].szDataBaseName).Equals(String.Empty)) //主计量单位赋值
                        item[FBills.BillMainFields[TBillColumnNumField.bnMpsNumber].szDataBaseName] = item.GetValue<string>("number");
                    // Unit data is reset on the row before the row is written into the grid.
                    ResetUnit(Form.MainGrid, item);
                    nProcessRowIndex++;
                    // Existing rows below the last one are overwritten and every other item is
                    // appended. For example, if the grid has 3 rows, items 0 and 1 overwrite rows
                    // 0 and 1, and item 2 is appended instead of overwriting the last row.
                    if (nProcessRowIndex < Form.MainGrid.RowCount - 1) Form.MainGrid.ModifyRowData(nProcessRowIndex, item, true);
                    else Form.MainGrid.AppendRowData(item);
                }
                // The freedom-field setup is refreshed once, after all rows are in place.
                ResetBillFreedomField();
            }
        }

        protected override void ClearBillData()
        {
            // After the base clears the bill, the mode-specific fields are cleared and the type
            // goes back to index 0 (by-inventory); SetTitleTotalEnable then matches the enabling
            // to that mode.
            base.ClearBillData();
            Form.dtpGatheringDate.Text = "";
            Form.cbbBillType.SelectedIndex = 0;
            Form.edtTotal.Text = "";
            Form.edtSettleTotal.Text = "";
            SetTitleTotalEnable();
        }

        protected override void SetBillClass()
        {
            base.SetBillClass();
            // The XML formatter and checker are created for this bill. FormatBillXml depends on
            // FBillXml being set here, and the formatter takes the current vchtype, which
            // Initialize and DoFormLoading set beforehand.
            FBillXml = new BillIniSettleXml(FBills.vchtype);
            FBillChecker = new BillIniSettleChecker(FBills, Form);
        }

        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            // Passes this form's controls into the base fields that the shared bill logic uses for
            // number, date, audit image, bill mark, auditor, print count and pop-tip checkbox.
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
            // Save needs the save power plus either add mode, or modify mode with the bill
            // temporary, unchecked or checked. Because && binds tighter than ||, the state list
            // applies only to modify mode: in add mode the state is not checked.
            Form.btnSave.IsEnabled = (PowerDetail.Detail[FuncDetailPowers.fpSave])
                                       && ((BillModifyState == TBillModifyState.msAdd)
                                           || (BillModifyState == TBillModifyState.msModify)
                                           && ((BillState == TBillState.bsTemporary) || (BillState == TBillState.bsNoCheck) || (BillState == TBillState.bsCheck)));
            Form.btnSave.MainBtnEnable = Form.btnSave.IsEnabled;
            // Cancel is available only while editing (add or modify). The modify and delete rules
            // below use it as their "not editing" test.
            Form.btnCancel.IsEnabled = ((BillModifyState == TBillModifyState.msModify) || (BillModifyState == TBillModifyState.msAdd));
            // With auditing on, an unchecked bill needs the modify power and a temporary bill
            // needs modify-without-audit. The next steps also require that the bill is not being
            // edited, is not in an end state, and is being browsed.
            if (BillUseAuditing)
            {
                Form.btnModify.IsEnabled = (((BillState == TBillState.bsNoCheck) && (PowerDetail.Detail[FuncDetailPowers.fpModify]))
                                      || ((BillState == TBillState.bsTemporary) && (PowerDetail.Detail[FuncDetailPowers.fpModifyNoAudit])));
                Form.btnModify.IsEnabled = ((!Form.btnCancel.IsEnabled) && Form.btnModify.IsEnabled && (!FBills.isEndState));
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && ((BillState == TBillState.bsNoCheck) || (BillState == TBillState.bsTemporary)) && (BillModifyState == TBillModifyState.msBrowse);
            }
            else
            {
                // Without auditing, the first step allows unchecked or checked bills with the
                // modify power, or temporary bills with modify-without-audit. The last step keeps
                // only checked and temporary states, so the final result never allows an unchecked
                // bill.
                Form.btnModify.IsEnabled = (((BillState == TBillState.bsNoCheck) || (BillState == TBillState.bsCheck))
                                      && (PowerDetail.Detail[FuncDetailPowers.fpModify])
                                           || ((BillState == TBillState.bsTemporary) && (PowerDetail.Detail[FuncDetailPowers.fpModifyNoAudit])));
                Form.btnModify.IsEnabled = ((!Form.btnCancel.IsEnabled) && Form.btnModify.IsEnabled
                                           && ((PowerDetail.Detail[FuncDetailPowers.fpModify])
                                           || (PowerDetail.Detail[FuncDetailPowers.fpModifyNoAudit]))
                                           && (!FBills.isEndState));
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && ((BillState == TBillState.bsCheck) || (BillState == TBillState.bsTemporary)) && (BillModifyState == TBillModifyState.msBrowse);
            }
            // Delete requires not editing, the delete power, and one of the listed states:
            // unchecked, temporary, half complete, checked or imprest.
            Form.btnDelete.IsEnabled = ((!Form.btnCancel.IsEnabled)
                                       && ExtendFuc.In(BillState, TBillState.bsNoCheck, TBillState.bsTemporary, TBillState.bsHalfComplete, TBillState.bsCheck, TBillState.bsImprest)
                                       && (PowerDetail.Detail[FuncDetailPowers.fpDelete]));
            // Print needs the print power and a loaded or edited bill: it is disabled in msNone
            // and msQuery.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fpPrint] && (BillModifyState != TBillModifyState.msNone) && (!(BillModifyState == TBillModifyState.msQuery));
            // The header totals are editable only in balance mode (index 1) and in none, modify or
            // add state. Example: index 1 while browsing disables them, index 0 always disables
            // them.
            Form.edtSettleTotal.IsEnabled = Form.edtTotal.IsEnabled = ((Form.cbbBillType.SelectedIndex == 1) && ((BillModifyState == TBillModifyState.msNone) || (BillModifyState == TBillModifyState.msModify) || (BillModifyState == TBillModifyState.msAdd)));
            if (Form.cbbBillType.SelectedIndex == 1)
                Form.edtTotal.LabelTextColor = "Blue";
            else
                Form.edtTotal.LabelTextColor = "Black";
            // The grid is disabled whenever the header totals are editable, so only one of the two
            // is enterable at a time. AllowXiWa is set only for index 0.
            billMainGrid.IsEnabled = !Form.edtSettleTotal.IsEnabled;
            billMainGrid.AllowXiWa = (Form.cbbBillType.SelectedIndex == 0);
            // A last-year bill can never be modified, whatever the rules above decided.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (!FIsLastYear);
        }

        protected override void IniSetControl()
        {
            base.IniSetControl();
            //控件赋值---用于显示、修改、增加
            this.userDefinedBlock = Form.blkUserDefined;
            //抬头
            FBills.BillTitles[TBillTitleProperty.otBillDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.otBillNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.otBType].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.otDType].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.otEType].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.otKType].Controls = Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.otSummary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.otDate02].Controls = Form.dtpGatheringDate;
            FBills.BillTitles[TBillTitleProperty.otLogo01].Controls = Form.cbbBillType;
            FBills.BillTitles[TBillTitleProperty.otRealValue01].Controls = Form.edtTotal;
            FBills.BillTitles[TBillTitleProperty.otRealValue02].Controls = Form.edtSettleTotal;
            //辅助信息框
            FBills.BillTitles[TBillTitleProperty.otSourceVchName].Controls = Form.edtSourceVchName;
            FBills.BillTitles[TBillTitleProperty.otSourceNumber].Controls = Form.edtSourceNumber;
            FBills.BillTitles[TBillTitleProperty.otRelatedNumber].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.otRefence].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.otCreator].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.otSPerson].Controls = Form.edtUserDefined04;
            //用户自定义第一行
            FBills.BillTitles[TBillTitleProperty.otUserDefined01].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.otUserDefined02].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.otUserDefined03].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.otUserDefined04].Controls = Form.edtUserDefined08;
            //用户自定义第二行
            FBills.BillTitles[TBillTitleProperty.otUserDefined05].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.otUserDefined06].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.otUserDefined07].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.otUserDefined08].Controls = Form.edtUserDefined12;
            //用户自定义第三行
            FBills.BillTitles[TBillTitleProperty.otUserDefined09].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.otUserDefined10].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.otUserDefined11].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.otUserDefined12].Controls = Form.edtUserDefined16;
        }

        protected override void SetImageButton()
        {
            base.SetImageButton();
            // The top image-button panel goes into the user-defined panel when there is one;
            // otherwise it goes into the form's own image-button bar.
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(this.topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(this.topImageBtnPanel);
        }
        //设置抬头自定义项显示内容
        protected override void SetBillTitle()
        {
            // Copies each slot's display name onto the label of its control, using the same
            // four-control offset as IniSetControl. Example: otUserDefined01 labels
            // edtUserDefined05.
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.otRelatedNumber].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.otRefence].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.otCreator].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.otSPerson].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.otUserDefined01].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.otUserDefined02].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.otUserDefined03].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.otUserDefined04].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.otUserDefined05].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.otUserDefined06].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.otUserDefined07].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.otUserDefined08].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.otUserDefined09].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.otUserDefined10].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.otUserDefined11].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.otUserDefined12].displayName;
        }

        /// <summary>
        /// Builds the grid's right-click menu. Each item's Tag holds a TBillPopupItem, which is
        /// what DoMainGridPopopMenuLoaded switches on to enable or hide the item. BeginGroup starts
        /// a new separated group at the product, insert and fill items.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem item = new MenuItem();
            item.Text = "存货";
            item.Tag = TBillPopupItem.bklPtype;
            item.BeginGroup = true;
            item.Click += new EventHandler(this.DoPtypeMenuClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "存货图片";
            item.Tag = TBillPopupItem.bkPtypePictureDown;
            item.Click += new EventHandler(this.DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "前插一行";
            item.Tag = TBillPopupItem.bklForeInsert;
            item.BeginGroup = true;
            item.Click += new EventHandler(this.DoAddOneRowUp);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "后插一行";
            item.Tag = TBillPopupItem.bklBackInsert;
            item.Click += new EventHandler(this.DoAddOneRowDown);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.bklCdelete;
            item.Click += new EventHandler(this.DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "整列填充";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.bklCRowsFilling;
            item.Click += new EventHandler(this.DoFillAllRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.bklRowsFilling;
            item.Click += new EventHandler(this.DoFillEmptyRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.bklCRowsClear;
            item.Click += new EventHandler(this.DoClearAllRow);
            e.PopupMenu.Items.Add(item);
        }

        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // Runs after the menu is built and sets each tagged item's state from the current edit
            // mode and focused column; items without a TBillPopupItem tag are left unchanged.
            base.DoMainGridPopopMenuLoaded(sender, e);
            MenuItem menuItem;
            foreach (object item in e.PopupMenu.Items)
            {
                menuItem = (MenuItem)item;
                if (menuItem.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)menuItem.Tag)
                    {
                        case TBillPopupItem.bklPtype:
                            break;
                        case TBillPopupItem.bklPtypePicture:
                            break;
                        case TBillPopupItem.bkPtypePictureDown:
                            break;
                        case TBillPopupItem.bklCopy:
                            break;
                        case TBillPopupItem.bklForeInsert:
                        case TBillPopupItem.bklBackInsert:
                        case TBillPopupItem.bklCdelete:
                            //暂时修改为取消后不能使用单行撤消操作
                            menuItem.IsEnabled = !(BillModifyState == TBillModifyState.msBrowse);
                            break;

                        case TBillPopupItem.bklCRowsFilling:
                        case TBillPopupItem.bklRowsFilling:
                        case TBillPopupItem.bklCRowsClear:
                            // The fill and clear items start shown and enabled, then are hidden
                            // and disabled if the focused column is read-only, the bill is being
                            // browsed, or the column is a basic column or one that hides filling.
                            menuItem.IsVisible = true;
                            menuItem.IsEnabled = true;
                            if ((this.Form.MainGrid.FocusedColumn.IsReadOnly)
                               || (BillModifyState == TBillModifyState.msBrowse)
                               || (BillFunction.IsBasicColumn(this.Form.MainGrid.FocusedColumn))
                               || (BillFunction.AllHideFillColumn(this.Form.MainGrid.FocusedColumn)))
                            {
                                menuItem.IsVisible = false;
                                menuItem.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }
        //期初结算单，增加期初结算类型(按余额or按存货)
        protected override void LoadBillData(IHashObject billData)
        {
            // Loads a saved bill. The header comes from the first ndxData entry. Each selector's
            // id is kept only when its full name is present, so an id whose name is missing is
            // cleared instead of being shown as a selection.
            base.LoadBillData(billData);
            Carpa.Collections.HashObject ndxInfo = (Carpa.Collections.HashObject)billData.GetValue<IList>("ndxData")[0];
            Form.edtBillDate.Text = ndxInfo.GetValue<String>("date");
            Form.edtBillNumber.Text = ndxInfo.GetValue<String>("number");
            Form.edtBType.Value = String.IsNullOrEmpty(ndxInfo.GetValue<String>("bfullname")) ? "" : ndxInfo.GetValue<String>("btypeid");
            Form.edtBType.Text = ndxInfo.GetValue<String>("bfullname");
            // The IsClient flag from retHash is stored in the business-unit editor's Tag;
            // DisposeBillData reads it back into isclient when saving.
            Form.edtBType.Tag = billData.GetValue<IHashObject>("retHash").GetValue<int>("IsClient");
            Form.edtEType.Value = String.IsNullOrEmpty(ndxInfo.GetValue<String>("efullname")) ? "" : ndxInfo.GetValue<String>("etypeid");
            Form.edtEType.Text = ndxInfo.GetValue<string>("efullname");
            Form.edtDType.Value = String.IsNullOrEmpty(ndxInfo.GetValue<String>("dfullname")) ? "" : ndxInfo.GetValue<String>("projectid");
            Form.edtDType.Text = ndxInfo.GetValue<String>("dfullname");
            Form.edtKType.Value = String.IsNullOrEmpty(ndxInfo.GetValue<String>("kfullname")) ? "" : ndxInfo.GetValue<String>("ktypeid");
            Form.edtKType.Text = ndxInfo.GetValue<String>("kfullname");
            Form.edtSummary.Text = ndxInfo.GetValue<String>("summary");
            Form.edtSourceNumber.Text = ndxInfo.GetValue<String>("sourcenumber");
            Form.edtSourceVchName.Text = ndxInfo.GetValue<string>("sourcevchname");
            Form.cbbBillType.SelectedIndex = ndxInfo.GetValue<int>("billtype");
            Form.dtpGatheringDate.Text = ndxInfo.GetValue<string>("gatheringdate");
            LoadUserDefineData(ndxInfo);
            // The input number and the old date, number, input name and timestamp are kept so that
            // saving can reuse them: DisposeBillData reuses inputno for existing bills, and
            // FormatBillXml sends the stored timestamp.
            FBills.inputno = ndxInfo.GetValue<String>("inputno");
            BillOldBillInfo.obDate = ndxInfo.GetValue<String>("date");
            BillOldBillInfo.obNumber = ndxInfo.GetValue<String>("number");
            BillOldBillInfo.obInputName = ndxInfo.GetValue<String>("inputname");
            BillOldBillInfo.obTimeStamp = ndxInfo.GetValue<int>("timestamp");
            ReSetBillState((int)(TBillState.bsTemporary)); //暂存单据状态---第一次写的保存为对的
            //加载详细信息
            IList IDetails = billData.GetValue<IList>("details");
            // The header totals are rebuilt by summing total and settletotal over every detail
            // row, starting from zero. Example: rows with totals 100.5 and 20 give 120.5, each
            // value passed through Func.ToTotal.
            Form.edtTotal.Value = 0;
            Form.edtSettleTotal.Value = 0;
            foreach (Carpa.Collections.HashObject data in IDetails)
            {
                Form.edtTotal.Value = Func.ToTotal(Form.edtTotal.Value) + Func.ToTotal(data.GetValue<double>("total"));
                Form.edtSettleTotal.Value = Func.ToTotal(Form.edtSettleTotal.Value) + Func.ToTotal(data.GetValue<double>("settletotal"));
            }
            //如果是按存货结算
            if (Form.cbbBillType.SelectedIndex == 0)
                //Call Mainform Populate Detail
                this.Form.MainGrid.Refresh(IDetails);
            AfterLoadBill((int)(TBillState.bsTemporary));
            // Run after the load so that the enabling of the header totals and the grid follows
            // the loaded bill type.
            SetTitleTotalEnable();   //设置单据标题的总价和结算总额可编辑性
        }
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            // Temporary bills always send timestamp 0. Any other state sends the timestamp
            // captured in LoadBillData.
            FBillXml.BillState = BillState;
            if (BillState != TBillState.bsTemporary) //修改单据状态
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp; //更新时间戳
            else   //如果是暂存则时间戳统一设为0
                FBillXml.TimeStamp = 0; //需要检查时间有没有发生变化---暂没用处
            // The bill type is copied from the combo into the data before the XML is formatted, so
            // the saved bill records the mode that is currently selected.
            ABillData.billtype = Form.cbbBillType.SelectedIndex;
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// Builds the single detail row for a balance-mode bill from the header: row 0, usedtype 1,
        /// the header business unit, employee and project, and the two totals parsed from the
        /// header text.
        /// </summary>
        private BillDetail PackageDetailByTitle()
        {
            return new BillDetail()
                {
                    rowNo = 0,
                    btypeid = (string)Form.edtBType.Value,
                    total = Func.StringToTotal(Form.edtTotal.Text),
                    settletotal = Func.StringToTotal(Form.edtSettleTotal.Text),
                    etypeid = (string)Form.edtEType.Value,
                    projectid = (string)Form.edtDType.Value,
                    usedtype = 1
                };
        }

        protected override BillData DisposeBillData(BillData billData)
        {
            BillData data = base.DisposeBillData(billData);
            // The period is the month of the bill date. Example: a bill dated 15 March gives
            // period 3.
            data.period = data.billdate.Month;
            // An existing bill keeps its stored input number; new, none and temporary bills leave
            // the base value as it is.
            if (BillState != TBillState.bsNew && BillState != TBillState.bsNone && BillState != TBillState.bsTemporary)
                data.inputno = FBills.inputno;
            data.total = this.SumTotal;

            data.attach = 1; //单据来源(0-生成 1-程序录入 2-小票录入 3-硬件录入 4-网络录入 5-ERP导入 6-XML导入)
            // Restores the IsClient flag that LoadBillData placed in the business-unit Tag.
            data.isclient = AppUtils.ToInt32(Form.edtBType.Tag);
            string ktypeid = "";
            string kfullname = "";
            int nBlankColCount = 0;
            //由于整单仓库可以为空，所以要把列上的仓库搞出来，以保证后续单据能查
            bool hasKTypeCol = BillFunction.CheckKtypeColExists(Form.MainGrid);
            foreach (BillDetail detail in billData.Details)
            {
                //补充表体数据
                detail.btypeid = data.btypeid;
                detail.usedtype = 1;
                detail.groupId = 0;
                // Without a warehouse column, the row's warehouse is ignored. An empty row
                // warehouse then falls back to the header warehouse.
                detail.ktypeid = hasKTypeCol ? detail.ktypeid : "";
                detail.ktypeid = detail.ktypeid.Equals(string.Empty) ? data.ktypeid : detail.ktypeid;
                // Counts rows that are still without a warehouse and remembers the first row
                // warehouse found, with its name, for the header fallback below.
                if (detail.ktypeid.Equals(string.Empty))
                    nBlankColCount++;
                else if (ktypeid.Equals(string.Empty))
                {
                    ktypeid = detail.ktypeid;
                    kfullname = detail.kfullname;
                }
                // For a temporary bill the detail order is reset to 0 on every row.
                if (BillState == TBillState.bsTemporary) //暂存状态重置分录行号
                    detail.dlyorder = 0;
                //自由项为非数值处理
                detail.freedom14 = ClientCommonLibrary.Common.Func.ToNumFreeDom(detail.freedom14);
                detail.freedom15 = ClientCommonLibrary.Common.Func.ToNumFreeDom(detail.freedom15);
                detail.freedom16 = ClientCommonLibrary.Common.Func.ToNumFreeDom(detail.freedom16);
                // A quantity within 0.00001 of zero clears the price, discount price, tax price
                // and settle price on that row.
                if (Math.Abs(detail.qty) < 0.00001)
                {
                    detail.price = 0;
                    detail.discountprice = 0;
                    detail.taxprice = 0;
                    detail.settleprice = 0;
                }
            }
            //判断表体
            if ((data.ktypeid.Equals(string.Empty) || String.IsNullOrEmpty(Form.edtKType.Text)) && nBlankColCount == 0 && !String.IsNullOrEmpty(ktypeid))
            {
                Form.edtKType.Value = ktypeid;
                Form.edtKType.Text = kfullname;
                data.ktypeid = ktypeid;
            }
            // In balance mode the header row is appended after the loop, so it does not get the
            // loop's warehouse fallback or price clearing.
            if (Form.cbbBillType.SelectedIndex == 1)
                data.Details.Add(PackageDetailByTitle());
            return data;
        }
        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridKtypeSelectorColumnInit(sender, e);
            SelectorColumn column = sender as SelectorColumn;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // The warehouse selector gets the selected row's product id, or an empty string when
            // no row is selected.
            column.SelectorPageParams["PTypeID"] = (rowData == null ? string.Empty : rowData.GetValue<string>("ptypeid"));
        }

        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            //期初抹掉往来单位后，期初结算单点击存货下拉显示4个和负3级科目没有数据！
            BillIniSettleGridSelector selector = new BillIniSettleGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, Form);
            selector.DoPtypColumnSelected(sender);
        }
        //对存货的下拉子窗体选择回传参数，按照子窗体页面参数拼接
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject oldData = Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;
            // On the product code and name columns, a row without a product may create, define or
            // query, while a row with a product may only define. Both then also get edit and
            // picture management. Every other column may only define.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (oldData == null || string.IsNullOrEmpty(oldData.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.soNew, BaseSelectOption.soDefine, BaseSelectOption.soQuery };
                else
                {
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.soDefine };
                }
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.soEdit);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.soPictureManager);
            }
            else
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.soDefine };
            column.SelectorPageParams["vchtype"] = FBills.vchtype;  //传单据类型
            column.SelectorPageParams["billDate"] = billDateEdit.Text;   //单据日期
            // The warehouse sent is the row's own warehouse when the grid has a warehouse column
            // and the row has one; otherwise it is the header warehouse.
            column.SelectorPageParams["ktypeid"] = (BillFunction.CheckKtypeColExists(Form.MainGrid) && oldData != null && !string.IsNullOrEmpty(oldData.GetValue<string>("ktypeid")) ? oldData.GetValue<string>("ktypeid") : Form.edtKType.Value);   //传仓库
            column.SelectorPageParams["btypeid"] = Form.edtBType.Value;   //往来单位
            // The typed text is passed as a filter only when the editor's text has changed, so
            // opening the dropdown without typing shows an unfiltered list.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";  //放回下拉窗体
            column.SelectorPageParams["realvchtype"] = FBills.realvchtype; //传实际业务类型
            // The bill date goes out under both "billDate" and "billdate", so readers of either
            // key get the same value.
            column.SelectorPageParams["billdate"] = billDateEdit.Text; //单据日期
        }
        //规定：当此列为只读列（ReadOnly为Ture）时，不能编辑；
        //当往来单位、存货为空时，此单元格不允许编辑！
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            string szDataField = e.Column.DataField;
            IHashObject rowData = (IHashObject)e.RowData;
            //操作员信息列不是下拉列,操作用户信息列==空并且业务员(用户代码或方案)是下拉列不能编辑.不能操作明细表的.备注.
            if (!ColumnCanModify(e.Column, e.RowIndex, rowData))
                e.Cancel = true;
        }
        /// <summary>
        /// Decides whether a cell can be edited; the base rules are checked first and win. Apart
        /// from the product and warehouse code and name columns, a row must have a product id
        /// before any of its cells can be edited.
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;
            string columnDataField = column.DataField;
            if (columnDataField != "pusercode" &&
                columnDataField != "pfullname" &&
                columnDataField != "kusercode" &&
                columnDataField != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }
            //增加辅助数量1辅助数量2为非列必输入。
            if (columnDataField.Equals(FBills.BillMainFields[TBillColumnNumField.bnQtyFuzhu].szDataBaseName))
            { //辅助数量1
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data))
                    return false;
            }
            if (columnDataField.Equals(FBills.BillMainFields[TBillColumnNumField.bnQtyFuzhu02].szDataBaseName))
            { //辅助数量2
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data))
                    return false;
            }
            // Batch number and production date need the row's batch-management flag to be
            // non-zero; a missing flag counts as 0. Only one branch of this chain is tested per
            // column.
            if ((columnDataField.Equals(FBills.BillMainFields[TBillColumnNumField.bnBlockNo].szDataBaseName)
                || columnDataField.Equals(FBills.BillMainFields[TBillColumnNumField.bnProDate].szDataBaseName)) && data != null
                && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bnBatchMag].szDataBaseName, 0) == 0)
                return false;
            else if (columnDataField.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bnFreeItems13].szDataBaseName, 0) == 0)
                return false;
            else if (columnDataField.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bnFreeItems14].szDataBaseName, 0) == 0)
                return false;
            else if (columnDataField.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bnFreeItems03Mag].szDataBaseName, 0) == 0)
                return false;
            else if (columnDataField.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bnFreeItems04Mag].szDataBaseName, 0) == 0)
                return false;
            else if (columnDataField == FBills.BillMainFields[TBillColumnNumField.bnMasterMpsQty].szDataBaseName ||
                   columnDataField == FBills.BillMainFields[TBillColumnNumField.bnQty2].szDataBaseName ||
                   columnDataField == FBills.BillMainFields[TBillColumnNumField.bnQty3].szDataBaseName)
            {
                //如果数量为零，则数量、辅助数量、单价均不允许编辑
                if (data == null || Math.Abs(AppUtils.ToDouble(data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bnQty1].szDataBaseName, 0d))) < 0.0000001)
                    return false;
            }
            return true;
        }
        //根据自由项设置改变时清空数据
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            // When isSelector is set, the flag is cleared and this one change is skipped, so the
            // clearing rules below do not run for it.
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = (XWGrid)column.OwningGrid as XWGrid;
            IHashObject rowData;
            switch (column.DataField)
            {
                case "ausercode":
                case "afullname":
                    // Clearing the text of an agent or product column that had an id set clears
                    // the whole selected row.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("atypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    break;
                case "pusercode":
                case "pfullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    break;
                case "kusercode":
                case "kfullname":
                    //修改去掉仓库后弹出仓库为空的提示
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                    {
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
                    }
                    break;
                case "ct1fullname":
                    // Clearing a free-item name blanks only that item's id and name and leaves the
                    // rest of the row as it is.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            rowData = grid.SelectedRowData;
                            rowData["ftypeid"] = "";
                            rowData["ct1fullname"] = "";
                            grid.ModifySelectedRowData(rowData);
                        }
                    }
                    break;
                case "ct2fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            rowData = grid.SelectedRowData;
                            rowData["stypeid"] = "";
                            rowData["ct2fullname"] = "";
                            grid.ModifySelectedRowData(rowData);
                        }
                    }
                    break;
            }
        }

        //子窗体选择页传回参数（按存货限制项目选着页只能选当前这个存货所关联项目）
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            // Implements the page-parameter interface for grid selectors. It reuses the column's
            // own parameter object when there is one, and applies the same select-option rules as
            // DoMainGridPtypeColumnButtonClick.
            IHashObject oldData = this.Form.MainGrid.SelectedRowData;
            IHashObject SelectorPageParams = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (oldData == null || string.IsNullOrEmpty(oldData.GetValue<string>("ptypeid")))
                    SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.soNew, BaseSelectOption.soDefine, BaseSelectOption.soQuery };
                else
                {
                    SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.soDefine };
                }
                (SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.soEdit);
                (SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.soPictureManager);
            }
            else
                SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.soDefine };
            SelectorPageParams["vchtype"] = FBills.vchtype;
            //单元格下拉按M，下拉窗体收不回来
            SelectorPageParams["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            // 传模块类型：1-普通账、2-科目账、3-往来账、4-项目账
            SelectorPageParams["Mode"] = TCMSubjectType.tyPType;
            return SelectorPageParams;
        }

        /// <summary>
        /// Opens the stock batch picker for a product row and writes the picked batches into the
        /// grid. Nothing happens while browsing, without a product, or when the row's
        /// batch-management flag is 0.
        /// </summary>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            //如果处于浏览状态,则不打开批次选择框
            if (BillModifyState == TBillModifyState.msBrowse) return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.bnBatchMag].szDataBaseName) == 0)
                return;
            //新生成一行表
            int AOldRow = ARow;
            //记录当前的行号的下标，记入放回后
            int selectRow = AOldRow;
            bool hasRefreshSelectRow = false;
            //如果有的话即不能触发双击事件没发
            //先查是否有当前的仓库
            string NewKtypeId = Form.edtKType.Value.ToString();
            bool HasKTypeCol = BillFunction.CheckKtypeColExists(AGrid);
            //如果具有仓库列
            if (HasKTypeCol)
                NewKtypeId = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? NewKtypeId : data.GetValue<string>("ktypeid");
            // Parameters for the picker: the row's product, the warehouse worked out above, the
            // row's four free items, the real voucher type, the bill date and the current
            // quantity. The business unit and pstypeid are sent empty.
            IHashObject PageParams = new HashObject();   //参数配置
            PageParams["style"] = TSelectPStyle.pdVchTypeAndPType; //屏蔽列
            PageParams["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnPtypeId].szDataBaseName);    //存货编码
            PageParams["ktypeid"] = NewKtypeId;     //仓库
            PageParams["btypeid"] = "";//往来单位
            PageParams["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems01].szDataBaseName); //自定义项1
            PageParams["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems02].szDataBaseName); //自定义项2
            PageParams["custom3"] = data.GetValue<string>("c3typeid", ""); //自定义项3
            PageParams["custom4"] = data.GetValue<string>("c4typeid", ""); //自定义项4 
            PageParams["pstypeid"] = "";//typeid
            PageParams["vchtype"] = FBills.realvchtype;//单据类型
            PageParams["billdate"] = billDateEdit.Text;
            PageParams["qty"] = data.GetValue<double>("qty", 0);

            StocksGoodsAction action = new StocksGoodsAction();
            action.PageParams = PageParams;
            action.Form.ShowModal();
            // The picked rows arrive in this callback. One pick updates the triggering row in
            // place; several picks are merged into matching rows or added as rows.
            action.OnSelected += delegate(HiddenField result)
            {
                HashObjectList retValue = (HashObjectList)result.Value;
                IHashObject OldData;
                Column NewColumn;
                ColumnChangeEventArgs fNewEditArgs;
                // With exactly one pick, the triggering row gets the warehouse (only when the grid
                // has that column), each free item that has a configured field name, the batch
                // number and the production date. Quantity 1 is replaced only when the picked
                // input quantity is non-zero.
                if (retValue.Count == 1)
                {
                    //往后填上仓库
                    if (BillFunction.CheckKtypeColExists(AGrid))
                    {
                        data["ktypeid"] = retValue[0].GetValue<string>("ktypeid");
                        data["kusercode"] = retValue[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = retValue[0].GetValue<string>("ktypeid_kfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems01].szDataBaseName))
                    {
                        data["ftypeid"] = retValue[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = retValue[0].GetValue<string>("ftypeid_ffullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems02].szDataBaseName))
                    {
                        data["stypeid"] = retValue[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = retValue[0].GetValue<string>("stypeid_sfullname");
                    }
                    //需求更改--如果选择自定义项3就填进去
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems03].szDataBaseName))
                        data["c3typeid"] = retValue[0].GetValue<string>("c3typeid");
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems04].szDataBaseName))
                        data["c4typeid"] = retValue[0].GetValue<string>("c4typeid");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.bnBlockNo].szDataBaseName] = retValue[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.bnProDate].szDataBaseName] = retValue[0].GetValue<string>("prodate");
                    if (Math.Abs(retValue[0].GetValue<double>("inputqty")) > 0.00001)
                        data[AGrid.CMVchNumbers[TBillColumnNumField.bnQty1].szDataBaseName] = retValue[0].GetValue<double>("inputqty");
                    AGrid.ModifySelectedRowData(data);
                    //单据上看不到的数字，影响计算逻辑
                    OldData = data.Clone();
                    NewColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.bnQty1].szDataBaseName);
                    fNewEditArgs = new ColumnChangeEventArgs(data, ARow, NewColumn, data.GetValue<double>(NewColumn.DataField), OldData.GetValue<double>(NewColumn.DataField));
                    ClientCommonLibrary.Bills.BillsCalc.BillIniSettleCalc.GridQtyColumnChange(NewColumn, fNewEditArgs, -1, true, OldData);
                    //期初结算单计算公式 重新计算辅助数量和主数量
                    if (Math.Abs(retValue[0].GetValue<double>("inputqty")) > 0.00001)
                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bnQty1].szDataBaseName, AGrid.SelectedRowIndex, false);
                    //需求：生产日期的计算公式
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bnBlockNo].szDataBaseName, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bnProDate].szDataBaseName, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    //当选择的数据超过1行时，我们不知道到底该所有的行还是变动该变化的行
                    //需求修改为：只要单据中包含此存货和批号和库位（自定义项1、n）以及自由项不为空，则让数量相加
                    //否则为新生成一行
                    TBillBlockNoInfo current = new TBillBlockNoInfo();
                    current.PtypeId = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnPtypeId].szDataBaseName, "");
                    current.KtypeId = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnKtypeId].szDataBaseName, "");
                    if (String.IsNullOrEmpty(current.KtypeId))
                        current.KtypeId = Form.edtKType.Value.ToString();
                    current.UserDefined01 = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems01].szDataBaseName, "");
                    current.UserDefined02 = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems02].szDataBaseName, "");
                    current.UserDefined03 = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems03].szDataBaseName, "");
                    current.UserDefined04 = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems04].szDataBaseName, "");
                    //解决--最好所有完成的才能
                    for (int j = 0; j < retValue.Count; j++)
                    {
                        bool HasHandled = false;
                        // Each pick starts from a copy of the triggering row with detail order 0;
                        // the copy is used only if the pick has to become a new row.
                        IHashObject newData = data.Clone();
                        newData["dlyorder"] = 0;
                        IHashObject oneSel = (IHashObject)retValue[j];
                        int i = 0;
                        //遍历
                        while (i <= AGrid.RecordCount - 1)
                        {
                            IHashObject oneSrcData = AGrid.GetRowData(i);
                            //入库单是允许原地增行的需要跳过
                            if (oneSrcData == null) { i = i + 1; continue; }
                            string src_tyid = oneSrcData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnPtypeId].szDataBaseName, "");
                            string src_ktid = oneSrcData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnKtypeId].szDataBaseName, "");
                            if (String.IsNullOrEmpty(src_ktid))
                                src_ktid = Form.edtKType.Value.ToString();
                            string src_blk = oneSrcData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnBlockNo].szDataBaseName, "");
                            string src_prd = oneSrcData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnProDate].szDataBaseName, "");
                            string src_ud1 = oneSrcData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems01].szDataBaseName, "");
                            string src_ud2 = oneSrcData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems02].szDataBaseName, "");
                            string src_ud3 = oneSrcData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems03].szDataBaseName, "");
                            string src_ud4 = oneSrcData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems04].szDataBaseName, "");
                            if (current.PtypeId.Equals(src_tyid) && current.KtypeId.Equals(src_ktid)
                                && current.UserDefined01.Equals(src_ud1) && current.UserDefined02.Equals(src_ud2) && current.UserDefined03.Equals(src_ud3) && current.UserDefined04.Equals(src_ud4)
                                && oneSel.GetValue<string>("blockno").Equals(src_blk) && oneSel.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(src_prd) ? "" : src_prd))
                            {
                                OldData = oneSrcData.Clone();
                                // A matching row has quantity 1 replaced by the pick's input
                                // quantity when that is non-zero, then is recalculated like the
                                // single-pick case. Hitting the triggering row marks it as
                                // refreshed.
                                if (Math.Abs(oneSel.GetValue<double>("inputqty")) > 0.00001)
                                    oneSrcData[AGrid.CMVchNumbers[TBillColumnNumField.bnQty1].szDataBaseName] = oneSel.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(i, oneSrcData, true);
                                NewColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.bnQty1].szDataBaseName);
                                fNewEditArgs = new ColumnChangeEventArgs(oneSrcData, i, NewColumn,
                                                                        oneSrcData.GetValue<double>(NewColumn.DataField), OldData.GetValue<double>(NewColumn.DataField));
                                ClientCommonLibrary.Bills.BillsCalc.BillIniSettleCalc.GridQtyColumnChange(NewColumn, fNewEditArgs, i, true, OldData);
                                //期初结算单计算公式 重新计算辅助数量和主数量
                                if (Math.Abs(oneSel.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bnQty1].szDataBaseName, i, false);
                                HasHandled = true;
                                if (i == selectRow)
                                    hasRefreshSelectRow = true;
                                break;
                            }
                            i = i + 1;
                        }
                        //如果没有合并则为可增加行
                        if (!HasHandled)
                        {
                            //1、如果之前没有被修改过,则强行更新之前被触发的行,相当于修改最后一条
                            if (!hasRefreshSelectRow)
                            {
                                IHashObject tt = AGrid.GetRowData(selectRow);
                                tt[AGrid.CMVchNumbers[TBillColumnNumField.bnBlockNo].szDataBaseName] = oneSel.GetValue<string>("blockno");
                                tt[AGrid.CMVchNumbers[TBillColumnNumField.bnProDate].szDataBaseName] = oneSel.GetValue<string>("prodate");
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    tt["ktypeid"] = oneSel.GetValue<string>("ktypeid");
                                    tt["kusercode"] = oneSel.GetValue<string>("ktypeid_kusercode");
                                    tt["kfullname"] = oneSel.GetValue<string>("ktypeid_kfullname");
                                }
                                //往后填上仓库
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems01].szDataBaseName))
                                {
                                    tt["ftypeid"] = oneSel.GetValue<string>("ftypeid");
                                    tt["ct1fullname"] = oneSel.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems02].szDataBaseName))
                                {
                                    tt["stypeid"] = oneSel.GetValue<string>("stypeid");
                                    tt["ct2fullname"] = oneSel.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems03].szDataBaseName))
                                    tt["c3typeid"] = oneSel.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems04].szDataBaseName))
                                    tt["c4typeid"] = oneSel.GetValue<string>("c4typeid"); 
                                OldData = tt.Clone();
                                if (Math.Abs(oneSel.GetValue<double>("inputqty")) > 0.00001)
                                    tt[AGrid.CMVchNumbers[TBillColumnNumField.bnQty1].szDataBaseName] = oneSel.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(selectRow, tt, true);
                                NewColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.bnQty1].szDataBaseName);
                                fNewEditArgs = new ColumnChangeEventArgs(tt, selectRow, NewColumn,
                                                                        tt.GetValue<double>(NewColumn.DataField), OldData.GetValue<double>(NewColumn.DataField));
                                ClientCommonLibrary.Bills.BillsCalc.BillIniSettleCalc.GridQtyColumnChange(NewColumn, fNewEditArgs, selectRow, true, OldData);
                                //期初结算单计算公式 重新计算辅助数量和主数量
                                if (Math.Abs(oneSel.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bnQty1].szDataBaseName, selectRow, false);
                                //需求：生产日期的计算公式
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bnBlockNo].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bnProDate].szDataBaseName, selectRow, false);
                                // From here on the triggering row counts as used, so the next
                                // unmatched pick is inserted instead of overwriting it again.
                                hasRefreshSelectRow = true;
                            }
                            //2、强行增加一行
                            else
                            {
                                //往后填上仓库
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    newData["ktypeid"] = oneSel.GetValue<string>("ktypeid");
                                    newData["kusercode"] = oneSel.GetValue<string>("ktypeid_kusercode");
                                    newData["kfullname"] = oneSel.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems01].szDataBaseName))
                                {
                                    newData["ftypeid"] = oneSel.GetValue<string>("ftypeid");
                                    newData["ct1fullname"] = oneSel.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems02].szDataBaseName))
                                {
                                    newData["stypeid"] = oneSel.GetValue<string>("stypeid");
                                    newData["ct2fullname"] = oneSel.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems03].szDataBaseName))
                                    newData["c3typeid"] = oneSel.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bnFreeItems04].szDataBaseName))
                                    newData["c4typeid"] = oneSel.GetValue<string>("c4typeid");
                                newData[AGrid.CMVchNumbers[TBillColumnNumField.bnBlockNo].szDataBaseName] = oneSel.GetValue<string>("blockno");
                                newData[AGrid.CMVchNumbers[TBillColumnNumField.bnProDate].szDataBaseName] = oneSel.GetValue<string>("prodate");
                                // The copy is inserted at AOldRow, and the calculation then
                                // addresses AOldRow + 1 as the new row. AOldRow is advanced
                                // afterwards. Example: started at row 2 with three unmatched
                                // picks: the first overwrites row 2, the second is calculated at
                                // row 3, the third at row 4.
                                AGrid.InsertForceRowData(AOldRow, newData);
                                OldData = newData.Clone();
                                if (Math.Abs(oneSel.GetValue<double>("inputqty")) > 0.00001)
                                    newData[AGrid.CMVchNumbers[TBillColumnNumField.bnQty1].szDataBaseName] = oneSel.GetValue<double>("inputqty");
                                NewColumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.bnQty1].szDataBaseName);
                                fNewEditArgs = new ColumnChangeEventArgs(newData, AOldRow + 1, NewColumn, newData.GetValue<double>(NewColumn.DataField), OldData.GetValue<double>(NewColumn.DataField));
                                ClientCommonLibrary.Bills.BillsCalc.BillIniSettleCalc.GridQtyColumnChange(NewColumn, fNewEditArgs, AOldRow + 1, true, OldData);
                                //期初结算单计算公式 重新计算辅助数量和主数量
                                if (Math.Abs(oneSel.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bnQty1].szDataBaseName, AOldRow + 1, false);
                                //需求：生产日期的计算公式
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bnBlockNo].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bnProDate].szDataBaseName, AOldRow + 1, false);
                                AOldRow = AOldRow + 1;
                            }
                        }
                    }
                }
                //2、如果当前为批次管理的部分,则执行选中其下一列的操作(复合传感器时如果按回车则进入自由项操作)
                if (ASelectNextCol)
                {
                    Column NextColumn = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (NextColumn != null) NextColumn.Focus();
                }
                //刷一下上一张单据的状态
                BillModifyState = TBillModifyState.msAdd;
            };
        }
        //判断表体第ROW行是空表---如果不指明是哪列,则在ValuesUprow中如果不晓得哪一列出错替别的进行比较
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            // A row counts as empty when it does not exist or has no product id.
            IHashObject rowData = grid.GetRowData(nRow);
            return (rowData == null || String.IsNullOrEmpty(rowData.GetValue<String>(FBills.BillMainFields[TBillColumnNumField.bnPtypeId].szDataBaseName)));
        }

        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Recalculates one row through BillIniSettleCalc, using the old row data to see what
            // changed.
            BillIniSettleCalc.CalcBillRow(nRow, column, e, oldData);
        }
        //改变结算方式也要改变焦点并且单元的结算单价和结算金额
        internal void DoDropDownChange(object sender, EventArgs e)
        {
            // Switching the bill type outside browse mode wipes the header totals and the grid,
            // sets add mode, and re-applies the mode rules. Rows entered under one mode are never
            // carried into the other.
            if (BillModifyState == TBillModifyState.msBrowse) return;
            Form.edtTotal.Text = "";
            Form.edtSettleTotal.Text = "";
            BillModifyState = TBillModifyState.msAdd;
            billMainGrid.Clear();
            billMainGrid.DataSource = null;
            billMainGrid.Focus();
            SetTitleTotalEnable();
        }

        //设置标题结算单价额是否可编辑  
        private void SetTitleTotalEnable()
        {
            // Index 0 (by-inventory) enables the grid and XiWa. Any other index makes the header
            // totals required and editable, except while browsing.
            bool boolAllowModifyPtype = (Form.cbbBillType.SelectedIndex == 0);
            BillTypeMode = Form.cbbBillType.SelectedIndex;
            // The same flag sets both Required and IsEnabled, so a header total is required
            // exactly when it is editable.
            Form.edtTotal.Required = Form.edtTotal.IsEnabled = (!boolAllowModifyPtype && BillModifyState != TBillModifyState.msBrowse);
            if (!boolAllowModifyPtype)
                Form.edtTotal.LabelTextColor = "Blue";
            else
                Form.edtTotal.LabelTextColor = "Black";
            Form.edtSettleTotal.Required = Form.edtSettleTotal.IsEnabled = (!boolAllowModifyPtype && BillModifyState != TBillModifyState.msBrowse);
            billMainGrid.IsEnabled = billMainGrid.AllowXiWa = boolAllowModifyPtype;
            // Applied last, so the grid picks up the IsEnabled and AllowXiWa values set just
            // above.
            billMainGrid.ApplyGridState();
        }
        protected override void ModifyClickAfter()
        {
            base.ModifyClickAfter();
            // The bill type can be changed during modify only while the service reports the bill
            // as not settled; this asks the server each time modify is entered.
            Form.cbbBillType.IsEnabled = !Service.IsBillSettled(FBills.vchtype, FBills.vchcode);
            BillTypeMode = Form.cbbBillType.SelectedIndex;
            SetTitleTotalEnable();
        }
        //重汇总事件
        internal void billMainGrid_SummaryChanged(object sender, EventArgs e)
        {
            // Only by-inventory bills copy the grid's total and settle-total summaries into the
            // header. In balance mode the typed header values are kept.
            if (Form.cbbBillType.SelectedIndex == 0)
            {
                Form.edtTotal.Value = billMainGrid.FindColumn("total").SummaryValue;
                Form.edtSettleTotal.Value = billMainGrid.FindColumn("settletotal").SummaryValue;
            }
        }
        //按结算方式应能加载对应的打印格式模板。（打印客户端代表按结算方式，打印客户端（按存）货代表按存货结算）
        protected override void InitPrintMasterData(MasterFieldDataCollection masterFields, IHashObject masterData, Form form, bool isUsingCarpaReport)
        {
            // Appends the settlement-mode suffix to the first master field named "表名", both on the
            // field and in masterData, so the printed title names the mode. Index 0 adds the
            // by-inventory suffix; any other index adds the by-balance suffix.
            base.InitPrintMasterData(masterFields, masterData, form, isUsingCarpaReport);
            //自定义处理表名：客户端期初结算单（按存货结算）
            foreach (MasterFieldData field in masterFields)
                //判断主表的第一个字段为表名
                if (field.name == "表名")
                {
                    field.value = field.value + (Form.cbbBillType.SelectedIndex == 0 ? "(按存货结算)" : "(按余额结算)");
                    masterData[field.name] = field.value;
                    break;
                }
        }
        
        protected override void SetGridCalcGroup(global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid)
        {
            // Replaces any existing groups with a single self-calculation group made of quantity
            // 1, the two main-unit quantities, tax price and sum.
            grid.GridSelfCalcColumnGroup.Clear();
            List<string> Group = new List<string>();
            this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bnQty1].szDataBaseName, ref Group);
            //如果往来单位、存货为空时，则自动数量与金额联动公式均失效----------增加辅助数量相关字段
            this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bnMasterMpsQty].szDataBaseName, ref Group);
            this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bnMasterMpsQty2].szDataBaseName, ref Group);
            //数量变化，带出含税单价和含税金额
            this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bnTaxPrice].szDataBaseName, ref Group);
            this.AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bnSum].szDataBaseName, ref Group);
            grid.GridSelfCalcColumnGroup.Add(Group);
        }
    }
}
