/*
 * Registers itself as the global sprite table, destroying an earlier one, then deactivates its
 * object.
 */
using UnityEngine;

public class SpriteMaterial : MonoBehaviour
{
	public Material[] material;
	public Vector2[] LeftDownUV;
	public Vector2[] RightUpUV;

	void Awake ()
	{
		if (CashCrazy.SpriteMaterial)
			Destroy (CashCrazy.SpriteMaterial);
		
		CashCrazy.SpriteMaterial = this;
		
		this.gameObject.active = false;
	}

	public void GetData (int i, out Material m, out Vector2 ldUV, out Vector2 ruUV)
	{
		// The index wraps by the material count, so both UV arrays must be at least that long.
		i %= material.Length;
		m = material [i];
		ldUV = LeftDownUV [i];
		ruUV = RightUpUV [i];
	}
}
