/*
 * Builds a performance summary dialog in code, starting with a fixed header of three column
 * captions, a divider and two image buttons. From the server-supplied "data" list it then adds one
 * 30-pixel row per module, holding its name, a full-width track image, a proportional bar and the
 * formatted average time. Column widths are fitted to the widest name and time text in a second
 * pass, after every row exists. Bar lengths are scaled against a rounded maximum, and the first
 * eight bars grow through a shared storyboard.
 */
using System;
using System.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Common;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using Image = System.Windows.Controls.Image;

namespace IndustryTradeClient.SystemInfo
{
    /// <summary>
    /// [类名]PerformanceViewAction
	/// [描  述]PerformanceView页面
    /// </summary>
    ///---------------------------------------------------------------------------------------------------------- 
    public class PerformanceViewAction : PageAction<PerformanceViewForm, IndustryTradeServer.SystemInfo.Proxy.PerformanceViewServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

            Form.AllowMove = false;
            Form.backImage.Url = CommonFunc.GetSYSImageName("PerformanceView.png", true);
            Form.HideBorder = true;

            // All header elements and the scrolling area are absolutely positioned on this one
            // canvas, which is added to the form's gridBlock.
            Canvas canvas = new Canvas();
            Form.gridBlock.Items.Add(canvas);

            #region 类别
            TextBlock textBlock = new TextBlock();
            textBlock.Text = "模块名";
            textBlock.Foreground = new SolidColorBrush(Color.FromArgb(255, 153, 153, 153));
            textBlock.FontSize = 11;
            canvas.Children.Add(textBlock);
            textBlock.SetValue(Canvas.LeftProperty, 85d);
            textBlock.SetValue(Canvas.TopProperty, 127d);
            #endregion

            #region 时间条
            textBlock = new TextBlock();
            textBlock.Text = "时间条";
            textBlock.Foreground = new SolidColorBrush(Color.FromArgb(255, 153, 153, 153));
            textBlock.FontSize = 11;
            canvas.Children.Add(textBlock);
            textBlock.SetValue(Canvas.LeftProperty, 333d);
            textBlock.SetValue(Canvas.TopProperty, 127d);
            #endregion

            #region 平均耗时
            textBlock = new TextBlock();
            textBlock.Text = "平均耗时";
            textBlock.Foreground = new SolidColorBrush(Color.FromArgb(255, 153, 153, 153));
            textBlock.FontSize = 11;
            canvas.Children.Add(textBlock);
            textBlock.SetValue(Canvas.LeftProperty, 587d);
            textBlock.SetValue(Canvas.TopProperty, 127d);
            #endregion

            #region 划线
            Line line = new Line();
            line.X1 = 85d;
            line.X2 = 635d;
            line.Y1 = 144d;
            line.Y2 = 145d;
            line.Stroke = new SolidColorBrush(Color.FromArgb(255, 241, 241, 241));
            canvas.Children.Add(line);
            #endregion

            #region 按钮
            CMImageButton cmImgButton = new CMImageButton();
            // Both buttons sit at top 420, below the scroll area, which spans 152 to 152 + 248 =
            // 400.
            cmImgButton.Click += new EventHandler(DoDownLoad);
            cmImgButton.Image = "/ClientCommonLibrary;component/Images/CMImages/DownLoadReport_Normal.png";
            cmImgButton.HoverImage = "/ClientCommonLibrary;component/Images/CMImages/DownLoadReport_Hot.png";
            cmImgButton.Width = 140;
            cmImgButton.Height = 44;
            canvas.Children.Add(cmImgButton);
            cmImgButton.SetValue(Canvas.LeftProperty, 209d);
            cmImgButton.SetValue(Canvas.TopProperty, 420d);

            cmImgButton = new CMImageButton();
            cmImgButton.Click += new EventHandler(DoClose);
            cmImgButton.Image = "/ClientCommonLibrary;component/Images/CMImages/OK_Normal.png";
            cmImgButton.HoverImage = "/ClientCommonLibrary;component/Images/CMImages/OK_Hot.png";
            cmImgButton.Width = 110;
            cmImgButton.Height = 44;
            canvas.Children.Add(cmImgButton);
            cmImgButton.SetValue(Canvas.LeftProperty, 387d);
            cmImgButton.SetValue(Canvas.TopProperty, 420d);
            #endregion

            #region 实现可滚动效果
            // Rows come from the "data" entry of ServerContext. With an empty list the method
            // stops here, leaving the header, divider and buttons in place but no scroll area.
            IList list = ServerContext["data"] as IList;
            if (list.Count == 0) return;

            Storyboard process = new Storyboard();

            ScrollViewer scroll = new ScrollViewer();
            scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            scroll.Width = 575;
            scroll.Height = 248;
            scroll.BorderThickness = new Thickness();
            canvas.Children.Add(scroll);
            scroll.SetValue(Canvas.LeftProperty, 72.5);
            scroll.SetValue(Canvas.TopProperty, 152d);

            // The scale reference is read from the averagetime of the first list item.
            double max = (list[0] as IHashObject).GetValue<double>("averagetime");

            // Rounds the reference up to a tier: below 3 it is kept, up to 10 becomes 10, up to 30
            // becomes 30, up to 60 becomes 60, and above 60 it is kept. For example 2.4 stays 2.4,
            // 7.2 becomes 10, 45 becomes 60 and 90 stays 90.
            max = max < 3 ? max : (max <= 10 ? 10 : (max <= 30 ? 30 : max <= 60 ? 60 : max));

            Canvas subCanvas = new Canvas();
            scroll.Content = subCanvas;
            subCanvas.VerticalAlignment = VerticalAlignment.Top;
            subCanvas.Width = 550;
            // Each row takes 30 pixels, so the inner canvas is Count × 30 tall. The 248-pixel
            // viewer therefore shows a scroll bar from nine rows on (270 > 248), while eight rows
            // (240) still fit.
            subCanvas.Height = list.Count * 30;

            int i = -1;
            double maxWidth1 = 0;
            double maxWidth2 = 0;
            // Created elements are collected per column so their widths and left offsets can be
            // set in a second pass, once maxWidth1 and maxWidth2 hold the widest name and time
            // text.
            List<TextBlock> textBlock1 = new List<TextBlock>();
            List<TextBlock> textBlock2 = new List<TextBlock>();
            List<Image> image1 = new List<Image>();
            List<Image> image2 = new List<Image>();

            foreach (IHashObject item in list)
            {
                ++i;
                #region 模块名
                textBlock = new TextBlock();
                textBlock.Text = item.GetValue<string>("modulename");
                textBlock.Foreground = new SolidColorBrush(Color.FromArgb(255, 113, 113, 113));
                textBlock.FontSize = 12;
                textBlock.Height = 30;
                textBlock.HorizontalAlignment = HorizontalAlignment.Left;
                subCanvas.Children.Add(textBlock);
                // Vertically centres the text in row i by adding half the gap between the 30-pixel
                // row and the block's ActualHeight to i × 30.
                textBlock.SetValue(Canvas.TopProperty, (30 - textBlock.ActualHeight) / 2 + i * 30);
                textBlock1.Add(textBlock);
                if (textBlock.ActualWidth > maxWidth1)
                {
                    maxWidth1 = textBlock.ActualWidth;
                }
                #endregion

                #region 平均时间
                textBlock = new TextBlock();
                var timespan = TimeSpan.FromSeconds(item.GetValue<double>("averagetime"));
                // Shows the Minutes, Seconds and Milliseconds components of the average, with
                // seconds padded to two digits and milliseconds to three. For example, 75.25
                // seconds gives 1′ 15.250″.
                textBlock.Text = string.Format("{0}′ {1}.{2}″", timespan.Minutes, timespan.Seconds.ToString("D2"), timespan.Milliseconds.ToString("D3"));
                textBlock.Foreground = new SolidColorBrush(Color.FromArgb(255, 113, 113, 113));
                textBlock.FontSize = 12;
                textBlock.Height = 30;
                textBlock.HorizontalAlignment = HorizontalAlignment.Left;
                subCanvas.Children.Add(textBlock);
                textBlock.SetValue(Canvas.TopProperty, (30 - textBlock.ActualHeight) / 2 + i * 30);
                textBlock2.Add(textBlock);
                if (textBlock.ActualWidth > maxWidth2)
                {
                    maxWidth2 = textBlock.ActualWidth;
                }
                #endregion

                #region 进度条1
                Image imgProcess = new Image();
                imgProcess.Stretch = Stretch.Fill;
                imgProcess.Height = 14;
                imgProcess.Source = Galbenia.Windows.Common.UIUtils.GetFormImageSource(null, "/ClientCommonLibrary;component/Images/CMImages/进度颜色1.png");
                subCanvas.Children.Add(imgProcess);
                // Bars are 14 pixels tall at offset 8 in their row, leaving 8 pixels above and 8
                // below.
                imgProcess.SetValue(Canvas.TopProperty, i * 30 + 8d);
                image1.Add(imgProcess);
                #endregion

                #region 进度条2
                imgProcess = new Image();
                imgProcess.Stretch = Stretch.Fill;
                imgProcess.Height = 14;
                imgProcess.Source = Galbenia.Windows.Common.UIUtils.GetFormImageSource(null, "/ClientCommonLibrary;component/Images/CMImages/进度颜色2.png");
                // The raw averagetime is kept in Tag so the width pass can scale this bar once the
                // column widths are known. Because it is added after the track image, this bar
                // draws over it.
                imgProcess.Tag = item.GetValue<double>("averagetime");
                subCanvas.Children.Add(imgProcess);
                imgProcess.SetValue(Canvas.TopProperty, i * 30 + 8d);
                image2.Add(imgProcess);
                #endregion
            }

            foreach (TextBlock item in textBlock1)
            {
                TextBlock tb = item;
                tb.Width = maxWidth1;
                tb.SetValue(Canvas.LeftProperty, 0d);
            }

            foreach (TextBlock item in textBlock2)
            {
                TextBlock tb = item;
                tb.Width = maxWidth2;
                // Right-aligns the time column: its left edge is 550 − maxWidth2 − 5, leaving a
                // 5-pixel margin at the canvas's right edge.
                tb.SetValue(Canvas.LeftProperty, 550d - maxWidth2 - 5);
            }

            foreach (Image item in image1)
            {
                Image img = item;
                // The track spans what is left of the 550-pixel row after both text columns and
                // three 5-pixel gaps. For example, maxWidth1 100 and maxWidth2 80 give a 355-pixel
                // track starting at x 105.
                img.Width = 550 - maxWidth1 - maxWidth2 - 15;
                img.SetValue(Canvas.LeftProperty, maxWidth1 + 5);
            }

            i = 0;
            foreach (Image item in image2)
            {
                Image img = item;
                ++i;
                // Bar width is the track width times averagetime / max, rounded up. With the
                // 355-pixel track, an average of 5 and a max of 10 this gives ceil(177.5) = 178.
                double width = Math.Ceiling((550 - maxWidth1 - maxWidth2 - 15) * Convert.ToDouble(img.Tag) / max);

                img.SetValue(Canvas.LeftProperty, maxWidth1 + 5);

                // Only the first eight bars, about what the 248-pixel viewer shows at 30 pixels
                // per row, grow from 0 to their width over 500 ms. Later bars get their final
                // width at once.
                if (i <= 8)
                {
                    DoubleAnimation da = new DoubleAnimation();
                    da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
                    da.From = 0;
                    da.To = width;
                    Storyboard.SetTarget(da, img);
                    Storyboard.SetTargetProperty(da, new PropertyPath(Image.WidthProperty));
                    process.Children.Add(da);
                }
                else
                {
                    img.Width = width;
                }
            }

            // Starts all queued bar animations together.
            process.Begin();
            #endregion
        }

        /// <summary>
        /// 保存导出
        /// </summary>
        private void DoDownLoad(object sender, EventArgs e)
        {
            // Opens the export page in the browser; this handler does not close the dialog.
            BrowserUtils.Navigate("PerformanceViewDownload.gspx");
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void DoClose(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">对应的Form实例</param>
        public PerformanceViewAction(PerformanceViewForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 无参数构造函数
        /// </summary>
        public PerformanceViewAction()
            : base()
        {
        }

        /// <summary>
        /// 创建窗体对象
        /// </summary>
        protected override PerformanceViewForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<PerformanceViewForm>("SystemInfo/PerformanceView.gaml");
        }
    }
}
