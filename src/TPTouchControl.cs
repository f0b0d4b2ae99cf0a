using UnityEngine;

/// <summary>
/// 在某物件上只使用此 Script 來完成觸碰
/// </summary>
public class TPTouchControl : MonoBehaviour
{
	public delegate bool CheckPointCallback( Vector2 point );

	public const int TOUCH_COUNT = 16;
	/// <summary>
	/// Slots indexed by fingerId modulo TOUCH_COUNT, each holding a boxed Touch or null, rebuilt
	/// every frame.
	/// </summary>
	private object[] TouchesFingerId = new object[TOUCH_COUNT];
	bool _bPause = false;
	public bool bPause
	{
		get
		{
			return ( _bPause );
		}
		set
		{
			// Slots are cleared only when pausing starts; unpausing ignores touches already down
			// until every finger lifts.
			if ( value )
			{
				if ( !_bPause )
				{
					ClearId();
				}
			}
			else
			{
				SetNeedNewTouch();
			}
			_bPause = value;
		}
	}

	void Awake()
	{
		if ( TPBase.TouchControl != null )
		{
			Destroy( TPBase.TouchControl.gameObject );
		}

		TPBase.TouchControl = this;
		ClearId();
	}

	void ClearId()
	{
		for ( int i = 0; i < TOUCH_COUNT; i++ )
		{
			TouchesFingerId[ i ] = null;
		}
	}

	bool bNeedNewTouch = false;
	private void ReadTouch()
	{
		int index;
		int count = Input.touchCount;
		// Cleared every frame, so a lifted finger never leaves a stale Touch behind.
		ClearId();
		if ( _bPause )
		{
			return;
		}

		// 最多只存 4 個 Touch 
		if ( count > 4 )
		{
			count = 4;
		}

		if ( count > 0 )
		{
			// Touches are dropped while waiting; the flag resets only on a frame with zero
			// touches.
			if (bNeedNewTouch)
				return;

			Touch[] events = Input.touches;
			for ( index = 0; index < count; index++ )
			{
				// Some devices count finger ids on past TOUCH_COUNT, so the id wraps round the slots.
				TouchesFingerId[ events[ index ].fingerId % TOUCH_COUNT ] = events[ index ];
			}
		}
		else
		{
			bNeedNewTouch = false;
		}
	}

	// Update is called once per frame
	void Update()
	{
		ReadTouch();
	}

	public void SetNeedNewTouch()
	{
		if ( Input.touchCount == 0 )
		{
			bNeedNewTouch = false;
		}
		else
		{
			bNeedNewTouch = true;
		}
	}

	public object GetTouchByFingerId( int index )
	{
		return ( TouchesFingerId[ index % TOUCH_COUNT ] );
	}

	/// <summary>
	/// Returns the first stored touch, in fingerId order, whose position passes the callback, or
	/// null.
	/// </summary>
	public object GetTouchOn( CheckPointCallback callback )
	{
		if ( callback != null )
		{
			for ( int index = 0; index < TOUCH_COUNT; index++ )
			{
				if ( TouchesFingerId[ index ] == null )
				{
					continue;
				}

				Touch touch = ( Touch )TouchesFingerId[ index ];
				if ( callback( touch.position ) )
				{
					return touch;
				}
			}
		}
		return null;
	}
}
