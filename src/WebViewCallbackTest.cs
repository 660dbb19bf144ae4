/*
 * Logs each web view page load start, finish or failure, with its URL, to the Unity console.
 */
using UnityEngine;
using Kogarasi.WebView;

class WebViewCallbackTest : IWebViewCallback {
	public void onLoadStart(string url) {
		Debug.Log("call onLoadStart : " + url);
	}
	
	public void onLoadFinish(string url) {
		Debug.Log("call onLoadFinish : " + url);
	}
	
	public void onLoadFail(string url) {
		Debug.Log("call onLoadFail : " + url);
	}
}
