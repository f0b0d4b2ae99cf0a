/*
 * Scene object whose ActiveAll simply forwards to the inherited Active switch.
 */
using UnityEngine;

public class LevelControl : TPObject {

	public LevelControl(){}

	public void ActiveAll(bool b){
		Active(b);
	}

}
