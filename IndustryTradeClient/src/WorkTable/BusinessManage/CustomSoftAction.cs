/*
 * Builds a desktop of tool shortcuts from the useModule control's value and launches a tool's path
 * when its icon or name is clicked. CreateDeskTop lays the entries out in columns of five. Each
 * column is a 161-wide vertical panel followed by a 50-wide horizontal spacer. CreateControl makes
 * each tile as an image plus a centred label, both tagged with the tool path. Launching goes
 * through a client helper component that must be installed first.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.WorkTable.BusinessManage.Proxy;
using Carpa.Collections;
using System.Windows;
using Galbenia.Windows.Common;
using System.Windows.Browser;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
    /// <summary>
    /// 常用工具
    /// </summary>
    public class CustomSoftAction : PageAction<CustomSoftForm, CustomSoftServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            CreateDeskTop((Form.useModule as EditControl).Value as object[]);
        }

        /// <summary>
        /// param must not be null, and each element must be a HashObject because the foreach casts
        /// it. Example: 12 entries give columns of 5, 5 and 2 tiles.
        /// </summary>
        public void CreateDeskTop(object[] param)
        {
            int i = 0;
            int SpaceWidth = 50; //图片前后控件用于调整横向位置
            int SpaceHeight = 50;//图片前后控件用于调整纵向位置

            HSpacer hspacer = new HSpacer()   //右边间隔器
            {
                Width = SpaceWidth
            };

            VPanel vpanel = new VPanel()
            {
                Width =  161
            };

            // Each tile is preceded by a 50-high spacer, so a full column is five spacer-tile
            // pairs.
            VSpacer vspacer = new VSpacer() //间隔器
            {
                Height = SpaceHeight
            };

            foreach (HashObject obj in param)
            {
                // When the current column already holds five tiles, it and its spacer are added to
                // the panel and fresh ones are started.
                if (i==5)
                {
                    i = 0;
                    Form.panel.Items.Add(vpanel);

                    Form.panel.Items.Add(hspacer); //右边间隔器
                    hspacer = new HSpacer()
                    {
                        Width = SpaceWidth
                    };

                    vpanel = new VPanel()
                    {
                        Width = 161
                    };
                }
                vpanel.Items.Add(vspacer);
                vpanel.Items.Add(CreateControl(obj));  
                i++;

                vspacer = new VSpacer()
                {
                    Height = SpaceHeight
                };
            }
            // The last column is added in every case, so an empty param still adds one empty
            // column and its spacer.
            Form.panel.Items.Add(vpanel);
            
            Form.panel.Items.Add(hspacer); //右边间隔器
        }

        public GridBlock CreateControl(HashObject param)
        {
            GridBlock gridBlock = new GridBlock();
            HPanel hpanel = new HPanel()
            {
                HAlign=System.Windows.HorizontalAlignment.Center,
                VAlign=System.Windows.VerticalAlignment.Center
            };
            // The label shows the tool name and carries the path in Tag; missing keys fall back to
            // "".
            Label lblSoftName = new Label()
            {
                Text = param.GetValue<string>("softname", ""),
                Tag = param.GetValue<string>("softpath", ""),
                TextColor = "White",
                FontSize = 15d
            };
            lblSoftName.Click += new EventHandler(DoClick);

            Image img = new Image()
            {
                Url = CommonFunc.GetSYSImageName("CustomImage.png",true),
            };
            img.Click += new EventHandler(DoClick);
            // The image carries the same path, so clicking either the image or the name launches
            // the tool.
            img.Tag = param.GetValue<string>("softpath", "");

            hpanel.Items.Add(lblSoftName);
            gridBlock.Items.Add(img);
            gridBlock.Items.Add(hpanel);
            return gridBlock;
        }

        private void DoClick(object sender,EventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            // An empty path means the click does nothing.
            if (element.Tag.ToString() != "")
            {
                // Returns quietly when the helper component is not installed.
                if (!ClientSysInfoCommon.CheckSysInfoActiveXInstall())  return;
                
                ClientSysInfo sysInfo = new ClientSysInfo();
                    string outResult = sysInfo.ExecuteApp(element.Tag.ToString());
                
                // Any non-empty result from ExecuteApp is reported as the tool path having been
                // moved or deleted.
                UIUtils.CheckError((outResult != string.Empty), "该工具链接路径被移动或删除，请重新设置。");
            }
        }

        public CustomSoftAction(CustomSoftForm form)
            : base(form)
        {

        }

        public CustomSoftAction()
            :base()
        {
        }

        protected override CustomSoftForm CreateForm()
        {
            return GamlReader.LoadForm<CustomSoftForm>("WorkTable/BusinessManage/CustomSoft.gaml");
        }
    }
}
