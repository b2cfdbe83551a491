using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Data
{
	/// <summary>
	/// Base of the clients of the JSON web services: builds requests that carry the signed-in
	/// user's OAuth token, sends bodies and reads answers as JSON, and on an expired token
	/// refreshes it and tries once more.
	/// </summary>
	public abstract class NorvavoServiceClientBase
	{
		public enum HttpMethod
		{
			GET,
			POST,
			PUT,
			DELETE
		}

		/// <summary>
		/// Runs the call; when the service answers 401 (token expired), refreshes the OAuth token
		/// and runs it a second time.
		/// </summary>
		protected T ReauthorizeAndRetry<T>(Func<T> call)
		{
			try
			{
				return call();
			}
			catch (WebException e)
			{
				HttpWebResponse response = e.Response as HttpWebResponse;
				if (response == null || response.StatusCode != HttpStatusCode.Unauthorized)
				{
					throw;
				}
			}
			LoginController.OAuthRefresh();
			return call();
		}

		protected HttpWebRequest PrepareHttpClient(string url, HttpMethod method)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.Method = method.ToString();
			request.Accept = "application/json";
			request.ContentType = "application/json";
			if (!string.IsNullOrEmpty(SystemSettingsController.Access_Token))
			{
				request.Headers[HttpRequestHeader.Authorization] = "Bearer " + SystemSettingsController.Access_Token;
			}
			return request;
		}

		protected void PopulateRequest(HttpWebRequest request, object body)
		{
			byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
			request.ContentLength = data.Length;
			using (Stream stream = request.GetRequestStream())
			{
				stream.Write(data, 0, data.Length);
			}
		}

		/// <summary>
		/// Reads the answer as T. An error answer stays a WebException: TryParseServiceError reads
		/// the services' error body from it.
		/// </summary>
		protected T GetResponse<T>(HttpWebRequest request)
		{
			return JsonConvert.DeserializeObject<T>(ReadResponse(request));
		}

		protected string GetJsonString(string url)
		{
			return ReadResponse(PrepareHttpClient(url, HttpMethod.GET));
		}

		/// <summary>
		/// The services' error body carried by a failed call, or null when it carries none.
		/// </summary>
		public static ServiceErrorResponse TryParseServiceError(WebException exception)
		{
			if (exception == null || exception.Response == null)
			{
				return null;
			}
			try
			{
				using (StreamReader reader = new StreamReader(exception.Response.GetResponseStream()))
				{
					ServiceErrorResponse error = JsonConvert.DeserializeObject<ServiceErrorResponse>(reader.ReadToEnd());
					return error != null && error.ResponseStatus != null ? error : null;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static string ReadResponse(HttpWebRequest request)
		{
			using (WebResponse response = request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
