/*
 * Declares two classes with no fields and empty parameterless constructors.
 */
using UnityEngine;

class TPCode_DON_MOVE
{
	public TPCode_DON_MOVE()
	{
	}
}

class TPCode_DON_ROTATE
{
	public TPCode_DON_ROTATE()
	{
	}
}
