/*
 * Sums the world-space widths of all child renderers into totalWidth at Start, then hides those
 * renderers.
 */
using UnityEngine;

public class GetBounds : MonoBehaviour
{
	private Renderer[] _renderers;
	public float totalWidth;

    void Start()
    {
		_renderers = GetComponentsInChildren<Renderer>();
		GetTotalWidth();
		DisplayRenderers(false);
	}

	private void DisplayRenderers(bool status)
	{
		foreach (var r in _renderers)
		{
			r.enabled = status;
		}
	}

	void GetTotalWidth()
    {
		foreach (var render in _renderers)
		{
			totalWidth += render.bounds.size.x;
		}
	}
}
