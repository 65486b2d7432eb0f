using System.IO;
using System.Net;

namespace INaturalist
{
	/// <summary>
	/// A plain synchronous HTTP GET: the body of the last request is in ResponseBody.
	/// </summary>
	public class HTTPGet
	{
		public string ResponseBody
		{
			get;
			private set;
		}

		public void Request(string url)
		{
			WebRequest request = WebRequest.Create(url);
			using (WebResponse response = request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				ResponseBody = reader.ReadToEnd();
			}
		}
	}
}
