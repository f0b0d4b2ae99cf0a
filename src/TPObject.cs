using UnityEngine;

/// <summary>
/// Classe di base degli oggetti da 3D, non può usare metodi per Sprite 2D 
/// </summary>
public class TPObject : TPObjectSuper
{
	/// <summary>
	/// Prende il colore del materiale
	/// </summary>
	public bool bGetColorFromMaterial = false;
	/// <summary>
	/// This field hides the base class's private Accessor, but GetAccessor assigns the same
	/// instance to both.
	/// </summary>
	TPObjectAccessory Accessor;
	/// <summary>
	/// Avvisa TPObject che This.gameObject può cambiare Transform durante il gioco, serve per bilanciare esattamente l'oggetto corrente
	/// </summary>
	public void Awake()
	{
		thisTransform = transform;
		Accessor = GetAccessor(this);
		// NOT_SPRITE is set after GetAccessor and overwrites whatever mode a shared accessor
		// already had.
		Accessor.SpriteMode = TPSpriteMode.NOT_SPRITE;
		// The material colour is read only after the accessor exists and before TPObjectAwake runs
		// in derived code.
		if( bGetColorFromMaterial == true ){
			Accessor._GetColorFromMaterial();
		}
		TPObjectAwake();
	}
}
