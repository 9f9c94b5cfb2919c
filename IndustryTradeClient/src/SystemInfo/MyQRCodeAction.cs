/*
 * Shows the current operator's code and name beside a QR code and prints that QR code through the
 * report framework. Initialize fills the labels and encodes a JSON payload into the QR data. The
 * payload holds a function type, the server key, the public database name and the operator's id
 * and name. When printing, DoBeforePrint uploads the QR image bytes to the service under a file
 * name built from the push client ID. It then gives the report one master field whose value points
 * at that uploaded image, sized like the on-screen control, and starts the report. HasPrintRight
 * grants the print right unconditionally.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Collections;

namespace IndustryTradeClient.SystemInfo
{
    /// <summary>
    /// 我的二维码Action
    /// </summary>
    public class MyQRCodeAction : PageAction<MyQRCodeForm, IndustryTradeServer.SystemInfo.Proxy.MyQRCodeServiceProxy>, ClientCommonLibrary.Common.IPrintReportInterceptor, ClientCommonLibrary.Common.IPrintReportCheckRight, ClientCommonLibrary.Common.IPrintSetReportName
    {

        /// <summary>
        /// 页面初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.Form.Title = "我的二维码";

            // The labels and the QR payload all read the logged-in operator from the shared
            // GlobalStaticParams, so they describe whoever is signed in when the page opens.
            this.Form.lblCode.Text = ClientCommonLibrary.Common.GlobalStaticParams.CurrOperatorCode;
            this.Form.lblName.Text = ClientCommonLibrary.Common.GlobalStaticParams.CurrOperatorName;
            this.Form.qrCode.Background = ColorUtils.CreateSolidColorBrush("#ececec");

            // Printing goes through the report interceptor members below, which supply the report
            // data.
            this.Form.printAction.UseCarpaReport = true;

            Newtonsoft.Json.Linq.JObject _functionParams = new Newtonsoft.Json.Linq.JObject();
            _functionParams["functype"] = "binding";
            // ServerContext must contain "key"; ToString on a missing entry would fail before the
            // QR data is set.
            _functionParams["serverid"] = this.ServerContext["key"].ToString();

            _functionParams["custom"] = ClientCommonLibrary.Common.GlobalStaticParams.CurrPubDbName;
            _functionParams["userid"] = ClientCommonLibrary.Common.GlobalStaticParams.CurrOperatorId;
            _functionParams["username"] = ClientCommonLibrary.Common.GlobalStaticParams.CurrOperatorName;

            // The JSON text is inserted into the query string as produced by JObject.ToString,
            // without URL escaping.
            this.Form.qrCode.QRCode.Data = String.Format("http://203.0.113.178/download.html?json={0}", _functionParams.ToString());
        }


        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {

        }

        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            e.MasterData = new HashObject();

            // The image name comes from the push client ID, so each client uploads to and later
            // reads back its own file.
            string fileName = CommonClient.Common.PushServiceClientDelegate.ClientID + ".png";
            //先把客户端生成的二维码，上传到服务端
            this.Service.UploadQRCode(this.Form.qrCode.QRCode.GetBytes(), fileName);

            //先主表数据域
            MasterFieldData _field = new MasterFieldData();
            _field.name = "操作员编号";
            _field.dataField = _field.name;
            _field.value = ClientCommonLibrary.Common.GlobalStaticParams.CurrOperatorCode;

            e.MasterFields.Add(_field);
            e.MasterData.Add(_field.name, _field.value);

            _field = new MasterFieldData();
            _field.name = "我的二维码";
            // The report loads the image over HTTP, from GoodsImage.gspx one level above the
            // application's host source, using the name just uploaded.
            _field.value = new Uri(System.Windows.Application.Current.Host.Source, "../").ToString() + "GoodsImage.gspx?ImageName=" + fileName;
            _field.dataField = _field.name;
            _field.hasValue = true;

            ReportImageInfo _imageInfo = new ReportImageInfo();
            // The printed image keeps the on-screen QR control's width and height.
            _imageInfo.width = this.Form.qrCode.Width;
            _imageInfo.height = this.Form.qrCode.Height;
            _field.imageInfo = _imageInfo;

            e.MasterFields.Clear();
            e.MasterData = new HashObject();

            e.MasterFields.Add(_field);
            e.MasterData.Add(_field.name, _field.value);

            // Data and fields must be filled before DoReport runs, because the report is built
            // from e.MasterFields and e.MasterData.
            e.DoReport();
        }

        public bool HasPrintRight()
        {
            return true;
        }

        public void SetReportName(Grasp.IndustryTrade.Controls.CMControls.CMReportAction action)
        {

        }

        #region 构造函数
        public MyQRCodeAction(MyQRCodeForm form)
            :base(form)
        { }

        public MyQRCodeAction()
        { }
        #endregion

        #region 获取窗体对象
        protected override MyQRCodeForm CreateForm()
        {
            return GamlReader.LoadForm<MyQRCodeForm>(@"SystemInfo/MyQRCode.gaml");
        }
        #endregion
    }
}
