using NCS = Galbenia.Windows.Common;
using CommonClient.BaseTypeInfo;
using ClientCommonLibrary.Common;

namespace CommonClient.Selector
{
    /// <summary>
    /// 通用档案选择后处理
    /// </summary>
    /// <param name="records">返回的选择记录</param>
    public delegate void CommonUnitSelectorEventHander(Carpa.Collections.IHashObject records);
}
