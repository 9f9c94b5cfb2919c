using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace CommonClient.BaseTypeInfo
{
    /// <summary>
    /// 更新处理通知
    /// </summary>
    /// <param name="canUpdate">客户端是否已更新完毕，如果不通过时开发者可以进行限制处理</param>
    public delegate void DataUpdateEventHandler(bool canUpdate);
}
