using System;
using System.IO;
using System.Text;
using System.Web;

namespace Galbenia.Web.Script.UI
{
    /// <summary>Stores UI settings (grid filters, report limits, skins, ...) by key.</summary>
    public abstract class UIConfigStoreBase
    {
        public abstract object LoadData(string key);

        public abstract void SaveData(string key, object data);
    }

    /// <summary>
    /// Keeps each setting as a JSON file under data/UIConfig/&lt;name&gt;/ of the web
    /// application; per user (the default) in a folder of the account and user that the
    /// registered grid config store names.
    /// </summary>
    public class UIConfigJsonFileStore : UIConfigStoreBase
    {
        readonly string name;
        readonly bool byUser;

        public UIConfigJsonFileStore(string name)
            : this(name, true)
        {
        }

        public UIConfigJsonFileStore(string name, bool byUser)
        {
            this.name = name;
            this.byUser = byUser;
        }

        internal static string DataDirectory
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"); }
        }

        /// <summary>The folder of the session's account and user, "_" parts where the session holds none.</summary>
        internal static string UserFolder(string profileKeySessionVarName, string userIdSessionVarName)
        {
            HttpContext context = HttpContext.Current;
            object profile = context == null || context.Session == null || profileKeySessionVarName == null ? null : context.Session[profileKeySessionVarName];
            object user = context == null || context.Session == null || userIdSessionVarName == null ? null : context.Session[userIdSessionVarName];
            return Path.Combine(profile == null ? "_" : StringUtils.GetHashCode(profile.ToString()), user == null ? "_" : SafeName(user.ToString()));
        }

        internal static string SafeName(string key)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                key = key.Replace(c, '_');
            }
            return key;
        }

        string FileName(string key)
        {
            string folder = Path.Combine(DataDirectory, "UIConfig", name);
            if (byUser)
            {
                GridConfigJsonFileStore store = GridConfig.StoreProvider;
                folder = Path.Combine(folder, UserFolder(store == null ? Settings.ProfileKeySessionVarName : store.ProfileKeySessionVarName, store == null ? null : store.UserIdSessionVarName));
            }
            return Path.Combine(folder, SafeName(key) + ".json");
        }

        /// <summary>The stored value, or null when nothing is stored under the key.</summary>
        public override object LoadData(string key)
        {
            string file = FileName(key);
            return File.Exists(file) ? JsonValues.Parse(File.ReadAllText(file, Encoding.UTF8)) : null;
        }

        public override void SaveData(string key, object data)
        {
            string file = FileName(key);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonValues.ToJson(data), Encoding.UTF8);
        }
    }

    /// <summary>The saved configuration of one grid: captions, visible columns, expressions, ...</summary>
    [Serializable]
    public class GridConfigData : HashObject
    {
        public IHashObject ColumnsCaption
        {
            get { return GetValue<IHashObject>("ColumnsCaption"); }
            set { this["ColumnsCaption"] = value; }
        }

        public IHashObject ColumnsVisible
        {
            get { return GetValue<IHashObject>("ColumnsVisible"); }
            set { this["ColumnsVisible"] = value; }
        }
    }

    /// <summary>Keeps each grid's configuration as a JSON file per account and user.</summary>
    public class GridConfigJsonFileStore
    {
        public GridConfigJsonFileStore(string userIdSessionVarName)
            : this(null, userIdSessionVarName)
        {
        }

        public GridConfigJsonFileStore(string profileKeySessionVarName, string userIdSessionVarName)
        {
            ProfileKeySessionVarName = profileKeySessionVarName;
            UserIdSessionVarName = userIdSessionVarName;
        }

        public string ProfileKeySessionVarName { get; private set; }

        public string UserIdSessionVarName { get; private set; }

        string FileName(string gridId)
        {
            return Path.Combine(UIConfigJsonFileStore.DataDirectory, "GridConfig", UIConfigJsonFileStore.UserFolder(ProfileKeySessionVarName, UserIdSessionVarName), UIConfigJsonFileStore.SafeName(gridId) + ".json");
        }

        /// <summary>The grid's saved configuration, or null when none is saved.</summary>
        public virtual GridConfigData LoadData(string gridId)
        {
            string file = FileName(gridId);
            if (!File.Exists(file)) return null;
            IHashObject values = JsonValues.Parse(File.ReadAllText(file, Encoding.UTF8)) as IHashObject;
            GridConfigData data = new GridConfigData();
            if (values != null)
            {
                foreach (var pair in values) data[pair.Key] = pair.Value;
            }
            return data;
        }

        public virtual void SaveData(string gridId, GridConfigData data)
        {
            string file = FileName(gridId);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonValues.ToJson(data), Encoding.UTF8);
        }
    }

    /// <summary>Where grid configurations are stored.</summary>
    public static class GridConfig
    {
        public static GridConfigJsonFileStore StoreProvider { get; private set; }

        public static void RegisterStoreProvider(GridConfigJsonFileStore provider)
        {
            StoreProvider = provider;
        }
    }
}
