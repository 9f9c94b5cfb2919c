/*
 * Builds and drives the barcode ask form. CreateForm produces the BarcodeAskForm by loading the
 * BarcodeAsk.gaml layout through GamlReader. Two click handlers either close the form or hand
 * confirmation to the form's DoOk. One constructor takes an existing form, and the parameterless
 * one leaves the form to be supplied by CreateForm.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using System.Windows.Controls;
using System.Windows.Browser;
using CommonClient;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
	/// <summary>
	/// 货号登记窗体类
	/// </summary>
	public class BarcodeAskAction : PageAction<BarcodeAskForm, BarcodeAskServiceProxy>
	{	
		public override void Initialize()
		{
			base.Initialize();			
		} 
		/// <summary>
		/// Close handler; this method only closes the form and saves nothing.
		/// </summary>
		internal void DobtnCloseClick(object sender, EventArgs e)
		{
			Form.Close();	
		}

		/// <summary>
		/// OK handler; all confirmation behavior is left to the form's DoOk.
		/// </summary>
		internal void DobtnOkClick(object sender, EventArgs e)
		{
			Form.DoOk();
		}

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">关联的窗体</param>
        public BarcodeAskAction(BarcodeAskForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BarcodeAskAction()
        {
        }
        #endregion

        /// <summary>
        /// 加载窗体布局
        /// </summary>
        protected override BarcodeAskForm CreateForm()
        {
            // The path is relative and must match where the layout file lives; the result comes
            // back typed as BarcodeAskForm.
            return GamlReader.LoadForm<BarcodeAskForm>("BasicInfo/BusinessManage/BarcodeAsk.gaml");
        }
	}
}
