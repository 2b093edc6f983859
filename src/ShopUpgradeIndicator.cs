/*
 * Shows an upgrade level as two rows of images taken from the first and second child. Init lights
 * the first row up to benefit, and ActivateIndicator or ActiveAll light the second row. Init must
 * run before the other methods, because it collects the images they use.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopUpgradeIndicator : MonoBehaviour {

	public int benefit;
	public Image[] containerActive;
	public Image[] containerBody;

	public void ActivateIndicator(int count)
	{
		for (int i = 0; i < count; i++)
		{
			if (containerBody[i] != null)
				containerBody[i].enabled = true;
		}
	}
	public void DeactivateAll()
	{
		// containerBody is indexed with the same i, so it needs at least as many entries as
		// containerActive.
		for (int i = 0; i < containerActive.Length; i++)
		{
			if (containerActive[i] != null)
				containerActive[i].enabled = false;
			if (containerBody[i] != null)
				containerBody[i].enabled = false;
		}
	}
	public void Init(int benefit) 
	{
		// GetComponentsInChildren also picks up an Image on the child itself.
		containerActive = transform.GetChild(0).GetComponentsInChildren<Image>();
		containerBody = transform.GetChild(1).GetComponentsInChildren<Image>();
		this.benefit = benefit;
		DeactivateAll();
		for (int i = 0; i < benefit; i++)
		{
			if (containerActive[i] != null)
				containerActive[i].enabled = true;
		}
	}
	public void ActiveAll()
	{
		for (int i = 0; i < containerBody.Length; i++)
		{
			if (i == benefit)
			{
				break;
			}
			if (containerBody[i] != null)
				containerBody[i].enabled = true;
		}
	}
}
