using NCS = Galbenia.Windows.Common;
using CommonClient.BaseTypeInfo;
using Galbenia.Windows.Controls.PagedGrid;
using Grasp.IndustryTrade.Controls.FlexGrid;
using ClientCommonLibrary.Common;

namespace CommonClient.Selector
{
    /// <summary>
    /// 通用档案选择后处理
    /// </summary>
    /// <param name="records">返回的选择记录</param>
    public delegate void CommonUnitSelectorEventHander(Carpa.Collections.IHashObject records);
}
