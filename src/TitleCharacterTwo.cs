/*
 * Gives a title figure's spine bone the body material at index Who, wrapped by the material count,
 * and sets its animation to loop.
 */
using UnityEngine;

public class TitleCharacterTwo : TPObject
{
	public Material[]		BodyMaterial;
	public int				Who;

	private GameObject		Body;

	public override void	TPObjectAwake()
	{
		Body						= thisTransform.Find( "Bip01/Bip01 Pelvis/Bip01 Spine" ).gameObject;
		Who							%= BodyMaterial.Length;
		Body.renderer.material		= BodyMaterial[ Who ];
		animation.wrapMode			= WrapMode.Loop;
	}

}
