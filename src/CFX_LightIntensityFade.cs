/*
 * Fades the Light's intensity from its Start value to EndIntensity over FadeTime seconds, after an
 * optional delay with the light off, then optionally destroys the object.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class CFX_LightIntensityFade : MonoBehaviour
{
 public float StartDelay;
 public float EndIntensity;
 public float FadeTime = 1.0f;
 private float mStartIntensity;
 public bool AutoDestruct;
 private float mTimer;
 private float mStartDelay;

 void Start()
 {
  mStartIntensity = GetComponent<Light>().intensity;
 }

 void OnEnable()
 {
  mTimer = 0f;
  // Re-enabling restarts the delay and the fade, but keeps the intensity captured in Start.
  mStartDelay = StartDelay;
  if (StartDelay > 0) GetComponent<Light>().enabled = false;
 }

 void Update()
 {
  if (mStartDelay > 0f)
  {
   mStartDelay -= Time.deltaTime;
   if (mStartDelay <= 0f)
   {
    GetComponent<Light>().enabled = true;
   }
  }
  else if (mTimer / FadeTime < 1f)
  {
   // With start 2, end 0 and FadeTime 1, mTimer 0.25 gives 1.5.
   GetComponent<Light>().intensity = Mathf.Lerp(mStartIntensity, EndIntensity, mTimer / FadeTime);
   mTimer += Time.deltaTime;
  }
  else if(AutoDestruct)
  {
   Destroy(gameObject);
  }
 }
}
