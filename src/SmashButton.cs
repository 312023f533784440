/*
 * Greys the UITexture while pressed and plays the click sound on click; Start caches the texture
 * that OnPress uses.
 */
using UnityEngine;

public class SmashButton : MonoBehaviour {
	
	private UITexture texture ;

	public void Start(){
		texture = GetComponent<UITexture>();
	}

	public void OnPress(bool pressed){
		if (pressed) {
			texture.color = Color.gray;
		} else {
			texture.color = Color.white;
		}
	}
    public void OnClick()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
    }
}
