/*
 * Connects the DlanModSonCol page form to its service proxy through the generic PageAction base.
 * It adds nothing beyond the base class except loading the form layout.
 */
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.Proxy;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Carpa.Net;
using Carpa.Common;

namespace IndustryTradeClient.FAManage.Report
{
    public class DlanModSonColAction : PageAction<DlanModSonColForm, DlanModSonColServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        public DlanModSonColAction(DlanModSonColForm form)
            : base(form)
        {
        }

        public DlanModSonColAction()
        {
        }

        /// <summary>
        /// Loads the form layout from the GAML file at this relative path, typed as
        /// DlanModSonColForm.
        /// </summary>
        protected override DlanModSonColForm CreateForm()
        {
            return GamlReader.LoadForm<DlanModSonColForm>("FAManage/Report/DlanModSonCol.gaml");
        }
    }
}
