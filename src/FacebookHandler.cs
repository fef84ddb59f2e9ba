/*
 * Initializes the Facebook SDK at start and posts a feed story on request, logging in first when
 * needed; the callback saved by ShareFB runs only when the post comes back without an error.
 */
using UnityEngine;
using Facebook;
 
public class FacebookHandler : Singleton<FacebookHandler> {
	
	private Callback cb;
	
	private void Start () {
		FB.Init(OnInitComplete);
	}
	
	public void OnInitComplete() {
	}
	
	public void ShareFB(Callback c){
		cb = c;
		if(!FB.IsLoggedIn)
			FB.Login( string.Empty, OnLoginComplete );
		else
			_shareFB();
	}
	
	/// <summary>
	/// The share resumes only if login left the user logged in, so the saved callback is never
	/// called when login fails.
	/// </summary>
	private void OnLoginComplete(FBResult f) {
		if(FB.IsLoggedIn) {
			_shareFB();
		}
	}
	
	private void PostCallback (FBResult response)
    {
        if (response.Error != null && response.Error != string.Empty)
        {
			QUATATRA.Log("Error");
			QUATATRA.Log(response.Error);
        }
        else
        {
			if(cb != null) cb();
        }
    }
	
	private void _shareFB(){
		FB.Feed(string.Empty,"https://play.google.com/store/apps/details?id=com.example.puzzle",
				"Nodes !", Localization.Get("fbCaption"), Localization.Get("fbDesc"),
				"http://images.example/icon.png", string.Empty, string.Empty, string.Empty, string.Empty, null, PostCallback);
	}
	
}
