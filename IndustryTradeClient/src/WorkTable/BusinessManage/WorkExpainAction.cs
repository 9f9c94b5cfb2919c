/*
 * Shows a static work-desk introduction page. Initialize only points its background and four
 * picture controls at system images resolved through CommonFunc.GetSYSImageName, and the page has
 * no handlers of its own.
 */
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using IndustryTradeServer.WorkTable.BusinessManage.Proxy;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
	public class WorkExpainAction : Galbenia.Windows.Controls.PageAction<WorkExpainForm, WorkExpainServiceProxy>
	{
		/// <summary>
		/// 窗口初始化
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
            // Each control gets its image by file name, with the same true flag passed for all
            // five.
            Form.backImage.Url = ClientCommonLibrary.Common.CommonFunc.GetSYSImageName("工作台背景.png", true);
            Form.image1.Url = ClientCommonLibrary.Common.CommonFunc.GetSYSImageName("审批管理.jpg", true);
            Form.image2.Url = ClientCommonLibrary.Common.CommonFunc.GetSYSImageName("任务管理.jpg", true);
            Form.image3.Url = ClientCommonLibrary.Common.CommonFunc.GetSYSImageName("日程管理.jpg", true);
            Form.image4.Url = ClientCommonLibrary.Common.CommonFunc.GetSYSImageName("消息管理.jpg", true);
		}

        #region 构造函数

        public WorkExpainAction(WorkExpainForm form)
			: base(form)
        { }

        public WorkExpainAction()
			: base()
        { }
		
		protected override WorkExpainForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<WorkExpainForm>("WorkTable/BusinessManage/WorkExpain.gaml");
		}

        #endregion
	}
}
