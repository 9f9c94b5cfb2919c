using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Script;

namespace Galbenia.XiWa.Script
{
    /// <summary>The kind of value a base-info display field holds.</summary>
    public enum XWFieldType
    {
        String,
        Text,
        Number,
        Decimal,
        Date,
        DateTime,
        CustomBaseInfo,
        DropDown
    }

    /// <summary>How a number type is shown: plain, or in the accounting form.</summary>
    public enum XWNumberFormat
    {
        StandardFormat,
        AccountingFormat
    }

    /// <summary>How a number type is rounded to its digits.</summary>
    public enum NumberRoundMode
    {
        Normal
    }

    /// <summary>The kind of a business data parameter; no kind is named by the callers yet.</summary>
    public enum XWBusinessDataParamKind
    {
    }

    /// <summary>How a pager shows grouped data.</summary>
    public enum GroupingState
    {
        None,
        Expand,
        Collapse,
        BaseInfoFilter
    }

    /// <summary>What a pager groups its rows by.</summary>
    public enum GroupType
    {
        BaseInfo,
        Date
    }

    /// <summary>Reads the rows of a base-info type changed since a version, for the base-info cache.</summary>
    public interface IXWBaseInfoCacheDataProvider
    {
        IHashObjectList GetDelta(int lastMaxVersion);
    }

    /// <summary>Names the fields of a base-info type the current user may not see.</summary>
    public interface IXWColumnPermitProvider
    {
        string[] GetDisallowFields(string typeName);
    }

    /// <summary>Gives a business value (by its display name) to the report formulas.</summary>
    public interface IXWBusinessDataProvider
    {
        string GetData(IHashObject param);

        object GetParams();
    }

    /// <summary>Registers the base-info configs of the current account (profile).</summary>
    public interface IXWProfileBaseInfoProvider
    {
        void RegisterProfileBaseInfo();
    }

    /// <summary>What the host program gives the XiWa services: its users and base-info trees.</summary>
    public interface IXWHostService
    {
        IHashObjectList GetUserList();

        IHashObjectList GetBaseInfoChildren(string typeName, string parentId);
    }

    /// <summary>The database the XiWa query pages read, and how they run a procedure on it.</summary>
    public interface IXWQueryProvider
    {
        string GetConnectionString();

        DataTable ExecuteProcedure(DbHelper dbHelper, string procedureName, IHashObject queryParams);
    }

    /// <summary>Checks of the host program before self-defined data is added, changed or removed.</summary>
    public interface ISelfData
    {
        void CheckEnableAddTypeData(IHashObject values);

        void CheckEnableEditTypeData(IHashObject values);

        void CheckEnableRemoveTypeData(string id, string dataTypeId);
    }

    /// <summary>Loads and saves the user's settings of a number type.</summary>
    public interface IXWNumberTypeConfigStoreProvider
    {
        XWNumberTypeStoreInfo LoadInfo(string typeName);

        void SaveInfo(string typeName, XWNumberTypeInfo info);
    }

    /// <summary>Gives the number-type settings of every account (profile), by account key.</summary>
    public interface IProfileNumberTypeProvider
    {
        IDictionary<string, XWNumberTypes> GetProfileNumberTypeInfo();
    }
}
