/*
 * Client proxy for a fixed ajax job service, exposing three operations through the WebServiceProxy
 * base: start a job by name, poll a job's progress messages by token, and remove a job. Each call
 * packs its arguments into a HashObject whose keys match the parameter names. Results come back
 * asynchronously through the supplied success or failure callback.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;


namespace Galbenia.Windows.Common
{
	internal sealed class AsyncJobServiceProxy : WebServiceProxy
	{
		public AsyncJobServiceProxy()
			: base("Galbenia.Web.Framework/Galbenia.Web.Framework.UI.AsyncJobService.ajax")
		{ }

		public void ExecuteJob(string jobName, IHashObject jobParams, WebServiceSucceedEventHandler<int> onSuccess, WebServiceFailedEventHandler onFailure)
		{
			// The success callback receives the integer token that the other two calls use to
			// identify this job.
			Invoke<int>("ExecuteJob", new HashObject(new string[] { "jobName", "jobParams" }, new object[] { jobName, jobParams }), onSuccess, onFailure);
		}

		public void GetJobProgressMessages(int jobToken, WebServiceSucceedEventHandler<IList> onSuccess, WebServiceFailedEventHandler onFailure)
		{
			Invoke<IList>("GetJobProgressMessages", new HashObject(new string[] { "jobToken" }, new object[] { jobToken }), onSuccess, onFailure);
		}
		public void RemoveJob(int jobToken, WebServiceSucceedEventHandler onSuccess, WebServiceFailedEventHandler onFailure)
		{
			Invoke("RemoveJob", new HashObject(new string[] { "jobToken" }, new object[] { jobToken }), onSuccess, onFailure);
		}
	}
}
