/*
 * Turns one of several interface objects on or off; the index wraps by their count, and an empty
 * list does nothing.
 */
using UnityEngine;
public class Interface3D : TPObject {
	public TPObject[] Interfaces;
	#region ActiveInterface
	public void ActiveInterface(int index, bool bActive) {
		if (Interfaces.Length<=0) return;
		index%=Interfaces.Length;
		Interfaces[index].Active(bActive);
	}
	#endregion
}
