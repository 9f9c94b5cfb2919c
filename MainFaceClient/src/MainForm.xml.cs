/*
 * Fills the main window's fields with the controls found by name in its layout and sends their
 * events to handlers on the form's MainAction. InitializeAction does all lookups first and only
 * then casts the form's Action and subscribes handlers, because the subscriptions dereference the
 * controls just fetched. The MDI panel, the menu bar, the message, feedback, memo and call
 * controls and the MDI popup menu with its three close items are all routed to that one action
 * object. State beyond these references is not held here.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace MainFaceClient {

    /// <summary>
    /// 主页面 代码文件
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Each field is set by InitializeAction from the control whose layout name matches the
        /// field name, and stays null until that method has run.
        /// </summary>
        internal GridBlock mainBlcok;
        internal Image backImage;
        internal Image sign;
        internal HiddenField CurrentUserId;
        internal HiddenField CurrentPubDBName;
        internal VBlock mainVblock;
        internal MenuBar menuBar;
        internal TopNavigationBar topBar;
        internal HBlock hBlock;
        internal LeftNavigationBar leftBar;
        internal Image barSj;
        internal MDIPanel mdi;
        internal Label jxcPeriod;
        internal Label lPeriod;
        internal HPanel MessagePanel;
        internal HPanel FeedbackPanel;
        internal Image callImage;
        internal HPanel CallPanel;
        internal Label dogCount;
        internal HPanel hRightPanel;
        internal PopupMenu pMenu;
        internal PopupMenu mdiMenu;
        internal MenuItem meCloseActive;
        internal MenuItem meCloseOther;
        internal MenuItem meCloseAll;

        public MainForm()
        {
        }

        protected override void InitializeAction()
        {
            mainBlcok = GetControl<GridBlock>("mainBlcok");
            backImage = GetControl<Image>("backImage");
            sign = GetControl<Image>("sign");
            CurrentUserId = GetControl<HiddenField>("CurrentUserId");
            CurrentPubDBName = GetControl<HiddenField>("CurrentPubDBName");
            mainVblock = GetControl<VBlock>("mainVblock");
            menuBar = GetControl<MenuBar>("menuBar");
            topBar = GetControl<TopNavigationBar>("topBar");
            hBlock = GetControl<HBlock>("hBlock");
            leftBar = GetControl<LeftNavigationBar>("leftBar");
            barSj = GetControl<Image>("barSj");
            mdi = GetControl<MDIPanel>("mdi");
            jxcPeriod = GetControl<Label>("jxcPeriod");
            lPeriod = GetControl<Label>("lPeriod");
            // The send-message, feedback and memo controls are kept only in locals, because
            // nothing else in this class uses them once their Click handlers are attached.
            Image sendMessageImage = GetControl<Image>("__image1");
            MessagePanel = GetControl<HPanel>("MessagePanel");
            Image feedbackImage = GetControl<Image>("__image2");
            FeedbackPanel = GetControl<HPanel>("FeedbackPanel");
            Image memoImage = GetControl<Image>("__image3");
            Label memoLabel = GetControl<Label>("__label1");
            callImage = GetControl<Image>("callImage");
            CallPanel = GetControl<HPanel>("CallPanel");
            dogCount = GetControl<Label>("dogCount");
            hRightPanel = GetControl<HPanel>("hRightPanel");
            pMenu = GetControl<PopupMenu>("pMenu");
            mdiMenu = GetControl<PopupMenu>("mdiMenu");
            meCloseActive = GetControl<MenuItem>("meCloseActive");
            meCloseOther = GetControl<MenuItem>("meCloseOther");
            meCloseAll = GetControl<MenuItem>("meCloseAll");

            // Casting through object compiles whatever the static type of Action is, but throws
            // InvalidCastException at runtime if the form's action is not a MainAction.
            MainAction action = (MainAction)(object)Action;
            Loading += action.DoFormLoading;
            menuBar.ItemClick += action.DoMenuItemClick;
            mdi.PageSelecting += action.DoPageSelecting;
            sendMessageImage.Click += action.DoSendMsgClick;
            feedbackImage.Click += action.DoFeedbackClick;
            // The memo image and the memo label share DoMemoAddClick, so clicking either one runs
            // the same handler.
            memoImage.Click += action.DoMemoAddClick;
            memoLabel.Click += action.DoMemoAddClick;
            callImage.Click += action.DoOpenTimingCall;
            // Opening on the MDI popup menu goes to OnOpening, while each of its three items has
            // its own close handler for the active, other or all pages.
            mdiMenu.Opening += action.OnOpening;
            meCloseActive.Click += action.DoCloseCurClick;
            meCloseOther.Click += action.DoCloseOtherClick;
            meCloseAll.Click += action.DoCloseAllClick;
        }
    }
}
