/*
 * Keeps a doubly linked list of TPNode objects that hold their own links, tracking first, last and
 * a count. Adding a node stamps it with this list as NodeMaster and a callback that routes
 * TPNode.Leave back to RemoveNode, so a node can remove itself without knowing its list. Removal
 * unlinks the node, clears its master and callback, then calls Catcher; an optional Comparer lets
 * AddNodeSort and ResortNode keep nodes ordered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TPLinkList
{
	public object OwnerData;
	public TPNode NodeFirst;
	public TPNode NodeLast;
	/// <summary>
	/// Called after a node has been fully unlinked, with the list and the node.
	/// </summary>
	public NODEREMOVE Catcher;
	/// <summary>
	/// A positive result means the first node belongs after the second.
	/// </summary>
	public NODECOMPARE Comparer;
	
	/// <summary>
	/// Number of linked nodes, kept in step by every add, splice and removal.
	/// </summary>
	int Total;

	public TPLinkList()
	{
		Total = 0;
		NodeFirst = NodeLast = null;
		OwnerData = null;
		Catcher = null;
	}

	/// <summary>
	/// NodeA must already be in this list, otherwise nothing happens; if NodeA was last the new
	/// node becomes NodeLast, else the old successor's back link is repointed.
	/// </summary>
	public void AddNode(TPNode NodeA, TPNode Node)
	{//add a node after NodeA
		if (Node == null || NodeA == null)
			return;
		
		if (Node.NodeMaster == this)
			return;//already
		
		if (NodeA.NodeMaster == this) {
			Node.NodeMaster = this;
			Node.NodeCallBack = _cb_RemoveNode;
			
			Node.NodeNext = NodeA.NodeNext;
			NodeA.NodeNext = Node;
			
			Node.NodePrev = NodeA;
			if (NodeLast == NodeA)
				NodeLast = Node;//update last
			else
				Node.NodeNext.NodePrev = Node;
			Total++;
		}
	}

	public void AddNodeFirst(TPNode Node)
	{//add a node to first
		if (Node.NodeMaster == this)
			return;
		
		Node.NodeMaster = this;
		Node.NodeCallBack = _cb_RemoveNode;
		
		if (NodeFirst == null) {
			NodeFirst = NodeLast = Node;
			Node.NodeNext = Node.NodePrev = null;
		} else {
			Node.NodeNext = NodeFirst;
			NodeFirst.NodePrev = Node;
			Node.NodePrev = null;
			NodeFirst = Node;
		}
		Total++;
	}

	public void AddNode(TPNode Node)
	{//add a node to last
		if (Node == null)
			return;
		
		if (Node.NodeMaster == this)
			return;//already
		
		Node.NodeMaster = this;
		Node.NodeCallBack = _cb_RemoveNode;
		
		if (NodeFirst == null) {
			NodeFirst = NodeLast = Node;
			Node.NodeNext = Node.NodePrev = null;
		} else {
			NodeLast.NodeNext = Node;
			Node.NodePrev = NodeLast;
			Node.NodeNext = null;
			NodeLast = Node;
		}
		Total++;
	}

	public void AddNodeSort(TPNode Node)
	{//add a node and sort list
		if (Node == null)
			return;
		
		if (Node.NodeMaster == this) {
			if (Comparer != null)
				ResortNode(Node);
			return;//already
		}

		Node.NodeMaster = this;
		Node.NodeCallBack = _cb_RemoveNode;
		
		if (NodeFirst == null) {
			NodeFirst = NodeLast = Node;
			Node.NodeNext = Node.NodePrev = null;
		} else {
			NodeLast.NodeNext = Node;
			Node.NodePrev = NodeLast;
			Node.NodeNext = null;
			NodeLast = Node;
			
			if (Comparer != null)
				ResortNode(Node);
		}
		Total++;
	}

	/// <summary>
	/// Walks backward past predecessors that compare greater and reinserts the node before the
	/// farthest one; if none, walks forward past successors that compare smaller and reinserts
	/// after the farthest. Equal nodes stop the walk, so ties keep their order. Example: with 1,3,5
	/// and 2 appended, the backward walk passes 5 and 3, stops at 1, giving 1,2,3,5.
	/// </summary>
	public void ResortNode(TPNode Node)
	{
		if (Node == null || Comparer == null)
			return;
		
		if (Node.NodeMaster != this)
			return;
		
		//check prev node
		TPNode srchNode = Node.NodePrev;
		TPNode prevNode = null;
		while (srchNode != null) {
			if (Comparer(srchNode, Node) <= 0)
				break;
			prevNode = srchNode;
			srchNode = srchNode.NodePrev;
		}
		
		if (prevNode != null) {
			// Unlinks without touching Total, NodeMaster or the callback, so the move neither
			// changes the count nor fires Catcher.
			_innerRemoveNode (Node);
			Node.NodePrev = prevNode.NodePrev;
			if (Node.NodePrev == null)
				NodeFirst = Node;
			else
				Node.NodePrev.NodeNext = Node;
			
			Node.NodeNext = prevNode;
			prevNode.NodePrev = Node;
			return;
		}
		
		//check next node
		srchNode = Node.NodeNext;
		TPNode nextNode = null;
		while (srchNode != null) {
			if (Comparer(srchNode, Node) >= 0)
				break;
			nextNode = srchNode;
			srchNode = srchNode.NodeNext;
		}

		if (nextNode != null) {
			_innerRemoveNode (Node);
			
			Node.NodeNext = nextNode.NodeNext;
			if (Node.NodeNext == null)
				NodeLast = Node;
			else
				Node.NodeNext.NodePrev = Node;
			
			Node.NodePrev = nextNode;
			nextNode.NodeNext = Node;
		}
	}

	public void AddList(TPLinkList CList)
	{//add a link-list to last
		if (CList == this || CList == null)
			return;
		
		if (CList.NodeFirst != null) {
			if (NodeFirst != null)
				NodeLast.NodeNext = CList.NodeFirst;
			else
				NodeFirst = CList.NodeFirst;
			CList.NodeFirst.NodePrev = NodeLast;
			NodeLast = CList.NodeLast;
			Total += CList.Total;
			
			// The appended tail still ends in null, so walking to null visits exactly the moved
			// nodes.
			while (CList.NodeFirst != null) {
				CList.NodeFirst.NodeMaster = this;
				CList.NodeFirst.NodeCallBack = _cb_RemoveNode;
				CList.NodeFirst = CList.NodeFirst.NodeNext;
			}
		}
		CList.NodeFirst = CList.NodeLast = null;
		CList.Total = 0;
	}

	public void AddList(TPLinkList CList, TPNode Node)
	{//insert a link-list after Node
		if (Node == null || CList == null)
			return;
		
		if (CList.NodeFirst != null) {
			CList.NodeLast.NodeNext = Node.NodeNext;
			if (NodeLast == Node)
				NodeLast = CList.NodeLast;
			else
				Node.NodeNext.NodePrev = CList.NodeLast;
			Node.NodeNext = CList.NodeFirst;
			CList.NodeFirst.NodePrev = Node;
			Total += CList.Total;
			
			// Counts down CList.Total instead of testing for null, because the spliced tail now
			// links on into this list's remaining nodes.
			while (CList.Total != 0) {
				CList.NodeFirst.NodeMaster = this;
				CList.NodeFirst.NodeCallBack = _cb_RemoveNode;
				CList.NodeFirst = CList.NodeFirst.NodeNext;
				CList.Total--;
			}
		}
		
		CList.NodeFirst = CList.NodeLast = null;
		CList.Total = 0;
	}

	public void RemoveNode(TPNode Node)
	{//remove Node from this list
		if (Node == null)
			return;
		
		// A node owned by another list goes through Leave to its own callback and is removed from
		// that list instead.
		if (Node.NodeMaster == this) {
			if (Node.NodePrev != null)
				Node.NodePrev.NodeNext = Node.NodeNext;
			else
				NodeFirst = Node.NodeNext;
			
			if (Node.NodeNext != null)
				Node.NodeNext.NodePrev = Node.NodePrev;
			else
				NodeLast = Node.NodePrev;
			
			Node.NodePrev = Node.NodeNext = null;
			Node.NodeMaster = null;
			Node.NodeCallBack = null;
			Total--;
			if (Catcher != null)
				Catcher(this, Node);
		} else
			Node.Leave ();
	}

	public TPNode SearchNodeByVal(object id)
	{
		TPNode sNode = NodeFirst;
		//search NodeId by value
		while (sNode != null) {
			// object.Equals compares boxed values, so a separately boxed 5 matches here but not in
			// SearchNodeByRef, which compares references.
			if (object.Equals (id, sNode.NodeId))
				return sNode;
			sNode = sNode.NodeNext;
		}
		
		return null;
	}

	public TPNode SearchNodeByRef(object id)
	{
		TPNode sNode = NodeFirst;
		//search NodeId by reference
		while (sNode != null) {
			if (id == sNode.NodeId)
				return sNode;
			sNode = sNode.NodeNext;
		}
		
		return null;
	}

	public void DeleteAll()
	{
		// Each Leave removes NodeFirst through the callback, so the loop advances and Catcher runs
		// once per node.
		while (NodeFirst != null)
			NodeFirst.Leave ();
	}

	public void MoveNode(TPLinkList NewList, TPNode Node)
	{
		if (Node == null || NewList == null)
			return;

		RemoveNode (Node);
		NewList.AddNode (Node);
	}

	/// <summary>
	/// NodeA must be in NewList; otherwise the removed node is left in no list.
	/// </summary>
	public void MoveNode(TPLinkList NewList, TPNode NodeA, TPNode Node)
	{
		if (Node == null || NodeA == null || NewList == null)
			return;

		RemoveNode (Node);
		NewList.AddNode (NodeA, Node);
	}

	public int GetTotal()
	{
		return Total;
	}

	/// <summary>
	/// Detaches the remaining nodes directly, without callbacks, count updates or Catcher.
	/// </summary>
	~TPLinkList()
	{
		while (NodeFirst != null) {
			TPNode nd = NodeFirst;
			NodeFirst = nd.NodeNext;
			nd.NodeCallBack = null;
			nd.NodeMaster = null;
			nd.NodePrev = nd.NodeNext = null;
		}
	}

	void _innerRemoveNode(TPNode Node)
	{
		if (Node.NodePrev != null)
			Node.NodePrev.NodeNext = Node.NodeNext;
		else
			NodeFirst = Node.NodeNext;
		
		if (Node.NodeNext != null)
			Node.NodeNext.NodePrev = Node.NodePrev;
		else
			NodeLast = Node.NodePrev;
		
		Node.NodePrev = Node.NodeNext = null;
	}

	/// <summary>
	/// Target of every node's NodeCallBack, invoked by TPNode.Leave with the node and its owning
	/// list.
	/// </summary>
	private static void _cb_RemoveNode(object node, object nodeMaster)
	{
		((TPLinkList)nodeMaster).RemoveNode((TPNode)node);
	}
}
