/*
 * Checks the particle system every half second, and once neither it nor its children have live
 * particles, deactivates or destroys this GameObject.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
 public bool OnlyDeactivate;

 void OnEnable()
 {
  StartCoroutine("ˉ˭˜˱˪ʸ˩");
 }

 IEnumerator CheckIfAlive()
 {
  var ps = GetComponent<ParticleSystem>();
  while(ps != null)
  {
   yield return new WaitForSeconds(0.5f);
   // IsAlive(true) includes child systems, so the object lasts until every nested effect ends.
   if (!ps.IsAlive(true))
   {
    if (OnlyDeactivate)
    {
     gameObject.SetActive(false);
    }
    else
    {
     Destroy(gameObject);
    }
    break;
   }
  }
 }
}
