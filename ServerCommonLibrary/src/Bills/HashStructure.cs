/*
 * Copies an object's public fields to and from a string-keyed hash by reflection. ToHash and
 * FillHash write each public field under its exact name. FromHash looks each field up by its
 * lowercased or exact name and passes the value through SetHash to SetFieldInfoValue, which
 * converts it to the field's type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills
{
    public class HashStructure
    {
        #region toHash

        public IHashObject ToHash()
        {
            IHashObject ret = new HashObject();
            Type thisType = GetType();
            FieldInfo[] fieldinfos = thisType.GetFields();
            foreach (FieldInfo f in fieldinfos)
            {
                HashBaseStructure.EnsureKey(ret, f.Name);
                ret[f.Name] = f.GetValue(this);
            }

            return ret;
        }

        /// <summary>
        /// Works like ToHash, but writes into the caller's hash, so existing keys with a field's
        /// name are overwritten.
        /// </summary>
        public void FillHash(ref IHashObject obj)
        {
            Type thisType = GetType();
            foreach (FieldInfo f in thisType.GetFields())
            {
                HashBaseStructure.EnsureKey(obj, f.Name);
                obj[f.Name] = f.GetValue(this);
            }
        }

        #endregion

        #region FromHash

        public virtual void SetDetailData(IHashObject obj)
        {
            FromHash(obj);
        }

        protected virtual void SetFieldInfoValue(FieldInfo fieldinfo, object item)
        {
            // A nullable field is converted to its underlying type, so an int? field receives an
            // int.
            Type type = Nullable.GetUnderlyingType(fieldinfo.FieldType) ?? fieldinfo.FieldType;

            // A DateTime going into a string field is stored as a yyyy-MM-dd text. Enum fields are
            // built with Enum.ToObject, and all other values go through Convert.ChangeType.
            if ((item.GetType() == typeof(DateTime)) && (type == typeof(string)))
                fieldinfo.SetValue(this, Convert.ToDateTime(item).ToString("yyyy-MM-dd"));
            else if (type.BaseType == typeof(Enum))
                fieldinfo.SetValue(this, Enum.ToObject(type, item));
            else fieldinfo.SetValue(this, Convert.ChangeType(item, type, null));
        }

        public void FromHash(IDictionary<string, object> obj)
        {
            Type thisType = GetType();
            foreach (FieldInfo fieldinfo in thisType.GetFields())
            {
                string fieldname = fieldinfo.Name.ToLower();
                // Fields with neither key keep their current values.
                if ((!obj.ContainsKey(fieldname)) && (!obj.ContainsKey(fieldinfo.Name)))
                    continue;

                SetHash(obj, fieldinfo, fieldname);
            }
        }

        private void SetHash(IDictionary<string, object> obj, FieldInfo fieldinfo, string fieldname)
        {
            try
            {
                object item = null;
                if (obj.ContainsKey(fieldname))
                {
                    item = obj[fieldname];
                }

                // The exact name is read second, so it wins. For field Qty with "qty"=1 and
                // "Qty"=2, the field gets 2.
                if (obj.ContainsKey(fieldinfo.Name))
                {
                    item = obj[fieldinfo.Name];
                }

                // Null and DBNull leave the field unchanged.
                if ((item != null) && (item.GetType() != typeof (DBNull)))
                {
                    SetFieldInfoValue(fieldinfo, item);
                }
            }
            catch (Exception err)
            {
                // The field name is appended directly to the original message, with no separator.
                throw new FromDicException(err.Message + fieldinfo.Name);
            }
        }

        private class FromDicException : Exception
        {
            public FromDicException(String msg)
                : base(msg)
            {
            }
        }

        #endregion
    }
}
