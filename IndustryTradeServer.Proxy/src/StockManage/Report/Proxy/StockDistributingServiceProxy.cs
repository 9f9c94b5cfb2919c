/*
 * Forwards report calls to the remote service named by the path in the constructor, adding group,
 * check and setting calls to GatherReportParentServiceProxy. Every method builds a HashObject of
 * named arguments and passes it, with the remote method name, to the inherited Invoke. Most calls
 * come as a pair. One overload returns void and gives the result to a
 * WebServiceSucceedEventHandler callback; the other returns the result directly. GetGroups and
 * ShowExpan exist only in callback form. This class declares no fields of its own.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using Carpa.Collections;
    using Carpa.Net;
    using CommonServer.Report.Proxy;

    /// <summary>
    /// 类名：StockDistributingServiceProxy
    /// 描述：库存分布表控制层
    /// </summary>
    public class StockDistributingServiceProxy : GatherReportParentServiceProxy
    {
        /// <summary>
        /// Each instance is tied to this one literal path, since no constructor takes another.
        /// </summary>
        public StockDistributingServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockDistributingService.ajax")
        {
        }

        #region Process Methods
        /// <summary>
        /// 方法：GetGroups
        /// 功能描述：根据ID获取组集合
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="onSuccess"></param>
        public void GetGroups(int groupId, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The group id is sent under the key "groupId". The remote method name is a plain
            // string the compiler does not check, so it must be kept in step with the service by
            // hand.
            var hashObject = new HashObject(
                new string[] { 
				  "groupId"
                }, 
                new object[] { 
				  groupId				}
            );
            
			Invoke<IList>(
                "GetGroups",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetGroups1
        /// 功能描述：
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="onSuccess"></param>
        public void GetGroups1(int groupId, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Same request shape as GetGroups, differing only in the method name "GetGroups1" that
            // is sent.
            var hashObject = new HashObject(
                new string[] { 
				  "groupId"
                }, 
                new object[] { 
				  groupId				}
            );
            
			Invoke<IList>(
                "GetGroups1",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：GetGroups1
        /// 功能描述：获取组集（级次扩张辅助）处理
        /// </summary>
        /// <param name="groupId"></param>
        public IList GetGroups1(int groupId)
        {
            // Returning overload of GetGroups1. It builds its own copy of the same HashObject, so
            // a change to the key or method name must be made in both overloads.
            var hashObject = new HashObject(
                new string[] { 
				  "groupId"
                }, 
                new object[] { 
				  groupId				}
            );
            
            return Invoke<IList>("GetGroups1", hashObject);
        }
		
        /// <summary>
        /// 方法：CheckCKgroup
        /// 功能描述：
        /// </summary>
        /// <param name="Groupid"></param>
        /// <param name="onSuccess"></param>
        public void CheckCKgroup(int Groupid, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // The key is spelled "Groupid", unlike the "groupId" key used by GetGroups, GetGroups1
            // and ShowExpan. It is copied from the parameter name and sent exactly as written.
            var hashObject = new HashObject(
                new string[] { 
				  "Groupid"
                }, 
                new object[] { 
				  Groupid				}
            );
            
			Invoke<int>(
                "CheckCKgroup",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：CheckCKgroup
        /// 功能描述：检查是否有仓库
        /// </summary>
        /// <param name="Groupid"></param>
        public int CheckCKgroup(int Groupid)
        {
            // Returning form of CheckCKgroup. It builds the identical "Groupid" argument and
            // returns the int from Invoke unchanged.
            var hashObject = new HashObject(
                new string[] { 
				  "Groupid"
                }, 
                new object[] { 
				  Groupid				}
            );
            
            return Invoke<int>("CheckCKgroup", hashObject);
        }
		
        /// <summary>
        /// 方法：CheckPurview
        /// 功能描述：检查当前用户的预览权限
        /// </summary>
        /// <param name="functionNo"></param>
        /// <param name="onSuccess"></param>
        public void CheckPurview(int functionNo, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            var hashObject = new HashObject(
                new string[] { 
				  "functionNo"
                }, 
                new object[] { 
				  functionNo				}
            );
            
			Invoke<bool>(
                "CheckPurview",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：CheckPurview
        /// 功能描述：检查当前用户的预览权限
        /// </summary>
        /// <param name="functionNo"></param>
        public bool CheckPurview(int functionNo)
        {
            // Returning form of CheckPurview. The bool from Invoke is passed straight back, with
            // no interpretation here.
            var hashObject = new HashObject(
                new string[] { 
				  "functionNo"
                }, 
                new object[] { 
				  functionNo				}
            );
            
            return Invoke<bool>("CheckPurview", hashObject);
        }
		
        /// <summary>
        /// 方法：ShowQtyFooter
        /// 功能描述：找库存分布表配置信息，展现合计行
        /// </summary>
        /// <param name="onSuccess"></param>
        public void ShowQtyFooter(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // ShowQtyFooter takes no arguments. The HashObject is therefore built empty, and only
            // the method name identifies the request.
            var hashObject = new HashObject(
            );
            
			Invoke<bool>(
                "ShowQtyFooter",
	            hashObject,
                onSuccess
            );
        }
		
        /// <summary>
        /// 方法：ShowQtyFooter
        /// 功能描述：
        /// </summary>
        public bool ShowQtyFooter()
        {
            // Returning form with the same empty argument set; the caller gets the bool directly.
            var hashObject = new HashObject(
            );
            
            return Invoke<bool>("ShowQtyFooter", hashObject);
        }

        /// <summary>
        /// Sends two ints under the lower-case keys "functionno" and "detailno". These differ in
        /// case from the "functionNo" key used by CheckPurview.
        /// </summary>
        public void CheckPreview(int functionno, int detailno, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            var hashObject = new HashObject(
                new string[] { 
				  "functionno",				  "detailno"
                }, 
                new object[] { 
				  functionno,				  detailno				}
            );
            
			Invoke<bool>(
                "CheckPreview",
	            hashObject,
                onSuccess
            );
        }

        /// <summary>
        /// Returning counterpart of CheckPreview. It uses the same two keys in the same order and
        /// returns the bool from Invoke.
        /// </summary>
        public bool CheckPreview(int functionno, int detailno)
        {
            var hashObject = new HashObject(
                new string[] { 
				  "functionno",				  "detailno"
                }, 
                new object[] { 
				  functionno,				  detailno				}
            );
            
            return Invoke<bool>("CheckPreview", hashObject);
        }

        /// <summary>
        /// Parameterless call whose only input is the method name "checkk"; the list result is
        /// given to onSuccess.
        /// </summary>
        public void checkk(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            var hashObject = new HashObject(
            );
            
			Invoke<IList>(
                "checkk",
	            hashObject,
                onSuccess
            );
        }

        /// <summary>
        /// Returning form of checkk. It sends an empty HashObject and returns the IList from Invoke
        /// as is.
        /// </summary>
        public IList checkk()
        {
            var hashObject = new HashObject(
            );
            
            return Invoke<IList>("checkk", hashObject);
        }
		
        /// <summary>
        /// 方法：ShowExpan
        /// 功能描述：4.2中将展现级次扩张替换为展现级次扩张辅助，所以，级次扩张辅助不一定有值，此处新增该方法
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="onSuccess"></param>
        public void ShowExpan(int groupId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // ShowExpan has no returning overload, so callers must handle the bool inside
            // onSuccess.
            var hashObject = new HashObject(
                new string[] { 
				  "groupId"
                }, 
                new object[] { 
				  groupId				}
            );
            
			Invoke<bool>(
                "ShowExpan",
	            hashObject,
                onSuccess
            );
        }
        #endregion
    }
}
