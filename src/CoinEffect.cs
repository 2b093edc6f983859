/*
 * Flies a burst of coins along a curve: Action builds the path, then a coroutine spawns a coin
 * every delay seconds on the main canvas, tweens it along the path and plays a sound after
 * numberOfCoins spawns.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Logic;

public class CoinEffect : MonoBehaviour {

	public GameObject coinPrefab;

	public Transform inpt;
	public Transform outpt;
	
	public int numberOfCoins = 10;
	public float delayIncrement = 0.7f;
	public float delay = 0.1f;
	
	int count = 0;
	Coroutine coroutine;

	Vector3 mid;

	Vector3[] points;
	
	Canvas worldSpaceCanvas;

	void Awake() {	
		worldSpaceCanvas = ReferencesHolder.instance.mainCanvas;
	}

	bool PopCoin() {
		return(count == numberOfCoins);
	}
	/// <summary>
	/// The path is built once per call, so every coin of the burst shares one random midpoint.
	/// </summary>
	public void Action(float size = 0) {points = straightpoints(); coroutine = StartCoroutine(wrhite(size));}
	IEnumerator wrhite(float size = 0) {
		while(true) {
			if(PopCoin()){
				StopCoroutine(coroutine);
				count = 0;
				SoundMgr.Instance.RecieveCoins();
				break;
			}
			yield return new WaitForSecondsRealtime(delay);
				GameObject _coin = Instantiate(coinPrefab, transform.position, transform.rotation, worldSpaceCanvas.transform);
			if(size > 0) {
				_coin.transform.localScale = Vector3.one * size;
			}
			// SetUpdate(true) runs the tween on unscaled time, like the realtime wait, so coins
			// keep moving when Time.timeScale is zero.
			_coin.transform.DOPath(points, delayIncrement, PathType.CatmullRom, PathMode.Sidescroller2D, 10, Color.red).SetUpdate(true).OnComplete(()=> Destroy(_coin));
			count += 1;
		}
	}

	Vector3[] straightpoints() {
		Vector3[] _points = new Vector3[3];
		_points[0] = inpt.position;
		mid = inpt.position + new Vector3(Random.Range(-1f, 10f), Random.Range(6f, 15f), 0f);
		_points[1] = mid;
		_points[2] = outpt.position;

		return _points; 
	}
}
