/*
 * Edits a piece-work template in a dialog that serves both adding and modifying. Initialize
 * switches to modify mode 'M' when a "baseData" hash is passed, binding it to the form and taking
 * its id; otherwise the mode stays 'A' with id 0. DoOkClick validates the name, sends id, name,
 * user code, use flag, an empty string and the mode to the service in one array, and closes with
 * DoOk on success.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Collections;

namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
    /// <summary>
    /// [类名]GZPieceWorkTemplateAddAction
	/// [描  述]计件模板编辑
    /// </summary>
    ///---------------------------------------------------------------------------------------------------------- 
    public class GZPieceWorkTemplateAddAction : PageAction<GZPieceWorkTemplateAddForm, IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy.GZPieceWorkTemplateAddServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

            if (PageParams.ContainsKey("baseData"))
            {
                Form.DataSource = PageParams["baseData"];
                cModal = 'M';
                Form.lbTitle.Text = "模板类型";
                // baseData must be a HashObject carrying an integer "id"; that id becomes the
                // first element of the save array.
                id = (PageParams["baseData"] as HashObject).GetValue<int>("id");
            }
        }

        /// <summary>
        /// 单击确定件，数据处理
        /// </summary>
        internal void DoOkClick(object sender, EventArgs e)
        {
            string Name = Form.txtName.Text.Trim();
            if (string.IsNullOrEmpty(Name))
            {
                MessageBox.Show("模板名称为空，请重新录入。");
                return;
            }
            // Any '&' anywhere in the name rejects it, and no service call is made.
            if (!(Name.IndexOf('&') < 0))
            {
                MessageBox.Show("名称不能出现''&''这个符号。");
                return;
            }
            string UserCode = Form.txtUserCode.Text.Trim();
            // A checked box is saved as 0 and an unchecked one as 1.
            int Use = Form.cbUse.IsChecked ? 0 : 1;

            int ret = Service.AUPieceWorkTemplate(new object[] { id, Name, UserCode, Use, "", cModal });
            // Only a negative result counts as failure; zero or any positive value closes the
            // dialog with DoOk.
            if (ret < 0)
            {
                MessageBox.Show("数据保存失败，请重新操作。");
            }
            else
                Form.DoOk();
        }

        /// <summary>
        /// 单机checkBox 记录列数据绑定反色
        /// </summary>
        internal void DoCheckBoxDataBind(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // The stored use flag (1 = 在用) is the inverse of the box (checked is saved as 0), so the
            // bound value is flipped.
            cb.IsChecked = !cb.IsChecked;
        }

        //内部操作状态，A：新増、M：修改
        private char cModal = 'A';
        /// <summary>
        /// Stays 0 in add mode and is replaced by the baseData id in modify mode.
        /// </summary>
        private int id = 0;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">对应的Form实例</param>
        public GZPieceWorkTemplateAddAction(GZPieceWorkTemplateAddForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 无参数构造函数
        /// </summary>
        public GZPieceWorkTemplateAddAction()
            : base()
        {
        }

        /// <summary>
        /// 创建窗体对象
        /// </summary>
        protected override GZPieceWorkTemplateAddForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<GZPieceWorkTemplateAddForm>("WAManage/BusinessManage/Setting/GZPieceWorkTemplateAdd.gaml");

        }
    }
}
