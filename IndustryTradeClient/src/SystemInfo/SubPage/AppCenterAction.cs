/*
 * Builds the app-center page from a list of category records fetched from the service. Each record
 * holds a background picture, one main button and child buttons, with their own image URLs, sizes,
 * offsets and optional links. Tiles are built only when every image URL in the list is non-empty;
 * until then a single bundled default picture is shown and a timer re-fetches the list every
 * second. When a fetch comes back complete, the timer stops, the panel is cleared, and the tiles
 * are built and rendered. Dispose stops the timer so polling ends with the page.
 */
namespace IndustryTradeClient.SystemInfo.SubPage {
    using ClientCommonLibrary;
    using ClientCommonLibrary.Common;
    using Carpa;
    using Carpa.Collections;
    using Carpa.Common;
    using Carpa.Net;
    using Galbenia.Windows;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using IndustryTradeServer.SystemInfo.SubPage.Proxy;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Linq;
    using CommonClient.Common;
    using System.Windows.Threading;
    using System.ServiceModel;
    using Image = Galbenia.Windows.Controls.Image;

    /// <summary>
    /// App-center page: shows server-supplied image tiles, falling back to a default picture and
    /// polling once a second until every tile image URL is ready or the page is closed.
    /// </summary>
    public class AppCenterAction : PageAction<AppCenterForm, AppCenterServiceProxy> {
        /// <summary>
        /// Polling timer with a one-second interval. Its Tick handler is attached and the timer
        /// started only when the first fetch is incomplete, and it is stopped by a complete fetch
        /// or by Dispose.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer() {
            Interval = new TimeSpan(0, 0, 0, 0, 1000)
        };
        public override void Initialize() {
            base.Initialize();
            Service.GetAppCenterAttribute(delegate(IList result) {
                // Stays false on an empty result or on incomplete URLs, and that is what starts
                // polling below.
                Boolean bIsLoadOver = false;
                if (result.Count > 0) {
                    List<IHashObject> attributes = result.Cast<IHashObject>().ToList();
                    if (CheckAppCenterImageLoadOver(attributes)) {
                        bIsLoadOver = true;
                        AnalysisAttribute(attributes);   
                    } else {
                        CreateDefaultImage();
                    }
                } else {
                    CreateDefaultImage();
                }
                // Renders once whichever branch ran, so the default picture is visible while
                // polling goes on.
                Form.vpanle.Render();
                if (!bIsLoadOver) {
                    timer.Tick += new EventHandler(timer_Tick);
                    timer.Start();
                }
            });
        }
        public override void Dispose() {
            base.Dispose();
            // Stopping the timer here keeps later ticks from calling the service and touching the
            // form after the page is gone.
            timer.Stop();
        }
        private void timer_Tick(object sender, EventArgs e) {
            Service.GetAppCenterAttribute(delegate(IList result) {
               
                // An empty or still-incomplete result does nothing here, and the timer retries on
                // the next tick.
                if (result.Count > 0) {
                    List<IHashObject> attributes = result.Cast<IHashObject>().ToList();
                    if (CheckAppCenterImageLoadOver(attributes)) {
                        timer.Stop();
                        // Clearing first removes the default picture that Initialize added, before
                        // the tiles are built.
                        Form.vpanle.Items.Clear();
                        AnalysisAttribute(attributes);
                        Form.vpanle.Render();
                    }
                }
            });
        }
        /// <summary>
        /// Returns false at the first empty NewImgUrl it finds. It checks each category's own
        /// image, its Button record and every entry in its Childrens list. An empty list yields
        /// true, which is why callers check the count first.
        /// </summary>
        private Boolean CheckAppCenterImageLoadOver(List<IHashObject> attributes) {
            foreach (IHashObject attribute in attributes) {
                if (string.IsNullOrEmpty(attribute.GetValue<String>("NewImgUrl")))
                    return false;
                if (string.IsNullOrEmpty(attribute.GetValue<IHashObject>("Button").GetValue<String>("NewImgUrl")))
                    return false;
                foreach (IHashObject button in attribute.GetValue<List<IHashObject>>("Childrens")) {
                    if (string.IsNullOrEmpty(button.GetValue<string>("NewImgUrl")))
                        return false;
                }
            }
            return true;
        }

        private void CreateDefaultImage() {
            Image image = new Image();
            image.UrlKind = UrlKind.Resx; 
            // Resolves to Images/YYZXMRT.png inside the ClientCommonLibrary assembly's resources,
            // loaded as a Resx URL.
            image.Url = string.Format("{0}Images/YYZXMRT.png", "/ClientCommonLibrary;component/");
            Form.vpanle.Items.Add(image);
        }

        /// <summary>
        /// Each category becomes one GridBlock, already added to the panel by CreatCategory. Its
        /// items are the category picture, then the main button, then each child in list order.
        /// </summary>
        private void AnalysisAttribute(List<IHashObject> attributes) {
            GridBlock grid;
            foreach (IHashObject attribute in attributes) {
                grid = CreatCategory(attribute);
                grid.Items.Add(CreateButton(attribute.GetValue<IHashObject>("Button")));
                foreach (IHashObject button in attribute.GetValue<List<IHashObject>>("Childrens")) {
                    grid.Items.Add(CreateButton(button));
                }
            }
        }

        /// <summary>
        /// Position comes from Left and Top as the margin's left and top, with right and bottom set
        /// to zero; width and height are used as given.
        /// </summary>
        private Image CreateButton(IHashObject buttonItem) {
            Image image = new Image();
            image.UrlKind = UrlKind.Url;
            image.Url = buttonItem.GetValue<String>("NewImgUrl");
            image.Hint = buttonItem.GetValue<String>("Hint");
            image.Width = buttonItem.GetValue<int>("Width");
            image.Height = buttonItem.GetValue<int>("Height");
            image.Margin = new Thickness(buttonItem.GetValue<int>("Left"), buttonItem.GetValue<int>("Top"), 0, 0);
            // Only records with a ButtonUrl get the click effect and the handler; the URL is kept
            // in Tag for OpenUrl to read.
            if (!string.IsNullOrEmpty(buttonItem.GetValue<string>("ButtonUrl"))) {
                CommonFunc.SetControlEffect(image);
                image.Tag = buttonItem.GetValue<string>("ButtonUrl");
                image.Click += new EventHandler(OpenUrl);
            }
            return image;
        }

        private void OpenUrl(object sender, EventArgs e) {
            // Tag is set only for images that have a ButtonUrl, and only those images have this
            // handler attached.
            BrowserUtils.Navigate((sender as Image).Tag.ToString(), "", "");
        }

        /// <summary>
        /// The grid is added to the panel before it is returned, so the caller only has to fill it
        /// with buttons.
        /// </summary>
        private GridBlock CreatCategory(IHashObject item) {
            GridBlock grid = new GridBlock();
            grid.Width = item.GetValue<int>("Width");
            grid.Height = item.GetValue<int>("Height");
            Image image = new Image();
            image.UrlKind = UrlKind.Url;
            image.Url = item.GetValue<String>("NewImgUrl");
            grid.Items.Add(image);
            Form.vpanle.Items.Add(grid);
            return grid;
        }
        public AppCenterAction(AppCenterForm form): base(form) {}
        #region 工厂方法
        public AppCenterAction(): base() {}
        protected override AppCenterForm CreateForm() {
            return GamlReader.LoadForm<AppCenterForm>("SystemInfo/SubPage/AppCenter.gaml");
        }
        #endregion
    }
}
