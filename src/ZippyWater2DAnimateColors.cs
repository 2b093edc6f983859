/*
 * Cycles the sibling ZippyWater2D's two colors through gradientA and gradientB over time, then
 * rebuilds its mesh colors.
 */
using UnityEngine;

public class ZippyWater2DAnimateColors : MonoBehaviour {

	private ZippyWater2D zippyWater2D;

    public float speed = 1;
	public Gradient gradientA;
	public Gradient gradientB;

	float hue;

	void Awake () {
		zippyWater2D = GetComponent<ZippyWater2D> ();
	}
    
	// Update is called once per frame
	void Update () {
        hue += Time.deltaTime*speed;					
		// The modulo wraps the ever-growing hue, so a hue of 2.3 samples both gradients at 0.3.
		zippyWater2D.Viz = gradientA.Evaluate(hue % 1f);
		zippyWater2D.NoViz = gradientB.Evaluate(hue % 1f);		
		zippyWater2D.GenerateMeshColors ();
	}
}
