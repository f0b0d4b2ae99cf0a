/*
 * Holds one TPLinkList element: an id, prev, next and parent links, and the owning list plus the
 * callback it installs, which Leave invokes to remove the node.
 */
using UnityEngine;


public class TPNode
{
	public object NodeMaster; //list
	public NODECALLBACK NodeCallBack;
	public TPNode NodeParent;
	public TPNode NodePrev;
	public object NodeId;
	public TPNode NodeNext;

	public TPNode(object id)
	{
		NodeId = id;
		NodeCallBack = null;
		NodeNext = NodePrev = NodeParent = null;
		NodeMaster = null;
	}

	public TPNode()
	{
		NodeCallBack = null;
		NodeNext = NodePrev = NodeParent = null;
		NodeId = null;
		NodeMaster = null;
	}

	public void Leave()
	{
		if (NodeMaster != null && NodeCallBack != null)
			NodeCallBack(this, NodeMaster);
	}

	~TPNode()
	{
		Leave();
	}
}
