/*
 * Pools inactive objects for reuse in a per-instance stack and keeps a static registry of the
 * vaults that have been used. The Recycle methods push an object, detach it from its parent and
 * deactivate it. The Reuse methods pop the most recently recycled object, reactivate it and hand
 * data to a reset step, or call the given factory when the stack is empty. A vault registers
 * itself on its first Reuse or Recycle call, so the static methods can clear or destroy every
 * registered pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TPObjectVault
{	
	/// <summary>
	/// Reset by ClearVaultData, so the vault registers again on its next use.
	/// </summary>
	private bool bRegistered = false;
	
	///////////////////////////////////////////////
	//// Data 
	///////////////////////////////////////////////
	
	//// Object Manager
	private static Hashtable Manager = new Hashtable();
	/// <summary>
	/// Keyed by GetHashCode; the bRegistered flag keeps one vault from being added twice, which
	/// Hashtable.Add would reject.
	/// </summary>
	public static void RegisterObjectVault ( TPObjectVault vault ) { Manager.Add(vault.GetHashCode(), vault); }
	public static void ClearVaultData ()
	{
		// Drops pooled references without destroying the objects, then empties the registry.
		foreach ( DictionaryEntry e in Manager )
		{
			TPObjectVault vault = (TPObjectVault)e.Value;
			if ( vault == null ) continue;
			
			vault.bRegistered = false;
			vault.vault.Clear();
		}
		
		Manager.Clear();
	}
	public static void DestroyAllObjectInAllVault ()
	{
		// Destroys pooled objects in every vault but leaves the vaults registered.
		foreach ( DictionaryEntry e in Manager )
		{
			TPObjectVault vault = (TPObjectVault)e.Value;
			if ( vault == null ) continue;
			vault.ClearAll();
		}
	}
	
	/// <summary>
	/// Holds only recycled objects, and nothing tracks the objects handed out. Push does no
	/// duplicate check, so each object should be recycled only once per use.
	/// </summary>
	protected Stack vault = new Stack();
	
	public int Count { get { return vault.Count; } }

	private void ConfirmRegister () 
	{
		if ( !bRegistered )
		{
			RegisterObjectVault(this);
			bRegistered = true;
		}
	}

	public void ClearAll ()
		{
			foreach ( object o in vault )
			{
				if ( o == null ) continue;
				// Entries are tested in this order, so an entry that is neither a TPObjectSuper
				// nor a Component must be a GameObject, or the cast throws.
				if ( o is TPObjectSuper ) ((TPObjectSuper)o).DieAll();
				else if ( o is Component ) GameObject.Destroy(((Component)o).gameObject);
				else GameObject.Destroy((GameObject)o);
			}
			
			vault.Clear();
		}
	
	public delegate TPObjectSuper NewTPObject ( object data );
	public TPObjectSuper Reuse ( NewTPObject NewObject, object data )
		{
			ConfirmRegister();
			if ( vault.Count > 0 ) {
				// The cast requires this vault to hold only TPObjectSuper instances.
				TPObjectSuper newObject = (TPObjectSuper)vault.Pop();
				
				// 재활용 목록에서 빼옴
				
				newObject.bRecycled = false;
				// The flag is cleared and the object reactivated before ReuseReset, so the reset
				// runs on a live object.
				newObject.Active(true);

				//// Set Data
				newObject.ReuseReset ( data );
				
				return newObject;
			}
			
			return NewObject ( data ); // Don't Call 'ReuseReset' Because New Object Should Be Initialized in 'delegate NewObject'
		}
	
	public delegate Component NewComponent ( object data );
	public delegate void ManagerReuseResetComponent ( Component obj, object data );
	public Component ReuseComponent ( NewComponent NewObject, ManagerReuseResetComponent ReuseReset, object data )
		{
			ConfirmRegister();
			if ( vault.Count > 0 ) {
				Component obj = (Component)vault.Pop();
				
				// ReuseReset may be null, and then the object is only reactivated.
				obj.gameObject.SetActiveRecursively(true);

				//// Set Data
				if ( ReuseReset != null ) ReuseReset ( obj, data );
				
				return obj;
			}
			
			return NewObject ( data ); // Don't Call 'ReuseReset' Because New Object Should Be Initialized in 'delegate NewObject'
		}	
	
	public delegate GameObject NewGameObject ( object data );
	public delegate void ManagerReuseResetGameObject ( GameObject obj, object data );
	public GameObject ReuseGameObject ( NewGameObject NewObject, ManagerReuseResetGameObject ReuseReset, object data )
		{
			ConfirmRegister();
			if ( vault.Count > 0 ) {
				GameObject obj = (GameObject)vault.Pop();
				obj.SetActiveRecursively(true);

				//// Set Data
				if ( ReuseReset != null ) ReuseReset ( obj, data );
				
				return obj;
			}
			
			return NewObject ( data ); // Don't Call 'ReuseReset' Because New Object Should Be Initialized in 'delegate NewObject'
		}
		
	///////////
		
	public delegate GameObject NewGameObjectRefData ( ref object data );
	public delegate void ManagerReuseResetGameObjectRefData ( GameObject obj, ref object data );
	/// <summary>
	/// Works like the overload above, but the factory or reset can replace data, and the caller
	/// sees the new value.
	/// </summary>
	public GameObject ReuseGameObject ( NewGameObjectRefData NewObject, ManagerReuseResetGameObjectRefData ReuseReset, ref object data )
		{
			ConfirmRegister();
			if ( vault.Count > 0 ) {
				GameObject obj = (GameObject)vault.Pop();
				obj.SetActiveRecursively(true);

				//// Set Data
				if ( ReuseReset != null ) ReuseReset ( obj, ref data );
				
				return obj;
			}
			
			return NewObject ( ref data ); // Don't Call 'ReuseReset' Because New Object Should Be Initialized in 'delegate NewObject'
		}
	
	///////////
	
	//// 재활용 목록에 추가
	public void Recycle ( TPObjectSuper obj )
		{
			ConfirmRegister();
			// A null object is ignored, though the vault has already registered.
			if ( obj == null ) return;
			
			// BeforeRecycle runs while the object is still parented and active.
			obj.BeforeRecycle();
			
			vault.Push(obj);
			
			obj.bRecycled = true;
			obj.SetParent(null);
			obj.gameObject.SetActiveRecursively(false);
		}	
	
	//// 재활용 목록에 추가
	public void RecycleComponent ( Component obj )
		{
			ConfirmRegister();
			if ( obj == null ) return;

			vault.Push(obj);
			
			TPUnity.SetParent( null, obj.gameObject );
			
			obj.gameObject.SetActiveRecursively(false);
		}		
	
	//// 재활용 목록에 추가
	public void RecycleGameObject ( GameObject obj )
		{
			ConfirmRegister();
			if ( obj == null ) return;
			
			vault.Push(obj);
			
			TPUnity.SetParent ( null, obj );
			obj.SetActiveRecursively(false);
		}				
}
