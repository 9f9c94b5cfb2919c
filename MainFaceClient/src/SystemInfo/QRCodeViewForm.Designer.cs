#pragma warning disable 1591

namespace MainFaceClient.SystemInfo {
    
    
    /// <summary>
    /// QRCodeViewForm
    /// </summary>
    public class QRCodeViewForm : global::Galbenia.Windows.Controls.Form {
        
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMQRCodeBox qrcode;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.qrcode = this.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMQRCodeBox>("qrcode");
            QRCodeViewAction c = ((QRCodeViewAction)(this.Action));
            this.Closed += c.DoClosed;
        }
        
        public QRCodeViewForm() {
        }
    }
}

#pragma warning restore 1591
