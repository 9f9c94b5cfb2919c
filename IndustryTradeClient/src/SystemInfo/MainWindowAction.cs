/*
 * Builds the client's main window: loads its layout, skins the top, left, logo and bottom images,
 * and wires the left-hand navigation buttons so that a click swaps the child, top and report
 * sub-pages. Initialize creates the top-area mover, stores each button's two images and sub-page
 * name in its Tag, sizes the panels, then feeds the purchase button to the click handler so a
 * sub-page is open at start. SetContorlMargin is shared by startup, window resize and button
 * clicks; its result depends on IsShowRepVBlock, set by clicks, and on defaultHeight, which is 20
 * only while Initialize runs. The data-center and ledger popups turn the clicked item's text into
 * a numeric function id for MenuCheckAction.OpenFunctionFrom.
 */
using System;
using System.Windows.Media;
using IndustryTradeServer.SystemInfo.Proxy;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using Carpa.Collections;
using System.Windows;

namespace IndustryTradeClient.SystemInfo
{
    public partial class MainWindowAction : PageAction<MainWindowForm, MainWindowServiceProxy> 
    {

        /// <summary>
        /// Created in Initialize before the first SetContorlMargin call; SetContorlMargin
        /// dereferences it, so calling that method earlier would throw NullReferenceException.
        /// </summary>
        private ControlMove topMove;

        public MainWindowAction(MainWindowForm form)
            : base(form)
        {
        }

        public MainWindowAction()
        {
        }

        protected override MainWindowForm CreateForm()
        {
            // The form layout comes from this GAML resource path rather than from code.
            return GamlReader.LoadForm<MainWindowForm>("SystemInfo/MainWindow.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // Reserves an extra 20 from the child panel height for the SetContorlMargin calls made
            // inside Initialize, both directly and through the simulated click; it is reset to 0
            // at the end.
            defaultHeight = 20;
            Application.Current.Host.Content.Resized += new EventHandler(Content_Resized);
            double width = Application.Current.Host.Content.ActualWidth;
            double height = Application.Current.Host.Content.ActualHeight;
            topMove = new ControlMove((System.Windows.Controls.Control)Form.topBlock1, 1024, 86, 369, 36);

            Form.topImage1.Url = CommonFunc.GetSYSImageName("上导航1.JPG", true);
            ((FrameworkElement)Form.topImage1).Height = 86;
            Form.topImage2.Url = CommonFunc.GetSYSImageName("上导航按钮背景.png", true);
            Form.logoImage.Url = CommonFunc.GetSYSImageName("产品logo2.png", true);
            Form.leftImage1.Url = CommonFunc.GetSYSImageName("主功能.JPG", true);
            Form.childImage1.Url = CommonFunc.GetSYSImageName("子功能.JPG", true);
            ((FrameworkElement)Form.childImage1).Height = 28;


            Form.xxtImage.Url = CommonFunc.GetSYSImageName("xxt.png", true);


            Form.repImage1.Url = CommonFunc.GetSYSImageName("账务报表.JPG", true);
            Form.navImage1.Url = CommonFunc.GetSYSImageName("左侧导航1.JPG", true);
            Form.navImage2.Url = CommonFunc.GetSYSImageName("左侧导航2.JPG", true);
            Form.navImage3.Url = CommonFunc.GetSYSImageName("左侧导航3.jpg", true);
            Form.bottomImage.Url = CommonFunc.GetSYSImageName("下导航.JPG", true);
            // Each call stores the normal image, the pressed image and the sub-page name that
            // NavImageClick later reads back from the button's Tag.
            SetImageButtonImage(Form.buyImage, "采购管理1.jpg", "采购管理2.jpg", "BillBuyManage");
            SetImageButtonImage(Form.saleImage, "销售管理1.jpg", "销售管理2.jpg", "BillSaleManage");
            SetImageButtonImage(Form.stockImage, "库存管理1.jpg", "库存管理2.jpg", "StockManage");
            SetImageButtonImage(Form.conImage, "往来管理1.jpg", "往来管理2.jpg", "DealingsManage");
            SetImageButtonImage(Form.expenseImage, "费用管理1.png", "费用管理2.png", "ExpenseManage");
            SetImageButtonImage(Form.storeImage, "实物仓库1.jpg", "实物仓库2.jpg", "StoreManage");
            SetImageButtonImage(Form.cashiImage, "出纳管理1.jpg", "出纳管理2.jpg", "GeneralManage");
            SetImageButtonImage(Form.guidImage, "工作中心1.png", "工作中心2.png", "WorkManage");
            SetImageButtonImage(Form.sysImage, "系统维护1.jpg", "系统维护2.jpg", "SystemManage");
            SetImageButtonImage(Form.basisImage, "基础设置1.png", "基础设置2.png", "BasisManage");

            SetContorlMargin();
            // Passing buyImage as sender acts as a click on it: it is drawn pressed and its
            // sub-page is loaded. This has to come after every button's Tag is set, since the
            // handler reads all of them.
            NavImageClick(Form.buyImage, null);
            Form.pomDataCenter.ItemClick += new EventHandler<MenuItemClickEventArgs>(DoDataCenterMenuItemClick);
            Form.pomWaterAccount.ItemClick += new EventHandler<MenuItemClickEventArgs>(DoWaterAccountMenuItemClick);

            // From here on the child panel uses the full remaining height.
            defaultHeight = 0;
        
        }

        /// <summary>
        /// 按钮皮肤设置
        /// </summary>
        private void SetImageButtonImage(Image buttonName, String image1, String image2, String childRunPage)
        {
            // Keys image1, image2 and childRunPage are the ones NavImageClick reads; a missing key
            // yields an empty string there.
            HashObject H = new HashObject();
            H["image1"] = image1;
            H["image2"] = image2;
            H["childRunPage"] = childRunPage;
            //导航按钮设置Tag =图片名
            ((FrameworkElement)buttonName).Tag = H;
            //图片设置转发
            buttonName.Url = CommonFunc.GetSYSImageName(image1, true);
            //点击事件
            buttonName.Click += new EventHandler(NavImageClick);
        }

        /// <summary>
        /// Scans every item in funcVBlock, so each item must be an Image whose Tag is a HashObject,
        /// or the cast or GetValue fails. The clicked button gets its pressed image and loads its
        /// pages; every other visible button goes back to its normal image.
        /// </summary>
        private void NavImageClick(Object sender, EventArgs e)
        {
            HashObject tagData;
            //导航按钮设置
            foreach (Image tempImage in Form.funcVBlock.Items)
            {
                tagData = (((FrameworkElement)tempImage).Tag as HashObject);
                if (tempImage == sender)//点击项
                {
                    //图片按下
                    tempImage.Url = CommonFunc.GetSYSImageName(tagData.GetValue<String>("image2", ""), true);
                    //窗口打开
                    if (tagData.GetValue<String>("childRunPage", "") != "")
                    {
                        // The sub-page name becomes a file name, e.g. "BillSaleManage" loads
                        // "SystemInfo/SubPage/BillSaleManage.gaml".
                        Form.childRun.Refresh("SystemInfo/SubPage/" + tagData.GetValue<String>("childRunPage", "") + ".gaml", new HashObject());
                        //获取当前点击按钮是否为基础设置或功能调整；如果是，隐藏中型（报表打印）菜单导航层；
                        //否则，显示报表打印菜单导航层
                        if (tempImage == Form.basisImage || tempImage == Form.updateImage)
                        {
                            // The flag is cleared before SetContorlMargin so the report block's
                            // height goes back to the child panel.
                            Form.repVBlock.Visibility = Visibility.Collapsed;
                            IsShowRepVBlock = false;
                            SetContorlMargin();

                            HashObject parm = new HashObject();
                            // The same sub-page name is passed as the Method parameter to the top
                            // menu page.
                            parm["Method"] = tagData.GetValue<String>("childRunPage", "");
                            Form.topRun.Refresh("SystemInfo/SubPage/TopManage.gaml", parm);//刷新加载子导航菜单
                        }
                        else
                        {
                            Form.repVBlock.Visibility = Visibility.Visible;
                            IsShowRepVBlock = true;
                            SetContorlMargin();

                            HashObject parm = new HashObject();
                            parm["Method"] = tagData.GetValue<String>("childRunPage", "");
                            Form.topRun.Refresh("SystemInfo/SubPage/TopManage.gaml", parm);//刷新加载子导航菜单
                            // The report navigation page receives the same Method parameter as the
                            // top page.
                            Form.repRun.Refresh("SystemInfo/SubPage/SubReport.gaml", parm);
                        }
                    }
                }
                else
                {
                    // Hidden buttons keep whatever image they last had.
                    if (((Control)tempImage).IsVisible)
                        tempImage.Url = CommonFunc.GetSYSImageName(tagData.GetValue<String>("image1", ""), true);
                }
            }
        }
        /// <summary>
        /// False until the first click; the simulated click in Initialize sets it to true.
        /// </summary>
        private bool IsShowRepVBlock { get; set; }

        /// <summary>
        /// 浏览器窗口变化时
        /// </summary>
        private void Content_Resized(Object sender, EventArgs e)
        {
            // Clears any startup reserve so a resize always uses the full remaining height.
            defaultHeight = 0;
            SetContorlMargin();
       }

        /// <summary>
        /// 按浏览器窗口大小摆放上导航按钮区，子功能区占去上导航、下导航及（显示时）报表导航之外的高度；
        /// 启动时 defaultHeight 另留出 20
        /// </summary>
        private void SetContorlMargin()
        {
            double width = Application.Current.Host.Content.ActualWidth;
            double height = Application.Current.Host.Content.ActualHeight;
            topMove.Move(width, ((FrameworkElement)Form.topImage1).Height);
            // Example: window height 768, top image 86, bottom block 30, defaultHeight 0 gives
            // 652; with the report block shown at 40 high, the panel gets 612.
            double childHeight = height - ((FrameworkElement)Form.topImage1).Height - ((FrameworkElement)Form.bottomBlock).ActualHeight - defaultHeight;
            // The report block takes space only while it is shown.
            if (IsShowRepVBlock)
                childHeight -= ((FrameworkElement)Form.repVBlock).ActualHeight;
            ((FrameworkElement)Form.childPanel).Height = Zero(childHeight);
        }

        /// <summary>
        /// Walks up the visual tree recursively and returns the nearest MDIPanel ancestor, or null
        /// once the root is passed without finding one.
        /// </summary>
        private DependencyObject GetParent(DependencyObject control)
        {
            DependencyObject pobj = VisualTreeHelper.GetParent(control);

            if (pobj is MDIPanel || pobj == null)
            {
                return pobj;
            }
            return GetParent(pobj);
        }

        /// <summary>
        /// Clamps to 0 because a negative Height throws; e.g. a window 100 high with an 86 top
        /// image and a 30 bottom block gives -16, which becomes 0.
        /// </summary>
        private double Zero(double vaule)
        {
            if (vaule < 0)
                return 0;
            return vaule;
        }

        internal void DoLabelClick(object sender, EventArgs e)
        {
            FrameworkElement label = sender as FrameworkElement;
            // The label's Tag must hold integer text, or int.Parse throws FormatException.
            MenuCheckAction.OpenFunctionFrom(int.Parse(label.Tag.ToString()));
        }

        internal void DoGuiderClick(object sender, EventArgs e)
        {
            PageManager.ShowPage(@"WorkTable/OAGuider.gaml");          
        }
        /// <summary>
        /// Extra height kept out of the child panel; 20 during Initialize, otherwise 0.
        /// </summary>
        int defaultHeight = 0;
        internal void DoDataCenterClick(object sender, EventArgs e)
        {
            // The sender must be a Label; any other sender makes the as-cast null and Position
            // throws.
            Point point = (sender as Label).Position;
            point.Y = point.Y - 135;
            Form.pomDataCenter.PopupAt(point);
        }
        internal void DoDataCenterMenuItemClick(object sender, MenuItemClickEventArgs e)
        {
            IHashObject menuItemData = new HashObject();
            menuItemData["客户数据中心"] = 1810;
            menuItemData["客户明细数据中心"] = 1811;
            menuItemData["供应商数据中心"] = 1819;
            menuItemData["供应商明细数据中心"] = 1820;
            menuItemData["存货数据中心"] = 1823;
            menuItemData["存货明细数据中心"] = 1824;
            // Menu text not in the table gives function id 0, which is passed on unchanged.
            MenuCheckAction.OpenFunctionFrom(menuItemData.GetValue<int>(e.MenuItem.Text, 0));
        }
        internal void DoWaterAccountClick(object sender, EventArgs e)
        {
            // As with the data-center popup, the sender must be a Label.
            Point point = (sender as Label).Position;
            point.Y = point.Y - 135;
            Form.pomWaterAccount.PopupAt(point);
        }
        private void DoWaterAccountMenuItemClick(object sender, MenuItemClickEventArgs e)
        {
            IHashObject menuItemData = new HashObject();
            menuItemData["时间段流水账"] = 1697;
            menuItemData["客户流水账"] = 1698;
            menuItemData["供应商流水账"] = 1699;
            menuItemData["仓库流水账"] = 1700;
            menuItemData["部门流水账"] = 1701;
            menuItemData["职员流水账"] = 1702;
            // Unknown menu text gives function id 0.
            MenuCheckAction.OpenFunctionFrom(menuItemData.GetValue<int>(e.MenuItem.Text, 0));
        }
    }
}
