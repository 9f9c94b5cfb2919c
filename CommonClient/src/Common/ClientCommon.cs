using CommonClient.BaseTypeInfo;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using ClientCommonLibrary;

namespace CommonClient.Common
{
    /// <summary>
    /// 获取实时电话数方法
    /// </summary>
    /// <param name="count">电话数</param>
    public delegate void OnGetTimingCallCount(int count);
    /// <summary>
    /// 电话来话处理事件
    /// </summary>
    /// <param name="message">来话信息</param>
    public delegate void OnPhoneMessage(string message);
    /// <summary>
    /// 刷新消息
    /// </summary>
    public delegate void OnRefreshMessage();
    /// <summary>
    /// 刷新消息数量
    /// </summary>
    public delegate void OnRefreshMessageCount();
}
