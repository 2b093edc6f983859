/*
 * Destroys its own GameObject on the first frame it has no child transforms.
 */
using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour 
{
 void Update()
 {
  if (transform.childCount == 0)
  {
   Destroy(gameObject);
  }
 }
}
