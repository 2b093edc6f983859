// Stand-in for TextMesh Pro (TMPro): the world-space text component, a plain holder of its text (nothing is drawn).
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; }
    }
}
