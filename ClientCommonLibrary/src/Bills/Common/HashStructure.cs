/*
 * Copies values between an object's public fields and hash objects by reflection, so a derived
 * data class can be turned into an IHashObject and filled back from a dictionary. ToHash and
 * FillHash write every public field under its exact name. ToBillHash does the same and, for a
 * BillData, adds a "details" list built from each BillDetail's ToHash. FromHash walks the fields,
 * finds a value under the lower-cased or exact field name, and hands it to SetFieldInfoValue,
 * which picks a conversion by field type and falls back to ChangeType. A failed conversion throws
 * FromDicException unless IsShowError is false, in which case that field keeps its old value.
 */
using System;
using Carpa.Collections;
using System.Reflection;
using ClientCommonLibrary.Common;
using System.Collections.Generic;
using System.Collections;

namespace ClientCommonLibrary.Bills.Common
{
    public class HashStructure
    {
        /// <summary>
        /// Defaults to true, so a field that fails conversion in FromHash throws; set it to false
        /// to skip such fields quietly and keep converting the rest.
        /// </summary>
        private bool isShowError = true;
        public bool IsShowError
        {
            get { return isShowError; }
            set { isShowError = value; }
        }
        public IHashObject ToHash()
        {
            IHashObject obj = new HashObject();
            Type type = this.GetType();
            // GetFields() without binding flags returns only public fields, so private state such
            // as isShowError and properties such as IsShowError never reach the hash.
            foreach (FieldInfo f in type.GetFields())
            {
                HashBaseStructure.EnsureKey(obj, f.Name);
                obj[f.Name] = f.GetValue(this);
            }
            return obj;
        }

        public IHashObject ToBillHash()
        {
            IHashObject obj = new HashObject();
            Type type = this.GetType();
            foreach (FieldInfo f in type.GetFields())
            {
                HashBaseStructure.EnsureKey(obj, f.Name);
                obj[f.Name] = f.GetValue(this);
            }
            // The cast needs the instance to be a BillData, otherwise it throws; with no details
            // the "details" key is not added at all.
            if (((BillData)(this)).Details.Count > 0)
            {
                HashBaseStructure.EnsureKey(obj, "details");
                List<IHashObject> details = new List<IHashObject>();
                foreach (BillDetail f in ((BillData)(this)).Details)
                {
                    details.Add(f.ToHash());
                }
                obj["details"] = details;
            }
            return obj;
        }




        /// <summary>
        /// Writes into the caller's hash rather than a new one, so values already stored under a
        /// field's name are overwritten.
        /// </summary>
        public void FillHash(ref IHashObject obj)
        {
            Type type = this.GetType();
            foreach (FieldInfo f in type.GetFields())
            {
                HashBaseStructure.EnsureKey(obj, f.Name);
                obj[f.Name] = f.GetValue(this);
            }
        }
        /// <summary>
        /// Overridable hook for filling detail data; the base behaviour is plain FromHash.
        /// </summary>
        public virtual void SetDetailData(IHashObject obj)
        {
            FromHash(obj);
        }
        /// <summary>
        /// Converts a raw value to the target type: the string "red" for an enum is parsed ignoring
        /// case, the number 2 becomes that enum's member with value 2, and "5" for int? is first
        /// turned into int 5 and then passed to the Nullable constructor.
        /// </summary>
        public static object ChangeType(object value, Type type)
        {
            // A null value for a generic type becomes a fresh instance from Activator, such as an
            // empty List<T>; for any other type null is returned.
            if (value == null && type.IsGenericType)
                return Activator.CreateInstance(type);
            if (value == null)
                return null;
            if (type == value.GetType())
                return value;
            if (type.IsEnum)
            {
                if (value is string)
                    return Enum.Parse(type, value as string, true);
                else
                    return Enum.ToObject(type, value);
            }
            if (!type.IsInterface && type.IsGenericType)
            {
                Type innerType = type.GetGenericArguments()[0];
                object innerValue = ChangeType(value, innerType);
                return Activator.CreateInstance(type, new object[] { innerValue });
            }
            if (value is string && type == typeof(Guid))
                return new Guid(value as string);
            if (value is string && type == typeof(Version))
                return new Version(value as string);
            // Values that Convert cannot handle are returned unchanged and left for SetValue to
            // accept or reject.
            if (!(value is IConvertible))
                return value;
            // A null provider makes Convert use the current culture when parsing strings such as
            // "1.5".
            return Convert.ChangeType(value, type, null);
        }
        /// <summary>
        /// 设置字段信息
        /// </summary>
        /// <param name="fieldinfo"></param>
        /// <param name="item"></param>
        protected virtual void SetFieldInfoValue(FieldInfo fieldinfo, object item)
        {
            // item is not null here because SetHash filters out null and DBNull before calling.
            Type neededType = fieldinfo.FieldType;
            // A DateTime stored into a string field keeps only the date, as year, month and day
            // joined by hyphens.
            if (item.GetType() == typeof(DateTime) && neededType == typeof(string))
                fieldinfo.SetValue(this, Convert.ToDateTime(item).ToString("yyyy-MM-dd"));
            else if (neededType == typeof(List<QueryFields>))
                fieldinfo.SetValue(this, GetQueryFieldsList(item as List<QueryFields>));
            else if (neededType == typeof(int))
                fieldinfo.SetValue(this, AppUtils.ToInt32(item));
            else if (neededType == typeof(Int64))
                fieldinfo.SetValue(this, AppUtils.ToInt64(item));
            else if (neededType == typeof(double))
                fieldinfo.SetValue(this, AppUtils.ToDouble(item));
            else if (neededType.BaseType == typeof(Enum))
                fieldinfo.SetValue(this, ChangeType(item, neededType));
            else
                fieldinfo.SetValue(this, ChangeType(item, neededType));
        }

        /// <summary>
        /// 由于查询需要用到深度复制而类又不能进行深度复制，因此做此处理
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        private List<QueryFields> GetQueryFieldsList(List<QueryFields> items)
        {
            // Copies the five members into new QueryFields objects, so the field's list and its
            // items are distinct from the source's; a null list stays null.
            if (items == null)
                return null;
            List<QueryFields> qlist = new List<QueryFields>();
            foreach (QueryFields qf in items)
            {
                QueryFields newQuery = new QueryFields();
                newQuery.baseType = qf.baseType;
                newQuery.labelQueryType = qf.labelQueryType;
                newQuery.label = qf.label;
                newQuery.value = qf.value;
                newQuery.text = qf.text;
                qlist.Add(newQuery);
            }
            return qlist;
        }

        public void FromHash(IDictionary<string, object> obj)
        {
            Type type = this.GetType();
            foreach (FieldInfo f in type.GetFields())
            {
                // A key matches when it is all lower-case or spelled exactly as declared: field
                // BillCode matches "billcode" or "BillCode" but not "BILLCODE". Fields with no
                // matching key keep their current value.
                var name = f.Name.ToLower();
                if (!obj.ContainsKey(name) && !obj.ContainsKey(f.Name))
                    continue;
                SetHash(obj, f, name);
            }
        }
        private void SetHash(IDictionary<string, object> obj, FieldInfo fieldinfo, string fieldname)
        {
            try
            {
                object fieldvalue = null;
                if (obj.ContainsKey(fieldname))
                {
                    fieldvalue = obj[fieldname];
                }
                // Checked second, so an exact-name key wins when both spellings are present.
                if (obj.ContainsKey(fieldinfo.Name))
                {
                    fieldvalue = obj[fieldinfo.Name];
                }
                // Null and DBNull are skipped, which leaves the field unchanged.
                if (fieldvalue != null && fieldvalue.GetType() != typeof(DBNull))
                {
                    SetFieldInfoValue(fieldinfo, fieldvalue);
                }
            }
            catch (Exception e)
            {
                // The message is the inner message with the field name appended directly, without
                // a separator; when IsShowError is false the exception is swallowed and FromHash
                // moves on to the next field.
                if (IsShowError)
                    throw new FromDicException(e.Message + fieldinfo.Name);
            }
        }
        /// <summary>
        /// Private, so code outside this class can catch it only as Exception.
        /// </summary>
        private class FromDicException : Exception
        {
            public FromDicException(string msg)
                : base(msg)
            { }
        }
    }
}
