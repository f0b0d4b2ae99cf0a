/*
 * Holds a single table of per-owner materials for six building types. The first instance registers
 * itself in CashCrazy.BuildMaterial and deactivates its GameObject. Any later instance destroys
 * itself. SetBuild takes the material at [type][owner] and assigns it to the child meshes named
 * for that type.
 */
using UnityEngine;

public class BuildMaterial: MonoBehaviour
{
	public	Material[]		EMPTY ;
	public	Material[]		CARPARK ;
	public	Material[]		HOUSE ;
	public	Material[]		RESTAURANT ;
	public	Material[]		OFFICE ;
	public	Material[]		DEPARTMENT ;
	
	private Material[][]	_BuildArray = new Material[6][] ;

	void Awake()
	{
		if( CashCrazy.BuildMaterial != null )
		{
			Destroy( gameObject ) ;
			return ;
		}
		
		_BuildArray[0] = EMPTY ;
		_BuildArray[1] = CARPARK ;
		_BuildArray[2] = HOUSE ;
		_BuildArray[3] = RESTAURANT ;
		_BuildArray[4] = OFFICE ;
		_BuildArray[5] = DEPARTMENT ;
		
		CashCrazy.BuildMaterial = this ;
		
		// Deactivation does not affect SetBuild, which other objects call directly on the
		// registered component.
		gameObject.active = false ;
	}
	
	public void SetBuild( Transform build, int BuildType, int Who )
	{
		// The row wraps modulo 6, but the switch below uses the raw BuildType. A type of 6 or more
		// therefore selects a material but assigns it to nothing. Who indexes the owner column
		// without wrapping.
		Material m = _BuildArray[BuildType%_BuildArray.Length][Who] ;
		GameObject g ;
		switch( BuildType  )
		{
		case 0 :
			g = build.FindChild("sign").gameObject ;
			g.renderer.material = m ;
			break ;
		// A car park recolours all four of its car children with the same material.
		case 1 :
			g = build.FindChild("car1").gameObject ;
			g.renderer.material = m ;
			g = build.FindChild("car2").gameObject ;
			g.renderer.material = m ;
			g = build.FindChild("car3").gameObject ;
			g.renderer.material = m ;
			g = build.FindChild("car4").gameObject ;
			g.renderer.material = m ;
			break ;
		case 2 :
			g = build.FindChild("house").gameObject ;
			g.renderer.material = m ;
			break ;
		case 3 :
			g = build.FindChild("restaurant").gameObject ;
			g.renderer.material = m ;
			break ;
		case 4 :
			g = build.FindChild("office").gameObject ;
			g.renderer.material = m ;
			break ;
		case 5 :
			g = build.FindChild("department").gameObject ;
			g.renderer.material = m ;
			break ;
		}
	}
}
