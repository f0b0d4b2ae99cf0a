/*
 * Spawns three balloon prefabs as children at fixed offsets scaled by this object's x scale, then
 * removes this component.
 */
using UnityEngine;

/// <summary>
/// 氣球
/// </summary>
public class AddBallons : TPObject
{
	private static	Vector3[] ballonPos = new Vector3[3]{ new Vector3( 0, 55, 0 ), new Vector3( 10, 50, 10 ), new Vector3( -10, 52, -10 ) } ;
	
	public override void TPObjectAwake()
	{
		for( int i = 0 ; i < 3 ; i ++ )
		{
			// Each offset scales uniformly by x: at scale 2, (10,50,10) becomes (20,100,20).
			TPObject	t = (TPObject)New("Prefabs/_Scenes/item_Ballon", ballonPos[i] * thisTransform.localScale.x) ;
			if( t != null )
				t.transform.parent = thisTransform ;
		}
		
		Destroy( this ) ;
	}

}
