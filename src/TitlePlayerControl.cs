/*
 * Gives the title player's pelvis bone the body material at index Who, wrapped by the material
 * count; animation is left unchanged.
 */
using UnityEngine;

public class TitlePlayerControl : TPObject
{
	public Material[]		BodyMaterial;
	public int				Who;

	private GameObject		Body;

	public override void	TPObjectAwake()
	{
		Body						= thisTransform.Find( "root/pelvis" ).gameObject;
		Who							%= BodyMaterial.Length;
		Body.renderer.material		= BodyMaterial[ Who ];
	}

}
