/*
 * Scrolls the water texture on both axes and wraps each offset into the 0 to 1 range; on slow
 * machines DieAll is called at wake instead.
 */
using UnityEngine;

public class WaterMovement : TPObject
{
	public Renderer		waterSurface0;

	public override void	TPObjectAwake()
	{
		if ( CashCrazy.bSlowMachine ) DieAll();
	}

	void	Update()
	{
		float	t = Time.time;
		waterSurface0.material.mainTextureOffset = new Vector2( ( t * 0.03f % 1 ), ( t * 0.01f % 1 ) );
	}
}
