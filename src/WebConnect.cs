/*
 * Coroutine POST helper over Unity's WWW: Send waits for the request, then passes the error text
 * to fail or the body, parsed as LitJson JsonData, to complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class WebConnect {

	public IEnumerator Send(string url, WWWForm form, Dictionary<string, string> headers, CompleteConnect complete, FailConnect fail) {

		WWW www;
		if(headers == null) {
			www = new WWW (url, form);
		} else {
			// The headers overload needs the raw body, so form must be non-null here.
			www = new WWW (url, form.data, headers);
		}

		yield return www;

		try {
			if(www.error != null) {

				Debug.Log (url + "----错误:" + www.error);
			
				if(fail != null) {
					fail (www.error);
				}

			}else {

				JsonData data = JsonMapper.ToObject (www.text);

				if(complete != null) {
					complete (data);
				}
			}
		} finally {
			www.Dispose ();
		}
	}

	public IEnumerator Send(string url, WWWForm form, Dictionary<string, string> headers, CompleteConnect complete) {
		// Runs the full overload on NetWorkControl's coroutine runner with no fail callback, so
		// errors are only logged.
		NetWorkControl.Instance.StartCoroutine (Send(url, form, headers, complete, null));
		yield return 0;
	}

}
