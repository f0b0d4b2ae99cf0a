using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Classe di super a TPObject
/// </summary>
public class TPObjectSuper : MonoBehaviour
{
	/// <summary>
	/// Delegato per la creazione di un thread
	/// </summary>
	public delegate IEnumerator TPThread(TPCode tpc);
	/// <summary>
	/// Transform dell'oggetto corrente, il thread per questione di efficenza deve utilizzare questa variabile che è impostata correttamente in Awake()
	/// </summary>
	public Transform thisTransform;
	/// <summary>
	/// Determina se l'oggetto è stato recuperto dal Cimitero di Objetti
	/// </summary>
	public bool bRecycled = false;
	/// <summary>
	/// Determina se l'oggetto è in camera
	/// </summary>
	public bool bInCameraView
	{
		get{
			return _bInCameraView;
		}
	}
	bool _bInCameraView = false;

	/// <summary>
	/// Cache of per-camera sprite data keyed by the camera's hash code. It is static, so every
	/// object shares one entry per camera until ClearCameraData or DeleteCameraData drops it.
	/// </summary>
	static Hashtable SpriteCamera = new Hashtable();
	/// <summary>
	/// Una lunga e dolorosa storia, per sapere funzionano gli sprite è molto comlicato. La classe TPSpriteCamera crea una variabili
	/// speciali dipendente dalla camrea, serve per accelerare i calcoli, la camera è unica in tutto il gioco e le variabili di
	/// TPSpriteCamera comprendono la matrice View + Projection.
	/// </summary>
	public static void ClearCameraData()
	{
		SpriteCamera.Clear();
	}
	public static void DeleteCameraData(Camera cam)
	{
		if( cam == null ){
			return;
		}
		// A null camera is ignored. Removing a hash that has no entry leaves the table unchanged.
		SpriteCamera.Remove(cam.GetHashCode());
	}
	public static TPSpriteCamera InitCameraData(Camera cam)
	{
		TPSpriteCamera cameraData = null;
		// A null camera yields null and creates no entry, so callers must check the result.
		if( cam == null ){
			return cameraData;
		}
		int hash = cam.GetHashCode();
		// Hashtable returns null for a missing key, which is the signal to build and store a new
		// entry. Later calls with the same camera reuse that entry.
		cameraData = (TPSpriteCamera)SpriteCamera[hash];
		if( cameraData == null ){
			cameraData = new TPSpriteCamera();
			cameraData.SetCamera(cam);
			SpriteCamera.Add(hash, cameraData);
		}
		return cameraData;
	}

	/// <summary>
	/// Raggruppa tutti i dati Accessori di TPObject per questione di efficenza
	/// </summary>
	TPObjectAccessory Accessor;

	/// <summary>
	/// Metodo callback, richiamato prima di mandare in disposizione TPObject nel Cimitero di Objetti, usato per fare il reset degli identificatori di stato per caricare un altro oggetto
	/// </summary>
	public virtual void BeforeRecycle()
	{

	}

	/// <summary>
	/// Metodo callback, invocato quando si recupera un vecchio oggetto dal Cimitero di Objetti
	/// </summary>
	public virtual void Recycle()
	{

	}

	/// <summary>
	/// Metodo callback, chimato quando un vecchio oggetto, per caricare il suo script, deve fare il reset degl identificatori di stato
	/// </summary>
	public virtual void ReuseReset( object data )
	{

	}

	/// <summary>
	/// Metodo callback, chimato alla nascita dell'oggetto, equivalente al metodo Awake()
	/// </summary>
	public virtual void TPObjectAwake()
	{

	}

	/// <summary>
	/// Metodo callback, richiamato alla fine dell'aggiornamento per ogni frame, equivalente al metodo LateUpdate()
	/// </summary>
	public virtual void TPObjectLateUpdate()
	{

	}

	/// <summary>
	/// Metodo callback, richiamato alla costruzione di TPObject
	/// </summary>
	public virtual void Constructor( params object[] var )
	{

	}

	/// <summary>
	/// Metodo callback, richiamato alla distruzione di TPObject
	/// </summary>
	public virtual void Destructor()
	{
		
	}
	void OnBecameVisible()
	{
		_bInCameraView = true;
	}
	void OnBecameInvisible()
	{
		_bInCameraView = false;

		// Dying takes precedence over recycling. An object already marked bRecycled is not
		// recycled a second time when it leaves the view.
		if( Accessor.bDieOutCamera == true ){
			Die();
		}else if( bRecycled == false && Accessor.bRecycleOutCamera == true ){
			BeforeRecycle();
			Recycle();
		}
	}

	public virtual void SetSpriteColor(Color c)
	{
		
	}
	public void SetSpriteMode(TPSpriteMode mode)
	{
		Accessor.SpriteMode = mode;
	}
	/// <summary>
	/// Strono acessorio cerca di inizializzarsi alla un figlio TPObject o inizializazione TPObject, viene richiamato all'inizio di ogni GetComponent*.Awake()
	/// </summary>
	public TPObjectAccessory GetAccessor(TPObjectSuper inherit)
	{
		// GetComponent returns the first TPObjectSuper on the GameObject. When another component
		// is first, this one shares that component's accessor, so all TPObjectSuper components on
		// one GameObject end up with a single accessor.
		TPObjectSuper parentTPObj = (TPObjectSuper)gameObject.GetComponent(typeof(TPObjectSuper));
		if( parentTPObj != this ){
			Accessor = parentTPObj.GetAccessor(parentTPObj);
		}
		// A new accessor is created only when none was inherited from an earlier component or a
		// previous call.
		if( Accessor == null ){
			Accessor = new TPObjectAccessory(inherit);
		}
		return Accessor;
	}

	/// <summary>
	/// Metodo che inizializza un thread, troveai di poter implementare una cosa tipo questao ObjSuper.NewThread(MyThread(tpc));
	/// </summary>
	public Coroutine NewThread(TPThread newIEnum)
	{
		// Each call builds a fresh TPCode, so the coroutine shares no per-thread state with
		// earlier threads. The code is kept under the thread's name for EndThread.
		TPCode code = new TPCode(this, Accessor);
		threadCodes[newIEnum.Method.Name] = code;
		return StartCoroutine( inThread(newIEnum(code), code) );
	}

	/// <summary>
	/// The TPCode of the latest thread NewThread started under each name.
	/// </summary>
	Dictionary<string, TPCode> threadCodes = new Dictionary<string, TPCode>();

	/// <summary>
	/// Runs a thread step by step until it ends or its TPCode is stopped.
	/// </summary>
	IEnumerator inThread(IEnumerator thread, TPCode code)
	{
		while( code.bExecute && thread.MoveNext() ){
			yield return thread.Current;
		}
	}

	/// <summary>
	/// Metodo che inizializza un thread, passa nullTPCode se vuoi resettare il riferiemtno del thread, così viene restituito un nuovo TPCode per il nuovo thread.
	/// </summary>
	public Coroutine NewThread(TPThread newIEnum, ref TPCode lastCodeData)
	{
		// A null reference is replaced and written back to the caller, so the next call with the
		// same variable reuses that TPCode.
		if( lastCodeData == null ){
			lastCodeData = new TPCode(this, Accessor);
		}
		return StartCoroutine( newIEnum(lastCodeData) );
	}

	/// <summary>
	/// Metodo che inizializza un thread, usalo se non vuoi resettare il riferiemtno del thread
	/// </summary>
	public Coroutine NewThread(TPThread newIEnum, TPCode lastCodeData)
	{
		// Here the new TPCode stays local, and the caller's variable remains null.
		if( lastCodeData == null ){
			lastCodeData = new TPCode(this, Accessor);
		}
		return StartCoroutine( newIEnum(lastCodeData) );
	}

	/// <summary>
	/// Metodo che abortisce un thread
	/// </summary>
	public void EndThread(string threadName)
	{
		// Stopping by name only affects coroutines that Unity started by string name. A thread
		// started by NewThread is stopped through its TPCode: its waits end, and it runs no further.
		StopCoroutine(threadName);
		TPCode code;
		if( threadCodes.TryGetValue(threadName, out code) ){
			code.bExecute = false;
		}
	}

	/// <summary>
	/// Metodo che abortisce tutti i thread
	/// </summary>
	public void EndThreadAll()
	{
		StopAllCoroutines();
	}
	/// <summary>
	/// Metodo che genera un nuovo objetto, passa come argomento un nuovo oggetto derivato da TPObjectSuper, comme restituisci viene resituito un nuovo oggetto di tipo specificato.
	/// </summary>
	public TPObjectSuper New(GameObject Prefab, string objName)
	{
		GameObject newObj = TPUnity.InstantiatePrefab(Prefab);
		if( newObj == null ){
			return null;
		}
		// The cast throws if the component named objName exists but does not derive from
		// TPObjectSuper. If no such component exists, the result is null.
		return (TPObjectSuper)newObj.GetComponent(objName);
	}
	public TPObjectSuper New(string PrefabName, string objName)
	{
		GameObject newObj = TPUnity.InstantiatePrefab(PrefabName);
		if( newObj == null ){
			return null;
		}
		return (TPObjectSuper)newObj.GetComponent(objName);
	}
	/// <summary>
	/// Metodo che genera un nuovo objetto, passa come argomento un nuovo oggetto derivato da TPObjectSuper, comme restituisci viene resituito un nuovo oggetto di tipo specificato.
	/// </summary>
	public TPObjectSuper New(GameObject Prefab, Type Component)
	{
		GameObject newObj = TPUnity.InstantiatePrefab(Prefab);
		if( newObj == null ){
			return null;
		}
		return (TPObjectSuper)newObj.GetComponent(Component);
	}
	/// <summary>
	/// Metodo che genera un nuovo objetto, restituisci un nuovo oggetto di tipo TPObject
	/// </summary>
	public TPObjectSuper New(string PrefabName)
	{
		GameObject newObj = TPUnity.InstantiatePrefab(PrefabName);
		if( newObj == null ){
			return null;
		}
		return (TPObjectSuper)newObj.GetComponent(typeof(TPObjectSuper));
	}
	/// <summary>
	/// Metodo che genera un nuovo objetto, passa come argomento un nuovo oggetto derivato da TPObjectSuper e la posizione in Vector3 di dove dov'è il baricentro. Come restituisci viene resituito un nuovo oggetto di tipo specificato.
	/// </summary>
	public TPObjectSuper New(string PrefabName, Vector3 pos, string objName)
	{
		GameObject newObj = TPUnity.InstantiatePrefab(PrefabName);
		if( newObj == null ){
			return null;
		}
		// When the prefab has no matching TPObjectSuper, the transform is positioned directly and
		// the method returns null, although the object has already been created.
		TPObjectSuper tpObj = (TPObjectSuper)newObj.GetComponent(objName);
		if( tpObj == null ){
			// Setting the transform directly bypasses the accessor's tracked position, which
			// exists only on TPObjectSuper.
			newObj.transform.position = pos;
		}else{
			// MoveTo keeps the accessor's stored position in step with the transform.
			tpObj.MoveTo(pos);
		}
		return tpObj;
	}
	/// <summary>
	/// Metodo che genera un nuovo objetto, passa come argomento un nuovo oggetto derivato da TPObjectSuper e la posizione in Vector3 di dove dov'è il baricentro. Come restituisci viene resituito un nuovo oggetto di tipo specificato.
	/// </summary>
	public TPObjectSuper New(GameObject Prefab, Vector3 pos, string objName)
	{
		GameObject newObj = TPUnity.InstantiatePrefab(Prefab);
		if( newObj == null ){
			return null;
		}
		TPObjectSuper tpObj = (TPObjectSuper)newObj.GetComponent(objName);
		if( tpObj == null ){
			newObj.transform.position = pos;
		}else{
			tpObj.MoveTo(pos);
		}
		return tpObj;
	}
	/// <summary>
	/// Metodo che genera un nuovo objetto, passa come argomento un nuovo oggetto derivato da TPObjectSuper e la posizione in Vector3 di dove dov'è il baricentro. Come restituisci viene resituito un nuovo oggetto di tipo specificato.
	/// </summary>
	public TPObjectSuper New(GameObject Prefab, Vector3 pos, Type Component)
	{
		GameObject newObj = TPUnity.InstantiatePrefab(Prefab);
		if( newObj == null ){
			return null;
		}
		TPObjectSuper tpObj = (TPObjectSuper)newObj.GetComponent(Component);
		if( tpObj == null ){
			newObj.transform.position = pos;
		}else{
			tpObj.MoveTo(pos);
		}
		return tpObj;
	}
	/// <summary>
	/// Metodo che genera un nuovo objetto, passa come argomento un nuovo oggetto derivato da TPObjectSuper e la posizione in Vector3 di dove dov'è il baricentro. Come restituisci viene resituito un nuovo oggetto di tipo specificato.
	/// </summary>
	public TPObjectSuper New(string PrefabName, Vector3 pos, Quaternion rotate, string objName)
	{
		GameObject newObj = TPUnity.InstantiatePrefab(PrefabName);
		if( newObj == null ){
			return null;
		}
		TPObjectSuper tpObj = (TPObjectSuper)newObj.GetComponent(objName);
		// Without a TPObjectSuper, the rotation is written to localRotation, which equals the
		// world rotation only while the new object has no parent.
		if( tpObj == null ){
			newObj.transform.position = pos;
			newObj.transform.localRotation = rotate;
		}else{
			tpObj.MoveTo(pos);
			// Rotate composes q with the object's current rotation instead of replacing it. A
			// prefab with a non-identity rotation therefore ends up with both rotations combined.
			tpObj.Rotate(rotate);
		}
		return tpObj;
	}
	/// <summary>
	/// Metodo che genera un nuovo objetto, restituisci un nuovo oggetto di tipo TPObject alla posizione del oggetto Vector3
	/// </summary>
	public TPObjectSuper New(string PrefabName, Vector3 pos)
	{
		GameObject newObj = TPUnity.InstantiatePrefab(PrefabName);
		if( newObj == null ){
			return null;
		}
		TPObjectSuper tpObj = (TPObjectSuper)newObj.GetComponent(typeof(TPObjectSuper));
		if( tpObj == null ){
			newObj.transform.position = pos;
		}else{
			tpObj.MoveTo(pos);
		}
		return tpObj;
	}
	/// <summary>
	/// Metodo che genera un nuovo objetto, passa come argomento un nuovo oggetto derivato da TPObjectSuper e la posizione in Vector3 di dove dov'è il baricentro. Come restituisci viene resituito un nuovo oggetto di tipo specificato.
	/// </summary>
	public TPObjectSuper New(GameObject Prefab, Vector3 pos)
	{
		GameObject newObj = TPUnity.InstantiatePrefab(Prefab);
		if( newObj == null ){
			return null;
		}
		TPObjectSuper tpObj = (TPObjectSuper)newObj.GetComponent(typeof(TPObjectSuper));
		if( tpObj == null ){
			newObj.transform.position = pos;
		}else{
			tpObj.MoveTo(pos);
		}
		return tpObj;
	}
	/// <summary>
	/// Metodo che genera un nuovo objetto, passa come argomento un nuovo oggetto derivato da TPObjectSuper e la posizione in Vector3 di dove dov'è il baricentro. Come restituisci viene resituito un nuovo oggetto di tipo specificato.
	/// </summary>
	public GameObject NewGameObject(GameObject Prefab, Vector3 pos)
	{
		GameObject newObj = TPUnity.InstantiatePrefab(Prefab);
		if( newObj == null ){
			return null;
		}
		TPObjectSuper tpObj = (TPObjectSuper)newObj.GetComponent(typeof(TPObjectSuper));
		if( tpObj == null ){
			newObj.transform.position = pos;
		}else{
			tpObj.MoveTo(pos);
		}
		// The GameObject is returned even when it has no TPObjectSuper component.
		return newObj;
	}
	/// <summary>
	/// Metodo che genera un nuovo objetto, restituisci un nuovo oggetto di tipo TPObject alla posizione del oggetto Vector3
	/// </summary>
	public GameObject NewGameObject(string PrefabName, Vector3 pos)
	{
		GameObject newObj = TPUnity.InstantiatePrefab(PrefabName);
		if( newObj == null ){
			return null;
		}
		TPObjectSuper tpObj = (TPObjectSuper)newObj.GetComponent(typeof(TPObjectSuper));
		if( tpObj == null ){
			newObj.transform.position = pos;
		}else{
			tpObj.MoveTo(pos);
		}
		return newObj;
	}
	/// <summary>
	/// Metodo che genera un nuovo objetto, passa come argomento un nuovo oggetto derivato da TPObjectSuper e la posizione in Vector3 di dove dov'è il baricentro. Come restituisci viene resituito un nuovo oggetto di tipo specificato.
	/// </summary>
	public GameObject NewGameObject(string PrefabName, Vector3 pos, Quaternion rotate)
	{
		GameObject newObj = TPUnity.InstantiatePrefab(PrefabName);
		if( newObj == null ){
			return null;
		}
		TPObjectSuper tpObj = (TPObjectSuper)newObj.GetComponent(typeof(TPObjectSuper));
		if( tpObj == null ){
			newObj.transform.position = pos;
			newObj.transform.localRotation = rotate;
		}else{
			tpObj.MoveTo(pos);
			tpObj.Rotate(rotate);
		}
		return newObj;
	}
	/// <summary>
	/// Metodo che setta ful padre di this, quindi il padre segue this, non viceversa, se si toglie il padre si può specificare se lasciare this nella posizione attuale, oppure tornare ad aggiornare la posizione this. 
	/// </summary>
	public void SetParent(GameObject p)
	{
		if( p == null ){
			thisTransform.parent = null;
			// After the object is detached, its world position becomes its new stored position, so
			// it does not jump.
			Accessor._UpdateVariablePosFrom(thisTransform.position);
		}else{
			thisTransform.parent = p.transform;
			// Attaching snaps the object onto the parent's origin, so the stored position becomes
			// the parent's world position.
			thisTransform.position = p.transform.position;
			Accessor._UpdateVariablePosFrom(thisTransform.position);
		}
	}
	public void SetParent(GameObject p, bool bKeepLocal)
	{
		if( p == null ){
			thisTransform.parent = null;
			Accessor._UpdateVariablePosFrom(thisTransform.position);
		}else if( bKeepLocal ){
			// The old local offset is captured before reparenting and then reapplied under the new
			// parent. For example, a localPosition of (1,0,0) stays (1,0,0) relative to the new
			// parent.
			Accessor._UpdateVariablePosFrom(thisTransform.localPosition);
			thisTransform.parent = p.transform;
			Accessor._UpdatePosition();
		}else{
			thisTransform.parent = p.transform;
			thisTransform.position = p.transform.position;
			Accessor._UpdateVariablePosFrom(thisTransform.position);
		}
	}
	public void SetParentTPObject(TPObjectSuper p)
	{
		if( p == null ){
			thisTransform.parent = null;
			Accessor._UpdateVariablePosFrom(thisTransform.position);
		}else{
			thisTransform.parent = p.thisTransform;
			thisTransform.position = p.thisTransform.position;
			Accessor._UpdateVariablePosFrom(thisTransform.position);
		}
	}
	public void SetParentTPObject(TPObjectSuper p, bool bKeepLocal)
	{
		if( p == null ){
			thisTransform.parent = null;
			Accessor._UpdateVariablePosFrom(thisTransform.position);
		}else if( bKeepLocal ){
			Accessor._UpdateVariablePosFrom(thisTransform.localPosition);
			thisTransform.parent = p.thisTransform;
			Accessor._UpdatePosition();
		}else{
			thisTransform.parent = p.thisTransform;
			thisTransform.position = p.thisTransform.position;
			Accessor._UpdateVariablePosFrom(thisTransform.position);
		}
	}
	public void SetParentStayPosition(GameObject p)
	{
		if( p == null ){
			thisTransform.parent = null;
			Accessor._UpdateVariablePosFrom(thisTransform.position);
		}else{
			thisTransform.parent = p.transform;
			// Unity keeps the world position when the parent changes, so only the accessor is
			// updated, taking the new localPosition.
			Accessor._UpdateVariablePosFrom(thisTransform.localPosition);
		}
	}
	/// <summary>
	/// Setta il padre, this segue parentObj, ma parentObj no
	/// </summary>
	public void RefObj( GameObject parentObj )
	{
		if( parentObj == null ){
			thisTransform.parent = null;
		}else{
			// Only the transform's parent changes. The accessor's stored position is left as it
			// was.
			thisTransform.parent = parentObj.transform;
		}
	}
	/// <summary>
	/// Mette come materiale sostitutivo quello impostato, se il materiale attuale è un MeshFilter imposta anche il colore alfa, ma l'oggetto diventa di tipo sprite
	/// </summary>
	/// <param name="newMaterial">New material.</param>
	public virtual void SetMaterial(Material newMaterial)
	{
		Accessor._SetMaterial(newMaterial, false);
	}
	/// <summary>
	/// Mette come materiale sostitutivo quello impostato, se il materiale attuale è un MeshFilter imposta anche il colore alfa, ma l'oggetto diventa di tipo sprite
	/// </summary>
	/// <param name="newMaterial">New material.</param>
	/// <param name="bSetColor">If set to <c>true</c> destroy color.</param>
	public virtual void SetMaterial(Material newMaterial, bool bSetColor)
	{
		Accessor._SetMaterial(newMaterial, bSetColor);
	}
	/// <summary>
	/// Metodo che distrugge l'oggetto corrente, può distruggere anche figli TPObject che hanno un riferimente implicito o esplicito, questo metodo ottimizza comodo
	/// </summary>
	public virtual void Die()
	{
		// The bDead flag stops recursion and repeated calls, for example when a child's Die
		// reaches back to this object.
		if( Accessor.bDead == true ){
			return;
		}
		Accessor.bDead = true;
		foreach( Transform child in TPUnity.Children(transform) ){
			Component[] childTPObj = child.GetComponents(typeof(TPObjectSuper));
			foreach( TPObjectSuper obj in childTPObj ){
				// Children marked bRefLife die with this object. All other children are detached,
				// so Destroy does not take them along.
				if( obj.Accessor.bRefLife == true ){
					obj.Die();
				}else{
					obj.transform.parent = null;
				}
			}
		}
		// bDestruct guarantees Destructor runs at most once, even if Die and DieAll reach the same
		// object.
		if( Accessor.bDestruct == false ){
			Accessor.bDestruct = true;
			Destructor();
		} // era semplice due chiamate a Destructor però succedeva che se object.Die(); -> object2.Die(); -> object.Destructor()
		Destroy(gameObject);
	}
	/// <summary>
	/// Metodo che distrugge l'oggetto corrente, può distruggere anche figli TPObject, senza tenere conti dei ref implicici o espliciti
	/// </summary>
	public virtual void DieAll()
	{
		if( Accessor.bDead == true ){
			return;
		}
		Accessor.bDead = true;
		foreach( Transform child in transform ){	
			// Only the first TPObjectSuper component on each child is followed. Every child is
			// destroyed together with this object in any case, because it stays parented.
			Component childTPObj = child.GetComponent( typeof(TPObjectSuper) );
			if( childTPObj != null ){
				((TPObjectSuper)childTPObj).DieAll();
			}
		}
		if( Accessor.bDestruct == false ){
			Accessor.bDestruct = true;
			Destructor();
		}
		Destroy(gameObject);
	}
	/// <summary>
	/// Metodo che distrugge l'oggetto corrente, può distruggere anche figli TPObject, senza tenere conti dei ref impliciti o espliciti, esclude dal blastro il tipo exceptType
	/// </summary>
	public virtual void DieAll(Type exceptType)
	{
		if( Accessor.bDead == true ){
			return;
		}
		Accessor.bDead = true;
		foreach( Transform child in TPUnity.Children(transform) ){
			Component[] java = child.GetComponents( typeof(UnityEngine.Object) );
			// Each child is detached before its components are checked, so a child that is skipped
			// survives the Destroy below.
			child.parent = null;
			foreach( Component obj in java ){
				if( obj.GetType() == exceptType ){
					// A child holding exceptType is spared; the later children and this object
					// are still handled.
					break;
				}
				if( obj is TPObject ){
					((TPObject)obj).DieAll( exceptType );
				}
			}
		}
		if( Accessor.bDestruct == false ){
			Accessor.bDestruct = true;
			Destructor();
		}
		Destroy(gameObject);
	}
	/// <summary>
	/// Metodo che attiva o disattiva l'oggetto corrente
	/// </summary>
	public virtual void Active( bool b )
	{
		gameObject.SetActiveRecursively(b);
	}
	void _Layer(Transform child, int l)
	{
		// Children are handled before the node itself, so the whole subtree receives layer l.
		foreach( Transform c in child.transform ){
			_Layer(c, l);
		}
		child.gameObject.layer = l;
	}
	/// <summary>
	/// Imposta il layer dell'oggetto corrente
	/// </summary>
	public void Layer(int l)
	{
		_Layer(transform, l);
	}
	/// <summary>
	/// Mostra o inibisce la visualizzazione dell'oggetto corrente
	/// </summary>
	public virtual void Visible( bool b )
	{
		if( renderer != null ){
			renderer.enabled = b;
		}
		// Only direct children are toggled. Grandchildren keep their current renderer state.
		foreach( Transform child in transform ){
			if( child.renderer != null ){
				child.renderer.enabled = b;
			}
		}
	}
	/// <summary>
	/// Fa orientare (oppure blocca l'orientameto) dell'oggetto corrente verso la direzione vettoriale impostata
	/// </summary>
	public virtual void FaceToDir( bool b )
	{
		if( b == true ){
			Accessor.bFaceToDir = true;
		}else{
			// When facing is turned off, the current direction is copied into the self rotation in
			// both the old and current states, so the object keeps its heading instead of snapping
			// back.
			if( Accessor.bFaceToDir == true ){
				Accessor.OldVar.SelfQuat = Accessor.OldVar.DirQuat;
				Accessor.CurVar.SelfQuat = Accessor.CurVar.DirQuat;
			}
			Accessor.bFaceToDir = false;
		}
		Accessor._UpdateRotation();
	}
	/// <summary>
	/// Distrugge automaticamente l'oggetto corrente se fuori dalla camera
	/// </summary>
	public void DieOutCamera( bool b )
	{
		Accessor.bDieOutCamera = b;
	}
	/// <summary>
	/// Manda nel Cimitero di oggetti automaticamente l'oggetto corrente se fuori dalla camera
	/// </summary>
	public void RecycleOutCamera( bool b )
	{
		Accessor.bRecycleOutCamera = b;
	}
	/// <summary>
	/// Resetta la variabile riferita della posizione con il Vector3 impostato
	/// </summary>
	public void ResetPosTo( Vector3 pos )
	{
		Accessor._ResetPosTo( pos );
	}
	/// <summary>
	/// Resetta la variabile riferita della posizione con il Vector3 impostato, partendo dalla posizione di gioco attuale
	/// </summary>
	public void ResetPos( Vector3 vec )
	{
		Accessor._ResetPos( vec );
	}
	/// <summary>
	/// Sposta l'oggetto corrente verso la posizione specificata, specifica il punto dove dov'è il baricentro
	/// </summary>
	public void MoveTo(Vector3 pos)
	{
		Accessor._MoveTo(pos);
		Accessor._UpdateVariablePos();
		Accessor._UpdatePosition();
	}
	/// <summary>
	/// Sposta l'oggetto corrente verso la posizione specificata, partendo dalla posizione di gioco attuale
	/// </summary>
	public void Move(Vector3 vec)
	{
		Accessor._Move(vec);
		Accessor._UpdateVariablePos();
		Accessor._UpdatePosition();
	}
	/// <summary>
	/// Scale l'oggetto corrente
	/// </summary>
	public void Scale(Vector3 scale)
	{
		Accessor._UpdateVariableScaleFrom( scale );
		Accessor._UpdateScale();
	}
	/// <summary>
	/// Sposta l'oggetto corrente in avanti verso la propria direzione di una distanza specificata
	/// </summary>
	public void Go(float dist)
	{
		Accessor._Go(dist);
		Accessor._UpdateVariablePos();
		Accessor._UpdatePosition();
	}
	/// <summary>
	/// Rotea l'oggetto corrente in cordinate locali
	/// </summary>
	public void Rotate( Vector3 axis, float angle )
	{
		Quaternion q = Quaternion.AngleAxis( angle, axis );
		// The angle is in degrees. Normalizing before composing stops small errors from building
		// up over many repeated rotations.
		TPMath.QuatNormalize( ref q );
		TPMath.RotateQuat( q, ref Accessor.CurVar );
		
		Accessor._UpdateVariableSelfQuat();
		Accessor._UpdateRotation();
	}
	/// <summary>
	/// Rotea l'oggetto corrente in cordinate locali
	/// </summary>
	public void Rotate( Quaternion q )
	{
		TPMath.QuatNormalize( ref q );
		TPMath.RotateQuat( q, ref Accessor.CurVar );
		
		Accessor._UpdateVariableSelfQuat();
		Accessor._UpdateRotation();
	}
	/// <summary>
	/// Rotea l'oggetto corrente verso l'angolo specificato, in cordinate locali
	/// </summary>
	public void RotateTo( Vector3 axis, float toAngle )
	{
		Quaternion q = Quaternion.AngleAxis( toAngle, axis );
		// This replaces the rotation rather than adding to it. For example, calling RotateTo with
		// 90° twice gives 90°, not 180°.
		TPMath.SetRotateQuat( q, ref Accessor.CurVar );

		Accessor._UpdateVariableSelfQuat();
		Accessor._UpdateRotation();
	}
	/// <summary>
	/// Rotea l'oggetto corrente verso l'angolo specificato, in cordinate locali
	/// </summary>
	public void RotateTo( Quaternion toQuat )
	{
		TPMath.SetRotateQuat( toQuat, ref Accessor.CurVar );

		Accessor._UpdateVariableSelfQuat();
		Accessor._UpdateRotation();
	}
	public void SprRotate( float angle )
	{
		// A sprite rotates in-plane around the forward (Z) axis.
		Quaternion q = Quaternion.AngleAxis( angle, Vector3.forward );
		TPMath.QuatNormalize( ref q );
		TPMath.RotateQuat( q, ref Accessor.CurVar );

		Accessor._UpdateVariableSelfQuat();
		Accessor._UpdateRotation();
	}
	public void SprRotateTo( float toAngle )
	{
		Quaternion q = Quaternion.AngleAxis( toAngle, Vector3.forward );
		TPMath.SetRotateQuat( q, ref Accessor.CurVar );
		
		Accessor._UpdateVariableSelfQuat();
		Accessor._UpdateRotation();
	}
	public Quaternion GetRotateQuat()
	{
		return Accessor.CurVar.SelfQuat;
	}
	/// <summary>
	/// Rotea l'oggetto corrente in codinate globali
	/// </summary>
	public void DirRotate( Vector3 axis, float angle )
	{
		Quaternion q = Quaternion.AngleAxis( angle, axis );
		TPMath.QuatNormalize( ref q );
		TPMath.DirRotateQuat( q, ref Accessor.CurVar );
		
		Accessor._UpdateVariableDirQuat();
		Accessor._UpdateRotation();
	}
	/// <summary>
	/// Orienta l'oggetto corrente in coordinate globali, verso un vettore base per la direzione
	/// </summary>
	public void Dir( Vector3 axis )
	{
		Accessor.CurVar.DirQuat = Quaternion.LookRotation( axis );

		Accessor._UpdateVariableDirQuat();
		// Rotation is refreshed only while facing the direction is enabled. Otherwise DirQuat is
		// stored but not shown until FaceToDir(true) is called.
		if( Accessor.bFaceToDir == true ){
			Accessor._UpdateRotation();
		}
	}
	public void DirRnd( Vector3 axis, float angleRange )
	{
		Accessor.CurVar.DirQuat = TPMath.RandomDirQuat( axis, angleRange );

		Accessor._UpdateVariableDirQuat();
		if( Accessor.bFaceToDir == true ){
			Accessor._UpdateRotation();
		}
	}
	public void DirRndRange( Vector3 axis, float angleMin, float angleMax )
	{
		Accessor.CurVar.DirQuat = TPMath.RandomDirRangeQuat( axis, angleMin, angleMax );
		
		Accessor._UpdateVariableDirQuat();
		if( Accessor.bFaceToDir == true ){
			Accessor._UpdateRotation();
		}
	}
	/// <summary>
	/// Orienta l'oggetto corrente in coordinate globali, verso una posizione specificata come Vector3
	/// </summary>
	public void DirPos( Vector3 pos )
	{
		// LookRotation of a zero vector logs a warning and returns identity, so pos should differ
		// from the object's current position.
		Accessor.CurVar.DirQuat = Quaternion.LookRotation( (pos - Accessor._GetRealPos()) );
		
		Accessor._UpdateVariableDirQuat();
		if( Accessor.bFaceToDir == true ){
			Accessor._UpdateRotation();
		}
	}
	/// <summary>
	/// Orienta l'oggetto corrente in coordinate globali, impostando Quaternion
	/// </summary>
	public void Dir(Quaternion q)
	{
		Accessor.CurVar.DirQuat = q;
		
		Accessor._UpdateVariableDirQuat();
		if( Accessor.bFaceToDir == true ){
			Accessor._UpdateRotation();
		}
	}
	public Vector3 GetPos()
	{
		return Accessor.CurVar.Pos;
	}
	public Vector3 GetRealPos()
	{
		return thisTransform.position;
	}
	public float GetDistSqr( TPObjectSuper toObj )
	{
		if( toObj == null ){
			// A null target reports a distance of 0, the same result as a target at the same spot.
			return 0f;
		}
		return Vector3.SqrMagnitude( thisTransform.position - toObj.thisTransform.position );
	}
	public float GetDist( TPObjectSuper toObj )
	{
		if( toObj == null )
			return 0f;
		return Vector3.Magnitude( thisTransform.position - toObj.thisTransform.position );
	}
	public float GetDistSqr( Vector3 toVec3 )
	{
		return Vector3.SqrMagnitude( thisTransform.position - toVec3 );
	}
	public float GetDist( Vector3 toVec3 )
	{
		return Vector3.Magnitude( thisTransform.position - toVec3 );
	}
	public Vector3 GetScale()
	{
		return Accessor.CurVar.Scale;
	}
	public Vector3 GetRealScale()
	{
		return thisTransform.localScale;
	}
	/// <summary>
	/// Restituisci il vettore frontale dell'oggetto corrente con direzione d'orientamento globale
	/// </summary>
	public Vector3 GetRealDir()
	{
		return thisTransform.forward;
	}
	/// <summary>
	/// Restituisci il vettore destro dell'oggetto corrente con direzione d'orientamento globale
	/// </summary>
	public Vector3 GetRealRight()
	{
		return thisTransform.right;
	}
	/// <summary>
	/// Restituisci il vettore su dell'oggetto corrente con direzione d'orientamento globale
	/// </summary>
	public Vector3 GetRealUp()
	{
		return thisTransform.up;
	}
	/// <summary>
	/// Trasforma il vettore specificato in coordinate locali della rotta dell'oggetto corrente
	/// </summary>
	public Vector3 TransformVector3(Vector3 vec)
	{
		return thisTransform.TransformDirection(vec);
	}
	/// <summary>
	/// Imposta la trasparenza TPObject da 0 a 1
	/// </summary>
	public void SetAlpha( float a )
	{
		Accessor._UpdateVariableAlphaFrom(a);
		Accessor._UpdateColor();
	}
	/// <summary>
	/// Imposta la trasparenza TPObject come byte
	/// </summary>
	public void SetAlpha32( byte a )
	{
		// The byte is mapped to the 0..1 range. For example, 128/255 ≈ 0.502.
		Accessor._UpdateVariableAlphaFrom( a / 255f );
		Accessor._UpdateColor();
	}
	/// <summary>
	/// Imposta il colore completo int TPObject
	/// </summary>
	public void SetColor( Color c )
	{
		Accessor._UpdateVariableColorFrom( c );
		Accessor._UpdateColor();
	}
	/// <summary>
	/// Imposta il colore completo in TPObject senza l'alpha
	/// </summary>
	public void SetColorNoAlpha( Color c )
	{
		Accessor._ColorNoAlpha(c);
		Accessor._UpdateVariableColor();
		Accessor._UpdateColor();
	}
	/// <summary>
	/// Restituisci il colore di TPObject
	/// </summary>
	public Color GetColor()
	{
		return Accessor.CurVar.Color;
	}
	/// <summary>
	/// Restituisci la trasparenza di TPObject, 0 -> 1
	/// </summary>
	public float GetAlpha()
	{
		return Accessor.CurVar.Color.a;
	}
	/// <summary>
	/// Imposta il Rigidbody
	/// </summary>
	public void SetRigidbody( Rigidbody body )
	{
		Accessor._SetRigidbody( body );
	}
	public Rigidbody GetRigidbody()
	{
		return Accessor._GetRigidbody();
	}
	/// <summary>
	/// Sincronizza le posizioni di gioco, serve rimpiazzare il risultato di GetPos() se TPObject crea delle rotazioni in coordinate locali
	/// </summary>
	public Vector3 SyncToRealPos()
	{
		return Accessor._SyncPosition();
	}
	/// <summary>
	/// Sincronizza le posizioni di gioco, serve rimpiazzare il risultato di GetScale()
	/// </summary>
	public Vector3 SyncToRealScale()
	{
		return Accessor._SyncScale();
	}
	/// <summary>
	/// Sincronizza le posizioni di gioco, serve rimpiazzare il risultato di GetRotateQuat()
	/// </summary>
	public Quaternion SyncToRealRotate()
	{
		return Accessor._SyncRotation();
	}
	/// <summary>
	/// Sincronizza le posizioni di gioco, serve rimpiazzare il risultato di GetColor()
	/// </summary>
	public Color SyncToRealColor()
	{
		return Accessor._SyncColor();
	}
	/// <summary>
	/// Sincronizza tutte le posizioni di gioco, rotazione, posizioni, scale, eccetera. serve rimpiazzare tutto quello che devi sincronizzare da GetXXX()
	/// </summary>
	public void SyncAll()
	{
		// Position is synced before scale, rotation and colour, the same order as the individual
		// Sync methods are listed.
		SyncToRealPos();
		SyncToRealScale();
		SyncToRealRotate();
		SyncToRealColor();
	}
	
}
