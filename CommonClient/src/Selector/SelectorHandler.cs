using System.Collections.Generic;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;

namespace CommonClient.Selector
{
    /// <summary>
    /// 向代理方法传递参数
    /// </summary>
    /// <param name="records">选择选择后的数据记录</param>
    public delegate void SelectedEventHandler(HashObject records);

    /// <summary>
    /// 向代理方法传递参数
    /// </summary>
    /// <param name="records">选择选择后产品列的数据记录</param>
    public delegate void SelectorEventHander(IHashObject records);

    /// <summary>
    /// 自定义选择表格选择后委托
    /// </summary>
    public delegate void AfterSelectorEnterPress(object sender, EnterPressEventArgs e, IHashObject data);

    /// <summary>
    /// 向代理方法传递参数
    /// </summary>
    /// <param name="records">选择选择后产品列的数据记录</param>
    public delegate void SelectorSelectedEventHandler(List<BaseInfo> records);

    /// <summary>
    /// 选择选择后委托
    /// </summary>
    /// <param name="hf">选择选择后联动的HiddenField</param>
    public delegate void SelectorSelectedHandler(HiddenField hf);
}
