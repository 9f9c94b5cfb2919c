/*
 * Defines two proxies derived from FixedAssetBaseServiceProxy, each with its own service path. One
 * looks up a string by an int id, in callback and returning forms. The other requests a list from
 * a parameter object and issues a delete that sends a mode string with an int id and returns no
 * value.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.PAManage.BusinessManage.Proxy
{
    public partial class FixedAssetWorkTimeTotalServiceProxy : FixedAssetBaseServiceProxy
    {
        public FixedAssetWorkTimeTotalServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.PAManage.BusinessManage.FixedAssetWorkTimeTotalService.ajax")
        {
        }

        public void GetFixedAssetType (int id, WebServiceSucceedEventHandler<string> onSuccess)
{
    // The int id is boxed into the values array under the key "id".
    Invoke<string>("GetFixedAssetType", new Carpa.Collections.HashObject(new string[]{"id"}, new object[]{id}), onSuccess, null);
}public string GetFixedAssetType (int id)
{
    return Invoke<string>("GetFixedAssetType", new Carpa.Collections.HashObject(new string[]{"id"}, new object[]{id}));
}
    }

    public partial class FixedAssetBaseOptionServiceProxy : FixedAssetBaseServiceProxy
    {
        public FixedAssetBaseOptionServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.PAManage.BusinessManage.FixedAssetBaseOptionService.ajax")
        {
        }

        /// <summary>
/// 请求固定资产相关单据的来源类型
/// </summary>
public void GetSourceList (Carpa.Collections.IHashObject Params, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
{
    // GetSourceList is callback-only; the whole Params object travels as one value under "Params".
    Invoke<System.Collections.IList>("GetSourceList", new Carpa.Collections.HashObject(new string[]{"Params"}, new object[]{Params}), onSuccess, null);
}

/// <summary>
/// 删除固定资产(卡片族)
/// </summary>
public void DeleteFixedAsset (string cMode, int Id, WebServiceSucceedEventHandler onSuccess)
{
    // Two values go out. The names and values arrays list cMode then Id in the same order, so each
    // name sits at the index of its value.
    Invoke("DeleteFixedAsset", new Carpa.Collections.HashObject(new string[]{"cMode","Id"}, new object[]{cMode,Id}), onSuccess, null);
}    }
}
