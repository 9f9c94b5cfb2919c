/*
 * Forwards permission-related requests to one remote service: tree loading, reading and changing
 * function and detail rights per group, group and user records, password clearing, manager
 * setting, and an operator's group list. Each method builds a HashObject whose key array names the
 * server parameters in the same order as the values that follow, so the two lists must stay
 * aligned. It then calls the inherited Invoke with the operation name. Methods that take onSuccess
 * hand the result to that callback, typed as the server returns it. Their overloads without a
 * callback return the value from Invoke directly. The class declares no fields.
 */
using Carpa.Collections;
using Carpa.Net;
using System.Collections;

namespace IndustryTradeServer.PlugIn.Proxy
{
    /// <summary>
    /// 人员权限 服务代理
    /// </summary>
    public class PlugInUserPowerServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// All operations below go to the service at this path.
        /// </summary>
        public PlugInUserPowerServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.PlugIn.PlugInUserPowerService.ajax") { }

        /// <summary>
        /// 加载左侧树
        /// </summary>
        /// <param name="onSuccess">成功回调函数, 参数: result(数据字典)</param>
        /// <returns></returns>
        public void GetLeftTree(
            WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess
        ) {
            // The operation takes no parameters, so an empty HashObject is sent. The result
            // arrives as a dictionary.
            base.Invoke<Carpa.Collections.IHashObject>("GetLeftTree", new HashObject(), onSuccess, null);
        }

        /// <summary>
        /// DisplayGridTop
        /// </summary>
        /// <param name="manageName"></param>
        /// <param name="etypeid"></param>
        /// <param name="groupid"></param>
        /// <param name="lmode"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void DisplayGridTop(
           
            string manageName,        
            string etypeid,        
            int groupid,        
            int lmode,
        
            WebServiceSucceedEventHandler<System.Collections.IList> onSuccess
        ) {
            // Four keys are sent in this order: manageName, etypeid, groupid and lmode. groupid
            // and lmode travel as ints, and the other two as strings.
            base.Invoke<System.Collections.IList>("DisplayGridTop", new HashObject(new string[] { "manageName", "etypeid", "groupid", "lmode" }, manageName, etypeid, groupid, lmode), onSuccess, null);
        }



        /// <summary>
        /// GetDetailLimit
        /// </summary>
        /// <param name="ManageName"></param>
        /// <param name="LimitNo"></param>
        /// <param name="etypeid"></param>
        /// <param name="groupid"></param>
        /// <param name="lmode"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void GetDetailLimit(
           
            string ManageName,        
            int LimitNo,        
            string etypeid,        
            int groupid,        
            int lmode,
        
            WebServiceSucceedEventHandler<System.Collections.IList> onSuccess
        ) {
            // Keys are sent spelled exactly as written. ManageName and LimitNo here are
            // capitalized, while DisplayGridTop uses lower-case manageName, so the two are
            // distinct strings to the server.
            base.Invoke<System.Collections.IList>("GetDetailLimit", new HashObject(new string[] { "ManageName", "LimitNo", "etypeid", "groupid", "lmode" }, ManageName, LimitNo, etypeid, groupid, lmode), onSuccess, null);
        }

        /// <summary>
        /// GetDetailLimit
        /// </summary>
        /// <param name="ManageName"></param>
        /// <param name="LimitNo"></param>
        /// <param name="etypeid"></param>
        /// <param name="groupid"></param>
        /// <param name="lmode"></param>
        /// <returns></returns>
        public System.Collections.IList GetDetailLimit(
           string ManageName,        
            int LimitNo,        
            string etypeid,        
            int groupid,        
            int lmode
        ) {
            // Makes the same request as the callback overload above, but the list comes back as
            // the return value of Invoke.
            return base.Invoke<System.Collections.IList>("GetDetailLimit", new HashObject(new string[] { "ManageName", "LimitNo", "etypeid", "groupid", "lmode" }, ManageName, LimitNo, etypeid, groupid, lmode));
        }


        /// <summary>
        /// ModifyOneRowRight
        /// </summary>
        /// <param name="cMode"></param>
        /// <param name="groupId"></param>
        /// <param name="functionNo"></param>
        /// <param name="manageName"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void ModifyOneRowRight(
           
            char cMode,        
            int groupId,        
            int functionNo,        
            string manageName,
        
            WebServiceSucceedEventHandler onSuccess
        ) {
            // cMode is sent as a char ahead of the three other values. The untyped callback
            // delivers no typed result.
            base.Invoke("ModifyOneRowRight", new HashObject(new string[] { "cMode", "groupId", "functionNo", "manageName" }, cMode, groupId, functionNo, manageName), onSuccess, null);
        }


        /// <summary>
        /// ModifyDetailLimit
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="functionNo"></param>
        /// <param name="detailNo"></param>
        /// <param name="manageName"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void ModifyDetailLimit(
           
            int groupId,        
            int functionNo,        
            int detailNo,        
            string manageName,
        
            WebServiceSucceedEventHandler onSuccess
        ) {
            // Takes the same groupId, functionNo and manageName as ModifyOneRowRight, but adds
            // detailNo and has no cMode. The keys use lower camel case, unlike GetDetailLimit's
            // ManageName.
            base.Invoke("ModifyDetailLimit", new HashObject(new string[] { "groupId", "functionNo", "detailNo", "manageName" }, groupId, functionNo, detailNo, manageName), onSuccess, null);
        }


        /// <summary>
        /// DeleteGroup
        /// </summary>
        /// <param name="name"></param>
        /// <param name="id"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void DeleteGroup(
           
            string name,        
            string id,
        
            WebServiceSucceedEventHandler<int> onSuccess
        ) {
            // Both name and id are sent as strings, although group ids are ints in the other
            // methods here. The callback receives an int.
            base.Invoke<int>("DeleteGroup", new HashObject(new string[] { "name", "id" }, name, id), onSuccess, null);
        }


        /// <summary>
        /// AddUserInfo
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="fullName"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void AddUserInfo(
           
            string typeid,        
            string fullName,
        
            WebServiceSucceedEventHandler<int> onSuccess
        ) {
            // typeid and fullName are sent as strings, and the server's int answer goes to
            // onSuccess.
            base.Invoke<int>("AddUserInfo", new HashObject(new string[] { "typeid", "fullName" }, typeid, fullName), onSuccess, null);
        }

        /// <summary>
        /// AddUserInfo
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="fullName"></param>
        /// <returns></returns>
        public int AddUserInfo(
           string typeid,        
            string fullName
        ) {
            // Direct form of AddUserInfo: it sends the same two keys and returns the int from
            // Invoke.
            return base.Invoke<int>("AddUserInfo", new HashObject(new string[] { "typeid", "fullName" }, typeid, fullName));
        }


        /// <summary>
        /// AddUser
        /// </summary>
        /// <param name="baseInfoList"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void AddUser(
           
            System.Collections.IList baseInfoList,
        
            WebServiceSucceedEventHandler onSuccess
        ) {
            // The whole list goes as one value under "baseInfoList". Its items are not unpacked or
            // checked here.
            base.Invoke("AddUser", new HashObject(new string[] { "baseInfoList" }, baseInfoList), onSuccess, null);
        }




        /// <summary>
        /// DeleteUser
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="fullName"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void DeleteUser(
           
            string typeid,        
            string fullName,
        
            WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess
        ) {
            // Sends the same key pair as AddUserInfo and ClearPassword, but the answer is a
            // dictionary rather than an int.
            base.Invoke<Carpa.Collections.IHashObject>("DeleteUser", new HashObject(new string[] { "typeid", "fullName" }, typeid, fullName), onSuccess, null);
        }




        /// <summary>
        /// ClearPassword
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="fullName"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void ClearPassword(
           
            string typeid,        
            string fullName,
        
            WebServiceSucceedEventHandler<int> onSuccess
        ) {
            // Sends typeid and fullName as strings, and the int answer is delivered to onSuccess.
            base.Invoke<int>("ClearPassword", new HashObject(new string[] { "typeid", "fullName" }, typeid, fullName), onSuccess, null);
        }




        /// <summary>
        /// SetManager
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void SetManager(
           
            string typeid,
        
            WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess
        ) {
            // Only typeid is sent, and the result is a dictionary.
            base.Invoke<Carpa.Collections.IHashObject>("SetManager", new HashObject(new string[] { "typeid" }, typeid), onSuccess, null);
        }



        /// <summary>
        /// ModifyRightAll
        /// </summary>
        /// <param name="cMode"></param>
        /// <param name="groupId"></param>
        /// <param name="list"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void ModifyRightAll(
           
            char cMode,        
            int groupId,        
            System.Collections.IList list,
        
            WebServiceSucceedEventHandler onSuccess
        ) {
            // Like ModifyOneRowRight, but sends a whole list under "list" in place of a single
            // functionNo, still alongside cMode and groupId.
            base.Invoke("ModifyRightAll", new HashObject(new string[] { "cMode", "groupId", "list" }, cMode, groupId, list), onSuccess, null);
        }


        /// <summary>
        /// 取得单一人员组别 按拼音序排
        /// </summary>
        /// <param name="AOperatorId">人员Guid或者负责人代码</param>
        /// <param name="onSuccess"></param>
        /// <returns>人员组别数组</returns>
        public void GetOperatorGroup(
           
            string AOperatorId,
        
            WebServiceSucceedEventHandler<System.Collections.IList> onSuccess
        ) {
            // The single string is sent as-is under "AOperatorId". No conversion between the two
            // id forms happens on this side.
            base.Invoke<System.Collections.IList>("GetOperatorGroup", new HashObject(new string[] { "AOperatorId" }, AOperatorId), onSuccess, null);
        }


        /// <summary>
        /// SaveOperatorRightGroup
        /// </summary>
        /// <param name="AOperatorId"></param>
        /// <param name="AGroupXml"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void SaveOperatorRightGroup(
           
            string AOperatorId,        
            string AGroupXml,
        
            WebServiceSucceedEventHandler onSuccess
        ) {
            // AGroupXml is sent as a plain string. Nothing here builds or validates the XML.
            base.Invoke("SaveOperatorRightGroup", new HashObject(new string[] { "AOperatorId", "AGroupXml" }, AOperatorId, AGroupXml), onSuccess, null);
        }


        /// <summary>
        /// CheckUserCount
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void CheckUserCount(
           
           
        
            WebServiceSucceedEventHandler<bool> onSuccess
        ) {
            // The operation takes no parameters, so an empty HashObject is sent, and the bool
            // reaches onSuccess.
            base.Invoke<bool>("CheckUserCount", new HashObject(), onSuccess, null);
        }

        /// <summary>
        /// CheckUserCount
        /// </summary>
        /// <returns></returns>
        public bool CheckUserCount(
            
        ) {
            // Direct form that returns the bool from Invoke.
            return base.Invoke<bool>("CheckUserCount", new HashObject());
        }


        /// <summary>
        /// SetDetailRight
        /// </summary>
        /// <param name="AGroupNo"></param>
        /// <param name="ALimitNo"></param>
        /// <param name="AManageName"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void SetDetailRight(
           
            int AGroupNo,        
            int ALimitNo,        
            string AManageName,
        
            WebServiceSucceedEventHandler onSuccess
        ) {
            // AGroupNo, ALimitNo and AManageName are sent under their own A-prefixed keys, in that
            // order.
            base.Invoke("SetDetailRight", new HashObject(new string[] { "AGroupNo", "ALimitNo", "AManageName" }, AGroupNo, ALimitNo, AManageName), onSuccess, null);
        }

        /// <summary>
        /// SetDetailRight
        /// </summary>
        /// <param name="AGroupNo"></param>
        /// <param name="ALimitNo"></param>
        /// <param name="AManageName"></param>
        /// <returns></returns>
        public void SetDetailRight(
           int AGroupNo,        
            int ALimitNo,        
            string AManageName
        ) {
            // This direct form returns void, so the caller gets nothing back.
            base.Invoke("SetDetailRight", new HashObject(new string[] { "AGroupNo", "ALimitNo", "AManageName" }, AGroupNo, ALimitNo, AManageName));
        }




    }

}
