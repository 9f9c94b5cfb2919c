/*
 * Runs the warehouse inbound voucher form: it binds the form's controls to the shared bill engine,
 * fills the header editors and the main grid from saved, copied, auto-built or source vouchers,
 * normalises the lines before saving, and builds purchase, overflow or other-inbound vouchers from
 * a saved voucher. Service proxy callbacks deliver "ndxData" and "details" hash lists; the first
 * header entry fills the editors and each detail becomes a grid row, usually with its open
 * quantity (qty minus toqty). Serial numbers kept in FBillSerialNo become TBillSerialInfo records
 * each time the XML is formatted. The header warehouse editor is shared state: Value is the
 * warehouse id and Tag is its position-management flag, which the edit rules and every
 * position-clearing branch read. FBills.vchtype is set to 46 before both base Initialize and base
 * DoFormLoading, and BillModifyState and BillState together decide every button and menu below.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Bills;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Bills.BillsXml.StockManage;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonClient.Selector;
using CommonServer.Selector.Proxy;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.StockManage.Bills.BillCheck;
using IndustryTradeClient.StockManage.Bills.BillSelector;
using IndustryTradeServer.StockManage.Bills.Proxy;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using System.Linq;
using ClientCommonLibrary.Bills;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// Specialises the generic bill action for this form and its service proxy. It also offers
    /// SelectorPageParams, IsRowEmpty and CalcOneRow as public helpers for the grid and its
    /// selectors.
    /// </summary>
    public class BillFactStockInLibAction : BillParentAction<BillFactStockInLibForm, BillFactStockInLibServiceProxy>,
    ColumnSelectorPageParams, BillFillFuncs
    {
        #region 窗体参数

        /// <summary>
        /// Set by DoMainGridKtypeSelectorColumnInit to the selected line's warehouse id as it was
        /// before the warehouse selector opened. It is empty when no line is selected or the line
        /// has no warehouse.
        /// </summary>
        private string oldKtypeId = "";

        #endregion

        #region 构造

        /// <summary>
        /// Wraps a form that already exists and hands it to the base action.
        /// </summary>
        public BillFactStockInLibAction(BillFactStockInLibForm form)
            : base(form)
        {
        }

        /// <summary>
        /// Creates the action without a form. CreateForm, below, is the override that supplies one,
        /// loaded from the layout file.
        /// </summary>
        public BillFactStockInLibAction()
        {

        }
        protected override BillFactStockInLibForm CreateForm()
        {
            // The layout path must match a form definition of type BillFactStockInLibForm. Every
            // control used below (edtKType, MainGrid, the user-defined editors and so on) comes
            // from that layout.
            return GamlReader.LoadForm<BillFactStockInLibForm>("StockManage/Bills/BillFactStockInLib.gaml");
        }

        #endregion
        #region 基本业务

        #region 单据处理

        /// <summary>
        /// vchtype must be set before base.Initialize. The copy menus are built before the open
        /// type is processed, and the automatic build runs before the automatic copy.
        /// </summary>
        public override void Initialize()
        {
            // SetBillClass passes FBills.vchtype to the XML formatter, so the value has to be in
            // place before any base step builds it. DoFormLoading sets the same 46 again, and the
            // two values must stay equal.
            FBills.vchtype = 46;
            base.Initialize();
            // The window title and the red title label both show the bill name that
            // GlobalStaticParams gives for vchtype.
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = this.Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.Red;
            // The action starts in New. AutoBuildSelf and the load-from-other path later move it
            // to Modify once lines have been filled in.
            BillModifyState = TBillModifyState.New;
            CreateBillCopyMenu(Form.pmCopyBill); //右键单子复制菜单建立
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            ProcessBillOpenType(); //处理窗体打开状态     
            AutoBuildSelf();//自动单据处理
            AutoCopySelf();  //自动复制
        }

        /// <summary>
        /// Runs only when the form was opened with openType CInAuto. It switches openType to New,
        /// fills header and lines from PageParams "ndxData" and "details", loads the source
        /// voucher's serial numbers, and marks the bill modified.
        /// </summary>
        private void AutoBuildSelf()
        {
            if (FBills.openType == TBillOpenType.CInAuto)
            {
                FBills.openType = TBillOpenType.New;
                // These four parameters are read before the asynchronous call, so the callback
                // closes over the lists. sourcevchcode and sourcevchtype are used only to choose
                // which serial numbers to load.
                var ndx = PageParams.GetValue<IList>("ndxData");
                var details = PageParams.GetValue<IList>("details");
                var sourceVchCode = PageParams.GetValue<int>("sourcevchcode");
                var sourceVchType = PageParams.GetValue<int>("sourcevchtype");
                // The grid is filled inside the LoadSerialInfo callback, on the UI dispatcher, so
                // serial numbers and lines are attached together.
                Service.LoadSerialInfo(sourceVchCode, sourceVchType, result =>
                {
                    Form.Dispatcher.BeginInvoke(() =>
                    {
                        // The header comes from the first "ndxData" entry. With an empty list the
                        // header is left as it is, but the lines are still added.
                        if (ndx.Count > 0)
                        {
                            // Reads entry 0 of "ndxData" from PageParams again, as a HashObject,
                            // so that the typed GetValue calls below can run on it.
                            var data = PageParams.GetValue<IList>("ndxData")[0] as HashObject;
                            // Each header editor gets its id in Value and its display name in
                            // Text. The department id comes from the key "projectid" here.
                            Form.edtBType.Value = data.GetValue<string>("btypeid");
                            Form.edtBType.Text = data.GetValue<string>("bfullname");
                            Form.edtEType.Value = data.GetValue<string>("etypeid");
                            Form.edtEType.Text = data.GetValue<string>("efullname");
                            Form.edtDType.Value = data.GetValue<string>("projectid");
                            Form.edtDType.Text = data.GetValue<string>("dfullname");
                            // When the source vchtype is 16, the header warehouse is taken from
                            // ktypeid2 and kfullname2 instead of ktypeid and kfullname.
                            if (data.GetValue<int>("vchtype") == 16)
                            {
                                Form.edtKType.Value = data.GetValue<string>("ktypeid2");
                                Form.edtKType.Text = data.GetValue<string>("kfullname2");
                            }
                            else
                            {
                                Form.edtKType.Value = data.GetValue<string>("ktypeid");
                                Form.edtKType.Text = data.GetValue<string>("kfullname");
                            }
                            // The position-management flag is looked up by the header warehouse shown above.
                            // ColumnCanModify and the position clearing read it from edtKType.Tag.
                            Form.edtKType.Tag = Service.GetStockManagePosition(Form.edtKType.Value.ToString());
                            // The summary is the prefix "源单号：", then the source number, a space
                            // and the source summary. Example: number "A01" with summary "x" gives
                            // "源单号：A01 x".
                            Form.edtSummary.Text = string.Format("源单号：{0} {1}", data.GetValue<string>("number"), data.GetValue<string>("summary"));
                            // Fills the user-defined header editors from the same source entry.
                            LoadUserDefineData(data);
                        }
                        // Looked up once for the whole loop. The empty HashObject fallback makes
                        // the usercode and kfullname reads below return "" when the service has no
                        // data for the warehouse. With an empty "ndxData", this uses whatever
                        // warehouse the header already shows.
                        var ktypeHash = Service.GetKtypeInfo(Form.edtKType.Value.ToString()) ?? new HashObject();
                        foreach (HashObject data in details)
                        {
                            // Source keys are copied into the column names that BillMainFields
                            // maps for this bill, so the saved lines keep their link to the source
                            // voucher's order, code and type.
                            data[FBills.BillMainFields[TBillColumnNumField.DlyOrder].szDataBaseName] = data.GetValue<int>("dlyorder");
                            data[FBills.BillMainFields[TBillColumnNumField.VchCode].szDataBaseName] = data.GetValue<int>("vchcode");
                            data[FBills.BillMainFields[TBillColumnNumField.VchType].szDataBaseName] = data.GetValue<int>("vchtype");

                            // Auto-built lines are never drafts, whatever state the source was in.
                            data[FBills.BillMainFields[TBillColumnNumField.Draft].szDataBaseName] = 0;

                            // The base unit and the comment are carried over under the mapped
                            // column names before the quantity check, so they are set on skipped
                            // lines as well.
                            data[FBills.BillMainFields[TBillColumnNumField.BaseUnit].szDataBaseName] = data.GetValue<string>("baseunit");
                            data[FBills.BillMainFields[TBillColumnNumField.Comment].szDataBaseName] = data.GetValue<string>("comment");
                            // Source lines with qty of zero or less are skipped and never added.
                            // Fields set on them above are left behind on the source object.
                            var iqty = data.GetValue<double>("qty");
                            if (iqty <= 0)
                                continue;
                            // The open quantity is qty minus toqty, set to 0 when its sign differs
                            // from qty. Example: 8 - 3 = 5; 8 - 9 = -1, which becomes 0.
                            var qty = data.GetValue<double>("qty") - data.GetValue<double>("toqty");
                            if (!CommonFunc.DoubleValueSameDirection(qty, iqty))
                                qty = 0;
                            // Stateflag is reset, and Qty and BaseQty both receive the same open
                            // quantity, so the line starts out in base units.
                            data[FBills.BillMainFields[TBillColumnNumField.Stateflag].szDataBaseName] = 0;
                            data[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = qty;
                            data[FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName] = qty;
                            // Only lines that have no warehouse of their own are given the header
                            // warehouse, together with the code and name looked up in ktypeHash;
                            // lines that already have a warehouse keep it.
                            if (data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.KTypeID].szDataBaseName, "").Equals(string.Empty))
                            {
                                data[FBills.BillMainFields[TBillColumnNumField.KTypeID].szDataBaseName] = Form.edtKType.Value.ToString();
                                data["kusercode"] = ktypeHash.GetValue<string>("usercode", "");
                                data["kfullname"] = ktypeHash.GetValue<string>("kfullname", "");
                            }
                            // ResetUnit runs before AppendRowData, so each row enters the grid
                            // with its unit data already prepared.
                            ResetUnit(Form.MainGrid, data);
                            Form.MainGrid.AppendRowData(data);
                        }
                        // The freedom fields are reset once, after all lines are in the grid. The
                        // serial numbers from the callback result are loaded last, so they can be
                        // matched to rows that already exist.
                        ResetBillFreedomField();
                        LoadSerialInfo(result,true);
                    });
                    // This runs on the service callback, not inside the dispatched block.
                    BillModifyState = TBillModifyState.Modify;
                });
            }
        }

        protected override void ClearBillData()
        {
            base.ClearBillData();
        }

        protected override void SetBillClass()
        {
            base.SetBillClass();
            // The XML formatter is built for this voucher type, and the checker gets both the bill
            // settings and the form so it can validate the editors and the grid.
            FBillXml = new BillFactStockInLibXml(FBills.vchtype);
            FBillChecker = new BillFactStockInLibChecker(FBills, this.Form);
        }

        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            // The base action works through these fields, so number, date, audit image, mark
            // image, auditor label, print count and pop-tip checkbox must point at this form's
            // controls before base logic uses them.
            billNumberEdit = Form.edtBillNumber;  //单据号赋值
            billDateEdit = Form.edtBillDate;  //单据日期赋值
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            ckShowPopTip = Form.ckbShowPopTip;
        }

        /// <summary>
        /// Order matters here. Save is computed from the state first, cut by the SAVE right later,
        /// and meSaveBill mirrors it both times. The last-year and rejected checks at the end
        /// override everything above.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            //新单
            Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.Modify ||
                                          (BillModifyState == TBillModifyState.Edit && (!(BillState != TBillState.Draft && BillState != TBillState.Audited) || BillState == TBillState.EndVch));
            // meSaveBill is synced here and again after the SAVE right is applied, so the menu
            // item never differs from the button.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            //取消
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.Edit || BillModifyState == TBillModifyState.Modify;

            if (BillUseAuditing)
            {
                //存草稿
                Form.meSaveToDraft.IsEnabled = !(!Form.meSaveBill.IsEnabled && BillState != TBillState.Draft && BillState != TBillState.EndVch && BillState != TBillState.CheckBack) || BillState == TBillState.Audited;
                //修改
                Form.btnModify.IsEnabled = (BillState == TBillState.Audited && PowerDetail.Detail[FuncDetailPowers.EDIT]) || (BillState == TBillState.Draft && PowerDetail.Detail[FuncDetailPowers.BACK]);
                // Modify is only possible while not editing (Cancel is disabled), the bill is not
                // in an end state, and it is being viewed.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.Audited || BillState == TBillState.Draft) &&
                    BillModifyState == TBillModifyState.Visited;
                // An EndVch bill inside an ended period cannot be modified.
                if (BillState == TBillState.EndVch) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                //存草稿
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled || BillState == TBillState.CheckBack) && BillState != TBillState.Draft) || BillState == TBillState.EndVch;
                //修改
                Form.btnModify.IsEnabled = !(BillState != TBillState.Audited && BillState != TBillState.EndVch || !PowerDetail.Detail[FuncDetailPowers.EDIT]) ||
                    BillState == TBillState.Draft && PowerDetail.Detail[FuncDetailPowers.BACK];
                // The bill must not be in edit mode and must not be in an end state, and the user
                // needs the EDIT or the BACK right. The next line then limits it to EndVch or
                // Draft bills that are being viewed.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.EDIT] || PowerDetail.Detail[FuncDetailPowers.BACK]) && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.EndVch || BillState == TBillState.Draft) &&
                    BillModifyState == TBillModifyState.Visited;

                if (BillState == TBillState.EndVch) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            //保存
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.SAVE];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            //删除
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && BillState.In(new[] { TBillState.Audited, TBillState.Draft, TBillState.CheckBack, TBillState.EndVch, TBillState.Auditing }) && PowerDetail.Detail[FuncDetailPowers.BUILDDEL];
            // Loading from other vouchers is allowed only in New, Edit or Modify.
            Form.btnLoadFromOther.IsEnabled = !(BillModifyState != TBillModifyState.Edit && BillModifyState != TBillModifyState.Modify) || BillModifyState == TBillModifyState.New;
            //打印
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.PRINT] && BillModifyState != TBillModifyState.New && BillModifyState != TBillModifyState.None && PowerDetail.Detail[FuncDetailPowers.PRINT];
            //生成单据
            Form.btnBuildBill.IsEnabled = Form.btnBuildBill.IsVisible && BillModifyState == TBillModifyState.Visited && BillState == TBillState.EndVch;
            //复制
            Form.btnCopyBill.IsEnabled = BillState.In(new[] { TBillState.EndVch, TBillState.Audited, TBillState.CheckBack })
                && BillModifyState == TBillModifyState.Visited && PowerDetail.Detail[FuncDetailPowers.COPY];
            //审核
            if (BillUseAuditing)
            {
                // The audit button is shown and enabled as a whole. Only its main part and the
                // three audit menu items are gated by state below.
                this.Form.btnAuditing.IsVisible = true;
                this.Form.btnAuditing.IsEnabled = true;
                //审核
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.Visited && (BillState == TBillState.Audited || BillState == TBillState.CheckBack) && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                //反审核
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.Visited && (BillState == TBillState.EndVch || BillState == TBillState.CheckBack) && !FBills.isEndState;
                //重新审核
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.Visited && BillState.In(new[] { TBillState.Audited, TBillState.EndVch, TBillState.CheckBack }) && !FBills.isEndState;
            }
            else this.Form.btnAuditing.IsVisible = false;
            //是否去年数据
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            // Bills from last year or rejected bills can never be audited, unaudited or
            // re-audited.
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;

        }

        protected override void IniSetControl()
        {
            base.IniSetControl();
            // Each header property is tied to its editor, so base routines that read or write a
            // title property such as BillDate or KType act on the right control.
            userDefinedBlock = Form.blkUserDefined;
            FBills.BillTitles[TBillTitleProperty.BillDate].Controls = Form.edtBillDate;    //单据日期指定控值
            FBills.BillTitles[TBillTitleProperty.BillNumber].Controls = Form.edtBillNumber;  //单据号指定控值
            FBills.BillTitles[TBillTitleProperty.DType].Controls = Form.edtDType;      //部门指定控值
            FBills.BillTitles[TBillTitleProperty.EType].Controls = Form.edtEType;      //业务员指定控值
            FBills.BillTitles[TBillTitleProperty.KType].Controls = Form.edtKType;      //仓库指定控值
            FBills.BillTitles[TBillTitleProperty.BType].Controls = Form.edtBType;      //供应商指定控值
            FBills.BillTitles[TBillTitleProperty.Summary].Controls = Form.edtSummary;    //摘要指定控值
            // All sixteen user-defined header fields are bound the same way. SetBillTitle sets
            // their labels and PackageCopyData reads their Text.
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
            // The image button panel goes into the user-defined panel when the base has created
            // one, and into hbImgBtn1 otherwise.
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            // Each user-defined editor shows the display name configured for its title property
            // instead of a fixed label.
            this.Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.UserDefined01].displayName;
            this.Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.UserDefined02].displayName;
            this.Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.UserDefined03].displayName;
            this.Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.UserDefined04].displayName;
            this.Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.UserDefined05].displayName;
            this.Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.UserDefined06].displayName;
            this.Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.UserDefined07].displayName;
            this.Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.UserDefined08].displayName;
            this.Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.UserDefined09].displayName;
            this.Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.UserDefined10].displayName;
            this.Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.UserDefined11].displayName;
            this.Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.UserDefined12].displayName;
            this.Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.UserDefined13].displayName;
            this.Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.UserDefined14].displayName;
            this.Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.UserDefined15].displayName;
            this.Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.UserDefined16].displayName;
        }

        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Builds the grid's context menu. Each item's Tag carries a TBillPopupItem value,
            // which DoMainGridPopopMenuLoaded reads to enable or hide the item.
            var menu = new MenuItem();

            menu.Text = @"存货";
            menu.Tag = TBillPopupItem.Ptype;
            // BeginGroup starts a new section of the menu, here for the goods items, then for row
            // insert/delete, then for column fill.
            menu.BeginGroup = true;
            menu.Click += DoPtypeMenuClick;
            e.PopupMenu.Items.Add(menu);

            menu = new MenuItem();
            menu.Text = @"存货图片";
            // The picture item is also tagged Ptype, not ImagePtype, so the loaded handler treats
            // it the same way as the goods item.
            menu.Tag = TBillPopupItem.Ptype;
            menu.Click += DoPtypePictureMenuClick;
            e.PopupMenu.Items.Add(menu);

            menu = new MenuItem();
            menu.Text = @"序列号";
            menu.Tag = TBillPopupItem.SerialNo;
            // Opens the serial number handling for the selected line.
            menu.Click += DobtnSerialNoClick;
            e.PopupMenu.Items.Add(menu);

            menu = new MenuItem();
            menu.Text = @"前插一行";
            menu.Tag = TBillPopupItem.AddOneRowUp;
            menu.BeginGroup = true;
            // Row insert above, insert below and delete make up the second group. The loaded
            // handler disables all three while the bill is only viewed.
            menu.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(menu);
            menu = new MenuItem();
            menu.Text = @"后插一行";
            menu.Tag = TBillPopupItem.AddOneRowDown;
            menu.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(menu);
            menu = new MenuItem();
            menu.Text = @"删除一行";
            menu.Tag = TBillPopupItem.DeleteOneRow;
            menu.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(menu);
            menu = new MenuItem();
            menu.Text = @"整列填充";
            menu.BeginGroup = true;
            menu.Tag = TBillPopupItem.FillAllRow;
            // Fill all rows, fill empty rows and clear the column make up the last group. The
            // loaded handler hides them when they do not apply to the focused column.
            menu.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(menu);
            menu = new MenuItem();
            menu.Text = @"空白填充";
            menu.Tag = TBillPopupItem.FillEmptyRow;
            menu.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(menu);
            menu = new MenuItem();
            menu.Text = @"整列清空";
            menu.Tag = TBillPopupItem.ClearAllRow;
            menu.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(menu);
        }

        /// <summary>
        /// Row insert and delete are disabled while viewing. The fill and clear items are hidden
        /// for read-only, basic or fill-excluded focused columns.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // The base runs first; this handler then adjusts only the items whose Tag is a
            // TBillPopupItem.
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem menu in e.PopupMenu.Items)
            {
                if (menu.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)menu.Tag)
                    {
                        // The goods, picture, serial and evaluate items are left exactly as the
                        // base set them.
                        case TBillPopupItem.Ptype:
                            break;
                        case TBillPopupItem.ImagePtype:
                            break;
                        case TBillPopupItem.SerialNo:
                            break;
                        case TBillPopupItem.Evalute:
                            break;
                        case TBillPopupItem.AddOneRowUp:
                        case TBillPopupItem.AddOneRowDown:
                        case TBillPopupItem.DeleteOneRow:
                            menu.IsEnabled = !(BillModifyState == TBillModifyState.Visited);
                            break;
                        case TBillPopupItem.FillAllRow:
                        case TBillPopupItem.FillEmptyRow:
                        case TBillPopupItem.ClearAllRow:
                            // The fill and clear items are shown and enabled again on every menu
                            // opening, so a column that hid them earlier does not keep them
                            // hidden.
                            menu.IsVisible = true;
                            menu.IsEnabled = true;
                            // FocusedColumn is read directly, so a column needs to have focus when
                            // the menu opens.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly ||
                                    BillModifyState == TBillModifyState.Visited ||
                                    BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) ||
                                    BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                menu.IsVisible = false;
                                menu.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }
        #endregion

        #region 单据接口方法重载

        /// <summary>
        /// Fills the form from a saved bill: the header from the first "ndxData" row, the position
        /// flag from retHash, then the lines and serial numbers, then the units on each line that
        /// has goods.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            // The header always comes from entry 0 of "ndxData"; any further entries are not read.
            var data = billData.GetValue<IList>("ndxData")[0] as HashObject;
            Form.edtBillDate.Text = data.GetValue<string>("date");
            Form.edtBillNumber.Text = data.GetValue<string>("number");
            // An id is kept only when its display name is present; otherwise the field is cleared.
            Form.edtEType.Value = string.IsNullOrEmpty(data.GetValue<string>("efullname")) ? "" : data.GetValue<string>("etypeid");
            Form.edtEType.Text = data.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(data.GetValue<string>("dfullname")) ? "" : data.GetValue<string>("projectid");
            Form.edtDType.Text = data.GetValue<string>("dfullname");
            Form.edtKType.Value = string.IsNullOrEmpty(data.GetValue<string>("kfullname")) ? "" : data.GetValue<string>("ktypeid");
            Form.edtKType.Text = data.GetValue<string>("kfullname");
            // The warehouse's position-management flag comes from "retHash" rather than from the
            // header row. ColumnCanModify and the position clearing read it from Tag.
            Form.edtKType.Tag = billData.GetValue<IHashObject>("retHash").GetValue<int>("ManagePosition");
            Form.edtBType.Value = string.IsNullOrEmpty(data.GetValue<string>("bfullname")) ? "" : data.GetValue<string>("btypeid");
            Form.edtBType.Text = data.GetValue<string>("bfullname");
            Form.edtSummary.Text = data.GetValue<string>("summary");
            LoadUserDefineData(data);
            // inputno is kept in FBills; DisposeBillData copies it back into the saved data for
            // some states.
            FBills.inputno = data.GetValue<string>("inputno");
            // The audit level is taken from the saved row.
            AuditLeveal = data.GetValue<int>("auditleveal");
            // The source voucher type and code are kept so that DisposeBillData can send them back
            // when the bill is saved again.
            BillSourceInfo.bsiVchtype = data.GetValue<int>("sourcevchtype");
            BillSourceInfo.bsiVchCode = data.GetValue<int>("sourcevchcode");
            // Date, number and input name of the loaded bill are kept as the old bill information.
            BillOldBillInfo.obDate = data.GetValue<string>("date");
            BillOldBillInfo.obNumber = data.GetValue<string>("number");
            BillOldBillInfo.obInputName = data.GetValue<string>("inputname");
            // The timestamp is kept so that a non-draft save can send it back.
            BillOldBillInfo.obTimeStamp = data.GetValue<int>("timestamp");
            // The bill state is set from the draft flag before the lines load. AfterLoadBill
            // receives the same flag once everything is in the grid.
            ReSetBillState(data.GetValue<int>("draft"));
            var details = billData.GetValue<IList>("details");
            // The details are passed to the XML formatter first, then the grid is refreshed with
            // the same list, replacing all rows.
            FBillXml.SetBackDetailData(details);
            Form.MainGrid.Refresh(details);
            // The serial numbers are loaded after the rows exist. The second argument is true here
            // as well as in the other load paths.
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null), true); //序列号数据
            // Only rows that have a goods id are recomputed. Each goes through ResetUnit and is
            // written back with ModifyRowData, so the grid shows the units for that goods item.
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                var detailData = Form.MainGrid.GetRowData(i);
                if (detailData == null || string.IsNullOrEmpty(detailData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PTypeID].szDataBaseName))) continue;
                ResetUnit(Form.MainGrid, detailData);
                Form.MainGrid.ModifyRowData(i, detailData, true);
            }
            AfterLoadBill(data.GetValue<int>("draft"));
        }

        /// <summary>
        /// Drafts are sent with TimeStamp 0. Every other state sends the timestamp loaded with the
        /// bill.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            // The formatter gets the current bill state before the timestamp is chosen and the XML
            // is built.
            FBillXml.BillState = BillState;
            if (BillState != TBillState.Draft)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;

            // The serial list is rebuilt from the passed bill data every time the XML is
            // formatted.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData)); //也包括表头在内整单数据处理
        }

        /// <summary>
        /// Rebuilds the serial list from scratch: the base result is cleared first. Only lines with
        /// a serialguid and manageserialno other than 0 that have an entry in FBillSerialNo give
        /// records, one record per serial number.
        /// </summary>
        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            List<TBillSerialInfo> result = base.LoadBillSerialInfo(billData);
            result.Clear();
            // Lines are handled in billData.Details order, and each serial number keeps the order
            // of its list in FBillSerialNo.
            foreach (BillDetail detail in billData.Details)
            {
                if (string.IsNullOrEmpty(detail.serialguid)) continue;
                if (detail.manageserialno == 0) continue;
                List<TBillSerialNo> serialNos;
                // Serial numbers are looked up by the line's serialguid, so a line whose guid has
                // no entry adds nothing.
                if (FBillSerialNo.TryGetValue(detail.serialguid, out serialNos))
                {
                    for (int i = 0; i < serialNos.Count; i++)
                    {
                        TBillSerialNo serialNo = serialNos[i];
                        TBillSerialInfo info = new TBillSerialInfo();
                        // VchCode comes from the bill data and VchType from FBills, so every
                        // record belongs to this voucher.
                        info.VchCode = billData.vchcode;
                        info.VchType = FBills.vchtype;
                        info.DlyOrder = detail.dlyorder;
                        info.PtypeId = detail.ptypeid;
                        info.KtypeId = detail.ktypeid;
                        // The line's four custom type ids go into Custom1 to Custom4: ftypeid,
                        // stypeid, c3typeid and c4typeid.
                        info.Custom1 = detail.ftypeid;
                        info.Custom2 = detail.stypeid;
                        info.Custom3 = detail.c3typeid;
                        info.Custom4 = detail.c4typeid;
                        info.BlockNo = detail.blockno;
                        info.ProDate = detail.prodate;
                        info.Position = detail.position;
                        info.SN = serialNo.SerialNo;
                        info.Comment = serialNo.Comment;
                        // A positive quantity marks the serial as inbound (1). Zero or negative
                        // marks it as outbound (-1).
                        if (detail.qty > 0)
                            info.InOut = 1;
                        else
                            info.InOut = -1;
                        // Row number, used type and the three source link fields are copied from
                        // the line, so each serial record points at both its line and the line's
                        // source.
                        info.RowNo = detail.rowNo;
                        info.UsedType = detail.usedtype;
                        info.SourceVchCode = detail.sourcevchcode;
                        info.SourceVchType = detail.sourcevchtype;
                        info.SourceDlyOrder = detail.sourcedlyorder;
                        result.Add(info);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Prepares the voucher for saving. It numbers the lines, fills in missing warehouses,
        /// rounds quantities, amounts and prices, and may fill the header warehouse from the lines.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            // The base result is adjusted in place, and the same object is returned at the end.
            var data = base.DisposeBillData(billData);
            // The period is the month of the bill date, 1 to 12.
            data.period = data.billdate.Month;
            // inputno is copied only when the state is none of Modifying, Visited or Draft.
            if (BillState != TBillState.Modifying && BillState != TBillState.Visited && BillState != TBillState.Draft)
                data.inputno = FBills.inputno;
            // attach is always saved as 1 for this voucher.
            data.attach = 1;
            // The source voucher set by LoadBillData or by the load-from-other path is written
            // into the saved header.
            data.sourcevchcode = BillSourceInfo.bsiVchCode;
            data.sourcevchtype = BillSourceInfo.bsiVchtype;
            // These hold the first line warehouse that is found, with its name and position flag,
            // and empty counts lines that have no warehouse at all.
            string ktypeid = "";
            string kfullName = "";
            int manageposition = 0;
            int empty = 0;
            var customOrder = 0;
            // Checked once for the whole loop, since every line depends on whether the grid has a
            // warehouse column.
            Boolean ktypeColExists = BillFunction.CheckKtypeColExists(this.Form.MainGrid);
            foreach (BillDetail detail in billData.Details)
            {
                // custom5 holds the 1-based position of each line in save order: "1", "2", "3",
                // and so on.
                customOrder++;
                detail.custom5 = customOrder.ToString();
                // A line keeps its own warehouse only when the grid has a warehouse column or the
                // bill is only being viewed. Otherwise the value is cleared and the header
                // warehouse is used on the next line.
                detail.ktypeid = ktypeColExists || BillModifyState == TBillModifyState.Visited ? detail.ktypeid : "";
                // Every line takes the partner of the header.
                detail.btypeid = data.btypeid;
                detail.ktypeid = detail.ktypeid.Equals(string.Empty) ? data.ktypeid : detail.ktypeid;
                // usedtype is fixed at 1 and groupId at 0, and unitrate1 0 becomes 1. Example:
                // unitrate1 0 saves as 1, while 12 stays 12.
                detail.usedtype = 1;
                detail.groupId = 0;
                detail.unitrate1 = detail.unitrate1 == 0 ? 1 : detail.unitrate1;
                // Draft lines are saved with dlyorder 0.
                if (BillState == TBillState.Draft)
                    detail.dlyorder = 0;
                // For unit 2 the quantity is multiplied by unitrate1, and for unit 3 by unitrate2.
                // Example: qty 3 with unitrate1 12 gives 36.
                if (detail.unit == 2)
                {
                    detail.qty = Func.ToQty(detail.qty) * detail.unitrate1;
                }
                else if (detail.unit == 3)
                {
                    detail.qty = Func.ToQty(detail.qty) * detail.unitrate2;
                }
                // goodsno is kept only for EndVch bills; every other state saves 0.
                detail.goodsno = (BillState != TBillState.EndVch ? 0 : detail.goodsno);
                // empty counts lines that still have no warehouse. The first line that has one
                // supplies ktypeid, kfullName and manageposition for the header.
                if (detail.ktypeid.Equals(string.Empty))
                    empty += 1;
                else if (ktypeid.Equals(string.Empty))
                {
                    ktypeid = detail.ktypeid;
                    kfullName = detail.kfullname;
                    manageposition = detail.manageposition;
                }
                // qty is set from baseqty here, after the unit branches above.
                detail.qty = Func.ToQty(detail.baseqty);
                // Each auxiliary and carried quantity is rounded with the quantity precision,
                // amounts with the amount precision, and freedom14 to freedom16 with the custom
                // numeric precision.
                detail.fzqty = Func.ToQty(detail.fzqty);
                detail.fzqty2 = Func.ToQty(detail.fzqty2);
                detail.toqty = Func.ToQty(detail.toqty);
                detail.total = Func.ToTotal(detail.total);//表格金额小数位数控制
                detail.discounttotal = Func.ToTotal(detail.discounttotal);//表格金额小数位数控制
                detail.taxtotal = Func.ToTotal(detail.taxtotal);//表格金额小数位数控制
                detail.tax_total = Func.ToTotal(detail.tax_total);//表格金额小数位数控制
                detail.costtotal = Func.ToTotal(detail.costtotal);//表格金额小数位数控制
                detail.invoicetotal = Func.ToTotal(detail.invoicetotal);//表格金额小数位数控制
                detail.vchtotal = Func.ToTotal(detail.vchtotal);//表格金额小数位数控制
                detail.gatheringtotal = Func.ToTotal(detail.gatheringtotal);//表格金额小数位数控制
                detail.freedom14 = Func.ToNumFreeDom(detail.freedom14);//表格数字自定义小数位数控制
                detail.freedom15 = Func.ToNumFreeDom(detail.freedom15);//表格数字自定义小数位数控制
                detail.freedom16 = Func.ToNumFreeDom(detail.freedom16);//表格数字自定义小数位数控制

                // Vchtypes listed in DynamicPriceBitVchtypes round prices with the tax-price
                // precision; all others use the normal price precision.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    detail.price = Func.ToTaxPrice(detail.price);//表格单价小数位数控制
                    detail.discountprice = Func.ToTaxPrice(detail.discountprice);//表格单价小数位数控制
                    detail.taxprice = Func.ToTaxPrice(detail.taxprice);//表格单价小数位数控制
                }
                else
                {
                    detail.price = Func.ToPrice(detail.price);//表格单价小数位数控制
                    detail.discountprice = Func.ToPrice(detail.discountprice);//表格单价小数位数控制
                    detail.taxprice = Func.ToPrice(detail.taxprice);//表格单价小数位数控制
                }
            }
            // The header warehouse is taken from the lines only when the header has none, every
            // line has a warehouse, and one was found. Example: lines with warehouses A and B and
            // no header warehouse give A.
            if ((data.ktypeid.Equals(string.Empty) || string.IsNullOrEmpty(Form.edtKType.Text)) && empty == 0 && !string.IsNullOrEmpty(ktypeid))
            {
                // The header editor is updated as well as the saved data, so the form shows the
                // warehouse that was derived from the lines, along with its position flag.
                Form.edtKType.Value = ktypeid;
                Form.edtKType.Text = kfullName;
                Form.edtKType.Tag = manageposition;
                data.ktypeid = ktypeid;
            }
            // Returns the same object the base produced, now changed.
            return data;
        }

        #endregion
        #region 网格及选择器功能

        #region 事件型

        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            // A new grid selector helper is made on every call, for the grid that owns the column,
            // and it handles the goods pick.
            var AGrid = (((SelectorColumn)sender).OwningGrid) as CMXWGrid;
            var action = new BillFactStockInLibGridSelector(AGrid, FBills, this.Form);
            action.DoPtypColumnSelected(sender);
        }

        /// <summary>
        /// Unlike the goods version, this position selector init does not call the base first; the
        /// helper alone handles the pick.
        /// </summary>
        public override void DoMainGridPositionSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            var AGrid = (((SelectorColumn)sender).OwningGrid) as CMXWGrid;
            var action = new BillFactStockInLibGridSelector(AGrid, FBills, this.Form);
            action.DoPositionColumnSelected(sender);
        }

        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            // The base runs first, then the selector parameters for the selected line are
            // overwritten.
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            var data = Form.MainGrid.SelectedRowData;
            var column = sender as SelectorColumn;
            // In the goods columns, an empty line may pick ended and stopped goods as well
            // (NoLimit, EndAndStop, StopOnly). A line that already has goods is limited to
            // NoLimit. Both cases then add IsRelation, ShowStockQty and OnlyService.
            if (((SelectorColumn)column).DataField.Equals("pusercode") || ((SelectorColumn)column).DataField.Equals("pfullname"))
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.NoLimit, BaseSelectOption.EndAndStop, BaseSelectOption.StopOnly };
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.NoLimit };
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.IsRelation);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.ShowStockQty);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.OnlyService);
            }
            else
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.NoLimit };
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The line's warehouse is used only when the grid has a warehouse column and the line
            // has a warehouse set; otherwise the header warehouse is used.
            column.SelectorPageParams["ktypeid"] = BillFunction.CheckKtypeColExists(Form.MainGrid) && data != null && !string.IsNullOrEmpty(data.GetValue<string>("ktypeid"))
                                                    ? data.GetValue<string>("ktypeid")
                                                    : Form.edtKType.Value;
            // The filter is the typed text only when the user actually changed the edit text. Both
            // "billDate" and "billdate" receive the same date.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            column.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            column.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        public override void DoMainGridPositionColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPositionColumnButtonClick(sender, e);
            // An empty HashObject stands in for a missing selection, so every read below falls
            // back to its "" default.
            var data = Form.MainGrid.SelectedRowData == null ? new HashObject() : Form.MainGrid.SelectedRowData;
            var column = sender as SelectorColumn;
            column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.NoLimit, BaseSelectOption.EndAndStop, BaseSelectOption.StopOnly };
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            column.SelectorPageParams["ptypeid"] = data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PTypeID].szDataBaseName, "");
            column.SelectorPageParams["ktypeid"] = data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.KTypeID].szDataBaseName, "");
            // A line without a warehouse uses the header warehouse for the position lookup.
            if (string.IsNullOrEmpty(column.SelectorPageParams.GetValue<string>("ktypeid")))
                column.SelectorPageParams["ktypeid"] = Form.edtKType.Value.ToString();
            // Batch, production date and the four custom fields narrow the position list down to
            // this line's stock.
            column.SelectorPageParams["blockno"] = data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.BlockNo].szDataBaseName, "");
            column.SelectorPageParams["prodate"] = data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ProDate].szDataBaseName, "");
            column.SelectorPageParams["custom1"] = data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.CustomField1].szDataBaseName, "");
            column.SelectorPageParams["custom2"] = data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.CustomField2].szDataBaseName, "");
            column.SelectorPageParams["custom3"] = data.GetValue<string>("c3typeid", "");
            column.SelectorPageParams["custom4"] = data.GetValue<string>("c4typeid", "");
            // The search string is sent only when the column's parameters ask for filtering.
            if (column.SelectorPageParams.GetValue<bool>("isFilter", false))
                column.SelectorPageParams["searchstring"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
        }

        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            var grid = (XWGrid)sender;
            var fieldName = e.Column.DataField;
            var data = (IHashObject)e.RowData;
            // Every cell edit goes through ColumnCanModify, which applies the goods, position,
            // auxiliary quantity, batch and custom-field rules.
            if (!ColumnCanModify(e.Column, e.RowIndex, data))
                e.Cancel = true;
        }

        /// <summary>
        /// A cell is editable only if the base allows it. Without goods on the line, only goods and
        /// warehouse cells are editable.
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;
            //如果栏位为空则判断是否存货栏位如果不是的话则返回不允许编辑
            var columnField = column.DataField;
            if (!columnField.Equals("pusercode") && !columnField.Equals("pfullname") &&
                !columnField.Equals("kusercode") && !columnField.Equals("kfullname") &&
                (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))))
                return false;
            //如果是库位则判断判断是根据仓库info还是网格上是否录入了仓库
            if (columnField.Equals("psusercode") ||
                columnField.Equals("psfullname"))
            {
                // A line without its own warehouse is governed by the header. Example: no line
                // warehouse and header Tag 0 means locked; a line warehouse with IsManagePosition
                // 0 means locked; a header warehouse with Tag 1 means allowed.
                string ktypeid = data == null ? "" : data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.KTypeID].szDataBaseName, "");
                if (string.IsNullOrEmpty(ktypeid))
                {
                    ktypeid = string.IsNullOrEmpty(Form.edtKType.Text) ? "" : Form.edtKType.Value.ToString();
                    if (Form.edtKType.Tag.ToInt32() == 0)
                        return false;
                }
                else
                {
                    if (data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.IsManagePosition].szDataBaseName, 0) == 0)
                        return false;
                }
                // A position can never be edited without some warehouse, either on the line or in
                // the header.
                if (string.IsNullOrEmpty(ktypeid))
                    return false;
            }

            // The two auxiliary quantity columns are editable only when BillFunction says so for
            // this grid and line.
            if (columnField.Equals(FBills.BillMainFields[TBillColumnNumField.FZQty].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data))
                    return false;
            }

            if (columnField.Equals(FBills.BillMainFields[TBillColumnNumField.FZQty2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data))
                    return false;
            }
            // Batch number, production date and valid date are locked when IsManageSerial is 0.
            // Each custom column is locked when its IsManageCustom flag is 0.
            if ((columnField.Equals(FBills.BillMainFields[TBillColumnNumField.BlockNo].szDataBaseName) ||
                columnField.Equals(FBills.BillMainFields[TBillColumnNumField.ProDate].szDataBaseName) || columnField.Equals(FBills.BillMainFields[TBillColumnNumField.ValidDate].szDataBaseName))
                    && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.IsManageSerial].szDataBaseName, 0) == 0)
                return false;
            else if (columnField.Equals("ct1fullname") &&
                    data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.IsManageCustom1].szDataBaseName, 0) == 0)
                return false;
            else if (columnField.Equals("ct2fullname") &&
                    data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.IsManageCustom2].szDataBaseName, 0) == 0)
                return false;
            else if (columnField.Equals("c3typeid") &&
                    data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.IsManageCustom3].szDataBaseName, 0) == 0)
                return false;
            else if (columnField.Equals("c4typeid") &&
                    data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.IsManageCustom4].szDataBaseName, 0) == 0)
                return false;
            return true;
        }

        /// <summary>
        /// 存货的发货仓库控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridKtypeSelectorColumnInit(sender, e);
            //记下旧的仓库
            var rowData = Form.MainGrid.SelectedRowData;
            // The old warehouse is taken before the selector runs, so it reflects the line as it
            // was before the pick.
            if (rowData == null)
                oldKtypeId = "";
            else
                oldKtypeId = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.KTypeID].szDataBaseName, "");

            var column = sender as SelectorColumn;
            //仓库发货仓库控制
            column.SelectorPageParams["PTypeID"] = rowData == null ? string.Empty : rowData.GetValue<string>("ptypeid");
        }

        /// <summary>
        /// After a selector pick (isSelector), only a warehouse change is handled: the position is
        /// cleared when the new warehouse does not manage positions. The flag is then reset. Other
        /// changes clear linked ids when their text is emptied.
        /// </summary>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            var column = sender as SelectorColumn;
            var col = column.OwningGrid as XWGrid;
            // isSelector marks a change that came from a selector pick. It is reset at the end of
            // this branch, so the next typed change goes to the switch below.
            if (isSelector)
            {
                var rowData = Form.MainGrid.SelectedRowData;
                if (column.DataField.Equals("kusercode") || column.DataField.Equals("kfullname"))
                {
                    // With no selected line this returns before isSelector is reset.
                    if (rowData == null) return;

                    var ktypeid = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.KTypeID].szDataBaseName, "");
                    // A line without its own warehouse clears its position when the header has no
                    // warehouse or does not manage positions.
                    if (string.IsNullOrEmpty(ktypeid))
                    {
                        if (string.IsNullOrEmpty(Form.edtKType.Text) || Form.edtKType.Tag.ToInt32() == 0)
                        {
                            rowData["position"] = "";
                            rowData["psusercode"] = "";
                            rowData["psfullname"] = "";
                        }
                    }
                    else
                    {
                        if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.IsManagePosition].szDataBaseName, 0) == 0)
                        {
                            rowData["position"] = "";
                            rowData["psusercode"] = "";
                            rowData["psfullname"] = "";
                        }
                    }
                    // The row is written back even when nothing was cleared.
                    col.ModifySelectedRowData(rowData);
                }
                isSelector = false;
            }
            else
            {
                // Typed edits: when the user empties a name or code cell whose id is set, the
                // linked id and names are cleared together.
                switch (column.DataField)
                {
                    case "pusercode":
                    case "pfullname":
                        // Emptying the goods code or name of a line that had goods clears the
                        // whole row, since ModifySelectedRowData gets null.
                        if (!string.IsNullOrEmpty(col.SelectedRowData.GetValue<string>("ptypeid")))
                        {
                            if (string.IsNullOrEmpty(col.SelectedRowData.GetValue<string>(column.DataField)))
                                col.ModifySelectedRowData(null);
                        }
                        break;
                    //仓库方面
                    case "kusercode":
                    case "kfullname":
                        var rowData = col.SelectedRowData;
                        // Covers a line that had its own warehouse before this edit.
                        if (!string.IsNullOrEmpty(col.SelectedRowData.GetValue<string>("ktypeid")))
                        {
                            if (string.IsNullOrEmpty(col.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                // Emptying the warehouse clears the line's warehouse. The position
                                // is also cleared unless the header warehouse manages positions.
                                // When the line has no goods, the whole line is cleared.
                                rowData["ktypeid"] = "";
                                rowData["kusercode"] = "";
                                rowData["kfullname"] = "";
                                rowData["manageposition"] = 0;
                                if (string.IsNullOrEmpty(Form.edtKType.Text) || Form.edtKType.Tag.ToInt32() == 0)
                                {
                                    rowData["position"] = "";
                                    rowData["psusercode"] = "";
                                    rowData["psfullname"] = "";
                                }
                                if (!string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) //清空存货时不能修改
                                    col.ModifySelectedRowData(rowData);
                                else col.ModifySelectedRowData(null); //清空所有列
                            }
                            else
                            {
                                //如果修改仓库那么要清除库位
                                if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.IsManagePosition].szDataBaseName, 0) == 0)
                                {
                                    rowData["position"] = "";
                                    rowData["psusercode"] = "";
                                    rowData["psfullname"] = "";
                                    col.ModifySelectedRowData(rowData);
                                }

                            }
                        }
                        else
                        {
                            // A line that had no warehouse of its own is governed by the header's
                            // warehouse and position flag.
                            if (string.IsNullOrEmpty(Form.edtKType.Text) || Form.edtKType.Tag.ToInt32() == 0)
                            {
                                rowData["position"] = "";
                                rowData["psusercode"] = "";
                                rowData["psfullname"] = "";
                                col.ModifySelectedRowData(rowData);
                            }
                        }
                        break;
                    //库位
                    case "psusercode":
                    case "psfullname":
                        // Emptying the position code or name clears the position id and both
                        // display fields.
                        if (!string.IsNullOrEmpty(col.SelectedRowData.GetValue<string>("position")))
                        {
                            if (string.IsNullOrEmpty(col.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                rowData = col.SelectedRowData;
                                rowData["position"] = "";
                                rowData["psusercode"] = "";
                                rowData["psfullname"] = "";
                                col.ModifySelectedRowData(rowData);
                            }
                        }
                        break;
                    case "ct1fullname":
                        // The custom1 and custom2 name columns clear their ids (ftypeid, stypeid)
                        // when their text is emptied.
                        if (!string.IsNullOrEmpty(col.SelectedRowData.GetValue<string>("ftypeid")))
                        {
                            if (string.IsNullOrEmpty(col.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                rowData = col.SelectedRowData;
                                rowData["ftypeid"] = "";
                                rowData["ct1fullname"] = "";
                                col.ModifySelectedRowData(rowData);
                            }
                        }
                        break;
                    case "ct2fullname":
                        if (!string.IsNullOrEmpty(col.SelectedRowData.GetValue<string>("stypeid")))
                        {
                            if (string.IsNullOrEmpty(col.SelectedRowData.GetValue<string>(column.DataField)))
                            {
                                rowData = col.SelectedRowData;
                                rowData["stypeid"] = "";
                                rowData["ct2fullname"] = "";
                                col.ModifySelectedRowData(rowData);
                            }
                        }
                        break;
                }
            }
        }
        #endregion
        #region 业务处理

        /// <summary>
        /// Opens a query form and then a voucher picker; the picked voucher lines replace the grid
        /// through LoadBillDataFromOther, and the bill is marked modified.
        /// </summary>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {

            var ptl = new TBasicParams();
            // The query starts from the purchase voucher type, passed as a string.
            ptl.VchType = VchTypeConsts.CGD.ToString();
            // An empty warehouse or partner is passed on as "00000" so the query condition always
            // has a value; an empty edtMType stays empty.
            ptl.KTypeId = string.IsNullOrEmpty(Form.edtKType.Value.ToString()) ? "00000" : Form.edtKType.Value.ToString();
            ptl.BTypeId = string.IsNullOrEmpty(Form.edtBType.Value.ToString()) ? "00000" : Form.edtBType.Value.ToString();
            ptl.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
            // Builds the query condition from these parameters, and the query form shows the fact
            // stock bill condition.
            var repQcDt = new ReportQueryCondition(ptl);

            var queryform = new BaseQueryFormAction(repQcDt.FactStockBillCondition());
            queryform.Form.ShowModal();
            queryform.Form.Ok += (sen, ee) =>
            {
                // The type chosen in the query is copied into "vchtype", this voucher's type is
                // sent as "sourcevchtype", and both header and detail rows are requested.
                queryform.Form.PageParams["vchtype"] = queryform.Form.PageParams.GetValue<int>("VchType");
                queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;
                queryform.Form.PageParams["resulttype"] = ResultType.NDXandDetails;
                // The header warehouse is read once, when the query is confirmed; lines without
                // their own warehouse get this warehouse's code and name.
                var ktypeHash = Service.GetKtypeInfo(Form.edtKType.Value.ToString()) ?? new HashObject();
                // The voucher picker receives the confirmed query's parameters as its own
                // PageParams.
                var action = new FactStockBillByVchTypeAction()
                {
                    PageParams = queryform.Form.PageParams,
                };
                action.Form.ShowModal();
                action.OnSelected += (result) =>
                {
                    // The chosen voucher codes and line orders are passed to the service as the
                    // strings the picker returned.
                    Service.LoadOtherBill(result.GetValue<string>("VchCodeList"), result.GetValue<string>("OrderList"), queryform.Form.PageParams.GetValue<int>("VchType"), loadresult =>
                     {
                         // The chosen source type is stored before the lines load, so a later save
                         // sends it as sourcevchtype.
                         BillSourceInfo.bsiVchtype = queryform.Form.PageParams.GetValue<int>("VchType");
                         // Hooks can change the loaded detail list before it reaches the grid.
                         HookObject.HookBillBuildBillDataTable(BillSourceInfo.bsiVchtype, FBills.vchtype, 0, null,
                             loadresult.GetValue<IList>("details"));
                         LoadBillDataFromOther(loadresult, ktypeHash);
                         // The bill is marked modified only after the lines are in place.
                         BillModifyState = TBillModifyState.Modify;
                     });
                };
            };
        }

        /// <summary>
        /// Replaces every grid line with the given source lines. If "details" is missing, the grid
        /// is left empty and the header is not touched.
        /// </summary>
        public void LoadBillDataFromOther(IHashObject data, IHashObject ktypeHash)
        {

            // The grid is cleared before the null check, so a result without details leaves an
            // empty grid.
            Form.MainGrid.Clear();
            var details = data.GetValue<IList>("details");
            if (details == null)
                return;
            // True until the first row has filled the header.
            var bhdSelectedRow = true;

            // Only the first row fills the header: partner, employee, department, warehouse,
            // summary and user-defined fields. Later rows only add lines.
            foreach (HashObject row in details)
            {
                if (bhdSelectedRow)
                {
                    Form.edtBType.Value = row.GetValue<string>("btypeid");
                    Form.edtBType.Text = row.GetValue<string>("bfullname");
                    Form.edtEType.Value = row.GetValue<string>("etypeid");
                    Form.edtEType.Text = row.GetValue<string>("efullname");
                    Form.edtDType.Value = row.GetValue<string>("projectid");
                    Form.edtDType.Text = row.GetValue<string>("dfullname");
                    Form.edtKType.Value = row.GetValue<string>("ktypeid");
                    Form.edtKType.Text = row.GetValue<string>("kfullname");
                    // The position flag is looked up for the first row's warehouse, which is now
                    // the header warehouse.
                    Form.edtKType.Tag = Service.GetStockManagePosition(row.GetValue<string>("ktypeid"));
                    // The summary names only the first source number, followed by "等".
                    Form.edtSummary.Text = "源单号：" + row.GetValue<string>("number") + "等"
                    + row.GetValue<string>("ndxsummary");
                    // The user-defined header fields come from the first row as well.
                    LoadUserDefineData(row);
                    bhdSelectedRow = false;
                }

                // As in AutoBuildSelf, source order, code and type are copied into the mapped
                // columns, and the line is marked as not a draft.
                row[FBills.BillMainFields[TBillColumnNumField.DlyOrder].szDataBaseName] = row.GetValue<int>("dlyorder");
                row[FBills.BillMainFields[TBillColumnNumField.VchCode].szDataBaseName] = row.GetValue<int>("vchcode");
                row[FBills.BillMainFields[TBillColumnNumField.VchType].szDataBaseName] = row.GetValue<int>("vchtype");

                row[FBills.BillMainFields[TBillColumnNumField.Draft].szDataBaseName] = 0;
                row[FBills.BillMainFields[TBillColumnNumField.BaseUnit].szDataBaseName] = row.GetValue<string>("baseunit");
                row[FBills.BillMainFields[TBillColumnNumField.Comment].szDataBaseName] = row.GetValue<string>("comment");
                // The line quantity is what is still open: qty minus toqty. If that result flips
                // sign against qty it becomes 0. Example: qty 10 and toqty 4 give 6; qty 10 and
                // toqty 12 give -2, which becomes 0.
                var iqty = row.GetValue<double>("qty");
                var qty = row.GetValue<double>("qty") - row.GetValue<double>("toqty");
                if (!CommonFunc.DoubleValueSameDirection(qty, iqty))
                    qty = 0;
                row[FBills.BillMainFields[TBillColumnNumField.Stateflag].szDataBaseName] = 0;
                row[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = qty;
                row[FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName] = qty;
                // Lines with no warehouse of their own take the header warehouse, with its user
                // code and name from ktypeHash.
                if (row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.KTypeID].szDataBaseName, "").Equals(string.Empty))
                {
                    row[FBills.BillMainFields[TBillColumnNumField.KTypeID].szDataBaseName] = Form.edtKType.Value.ToString();
                    row["kusercode"] = ktypeHash.GetValue<string>("usercode", "");
                    row["kfullname"] = ktypeHash.GetValue<string>("kfullname", "");
                }
                // Units are reset on each row before it is appended.
                ResetUnit(Form.MainGrid, row);
                Form.MainGrid.AppendRowData(row);
            }
            // Once all rows are in, the freedom fields are reset and the serial numbers from
            // "serialdata" are loaded.
            ResetBillFreedomField();
            LoadSerialInfo(data.GetValue<IList>("serialdata", null), true); //序列号数据.
        }

        /// <summary>
        /// After the base selection, opens the batch picker for a line whose goods are under
        /// serial/batch management. It does nothing when the bill is only being viewed, the line
        /// has no goods, or IsManageSerial is 0.
        /// </summary>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto = true)
        {
            // The base selection runs first; the rest only adds the batch picker.
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            if (BillModifyState == TBillModifyState.Visited) return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.IsManageSerial].szDataBaseName) == 0) return;
            // AOldRow is where the next inserted line goes and moves down with each insert.
            // selectRow stays the original row. hasRefreshSelectRow records whether that row has
            // already taken a batch.
            var AOldRow = ARow;
            var selectRow = AOldRow;
            var hasRefreshSelectRow = false;

            // The header warehouse is used unless the grid has a warehouse column and the line has
            // its own warehouse.
            string ktypeid = Form.edtKType.Value.ToString();
            Boolean ktypeColExists = BillFunction.CheckKtypeColExists(AGrid);
            if (ktypeColExists)
                ktypeid = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? ktypeid : data.GetValue<string>("ktypeid");

            // The picker gets the goods, warehouse and all four custom fields, the position, the
            // real voucher type, the bill date and the base quantity, and it allows several
            // choices (ChangeMult).
            var queryForm = new HashObject();
            queryForm["style"] = TSelectPStyle.ChangeMult;
            queryForm["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.PTypeID].szDataBaseName);
            queryForm["ktypeid"] = ktypeid;
            // The partner filter is always sent empty.
            queryForm["btypeid"] = "";
            queryForm["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.CustomField1].szDataBaseName);
            queryForm["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.CustomField2].szDataBaseName);
            queryForm["custom3"] = data.GetValue<string>("c3typeid", "");
            queryForm["custom4"] = data.GetValue<string>("c4typeid", "");
            queryForm["pstypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.PositionSelectorTypeId].szDataBaseName);
            queryForm["vchtype"] = this.FBills.realvchtype;
            queryForm["billdate"] = this.billDateEdit.Text;
            queryForm["qty"] = data.GetValue<double>("baseqty", 0);
            var action = new FactGoodsAction();
            action.PageParams = queryForm;
            action.Form.ShowModal();
            action.OnSelected += (result) =>
            {
                // The picker's result value is the list of chosen batches.
                var selectedGoodses = (HashObjectList)result.Value;
                // When one batch is picked, it is written into the current line: warehouse (only
                // with a warehouse column), custom fields (only for columns that exist), position,
                // batch number and production date.
                if (selectedGoodses.Count == 1)
                {
                    if (BillFunction.CheckKtypeColExists(AGrid))
                    {
                        data["ktypeid"] = selectedGoodses[0].GetValue<string>("ktypeid");
                        data["kusercode"] = selectedGoodses[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = selectedGoodses[0].GetValue<string>("ktypeid_kfullname");
                        data["manageposition"] = selectedGoodses[0].GetValue<int>("manageposition");
                    }
                    // A custom field is written only when the grid maps a column for it, shown by
                    // a non-empty database name.
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CustomField1].szDataBaseName))
                    {
                        data["ftypeid"] = selectedGoodses[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = selectedGoodses[0].GetValue<string>("ftypeid_ffullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CustomField2].szDataBaseName))
                    {
                        data["stypeid"] = selectedGoodses[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = selectedGoodses[0].GetValue<string>("stypeid_sfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Custom3].szDataBaseName))
                        data["c3typeid"] = selectedGoodses[0].GetValue<string>("c3typeid");
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Custom4].szDataBaseName))
                        data["c4typeid"] = selectedGoodses[0].GetValue<string>("c4typeid");
                    data["position"] = selectedGoodses[0].GetValue<string>("position");
                    data["psusercode"] = selectedGoodses[0].GetValue<string>("psusercode");
                    data["psfullname"] = selectedGoodses[0].GetValue<string>("psfullname");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName] = selectedGoodses[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName] = selectedGoodses[0].GetValue<string>("prodate");
                    // The production-date dependent fields are set right after the batch and the
                    // date are written.
                    this.SetProduceDate(AGrid, data);
                    // inputqty counts only when its absolute value is above 1e-5. An inputqty of 0
                    // keeps the line's current base quantity.
                    if (Math.Abs(selectedGoodses[0].GetValue<double>("inputqty")) > 1e-5) data[AGrid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName] = selectedGoodses[0].GetValue<double>("inputqty");
                    // The row is saved to the grid before the quantity recalculation, so the
                    // recalculation sees the new batch data.
                    AGrid.ModifySelectedRowData(data);
                    // The clone taken after the change is passed as the old data to
                    // GridBaseQtyColumnChange.
                    var cloneData = data.Clone();
                    var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName);
                    var e1 = new ColumnChangeEventArgs(data, ARow, column, data.GetValue<double>(column.DataField), cloneData.GetValue<double>(column.DataField));
                    // The base quantity change runs with row index -1 for the selected line.
                    // Formulas for batch and production date always run; the base quantity formula
                    // runs only when an input quantity was given.
                    BillCalc.GridBaseQtyColumnChange(column, e1, -1, true, cloneData);
                    if (Math.Abs(selectedGoodses[0].GetValue<double>("inputqty")) > 1e-5) this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName, AGrid.SelectedRowIndex);
                    this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName, AGrid.SelectedRowIndex);
                    this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName, AGrid.SelectedRowIndex);
                }
                else
                {
                    // For several picked batches, each one is merged into a line with the same
                    // goods, warehouse, four custom fields, position, batch number and production
                    // date. A blank warehouse on a line counts as the header warehouse.
                    for (int i = 0; i < selectedGoodses.Count; i++)
                    {
                        // Becomes true when the batch matched an existing line and that line was
                        // updated, so no new line is needed for it.
                        bool needAppend = false;
                        // The clone is taken before any changes, so inserted lines start from the
                        // selected line's original values.
                        var newRowData = data.Clone();
                        newRowData["dlyorder"] = 0;
                        var blockNo = selectedGoodses[i];
                        TBillBlockNoInfo blockInfo = new TBillBlockNoInfo();
                        blockInfo.PtypeId = blockNo.GetValue<string>("ptypeid", "");
                        blockInfo.KtypeId = blockNo.GetValue<string>("ktypeid", "");
                        blockInfo.UserDefined01 = blockNo.GetValue<string>("ftypeid", "");
                        blockInfo.UserDefined02 = blockNo.GetValue<string>("stypeid", "");
                        blockInfo.UserDefined03 = blockNo.GetValue<string>("c3typeid", "");
                        blockInfo.UserDefined04 = blockNo.GetValue<string>("c4typeid", "");
                        blockInfo.Position = blockNo.GetValue<string>("position", "");
                        // Looks for an existing line holding exactly this batch, and stops at the
                        // first match.
                        for (int j = 0; j <= AGrid.RecordCount - 1; j++)
                        {
                            IHashObject rowData = AGrid.GetRowData(j);
                            if (rowData == null) continue;
                            string ptypeid = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.PTypeID].szDataBaseName, "");
                            string ktypeid1 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.KTypeID].szDataBaseName, "");
                            if (string.IsNullOrEmpty(ktypeid1))
                                ktypeid1 = Form.edtKType.Value.ToString();
                            string blockno = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName, "");
                            string prodate1 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName, "");
                            string custom1 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.CustomField1].szDataBaseName, "");
                            string custom2 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.CustomField2].szDataBaseName, "");
                            string custom3 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.Custom3].szDataBaseName, "");
                            string custom4 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.Custom4].szDataBaseName, "");
                            string positionid = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.PositionSelectorTypeId].szDataBaseName, "");
                            // Production dates are compared after a missing line date is turned
                            // into "".
                            if (blockInfo.PtypeId.Equals(ptypeid) &&
                                blockInfo.KtypeId.Equals(ktypeid1) && blockInfo.UserDefined01.Equals(custom1) &&
                                blockInfo.UserDefined02.Equals(custom2) &&
                                blockInfo.UserDefined03.Equals(custom3) &&
                                blockInfo.UserDefined04.Equals(custom4) &&
                                blockInfo.Position.Equals(positionid) && blockNo.GetValue<string>("blockno").Equals(blockno) && blockNo.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(prodate1) ? "" : prodate1))
                            {
                                // The clone is taken before inputqty is applied, so it keeps the
                                // line's previous base quantity as the old value.
                                var cloneData = rowData.Clone();
                                // A matching line gets that batch's inputqty, with the same 1e-5
                                // rule, and is recalculated in place.
                                if (Math.Abs(blockNo.GetValue<double>("inputqty")) > 1e-5) rowData[AGrid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName] = blockNo.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(j, rowData, true);
                                var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName);
                                var e1 = new ColumnChangeEventArgs(rowData, j, column, rowData.GetValue<double>(column.DataField), cloneData.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange(column, e1, j, true, cloneData);
                                if (Math.Abs(blockNo.GetValue<double>("inputqty")) > 1e-5) this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName, j);
                                needAppend = true;
                                // If the matched line is the selected one, it is treated as
                                // refreshed, so a later unmatched batch is inserted rather than
                                // overwriting it.
                                if (j == selectRow) hasRefreshSelectRow = true;
                                break;
                            }
                        }

                        // For unmatched batches, the first fills the selected row and the others
                        // are inserted below it. Example: three unmatched batches with row 2
                        // selected fill row 2, then insert rows 3 and 4.
                        if (!needAppend)
                        {
                            //判断当前行是否被刷新过.如果已刷新过这行不刷新
                            if (!hasRefreshSelectRow)
                            {
                                var rowData = AGrid.GetRowData(selectRow);
                                rowData[AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName] = blockNo.GetValue<string>("blockno");
                                rowData[AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName] = blockNo.GetValue<string>("prodate");
                                this.SetProduceDate(AGrid, rowData);
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    rowData["ktypeid"] = blockNo.GetValue<string>("ktypeid");
                                    rowData["kusercode"] = blockNo.GetValue<string>("ktypeid_kusercode");
                                    rowData["kfullname"] = blockNo.GetValue<string>("ktypeid_kfullname");
                                    rowData["manageposition"] = blockNo.GetValue<int>("manageposition");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CustomField1].szDataBaseName))
                                {
                                    rowData["ftypeid"] = blockNo.GetValue<string>("ftypeid");
                                    rowData["ct1fullname"] = blockNo.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CustomField2].szDataBaseName))
                                {
                                    rowData["stypeid"] = blockNo.GetValue<string>("stypeid");
                                    rowData["ct2fullname"] = blockNo.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Custom3].szDataBaseName))
                                    rowData["c3typeid"] = blockNo.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Custom4].szDataBaseName))
                                    rowData["c4typeid"] = blockNo.GetValue<string>("c4typeid");
                                rowData["position"] = blockNo.GetValue<string>("position");
                                rowData["psusercode"] = blockNo.GetValue<string>("psusercode");
                                rowData["psfullname"] = blockNo.GetValue<string>("psfullname");
                                // Cloned after the batch fields are set but before inputqty, so
                                // only the quantity differs between old and new.
                                var cloneData = rowData.Clone();
                                if (Math.Abs(blockNo.GetValue<double>("inputqty")) > 1e-5) rowData[AGrid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName] = blockNo.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(selectRow, rowData, true);
                                var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName);
                                var e1 = new ColumnChangeEventArgs(rowData, selectRow, column, rowData.GetValue<double>(column.DataField), cloneData.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange(column, e1, selectRow, true, cloneData);
                                if (Math.Abs(blockNo.GetValue<double>("inputqty")) > 1e-5) this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName, selectRow);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName, selectRow);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName, selectRow);
                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                //刷新缓存
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    newRowData["ktypeid"] = blockNo.GetValue<string>("ktypeid");
                                    newRowData["kusercode"] = blockNo.GetValue<string>("ktypeid_kusercode");
                                    newRowData["kfullname"] = blockNo.GetValue<string>("ktypeid_kfullname");
                                    newRowData["manageposition"] = blockNo.GetValue<int>("manageposition");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CustomField1].szDataBaseName))
                                {
                                    newRowData["ftypeid"] = blockNo.GetValue<string>("ftypeid");
                                    newRowData["ct1fullname"] = blockNo.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CustomField2].szDataBaseName))
                                {
                                    newRowData["stypeid"] = blockNo.GetValue<string>("stypeid");
                                    newRowData["ct2fullname"] = blockNo.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Custom3].szDataBaseName))
                                    newRowData["c3typeid"] = blockNo.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Custom4].szDataBaseName))
                                    newRowData["c4typeid"] = blockNo.GetValue<string>("c4typeid");
                                newRowData["position"] = blockNo.GetValue<string>("position");
                                newRowData["psusercode"] = blockNo.GetValue<string>("psusercode");
                                newRowData["psfullname"] = blockNo.GetValue<string>("psfullname");
                                newRowData[AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName] = blockNo.GetValue<string>("blockno");
                                newRowData[AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName] = blockNo.GetValue<string>("prodate");
                                this.SetProduceDate(AGrid, newRowData);
                                // New lines are not drafts and get a fresh DelGUID. They are
                                // cloned from the original line, with dlyorder 0.
                                newRowData[AGrid.CMVchNumbers[TBillColumnNumField.Draft].szDataBaseName] = 0;
                                // A fresh DelGUID keeps each inserted line separate from the one
                                // it was cloned from.
                                newRowData[AGrid.CMVchNumbers[TBillColumnNumField.DelGUID].szDataBaseName] = Guid.NewGuid().ToString();
                                // AOldRow is incremented after each insert, so the next batch goes
                                // below this one. Example: selected row 2 gives new lines at rows
                                // 3, 4, 5 in pick order.
                                AGrid.InsertForceRowData(AOldRow, newRowData);
                                // The clone is taken after the insert and before inputqty, so the
                                // base quantity recalculation sees the change.
                                var cloneData = newRowData.Clone();
                                if (Math.Abs(blockNo.GetValue<double>("inputqty")) > 1e-5) newRowData[AGrid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName] = blockNo.GetValue<double>("inputqty");
                                var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName);
                                // The inserted line's index is AOldRow + 1, because the insert
                                // went in after AOldRow.
                                var e1 = new ColumnChangeEventArgs(newRowData, AOldRow + 1, column, newRowData.GetValue<double>(column.DataField), cloneData.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange(column, e1, AOldRow + 1, true, cloneData);
                                if (Math.Abs(blockNo.GetValue<double>("inputqty")) > 1e-5) this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.BaseQty].szDataBaseName, AOldRow + 1);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName, AOldRow + 1);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName, AOldRow + 1);
                                AOldRow++;
                            }
                        }
                    }
                }
                // When asked, focus moves to the next editable column after the batch column.
                if (ASelectNextCol)
                {
                    var column1 = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (column1 != null) column1.Focus();
                }
                // Any selection, even one that changed nothing, marks the bill modified.
                BillModifyState = TBillModifyState.Modify;
            };
        }

        /// <summary>
        /// Opens the unit picker only when the bill is editable, the line has goods, and it has a
        /// base unit and at least one other unit. Vchtypes in CanUseQtyZeroVchTypes skip lines
        /// whose quantity is near 0.
        /// </summary>
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            base.DoMainGridBaseUnitDblClick(sender, e);
            // Nothing happens while the bill is only being viewed.
            if (BillModifyState == TBillModifyState.Visited) return;
            var rowData = base.Form.MainGrid.SelectedRowData;
            // The line is cloned before the picker opens, so the unit recalculation gets the
            // values from before the change.
            var oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            var baseUnit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.BaseUnit].szDataBaseName, "");
            var factUnit1 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.FactUnit1].szDataBaseName, "");
            var factUnit2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.FactUnit2].szDataBaseName, "");
            // A unit change needs a base unit and at least one more unit, factUnit1 or factUnit2.
            if (baseUnit.Equals(string.Empty) || (factUnit1.Equals(string.Empty) && factUnit2.Equals(string.Empty))) return;
            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) && Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName, 0)) < 0.0000001)
                return;
            // The unit picker is opened for the line's goods id.
            var queryForm = new HashObject();
            queryForm["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            var action = new SelectUnitAction();
            action.PageParams = queryForm;
            action.Form.ShowModal();
            action.OnSelected += (result) =>
            {
                // A line without a stored unit counts as unit 1, and so does a result without one.
                var oldUnit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Unit].szDataBaseName, 1);
                var newUnit = result.GetValue<int>("unit", 1);
                // Picking the unit that is already set changes nothing.
                if (oldUnit != newUnit)
                {
                    ChangeUnit(rowData, oldData, oldUnit, newUnit, result);
                }
            };
        }

        /// <summary>
        /// A quantity below 1e-7 in absolute value is set to exactly 0 before recalculating, so
        /// tiny remainders do not carry into the new unit.
        /// </summary>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName, 0)) < 0.0000001)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName] = 0;
            }
            // The new unit is set before GridUnitColumnChange, which gets the clone taken before
            // the picker opened as its old data.
            rowData["unit"] = newUnit;
            BillCalc.GridUnitColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Unit].szDataBaseName), null, -1, true, oldData);
            // AfterChangeUnit runs on the changed row before it is written back to the selected
            // grid row.
            AfterChangeUnit(Form.MainGrid, rowData);
            Form.MainGrid.ModifySelectedRowData(rowData);
        }



        /// <summary>
        /// Builds selector parameters in place on the column's own SelectorPageParams when it has
        /// one. The line's warehouse wins over the header's when it is set.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            var data = Form.MainGrid.SelectedRowData;
            // When the column has its own parameter hash it is changed in place, so these values
            // stay on the column after the call.
            var queryForm = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            // Same goods rule as the button click, but ShowStockQty is not added here.
            if (column.DataField.Equals("pusercode") || column.DataField.Equals("pfullname"))
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    queryForm["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.NoLimit, BaseSelectOption.EndAndStop, BaseSelectOption.StopOnly };
                else
                    queryForm["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.NoLimit };
                (queryForm["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.IsRelation);
                (queryForm["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.OnlyService);
            }
            else if (column.DataField.Equals("psusercode") || column.DataField.Equals("psfullname"))
                queryForm["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.NoLimit, BaseSelectOption.EndAndStop, BaseSelectOption.StopOnly };
            else
                queryForm["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.NoLimit };
            queryForm["vchtype"] = FBills.vchtype;
            queryForm["ktypeid"] = data != null && !string.IsNullOrEmpty(data.GetValue<string>("ktypeid"))
                                        ? data.GetValue<string>("ktypeid")
                                        : Form.edtKType.Value;
            // The filter is the edit's text only when the user changed it.
            queryForm["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return queryForm;
        }

        /// <summary>
        /// 生成单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnBuildBillClick(object sender, EventArgs e)
        {
            // CheckError is called with the missing BUILD right, before any picker opens.
            UIUtils.CheckError(!PowerDetail.Detail[FuncDetailPowers.BUILD], string.Format("你没有{0}的权限，不能继续。", Form.btnBuildBill.Text));
            var queryForm = new HashObject();
            // The picker opens at the last parent id used under "VCH", or "00000" when there is
            // none.
            queryForm["ParID"] = BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId.ContainsKey("VCH") ? BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId["VCH"] : "00000";
            var action = new BillSelectorAction();
            action.PageParams = queryForm;
            action.Form.ShowModal();
            action.OnSelected += hf =>
            {
                if (hf == null) return;
                // Only the first selected entry is used: its TypeId is the target voucher type and
                // its FullName is passed to BuildBill.
                int toVchType = ((List<BaseInfo>)hf.Value)[0].TypeId.ToInt32();
                string fullName = ((List<BaseInfo>)hf.Value)[0].FullName;
                // Beyond the BUILD right on this voucher, the user needs the function right of the
                // target voucher.
                var limit = Service.GetLimit(GlobalStaticParams.GetBillFunctionNo(toVchType));
                UIUtils.CheckError(!limit, "你没有这个功能的权限,不能打开。");
                // Only purchase, overflow and other-inbound vouchers are accepted; any other type
                // reaches CheckError with the message that lists those three.
                switch (toVchType)
                {
                    case VchTypeConsts.CGD:
                    case VchTypeConsts.BYD:
                    case VchTypeConsts.QTRKD:
                        break;
                    default:
                        UIUtils.CheckError(true, "仓库入库单只能生成采购单、报溢单、其他入库单，请重新选择。");
                        break;
                }
                // The server builds the target from this voucher's code, with the bill's audit
                // setting and the target's name.
                Service.BuildBill(toVchType, FBills.vchcode, FBills.billUserAuditing, fullName, retData =>
                {
                    // The service's errMessage is always shown, whether it is empty or not.
                    MessageBox.Show(retData.GetValue<string>("errMessage"));
                });
            };
        }

        #endregion
        #region 业务处理事件

        /// <summary>
        /// vchtype is set before base.DoFormLoading, as it is in Initialize, and the grids and
        /// buttons are bound before the base loading uses them.
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            FBills.vchtype = 46;
            // The grid, serial grid, serial image buttons and previous/next menu items are handed
            // to the base before its loading code uses them.
            billMainGrid = Form.MainGrid;
            MainSerialGrid = Form.SerialGrid;
            imgBtnMainSerialNo = Form.imgBtnSerialNo;
            imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }

        /// <summary>
        /// 仓库选择后更改存货的相关信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoKTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            base.DoKTypeSelected(sender, e);
            // Every line is checked after the header warehouse changes. Lines with their own
            // warehouse follow their own flag; lines without one follow the header.
            for (int i = 0; i <= Form.MainGrid.RecordCount - 1; i++)
            {
                var rowData = Form.MainGrid.GetRowData(i);
                if (rowData == null) continue;
                if (!string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")))
                {
                    if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.IsManagePosition].szDataBaseName, 0) == 0)
                    {
                        rowData["position"] = "";
                        rowData["psusercode"] = "";
                        rowData["psfullname"] = "";
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(Form.edtKType.Text) || Form.edtKType.Tag.ToInt32() == 0)
                    {
                        rowData["position"] = "";
                        rowData["psusercode"] = "";
                        rowData["psfullname"] = "";
                    }
                }
                // Every row is written back, whether or not its position was cleared.
                Form.MainGrid.ModifyRowData(i, rowData, true);
            }
        }

        /// <summary>
        /// Same position clearing as DoKTypeSelected, run whenever edtKType's data changes.
        /// </summary>
        public override void DoDataChange(object sender, EventArgs e)
        {
            base.DoDataChange(sender, e);
            // Only changes to the header warehouse editor trigger the position check; other
            // editors just run the base handling.
            if (sender == Form.edtKType)
            {
                for (int i = 0; i <= Form.MainGrid.RecordCount - 1; i++)
                {
                    var rowData = Form.MainGrid.GetRowData(i);
                    if (rowData == null) continue;
                    if (!string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")))
                    {
                        if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.IsManagePosition].szDataBaseName, 0) == 0)
                        {
                            rowData["position"] = "";
                            rowData["psusercode"] = "";
                            rowData["psfullname"] = "";
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(Form.edtKType.Text) || Form.edtKType.Tag.ToInt32() == 0)
                        {
                            rowData["position"] = "";
                            rowData["psusercode"] = "";
                            rowData["psfullname"] = "";
                        }
                    }
                    Form.MainGrid.ModifyRowData(i, rowData, true);
                }
            }
        }

        /// <summary>
        /// A row counts as empty when it is missing or has no goods id; checkFocusColumn is not
        /// used.
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            var rowData = grid.GetRowData(nRow);
            // Only the goods id decides: a row with quantities but no goods still counts as empty.
            return rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PTypeID].szDataBaseName));
        }

        /// <summary>
        /// Vchtypes in AllNoCalcVchTypes use the calculator that does no calculation.
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // The voucher type decides which calculator handles the row; all four arguments go
            // unchanged to either one.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }

        #endregion
        #region 生成单据

        /// <summary>
        /// Builds a purchase voucher (CGD) from this voucher's data with the remaining quantities
        /// and recalculated tax amounts.
        /// </summary>
        internal void DopmiToBillBuyClick(object sender, EventArgs e)
        {
            // The build data is loaded by this voucher's code and type, and everything below runs
            // in the callback.
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, result =>
            {
                var ndxs = result.GetValue<IList>("ndxData");
                foreach (HashObject ndx in ndxs)
                {
                    // A partner for which GetBtypeIsClient returns 1 is cleared, so it is not
                    // carried over as the purchase partner.
                    if (ndx.GetValue<string>("btypeid") != string.Empty)
                    {
                        if (Service.GetBtypeIsClient(ndx.GetValue<string>("btypeid")) == 1)
                        {
                            ndx["btypeid"] = "";
                            ndx["bfullname"] = "";
                        }
                    }
                    // The header warehouse is also stored as "ndxktypeid", and the real source
                    // type and code point back to this voucher.
                    ndx["ndxktypeid"] = ndx.GetValue<string>("ktypeid");
                    // The summary gets the same source-number prefix as in AutoBuildSelf.
                    ndx["summary"] = string.Format("源单号：{0} {1}", ndx.GetValue<string>("number"), ndx.GetValue<string>("summary"));
                    ndx["realsourcevchtype"] = FBills.vchtype;
                    ndx["realsourcevchcode"] = FBills.vchcode;
                }
                var details = result.GetValue<IList>("details");
                foreach (HashObject detail in details)
                {
                    // The quantity is what is still open: qty minus what has already been carried
                    // on (GetToQty), clamped at 0. Example: 10 - 4 = 6; 10 - 12 gives 0. This is
                    // one service call per line.
                    detail["qty"] = detail.GetValue<double>("qty") - Service.GetToQty(FBills.vchtype, FBills.vchcode,
                                                         detail.GetValue<int>("dlyorder"));
                    if (detail.GetValue<double>("qty") < 0) detail["qty"] = 0;
                    // With discount set to 1 the discounted price equals the price. tax is a
                    // percentage. Example: discountprice 100 and tax 13 give taxprice 113;
                    // discounttotal 1000 gives taxtotal 130 and tax_total 1130.
                    detail["discount"] = 1;
                    detail["taxprice"] = (1 + (detail.GetValue<double>("tax") / 100)) *
                        detail.GetValue<double>("discountprice");
                    detail["taxtotal"] = detail.GetValue<double>("discounttotal") *
                            (detail.GetValue<double>("tax") / 100);
                    detail["tax_total"] = detail.GetValue<double>("discounttotal") *
                        (1 + detail.GetValue<double>("tax") / 100);
                }
                // tmpHash is the same object as result, so the header and line changes above are
                // part of what gets built.
                var tmpHash = result;
                tmpHash["sourcevchtype"] = FBills.vchtype;
                tmpHash["sourcevchcode"] = FBills.vchcode;
                tmpHash["dvchtype"] = VchTypeConsts.CGD;
                // Raises an error and builds nothing when there are no lines. The count includes
                // lines whose quantity was clamped to 0.
                UIUtils.CheckError(details.Count == 0,
                                                string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(VchTypeConsts.CGD)));
                // Hooks see the first header row and the adjusted lines before the build.
                HookObject.HookBillBuildBillDataTable(FBills.vchtype, VchTypeConsts.CGD, 0, ndxs[0] as HashObject, details);
                var buildBill = new BillInterFace();
                // The actual purchase voucher is created from the adjusted data.
                buildBill.AllBuildBill(tmpHash);
            });
        }

        /// <summary>
        /// Builds an overflow voucher (BYD) with remaining quantities clamped at 0 and discount 1.
        /// No partner check, tax change or hook is applied here.
        /// </summary>
        internal void DopmiToBillGainClick(object sender, EventArgs e)
        {
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, result =>
            {
                // The target type is set before the summaries and quantities are adjusted; all of
                // these changes go into the same result object.
                var tmpHash = result;
                tmpHash["sourcevchtype"] = FBills.vchtype;
                tmpHash["sourcevchcode"] = FBills.vchcode;
                tmpHash["dvchtype"] = VchTypeConsts.BYD;
                var ndxs = result.GetValue<IList>("ndxData");
                foreach (HashObject ndx in ndxs)
                {
                    ndx["summary"] = string.Format("源单号：{0} {1}", ndx.GetValue<string>("number"), ndx.GetValue<string>("summary"));
                }
                var details = result.GetValue<IList>("details");
                foreach (HashObject detail in details)
                {
                    // One service call per line gives the quantity already carried on. Example:
                    // qty 10 with 4 carried on gives 6; with 12 carried on it gives 0.
                    detail["qty"] = detail.GetValue<double>("qty") - Service.GetToQty(FBills.vchtype, FBills.vchcode,
                                                         detail.GetValue<int>("dlyorder"));
                    if (detail.GetValue<double>("qty") < 0) detail["qty"] = 0;
                    detail["discount"] = 1;
                }
                // CheckError is called when there are no lines at all; clamped lines still count.
                UIUtils.CheckError(details.Count == 0,
                                                string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(VchTypeConsts.BYD)));
                var buildBill = new BillInterFace();
                buildBill.AllBuildBill(tmpHash);
            });
        }

        /// <summary>
        /// Builds an other-inbound voucher (QTRKD). Quantities follow the same rule as the other
        /// builders, and the hook runs before the build.
        /// </summary>
        internal void DopmiBillInLibClick(object sender, EventArgs e)
        {
            // Same load and quantity rule as the other two builders, for the other-inbound type.
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, result =>
            {
                var tmpHash = result;
                var ndxs = result.GetValue<IList>("ndxData");
                foreach (HashObject ndx in ndxs)
                {
                    ndx["summary"] = string.Format("源单号：{0} {1}", ndx.GetValue<string>("number"), ndx.GetValue<string>("summary"));
                }
                tmpHash["sourcevchtype"] = FBills.vchtype;
                tmpHash["sourcevchcode"] = FBills.vchcode;
                tmpHash["dvchtype"] = VchTypeConsts.QTRKD;
                var details = result.GetValue<IList>("details");
                foreach (HashObject detail in details)
                {
                    detail["qty"] = detail.GetValue<double>("qty") - Service.GetToQty(FBills.vchtype, FBills.vchcode,
                                                         detail.GetValue<int>("dlyorder"));
                    if (detail.GetValue<double>("qty") < 0) detail["qty"] = 0;
                    detail["discount"] = 1;
                }
                UIUtils.CheckError(details.Count == 0,
                                                string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(VchTypeConsts.QTRKD)));
                // Hooks get the first header row and the adjusted lines before the other-inbound
                // voucher is built.
                HookObject.HookBillBuildBillDataTable(FBills.vchtype, VchTypeConsts.QTRKD, 0, ndxs[0] as HashObject, details);
                var buildBill = new BillInterFace();
                buildBill.AllBuildBill(tmpHash);
            });
        }
        #endregion

        #endregion

        #endregion

        #region 其他功能

        #region 复制单据处理

        /// <summary>
        /// Fills a new bill from copy data. Nothing is loaded when there are no detail lines, not
        /// even the header.
        /// </summary>
        protected override void LoadCopyData(IHashObject param)
        {
            base.LoadCopyData(param);
            var details = param.GetValue<IList>("details");
            if (details == null || details.Count == 0)
                return;
            //主表
            var ndx = param.GetValue<IHashObject>("ndx");
            Form.edtBType.Value = ndx.GetValue<string>("btypeid");
            Form.edtBType.Text = ndx.GetValue<string>("bfullname");
            Form.edtEType.Value = ndx.GetValue<string>("etypeid");
            Form.edtEType.Text = ndx.GetValue<string>("efullname");
            Form.edtDType.Value = ndx.GetValue<string>("dtypeid");
            Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            Form.edtKType.Value = ndx.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndx.GetValue<string>("kfullname");
            Form.edtSummary.Text = ndx.GetValue<string>("summary");
            LoadUserDefineData(ndx);
            // Counts the lines written, and picks an existing row or an append.
            var num = 0;
            // The grid is cleared before the copied lines are written.
            Form.MainGrid.Clear();
            foreach (IHashObject detail in details)
            {
                detail[FBills.BillMainFields[TBillColumnNumField.Draft].szDataBaseName] = 0;
                // An empty line comment is replaced by the source "number".
                if (detail.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.Comment].szDataBaseName).Equals(string.Empty))
                    detail[FBills.BillMainFields[TBillColumnNumField.Comment].szDataBaseName] = detail.GetValue<string>("number");
                // The copied quantity is used as it is; nothing is subtracted for amounts already
                // carried on.
                var qty = detail.GetValue<double>("qty");
                detail[FBills.BillMainFields[TBillColumnNumField.Stateflag].szDataBaseName] = 0;
                detail[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = qty;
                detail[FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName] = qty;
                // Units are reset before the line is written into the grid.
                ResetUnit(Form.MainGrid, detail);
                num += 1;
                // Lines go into existing rows while num is below RowCount - 1 and are appended
                // after that. num is incremented before it is used.
                if (num < Form.MainGrid.RowCount - 1)
                    Form.MainGrid.ModifyRowData(num, detail, true);
                else
                    Form.MainGrid.AppendRowData(detail); //主要用于批处理时一次加入多行
            }
            // Copied serial numbers replace FBillSerialNo as a whole.
            if (param.ContainsKey("serialno"))
                FBillSerialNo = param.GetValue<Dictionary<String, List<TBillSerialNo>>>("serialno");
        }

        /// <summary>
        /// Packs the header and lines for copying into another voucher type. For CGD, a partner for
        /// which GetBtypeIsClient returns 1 is cleared.
        /// </summary>
        protected override IHashObject PackageCopyData(int vchtype)
        {
            // The base package is extended with "ndx", "details" and "serialno".
            var result = base.PackageCopyData(vchtype);
            var ndx = new HashObject();
            // The header is read from the editors on screen, so unsaved edits are part of the
            // copy.
            ndx["date"] = this.billDateEdit.Text;
            ndx["summary"] = this.Form.edtSummary.Text;
            ndx["btypeid"] = Form.edtBType.Value;
            ndx["bfullname"] = Form.edtBType.Text;
            // Only a copy into a purchase voucher checks the partner.
            if (vchtype == VchTypeConsts.CGD)
            {
                if (ndx.GetValue<string>("btypeid") != string.Empty)
                {
                    if (Service.GetBtypeIsClient(ndx.GetValue<string>("btypeid")) == 1)
                    {
                        ndx["btypeid"] = "";
                        ndx["bfullname"] = "";
                    }
                }
            }
            ndx["etypeid"] = Form.edtEType.Value;
            ndx["efullname"] = Form.edtEType.Text;
            ndx["ktypeid"] = Form.edtKType.Value;
            ndx["kfullname"] = Form.edtKType.Text;
            ndx["dtypeid"] = Form.edtDType.Value;
            ndx["dfullname"] = Form.edtDType.Text;
            // All sixteen user-defined header texts travel with the copy.
            ndx["userdefined01"] = Form.edtUserDefined01.Text;
            ndx["userdefined02"] = Form.edtUserDefined02.Text;
            ndx["userdefined03"] = Form.edtUserDefined03.Text;
            ndx["userdefined04"] = Form.edtUserDefined04.Text;
            ndx["userdefined05"] = Form.edtUserDefined05.Text;
            ndx["userdefined06"] = Form.edtUserDefined06.Text;
            ndx["userdefined07"] = Form.edtUserDefined07.Text;
            ndx["userdefined08"] = Form.edtUserDefined08.Text;
            ndx["userdefined09"] = Form.edtUserDefined09.Text;
            ndx["userdefined10"] = Form.edtUserDefined10.Text;
            ndx["userdefined11"] = Form.edtUserDefined11.Text;
            ndx["userdefined12"] = Form.edtUserDefined12.Text;
            ndx["userdefined13"] = Form.edtUserDefined13.Text;
            ndx["userdefined14"] = Form.edtUserDefined14.Text;
            ndx["userdefined15"] = Form.edtUserDefined15.Text;
            ndx["userdefined16"] = Form.edtUserDefined16.Text;
            // edtMType's id and name are copied too, and "vchtype" records this voucher as the
            // copy's origin.
            ndx["mtypeid"] = Form.edtMType.Value;
            ndx["mfullname"] = Form.edtMType.Text;
            ndx["vchtype"] = FBills.vchtype;
            result["ndx"] = ndx;
            var details = new List<IHashObject>();
            // Checked once, so that every line gets the header warehouse when the grid has no
            // warehouse column.
            Boolean ktypeColExists = BillFunction.CheckKtypeColExists(Form.MainGrid);
            // The grid's saved data gives the lines, and each is cloned so the grid rows are not
            // changed.
            var detailsData = Form.MainGrid.SaveData();

            foreach (IHashObject detail in detailsData)
            {
                var loadDetail = detail.Clone();
                // The entry with an empty key is removed from each cloned line.
                loadDetail.Remove("");
                // The copied quantity is the rounded base quantity.
                loadDetail["qty"] = Func.ToQty(loadDetail.GetValue<double>("baseqty"));
                // Without a warehouse column, each line is given the header warehouse.
                if (!ktypeColExists)
                {
                    loadDetail["ktypeid"] = Form.edtKType.Value;
                    loadDetail["kfullname"] = Form.edtKType.Text;
                }
                // Source links and dlyorder are reset to 0, so the copy is not tied to this
                // voucher's lines.
                loadDetail["sourcevchcode"] = 0;
                loadDetail["sourcevchtype"] = 0;
                loadDetail["sourcedlyorder"] = 0;
                loadDetail["dlyorder"] = 0;
                details.Add(loadDetail);
            }
            result["details"] = details;
            // The serial numbers go with the copy as a clone, which LoadCopyData puts in place of
            // FBillSerialNo.
            result["serialno"] = GetSerialNoClone(); //序列号
            return result;
        }


        #endregion

        /// <summary>
        /// Same checks as DobtnBuildBillClick, with the target types written as numbers.
        /// </summary>
        private void DoBuildBillSelected(HiddenField hf)
        {
            if (hf == null) return;
            // Only the first selected entry is used, for both the target type and the name passed
            // to BuildBill.
            int toVchType = ((List<BaseInfo>)hf.Value)[0].TypeId.ToInt32();
            string fullName = ((List<BaseInfo>)hf.Value)[0].FullName;
            var limit = Service.GetLimit(GlobalStaticParams.GetBillFunctionNo(toVchType));
            UIUtils.CheckError(!limit, "你没有这个功能的权限,不能打开。");
            switch (toVchType)
            {
                case 14:
                case 34:
                case 140:
                    break;
                default:
                    UIUtils.CheckError(true, "仓库入库单只能生成采购单、报溢单、其他入库单，请重新选择。");
                    break;
            }
            // The server's errMessage is shown whatever it contains.
            Service.BuildBill(toVchType, FBills.vchcode, FBills.billUserAuditing, fullName, retData =>
            {
                MessageBox.Show(retData.GetValue<string>("errMessage"));
            });
        }
        #endregion
    }
}
