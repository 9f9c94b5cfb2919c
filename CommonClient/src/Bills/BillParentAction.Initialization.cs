/*
 * Prepares a bill form when it opens and wires its grids, buttons and keys. Initialize reads the
 * page parameters into the shared FBills object, runs a fixed chain of setup steps, attaches event
 * handlers to whichever grids exist, and ends by building one formula object per named grid and
 * hooking the form's Loaded and KeyDown events. Later steps read what earlier ones stored: the
 * open type, the real bill type and the title controls' visibility, so the order in Initialize
 * matters. AutoCopySelf reopens the current bill as a new one by switching the open type to
 * AddOpen and posting a LoadCopyData call to the dispatcher.
 */
using System;
using System.Linq;
using Galbenia.Windows.Controls;
using CommonServer.Bills.Proxy;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills.BillSelector;
using CommonServer.Bills;
using System.Windows.Input;
using ClientCommonLibrary.Bills.BillsFill;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Formula;
using System.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Carpa.Collections;

namespace CommonClient.Bills
{
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm, IPrintReportInterceptor, IPrintReportCheckRight, ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
        where TForm : Form where TService : BillParentServiceProxy
    {
        /// <summary>
        /// Later steps read fields filled in earlier ones, so reordering these calls can leave
        /// FBills or the title controls half set up when they are used.
        /// </summary>
        public override void Initialize()
        {
            // Runs first so the base page setup is done before any bill-specific state is read or
            // changed.
            base.Initialize();

            SetFormBackground();

            // A missing or zero "realvchtype" falls back to FBills.vchtype: with no parameter
            // passed and vchtype 11, realvchtype becomes 11. IniSetControl and the image-button
            // panel read this value, so it must be final before they run.
            FBills.realvchtype = PageParams.GetValue<int>("realvchtype", 0);

            if (FBills.realvchtype == 0) FBills.realvchtype = FBills.vchtype;

            FBills.vchcode = PageParams.GetValue<int>("vchcode");

            FBills.openType = PageParams.GetValue<TBillOpenType>("BillOpenType");

            // The detail-limit string defaults to "" when the page passes none, and
            // CommonFunc.GetDetailLimit turns it into powerDetail.
            powerDetail = CommonFunc.GetDetailLimit(PageParams.GetValue<string>("powerdetail", ""));
            
            // GetBillConfig runs before SetBillConfig, and IniSetControl runs after realvchtype is
            // final, because it copies that value into every selector on the form.
            IniData();

            IniSetControl();

            GetBillConfig();

            SetBillConfig();

            SetGridPropMenu();

            SetBillTitle();

            SetAuditorMaxWidth();

            SetPopInfoConfig();

            GetPopTipProcName();

            // The MType slot is filled by IniSetControl from a control named "edtMType"; when no
            // such control is found, Controls is null and the tab-stop change is skipped.
            if (FBills.BillTitles[TBillTitleProperty.BtpMtypeID].Controls != null)
            {
                (FBills.BillTitles[TBillTitleProperty.BtpMtypeID].Controls as XWSelectorEdit).IsTabStop = false;
            }

            //BatchType同openType==2时一致
            if (FBills.openType == TBillOpenType.BatchOpen || FBills.openType == TBillOpenType.BatchModify)
                FBills.batchType = PageParams.GetValue<TBillBatch>("batchType");

            // A batch open always starts as a draft, while a modify open is a draft only when the
            // page passes "isdraft" as true; every other open type keeps the current billState.
            if (FBills.openType == TBillOpenType.BatchOpen)
                billState = TBillState.BillDraft;

            if (FBills.openType == TBillOpenType.ModifyOpen && PageParams.GetValue<bool>("isdraft"))
                billState = TBillState.BillDraft;

            //录入,复制,草稿,修改
            if (FBills.openType == TBillOpenType.AddOpen || FBills.openType == TBillOpenType.CopyOpen
                || FBills.openType == TBillOpenType.DraftOpen || FBills.openType == TBillOpenType.ModifyOpen)
            {
                // Only add, copy, draft and modify opens get a fresh date and number; batch opens
                // keep the values they already have.
                SetBillDate();

                SetBillNumber();
            }

            #region Grid
            // The main and other grids are each optional on a form, so handlers are attached only
            // to the grids that exist; both grids get the same set of handlers.
            if (billMainGrid != null)
            {
                billMainGrid.SummaryLoaded += new EventHandler(DoMainGridSummaryLoaded);
                billMainGrid.AfterDataBind += new EventHandler(DoMainGridAfterDataBind);
                billMainGrid.CMCellRending += new EventHandler<DataGridCellRenderingEventArgs>(MainGridCellRendering);
                billMainGrid.CellHint += new EventHandler<DataGridCellHintEventArgs>(MainGridHintClick);
                billMainGrid.SelectionChanged += new EventHandler(DoMainGridSelectionChanged);
                billMainGrid.KeyDown += new KeyEventHandler(MainGridKeyDown);
                // Sorting is done on the client and cell merging is off; product images print only
                // when the bill type is in the grid's configured list and CheckSysCon(162) returns
                // true.
                billMainGrid.IsClientSort = true;
                billMainGrid.CMAllowMerge = false;

                //**2013-03-08 单据表格打印图片
                billMainGrid.CMPrintImage = BillBasicConfig.AllMainGridPrintPtypeImageVchtypes.Contains(FBills.vchtype)
                                                                && GlobalStaticParams.CheckSysCon(162);
            }
            // Mirrors the main-grid setup, but the print-image check uses the other grid's own
            // list of bill types.
            if (billOtherGrid != null)
            {
                billOtherGrid.SummaryLoaded += new EventHandler(DoOtherGridSummaryLoaded);
                billOtherGrid.AfterDataBind += new EventHandler(DoOtherGridAfterDataBind);
                billOtherGrid.CMCellRending += new EventHandler<DataGridCellRenderingEventArgs>(OtherGridCellRendering);
                billOtherGrid.CellHint += new EventHandler<DataGridCellHintEventArgs>(OtherGridHintClick);
                billOtherGrid.SelectionChanged += new EventHandler(DoOtherGridSelectionChanged);
                billOtherGrid.KeyDown += new KeyEventHandler(OtherGridKeyDown);
                billOtherGrid.IsClientSort = true;
                billOtherGrid.CMAllowMerge = false;

                //**2013-03-08 单据表格打印图片
                billOtherGrid.CMPrintImage = BillBasicConfig.AllOtherGridPrintPtypeImageVchtyhpes.Contains(FBills.vchtype)
                                                                && GlobalStaticParams.CheckSysCon(162);
            }

            #endregion
            // Built here, after FBills has its type, code, open type and configuration, because
            // the BillFill constructor receives FBills.
            billFill = new BillFill(FBills);

            SetBillClass();

            // The auditing flag is kept both on FBills and in billUseAuditing, and it also decides
            // whether the auditor label is shown.
            FBills.billUserAuditing = GetBillUseAuditing();
            billUseAuditing = FBills.billUserAuditing;
            lbAuditor.IsVisible = FBills.billUserAuditing;

            // Every batchType other than NormalOpenBill marks the auditor as batch. batchType is
            // read from the page only for BatchOpen and BatchModify, so other open types keep
            // whatever value it already held.
            FBillAuditer.IsBatch = FBills.batchType == TBillBatch.NormalOpenBill ? false : true;

            // Checker messages become modeless only for non-batch opens; batch opens leave
            // ShowMsgModaless unchanged.
            if (FBills.openType != TBillOpenType.BatchOpen && FBills.openType != TBillOpenType.BatchModify)
                FBillChecker.ShowMsgModaless = true;

            SetUserDefinedControl();

            //** 图片按钮的初始化
            SetEditorsToFlat();

            // InternalSetImageButton decides which buttons to show from the title controls'
            // IsVisible values, so it runs after the configuration steps above have set them.
            InitGridSize();
            InternalSetImageButton();

            SetSerialGrid();
            SetOperationMenu();
            // Runs after the grids are configured; it rebuilds the formula objects from scratch.
            CreateGridFormulaClass();
            // Stays last so the Loaded and KeyDown handlers are attached only after the form's
            // controls and grids are set up.
            Form.Loaded += new EventHandler(SetBillNumberColumnTextAndCursor);
            Form.KeyDown += new KeyEventHandler(Form_KeyDown);
        }

        /// <summary>
        /// Registers all three grids with one formula object, so the formulas of any one grid can
        /// refer to the others. Grids that do not exist are passed as they are.
        /// </summary>
        private void AddAllCalcGrid(GridFormulaClass gridFormulaClass)
        {
            gridFormulaClass.AddAllCalcGrid(billMainGrid);
            gridFormulaClass.AddAllCalcGrid(billOtherGrid);
            gridFormulaClass.AddAllCalcGrid(billProcessGrid);
        }

        /// <summary>
        /// Clearing first lets this run again without stale entries. Each grid that exists and has
        /// a non-empty Name gets its own GridFormulaClass, stored under that name and then linked
        /// to all three grids.
        /// </summary>
        private void CreateGridFormulaClass()
        {
            FGridFormulaClassDic.Clear();

            if (billMainGrid != null && !string.IsNullOrEmpty(billMainGrid.Name))
            {
                GridFormulaClass gfc = new GridFormulaClass(FBills.vchtype, billTypeMode, billMainGrid);

                FGridFormulaClassDic.Add(billMainGrid.Name, gfc);

                AddAllCalcGrid(gfc);
            }

            if (billOtherGrid != null && !string.IsNullOrEmpty(billOtherGrid.Name))
            {
                GridFormulaClass gfc = new GridFormulaClass(FBills.vchtype, billTypeMode, billOtherGrid);

                FGridFormulaClassDic.Add(billOtherGrid.Name, gfc);

                AddAllCalcGrid(gfc);
            }

            if (billProcessGrid != null && !string.IsNullOrEmpty(billProcessGrid.Name))
            {
                GridFormulaClass gfc = new GridFormulaClass(FBills.vchtype, billTypeMode, billProcessGrid);

                FGridFormulaClassDic.Add(billProcessGrid.Name, gfc);

                AddAllCalcGrid(gfc);
            }
        }

        /// <summary>
        /// PlatformKeyCode 187 is the Windows virtual key for "=" / "+", so this reacts to Ctrl +
        /// =. It is ignored while the bill is being modified.
        /// </summary>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            #region"生成铺货加工批次快捷键（Ctrl + =）"

            if (e.PlatformKeyCode == 187 && Keyboard.Modifiers == ModifierKeys.Control
                && BillModifyState != TBillModifyState.Modifying)
            {
                // Returns unless the bill type is one of the seven listed, the main grid's
                // DisInDate column maps to a database field, the grid is not in edit mode and a
                // row is selected. Only then does it call AutoSetBlockNo for that row.
                if (!(FBills.vchtype.In(151, 11, 6, 25, 141, 9, 16))) return;
                if (string.IsNullOrEmpty(billMainGrid.CMVchNumbers[TBillColumnNumField.DisInDate].szDataBaseName)) return;
    
                if (billMainGrid.EditingMode) return;

                if (billMainGrid.SelectedRowIndex >= 0)
                    AutoSetBlockNo(billMainGrid, billMainGrid.SelectedRowIndex, true);
            }
            #endregion
        }

        #region 用户自定义头部缩小成一个块控件
        /// <summary>
        /// 设置用户自定义控件（单据标题属性），并初始化为块控件
        /// </summary>
        private void SetUserDefinedControl()
        {
            // len counts only visible user-defined fields. Whenever len % 3 == 1 (at 1, 4, 7 …) a
            // new HBlock row is started, so five visible fields give one row of three and one row
            // of two.
            int len = 0;
            userDefinedBlock.HAlign = System.Windows.HorizontalAlignment.Stretch;
            userDefinedBlock.Items.Clear();
            TBillTitleProperty Englishproperty;
            HBlock hblock = null;
            HPanel editPanel = null;

            // Builds the names BtpUserDefined01 through BtpUserDefined16, since {0:00} pads the
            // number to two digits.
            for (int i = 1; i <= 16; i++)
            {
                Englishproperty = StringToBillTitleProperty(string.Format("BtpUserDefined{0:00}", i));

                // Hidden fields are skipped and do not count toward len, so they leave no gaps in
                // the rows.
                if (!FBills.BillTitles[Englishproperty].Controls.IsVisible) continue;

                len++;
                if (len % 3 == 1)
                {
                    hblock = new HBlock();
                    hblock.HAlign = System.Windows.HorizontalAlignment.Stretch;
                    editPanel = new HPanel();
                    hblock.Items.Add(editPanel);
                    userDefinedBlock.Items.Add(hblock);
                }
                
                // The control is detached from its current parent before it is added to the row,
                // so it is never attached to two containers at once.
                ClearControlParent(FBills.BillTitles[Englishproperty].Controls);

                editPanel.Items.Add(FBills.BillTitles[Englishproperty].Controls);
            }

            // Ends up holding the last row created, or null when no user-defined field is visible.
            userDefinedPanel = hblock;
        }

        /// <summary>
        /// 字符串转换为单据标题属性 TBillTitleProperty
        /// </summary>
        /// <param name="value">字符串</param>
        /// <returns>单据标题属性TBillTitleProperty</returns>
        private TBillTitleProperty StringToBillTitleProperty(string value)
        {
            // BtpSeriesNo is returned for null or empty input. For a string that does not parse,
            // TryParse sets the out value to the enum's zero value. The parse ignores case.
            TBillTitleProperty billTitleProperty = TBillTitleProperty.BtpSeriesNo;
            if (!string.IsNullOrEmpty(value))
                Enum.TryParse<TBillTitleProperty>(value, true, out billTitleProperty);
            return billTitleProperty;
        }
        #endregion


        #region 自动打开自己

        /// <summary>
        /// 自动显示自己
        /// </summary>
        protected void AutoCopySelf()
        {
            // Only the AutoCopyOpen mode acts. Switching to AddOpen first means a second call does
            // nothing and the copy is treated as a new bill. BeginInvoke defers loading until the
            // dispatcher finishes its current work.
            if (FBills.openType == TBillOpenType.AutoCopyOpen)
            {
                FBills.openType = TBillOpenType.AddOpen;

                Form.Dispatcher.BeginInvoke(delegate()
                {
                    TPageParams globaldata = new TPageParams { };

                    // Passes the source bill's id and date, its type, a clone of its title entity,
                    // and the bill location. The order list comes from
                    // FBillCore.QueryMultiBillOrders when CvchRedWords is "2", and from
                    // MultiSelectionOrders otherwise.
                    globaldata.Add("copyvchcode", FBills.HBillMain.GetValue<int>("id"));
                    globaldata.Add("copyorders", FBillMain.CvchRedWords == "2"
                                                                    ? FBillCore.QueryMultiBillOrders
                                                                    : MultiSelectionOrders);
                    globaldata.Add("copyvchtype", FBills.vchtype);
                    globaldata.Add("copyvchdate", FBills.HBillMain.GetValue<string>("vchdate"));
                    globaldata.Add("copytitle", new HashObject(FBills.HBillTitle.CloneEntity()));
                    globaldata.Add("billlocal", FBillClass.BillLocal);
                    

                    // The base LoadCopyData does nothing, so a bill type loads copy data only if
                    // it overrides that method.
                    LoadCopyData(globaldata);
                });
            }
        }

        /// <summary>
        /// 载入复制的数据
        /// </summary>
        /// <param name="param">参数</param>
        protected virtual void LoadCopyData(IHashObject param)
        {

        }

        /// <summary>
        /// 载入用户自定义数据（主要的是表头数据的用户自定义数据）
        /// </summary>
        /// <param name="data">表头数据</param>
        protected void LoadUserDefineData(IHashObject data)
        {
            //用户自定义数据加载
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined01].Controls as SelectorEdit).Text = data.GetValue<string>("userdefined01");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined02].Controls as SelectorEdit).Text = data.GetValue<string>("userdefined02");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined03].Controls as SelectorEdit).Text = data.GetValue<string>("userdefined03");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined04].Controls as SelectorEdit).Text = data.GetValue<string>("userdefined04");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined05].Controls as SelectorEdit).Text = data.GetValue<string>("userdefined05");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined06].Controls as SelectorEdit).Text = data.GetValue<string>("userdefined06");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined07].Controls as SelectorEdit).Text = data.GetValue<string>("userdefined07");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined08].Controls as SelectorEdit).Text = data.GetValue<string>("userdefined08");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined09].Controls as SelectorEdit).Text = data.GetValue<string>("userdefined09");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined10].Controls as SelectorEdit).Text = data.GetValue<string>("userdefined10");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined11].Controls as DateEdit).Value = data.GetValue<string>("userdefined11");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined12].Controls as DateEdit).Value = data.GetValue<string>("userdefined12");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined13].Controls as DateEdit).Value = data.GetValue<string>("userdefined13");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined14].Controls as NumberEdit).Value = data.GetValue<string>("userdefined14");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined15].Controls as NumberEdit).Value = data.GetValue<string>("userdefined15");
            (FBills.BillTitles[TBillTitleProperty.BtpUserDefined16].Controls as NumberEdit).Value = data.GetValue<string>("userdefined16");

            (FBills.BillTitles[TBillTitleProperty.BtpMtypeID].Controls as SelectorEdit).Value = data.GetValue<string>("mtypeid");
            (FBills.BillTitles[TBillTitleProperty.BtpMtypeID].Controls as SelectorEdit).Text = data.GetValue<string>("mfullname");

            // When the data has an MType id but no name, the name is looked up in the local
            // "mtype" base info by that id and overwrites the empty text set just above.
            if (!string.IsNullOrEmpty(data.GetValue<string>("mtypeid"))
                 && string.IsNullOrEmpty(data.GetValue<string>("mfullname")))
                (FBills.BillTitles[TBillTitleProperty.BtpMtypeID].Controls as SelectorEdit).Text = LocalBaseInfo.GetBasicLocalValueByString("mtype","mfullname",data.GetValue<string>("mtypeid"));
        }
        #endregion

        #region 图片按钮的创建

        /// <summary>
        /// Sets the image, hover image, click handler and hint for each button, then rebuilds the
        /// top panel from scratch. The order of the Add calls is the order of the buttons on
        /// screen. The QR code button gets only an image and a popup position, with no hover image
        /// or click handler.
        /// </summary>
        private void InternalSetImageButton()
        {
            //辅助工具列
            //** 2012-05-31 修改按钮图片（方便直观）

            //当前库存
            imgBtnGoodsView.Image = "/ClientCommonLibrary;component/Images/BillImage/View.png";
            // Each hover image is the same file as the normal image, so these buttons do not
            // change look on hover.
            imgBtnGoodsView.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/View.png";

            //消息
            imgBtnMessage.Image = "/ClientCommonLibrary;component/Images/BillImage/Message.png";
            imgBtnMessage.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/Message.png";

            //附件
            imgBtnAttach.Image = "/ClientCommonLibrary;component/Images/BillImage/Attach.png";
            imgBtnAttach.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/Attach.png";

            //单据定位按钮 
            imgBtnFirst.Image = "/ClientCommonLibrary;component/Images/BillImage/First.png";
            imgBtnFirst.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/First.png";

            imgBtnPrev.Image = "/ClientCommonLibrary;component/Images/BillImage/Prev.png";
            imgBtnPrev.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/Prev.png";

            imgBtnNext.Image = "/ClientCommonLibrary;component/Images/BillImage/Next.png";
            imgBtnNext.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/Next.png";

            imgBtnLast.Image = "/ClientCommonLibrary;component/Images/BillImage/Last.png";
            imgBtnLast.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/Last.png";


            //** 2013-09-29 增加二维码（放到合辑信息的左侧上方）
            imgBtnQRcode.Image = "/ClientCommonLibrary;component/Images/logonqrcode.png";

            //帮助
            imgBtnHelp.Image = "/ClientCommonLibrary;component/Images/BillImage/Help.png";
            imgBtnHelp.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/Help.png";

            //Btype
            imgBtnBtype.Image = "/ClientCommonLibrary;component/Images/BillImage/Btype.png";
            imgBtnBtype.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/Btype.png";

            //Etype
            imgBtnEtype.Image = "/ClientCommonLibrary;component/Images/BillImage/Etype.png";
            imgBtnEtype.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/Etype.png";

            //Dtype
            imgBtnDtype.Image = "/ClientCommonLibrary;component/Images/BillImage/Dtype.png";
            imgBtnDtype.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/Dtype.png";

            //Ktype
            imgBtnKtype.Image = "/ClientCommonLibrary;component/Images/BillImage/Ktype.png";
            imgBtnKtype.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/Ktype.png";

            //单据查找
            imgBtnBillQuery.Image = "/ClientCommonLibrary;component/Images/BillImage/BillQuery.png";
            imgBtnBillQuery.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/BillQuery.png";

            imgBtnGoodsView.Click += new EventHandler(DoCurrGoodsStockMenuClick);
            imgBtnMessage.Click += new EventHandler(DobtnSendMsgClick);
            imgBtnAttach.Click += new EventHandler(DobtnSetAccessoryClick);
            imgBtnFirst.Click += new EventHandler(DobtnFirstClick);
            imgBtnPrev.Click += new EventHandler(DobtnPrevClick);
            imgBtnNext.Click += new EventHandler(DobtnNextClick);
            imgBtnLast.Click += new EventHandler(DobtnLastClick);
            imgBtnHelp.Click += new EventHandler(DobtnHelpClick);
            imgBtnBtype.Click += new EventHandler(DoBtnBtypeClick);
            imgBtnEtype.Click += new EventHandler(DoBtnEtypeClick);
            imgBtnDtype.Click += new EventHandler(DoBtnDtypeClick);
            imgBtnKtype.Click += new EventHandler(DoBtnKtypeClick);

            //** 2013-09-29 增加二维码（放到合辑信息的左侧上方）
            imgBtnQRcode.PopupPosition = PopupPosition.BottomLeft;

            imgBtnBillQuery.Click += new EventHandler(DoBtnBillQueryClick);

            //增加Hint
            imgBtnGoodsView.Hint = "当前库存";
            imgBtnMessage.Hint = "消息";
            imgBtnAttach.Hint = "附件";
            imgBtnFirst.Hint = "首张";
            imgBtnPrev.Hint = "上张";
            imgBtnNext.Hint = "下张";
            imgBtnLast.Hint = "末张";
            imgBtnHelp.Hint = "帮助";
            imgBtnBtype.Hint = "往来单位";
            imgBtnEtype.Hint = "职员";
            imgBtnDtype.Hint = "部门";
            imgBtnKtype.Hint = "仓库";
            imgBtnBillQuery.Hint = "单据查找";

            // Clearing first means a second call does not add duplicate buttons. The QR code
            // button always goes first.
            topImageBtnPanel.Items.Clear();
            topImageBtnPanel.Items.Add(imgBtnQRcode);

            // The stock-view button appears only for bill types in the configured list. The unit,
            // staff, department and warehouse buttons appear only when their title control exists
            // and is visible.
            if (BillBasicConfig.AllShowGoodsStockVchTypes.Contains(FBills.vchtype))
                topImageBtnPanel.Items.Add(imgBtnGoodsView);

            if (FBills.BillTitles[TBillTitleProperty.BtpBType].Controls != null
                && FBills.BillTitles[TBillTitleProperty.BtpBType].Controls.IsVisible)
                topImageBtnPanel.Items.Add(imgBtnBtype);
            if (FBills.BillTitles[TBillTitleProperty.BtpEType].Controls != null
                && FBills.BillTitles[TBillTitleProperty.BtpEType].Controls.IsVisible)
                topImageBtnPanel.Items.Add(imgBtnEtype);
            if (FBills.BillTitles[TBillTitleProperty.BtpDType].Controls != null
                && FBills.BillTitles[TBillTitleProperty.BtpDType].Controls.IsVisible)
                topImageBtnPanel.Items.Add(imgBtnDtype);
            if (FBills.BillTitles[TBillTitleProperty.BtpKType].Controls != null
                && FBills.BillTitles[TBillTitleProperty.BtpKType].Controls.IsVisible)
                topImageBtnPanel.Items.Add(imgBtnKtype);

            // Bill query is shown only when the type is not in the no-load list and realvchtype is
            // below 2000. The help button uses the same below-2000 test.
            if (!BillBasicConfig.NonShowLoadBillVchTypes.Contains(FBills.vchtype) && FBills.realvchtype < 2000)
                topImageBtnPanel.Items.Add(imgBtnBillQuery);

            // The message, attachment and four navigation buttons are added for every bill type.
            topImageBtnPanel.Items.Add(imgBtnMessage);
            topImageBtnPanel.Items.Add(imgBtnAttach);

            topImageBtnPanel.Items.Add(imgBtnFirst);
            topImageBtnPanel.Items.Add(imgBtnPrev);
            topImageBtnPanel.Items.Add(imgBtnNext);
            topImageBtnPanel.Items.Add(imgBtnLast);

            if (FBills.realvchtype < 2000) topImageBtnPanel.Items.Add(imgBtnHelp);

            // SetImageButton runs last, so an override sees the panel fully built and can add or
            // remove buttons.
            topImageBtnPanel.HAlign = System.Windows.HorizontalAlignment.Right;

            //** 2012-05-31 图片按钮，添加到右侧面板方便缩小

            SetImageButton();
        }

        /// <summary>
        /// 设置图片按钮（由具体单据重写）
        /// </summary>
        protected virtual void SetImageButton()
        {

        }


        /// <summary>
        /// Subclasses may override this to bind other controls. The base version binds the MType
        /// slot, then gives every XWSelectorEdit and SelectorEdit on the form the real bill type as
        /// its "vchtype" selector parameter, so their lookups use realvchtype rather than vchtype.
        /// </summary>
        protected virtual void IniSetControl()
        {
            // The MType title slot is bound to the control named "edtMType".
            FBills.BillTitles[TBillTitleProperty.BtpMtypeID].Controls = Form.FindControl("edtMType") as XWSelectorEdit;

            for (var i = 0; i < Form.Controls.Count; i++)
            {
                if (Form.Controls[i] is XWSelectorEdit)
                    (Form.Controls[i] as XWSelectorEdit).SelectorPageParams["vchtype"] = FBills.realvchtype;
                else if (Form.Controls[i] is SelectorEdit)
                    (Form.Controls[i] as SelectorEdit).SelectorPageParams["vchtype"] = FBills.realvchtype;
            }
        }
        #endregion

        #region 调整窗口大小
        /// <summary>
        /// 初始化GRID的宽度,如果是模式窗口则以模式窗口的宽度为依据，如果是MDI窗口则以MDI窗口准
        /// </summary>
        private void InitGridSize()
        {
            // A modal form is made 30 units narrower than the MDI width and its grids are left as
            // they are. Otherwise each grid is sized to 10 units less than the MDI width, and the
            // serial grids get 0 for that argument.
            if (Form.IsModal)
            {
                Form.Width = CommonFunc.MdiWidth - 30;
            }
            else//如果是依附于MDI容器
            {
                SetGridSize(billMainGrid, 200, CommonFunc.MdiWidth - 10);
                SetGridSize(billOtherGrid, 200, CommonFunc.MdiWidth - 10);

                // The process grid is optional, so it is sized only when it exists.
                if (billProcessGrid != null)
                    SetGridSize(billProcessGrid, 200, CommonFunc.MdiWidth - 10);

                SetGridSize(MainSerialGrid, 200, 0);
                SetGridSize(OtherSerialGrid, 200, 0);
            }
        }
        #endregion

        #region 订货
        /// <summary>
        /// A new BillPopInfo is created on every call. Both tip flags start false and the checkbox
        /// starts hidden. Either flag, and the checkbox, is turned on when the bill type is in that
        /// grid's tip list.
        /// </summary>
        private void SetPopInfoConfig()
        {
            FBillPopInfo = new BillsPopInfo.BillPopInfo();

            if (ckShowPopTip != null)
            {
                ckShowPopTip.IsVisible = false;
                // The checkbox starts with the saved FBills.showPopTip value, and its Click
                // handler is attached only when the checkbox exists.
                ckShowPopTip.IsChecked = FBills.showPopTip;

                ckShowPopTip.Click += new EventHandler(OnShowPopTipClick);
            }

            ShowMainGridPtypeInfo = false;
            ShowOtherGridPtypeInfo = false;

            if (BillBasicConfig.AllMainGridShowPtypeInfoTip.Contains(FBills.vchtype))
            {
                ShowMainGridPtypeInfo = true;
                if (ckShowPopTip != null) ckShowPopTip.IsVisible = true;
            }

            if (BillBasicConfig.AllOtherGridShowPtypeInfoTip.Contains(FBills.vchtype))
            {
                ShowOtherGridPtypeInfo = true;
                if (ckShowPopTip != null) ckShowPopTip.IsVisible = true;
            }
        }
        #endregion
    }
}
