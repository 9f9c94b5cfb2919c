/*
 * Sets up the serial-number side grids and their toggle buttons, the right-click menus of the main
 * and other bill grids, title controls that are hidden without cost rights, label-based width
 * limits, and the bill defaults read from the server context. Menus are built in two phases: each
 * grid's loading event first runs the virtual per-form hook and then appends shared items, and the
 * loaded event then adjusts items already in the menu. Serial controls follow one rule in both the
 * buttons and the menus: when system option 201 is on, only voucher types 46, 47, 48 and 202 show
 * them. GetBillConfig calls InternalLoadBillConfig only after every FBills default has been
 * assigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Galbenia.Windows.Controls;
using CommonServer.Bills.Proxy;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using Carpa;
using CommonClient.Bills.BillSelector;
namespace CommonClient.Bills
{
    public abstract partial class BillParentAction<TForm, TService> :
          PageAction<TForm, TService>, BillForm
        , IPrintReportInterceptor, IPrintReportCheckRight
        , ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
        where TForm : Form where TService : BillParentServiceProxy
    {
        #region 设置表身序列号表格、按钮

        protected virtual void SetSerialGrid()
        {
            // Serial controls are shown by default, and option 201 is the only thing that
            // restricts them to the listed voucher types.
            bool isVisible = true;
            if (ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(201))
            {
                isVisible = ClientCommonLibrary.Common.ExtendFuc.In(FBills.vchtype, 46, 47, 48,202);
            }

            if (!isVisible)
            {
                // The toolbar button is looked up by name, and a form without it is skipped. This
                // lookup can only hide the button, never show it.
                CMToolButton SerialBtn = (CMToolButton)Form.FindControl("btnSerialNo");//序列号按钮
                if (SerialBtn != null)
                {
                    SerialBtn.IsVisible = false;
                }
            }

            if (imgBtnMainSerialNo != null)
            {
                // The ternary can only turn a button off: a button that is already hidden stays
                // hidden even when isVisible is true.
                imgBtnMainSerialNo.IsVisible = imgBtnMainSerialNo.IsVisible ? isVisible : false;
                imgBtnMainSerialNo.Click += DobtnMainSerNoImgClick;
                imgBtnMainSerialNo.Image = "/ClientCommonLibrary;component/Images/BillImage/SerialNo.png";
                imgBtnMainSerialNo.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/SerialNo.png";
                imgBtnMainSerialNo.Width = 24;
                imgBtnMainSerialNo.Height = 56;
                imgBtnMainSerialNo.VAlign = VerticalAlignment.Top;
                // The negative left margin equals the button width, so the 24-pixel button is
                // drawn over the space just to its left instead of taking room of its own.
                imgBtnMainSerialNo.Margin = new Thickness(-24, 0, 0, 0);
            }

            if (imgBtnMainSerialNoAdd != null)
            {
                imgBtnMainSerialNoAdd.IsVisible = imgBtnMainSerialNoAdd.IsVisible ? isVisible : false;
                imgBtnMainSerialNoAdd.Click += DobtnSerialNoClick;
                imgBtnMainSerialNoAdd.Image = "/ClientCommonLibrary;component/Images/BillImage/SerialNoAdd.png";
                imgBtnMainSerialNoAdd.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/SerialNoAdd.png";
                imgBtnMainSerialNoAdd.Width = 24;
                imgBtnMainSerialNoAdd.Height = 24;
                imgBtnMainSerialNoAdd.VAlign = VerticalAlignment.Top;
                imgBtnMainSerialNoAdd.Margin = new Thickness(-24, 0, 0, 0);
            }

            // One width from the service is shared by both serial grids. The toggle handlers later
            // add or subtract this same width from the bill grids.
            double serialWidth = Service.GetSerialGridWidth();//从数据库取得序列表格宽度
            if (MainSerialGrid != null)
            {
                MainSerialGrid.Width = serialWidth;//序列号表格宽度
                MainSerialGrid.IsReadOnly = true;
                // Every grid feature is switched off except sorting, so the serial list stays a
                // read-only lookup view.
                MainSerialGrid.AllowBaseInfoFilter = false; MainSerialGrid.AllowExpression = false; MainSerialGrid.AllowFilter = false; MainSerialGrid.AllowFrozen = false;
                MainSerialGrid.AllowGrouping = false; MainSerialGrid.AllowHideColumn = false; MainSerialGrid.AllowLocate = false; MainSerialGrid.AllowExport = false;
                MainSerialGrid.AllowSort = true;

                TextColumn col = new TextColumn();
                col.DataField = "serialno";
                col.Caption = "序列号";
                col.IsVisible = true;
                col.IsReadOnly = true;
                col.ReportVisible = true;
                col.ReportField = "序列号";
                col.AllowHide = false;
                // A single fixed-width serial column is bound to the "serialno" field of the
                // grid's rows.
                col.Width = new DataGridLength(155);
                MainSerialGrid.Columns.Add(col);
                // The grid starts hidden, so the first click on the main serial image button shows
                // it.
                MainSerialGrid.IsVisible = false;
            }

            if (imgBtnOtherSerialNo != null)
            {
                imgBtnOtherSerialNo.IsVisible = imgBtnOtherSerialNo.IsVisible ? isVisible : false;
                imgBtnOtherSerialNo.Click += DobtnOtherSerNoImgClick;
                imgBtnOtherSerialNo.Image = "/ClientCommonLibrary;component/Images/BillImage/SerialNo.png";
                imgBtnOtherSerialNo.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/SerialNo.png";
                imgBtnOtherSerialNo.Width = 24;
                imgBtnOtherSerialNo.Height = 56;
                imgBtnOtherSerialNo.VAlign = VerticalAlignment.Top;
                imgBtnOtherSerialNo.Margin = new Thickness(-24, 0, 0, 0);
            }

            if (imgBtnOtherSerialNoAdd != null)
            {
                imgBtnOtherSerialNoAdd.IsVisible = imgBtnOtherSerialNoAdd.IsVisible ? isVisible : false;
                imgBtnOtherSerialNoAdd.Click += DobtnSerialNoClick;
                imgBtnOtherSerialNoAdd.Image = "/ClientCommonLibrary;component/Images/BillImage/SerialNoAdd.png";
                imgBtnOtherSerialNoAdd.HoverImage = "/ClientCommonLibrary;component/Images/BillImage/SerialNoAdd.png";
                imgBtnOtherSerialNoAdd.Width = 24;
                imgBtnOtherSerialNoAdd.Height = 24;
                imgBtnOtherSerialNoAdd.VAlign = VerticalAlignment.Top;
                imgBtnOtherSerialNoAdd.Margin = new Thickness(-24, 0, 0, 0);
            }

            if (OtherSerialGrid != null)
            {
                OtherSerialGrid.Width = serialWidth;//序列号表格宽度
                OtherSerialGrid.IsReadOnly = true;
                OtherSerialGrid.AllowBaseInfoFilter = false; OtherSerialGrid.AllowExpression = false; OtherSerialGrid.AllowFilter = false; OtherSerialGrid.AllowFrozen = false;
                OtherSerialGrid.AllowGrouping = false; OtherSerialGrid.AllowHideColumn = false; OtherSerialGrid.AllowLocate = false; OtherSerialGrid.AllowExport = false;
                OtherSerialGrid.AllowSort = true;

                TextColumn col = new TextColumn();
                col.DataField = "serialno";
                col.Caption = "序列号";
                col.IsVisible = true;
                col.IsReadOnly = true;
                col.ReportVisible = true;
                col.ReportField = "序列号";
                col.AllowHide = false;
                col.Width = new DataGridLength(155);
                OtherSerialGrid.Columns.Add(col);
                OtherSerialGrid.IsVisible = false;
            }
        }

        /// <summary>
        /// Toggles the main serial grid and keeps the combined width constant. For example, with
        /// billMainGrid at 800 and a serial width of 200, showing the grid shrinks the bill grid to
        /// 600, and hiding it restores 800.
        /// </summary>
        public virtual void DobtnMainSerNoImgClick(object sender, EventArgs e)
        {
            // Visibility is read before it is flipped, so a visible grid gives its width back and
            // a hidden grid takes its width from the bill grid.
            if (MainSerialGrid.IsVisible)
                billMainGrid.Width = billMainGrid.Width + MainSerialGrid.Width;
            else
                billMainGrid.Width = billMainGrid.Width - MainSerialGrid.Width;
            MainSerialGrid.IsVisible = !MainSerialGrid.IsVisible;
        }

        /// <summary>
        /// Mirrors the main handler for the other grid: the serial grid's width is moved between
        /// billOtherGrid and OtherSerialGrid before visibility flips.
        /// </summary>
        public virtual void DobtnOtherSerNoImgClick(object sender, EventArgs e)
        {
            if (OtherSerialGrid.IsVisible)
                billOtherGrid.Width = billOtherGrid.Width + OtherSerialGrid.Width;
            else
                billOtherGrid.Width = billOtherGrid.Width - OtherSerialGrid.Width;
            OtherSerialGrid.IsVisible = !OtherSerialGrid.IsVisible;
        }
        #endregion

        #region 设置表格右键菜单
        /// <summary>
        /// Wires the two-phase menu events of each bill grid. A grid that is null is skipped.
        /// </summary>
        protected virtual void SetGridPropMenu()
        {
            if (billMainGrid != null)
            {
                billMainGrid.PopopMenuLoading += InternalDoMainGridPopopMenuLoading;
                billMainGrid.PopopMenuLoaded += DoMainGridPopopMenuLoaded;
            }
            if (billOtherGrid != null)
            {
                billOtherGrid.PopopMenuLoading += InternalDoOtherGridPopopMenuLoading;
                billOtherGrid.PopopMenuLoaded += DoOtherGridPopopMenuLoaded;
            }
        }

        /// <summary>
        /// Runs the form-specific hook first, so items that hook adds exist before the shared items
        /// are placed.
        /// </summary>
        protected virtual void InternalDoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            DoMainGridPopopMenuLoading(sender, e);

            #region 历史价格
            // The history price item requires three things: the voucher type is in the history
            // list; either the type is not a cost-view type or the user has the cost price right;
            // and the type is 26 or 143 or price changes are allowed.
            if (BillBasicConfig.AllBillShowHistoryPriceVchtypes.Contains(FBills.vchtype))
                if ((!BillBasicConfig.CostViewVchTypes.Contains(FBills.vchtype)
                    || powerDetail.Detail[FuncDetailPowers.FuncCostPrice])
                    && (ClientCommonLibrary.Common.ExtendFuc.In(FBills.vchtype, 26, 143) ||
                    FBills.modifyJxcPrice))
                {
                    MenuItem menuPic = null;
                    // Looks for the picture item by both its tag and its text, because the history
                    // price item must sit right after it.
                    foreach (MenuItem m in e.PopupMenu.Items)
                    {
                        if (m.Tag is TBillPopupItem
                            && (TBillPopupItem)m.Tag == TBillPopupItem.ShowPic && m.Text == "存货图片")
                        {
                            menuPic = m;
                            break;
                        }
                    }
                    // If no matching picture item exists, the history price item is not added at
                    // all.
                    if (menuPic != null)
                    {
                        int index = e.PopupMenu.Items.IndexOf(menuPic);
                        var menu = new MenuItem();
                        menu.Text = "历史价格";
                        menu.Tag = TBillPopupItem.HistoryPrice;
                        menu.Click += DoHistoryPrice;
                        e.PopupMenu.Items.Insert(index + 1, menu);
                    }
                }
            #endregion

            // Only the voucher types listed here get the item for refreshing the partner code.
            bool isVisible = true;
            switch (FBills.vchtype)
            {
                case 150:
                case 34:
                case 6:
                case 161:
                case 143:
                case 151:
                case 11:
                case 45:
                case 25:
                case 30:
                case 50:
                case 140:
                case 141:
                case 46:
                case 47:
                    isVisible = true;
                    break;
                default:
                    isVisible = false;
                    break;
            }
            if (isVisible)
            {
                menuRefreshBtypeOtherCode.BeginGroup = true;
                menuRefreshBtypeOtherCode.Text = "更新对方编码";
                // The same menu item object is reused, so the handler is detached before it is
                // attached again on each menu load.
                menuRefreshBtypeOtherCode.Click -= new EventHandler(DoRefreshBtypeOtherCode);
                menuRefreshBtypeOtherCode.Click += new EventHandler(DoRefreshBtypeOtherCode);
                // The refresh item always starts a new group at the end of the menu, after
                // anything the hook added.
                e.PopupMenu.Items.Add(menuRefreshBtypeOtherCode);
            }

            bool isModifyEnable;
            // Type 26 is in this list but not in the refresh list, so for 26 the price item
            // appears without the refresh item before it. That is why it starts its own group.
            switch (FBills.vchtype)
            {
                case 151:
                case 11:
                case 25:
                case 26:
                case 150:
                case 34:
                case 161:
                case 6:
                case 45:
                case 30:
                    isModifyEnable = true;
                    break;
                default:
                    isModifyEnable = false;
                    break;
            }
            if (isModifyEnable)
            {
                // For every other type in this list, the refresh item was already added and began
                // the group, so the price item joins that group.
                if (FBills.vchtype == 26)
                    menuSetPriceByQty.BeginGroup = true;
                menuSetPriceByQty.Text = "重新获取存货价格";
                // As with the partner code item, the Click handler is detached before it is
                // attached again each time the menu loads.
                menuSetPriceByQty.Click -= new EventHandler(DoSetPriceByQty);
                menuSetPriceByQty.Click += new EventHandler(DoSetPriceByQty);
                // The item is only added here. Whether it is enabled is decided in
                // DoMainGridPopopMenuLoaded, which runs after loading.
                e.PopupMenu.Items.Add(menuSetPriceByQty);
            }

            // A new config item is created on every load and appended last, so it is always the
            // bottom entry of its own group.
            MenuItem billConfigItem = new MenuItem();//右键菜单栏单据格式配置
            billConfigItem.BeginGroup = true;
            billConfigItem.Text = "单据格式配置";
            billConfigItem.Click += DoBillConfig;
            e.PopupMenu.Items.Add(billConfigItem);
        }

        /// <summary>
        /// The other grid gets only the hook and the config item. Its serial item visibility is
        /// handled inside its hook, DoOtherGridPopopMenuLoading.
        /// </summary>
        protected virtual void InternalDoOtherGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            DoOtherGridPopopMenuLoading(sender, e);
            MenuItem billConfigItem = new MenuItem();//右键菜单栏单据格式配置
            billConfigItem.BeginGroup = true;
            billConfigItem.Text = "单据格式配置";
            billConfigItem.Click += DoBillConfig;
            e.PopupMenu.Items.Add(billConfigItem);
        }

        #endregion

        #region 设置单据头部
        /// <summary>
        /// 设置单据头部
        /// </summary>
        protected virtual void SetBillTitle()
        {
            // Both conditions must hold to hide anything: the type is a cost-view type and the
            // user lacks the cost price right.
            if (BillBasicConfig.CostViewVchTypes.Contains(FBills.vchtype) && !powerDetail.Detail[FuncDetailPowers.FuncCostPrice])
            {
                //无成本视图权限时隐藏相应控件
                if (FBills.BillTitles[TBillTitleProperty.Account].Controls != null)
                    (FBills.BillTitles[TBillTitleProperty.Account].Controls as SelectorEdit).IsVisible = false;
                // Each title control is hidden only if the bill defines it. The cast with "as"
                // expects these exact control types.
                if (FBills.BillTitles[TBillTitleProperty.AdjustAmount].Controls != null)
                    (FBills.BillTitles[TBillTitleProperty.AdjustAmount].Controls as NumberEdit).IsVisible = false;
            }
        }
        #endregion

        #region 设置单据类
        /// <summary>
        /// Builds the audit process from realvchtype rather than vchtype, together with the current
        /// vchcode.
        /// </summary>
        protected virtual void SetBillClass()
        {
            FBillAuditer = new BillAuditProcess.BillAuditProcessParent(FBills.realvchtype, FBills.vchcode);
        }
        #endregion

        #region 设置右键菜单
        /// <summary>
        /// 表身表格右键菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
        }

        /// <summary>
        /// Uses the same serial rule as SetSerialGrid: the item stays visible for types 46, 47, 48
        /// and 202, or whenever option 201 is off.
        /// </summary>
        protected virtual void DoOtherGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            foreach (MenuItem m in e.PopupMenu.Items)
            {
                if (m.Tag is TBillPopupItem)
                {
                    if ((TBillPopupItem)m.Tag == TBillPopupItem.Serial)    //序列号菜单
                    {
                        m.IsVisible = ClientCommonLibrary.Common.ExtendFuc.In(FBills.vchtype, 46, 47, 48, 202) || !GlobalStaticParams.CheckSysCon(201);
                    }
                }
            }
        }

        /// <summary>
        /// 表身表格右键菜单已经加载完毕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            //单据审核关闭 ... 权限控制
            menuSetPriceByQty.IsEnabled = BillModifyState != TBillModifyState.BillNormalEnd //单据审核未关闭
                                            && CheckDetailLimit(FuncDetailPowers.FuncCostPrice)
                && (!BillBasicConfig.RightModifyPriceVchtypes.Contains(FBills.vchtype) || FBills.modifyJxcPrice);

            // Same serial visibility rule as the other grid, applied here after loading because
            // the main grid's hook is empty in this class.
            foreach (MenuItem m in e.PopupMenu.Items)
            {
                if (m.Tag is TBillPopupItem)
                {
                    if ((TBillPopupItem)m.Tag == TBillPopupItem.Serial)    //序列号菜单
                    {
                        m.IsVisible = ClientCommonLibrary.Common.ExtendFuc.In(FBills.vchtype, 46, 47, 48, 202) || !GlobalStaticParams.CheckSysCon(201);
                    }
                }
            }
        }

        protected virtual void DoOtherGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
        }

        #endregion

        #region 设置控件宽度
        /// <summary>
        /// 设置操作员控件宽度
        /// </summary>
        /// <param name="dWidth"></param>
        /// <param name="conEdit"></param>
        /// <param name="conOtherEidt"></param>
        protected virtual void SetControlWidth(int dWidth, Galbenia.Windows.Controls.Control conEdit, Galbenia.Windows.Controls.Control conOtherEidt)
        {
            //计算实际宽度
            TextBlock tbSource = new System.Windows.Controls.TextBlock();
            // The label's Length is read, so the other control must have a non-null Label.
            string strOtherLabelValue = string.Empty;
            strOtherLabelValue = conOtherEidt.Label;
            string strMinLabelValue = "最小宽度";
            // Labels shorter than the four-character sample are measured as the sample, which
            // gives a minimum label allowance.
            strOtherLabelValue = strOtherLabelValue.Length < strMinLabelValue.Length ? strMinLabelValue : strOtherLabelValue;
            tbSource.Text = strOtherLabelValue;
            tbSource.FontFamily = conOtherEidt.FontFamily;
            double dLableWidth = tbSource.ActualWidth;
            // The edit width is the requested width plus the measured label width plus 30. For
            // example, 100 plus a label 48 wide gives 178.
            conEdit.Width = dWidth + dLableWidth + 30;
        }
        #endregion

        #region 限定制单标签宽度
        /// <summary>
        /// Caps the auditor label so it fits on one line beside the date and number edits.
        /// </summary>
        protected virtual void SetAuditorMaxWidth()
        {
            TextBlock tmpDataLabel = new System.Windows.Controls.TextBlock();
            tmpDataLabel.Text = billDateEdit.Label;
            tmpDataLabel.FontFamily = billDateEdit.FontFamily;
            // The same TextBlock is reused: the first measurement is kept before its text and font
            // are replaced for the second label.
            double dlWidth = tmpDataLabel.ActualWidth;
            tmpDataLabel.Text = billNumberEdit.Label;
            tmpDataLabel.FontFamily = billNumberEdit.FontFamily;
            dlWidth += tmpDataLabel.ActualWidth;
            // The budget is the host width minus 65, both edit widths, both label widths and 200.
            // For example, 1280 − 65 − 150 − 150 − 80 − 200 leaves 635.
            lbAuditor.MaxWidth = Application.Current.Host.Content.ActualWidth - 65 - billDateEdit.Width - billNumberEdit.Width - dlWidth - 200;
            lbAuditor.WordWrap = false;
        }
        #endregion


        #region 得到气泡提示存储过程名
        /// <summary>
        /// 得到气泡提示存储过程名
        /// </summary>
        private void GetPopTipProcName()
        {
            // The list is cleared first, so repeated calls replace the names instead of adding to
            // them.
            FPopTipProcList.Clear();
            // The names come from the "PopTipProcName" list inside the server context's
            // BillDefaultData.
            var list = (((Galbenia.Windows.GamlContext)base.ServerContext)["BillDefaultData"] as Carpa.Collections.IHashObject).GetValue<System.Collections.IList>("PopTipProcName");
            for (int i = 0; i < list.Count; i++)
            {
                Carpa.Collections.IHashObject IHashInfo = list[i] as Carpa.Collections.IHashObject;
                // A missing "procname" reads as an empty string. Empty names and names that are
                // only spaces are skipped.
                string procname = IHashInfo.GetValue<string>("procname", "");
                if (!string.IsNullOrEmpty(procname) && !procname.Trim().Equals(string.Empty))
                    FPopTipProcList.Add(procname);
            }
        }

        #endregion

        #region 加载单据默认配置
        /// <summary>
        /// 加载单据默认配置
        /// </summary>
        protected virtual void GetBillConfig()
        {

            // All later defaults are read from this one BillDefaultData object, except iniDate,
            // which is read directly from the context.
            Carpa.Collections.IHashObject defaultData = ((Galbenia.Windows.GamlContext)base.ServerContext)["BillDefaultData"] as Carpa.Collections.IHashObject;
            FBills.defaultRowCount = GlobalStaticParams.BillRow;//单据默认显示行数
            FBills.iniOver = GlobalStaticParams.IniOver;//单据初始化完成
            FBills.isEndState = defaultData.GetValue<bool>("isEndState");//账套结束状态
            FBills.defaultatypeId = defaultData.GetValue<string>("defaultatypeid");//单据默认币种
            FBills.defaultafullName = defaultData.GetValue<string>("defaultafullname");//單據默認幣種名
            FBills.BillPtypePriceProcName = defaultData.GetValue<string>("BillPtypePriceProcName");
            FBills.BillCheckPtypeHasQtyPriceProcName = defaultData.GetValue<string>("BillCheckPtypeHasQtyPriceProcName");
            FBills.BillFreeDomProcNames = defaultData.GetValue<string>("BillFormulaProcNames");
            FBills.iniDate = ((Galbenia.Windows.GamlContext)ServerContext)["iniDate"].ToString();//账套日期
            // These flags come from global system options rather than BillDefaultData.
            FBills.showQtySummary = GlobalStaticParams.CheckSysCon(110);//是否显示批次汇总
            FBills.autoNumber = GlobalStaticParams.CheckSysCon(13);//自动生成单号
            FBills.modifyJxcPrice = defaultData.GetValue<bool>("modifyprice");//是否允许修改单据单价
            FBills.defaultLogOnDate = GlobalStaticParams.CurrLogOnDate;//登录账套日期
            FBills.showPopTip = defaultData.GetValue<bool>("ShowPopTip");//是否显示单据气泡提示
            FBills.arSettleType = defaultData.GetValue<int>("arSettleType");//往来结算方式
            FBills.apSettleType = defaultData.GetValue<int>("apSettleType");//往来结算方式
            FBills.inventoryAccounting = defaultData.GetValue<int>("InventoryAccounting");//存货核算方式

            // Voucher types in DontRefreshAccountVchTypes keep their account, and bills without an
            // account title control are skipped.
            if (!BillBasicConfig.DontRefreshAccountVchTypes.Contains(FBills.vchtype)//直接调价不刷新币种
             && FBills.BillTitles[TBillTitleProperty.Account].Controls != null)
            {
                XWSelectorEdit conAccount = (FBills.BillTitles[TBillTitleProperty.Account].Controls as XWSelectorEdit);
                // The display field is the data field name written twice. For example, a data
                // field "x" gives "xx", and the default account name is stored under that key.
                conAccount.DisplayField = conAccount.DataField + conAccount.DataField;
                conAccount.Value = FBills.defaultatypeId;
                // The id goes into the control's value, while the readable name goes into the form
                // data under the display field.
                Form.DataController.SetValue(conAccount.DisplayField, FBills.defaultafullName);
            }

            // Voucher type 21 does not receive the default type selection.
            if (FBills.vchtype != 21
              && FBills.BillTitles[TBillTitleProperty.VchType].Controls != null)
            {
                XWSelectorEdit conVchType = (FBills.BillTitles[TBillTitleProperty.VchType].Controls as XWSelectorEdit);
                // The "defaultotyperec" string is converted to an integer and stored in Tag,
                // separate from the id assigned to Value.
                conVchType.Tag = ClientCommonLibrary.Common.AppUtils.ToInt32(defaultData.GetValue<string>("defaultotyperec"));
                conVchType.Value = defaultData.GetValue<string>("defaultotypeid");
                conVchType.DisplayField = conVchType.DataField + conVchType.DataField;
                Form.DataController.SetValue(conVchType.DisplayField, defaultData.GetValue<string>("defaultotypename"));
            }

            // Runs last, after every FBills field above has been assigned.
            InternalLoadBillConfig(defaultData);
        }

        /// <summary>
        /// Matches by reference: the main grid maps to Main, the other grid maps to Other, and any
        /// other grid, including null, maps to Service.
        /// </summary>
        private TDataArea GetGridDataArea(CMXWGrid grid)
        {
            if (grid == billMainGrid) return TDataArea.Main;
            if (grid == billOtherGrid) return TDataArea.Other;
            return TDataArea.Service;
        }
        #endregion
    }
}
