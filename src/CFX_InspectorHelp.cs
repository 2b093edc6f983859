/*
 * Holds serialized gizmo help settings and has no runtime logic of its own.
 */
using UnityEngine;

public class CFX_InspectorHelp : MonoBehaviour 
{
 public bool ShowGizmos;
 public string GizmosTitle;
 public string GizmosText;
 public int GizmosHeight;
}
