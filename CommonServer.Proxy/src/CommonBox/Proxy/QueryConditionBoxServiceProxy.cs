/*
 * Exposes each QueryConditionBoxService operation as a pair of typed C# methods. Every method
 * copies its parameters into a name array and a value array in the same order. It combines them
 * into a HashObject and hands that, with an operation string equal to the method name, to the
 * inherited Invoke. The overload that takes a WebServiceSucceedEventHandler returns void and
 * passes the callback plus null to Invoke. The overload without a callback returns Invoke's result
 * directly as IHashObject, IList or int, or returns nothing. The class declares no fields, so the
 * methods carry no order among themselves, and what each operation does is left to the service
 * side.
 */
namespace CommonServer.CommonBox.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml.Serialization;

    /// <summary>
    /// Declares no fields of its own; every method below depends only on its arguments and on the
    /// base class set up by the constructor.
    /// </summary>
    public class QueryConditionBoxServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// Passes the fixed service path to the PageServiceProxy base. No method here supplies
        /// another target, so every operation in the class shares this one string.
        /// </summary>
        public QueryConditionBoxServiceProxy() : base("CommonServer/CommonServer.CommonBox.QueryConditionBoxService.ajax")
        {
        }

        /// <summary>
        /// Callback form. onSuccess is typed for an IHashObject, matching the return type of the
        /// direct overload below, and this method itself returns void.
        /// </summary>
        public void GetReportGroupSet(bool ACanSaveQuery, bool APlugInLoad, string AModuleName, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Key names are spelled as the C# parameters and listed in parameter order. Position i
            // here pairs with position i in args, so adding, removing or reordering a parameter
            // means editing both arrays together. Example: (true, false, "Sales") gives
            // ACanSaveQuery=true, APlugInLoad=false, AModuleName="Sales".
            string[] focusAttribs = new string[] { "ACanSaveQuery", "APlugInLoad", "AModuleName" };
            // The two bools are boxed into object slots, and AModuleName is stored exactly as
            // given, including null or empty.
            object[] args = new object[] { ACanSaveQuery, APlugInLoad, AModuleName };
            // The trailing null fills Invoke's fourth parameter; every callback overload in this
            // class passes null there.
            base.Invoke<IHashObject>("GetReportGroupSet", new HashObject(focusAttribs, args), onSuccess, null);
        }

        /// <summary>
        /// Builds the same HashObject as the callback overload and returns Invoke's IHashObject
        /// unchanged, without checking or converting it.
        /// </summary>
        public IHashObject GetReportGroupSet(bool ACanSaveQuery, bool APlugInLoad, string AModuleName)
        {
            string[] focusAttribs = new string[] { "ACanSaveQuery", "APlugInLoad", "AModuleName" };
            object[] args = new object[] { ACanSaveQuery, APlugInLoad, AModuleName };
            return base.Invoke<IHashObject>("GetReportGroupSet", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Takes the same three values in the same key order as GetReportGroupSet, and only the
        /// operation string differs. One set of caller values can therefore feed both calls.
        /// </summary>
        public void LoadTreeData(bool ACanSaveQuery, bool APlugInLoad, string AModuleName, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "ACanSaveQuery", "APlugInLoad", "AModuleName" };
            object[] args = new object[] { ACanSaveQuery, APlugInLoad, AModuleName };
            base.Invoke<IHashObject>("LoadTreeData", new HashObject(focusAttribs, args), onSuccess, null);
        }

        /// <summary>
        /// The method adds no try/catch, so whatever Invoke throws reaches the caller, and a null
        /// result is returned as is.
        /// </summary>
        public IHashObject LoadTreeData(bool ACanSaveQuery, bool APlugInLoad, string AModuleName)
        {
            string[] focusAttribs = new string[] { "ACanSaveQuery", "APlugInLoad", "AModuleName" };
            object[] args = new object[] { ACanSaveQuery, APlugInLoad, AModuleName };
            return base.Invoke<IHashObject>("LoadTreeData", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Unlike the group-set and tree calls, the result is typed as the non-generic IList, so
        /// its items come back as object and the caller must cast them.
        /// </summary>
        public void LoadCurrParam(bool APlugInLoad, int Id, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Example: LoadCurrParam(false, 5) pairs APlugInLoad=false with Id=5. The key is "Id",
            // without the A prefix most other keys carry. The string in this array, not the C#
            // parameter name, is what goes into the HashObject.
            string[] focusAttribs = new string[] { "APlugInLoad", "Id" };
            object[] args = new object[] { APlugInLoad, Id };
            base.Invoke<IList>("LoadCurrParam", new HashObject(focusAttribs, args), onSuccess, null);
        }

        /// <summary>
        /// Direct form; Id is boxed into the value array as an int, so it is not converted to a
        /// string here.
        /// </summary>
        public IList LoadCurrParam(bool APlugInLoad, int Id)
        {
            string[] focusAttribs = new string[] { "APlugInLoad", "Id" };
            object[] args = new object[] { APlugInLoad, Id };
            return base.Invoke<IList>("LoadCurrParam", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Keyed by module name rather than by a numeric id, unlike LoadCurrParam, although both
        /// return IList.
        /// </summary>
        public void LoadQueryParam(bool APlugInLoad, string AModuleName, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string[] focusAttribs = new string[] { "APlugInLoad", "AModuleName" };
            object[] args = new object[] { APlugInLoad, AModuleName };
            base.Invoke<IList>("LoadQueryParam", new HashObject(focusAttribs, args), onSuccess, null);
        }

        /// <summary>
        /// Same pairing as the callback overload, APlugInLoad then AModuleName, with AModuleName
        /// passed through unchanged.
        /// </summary>
        public IList LoadQueryParam(bool APlugInLoad, string AModuleName)
        {
            string[] focusAttribs = new string[] { "APlugInLoad", "AModuleName" };
            object[] args = new object[] { APlugInLoad, AModuleName };
            return base.Invoke<IList>("LoadQueryParam", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Takes the non-generic WebServiceSucceedEventHandler because no typed result is expected,
        /// and calls Invoke without a type argument.
        /// </summary>
        public void DeleteGroup(bool APlugInLoad, int AGroupId, WebServiceSucceedEventHandler onSuccess)
        {
            string[] focusAttribs = new string[] { "APlugInLoad", "AGroupId" };
            object[] args = new object[] { APlugInLoad, AGroupId };
            // The untyped Invoke is used, so this method hands back no value and the callback is
            // the caller's only hook.
            base.Invoke("DeleteGroup", new HashObject(focusAttribs, args), onSuccess, null);
        }

        /// <summary>
        /// Returns void, so a caller learns nothing from this call beyond whether Invoke throws.
        /// </summary>
        public void DeleteGroup(bool APlugInLoad, int AGroupId)
        {
            string[] focusAttribs = new string[] { "APlugInLoad", "AGroupId" };
            object[] args = new object[] { APlugInLoad, AGroupId };
            base.Invoke("DeleteGroup", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Sends the group id together with the new name. AGroupName goes in as given, so an empty
        /// or null name is placed in the HashObject unchanged.
        /// </summary>
        public void ReNameGroup(bool APlugInLoad, int AGroupId, string AGroupName, WebServiceSucceedEventHandler onSuccess)
        {
            string[] focusAttribs = new string[] { "APlugInLoad", "AGroupId", "AGroupName" };
            object[] args = new object[] { APlugInLoad, AGroupId, AGroupName };
            base.Invoke("ReNameGroup", new HashObject(focusAttribs, args), onSuccess, null);
        }

        /// <summary>
        /// Direct form with the same three keys in the same order and no return value.
        /// </summary>
        public void ReNameGroup(bool APlugInLoad, int AGroupId, string AGroupName)
        {
            string[] focusAttribs = new string[] { "APlugInLoad", "AGroupId", "AGroupName" };
            object[] args = new object[] { APlugInLoad, AGroupId, AGroupName };
            base.Invoke("ReNameGroup", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// The only operation here with six arguments and an int result. The int reaches onSuccess
        /// in this form and is returned directly by the overload below.
        /// </summary>
        public void SaveGroupAndDetail(bool APlugInLoad, string AModuleName, string AGroupName, bool ACanSaveQuery, bool AInstantQuery, string detailXml, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // APlugInLoad comes first here while ACanSaveQuery is fourth, the reverse of
            // GetReportGroupSet, because the order follows each method's parameter list. Example:
            // (true, "Sales", "G1", false, true, xml) gives APlugInLoad=true, AModuleName="Sales",
            // AGroupName="G1", ACanSaveQuery=false, AInstantQuery=true, detailXml=xml.
            string[] focusAttribs = new string[] { "APlugInLoad", "AModuleName", "AGroupName", "ACanSaveQuery", "AInstantQuery", "detailXml" };
            object[] args = new object[] { APlugInLoad, AModuleName, AGroupName, ACanSaveQuery, AInstantQuery, detailXml };
            base.Invoke<int>("SaveGroupAndDetail", new HashObject(focusAttribs, args), onSuccess, null);
        }

        /// <summary>
        /// Returns the int from Invoke&lt;int&gt; without a range check. No sentinel value is
        /// chosen here, so a failed call shows up only through whatever Invoke does.
        /// </summary>
        public int SaveGroupAndDetail(bool APlugInLoad, string AModuleName, string AGroupName, bool ACanSaveQuery, bool AInstantQuery, string detailXml)
        {
            string[] focusAttribs = new string[] { "APlugInLoad", "AModuleName", "AGroupName", "ACanSaveQuery", "AInstantQuery", "detailXml" };
            object[] args = new object[] { APlugInLoad, AModuleName, AGroupName, ACanSaveQuery, AInstantQuery, detailXml };
            return base.Invoke<int>("SaveGroupAndDetail", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// AId leads the key list, followed by AInstantQuery and APlugInLoad. This matches the
        /// parameter order, not the APlugInLoad-first order used by most other methods that take
        /// APlugInLoad.
        /// </summary>
        public void UpdateInstantQueryStatus(int AId, bool AInstantQuery, bool APlugInLoad, WebServiceSucceedEventHandler onSuccess)
        {
            string[] focusAttribs = new string[] { "AId", "AInstantQuery", "APlugInLoad" };
            object[] args = new object[] { AId, AInstantQuery, APlugInLoad };
            base.Invoke("UpdateInstantQueryStatus", new HashObject(focusAttribs, args), onSuccess, null);
        }

        /// <summary>
        /// Direct form with the same three keys and no return value.
        /// </summary>
        public void UpdateInstantQueryStatus(int AId, bool AInstantQuery, bool APlugInLoad)
        {
            string[] focusAttribs = new string[] { "AId", "AInstantQuery", "APlugInLoad" };
            object[] args = new object[] { AId, AInstantQuery, APlugInLoad };
            base.Invoke("UpdateInstantQueryStatus", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Unlike SaveGroupAndDetail, this takes an existing AGroupId with no name or flags, and
        /// yields no int. detailXml is passed as an opaque string, and nothing here parses or
        /// escapes it.
        /// </summary>
        public void SaveDetail(bool APlugInLoad, int AGroupId, string detailXml, WebServiceSucceedEventHandler onSuccess)
        {
            string[] focusAttribs = new string[] { "APlugInLoad", "AGroupId", "detailXml" };
            object[] args = new object[] { APlugInLoad, AGroupId, detailXml };
            base.Invoke("SaveDetail", new HashObject(focusAttribs, args), onSuccess, null);
        }

        /// <summary>
        /// Direct form; detailXml travels unchanged under the "detailXml" key.
        /// </summary>
        public void SaveDetail(bool APlugInLoad, int AGroupId, string detailXml)
        {
            string[] focusAttribs = new string[] { "APlugInLoad", "AGroupId", "detailXml" };
            object[] args = new object[] { APlugInLoad, AGroupId, detailXml };
            base.Invoke("SaveDetail", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// From here to the end, every operation takes one string under the key "typeId" and yields
        /// an IHashObject; GetBtypeName alone adds a second key. The operations differ only in the
        /// string passed to Invoke.
        /// </summary>
        public void GetAtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // typeId stays a string and is not parsed as a number. A null typeId becomes a null
            // value under the "typeId" key.
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetAtypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        /// <summary>
        /// Direct form; returns Invoke's IHashObject for "GetAtypeName" as is.
        /// </summary>
        public IHashObject GetAtypeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetAtypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// This is the only lookup with a second key: mode is appended after typeId, so the
        /// HashObject holds typeId and then mode.
        /// </summary>
        public void GetBtypeName(string typeId, string mode, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Example: GetBtypeName("T1", "M1") pairs typeId="T1" with mode="M1", and both stay
            // strings.
            string[] focusAttribs = new string[] { "typeId", "mode" };
            object[] args = new object[] { typeId, mode };
            base.Invoke<IHashObject>("GetBtypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        /// <summary>
        /// Direct form with the same two keys; the returned IHashObject is not inspected before it
        /// is returned.
        /// </summary>
        public IHashObject GetBtypeName(string typeId, string mode)
        {
            string[] focusAttribs = new string[] { "typeId", "mode" };
            object[] args = new object[] { typeId, mode };
            return base.Invoke<IHashObject>("GetBtypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Same shape as GetAtypeName, differing only in the operation string "GetPtypeName".
        /// </summary>
        public void GetPtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetPtypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetPtypeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetPtypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Same single-key pattern. The method name and the literal "GetTitypeName" are separate,
        /// so renaming one does not rename the other.
        /// </summary>
        public void GetTitypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetTitypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetTitypeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetTitypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Single typeId lookup; the result type and argument handling are identical to the lookups
        /// above.
        /// </summary>
        public void GetEtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetEtypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetEtypeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetEtypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Same pattern, with "GetKtypeName" as the operation string.
        /// </summary>
        public void GetKtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetKtypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetKtypeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetKtypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Same pattern, with "GetDtypeName" as the operation string.
        /// </summary>
        public void GetDtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetDtypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetDtypeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetDtypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Same pattern, with "GetRtypeName" as the operation string.
        /// </summary>
        public void GetRtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetRtypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetRtypeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetRtypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// The literal keeps the capital T of the method name. It is a separate string, so it must
        /// be edited along with the method if either is renamed.
        /// </summary>
        public void GetVchTypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetVchTypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetVchTypeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetVchTypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Another capital-T name; the literal "GetQTypeName" is copied verbatim from the method
        /// name.
        /// </summary>
        public void GetQTypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetQTypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetQTypeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetQTypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// GetCustom1Name through GetCustom4Name are four identical pairs that differ only in the
        /// digit inside the operation string.
        /// </summary>
        public void GetCustom1Name(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetCustom1Name", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetCustom1Name(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetCustom1Name", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Same as GetCustom1Name except for the digit 2 in the operation string.
        /// </summary>
        public void GetCustom2Name(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetCustom2Name", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetCustom2Name(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetCustom2Name", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Same as GetCustom1Name except for the digit 3 in the operation string.
        /// </summary>
        public void GetCustom3Name(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetCustom3Name", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetCustom3Name(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetCustom3Name", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Same as GetCustom1Name except for the digit 4 in the operation string.
        /// </summary>
        public void GetCustom4Name(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetCustom4Name", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetCustom4Name(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetCustom4Name", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Single typeId lookup under the operation string "GetUserDefineName", with the usual
        /// IHashObject result.
        /// </summary>
        public void GetUserDefineName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetUserDefineName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetUserDefineName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetUserDefineName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// GetWTypeName and GetMTypeName use a capital T, unlike most lookups here such as
        /// GetPtypeName. The literal passed to Invoke follows each method name exactly.
        /// </summary>
        public void GetWTypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetWTypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetWTypeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetWTypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Same capital-T pattern, with "GetMTypeName" as the operation string.
        /// </summary>
        public void GetMTypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetMTypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetMTypeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetMTypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// GetFeeName drops the "type" part of the naming pattern but is otherwise the same
        /// single-key lookup.
        /// </summary>
        public void GetFeeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetFeeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetFeeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetFeeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Same pattern, with "GetOPtypeName" as the operation string.
        /// </summary>
        public void GetOPtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetOPtypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetOPtypeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetOPtypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Same pattern, with "GetGZtypeName" as the operation string.
        /// </summary>
        public void GetGZtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetGZtypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetGZtypeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetGZtypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// Same pattern, with "GetGXtypeName" as the operation string.
        /// </summary>
        public void GetGXtypeName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetGXtypeName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        public IHashObject GetGXtypeName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetGXtypeName", new HashObject(focusAttribs, args));
        }

        /// <summary>
        /// The last lookup, following the same single typeId key and IHashObject result as every
        /// lookup above.
        /// </summary>
        public void GetPositionName(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            base.Invoke<IHashObject>("GetPositionName", new HashObject(focusAttribs, args), onSuccess, null);
        }

        /// <summary>
        /// Direct form; returns the IHashObject from Invoke for "GetPositionName" without change.
        /// </summary>
        public IHashObject GetPositionName(string typeId)
        {
            string[] focusAttribs = new string[] { "typeId" };
            object[] args = new object[] { typeId };
            return base.Invoke<IHashObject>("GetPositionName", new HashObject(focusAttribs, args));
        }
    }
}
