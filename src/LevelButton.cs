/*
 * Level map button that shows one level's number and state; setting State recolors its sprites.
 * Clicking an unlocked or done level selects it, and clicking a locked one opens the unlock panel.
 */
using UnityEngine;

[System.Serializable]
public class LevelButton : MonoBehaviour {
 
	public Level lvl;
	
	public enum LevelState{
	 	LOCKED, UNLOCKED, DONE
	};	
	
	private LevelState state = LevelState.LOCKED;
	
	
	public LevelState State{
		set{
			state = value;
			//Update sprite
			UpdateSprite();
		}
		get{
			return state;
		}
	}
	
	public UILabel levelLabel;
	public UISprite topSprite, backgroundSprite, lockSprite, isNewSprite;
	public Collider col;
	
	Transform mTransform;
	
	/// <summary>
	/// Returns null until Awake has run.
	/// </summary>
	public Transform cachedTransform{
		get{
			return mTransform;
		}
	}
	
	void Awake(){
		mTransform = transform;
	}

	// Use this for initialization
	void Start () {
		UpdateButton();
	}
	
	
	public void OnLevelSelected(){
		// Relies on the enum order LOCKED < UNLOCKED < DONE, so both UNLOCKED and DONE count as
		// playable.
		if(state > LevelState.LOCKED) //if level is unlocked
		Singleton<LevelMapHandler>.Instance.OnLevelSelected(lvl);
		else if(state == LevelState.LOCKED){
			Singleton<UnlockLevelPanel>.Instance.Show(lvl.id);	
		}
	}
	
	
	public void UpdateButton(){
		gameObject.name = lvl.id.ToString();
		levelLabel.text = lvl.id.ToString();
		if(state != LevelState.LOCKED){
			if(!levelLabel.enabled) levelLabel.enabled = true;
		}else{ if(levelLabel.enabled) levelLabel.enabled = false; }
	}

	public void UpdateSprite(){
		
		// When isNew is false, the new marker keeps whatever state it already had.
		if(lvl.isNew) { //Player never played this level...
			if(state != LevelState.DONE){
				isNewSprite.enabled = true;
			}else{ isNewSprite.enabled = false;  }

		}
	
		if(state == LevelState.UNLOCKED){
			//Not done
			topSprite.color = new Color(0.95f, 0f, 0f);
			backgroundSprite.color = new Color(0.2f, 0f, 0f);
		}else if(state == LevelState.DONE) {
			topSprite.color = Color.cyan;
			backgroundSprite.color = new Color(0f, 0.2f, 0.2f);
		}else{
			topSprite.color = new Color(0.7f, 0f, 0f);
			backgroundSprite.color = new Color(0.15f, 0f, 0f); //Not unlocked
		}
		
		if(state == LevelState.LOCKED){
			// The label is switched only together with the lock sprite, and only when the lock
			// sprite's enabled state actually changes.
			if(!lockSprite.enabled) {
				lockSprite.enabled = true;
				levelLabel.enabled = false;
			}
		}else{
			if(lockSprite.enabled) {
				lockSprite.enabled = false;
				levelLabel.enabled = true;
			}
		}
	}
}
