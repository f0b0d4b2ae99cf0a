/*
 * Empty class with only a parameterless constructor and no state.
 */
using UnityEngine;

class TPObject_DON
{
	public TPObject_DON() {}
}
