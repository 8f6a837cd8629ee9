using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using System.Text;
using System;

/// <summary>
/// Takes in a "long URL" and based on web made HTTP POST request returns "short URL"
/// </summary>
public class URLShortner : MonoBehaviour
{
	public string ShortURL;
	public Action OnComplete;
    private string LongURL = "https://twitter.com/hashtag/LunarEclipse?src=tren&data_id=tweet%3A648350393878118401";
    
	public string API_KEY = "YOUR_GOOGLE_API_KEY";
	public string Endpoint = "https://www.googleapis.com/urlshortener/v1/url";

	/// <summary>
	/// Returns this, so the caller can set OnComplete after the call. The coroutine reads
	/// OnComplete only after the request finishes.
	/// </summary>
	public URLShortner Shorten(string url)
	{ 
		LongURL = url;
		StartCoroutine("MakeRequest");
		return this;
	}
	
	IEnumerator MakeRequest()
	{
		var URL = Endpoint + "?key=" + API_KEY;

		var bytes = Encoding.ASCII.GetBytes(@"{""longUrl"": """+LongURL+@"""}");

		var headers = new Dictionary<string, string>();
		headers.Add("Content-Type","application/json");

		var www = new WWW(URL, bytes, headers);
		yield return www;
	
		// A failed request leaves ShortURL null and still calls OnComplete. A successful response
		// must contain an "id" key. If it does not, this line throws and OnComplete is never called.
		ShortURL = string.IsNullOrEmpty(www.error) ? JsonReader.Deserialize<Dictionary<string,string>>(www.text)["id"] : null;

		if ( OnComplete != null ) 
			OnComplete();
	}
}
