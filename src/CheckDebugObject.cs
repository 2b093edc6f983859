using UnityEngine;

public class CheckDebugObject : MonoBehaviour
{
	/// <summary>
	/// Runs once at scene start, so later changes to isDebugMode aren't reflected.
	/// </summary>
	private void Start()
	{
		base.gameObject.SetActive(GameBalance.isDebugMode);
	}
}
