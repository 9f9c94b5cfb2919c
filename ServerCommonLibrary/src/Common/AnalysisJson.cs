/*
 * Downloads a JSON banner description from a fixed web address on a background thread and turns
 * each "domainN" section into a TItemAttribute with its main button and child buttons. It then
 * starts asynchronous downloads of every referenced image. Finished downloads are saved in a
 * TempImage folder under CommonFunc.GetSystemDirectory, and the owning object's NewImgUrl is set
 * to the relative TempImage path. The attribute list is static, so all instances share it; each
 * run clears and refills it in place, and GetAppCenterAttribute returns that same live list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Drawing.Imaging;
using System.Threading;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ServerCommonLibrary.Common
{
	public class TItemButton
	{
		public string ButtonUrl;
		public string ButtonImgUrl;
		public string NewImgUrl;
		public string Hint;
		public int Width;
		public int Height;
		public int Left;
		public int Top;
	}

	public class TItemAttribute
	{
		public string BackImgUrl;
		public string NewImgUrl;
		public TItemButton Button;
		public int ButtonCount;
		public int Width;
		public int Height;
		public List<TItemButton> Childrens;
	}

	public class AnalysisJson
	{
		public static Boolean HasDownLoadAppCenter = false;

        private static List<TItemAttribute> AppCenterAttribute = new List<TItemAttribute>();
		//异步调用
		private Thread th;
		/// <summary>
		/// Returns at once; the list fills while the thread runs and images arrive later still, so
		/// readers may see it empty or partial.
		/// </summary>
		public void BeginLoadAppCenter()
		{
			th = new Thread(ThreadRun);
			th.Start();
		}

        public static List<TItemAttribute> GetAppCenterAttribute() {
                return AppCenterAttribute;
        }

		private void ThreadRun()
		{
            // Clearing first means a failed fetch or parse leaves the list empty or holding only
            // the sections parsed before the error.
            AppCenterAttribute.Clear();
            String json = CommonFunc.GetUrlHtml("http://www.vendor.example/banner/net/"); 
            try
			{
                if (!String.IsNullOrEmpty(json))
                {
                    /***
							  * 获得域名个数
							  */
                    var jo = JsonConvert.DeserializeObject(json) as JObject;
                    int AppCenterDomainCount = 0;
                    try
                    {
                        // domaincount is read as a string and converted; any failure leaves the
                        // count at zero, so no sections are read. With "2", sections domain1 and
                        // domain2 are parsed.
                        AppCenterDomainCount = AppUtils.ToInt32(jo.GetValue<string>("domaincount"));
                    }
                    catch
                    {
                        AppCenterDomainCount = 0;
                    }
                    for (int index = 0; index < AppCenterDomainCount; index++)
                    {
                        // Each call re-parses the whole JSON; an exception in one section ends the
                        // loop and keeps the sections already added.
                        AppCenterAttribute.Add(GetJsonToAttribute(json, "domain" + (index + 1).ToString()));
                    }
                }
			}
			catch (Exception)
			{
			}
			// Image loading runs even when parsing failed, and its exceptions are swallowed as
			// well.
			try
			{
				LoadHttpImage();
			}
			catch (Exception)
			{
			}
		}

		private void LoadHttpImage()
		{
			// Each image gets its own WebClient, with the owning object passed as UserState so the
			// completion handler knows where to store the new path.
			foreach (TItemAttribute item in AppCenterAttribute)
			{
				WebClient webClient = new WebClient();
				webClient.DownloadDataCompleted += new DownloadDataCompletedEventHandler(webClient1_DownloadDataCompleted);
				// Background images are resolved against the fixed site root, button images
				// against each button's own url.
				webClient.DownloadDataAsync(new Uri(GetImageUrl("http://www.vendor.example/", item.BackImgUrl)), item);
				DownButtonImage(item.Button);
				foreach (TItemButton button in item.Childrens)
				{
					DownButtonImage(button);
				}
			}
		}

		private void DownButtonImage(TItemButton button)
		{
			WebClient webClient = new WebClient();
			webClient.DownloadDataCompleted += new DownloadDataCompletedEventHandler(webClient2_DownloadDataCompleted);
			webClient.DownloadDataAsync(new Uri(GetImageUrl(button.ButtonUrl, button.ButtonImgUrl)), button);
		}

		private void SetNewImageUrl()
		{
			foreach (TItemAttribute include in AppCenterAttribute)
			{
				include.NewImgUrl = GetNewImageUrl(include.BackImgUrl);
				include.Button.NewImgUrl = GetNewImageUrl(include.Button.ButtonImgUrl);
				foreach (TItemButton button in include.Childrens)
				{
					button.NewImgUrl = GetNewImageUrl(button.ButtonImgUrl);
				}
			}
		}

		private void webClient2_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
		{
			// Only uncancelled downloads are saved; a failed download makes e.Result throw inside
			// the try, so the object keeps its old NewImgUrl. Files are named after the last
			// segment of the image URL, so two images with the same name overwrite each other.
			if (e.Cancelled == false)
			{
				var imgUrl = Path.GetFileName((e.UserState as TItemButton).ButtonImgUrl);
				try
				{
					File.WriteAllBytes(GetImagePatch() + imgUrl, e.Result);
					(e.UserState as TItemButton).NewImgUrl = GetNewImageUrl(imgUrl);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Same handling as webClient2_DownloadDataCompleted, but for a section's background image.
		/// </summary>
		private void webClient1_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
		{
			if (e.Cancelled == false)
			{
				var imgUrl = Path.GetFileName((e.UserState as TItemAttribute).BackImgUrl);
				try
				{
					File.WriteAllBytes(GetImagePatch() + imgUrl, e.Result);
					(e.UserState as TItemAttribute).NewImgUrl = GetNewImageUrl(imgUrl);
				}
				catch (Exception)
				{
				}
			}
		}

		private string GetNewImageUrl(string fileName)
		{
            // Keeps only the file name, e.g. img/b.png becomes TempImage/b.png, matching the file
            // name the download handlers write.
            return "TempImage/" + System.IO.Path.GetFileName(fileName);
		}

		private String GetImagePatch()
		{
            // The trailing backslash lets a file name be appended directly; the folder is created
            // on first use.
            var imagePatch = CommonFunc.GetSystemDirectory() + @"\TempImage\";
            if (!System.IO.Directory.Exists(imagePatch))
                System.IO.Directory.CreateDirectory(imagePatch);
            return imagePatch;
            
		}

		private String GetImageUrl(string url, string pic)
		{
			if (!pic.Contains("http://"))
				return url + pic;
			else
				return pic;
		}

		/// <summary>
		/// patch selects the section key; a missing key makes jo[patch] null, so ToObject throws
		/// and ThreadRun catches it.
		/// </summary>
		public TItemAttribute GetJsonToAttribute(string json, string patch)
		{
			TItemAttribute item = new TItemAttribute();
            var jo = JsonConvert.DeserializeObject(json) as JObject;
			var jt = jo[patch].ToObject<JObject>();
          
				item.BackImgUrl = jt.GetValue<string>("backimg").Trim();
				// ButtonCount stores picscount as given, but the child loop below follows the
				// actual length of the pics array.
				item.ButtonCount = jt.GetValue<int>("picscount");
				item.Width = jt.GetValue<int>("width");
				item.Height = jt.GetValue<int>("height");
				item.Button = new TItemButton();
				var button = jt.GetValue<JObject>("button");
				item.Button.ButtonUrl = button.GetValue<string>("url");
				item.Button.ButtonImgUrl = button.GetValue<string>("pic");
				item.Button.Width = button.GetValue<int>("width");
				item.Button.Height = button.GetValue<int>("height");
				item.Button.Left = button.GetValue<int>("left");
				item.Button.Top = button.GetValue<int>("top");
				item.Button.Hint = button.GetValue<string>("hint");
				item.Childrens = new List<TItemButton>();
				// Each child entry is read with the same fields as the main button and appended in
				// array order.
				for (int cindex = 0; cindex < jt.GetValue<JToken>("pics").Count(); cindex++)
				{
					button = jt.GetValue<JToken>("pics")[cindex].ToObject<JObject>();
					var titembutton = new TItemButton();
					titembutton.ButtonUrl = button.GetValue<string>("url");
					titembutton.ButtonImgUrl = button.GetValue<string>("pic");
					titembutton.Width = button.GetValue<int>("width");
					titembutton.Height = button.GetValue<int>("height");
					titembutton.Left = button.GetValue<int>("left");
					titembutton.Top = button.GetValue<int>("top");
					titembutton.Hint = button.GetValue<string>("hint");
					item.Childrens.Add(titembutton);
			}
			return item;
		}
	}
}
