using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MsgPack;
using VelveRix;

/// <summary>
/// One POST of a MsgPack body: the request object is packed, run through the request chain and
/// sent; the answer is run through the response chain and unpacked for the callback.
/// </summary>
public class HttpMsgPackRequest
{
	/// <summary>
	/// Byte converters run in ascending priority, those of equal priority in the order added. A
	/// converter that returns null ends the chain with null.
	/// </summary>
	public class BytesConvertChain
	{
		private List<KeyValuePair<int, Func<byte[], byte[]>>> converters = new List<KeyValuePair<int, Func<byte[], byte[]>>>();

		public void Add(Func<byte[], byte[]> convert, int priority)
		{
			int index = converters.FindIndex(x => priority < x.Key);
			converters.Insert(index < 0 ? converters.Count : index, new KeyValuePair<int, Func<byte[], byte[]>>(priority, convert));
		}

		public byte[] Convert(byte[] bytes)
		{
			foreach (var converter in converters)
			{
				if (null == bytes)
				{
					break;
				}
				bytes = converter.Value(bytes);
			}
			return bytes;
		}
	}

	public BytesConvertChain RequestBytesConvertChain = new BytesConvertChain();
	public BytesConvertChain ResponseBytesConvertChain = new BytesConvertChain();
	public HttpResponseStatus ResponseStatus;
	public int StatusCode;
	public WWW RequestWWW;

	private string url;
	private object request;
	private Action<byte[]> onResponse;

	/// <summary>
	/// Makes a request for url; with send it is started at once on HttpRequestManager, otherwise
	/// the caller sends it with HttpRequestManager.Send (after adding converters).
	/// </summary>
	public static HttpMsgPackRequest Create<T>(string url, object request, Action<HttpMsgPackRequest, T> callback, bool send)
	{
		HttpMsgPackRequest req = new HttpMsgPackRequest();
		req.url = url;
		req.request = request;
		req.onResponse = (byte[] bytes) =>
		{
			T response = default(T);
			if (null != bytes)
			{
				try
				{
					response = new ObjectPacker().Unpack<T>(bytes);
				}
				catch (Exception e)
				{
					DWDebug.LogWarning("response unpack failed. url={0} {1}", url, e.Message);
				}
			}
			if (null != callback)
			{
				callback(req, response);
			}
		};
		if (send)
		{
			HttpRequestManager.Send(req, false);
		}
		return req;
	}

	/// <summary>
	/// The request itself, run as a coroutine.
	/// </summary>
	public IEnumerator Send()
	{
		byte[] body = RequestBytesConvertChain.Convert(new ObjectPacker().Pack(request));
		RequestWWW = new WWW(url, body);
		yield return RequestWWW;

		byte[] bytes = null;
		if (string.IsNullOrEmpty(RequestWWW.error))
		{
			ResponseStatus = HttpResponseStatus.Success;
			StatusCode = 200;
			bytes = ResponseBytesConvertChain.Convert(RequestWWW.bytes);
		}
		else
		{
			// The error text starts with the HTTP status ("401 Unauthorized"); a failed
			// connection has none and keeps 0.
			ResponseStatus = HttpResponseStatus.Error;
			int.TryParse(RequestWWW.error.Split(' ')[0], out StatusCode);
		}
		onResponse(bytes);
	}
}
