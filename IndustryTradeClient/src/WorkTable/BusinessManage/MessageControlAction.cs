/*
 * Initialize runs the base setup and then the virtual InitControls. InitControls fetches the
 * "grid" DataGrid and, when the form has a "queryParams" hidden field, takes that field's value as
 * the query parameter hash. Without that field, queryParams keeps the empty HashObject it was
 * created with. Both are protected fields, so a derived action that overrides InitControls can
 * fill them differently.
 */
using System;
using Galbenia.Windows.Controls;
using Carpa.Collections;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
    /// <summary>
    /// [类名]MessageControlAction
    /// [描  述]  签报收发文状态监控
    /// </summary>
    ///---------------------------------------------------------------------------------------------------------- 
    public class MessageControlAction : PageAction<MessageControlForm, IndustryTradeServer.WorkTable.BusinessManage.Proxy.MessageControlServiceProxy>
    {
        /// <summary>
        /// 信息列表
        /// </summary>
        protected DataGrid grid;

        /// <summary>
        /// 数据集
        /// </summary>
        protected IHashObject queryParams = new HashObject();

        /// <summary>
        /// 页面初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            InitControls();
        }

        /// <summary>
        /// 初始化所有的控件
        /// </summary>
        protected virtual void InitControls()
        {
            // The direct cast throws InvalidCastException if a control named "grid" exists but is
            // not a DataGrid.
            grid = (DataGrid)Form.FindControl("grid");

            // The field is looked up by name twice. Its value is taken with as, so a value that is
            // not a HashObject leaves queryParams null rather than the empty default.
            if (Form.FindControl<HiddenField>("queryParams") != null)
                queryParams = Form.FindControl<HiddenField>("queryParams").Value as HashObject;
        }

        /// <summary>
        /// 查询点击
        /// </summary>
        internal void BtnQueryClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 行点击
        /// </summary>
        internal void ListDblClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 系统信息查询
        /// </summary>
        internal void BtnMsgQueryClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 获取在线人数信息
        /// </summary>
        internal void BtnGetOnlineClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 群发系统信息
        /// </summary>
        internal void BtnMultiMsgClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 联系人查询
        /// </summary>
        internal void BtnContactClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 查看活动详情
        /// </summary>
        internal void RowDblClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 显示所有系统消息
        /// </summary>
        internal void BtnShowAllSysMsg(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 清空所有系统消息
        /// </summary>
        internal void BtnClearAllSysMsg(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 用户消息明细
        /// </summary>
        internal void BtnShowAllUserMsg(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 发送系统消息
        /// </summary>
        internal void BtnSendMsg(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">对应的Form实例</param>
        public MessageControlAction(MessageControlForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 无参数构造函数
        /// </summary>
        public MessageControlAction()
            : base()
        {
        }

        /// <summary>
        /// 创建窗体对象
        /// </summary>
        protected override MessageControlForm CreateForm()
        {
            // The page layout is read from the gaml file at this path, the same pattern every
            // action here follows in CreateForm.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<MessageControlForm>("WorkTable/BusinessManage/MessageControl.gaml");
        }
    }
}
