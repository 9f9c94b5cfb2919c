/*
 * Exposes five remote calls on one service path, all callback-only. GetLeftTree and BaseIsExists
 * send nothing, and GetRightTree sends a mode string. RtCopyBaseRights sends a mode plus two id
 * strings and returns no value, while RtModifyBaseRights sends five values and gets an int.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public partial class BaseRightsSetServiceProxy : PageServiceProxy
    {
        public BaseRightsSetServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.BaseRightsSetService.ajax")
        {
        }

        /// <summary>
/// 基础档案权限设置：
/// 获取基础档案各种类型的数据
/// </summary>
public void GetLeftTree (WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
{
    // No arguments, so an empty HashObject is passed; the result is a single IHashObject rather
    // than a list.
    Invoke<Carpa.Collections.IHashObject>("GetLeftTree", new Carpa.Collections.HashObject(), onSuccess, null);
}

/// <summary>
/// 基础档案权限设置：
/// 针对当前用户获取所有可选的权限(按模块分类)
/// </summary>
/// <param name="mode">设置模式</param>
public void GetRightTree (string mode, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
{
    Invoke<Carpa.Collections.IHashObject>("GetRightTree", new Carpa.Collections.HashObject(new string[]{"mode"}, new object[]{mode}), onSuccess, null);
}

/// <summary>
/// 基础档案权限设置：
/// 判断当前用户是否已经设置过基础档案权限或权限级数
/// </summary>
public void BaseIsExists (WebServiceSucceedEventHandler<bool> onSuccess)
{
    Invoke<bool>("BaseIsExists", new Carpa.Collections.HashObject(), onSuccess, null);
}

/// <summary>
/// 基础档案权限设置：
/// 复制基础档案权限
/// </summary>
/// <param name="cmode">设置模式</param>
public void RtCopyBaseRights (string cmode, string setypeid, string tetypeid, WebServiceSucceedEventHandler onSuccess)
{
    // setypeid and tetypeid are both strings listed in that order in the names and values arrays.
    // Swapping them at the call site swaps them in the request too, since nothing here tells them
    // apart.
    Invoke("RtCopyBaseRights", new Carpa.Collections.HashObject(new string[]{"cmode","setypeid","tetypeid"}, new object[]{cmode,setypeid,tetypeid}), onSuccess, null);
}

/// <summary>
/// 基础档案权限设置：
/// 修改基础档案权限
/// </summary>
/// <param name="cmode">设置模式</param>
public void RtModifyBaseRights (string cmode, string baseType, string etypeid, string baseTypeID, int baseIsLeaf, WebServiceSucceedEventHandler<int> onSuccess)
{
    // baseIsLeaf is an int rather than a bool, so any integer value is passed along unchecked, and
    // the int result comes only through onSuccess.
    Invoke<int>("RtModifyBaseRights", new Carpa.Collections.HashObject(new string[]{"cmode","baseType","etypeid","baseTypeID","baseIsLeaf"}, new object[]{cmode,baseType,etypeid,baseTypeID,baseIsLeaf}), onSuccess, null);
}

    }
}
