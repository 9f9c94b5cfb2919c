/*
 * Runs the commission-price bill entry window. It loads the window from its GAML file, points the
 * shared bill fields and title properties at this form's controls, and switches buttons and menus
 * on or off from the bill state, the modify state, the audit setting and the user's detail powers.
 * On load it turns server data into header editors and grid rows. On save it turns grid rows back
 * into BillData, with quantities zeroed and tax cleared. Rows can be imported from sale dispatch
 * bills through a query dialog and then a selection dialog, and batch numbers are picked in a
 * goods dialog that can update, fill or insert grid rows.
 */
#region using

using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Common;
using CommonClient.Bills;

using ClientCommonLibrary.Bills.BillsCalc;
using CommonClient.CommonBox;
using CommonClient.Bills.BillByVchTypeSelecor;

using ClientCommonLibrary.Bills.Common;
using CommonClient.Selector;
using CommonServer.Selector.Proxy;

using IndustryTradeClient.SaleManage.Bills.BillSelector;
using IndustryTradeClient.SaleManage.Bills.BillCheck;
using CommonClient.Bills.BillsXml;

using IndustryTradeServer.SaleManage.Bills.Proxy;

#endregion


namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// 佣金单开单窗体
    /// </summary>
    public class BillCommissionPriceAction : BillParentAction<BillCommissionPriceForm, BillCommissionPriceServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Wraps a form that already exists and hands it to the base action.
        /// </summary>
        public BillCommissionPriceAction(BillCommissionPriceForm form)
            : base(form)
        {
        }

        public BillCommissionPriceAction()
        {
        }

        /// <summary>
        /// Reads the bill window from its GAML resource path, for use when the action is built
        /// without a form.
        /// </summary>
        protected override BillCommissionPriceForm CreateForm()
        {
            return GamlReader.LoadForm<BillCommissionPriceForm>("SaleManage/Bills/BillCommissionPrice.gaml");
        }

        #region protected override method

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            //设置单据类型
            FBills.vchtype = (int)TBillVchType.SaleCommissionPriceAdd;
            //执行基类初始化
            base.Initialize();

            // The voucher type was fixed before base.Initialize, so the bill name looked up here
            // matches the commission-price type.
            this.Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            this.Form.LbTitle.Text = this.Form.Title;
            // The tag picks the label's text colour style.
            this.Form.LbTitle.Tag = TLabelWordColor.lwWaring;

            // The window opens in add mode, and SetButtonEnable reads this state.
            BillModifyState = TBillModifyState.smAdd;

            // Builds the interface menu into the popup menu and attaches it to its button.
            CreateBillIntfCommonMenu(this.Form.pmIntfBillMenu, this.Form.btnIntfCommon);

            ProcessBillOpenType();
        }

        /// <summary>
        /// 清空单据数据
        /// </summary>
        protected override void ClearBillData()
        {
            //执行基类清空
            base.ClearBillData();
        }

        /// <summary>
        /// 设置业务类
        /// </summary>
        protected override void SetBillClass()
        {
            // The base runs first, so the XML converter and checker assigned below are the ones
            // this bill type uses.
            base.SetBillClass();
            
            //设置接收、发送、打印、检查等单据相关操作
            FBillXml = new CommonClient.Bills.BillsXml.SaleManage.BillCommissionPriceXml(FBills.vchtype);
            // The checker is given both the bill object and the form, so it can check the bill
            // against the form's controls.
            FBillChecker = new BillCommissionPriceChecker(FBills, this.Form);
        }

        /// <summary>
        /// 设置控件关系
        /// </summary>
        protected override void SetControlRelation()
        {
            //设置公共单据控件关系
            base.SetControlRelation();

            // These base-class fields are pointed at this form's controls, so shared base logic
            // such as numbering, dates, the audit image and the print count works on this window.
            billNumberEdit = this.Form.edtBillNumber;
            billDateEdit = this.Form.edtBillDate;
            imageAudit = this.Form.imgAudit;
            imageBillMark = this.Form.imgBillMark;
            lbAuditor = this.Form.lbAuditor;
            lbPrintCount = this.Form.lbPrintCount;
            ckShowPopTip = this.Form.ckbShowPopTip;
        }

        /// <summary>
        /// 设置按钮、菜单是否可用
        /// </summary>
        protected override void SetButtonEnable()
        {
            // The base settings come first, and everything below overwrites them for specific
            // controls. Save is on in modify mode, or in edit mode when the bill is bsDraft, bsAdd
            // or bsClearditing, because && binds tighter than || there. For example, smEdit with
            // bsReject leaves Save off. The two branches then choose when Modify is allowed, each
            // cut back by its detail power, an active Cancel button, isEndState and browse mode.
            base.SetButtonEnable();
            //保存单据
            this.Form.btnSave.MainBtnEnable = this.BillModifyState == TBillModifyState.smModify ||
                this.BillModifyState == TBillModifyState.smEdit && (!(this.BillState != TBillState.bsDraft &&
                this.BillState != TBillState.bsAdd) || this.BillState == TBillState.bsClearditing);
            //设置保存单据菜单是否可用
            this.Form.meSaveBill.IsEnabled = this.Form.btnSave.MainBtnEnable;
            //取消单据
            this.Form.btnCancel.IsEnabled = this.BillModifyState == TBillModifyState.smEdit ||
                this.BillModifyState == TBillModifyState.smModify;

            //是否使用单据审核
            if (BillUseAuditing)
            {
                //保存为草稿单据
                this.Form.meSaveToDraft.IsEnabled = !(!this.Form.meSaveBill.IsEnabled && this.BillState != TBillState.bsDraft &&
                    this.BillState != TBillState.bsClearditing && this.BillState != TBillState.bsReject) ||
                    this.BillState == TBillState.bsAdd;

                //修改单据
                this.Form.btnModify.IsEnabled = (this.BillState == TBillState.bsAdd && this.PowerDetail.Detail[FuncDetailPowers.fdAddBillModify]) ||
                    this.BillState == TBillState.bsDraft && this.PowerDetail.Detail[FuncDetailPowers.fdDraftBillModify];

                //单据取消时，修改单据按钮不可用
                this.Form.btnModify.IsEnabled = !this.Form.btnCancel.IsEnabled && this.Form.btnModify.IsEnabled && !FBills.isEndState;
                //只有新增、草稿单据可修改
                this.Form.btnModify.IsEnabled = (this.BillState == TBillState.bsAdd || this.BillState == TBillState.bsDraft) &&
                    this.Form.btnModify.IsEnabled && BillModifyState == TBillModifyState.smBrowse;
                //已产生下级单据时，不能修改
                if (this.BillState == TBillState.bsClearditing)
                    this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                //保存为草稿单据
                this.Form.meSaveToDraft.IsEnabled = !((!this.Form.meSaveBill.IsEnabled || this.BillState == TBillState.bsReject) &&
                    this.BillState != TBillState.bsDraft) ||
                    this.BillState == TBillState.bsClearditing;

                //修改单据
                this.Form.btnModify.IsEnabled = ((this.BillState == TBillState.bsAdd || 
                    this.BillState == TBillState.bsClearditing) && this.PowerDetail.Detail[FuncDetailPowers.fdAddBillModify]) ||
                    this.BillState == TBillState.bsDraft && this.PowerDetail.Detail[FuncDetailPowers.fdDraftBillModify];

                //单据取消时，修改单据按钮不可用
                this.Form.btnModify.IsEnabled = !this.Form.btnCancel.IsEnabled && this.Form.btnModify.IsEnabled &&
                    (this.PowerDetail.Detail[FuncDetailPowers.fdAddBillModify] || this.PowerDetail.Detail[FuncDetailPowers.fdDraftBillModify]) && !FBills.isEndState;
                //只有草稿、已审核单据可修改
                this.Form.btnModify.IsEnabled = (this.BillState == TBillState.bsClearditing || this.BillState == TBillState.bsDraft) &&
                    this.Form.btnModify.IsEnabled && BillModifyState == TBillModifyState.smBrowse;
                //已产生下级单据时，不能修改
                if (this.BillState == TBillState.bsClearditing)
                    this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !isEndPeriod;
            }

            // Save also needs the fdModify power. This check runs after all the state logic, so it
            // can only turn Save off.
            this.Form.btnSave.MainBtnEnable = this.Form.btnSave.MainBtnEnable && this.PowerDetail.Detail[FuncDetailPowers.fdModify];

            // The menu item copied Save's earlier value, so it is synced again after the power
            // check.
            this.Form.meSaveBill.IsEnabled = this.Form.btnSave.MainBtnEnable;

            //删除单据
            this.Form.btnDelete.IsEnabled = !this.Form.btnCancel.IsEnabled && new TBillState[] { TBillState.bsAdd, 
                        TBillState.bsDraft, TBillState.bsReject, TBillState.bsClearditing, TBillState.bsModifyClearditing }
                                                .In(this.BillState) && this.PowerDetail.Detail[FuncDetailPowers.fdDelete];
            //从其他单据调入
            this.Form.btnLoadFromOther.IsEnabled = this.BillModifyState == TBillModifyState.smAdd ||
                this.BillModifyState == TBillModifyState.smModify || this.BillModifyState == TBillModifyState.smEdit;
            //打印
            this.Form.btnPrint.IsEnabled = this.PowerDetail.Detail[FuncDetailPowers.fdBrw] && this.BillModifyState != TBillModifyState.smAdd &&
                this.BillModifyState != TBillModifyState.smNone && this.PowerDetail.Detail[FuncDetailPowers.fdBrw];

            //单据审核
            if (BillUseAuditing)
            {
                // With auditing on, the button itself is always enabled. Only its main part and
                // the audit menu items are gated by state below.
                this.Form.btnAuditing.IsVisible = true;
                this.Form.btnAuditing.IsEnabled = true;
                
                //审核单据
                this.Form.btnAuditing.MainBtnEnable = this.BillModifyState == TBillModifyState.smBrowse &&
                    (this.BillState == TBillState.bsAdd || this.BillState == TBillState.bsReject) && !FBills.isEndState;
                // The audit menu item mirrors the main audit button, which needs browse mode, a
                // bsAdd or bsReject bill and no end state.
                this.Form.meAuditBill.IsEnabled = this.Form.btnAuditing.MainBtnEnable;

                //单据弃审
                this.Form.meUnAuditBill.IsEnabled = this.BillModifyState == TBillModifyState.smBrowse &&
                    (this.BillState == TBillState.bsClearditing || this.BillState == TBillState.bsReject) && !FBills.isEndState;

                // Re-audit is offered in browse mode for bsAdd, bsClearditing and bsReject bills
                // that are not in an end state.
                this.Form.meReAuditBill.IsEnabled = this.BillModifyState == TBillModifyState.smBrowse && 
                                               new TBillState[]{TBillState.bsAdd, TBillState.bsClearditing, TBillState.bsReject}.In(this.BillState) && !FBills.isEndState;
            }
            else
                this.Form.btnAuditing.IsVisible = false;

            // The bill type editor is locked for bsClearditing bills in every mode. Otherwise it
            // is locked only while browsing.
            if (BillState == TBillState.bsClearditing)
                this.Form.edtBType.IsReadOnly = true;
            else
                this.Form.edtBType.IsReadOnly = BillModifyState == TBillModifyState.smBrowse;
            
            // These last restrictions override every earlier result. Data from the previous year
            // blocks Modify and all audit actions, and the rejected flag also blocks the audit
            // actions.
            this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !this.FIsLastYear;
            this.Form.btnAuditing.IsEnabled = this.Form.btnAuditing.IsEnabled && !this.FIsLastYear && !this.FIsRejected;
            this.Form.meUnAuditBill.IsEnabled = this.Form.meUnAuditBill.IsEnabled && !this.FIsLastYear && !FIsRejected;
            this.Form.meReAuditBill.IsEnabled = this.Form.meReAuditBill.IsEnabled && !this.FIsLastYear && !FIsRejected;
        }

        /// <summary>
        /// 软件初始化时，设置完成的控件与相应功能
        /// </summary>
        protected override void IniSetControl()
        {
            // The base runs first. Each bill title property is then tied to its editor, so generic
            // title handling reads and writes these controls.
            base.IniSetControl();

            //设置用户自定义块
            this.userDefinedBlock = this.Form.blkUserDefined;

            //设置公共单据标题对应的界面控件
            FBills.BillTitles[TBillTitleProperty.btpBillDate].Controls = this.Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.btpBillNumberID].Controls = this.Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.btpBType].Controls = this.Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.btbDType].Controls = this.Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.btpEType].Controls = this.Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.btpSummary].Controls = this.Form.edtSummary;

            // The sixteen user-defined text properties are tied in order to edtUserDefined01
            // through edtUserDefined16. SetBillTitle labels them in the same order.
            FBills.BillTitles[TBillTitleProperty.btpUDFText01].Controls = this.Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.btpUDFText02].Controls = this.Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.btpUDFText03].Controls = this.Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.btpUDFText04].Controls = this.Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.btpUDFText05].Controls = this.Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.btpUDFText06].Controls = this.Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.btpUDFText07].Controls = this.Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.btpUDFText08].Controls = this.Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.btpUDFText09].Controls = this.Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.btpUDFText10].Controls = this.Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.btpUDFText11].Controls = this.Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.btpUDFText12].Controls = this.Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.btpUDFText13].Controls = this.Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.btpUDFText14].Controls = this.Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.btpUDFText15].Controls = this.Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.btpUDFText16].Controls = this.Form.edtUserDefined16;
        }

        /// <summary>
        /// 设置下方按钮
        /// </summary>
        protected override void SetImageButton()
        {
            base.SetImageButton();
            // The image-button panel goes into the user-defined panel when there is one, and
            // otherwise into the form's hbImgBtn1 bar.
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                this.Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        /// <summary>
        /// 设置公共单据标题属性
        /// </summary>
        protected override void SetBillTitle()
        {
            // After the base title setup, each user-defined editor takes its label from the
            // display name of its matching title property. Changing a display name therefore
            // relabels the editor.
            base.SetBillTitle();

            this.Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText01].displayName;
            this.Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText02].displayName;
            this.Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText03].displayName;
            this.Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText04].displayName;
            this.Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText05].displayName;
            this.Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText06].displayName;
            this.Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText07].displayName;
            this.Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText08].displayName;
            this.Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText09].displayName;
            this.Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText10].displayName;
            this.Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText11].displayName;
            this.Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText12].displayName;
            this.Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText13].displayName;
            this.Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText14].displayName;
            this.Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText15].displayName;
            this.Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.btpUDFText16].displayName;
        }

        /// <summary>
        /// 设置Grid右键菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            //存货
            MenuItem menu = new MenuItem();
            // The base implementation is not called here. Each item is tagged with a
            // TBillPopupItem value so that DoMainGridPopopMenuLoaded can find it again. BeginGroup
            // starts a new group at the product, insert-row and fill items.
            menu.Text = "存货";
            menu.Tag = TBillPopupItem.bpiPType;
            menu.BeginGroup = true;
            menu.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(menu);
            
            //菜单-存货图片
            menu = new MenuItem();
            menu.Text = "存货图片";
            menu.Tag = TBillPopupItem.bpiPTypeImage;
            menu.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(menu);

            //菜单-前插一行
            menu = new MenuItem();
            menu.Text = "前插一行";
            menu.Tag = TBillPopupItem.bpiAddOneRowUp;
            menu.BeginGroup = true;
            menu.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(menu);

            //菜单-后插一行
            menu = new MenuItem();
            menu.Text = "后插一行";
            menu.Tag = TBillPopupItem.bpiAddOneRowDown;
            menu.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(menu);

            //菜单-删除一行
            menu = new MenuItem();
            menu.Text = "删除一行";
            menu.Tag = TBillPopupItem.bpiGridDeleteOneRow;
            menu.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(menu);

            //菜单-整列填充
            menu = new MenuItem();
            menu.Text = "整列填充";
            menu.BeginGroup = true;
            menu.Tag = TBillPopupItem.bpiFillAllRow;
            menu.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(menu);

            //菜单-空白填充
            menu = new MenuItem();
            menu.Text = "空白填充";
            menu.Tag = TBillPopupItem.bpiFillEmptyRow;
            menu.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(menu);


            //菜单-整列清空
            menu = new MenuItem();
            menu.Text = "整列清空";
            menu.Tag = TBillPopupItem.bpiClearAllRow;
            menu.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(menu);
        }

        /// <summary>
        /// 设置Grid右键菜单是否可用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // The base adjustments run first. The loop then sets visibility and enabled state from
            // the current mode and the focused column.
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem mi in e.PopupMenu.Items)
            {
                // Casting with as to a nullable enum gives null for any tag that is not a
                // TBillPopupItem, including a null tag, so those items are left as they are.
                if (mi.Tag as TBillPopupItem? != null)
                {
                    switch ((TBillPopupItem)(mi.Tag))
                    {
                        // The product, balance quantity, last price and product report items are
                        // kept exactly as they arrive.
                        case TBillPopupItem.bpiPType:
                            break;
                        case TBillPopupItem.bpiBalQty:
                            break;
                        case TBillPopupItem.bpiLastTPrice:
                            break;
                        case TBillPopupItem.bpiPTypeReport:
                            break;
                        case TBillPopupItem.bpiAddOneRowUp:
                        case TBillPopupItem.bpiAddOneRowDown:
                        case TBillPopupItem.bpiGridDeleteOneRow:
                            // Inserting and deleting rows is blocked in browse mode and allowed in
                            // every other modify state.
                            mi.IsEnabled = !(BillModifyState == TBillModifyState.smBrowse);
                            break;
                        case TBillPopupItem.bpiFillAllRow:
                        case TBillPopupItem.bpiFillEmptyRow:
                        case TBillPopupItem.bpiClearAllRow:
                            // The fill and clear items start shown and enabled. They are then
                            // hidden when the focused column is read-only, the bill is being
                            // browsed, the column is a basic column, or AllHideFillColumn flags
                            // it.
                            mi.IsVisible = true;
                            mi.IsEnabled = true;
                            if (this.Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.smBrowse || BillFunction.IsBasicColumn(this.Form.MainGrid.FocusedColumn)
                                || BillFunction.AllHideFillColumn(this.Form.MainGrid.FocusedColumn))
                            {
                                mi.IsVisible = false;
                                mi.IsEnabled = false;
                            }

                            break;
                    }
                }
            }

        }

        #endregion

        #region protected override loaddata

        /// <summary>
        /// 加载单据
        /// </summary>
        /// <param name="billData"></param>
        protected override void LoadBillData(IHashObject billData)
        {
            //加载单据数据
            base.LoadBillData(billData);
            
            // The first entry of ndxData is the bill header, so the list must hold at least one
            // entry.
            IHashObject detailMaster = (IHashObject)billData.GetValue<IList>("ndxData")[0];
            //单据日期
            this.Form.edtBillDate.Text = detailMaster.GetValue<string>("date");
            //单据号
            this.Form.edtBillNumber.Text = detailMaster.GetValue<string>("number");
            //往来单位代码与往来单位，往来单代码与往来单位一起取，避免之前修改往来单位名称但未离开该文本框的显示与实际代码不匹配的情况
            this.Form.edtBType.Value = string.IsNullOrEmpty(detailMaster.GetValue<string>("bfullname")) ? "" : detailMaster.GetValue<string>("btypeid");
            // The Value line above takes btypeid only when bfullname is non-empty. A record with
            // an id but an empty name therefore gets an empty Value and an empty Text, and the id
            // and the name stay in step. The EType and DType pairs below follow the same rule.
            this.Form.edtBType.Text = detailMaster.GetValue<string>("bfullname");
            //往来团体代码与往来团体，往来团代码与往来团一起取，避免之前修改往来团体名称但未离开该文本框的显示与实际代码不匹配的情况
            this.Form.edtEType.Value = string.IsNullOrEmpty(detailMaster.GetValue<string>("efullname")) ? "" : detailMaster.GetValue<string>("etypeid");
            this.Form.edtEType.Text = detailMaster.GetValue<string>("efullname");
            //往来项目代码与往来项目一起取，避免之前修改往来项目名称但未离开该文本框的显示与实际代码不匹配的情况
            this.Form.edtDType.Value = string.IsNullOrEmpty(detailMaster.GetValue<string>("dfullname")) ? "" : detailMaster.GetValue<string>("projectid");
            this.Form.edtDType.Text = detailMaster.GetValue<string>("dfullname");

            // After the summary, the user-defined header fields are read from the same header
            // record.
            this.Form.edtSummary.Text = detailMaster.GetValue<string>("summary");

            //自定义
            LoadUserDefineData(detailMaster);
            
            // The input number is kept on FBills so that DisposeBillData can write it back when
            // the bill is saved in a state other than new, none or draft.
            FBills.inputno = detailMaster.GetValue<string>("inputno");

            // The source voucher type and code are carried through loading so that DisposeBillData
            // saves them unchanged.
            BillSourceInfo.bsiVchtype = detailMaster.GetValue<int>("sourcevchtype");
            BillSourceInfo.bsiVchCode = detailMaster.GetValue<int>("sourcevchcode");

            // The header's original date, number, maker and timestamp are kept. FormatBillXml
            // sends the timestamp back for non-draft bills.
            BillOldBillInfo.obDate = detailMaster.GetValue<string>("date");
            BillOldBillInfo.obNumber = detailMaster.GetValue<string>("number");
            BillOldBillInfo.obInputName = detailMaster.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = detailMaster.GetValue<int>("timestamp");

            // The audit level is read from the header before the state is rebuilt.
            AuditLeveal = detailMaster.GetValue<int>("auditleveal");

            // The draft flag rebuilds BillState, which the button logic and saving both depend on.
            ReSetBillState(detailMaster.GetValue<int>("draft"));

            // The detail rows are read from the top level of the bill data, not from the header
            // record.
            IList details = billData.GetValue<IList>("details");

            //单据明细数据提供与界面显示之间的转换
            FBillXml.SetBackDetailData(new IList[] { details });

            // The grid is refreshed only after SetBackDetailData has converted the rows, so it
            // shows the converted values.
            this.Form.MainGrid.Refresh(details);

            // AfterLoadBill gets the same draft flag that was used to set the state.
            AfterLoadBill(detailMaster.GetValue<int>("draft"));

        }

        /// <summary>
        /// 根据单据类型格式化单据数据
        /// </summary>
        /// <param name="FBillProcessType">单据处理类型</param>
        /// <param name="ABillData">单据数据</param>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            //执行基类方法
            base.FormatBillXml(FBillProcessType, ABillData);

            // The XML builder receives the current state. For non-draft bills the timestamp is the
            // one loaded with the bill, and for drafts it is 0.
            FBillXml.BillState = BillState;

            //非草稿单据，时间戳设置为原单据时间戳
            if (BillState != TBillState.bsDraft)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;

            //格式化数据
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        #endregion

        #region protected override SaveData

        /// <summary>
        /// 处理BillData
        /// </summary>
        /// <param name="billData"></param>
        /// <returns></returns>
        protected override BillData DisposeBillData(BillData billData)
        {
            // The base builds the header. The period is then the month of the bill date, for
            // example 3 for any date in the third month.
            BillData FBillData = base.DisposeBillData(billData);
            FBillData.period = FBillData.billdate.Month;

            // The stored input number is reused for any state other than bsNew, bsNone and
            // bsDraft. In those three states the base value is kept.
            if (BillState != TBillState.bsNew && BillState != TBillState.bsNone && BillState != TBillState.bsDraft)
                FBillData.inputno = FBills.inputno;

            // The header total is SumTotal, not a sum of the rounded row totals below.
            FBillData.total = SumTotal;

            // The attach flag and the source voucher code and type are set on every save. The
            // source fields come from LoadBillData or from an import.
            FBillData.attach = 1;
            FBillData.sourcevchcode = BillSourceInfo.bsiVchCode;
            FBillData.sourcevchtype = BillSourceInfo.bsiVchtype;

            //再设置单据体
            int rowNo = 0;
            // The row number starts at 1 and is written as text into custom5, so the third row
            // gets "3".
            foreach (BillDetail detailData in billData.Details)
            {
                rowNo++;
                detailData.custom5 = rowNo.ToString();

                // The grid price fields copy the prices before the rounding at the end of the
                // loop, so they keep the values as entered.
                detailData.gridprice = detailData.price;
                detailData.griddiscountprice = detailData.discountprice;
                detailData.gridtaxprice = detailData.taxprice;

                // Every detail row takes the header's bill type and warehouse ids.
                detailData.btypeid = FBillData.btypeid;
                detailData.ktypeid = FBillData.ktypeid;

                // Each row gets the fixed usage type, pdetail and group values, and a unitrate1 of
                // 0 becomes 1.
                detailData.usedtype = 1;
                detailData.pdetail = 2;
                detailData.groupId = 0;
                detailData.unitrate1 = detailData.unitrate1 == 0 ? 1 : detailData.unitrate1;

                // Draft bills reset dlyorder to 0. Other states keep the loaded value.
                if(BillState == TBillState.bsDraft)
                    detailData.dlyorder = 0;

                //数量改成0
                detailData.unit = 1;
                // All quantity fields are zeroed and the unit is forced to 1, so a row carries
                // only amounts.
                detailData.qty = 0;
                detailData.fzqty = 0;
                detailData.fzqty2 = 0;
                detailData.toqty = 0;
                //金额存小数位数
                detailData.total = detailData.total.ToTotal();
                //散体去除折扣额
                detailData.discount = 1;
                // With discount 1, discounttotal equals total. Tax and taxtotal are 0, so
                // tax_total equals total too. A rounded total of 100 therefore gives discounttotal
                // 100, taxtotal 0 and tax_total 100.
                detailData.discounttotal = detailData.total;
                //税额与无税金额
                detailData.tax = 0;
                detailData.taxtotal = 0;
                detailData.tax_total = detailData.total;

                // The cost, invoice, voucher and gathering totals are rounded to amount precision
                // like the row total.
                detailData.costtotal = detailData.costtotal.ToTotal();
                detailData.invoicetotal = detailData.invoicetotal.ToTotal();
                detailData.vchtotal = detailData.vchtotal.ToTotal();
                detailData.gatheringtotal = detailData.gatheringtotal.ToTotal();

                // The numeric free fields 14 to 16 are formatted with ToNumFreeDom before saving.
                detailData.freedom14 = detailData.freedom14.ToNumFreeDom();
                detailData.freedom15 = detailData.freedom15.ToNumFreeDom();
                detailData.freedom16 = detailData.freedom16.ToNumFreeDom();

                //价格格式化
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    // Voucher types listed in DynamicPriceBitVchtypes round prices with
                    // ToTaxPrice. All others use ToPrice.
                    detailData.price = detailData.price.ToTaxPrice();
                    detailData.discountprice = detailData.discountprice.ToTaxPrice();
                    detailData.taxprice = detailData.taxprice.ToTaxPrice();
                }
                else
                {
                    detailData.price = detailData.price.ToPrice();
                    detailData.discountprice = detailData.discountprice.ToPrice();
                    detailData.taxprice = detailData.taxprice.ToPrice();
                }
            }

            // The returned object is the one the base built, with the header fields set above.
            return FBillData;
        }

        #endregion

        #region private event

        /// <summary>
        /// 从其他单据调入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            // An empty bill type is sent to the query as the fixed code "00000", and an empty
            // MType is sent as an empty string.
            TBasicParams baseParam = new TBasicParams();
            baseParam.CTypeId = string.IsNullOrEmpty(this.Form.edtBType.Value.ToString()) ? "00000" : this.Form.edtBType.Value.ToString();
            baseParam.MTypeId = string.IsNullOrEmpty(this.Form.edtMType.Value.ToString()) ? "" : this.Form.edtMType.Value.ToString();
                
            // The bill state is captured here, so both dialog callbacks use the state from the
            // moment of the click.
            TBillState tempBillState = BillState;
            ReportQueryCondition queryCondition = new ReportQueryCondition(baseParam);
            // The query dialog gets a commission selection condition built from the base
            // parameters, the captured state and the voucher type.
            BaseQueryFormAction queryform = new BaseQueryFormAction(queryCondition.CondSelectCommission(tempBillState, FBills.vchtype));
            queryform.Form.ShowModal();
            // The Ok handler fills the shared page parameters. The source is set to the sale
            // dispatch bill type, and the group and project are reset to "00000" with empty names.
            queryform.Form.Ok += (sen, ee) => 
            {
                queryform.Form.PageParams["vchtype"] = (int)TBillVchType.SaleDispatchBill;
                queryform.Form.PageParams["isbuysalevchtype"] = (int)TBillVchType.SaleCommissionPriceAdd;
                queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;
                queryform.Form.PageParams["ETypeId"] = "00000";//往来团代码
                queryform.Form.PageParams["EFullName"] = "";//往来团名称
                queryform.Form.PageParams["DTypeId"] = "00000";//往来项目代码
                queryform.Form.PageParams["DFullName"] = "";//往来项目名称
                // The customer id and name are passed on only when the captured state is
                // bsClearditing. An empty customer name becomes "00000".
                if (tempBillState == TBillState.bsClearditing)
                {
                    queryform.Form.PageParams["CTypeId"] = baseParam.CTypeId;
                    queryform.Form.PageParams["CFullName"] = string.IsNullOrEmpty(this.Form.edtBType.Text) ? "00000" : this.Form.edtBType.Text;
                }
                queryform.Form.PageParams["resulttype"] = ResultType.LoadLastID;

                // The selection dialog reuses the query form's page-parameter object and adds the
                // captured state under the key BillModifyState.
                CommissionJSSelectCommissionAction wc = new CommissionJSSelectCommissionAction();
                wc.PageParams = queryform.Form.PageParams;
                wc.PageParams["BillModifyState"] = tempBillState;
                wc.Form.ShowModal();
                // When the user makes a selection, its VchCode and SelectList are sent to the
                // service. The result arrives in the callback, where the details are given
                // dispatch-bill table settings, loaded into the grid, and the window switches to
                // modify mode.
                wc.OnSelected += (result) =>
                {
                    Service.LoadOtherBillData(result.GetValue<string>("VchCode"), result.GetValue<string>("SelectList"),
                        (loadresult) =>
                        {
                            //组装单据配置
                            ClientCommonLibrary.Common.HookObject.HookBillBuildBillDataTable((int)TBillVchType.SaleDispatchBill, this.FBills.vchtype, 0, null, loadresult.GetValue<IList>("details"));
                            LoadBillDataFromOther(loadresult);
                            this.BillModifyState = TBillModifyState.smModify;
                        });
                };
            };
        }

        /// <summary>
        /// 从其他窗体中加载单据数据
        /// </summary>
        /// <param name="data"></param>
        public void LoadBillDataFromOther(IHashObject data)
        {
            // The dispatch bill's name is used as a prefix when filling empty client invoice codes
            // below.
            string McloneBillName = GlobalStaticParams.GetBillName((int)TBillVchType.SaleDispatchBill); //克隆原单据的单据名字，
            int rowNo = 0;
            IList details = data.GetValue<IList>("details");

            // If the result has no details list, the grid and header are left untouched. An empty
            // list still clears the grid and adds nothing.
            if (details == null) return;

            // The grid is cleared first, so an import replaces the rows instead of adding to them.
            this.Form.MainGrid.Clear();
            foreach (var d in details)
            {
                rowNo++;
                var item = d as HashObject;
                // Header editors, user-defined fields and source info come from the first row
                // only. Later rows are assumed to share them.
                if (rowNo == 1)
                {
                    this.Form.edtBType.Value = item.GetValue<string>("btypeid");
                    this.Form.edtBType.Text = item.GetValue<string>("bfullname");
                    this.Form.edtEType.Value = item.GetValue<string>("etypeid");
                    this.Form.edtEType.Text = item.GetValue<string>("efullname");
                    this.Form.edtDType.Value = item.GetValue<string>("projectid");
                    this.Form.edtDType.Text = item.GetValue<string>("dfullname");

                    //自定义
                    LoadUserDefineData(item);

                    // The source voucher code is taken from the first row, and the type is always
                    // the sale dispatch bill. DisposeBillData later saves both.
                    BillSourceInfo.bsiVchCode = item.GetValue<int>("vchcode");
                    BillSourceInfo.bsiVchtype = (int)TBillVchType.SaleDispatchBill;

                    // The imported bill type id is remembered. It starts empty.
                    oldBTypeId = (this.Form.edtBType.Value).ToString();
                }

                // Source fields are copied into the grid's own columns, found through the database
                // names in BillMainFields.
                item[FBills.BillMainFields[TBillColumnNumField.bcnBillBaseUnit].szDataBaseName] = item.GetValue<string>("baseunit");
                item[FBills.BillMainFields[TBillColumnNumField.bcnBillVchCode].szDataBaseName] = item.GetValue<int>("vchcode");
                item[FBills.BillMainFields[TBillColumnNumField.bcnBillInvNumbre].szDataBaseName] = item.GetValue<int>("dlyorder");
                item[FBills.BillMainFields[TBillColumnNumField.bcnBillVchType].szDataBaseName] = BillSourceInfo.bsiVchtype;
                item[FBills.BillMainFields[TBillColumnNumField.bcnBillBillBlockId].szDataBaseName] = 0;
                // An empty client invoice code becomes the dispatch bill name, a full-width colon
                // and the source number, such as "<name>：<number>".
                if (item.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcnBillClientInvCode].szDataBaseName).Equals(string.Empty))
                    item[FBills.BillMainFields[TBillColumnNumField.bcnBillClientInvCode].szDataBaseName] = McloneBillName + "：" + item.GetValue<string>("number");
                // Original-currency amounts and all discount and tax figures are reset. Discount
                // becomes 1 and the rest become 0, so only the base amounts come across.
                item[FBills.BillMainFields[TBillColumnNumField.bcnBillPriceOriginalCurrency].szDataBaseName] = 0;
                item[FBills.BillMainFields[TBillColumnNumField.bcnBillTotalPriceOriginalCurrency].szDataBaseName] = 0;
                item["discount"] = 1;
                item["discountprice"] = 0;
                item["discounttotal"] = 0;
                item["taxprice"] = 0;
                item["taxtotal"] = 0;
                item["tax_total"] = 0;


                // The changed source row object itself is appended to the grid.
                this.Form.MainGrid.AppendRowData(item);

                
            }
            //以防有的数量借用文本框为空，此段代码实现创建单据从其他单据调入时如果有数量辅助单位自动填写借用文本框数量信息
            ResetBillFreedomField();
        }

        /// <summary>
        /// 重写选择批号的函数，佣金单选择批号
        /// </summary>
        /// <param name="AGrid"></param>
        /// <param name="data"></param>
        /// <param name="ASelectNextCol"></param>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            // The base selection runs first. The commission dialog then opens only outside browse
            // mode, for a row with a product whose batch-number flag is non-zero.
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            // 如果是浏览单据
            if (BillModifyState == TBillModifyState.smBrowse)
                return ;
            //没有存货或存货未启用批号的行不用执行

            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                return ;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillPTypeUseBlockNo].szDataBaseName) == 0)
                return ;

            // AOldRow moves down as extra rows are inserted, while selectRow stays on the row the
            // user started from. hasRefreshSelectRow records whether that row has already been
            // given a batch.
            int AOldRow = ARow;
            int selectRow = AOldRow;
            bool hasRefreshSelectRow = false;

            // The goods dialog is filtered by product, the bill's customer, the user-defined
            // fields of the row and the bill date. The warehouse is left empty.
            HashObject param = new HashObject();
            param["style"] = TSelectPStyle.psBlockNo;
            param["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillPType].szDataBaseName);
            param["ktypeid"] = "";//不需要用到库存
            param["btypeid"] = (this.Form.edtBType.Value).ToString();
            param["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText1].szDataBaseName);
            param["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText2].szDataBaseName);
            param["custom3"] = data.GetValue<string>("c3typeid", "");//自定义类型3
            param["custom4"] = data.GetValue<string>("c4typeid", "");//自定义类型4
            param["pstypeid"] = "";
            param["ShowInputQty"] = false;
            param["vchtype"] = FBills.realvchtype;
            param["billdate"] = this.billDateEdit.Text;
            // The row's base quantity is passed on, with 0 when it is missing.
            param["qty"] = data.GetValue<double>("baseqty", 0);

            CommissionGoodsAction getGoodsAction = new CommissionGoodsAction();
            getGoodsAction.PageParams = param;
            getGoodsAction.Form.ShowModal();
            // With exactly one result, the current row is updated and recalculated. With zero
            // results the loop below does nothing, but the bill is still switched to modify mode.
            getGoodsAction.OnSelected += (result) =>
            {
                HashObjectList datas = (HashObjectList)result.Value;
                if (datas.Count == 1)
                {
                    // The warehouse and user-defined values are copied only when the grid has the
                    // matching column or field mapping.
                    if (BillFunction.CheckKtypeColExists(AGrid))
                    {
                        data["ktypeid"] = datas[0].GetValue<string>("ktypeid");
                        data["kusercode"] = datas[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = datas[0].GetValue<string>("ktypeid_kfullname");
                    }

                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText1].szDataBaseName))
                    {
                        data["ftypeid"] = datas[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = datas[0].GetValue<string>("ftypeid_ffullname");
                    }

                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText2].szDataBaseName))
                    {
                        data["stypeid"] = datas[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = datas[0].GetValue<string>("stypeid_sfullname");
                    }

                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText3].szDataBaseName))
                        data["c3typeid"] = datas[0].GetValue<string>("c3typeid");

                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText4].szDataBaseName))
                        data["c4typeid"] = datas[0].GetValue<string>("c4typeid");

                    //批号和生产日期佣金单带出来
                    data[AGrid.CMVchNumbers[TBillColumnNumField.bcnBillBatchNo].szDataBaseName] = datas[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.bcnBillProductDate].szDataBaseName] = datas[0].GetValue<string>("prodate");

                    // The row is written back before the formulas run, so the batch and
                    // production-date formulas see the new values.
                    AGrid.ModifySelectedRowData(data);
                    //上行已经设置的数据
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcnBillBatchNo].szDataBaseName, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcnBillProductDate].szDataBaseName, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    //循环调入批号
                    for (int i = 0; i < datas.Count; i++)
                    {
                        bool isExist = false;
                        // Each result starts from a copy of the original row with dlyorder 0, so
                        // inserted rows keep the row's product and other values.
                        IHashObject _data = data.Clone();
                        _data["dlyorder"] = 0;
                        IHashObject row = datas[i];
                        // This key holds the product, customer and four user-defined ids of the
                        // result. It is used to look for a grid row that already has the same
                        // batch.
                        TBillBlockNoInfo param1 = new TBillBlockNoInfo();
                        param1.PtypeId = row.GetValue<string>("ptypeid", "");
                        param1.BtypeId = row.GetValue<string>("btypeid", "");
                        param1.UserDefined01 = row.GetValue<string>("ftypeid", "");
                        param1.UserDefined02 = row.GetValue<string>("stypeid", "");
                        param1.UserDefined03 = row.GetValue<string>("c3typeid", "");
                        param1.UserDefined04 = row.GetValue<string>("c4typeid", "");




                        // The grid is scanned for a row with the same key fields, batch number and
                        // production date. A null row is skipped.
                        for (int j = 0; j <= AGrid.RecordCount - 1; j++)
                        {
                            IHashObject gridData = AGrid.GetRowData(j);
                            if (gridData == null)
                                continue;
                            string gridPtypeId = gridData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillPType].szDataBaseName, "");
                            string gridBType = (this.Form.edtBType.Value).ToString();
                            string gridBblocler = gridData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillBatchNo].szDataBaseName, "");
                            string gridProdate = gridData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillProductDate].szDataBaseName, "");
                            string gridUserDefinedText1 = gridData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText1].szDataBaseName, "");
                            string gridUserDefinedText2 = gridData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText2].szDataBaseName, "");
                            string gridUserDefined03 = gridData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText3].szDataBaseName, "");
                            string gridUserDefined04 = gridData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText4].szDataBaseName, "");
                            // This is true when the product, the current customer editor value and
                            // all four user-defined values match the result.
                            bool codeEmpty = param1.PtypeId.Equals(gridPtypeId) && param1.BtypeId.Equals(gridBType) && param1.UserDefined01.Equals(gridUserDefinedText1) && param1.UserDefined02.Equals(gridUserDefinedText2) && param1.UserDefined03.Equals(gridUserDefined03) && param1.UserDefined04.Equals(gridUserDefined04);
                            // An empty production date in the grid compares as "", so it matches a
                            // result whose prodate is also "".
                            if (codeEmpty && (row.GetValue<string>("blockno").Equals(gridBblocler)) && (row.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(gridProdate)?"":gridProdate)))
                            {
                                // A matching row is written back with its own data and counts as
                                // present. If it is the selected row, that row no longer needs
                                // filling.
                                AGrid.ModifyRowData(j, gridData, true);
                                isExist = true;

                                if (j == selectRow)
                                    hasRefreshSelectRow = true;
                                break;
                            }
                        }
                        // The first result with no match fills the selected row, unless it was
                        // already filled. Each later one is inserted at AOldRow, and its formulas
                        // run at AOldRow + 1. For example, from row 2 with three new batches, the
                        // first fills row 2, the second is inserted at 2 and calculated at 3, and
                        // the third is inserted at 3 and calculated at 4.
                        if (!isExist)
                        {
                            if (!hasRefreshSelectRow)
                            {
                                IHashObject selectedData = AGrid.GetRowData(selectRow);
                                selectedData[AGrid.CMVchNumbers[TBillColumnNumField.bcnBillBatchNo].szDataBaseName] = row.GetValue<string>("blockno");
                                selectedData[AGrid.CMVchNumbers[TBillColumnNumField.bcnBillProductDate].szDataBaseName] = row.GetValue<string>("prodate");

                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    selectedData["ktypeid"] = row.GetValue<string>("ktypeid");
                                    selectedData["kusercode"] = row.GetValue<string>("ktypeid_kusercode");
                                    selectedData["kfullname"] = row.GetValue<string>("ktypeid_kfullname");
                                }

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText1].szDataBaseName))
                                {
                                    selectedData["ftypeid"] = row.GetValue<string>("ftypeid");
                                    selectedData["ct1fullname"] = row.GetValue<string>("ftypeid_ffullname");
                                }

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText2].szDataBaseName))
                                {
                                    selectedData["stypeid"] = row.GetValue<string>("stypeid");
                                    selectedData["ct2fullname"] = row.GetValue<string>("stypeid_sfullname");
                                }

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText3].szDataBaseName))
                                    selectedData["c3typeid"] = row.GetValue<string>("c3typeid");

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText4].szDataBaseName))
                                    selectedData["c4typeid"] = row.GetValue<string>("c4typeid");

                                AGrid.ModifyRowData(selectRow, selectedData, true);

                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcnBillBatchNo].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcnBillProductDate].szDataBaseName, selectRow, false);

                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    _data["ktypeid"] = row.GetValue<string>("ktypeid");
                                    _data["kusercode"] = row.GetValue<string>("ktypeid_kusercode");
                                    _data["kfullname"] = row.GetValue<string>("ktypeid_kfullname");
                                }

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText1].szDataBaseName))
                                {
                                    _data["ftypeid"] = row.GetValue<string>("ftypeid");
                                    _data["ct1fullname"] = row.GetValue<string>("ftypeid_ffullname");
                                }

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText2].szDataBaseName))
                                {
                                    _data["stypeid"] = row.GetValue<string>("stypeid");
                                    _data["ct2fullname"] = row.GetValue<string>("stypeid_sfullname");
                                }

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText3].szDataBaseName))
                                    _data["c3typeid"] = row.GetValue<string>("c3typeid");

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcnBillUserDefinedText4].szDataBaseName))
                                    _data["c4typeid"] = row.GetValue<string>("c4typeid");

                                _data[AGrid.CMVchNumbers[TBillColumnNumField.bcnBillBatchNo].szDataBaseName] = row.GetValue<string>("blockno");
                                _data[AGrid.CMVchNumbers[TBillColumnNumField.bcnBillProductDate].szDataBaseName] = row.GetValue<string>("prodate");

                                AGrid.InsertForceRowData(AOldRow, _data);

                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcnBillBatchNo].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcnBillProductDate].szDataBaseName, AOldRow + 1, false);
                                AOldRow++;
                            }
                        }
                    }
                }

                // When asked to, focus moves to the next editable column after the batch column.
                if (ASelectNextCol)
                {
                    Column col = BlockNoFindNextEditColumn(AGrid as XWGrid, AGrid.FocusedColumn.DataField);
                    if (col != null)
                        col.Focus();
                }

                // Any confirmed selection marks the bill as modified, even when nothing in the
                // grid changed.
                BillModifyState = TBillModifyState.smModify;
            };
        }
        #endregion

        /// <summary>
        /// 获取选择器参数
        /// </summary>
        /// <param name="column"></param>
        /// <param name="edit"></param>
        /// <returns></returns>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {

            // The selected row decides which product options are offered. The column's own
            // parameter object is reused when it has one.
            IHashObject data = this.Form.MainGrid.SelectedRowData;

            IHashObject pageParams = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();


            // For the product code and name columns, a row without a product gets three options
            // and a row with a product gets only roOption. Both cases then add retail goods and
            // service items.
            if (column.DataField == "pusercode" ||
                column.DataField == "pfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    pageParams["SelectOption"] = new List<BaseSelectOption>() { (BaseSelectOption)ROptions.roOptional, ROptions.roOption, ROptions.roAll };
                else
                    pageParams["SelectOption"] = new List<BaseSelectOption>() { ROptions.roOption };

                (pageParams["SelectOption"] as List<BaseSelectOption>).Add(ROptions.roShowRetailGoods);
                (pageParams["SelectOption"] as List<BaseSelectOption>).Add(ROptions.roShowServiceItem);
            }
            else
            {
                pageParams["SelectOption"] = new List<BaseSelectOption>() { (BaseSelectOption)ROptions.roOption };
            }



            // The voucher type, the customer and any text typed into the editor are passed as
            // filters. Untyped text sends an empty filter.
            pageParams["vchtype"] = FBills.vchtype;
            pageParams["btypeid"] = this.Form.edtBType.Value;
            pageParams["filterStr"] = edit.IsTextChanged ? edit.Text : "";

            return pageParams;
        }

        #region protected override BillDataGrid
        /// <summary>
        /// 加载窗体时，窗体响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            //单据类型须在此设置
            FBills.vchtype = (int)TBillVchType.SaleCommissionPriceAdd;
            // The voucher type, grid and previous-bill menu are set before the base call so the
            // base loading logic finds them in place.
            billMainGrid = this.Form.MainGrid;

            menuViewPrevBill = this.Form.meViewPrevBill;

            //执行基类方法
            base.DoFormLoading(sender, e);
        }

        //存货列选择器初始化
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // After the base initialisation, a commission-price selector is built for the owning
            // grid and applied to the product column.
            base.DoMainGridPtypeSelectorColumnInit(sender, e);

            BillCommissionPriceGridSelector selector = new BillCommissionPriceGridSelector((sender as XWSelectorColumn).OwningGrid as CMXWGrid, FBills, this.Form);
            selector.DoPtypColumnSelected(sender);
        }

        //选择器
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            // Mirrors SelectorPageParams but writes into the column's own parameter object. It
            // also always adds roShowCommissionGoods and passes the bill date and real voucher
            // type.
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject data = this.Form.MainGrid.SelectedRowData;

            SelectorColumn column = sender as SelectorColumn;

            if (column.DataField == "pusercode" ||
                column.DataField == "pfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { (BaseSelectOption)ROptions.roOptional, ROptions.roOption, ROptions.roAll };
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { ROptions.roOption };

                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(ROptions.roShowRetailGoods);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(ROptions.roShowServiceItem);
            }
            else
            {
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { ROptions.roOption };
            }

            (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(ROptions.roShowCommissionGoods);

            // The date is stored under both billDate and billdate, and realvchtype is set
            // alongside vchtype.
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = this.billDateEdit.Text;
            column.SelectorPageParams["btypeid"] = this.Form.edtBType.Value;
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";

            column.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            column.SelectorPageParams["billdate"] = this.billDateEdit.Text;
        }


        /// <summary>
        /// 在编辑前发生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // After the base handling, editing is cancelled whenever ColumnCanModify refuses the
            // column for this row.
            base.DoCellBeginEdit(sender, e);

            XWGrid grid = (XWGrid)sender;
            string dataField = e.Column.DataField;

            IHashObject data = (IHashObject)e.RowData;

            if (!ColumnCanModify(e.Column, e.RowIndex, data))
                e.Cancel = true;

        }

        /// <summary>
        /// 判断指定列是否被允许修改
        /// </summary>
        /// <param name="column"></param>
        /// <param name="rowIndex"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // A base refusal ends the check. Every rule below can only refuse.
            if(!base.ColumnCanModify(column, rowIndex, data))
                return false;

            string dataField = column.DataField;


            //未选择存货时，只能编辑存货和仓库列
            if (dataField != "pusercode" && dataField != "pfullname" &&
                dataField != "kusercode" && dataField != "kfullname")
            {
                // A row without a product allows only the product and warehouse columns. Every
                // other column is refused until a product is chosen.
                if(data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }

            // The two auxiliary quantity columns each defer to a BillFunction check on the main
            // grid.
            if (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.bcnBillQtyFuZhu1].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(this.Form.MainGrid, data))
                    return false;
            }

            if (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.bcnBillQtyFuZhu2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(this.Form.MainGrid, data))
                    return false;
            }

            // Batch number and production date need a non-zero batch flag on the row. A missing
            // flag counts as 0 and blocks editing, while a null row passes this check.
            if ((dataField.Equals(FBills.BillMainFields[TBillColumnNumField.bcnBillBatchNo].szDataBaseName) ||
                    dataField.Equals(FBills.BillMainFields[TBillColumnNumField.bcnBillProductDate].szDataBaseName)))
            {
                if (data != null)
                {
                    if (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcnBillPTypeUseBlockNo].szDataBaseName, 0) == 0)
                        return false;
                }
            }

            // Each user-defined type column needs its product-level usage flag. A missing flag
            // counts as 0 and blocks editing.
            if (dataField.Equals("ct1fullname"))
            {
                if (data != null)
                {
                    if (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcnBillUseptypeFZType1].szDataBaseName, 0) == 0)
                        return false;
                }
            }

            if ( dataField.Equals("ct2fullname"))
            {
                if (data != null)
                {
                    if (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcnBillUseptypeFZType2].szDataBaseName, 0) == 0)
                        return false;
                }
            }

            if (dataField.Equals("c3typeid"))
            {
                if (data != null)
                {
                    if (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcnBillUseptypeCuston3].szDataBaseName, 0) == 0)
                        return false;
                }
            }

            if (dataField.Equals("c4typeid"))
            {
                if (data != null)
                {
                    if (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcnBillUseptypeCuston4].szDataBaseName, 0) == 0)
                        return false;
                }
            }

            // A column that passes every rule above can be edited.
            return true;
        }
        /// <summary>
        /// 选择器回车后执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // After the base runs, a pending selector flag is reset and the change is skipped
            // once. Only changes entered without the selector reach the clean-up below.
            base.DoSelectionColumnChange(sender, e);
            
            if(isSelector)
            {
                isSelector = false;
                return;
            }

            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = column.OwningGrid as XWGrid;

            switch(column.DataField)
            {
                // When a product cell is emptied on a row that still has a ptypeid, null is passed
                // to ModifySelectedRowData instead of keeping the stale id.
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
                    // 解决按回车产生无效数据问题
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            // An emptied warehouse cell clears all three warehouse fields. The row
                            // is kept if it still has a product, and otherwise null is passed.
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

                    break;
                // Emptying a user-defined type name clears its id and name together, so the id
                // never outlives the text.
                case "ct1fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject rowData = grid.SelectedRowData;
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
                            IHashObject rowData = grid.SelectedRowData;
                            rowData["stypeid"] = "";
                            rowData["ct2fullname"] = "";
                            grid.ModifySelectedRowData(rowData);
                        }
                    }
                    break;
                default:
                    break;
            }

        }
        #endregion

        #region protected override Calc
        /// <summary>
        /// 判断指定行是否未选择存货
        /// </summary>
        /// <param name="nRow">行号</param> 
        /// <param name="grid">表格</param>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            // A row counts as empty when it has no data or its product field is empty.
            IHashObject data = grid.GetRowData(nRow);
            return data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcnBillPType].szDataBaseName));
        }

        #endregion





        #region CalcOneRow

        /// <summary>
        /// Voucher types listed in AllNoCalcVchTypes recalculate rows with BillNotCalcGridCalc. All
        /// others use BillCalc.
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // 不需要计算的单据
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
            // 其他单据
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }
        #endregion

        /// <summary>
        /// 重写GetBills，返回数据类型供强转
        /// </summary>
        /// <returns></returns>
        TBills ClientCommonLibrary.Common.BillFillFuncs.GetBills()
        {
            // The explicit interface member returns the base bill object, so callers through the
            // interface get the TBills type.
            return base.GetBills();
        }

        /// <summary>
        /// Set from the first row of an import in LoadBillDataFromOther, and empty until then.
        /// </summary>
        private string oldBTypeId = "";
    }
}
