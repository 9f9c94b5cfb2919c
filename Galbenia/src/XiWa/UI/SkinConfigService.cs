/*
 * Skin web methods. SaveSkin writes posted data under Skin in the SkinConfig JSON store, while the
 * read methods go through the __SkinConfig client cache provider, which must be registered.
 * GetAllSkinName maps each skin key to its skinName. GetCurrentSkin returns the first skin, in key
 * order, whose skinName equals the flag.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web.Script.UI;

namespace Galbenia.XiWa.UI
{
	public class SkinConfigService : PageService
	{
		public override void Initialize()
		{
			base.Initialize();
		}

		[WebMethod]
		public void SaveSkin(IHashObject data)
		{
			UIConfigStoreBase store = new UIConfigJsonFileStore("SkinConfig");
			// 保存皮肤到一个文件
            store.SaveData("Skin", data);
		}

		[WebMethod]
		public IHashObject GetAllSkinName()
		{
			IHashObject allData = this.GetAllSkin();
			IHashObject returnData = new HashObject();
			if (allData == null) return returnData;

			foreach (String key in allData.Keys)
			{
				// Each value must be a HashObject, or the cast throws.
				returnData.Add(key, ((HashObject)allData[key])["skinName"]);
			}
			return returnData;
		}

		[WebMethod]
		public IHashObject GetCurrentSkin(string skinFlag)
		{
			IHashObject allData = this.GetAllSkin();
			IHashObject theData = null;
			// Null is returned both when there are no skins and when no name matches.
			if (allData == null) return theData;
			foreach (String key in allData.Keys)
			{
				HashObject skin = (HashObject)allData[key];
				if (skin != null && skin["skinName"] != null && skinFlag == skin["skinName"].ToString())
				{
					theData = skin;
					break;
				}
			}
			return theData;
		}

		[WebMethod]
		public IHashObject GetAllSkin()
		{
			IClientCacheProvider provider = Settings.ClientCacheProviders["__SkinConfig"];
			return (IHashObject)provider.GetData();
		}
	}
}
