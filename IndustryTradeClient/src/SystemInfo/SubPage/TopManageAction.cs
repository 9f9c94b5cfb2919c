/*
 * Builds a row of shortcut links chosen by the page parameter "Method". Each case appends
 * icon-and-label pairs to mainPanel, tagged with a numeric function id. Clicking either the icon
 * or the label opens that function through MenuCheckAction. An unknown or missing method leaves
 * the panel empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls;
using CommonClient.Common;
using IndustryTradeServer.SystemInfo.SubPage.Proxy;

namespace IndustryTradeClient.SystemInfo.SubPage
{
    public class TopManageAction : PageAction<TopManageForm, TopManageServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // A missing parameter defaults to "", which falls to the default case and adds
            // nothing.
            this.SetFormStyle(this.PageParams.GetValue<string>("Method", ""));
        }

        //设置窗体
        private void SetFormStyle(string method)
        {
            // Links appear in the order of the calls; the third argument is an extra left margin,
            // where 0 keeps the default spacing.
            switch (method)
            {
                case "BillBuyManage":
                    this.AddControl("地 区", 1019, 0);
                    this.AddControl("供应商", 1021, 0);
                    this.AddControl("存 货", 1023, 0);
                    this.AddControl("仓 库", 1022, 0);
                    this.AddControl("部 门", 1017, 0);    
                    break;
                case "BillSaleManage":
                    this.AddControl("地 区", 1019, 0);
                    this.AddControl("客 户", 1020, 0);
                    this.AddControl("存 货", 1023, 0);
                    this.AddControl("仓 库", 1022, 0);
                    this.AddControl("部 门", 1017, 0);
                    break;
                case "StockManage":
                    this.AddControl("仓 库", 1022, 0);
                    this.AddControl("存 货", 1023, 50);
                    this.AddControl("存货核算方法", 1616, 50);
                    break;
                case "DealingsManage":
                    this.AddControl("供应商", 1021, 0);
                    this.AddControl("客 户", 1020, 70);
                    this.AddControl("部 门", 1017, 60);
                    break;
                case "ExpenseManage":
                    this.AddControl("会计科目", 1024, 0);
                    this.AddControl("部 门", 1017, 70);
                    this.AddControl("项 目", 1030, 50);
                    break;
                case "StoreManage":
                    this.AddControl("仓 库", 1022, 0);
                    this.AddControl("存 货", 1023, 180);
                    break;
                case "GeneralManage":
                    this.AddControl("会计科目", 1024, 0);
                    this.AddControl("常用摘要", 1026, 50);
                    this.AddControl("结算方式", 1027, 30);
                    break;
                case "WorkManage":
                    this.AddControl("申请类型", 2041, 0);
                    this.AddControl("任务类型", 2042, 0);
                    this.AddControl("紧急程度", 2043, 0);
                    this.AddControl("提醒类型", 2044, 0);
                    break;
                // SystemManage and BasisManage share the same link list.
                case "SystemManage":
                case "BasisManage":
                    this.AddControl("地 区", 1019, 0);
                    this.AddControl("供应商", 1021, 0);
                    this.AddControl("客 户", 1020, 0);
                    this.AddControl("存 货", 1023, 0);
                    this.AddControl("部 门", 1017, 0);
                    break;
                default:
                    break;
            }
        }

        //添加主面板控件
        public void AddControl(string text, object tag,int left)
        {
            // Appends, so repeated calls accumulate links rather than replacing them.
            this.Form.mainPanel.Items.Add(CreateControl(text, tag, left));
        }

        //创建子元素
        public HPanel CreateControl(string text, object tag,int left)
        {
            HPanel panel=new HPanel();

            Galbenia.Windows.Controls.Image img = new Galbenia.Windows.Controls.Image();
            img.Url = "Images/CMImages/dian.png";
            // The image and the label carry the same tag and handler, so clicking either one opens
            // the same function.
            img.Tag = tag;
            img.Click += new EventHandler(DoLabelClick);
            panel.Items.Add(img);

            Label lbl = new Label();
            lbl.Text = text;
            lbl.TextColor = "E1F2FE";
            lbl.Tag = tag;
            lbl.Click += new EventHandler(DoLabelClick);
            panel.Items.Add(lbl);

            if (left != 0)
                panel.Margin = new Thickness(left, 0, 0, 0);
            // Width is 15 per character plus a fixed 23; spaces count, e.g. "地 区" has length 3,
            // giving 68, and "存货核算方法" has length 6, giving 113.
            panel.Width = text.Length*15+23;
            return panel;
        }

        private void DoLabelClick(object sender, EventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;
            // The sender is either the image or the label; the integer tag's string form is parsed
            // back into the function id.
            MenuCheckAction.OpenFunctionFrom(Int32.Parse(fe.Tag.ToString()));
        }

        public TopManageAction(TopManageForm form)
            : base(form)
        {
        }
        
        public TopManageAction()
            : base()
        {
        }
        
        protected override TopManageForm CreateForm()
        {
            return GamlReader.LoadForm<TopManageForm>("SystemInfo/SubPage/TopManage.gaml");
        }
    
    }
}
