using UnityEngine;

public class SocialHandler : Singleton<SocialHandler> {

	/// <summary>
	/// Achievement ids, set in the scene.
	/// </summary>
	public string infinity, firstMirrorKey, firstPortalKey, firstDividerKey, dingKey;

	public void UnlockSuccess(string id){
		Social.ReportProgress(id, 100, (bool ok) => {
			if(!ok)
				QUATATRA.LogWarning("SocialHandler - Could not report achievement " + id);
		});
	}
}
