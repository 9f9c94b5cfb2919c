/*
 * Builds a paged desktop of shortcut buttons from a list of entries that the server returns.
 * Initialize sizes the form and derives a grid, with rows and columns, from fixed button and
 * spacing sizes. It then calls LoadDataSource, which asynchronously fetches the entries, adds an
 * "add application" entry, creates one page button per page and shows page 1. ShowPage rebuilds
 * the grid on the dispatcher for the chosen page, and DoClick acts on a button according to the
 * entry's functionno.
 */
using System;
using Galbenia.Windows.Controls;
using IndustryTradeServer.WorkTable.BusinessManage.Proxy;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using Carpa.Collections;
using System.Collections;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using System.Windows;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Common;


namespace IndustryTradeClient.WorkTable.BusinessManage
{
    public class CustomDeskTopAction : PageAction<CustomDeskTopForm, CustomDeskTopServiceProxy>
    {

        public override void Initialize()
        {
            base.Initialize();
            if (base.PageParams.GetValue<bool>("IsMainFace"))
                base.Form.Title = "主界面";
            if(PageManager.MainForm.Action is IMainForm)
            {
                    // Fits the desktop 20 units inside the main window's MDI area when the main
                    // form's action implements IMainForm; otherwise the form keeps its loaded
                    // size.
                    this.Form.Width = (PageManager.MainForm.Action as IMainForm).MDIWidth() - 20;
                    this.Form.Height = (PageManager.MainForm.Action as IMainForm).MDIHeight() - 20;
            }
            this.Form.mainPanel.Width = this.Form.Width;
            // The 50 subtracted from the height leaves room below the grid, presumably for the
            // page buttons.
            this.Form.mainPanel.Height = this.Form.Height - 50;
            ButtonHeight = 100;
            ButtonWidth = 60;
            VSpacing = 20;
            HSpacing = 70;
            // Each row takes ButtonHeight+VSpacing (120) and each column ButtonWidth+HSpacing
            // (130). A 550-high, 800-wide panel gives floor(4.58)=4 rows and floor(6.15)=6
            // columns, so PageSize is 24.
            vNumber = Math.Floor(this.Form.mainPanel.Height / (ButtonHeight+VSpacing));
            hNumber = Math.Floor(this.Form.mainPanel.Width / (ButtonWidth+HSpacing));
            PageSize = (int)(vNumber * hNumber);
            LoadDataSource();
        }

        private System.Collections.IList DataSource
        {
            get;
            set;
        }

        private int PageSize { get; set; }

        private int ButtonHeight { get; set; }

        private int ButtonWidth { get; set; }

        private int HSpacing { get; set; }

        private int VSpacing { get; set; }

        private double vNumber;
        private double hNumber;

        /// <summary>
        /// Returns 0 when nothing is loaded or PageSize is 0, so no page buttons are made.
        /// Otherwise it rounds up: 25 entries with PageSize 24 give 2 pages.
        /// </summary>
        private double GetPageCount()
        {
            if (this.PageSize == 0 || this.DataSource == null)
                return 0;
            return Math.Ceiling((double)DataSource.Count / (double)this.PageSize);
        }

        /// <summary>
        /// Returns true when pageIndex (1-based) cannot be shown: no data yet, below 1, or past the
        /// last page.
        /// </summary>
        private bool CheckIsTruning(int pageIndex)
        {
            if ((this.DataSource == null || pageIndex < 1) || pageIndex > this.GetPageCount())
                return true;
            return false;
        }

        /// <summary>
        /// pageIndex is zero-based here. The last page gets the remainder: with 25 entries, size 24
        /// and page index 1, 24+24=48&gt;25, so 25-24=1 button is made. Page index 0 gives 24
        /// buttons.
        /// </summary>
        private int GetCreateCount(int pageIndex, int pageSize, int count)
        {
            int result = pageSize;
            if ((pageIndex * pageSize + pageSize) > count)
                result = count - pageSize * pageIndex;
            return result;
        }

        private const string ImageUrl = "/ClientCommonLibrary;component/Images/翻页1.png";

        private const string HoverImageUrl =
                    "/ClientCommonLibrary;component/Images/翻页1_PITCH.png";

        /// <summary>
        /// Returns true as soon as the rebuild is queued on the dispatcher, before the buttons
        /// exist; false only for a page CheckIsTruning rejects.
        /// </summary>
        private bool ShowPage(int pageIndex)
        {
            if (CheckIsTruning(pageIndex))
                return false;

            this.Form.Dispatcher.BeginInvoke(() =>
            {
                #region 创建按钮

                //清空组件
                this.Form.mainPanel.Items.Clear();
                // Turns the 1-based page number into a zero-based index. The lambda captured it,
                // so the change is made inside the queued work.
                pageIndex--;
                if (DataSource.Count > 0 && pageIndex <= this.GetPageCount())
                {
                    int count = this.GetCreateCount(pageIndex, this.PageSize, DataSource.Count);
                    int index = pageIndex * this.PageSize;
                    int n = 0;
                    // Fills column by column: each VBlock is a vertical stack of up to vNumber
                    // buttons. Once n reaches count, the remaining columns are still added, but
                    // with no buttons.
                    for (int i = 0; i < hNumber; i++)
                    {
                        VBlock vBlock = new VBlock();
                        for (int j = 0; j < vNumber; j++)
                        {
                            if (n >= count)
                                break;
                            vBlock.Items.Add(CreateControl(DataSource[index] as HashObject));
                            index++;
                            n++;
                        }
                        vBlock.Margin = new Thickness(HSpacing, VSpacing, 0, 0);
                        this.Form.mainPanel.Items.Add(vBlock);
                    }
                }
                this.Form.mainPanel.Render();

                #endregion
            });
            return true;
        }

        public CMCustomButton2 CreateControl(HashObject param)
        {
            CMCustomButton2 result = new CMCustomButton2();
            result.Margin = new Thickness(0, VSpacing, 0, 0);
            result.Text = param.GetValue<string>("caption");
            result.Width =ButtonWidth;
            result.Height = ButtonHeight;
            result.DataValue = param;
            result.Click += new EventHandler(DoClick);
            // Image choice: for function entries (functionno > 0) with a vchtype, known document
            // captions use "<imagename>.png" and others use a generic document image. Without a
            // vchtype, parentno 1001 gets the tool image and others a generic report image.
            if (param.GetValue<int>("functionno") > 0)
            {
                if (param.GetValue<int>("vchtype") > 0)
                {
                    if (AppUtils.CheckExists(param.GetValue<string>("caption"),"仓库入库单,仓库出库单,仓库调拨单,付款单,会计对账,估计入库单,借款单,其他付款单,其他入库单,其他出库单,其他收款单,委托发货单,委托退货单,委托结算单,库存盘点,往来核销,报损单,报溢单,支票管理,收款单,现金流水账,生产模版,组装拆分单,请购单,调拨单,费用报销单,采购单,采购开票,采购订单,应付费用分配单,应付费用单,采购退货单,银行存取款单,银行对账单,银行流水账,销售单,销售开票,销售报价单,销售订单,销售退货单"))
                        result.ImageUrl = GetDesktopImage(string.Format("{0}.png", param.GetValue<string>("imagename")));
                    else 
                        result.ImageUrl = GetDesktopImage("万用替代单据.png");
                }
                else
                {
                    if (param.GetValue<int>("parentno") == 1001)
                        result.ImageUrl = GetDesktopImage("万用工具.png");
                    else
                        result.ImageUrl = GetDesktopImage("万用替代报表.png");
                }
               
            }
            else
            {
                // For non-function entries, a non-empty imagename is used as a complete path, as
                // CreateAddSoft and CreateUrlButton already build it through GetDesktopImage.
                if(String.IsNullOrEmpty(param.GetValue<string>("imagename")))
                    result.ImageUrl = GetDesktopImage("万用工具.png");
                else
                    result.ImageUrl = param.GetValue<string>("imagename");

            }
            return result;
        }

        /// <summary>
        /// Resolves a file name to a resource path under Images/DesktopImages in the
        /// ClientCommonLibrary assembly.
        /// </summary>
        private string GetDesktopImage(string imageName)
        {
            return string.Format("{0}Images/DesktopImages/{1}", "/ClientCommonLibrary;component/", imageName);
        }

        private void CreatePageButton(int pageIndex)
        {
            ImageButton imgBtn = new ImageButton();
            // Page 1 starts highlighted because LoadDataSource shows it right after the buttons
            // are created.
            if (pageIndex == 1)
                imgBtn.Image = HoverImageUrl;
            else
                imgBtn.Image = ImageUrl;
            imgBtn.HoverImage = HoverImageUrl;
            // Tag carries the 1-based page number that the click handler passes to ShowPage.
            imgBtn.Tag = pageIndex;
            imgBtn.Click += (s, e) =>
            {
                // The highlight moves only when ShowPage accepted the page, so a rejected page
                // leaves the current highlight in place.
                if (ShowPage((int)(s as ImageButton).Tag))
                {
                    (s as ImageButton).Image = HoverImageUrl;
                    foreach (ImageButton btn in this.Form.pagePanel.Items)
                    {
                        if (btn != s && btn.Image != ImageUrl)
                            btn.Image = ImageUrl;
                    }
                }
            };
            this.Form.pagePanel.Items.Add(imgBtn);
            this.Form.pagePanel.Render();
        }


        private void LoadDataSource()
        {
            // Runs on the service callback; earlier page buttons are cleared first, so calling it
            // again, as after desktop setup, does not duplicate them.
            Service.GetDeskTop(result =>
                {
                    this.Form.pagePanel.Items.Clear();
                    DataSource = result;
                    // The "add application" entry is appended to the returned list, so the desktop
                    // always ends with it and there is at least one page.
                    DataSource.Add(CreateAddSoft());
                    int pageCount = (int)this.GetPageCount();
                    for (int i = 1; i <= pageCount; i++)
                    { //添加页数按钮
                        CreatePageButton(i);
                    }
                    ShowPage(1);
                });
        }

        private HashObject CreateAddSoft()
        {
            HashObject param = new HashObject();
            // functionno -1 marks the entry that DoClick uses to open desktop setup.
            param["functionno"] = -1;
            param["caption"] = "添加应用";
            param["imagename"] = GetDesktopImage("添加应用.png");
            return param;
        }

        private HashObject CreateUrlButton(string caption,string url)
        {
            HashObject param = new HashObject();
            // functionno -2 marks a web link that DoClick opens from the "url" value.
            param["functionno"] = -2;
            param["caption"] = caption;
            param["url"] = url;
            param["imagename"] = GetDesktopImage(string.Format("{0}.png", caption));
            return param;
        }

        /// <summary>
        /// Dispatches on functionno: positive opens that function, 0 runs the program at
        /// "softpath", -1 opens desktop setup, -2 opens the URL. Other values do nothing.
        /// </summary>
        private void DoClick(object sender, System.EventArgs e)
        {
            CMCustomButton2 button = sender as CMCustomButton2;
            HashObject param = button.DataValue as HashObject;
            int functionno = param.GetValue<int>("functionno");
            if (functionno > 0)
                MenuCheckAction.OpenFunctionFrom(param.GetValue<int>("functionno"));
            else if (functionno==0)
            {
                ClientSysInfo info = new ClientSysInfo();
                string result = info.ExecuteApp( param.GetValue<string>("softpath"));
                // ExecuteApp's returned string is checked; a non-empty result raises the error
                // message about the tool's path being moved or deleted.
                UIUtils.CheckError(result != string.Empty,"该工具链接路径被移动或删除，请重新设置。");
            }
            else if (functionno ==-1)
            {
                SetDeskTopAction action = new SetDeskTopAction();
                action.Form.ShowModal();
                // After setup is confirmed, the desktop reloads so its pages reflect the new
                // selection.
                action.Form.Ok += (s,o)=> 
                {
                    LoadDataSource();
                };
            }
            else if (functionno == -2)
            {
                BrowserUtils.Navigate(param.GetValue<string>("url")); 
            }
        }

        #region 构造

        public CustomDeskTopAction(CustomDeskTopForm form) : base(form) { }

        public CustomDeskTopAction() { }

        protected override CustomDeskTopForm CreateForm()
        {
            // The form layout comes from the gaml file; the code above reaches mainPanel and
            // pagePanel through it.
            return GamlReader.LoadForm<CustomDeskTopForm>("WorkTable/BusinessManage/CustomDeskTop.gaml");
        }

        #endregion
    }
}
