/*
 * Gives a title figure's "target_body" child the material at index Who, wrapped by %, so Who 5
 * with 3 materials picks 2; its animation loops.
 */
using UnityEngine;

public class TitleCharacterControl : TPObject
{
	public Material[]		BodyMaterial;
	public int				Who;

	private GameObject		Body;

	public override void	TPObjectAwake()
	{
		Body						= thisTransform.Find( "target_body" ).gameObject;
		Who							%= BodyMaterial.Length;
		Body.renderer.material		= BodyMaterial[ Who ];
		animation.wrapMode			= WrapMode.Loop;
	}

}
