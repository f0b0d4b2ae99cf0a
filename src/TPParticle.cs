using UnityEngine;

/// <summary>
/// Dervia da TPObject con il suo Accesso, comunque non uso molto questa classe qundi non c'è nient'altro di importante 
/// </summary>
public class TPParticle : TPObjectSuper
{
	/// <summary>
	/// Same hidden field as in TPObject, holding the same shared accessor instance.
	/// </summary>
	TPObjectAccessory Accessor;
	public void Awake()
	{
		thisTransform = transform;
		Accessor = GetAccessor(this);
		Accessor.SpriteMode = TPSpriteMode.NOT_SPRITE;
		// The subclass hook runs last, after the accessor and mode are ready.
		TPObjectAwake();
	}
}
