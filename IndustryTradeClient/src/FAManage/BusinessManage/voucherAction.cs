/*
 * Edits an accounting voucher in a Silverlight form by hosting an ActiveX entry grid inside an
 * HTML viewer that is layered over a same-sized snapshot image. Initialize reads page parameters,
 * prepares the voucher list and builds the layered canvas. Once the frame loads, SetAccountGrid
 * fetches the grid element from page script, attaches its events and calls InitialVoucher, which
 * resets the voucher state and then queues MakeVoucher, New or Load. The HTML layer sits above
 * Silverlight content, so popup menus and message boxes hide it: a snapshot is painted into the
 * image and the iframe's zIndex is lowered. ShowAccountGrid restores the layer only while
 * messageBoxCount is zero. Host resizes are debounced through a page timeout, and
 * ResetAccountGridPosition is exposed to script to realign the overlay.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Carpa.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

using ClientCommonLibrary.Common;
using CommonClient;
using CommonClient.CommonBox;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using IndustryTradeServer.FAManage.Common.Proxy;
using Image = System.Windows.Controls.Image;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public partial class VoucherAction : FAManageAction<VoucherForm, VoucherServiceProxy>
    {
        /// <summary>
        /// 会计分录宽度
        /// </summary>
        private const int viewWidth = 1133;
        /// <summary>
        /// 会计分录高度
        /// </summary>
        private const int viewHeight = 498;

        /// <summary>
        /// HTML that fills the viewer with the grid object; {0} receives AccountGrid.CLSID and
        /// {1}/{2} receive viewWidth and viewHeight. The zero margin and padding and scroll='no'
        /// make the object cover the frame exactly.
        /// </summary>
        private const string gridOcxCode = @"<body scroll='no' style='margin:0px;padding:0px'>
            <object id='accountGrid' classid='CLSID:{0}' codebase='AccountGrid.ocx' width='{1}' height='{2}'></object></body>";

        private const int displayRows = 5;
        private const string Client = "客  户";
        private const string Supplier = "供应商";

        #region Properties

        /// <summary>
        /// 可进行再次生成下游单据（VchState=3,4,5,6,7,8）
        /// </summary>
        private List<VoucherState> viewSourceBillState = null;

        /// <summary>
        /// Built lazily on the first read, and the same six-state list is returned on every later
        /// read.
        /// </summary>
        public List<VoucherState> ViewSourceBillState
        {
            get
            {
                if (viewSourceBillState == null)
                {
                    viewSourceBillState = new List<VoucherState>();
                    viewSourceBillState.Add(VoucherState.Accounted);
                    viewSourceBillState.Add(VoucherState.PartialExecute);
                    viewSourceBillState.Add(VoucherState.Posted);

                    viewSourceBillState.Add(VoucherState.Record);
                    viewSourceBillState.Add(VoucherState.OverExecute);
                    viewSourceBillState.Add(VoucherState.AllExecute);
                }

                return viewSourceBillState;
            }
        }

        /// <summary>
        /// 能进行删除（修改）操作 VchState=1,2,3,6
        /// </summary>
        private List<VoucherState> canModifyStates = null;

        /// <summary>
        /// The four states New, Saved, Accounted and Record; SaveAndCanModifyStates is the same set
        /// without New.
        /// </summary>
        public List<VoucherState> CanModifyStates
        {
            get
            {
                if (canModifyStates == null)
                {
                    canModifyStates = new List<VoucherState>();
                    canModifyStates.Add(VoucherState.New);
                    canModifyStates.Add(VoucherState.Saved);
                    canModifyStates.Add(VoucherState.Accounted);
                    canModifyStates.Add(VoucherState.Record);
                }

                return canModifyStates;
            }
        }
        
        /// <summary>
        /// 可修改状态 VchState=2,3,6
        /// </summary>
        private List<VoucherState> saveAndCanModifyStates = null;

        public List<VoucherState> SaveAndCanModifyStates
        {
            get
            {
                if (saveAndCanModifyStates == null)
                {
                    saveAndCanModifyStates = new List<VoucherState>();
                    saveAndCanModifyStates.Add(VoucherState.Saved);
                    saveAndCanModifyStates.Add(VoucherState.Accounted);
                    saveAndCanModifyStates.Add(VoucherState.Record);
                }

                return saveAndCanModifyStates;
            }
        }

        /// <summary>
        /// 可签字或取消签字 VchSignState=1,2
        /// </summary>
        private List<VoucherSignState> isSignStates = null;

        /// <summary>
        /// Holds only NotSign and Sign, so the Null sign state that InitialVoucher assigns is not a
        /// member.
        /// </summary>
        public List<VoucherSignState> IsSignStates
        {
            get
            {
                if (isSignStates == null)
                {
                    isSignStates = new List<VoucherSignState>();
                    isSignStates.Add(VoucherSignState.NotSign);
                    isSignStates.Add(VoucherSignState.Sign);
                }

                return isSignStates;
            }
        }

        /// <summary>
        /// 可红冲状态 VchRedState=1,2
        /// </summary>
        private List<VoucherRedState> isRedStates = null;

        /// <summary>
        /// Holds only NotRed and Bluer; the Null red state set by InitialVoucher is excluded.
        /// </summary>
        public List<VoucherRedState> IsRedStates
        {
            get
            {
                if (isRedStates == null)
                {
                    isRedStates = new List<VoucherRedState>();
                    isRedStates.Add(VoucherRedState.NotRed);
                    isRedStates.Add(VoucherRedState.Bluer);
                }

                return isRedStates;
            }
        }

        /// <summary>
        /// 只读状态 VchState=8,4,7,5
        /// </summary>
        private List<VoucherState> isReadOnlyStates = null;

        /// <summary>
        /// Holds AllExecute, PartialExecute, OverExecute and Posted, none of which appears in
        /// CanModifyStates.
        /// </summary>
        public List<VoucherState> IsReadOnlyStates
        {
            get
            {
                if (isReadOnlyStates == null)
                {
                    isReadOnlyStates = new List<VoucherState>();
                    isReadOnlyStates.Add(VoucherState.AllExecute);
                    isReadOnlyStates.Add(VoucherState.PartialExecute);
                    isReadOnlyStates.Add(VoucherState.OverExecute);
                    isReadOnlyStates.Add(VoucherState.Posted);
                }

                return isReadOnlyStates;
            }
        }

        #endregion

        #region CMAction 方法重载

        public override void Initialize()
        {
            // The base action is initialised first, so Service, PageParams and Form are used only
            // after it.
            base.Initialize();
            limitList = CommonFunc.GetDetailLimit(Service.GetDetailLimitString(1213 ));
            isNotLoad = false;
            // Each page parameter falls back to the default given here when it is absent.
            isReLoad = this.PageParams.GetValue("IsOtherLoad", false);
            IsSign = false;
            IsNewAdd = this.PageParams.GetValue("New", false);
            // Edit is inverted and defaults to true, so a page that does not pass Edit opens
            // editable.
            IsViewOnly = !this.PageParams.GetValue("Edit", true);
            VchCode = this.PageParams.GetValue("VchCode", 0);
            CanLoadVch = this.PageParams.GetValue("CanLoadVch", true);
            checkATypeRights = this.PageParams.GetValue("CheckATypeRights", false);
            VchType = 125;
            isMakeVoucher = PageParams.GetValue("IsMakeVoucher", false);
            FMaxVoucherDetailCount = AppUtils.ToInt32(ServerContext["VoucherDetailCount"]);
            // Sets a floor of 2000 on the detail count: a server value of 500 becomes 2000, while
            // 3000 stays 3000.
            FMaxVoucherDetailCount = FMaxVoucherDetailCount < 2000 ? 2000 : FMaxVoucherDetailCount;
            // Passes a callback that closes the form; when that callback runs is decided inside
            // CheckDlyLimit.
            CheckDlyLimit(VchCode, () => { Form.Close(true); });

            // A passed-in Voucher is used only in make-voucher mode, and a new Voucher(1) is
            // created when none is supplied.
            if (isMakeVoucher)
                voucher = PageParams.GetValue<Voucher>("Voucher");
            if (voucher == null)
                voucher = new Voucher(1);
            vouchers = new List<Voucher>();
            vouchers.Add(voucher);
            voucherRows = voucher.VoucherRows;
            // Runs before the grid exists; InitialVoucher calls SetButtonVisible again after the
            // voucher has been created or loaded.
            InitData();
            SetButtonVisible();
            #region initiallayout
            // The image and the HTML viewer share this canvas at the same origin and size, so the
            // snapshot covers exactly the area of the live grid.
            Canvas canvas = new Canvas();
            canvas.Width = viewWidth;
            canvas.Height = viewHeight;
            Form.pnlGrid.Items.Add(canvas);

            imgVoucher = new Image();
            imgVoucher.Width = viewWidth;
            imgVoucher.Height = viewHeight;
            imgVoucher.Stretch = Stretch.Fill;
            canvas.Children.Add(imgVoucher);
            Canvas.SetLeft(imgVoucher, 0);
            Canvas.SetTop(imgVoucher, 0);

            webVoucher = new CMHtmlViewer();
            webVoucher.Value = string.Format(gridOcxCode, AccountGrid.CLSID, viewWidth, viewHeight);
            webVoucher.Width = viewWidth;
            webVoucher.Height = viewHeight;
            webVoucher.BorderBrush = null;
            webVoucher.IsEnabled = false;
            canvas.Children.Add(webVoucher);
            Canvas.SetLeft(webVoucher, 0);
            Canvas.SetTop(webVoucher, 0);

            #endregion

            #region add event
            // Every frame load calls SetAccountGrid, which returns early once accountGrid is set,
            // so the grid is wired only once.
            webVoucher.FrameLoaded += (o1, e1) =>
            {
                SetAccountGrid();
            };
            // The overlay is repositioned only from the host Resized handler and not on form
            // movement.
            Form.AllowMove = false;
            Form.Closed += Form_Closed;
            Application.Current.Host.Content.Resized += Content_Resized;

            // Each popup menu hides the grid on opening, because the HTML layer would otherwise
            // cover the menu.
            Form.pmNew.Opened += popMenu_Opened;
            Form.pmSave.Opened += popMenu_Opened;
            Form.pmEntry.Opened += popMenu_Opened;
            Form.pmBalance.Opened += popMenu_Opened;
            Form.pmCheck.Opened += popMenu_Opened;
            Form.pmOperation.Opened += popMenu_Opened;
            Form.pmView.Opened += popMenu_Opened;
            Form.pmPrior.Opened += popMenu_Opened;
            Form.pmNext.Opened += popMenu_Opened;
            // Print menu handlers are attached here, while the pm* Closed handlers go through
            // setPopMenuClosedEvent so that clearPopMenuClosedEvent can detach them without
            // touching print.
            Form.printAction.PopMenuOpened += popMenu_Opened;
            Form.printAction.PopMenuClosed += popMenu_Closed;
            setPopMenuClosedEvent();

            // Registers this object with page script under the name "Voucher", which exposes its
            // ScriptableMember methods such as ResetAccountGridPosition.
            HtmlPage.RegisterScriptableObject("Voucher", this);
            #endregion
        }

        /// <summary>
        /// Counterpart of clearPopMenuClosedEvent; calling this twice without a clear in between
        /// subscribes each handler twice.
        /// </summary>
        private void setPopMenuClosedEvent()
        {
            Form.pmNew.Closed += popMenu_Closed;
            Form.pmSave.Closed += popMenu_Closed;
            Form.pmEntry.Closed += popMenu_Closed;
            Form.pmBalance.Closed += popMenu_Closed;
            Form.pmCheck.Closed += popMenu_Closed;
            Form.pmOperation.Closed += popMenu_Closed;
            Form.pmView.Closed += popMenu_Closed;
            Form.pmPrior.Closed += popMenu_Closed;
            Form.pmNext.Closed += popMenu_Closed;
        }

        private void clearPopMenuClosedEvent()
        {
            Form.pmNew.Closed -= popMenu_Closed;
            Form.pmView.Closed -= popMenu_Closed;
            Form.pmEntry.Closed -= popMenu_Closed;
            Form.pmBalance.Closed -= popMenu_Closed;
            Form.pmCheck.Closed -= popMenu_Closed;
            Form.pmOperation.Closed -= popMenu_Closed;
            Form.pmSave.Closed -= popMenu_Closed;
            Form.pmPrior.Closed -= popMenu_Closed;
            Form.pmNext.Closed -= popMenu_Closed;
        }

        /// <summary>
        /// Uses DoHideAccountGrid rather than HideAccountGrid, so menuCloseShowVoucher stays true
        /// and popMenu_Closed shows the grid again.
        /// </summary>
        private void popMenu_Opened(object sender, EventArgs e)
        {
            DoHideAccountGrid();
        }

        private void popMenu_Closed(object sender, EventArgs e)
        {
            if (menuCloseShowVoucher)
                ShowAccountGrid();
        }

        /// <summary>
        /// Does nothing when condition is false. When it is true, it hides the grid, shows msg with
        /// failed as the box's callback and throws AbortException so the caller stops at this
        /// point.
        /// </summary>
        private void CheckError(bool condition, string msg, System.Action failed = null)
        {
            if (!condition)
                return;
            HideAccountGrid();
            // ShowAccountGrid does nothing while this counter is nonzero, so the grid cannot
            // reappear over a message box.
            messageBoxCount++;
            MessageBox.Show(msg, () =>
            {
                if (failed != null)
                    failed();
            });
            throw new AbortException();
        }

        /// <summary>
        /// Same as CheckError without the condition and without throwing, so the caller keeps
        /// running after the box is shown.
        /// </summary>
        private void Alert(string msg, System.Action action = null)
        {
            HideAccountGrid();
            messageBoxCount++;
            MessageBox.Show(msg, () =>
            {
                if (action != null)
                    action();
            });
        }

        /// <summary>
        /// Runs ok when the user confirms and failed when the user cancels; either may be null.
        /// </summary>
        private void Confirm(string msg, System.Action ok, System.Action failed = null)
        {
            HideAccountGrid();
            messageBoxCount++;
            MessageCommonBox.ConfirmOKCancel(msg, (isOk) =>
            {
                if (isOk)
                {
                    if (ok != null)
                        ok();
                }
                else if (failed != null)
                    failed();
            });
        }


        /// <summary>
        /// 隐藏分录控件，并在菜单关闭时不再自动显示
        /// </summary>
        private void HideAccountGrid()
        {
            // Clearing the flag stops popMenu_Closed from bringing the grid back; ShowAccountGrid
            // sets it to true again.
            menuCloseShowVoucher = false;
            DoHideAccountGrid();
        }

        /// <summary>
        /// 真正实现Hide动作
        /// </summary>
        private void DoHideAccountGrid()
        {
            // Returns early before the frame has loaded or when the grid is already hidden, so
            // repeated calls leave the toggle consistent.
            if (accountGrid == null)
                return;
            if (!isShowAccountGrid)
                return;
            lock (lockThis)
            {
                // The early returns above make this toggle always set the flag to false.
                isShowAccountGrid = !isShowAccountGrid;
                accountGrid.UseControlKey = false;
                // The snapshot is taken before the zIndex drops, so imgVoucher shows the current
                // entries in place of the live control.
                CaptureAccountGridImage();
                // -1 puts the iframe container behind the Silverlight content; ShowAccountGrid
                // sets it back to 1.
                webVoucher.IFrame.Parent.SetStyleAttribute("zIndex", "-1");
                CommonFunc.SilverlightFocus();
            }
        }

        private void ShowAccountGrid()
        {
            // This check sits outside the try, so returning here leaves menuCloseShowVoucher
            // unchanged; the finally block covers only the later exits.
            if (messageBoxCount != 0)
                return;
            try
            {
                // When the grid has not loaded or is already visible, this returns, but the
                // finally block still sets menuCloseShowVoucher to true.
                if (accountGrid == null || isShowAccountGrid)
                    return;
                lock (lockThis)
                {
                    isShowAccountGrid = !isShowAccountGrid;
                    accountGrid.UseControlKey = true;
                    webVoucher.IFrame.Parent.SetStyleAttribute("zIndex", "1");
                    FocusAccountGrid();
                }
            }
            finally
            {
                menuCloseShowVoucher = true;
            }
        }

        /// <summary>
        /// Silverlight focus is set first, then focus passes to the grid when it exists.
        /// </summary>
        private void FocusAccountGrid()
        {
            CommonFunc.SilverlightFocus();
            if (accountGrid != null)
                accountGrid.SetFocus();
        }

        private void CaptureAccountGridImage()
        {
            // The grid returns its rendering as a Base64 string; an empty or null result keeps the
            // previous snapshot. Convert.FromBase64String throws FormatException on text that is
            // not valid Base64.
            string tempStr = accountGrid.GetAccountFormImage() as string;
            if (string.IsNullOrEmpty(tempStr))
                return;
            byte[] b = Convert.FromBase64String(tempStr);
            BitmapImage msBitmap = new BitmapImage();
            using (MemoryStream ms = new MemoryStream(b))
            {
                // SetSource is skipped when the decoded data is empty, so imgVoucher keeps its
                // previous source.
                if (ms.Length > 0)
                {
                    msBitmap.SetSource(ms);
                    imgVoucher.Source = msBitmap;
                }
            }
        }
        #endregion

        #region 私有函数

        /// <summary>
        /// The button offers to cancel the signature when a cashier name is set and to sign when it
        /// is empty.
        /// </summary>
        private void SetCasherCaption()
        {
            if (!string.IsNullOrEmpty(Cashier))
                Form.btnCashSign.Text = "取消签字";
            else
                Form.btnCashSign.Text = "签字";
        }

        private void imgGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            // The grid is re-shown on hover only while the form is active.
            if (Form.IsActive)
                ShowAccountGrid();
        }

        /// <summary>
        /// Grid context-menu items follow the enabled state of the matching form buttons at the
        /// time of the call. New is always visible, and Balance depends on the detail permission
        /// check.
        /// </summary>
        private void InitialVoucherLimit(AccountGrid grid)
        {
            grid.MenuPrintVisible = Form.btnPrint.IsEnabled;
            grid.MenuNewVisible = true;
            grid.MenuDeleteVisible = Form.btnDelete.IsEnabled;
            grid.MenuRedVisible = Form.miRed.IsEnabled;
            grid.MenuInsertRowVisible = Form.miInsertRow.IsEnabled;
            grid.MenuDeleteRowVisible = Form.miDeleteRow.IsEnabled;
            grid.MenuCashFlowVisible = Form.miCashFlow.IsEnabled;
            grid.MenuBalanceVisible = CheckDetailLimit(FuncDetailPowers.VoucherBalance);
            grid.MenuAccountDetailVisible = Form.miATypeDetail.IsEnabled;
        }

        /// <summary>
        /// Resets the state, date and period, then queues the voucher action with
        /// Dispatcher.BeginInvoke so it runs after the current event finishes. The choice goes as
        /// follows: make-voucher mode runs MakeVoucher; otherwise New=true or VchCode=0 runs New,
        /// and any other VchCode runs Load.
        /// </summary>
        private void InitialVoucher(AccountGrid grid)
        {
            grid.FreshQtyOutMoney = true;
            grid.AbstractMaxLength = 60;
            InitialVoucherLimit(grid);
            OutMoney = false;
            VchState = VoucherState.Null;
            VchRedState = VoucherRedState.Null;
            VchSignState = VoucherSignState.Null;
            // DateTime.Parse throws when the logon date string cannot be parsed; the period is
            // then derived from the date in yyyy-MM-dd form.
            VoucherDate = DateTime.Parse(GlobalStaticParams.CurrLogOnDate);
            Period = Service.DateToSixPeriod(VoucherDate.ToString("yyyy-MM-dd"));
            LoadVoucherType(grid);
            Form.Dispatcher.BeginInvoke(() =>
            {
                if (isMakeVoucher)
                    MakeVoucher(voucher);
                else
                {
                    if (IsNewAdd || VchCode == 0)
                        New();
                    else
                        Load();
                }
                SetButtonVisible();
            });
        }

        /// <summary>
        /// Returns at once when the grid is already wired. If the page script returns no element,
        /// accountGrid stays null and a later FrameLoaded can try again.
        /// </summary>
        private void SetAccountGrid()
        {
            if (accountGrid != null)
                return;
            HtmlElement element = HtmlPage.Window.Invoke("getAccountGrid") as HtmlElement;
            if (element == null)
                return;
            // Events are attached to the raw element before it is wrapped and initialised.
            AttachElementEvent(element);
            accountGrid = new AccountGrid(element);
            InitialVoucher(accountGrid);
            CommonFunc.SilverlightFocus();
            accountGrid.VoucherTypeSetFocus();
        }

        /// <summary>
        /// Maps each named grid event to its handler; OnPriceClick and OnQtyClick share
        /// AccountGrid_QtyClick.
        /// </summary>
        private void AttachElementEvent(HtmlElement element)
        {
            element.AttachEvent("OnButtonClick", AccountGrid_ButtonClick);
            element.AttachEvent("OnPersonClick", AccountGrid_PersonClick);
            element.AttachEvent("OnDepClick", AccountGrid_DepartmentClick);
            element.AttachEvent("OnClientClick", AccountGrid_ClientClick);
            element.AttachEvent("OnItemClick", AccountGrid_ItemClick);
            element.AttachEvent("OnAssistantClick", AccountGrid_AssistantClick);
            element.AttachEvent("OnPriceClick", AccountGrid_QtyClick);
            element.AttachEvent("OnQtyClick", AccountGrid_QtyClick);
            element.AttachEvent("OnOutCaptionClick", AccountGrid_OutCaptionClick);
            element.AttachEvent("OnButtonEditExit", AccountGrid_ButtonEditExit);
            element.AttachEvent("OnEnterKeyDown", AccountGrid_EnterKeyDown);

            #region ***Tools***
            element.AttachEvent("OnVoucherTypeChange", AccountGrid_VoucherTypeChange);
            element.AttachEvent("OnVoucherNoChange", AccountGrid_VoucherNoChange);
            element.AttachEvent("OnVoucherNoKeyPress", AccountGrid_VoucherNoKeyPress);
            element.AttachEvent("OnVoucherNoButtonClick", AccountGrid_VoucherNoButtonClick);
            element.AttachEvent("OnVoucherDateChange", AccountGrid_DateChange);
            element.AttachEvent("OnTextChange", AccountGrid_TextChange);
            element.AttachEvent("OnDocsChange", AccountGrid_DocsChange);

            element.AttachEvent("OnVoucherPrint", AccountGrid_OnVoucherPrint);
            element.AttachEvent("OnVoucherNew", AccountGrid_OnVoucherNew);
            element.AttachEvent("OnVoucherDelete", AccountGrid_OnVoucherDelete);
            element.AttachEvent("OnVoucherChargeOff", AccountGrid_OnVoucherChargeOff);
            element.AttachEvent("OnVoucherPrior", AccountGrid_OnVoucherPrior);
            element.AttachEvent("OnVoucherNext", AccountGrid_OnVoucherNext);
            element.AttachEvent("OnVoucherCalc", AccountGrid_OnVoucherCalc);
            element.AttachEvent("OnVoucherPeriod", AccountGrid_OnVoucherPeriod);
            element.AttachEvent("OnVoucherQuit", AccountGrid_OnVoucherQuit);
            element.AttachEvent("OnVoucherInsertRow", AccountGrid_OnVoucherInsertRow);
            element.AttachEvent("OnVoucherDeleteRow", AccountGrid_OnVoucherDeleteRow);
            element.AttachEvent("OnVoucherCashFlow", AccountGrid_OnVoucherCashFlow);
            element.AttachEvent("OnVoucherBalance", AccountGrid_OnVoucherBalance);
            element.AttachEvent("OnVoucherAccountDetail", AccountGrid_OnVoucherAccountDetail);
            element.AttachEvent("OnVoucherBTypeInfo", AccountGrid_OnVoucherBTypeInfo);
            element.AttachEvent("OnVoucherEmployeeInfo", AccountGrid_OnVoucherEmployeeInfo);
            element.AttachEvent("OnVoucherDeptInfo", AccountGrid_OnVoucherDeptInfo);
            element.AttachEvent("OnVoucherItemInfo", AccountGrid_OnVoucherItemInfo);

            #endregion
        }

        private void Content_Resized(object sender, EventArgs e)
        {
            // Debounces resizes by cancelling the pending timeout before scheduling a new one with
            // a delay of 1 ms, so a burst of resizes repositions only once. On the first resize
            // the stored id is still null.
            HtmlPage.Window.Invoke("clearTimeout", resizeTimeOutId);
            resizeTimeOutId = HtmlPage.Window.Invoke("setTimeout", "resetAccountGridPosition()", 1);
        }

        private object resizeTimeOutId;

        #region Grid

        /// <summary>
        /// Converts the viewer's top-left corner to root coordinates with TransformToVisual(null)
        /// and moves the iframe container to those pixel offsets. Any exception is swallowed and
        /// the position is left unchanged.
        /// </summary>
        [ScriptableMember]
        public void ResetAccountGridPosition()
        {
            try
            {
                GeneralTransform generalTransform = webVoucher.TransformToVisual(null);
                Point point = generalTransform.Transform(new Point(0, 0));
                webVoucher.IFrame.Parent.SetStyleAttribute("left", point.X + "px");
                webVoucher.IFrame.Parent.SetStyleAttribute("top", point.Y + "px");
            }
            catch { }
        }
        #endregion
        #endregion

        #region 属性
        private bool isReLoad;
        /// <summary>
        /// Set to false in Initialize.
        /// </summary>
        private bool isNotLoad;
        private bool isCanView;
        private bool checkATypeRights;
        /// <summary>
        /// Taken from IsMakeVoucher, it selects the MakeVoucher path and the passed-in Voucher.
        /// </summary>
        private bool isMakeVoucher;

        #region 客户端空间
        /// <summary>
        /// Stays null until the frame has loaded and getAccountGrid returns an element; the hide,
        /// show and focus methods check for null.
        /// </summary>
        private AccountGrid accountGrid;
        private CMHtmlViewer webVoucher;
        private Image imgVoucher;
        #endregion

        private AssistantRecord asstAcnt;
        private int canCashDistribute;
        /// <summary>
        /// Filled in Initialize from the service's detail limit string.
        /// </summary>
        private PowerDetailRelations limitList;

        #region 凭证数据
        /// <summary>
        /// Initialize puts the single working voucher into this list.
        /// </summary>
        private List<Voucher> vouchers;
        private Voucher voucher;
        private List<VoucherRow> voucherRows;
        private bool changed;//凭证是否有修改
        private int bon;
        private int boo;
        private bool bop;
        private int boq;
        private int bor;
        private int bos;
        private bool bot;
        private bool bou;
        private bool bov;
        private int bow;
        private bool box;
        private bool boy;
        #endregion


        private static CallAction boz;
        #endregion
    }
}
