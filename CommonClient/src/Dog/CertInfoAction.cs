/*
 * Binds the certificate-info form to its service proxy, adds nothing to base initialization, and
 * builds its form from a GAML layout.
 */
using Galbenia.Windows;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;

using CommonClient.Dog;
using CommonClient.Common;
using CommonServer.Dog.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Common;


namespace CommonClient.Dog
{
    public class CertInfoAction : PageAction<CertInfoForm
        , CertInfoServiceProxy>
    {
        /// <summary>
        /// 初始化事件
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        public CertInfoAction(CertInfoForm form) : base(form) { }
        public CertInfoAction() : base() { }

        protected override CertInfoForm CreateForm()
        {
            // The layout is read from this relative path, so moving or renaming the GAML file
            // breaks form creation.
            return GamlReader.LoadForm<CertInfoForm>("Dog/CertInfo.gaml");
        }
    }
}
