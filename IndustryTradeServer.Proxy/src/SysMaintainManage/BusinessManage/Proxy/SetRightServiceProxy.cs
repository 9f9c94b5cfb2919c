/*
 * Client proxy for the rights-setting page. It reads the left tree and the group and per-function
 * limit grids, edits rights for single rows or whole sets of functions, adds and deletes users,
 * clears passwords, and checks function access and the user count. Every call is a thin wrapper
 * that names the remote method, packs its arguments into a HashObject from a key array and
 * matching values, and goes through Invoke. Several operations have both a callback form and a
 * form that returns the result directly, and the two must stay identical in method name and keys.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
	public class SetRightServiceProxy : PageServiceProxy
	{
		public SetRightServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.SetRightService.ajax")
		{
		}

		public void GetLeftTree(WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("GetLeftTree", new HashObject(), onSuccess, null);
		}

		public void CheckGroupIsExists(string groupid, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("CheckGroupIsExists", new HashObject(new string[]{"groupid"}, groupid), onSuccess, null);
		}

		public bool CheckGroupIsExists(string groupid)
		{
			return Invoke<bool>("CheckGroupIsExists", new HashObject(new string[]{"groupid"}, groupid));
		}

		/// <summary>
		/// functionno and etypeid travel as strings while groupid and lmode are ints. The result is
		/// an untyped IList passed to onSuccess.
		/// </summary>
		public void DisplayGridTop(string functionno, string etypeid, int groupid, int lmode, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("DisplayGridTop", new HashObject(new string[]{"functionno", "etypeid", "groupid", "lmode"}, functionno, etypeid, groupid, lmode), onSuccess, null);
		}

		/// <summary>
		/// The keys use the casing sLimitNo, groupId, typeId and lMode, unlike the all-lower-case
		/// keys of DisplayGridTop. Both overloads must send them exactly so.
		/// </summary>
		public void GetDetailLimit(int sLimitNo, int groupId, string typeId, int lMode, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetDetailLimit", new HashObject(new string[]{"sLimitNo", "groupId", "typeId", "lMode"}, sLimitNo, groupId, typeId, lMode), onSuccess, null);
		}

		public IList GetDetailLimit(int sLimitNo, int groupId, string typeId, int lMode)
		{
			return Invoke<IList>("GetDetailLimit", new HashObject(new string[]{"sLimitNo", "groupId", "typeId", "lMode"}, sLimitNo, groupId, typeId, lMode));
		}

		/// <summary>
		/// Here functionNo is an int, whereas ModifyDetailLimit sends it as a string and
		/// ModifyRightAll as an IList. The key name is the same in all three, so the type sent
		/// depends on which method is called.
		/// </summary>
		public void ModifyOneRowRight(char cMode, int groupId, int functionNo, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("ModifyOneRowRight", new HashObject(new string[]{"cMode", "groupId", "functionNo"}, cMode, groupId, functionNo), onSuccess, null);
		}

		public void ModifyDetailLimit(int groupId, string functionNo, int detailNo, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("ModifyDetailLimit", new HashObject(new string[]{"groupId", "functionNo", "detailNo"}, groupId, functionNo, detailNo), onSuccess, null);
		}

		/// <summary>
		/// Both name and id are sent, and id is a string here, not the int groupId used by
		/// ModifyOneRowRight.
		/// </summary>
		public void DeleteGroup(string name, string id, WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke<int>("DeleteGroup", new HashObject(new string[]{"name", "id"}, name, id), onSuccess, null);
		}

		/// <summary>
		/// The callback and returning forms send identical keys, and the int result is passed on
		/// unchanged.
		/// </summary>
		public void AddUserInfo(string typeid, string fullName, WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke<int>("AddUserInfo", new HashObject(new string[]{"typeid", "fullName"}, typeid, fullName), onSuccess, null);
		}

		public int AddUserInfo(string typeid, string fullName)
		{
			return Invoke<int>("AddUserInfo", new HashObject(new string[]{"typeid", "fullName"}, typeid, fullName));
		}

		/// <summary>
		/// The whole list goes as one value under baseInfoList. Its elements are not checked or
		/// converted here, so their shape is whatever the caller built.
		/// </summary>
		public void AddUser(IList baseInfoList, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("AddUser", new HashObject(new string[]{"baseInfoList"}, baseInfoList), onSuccess, null);
		}

		public void DeleteUser(string typeid, string fullName, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("DeleteUser", new HashObject(new string[]{"typeid", "fullName"}, typeid, fullName), onSuccess, null);
		}

		public void ClearPassword(string typeid, string fullName, WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke<int>("ClearPassword", new HashObject(new string[]{"typeid", "fullName"}, typeid, fullName), onSuccess, null);
		}

		public void SetManager(string typeid, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("SetManager", new HashObject(new string[]{"typeid"}, typeid), onSuccess, null);
		}

		/// <summary>
		/// groupId is a string here while ModifyOneRowRight takes an int. functionNo is a whole
		/// IList sent as one value, so one request carries many function numbers.
		/// </summary>
		public void ModifyRightAll(char cMode, string groupId, IList functionNo, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("ModifyRightAll", new HashObject(new string[]{"cMode", "groupId", "functionNo"}, cMode, groupId, functionNo), onSuccess, null);
		}

		public void CheckFun(string nFunction, string anGroupID, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("CheckFun", new HashObject(new string[]{"nFunction", "anGroupID"}, nFunction, anGroupID), onSuccess, null);
		}

		public bool CheckFun(string nFunction, string anGroupID)
		{
			return Invoke<bool>("CheckFun", new HashObject(new string[]{"nFunction", "anGroupID"}, nFunction, anGroupID));
		}

		/// <summary>
		/// Only a callback form exists, and the key AOperatorId keeps its capital A exactly as the
		/// service expects it under that name.
		/// </summary>
		public void GetOperatorGroup(string AOperatorId, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetOperatorGroup", new HashObject(new string[]{"AOperatorId"}, AOperatorId), onSuccess, null);
		}

		/// <summary>
		/// The group assignment travels as one XML string under AGroupXml; this proxy neither
		/// builds nor parses it.
		/// </summary>
		public void SaveOperatorRightGroup(string AOperatorId, string AGroupXml, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("SaveOperatorRightGroup", new HashObject(new string[]{"AOperatorId", "AGroupXml"}, AOperatorId, AGroupXml), onSuccess, null);
		}

		/// <summary>
		/// Parameterless check; the bool reaches the caller through onSuccess or as the return
		/// value of the next overload.
		/// </summary>
		public void CheckUserCount(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("CheckUserCount", new HashObject(), onSuccess, null);
		}

		public bool CheckUserCount()
		{
			return Invoke<bool>("CheckUserCount", new HashObject());
		}

		/// <summary>
		/// Neither overload yields a value. The callback form only calls onSuccess, and the other
		/// form gives the caller no result at all.
		/// </summary>
		public void SetDetailRight(int AGroupNo, int ALimitNo, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("SetDetailRight", new HashObject(new string[]{"AGroupNo", "ALimitNo"}, AGroupNo, ALimitNo), onSuccess, null);
		}

		public void SetDetailRight(int AGroupNo, int ALimitNo)
		{
			Invoke("SetDetailRight", new HashObject(new string[]{"AGroupNo", "ALimitNo"}, AGroupNo, ALimitNo));
		}
	}
}
