/*
 * Button that opens the GPGS dialog with a click sound and shows the sign-in state through its
 * background texture, which Start chooses and isConnected and isDisconnected swap later; the
 * background turns grey while the button is held.
 */
using UnityEngine;

public class GPGSButton : MonoBehaviour
{
	public Texture textureGameCenter;
	public Texture textureGPGOff;
	public Texture textureGPGOn;
	
	public GPGSDialog gpgsDialog;
	public UITexture background;
	
	public void Start()
	{
		if (AndroidPlugin.GameServices.isSignedIn()) background.mainTexture = textureGPGOn;
		else background.mainTexture = textureGPGOff;
		
		// The dialog starts hidden and is activated later by showDialog.
		gpgsDialog.gameObject.SetActiveRecursively(false);
	}
	public void OnClick()
	{
		ManagerSounds.Instance.playSound(SoundType.SoundClick);
		gpgsDialog.showDialog();
	}
	public void isConnected()
	{
		background.mainTexture = textureGPGOn;
	}
	public void isDisconnected()
	{
		background.mainTexture = textureGPGOff;
	}
	
	public void OnPress(bool pressed)
	{
		if (pressed)
		{
			background.color = Color.gray;
		}
		else
		{
			background.color = Color.white;
		}
	}
}
