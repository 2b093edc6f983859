/*
 * Plays the wheel's rotate sound whenever the needle enters a slice tagged WheelOfFortune and that
 * slice's UI allows sound, and keeps the last slice touched.
 */
using UnityEngine;

public class WheelNeedle : MonoBehaviour
{
    public WheelPrize wheelPrize;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("WheelOfFortune"))
        {
            wheelPrize = collision.GetComponent<WheelPrize>();
            
            if (wheelPrize.wheelUiManager.NeedToPlaySound)
            {
                Logic.SoundMgr.Instance.WheelRotateSound();
            }
        }
    }
}
