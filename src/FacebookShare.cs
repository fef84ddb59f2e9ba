/*
 * Starts a Facebook share on click and logs when it succeeds.
 */
using UnityEngine;

public class FacebookShare : MonoBehaviour {
	
	void OnClick(){
		Singleton<FacebookHandler>.Instance.ShareFB(OnShareOk);	
	}


	public void OnShareOk(){
		QUATATRA.Log("OK");	
	}

}
