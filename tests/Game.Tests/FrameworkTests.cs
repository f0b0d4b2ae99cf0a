using System.Collections;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>The TP* framework on the engine stand-in: timed threads, the linked list, data strings and math.</summary>
	public class FrameworkTests
	{
		/// <summary>
		/// Threads and destruction run on the shared engine clock. The assembly-wide switch above
		/// runs one test at a time so that clock is never shared.
		/// </summary>
		public FrameworkTests() { Engine.Reset(); }

		static TPObject NewObject()
		{
			return (TPObject)new GameObject("obj").AddComponent(typeof(TPObject));
		}

		[Fact]
		public void ThreadsIdleMoveAndLerpToTheirEndValuesAcrossFrames()
		{
			TPObject obj = NewObject();
			Color[] color = { Color.black };
			float idledAt = -1f;
			obj.NewThread(t => Run(t));
			IEnumerator Run(TPCode t)
			{
				yield return t.Idle(0.5f);
				idledAt = Time.time;
				yield return t.MoveTo(new Vector3(10f, 0f, 0f), 1f);
				yield return t.ColorLerp(color, Color.black, Color.white, 0.5f);
			}

			Engine.Run(0.25f);
			Assert.Equal(-1f, idledAt);
			Engine.Run(1f);
			// An idle resumes within two fixed steps of its end time.
			Assert.InRange(idledAt, 0.5f, 0.5f + 2 * Engine.FixedStep);
			// At 1.25 seconds the move is halfway through, strictly between its two ends.
			Assert.InRange(obj.transform.position.x, 0.1f, 9.9f);
			Engine.Run(1f);
			// A finished thread leaves exact end values, not values near them.
			Assert.Equal(new Vector3(10f, 0f, 0f), obj.transform.position);
			Assert.Equal(Color.white, color[0]);
		}

		[Fact]
		public void AGravityMoveWithNoGravityMovesAlongTheWholeWay()
		{
			TPObject obj = NewObject();
			obj.NewThread(t => Run(t));
			IEnumerator Run(TPCode t)
			{
				yield return t.MoveGravity(new Vector3(0f, 5f, 0f), Vector3.zero, 0.5f);
			}
			Engine.Run(1f);
			// With zero gravity the move covers the full offset in 0.5 seconds.
			Assert.Equal(new Vector3(0f, 5f, 0f), obj.transform.position);

			// a move to a point is shown on the way too
			obj.NewThread(t => To(t));
			IEnumerator To(TPCode t)
			{
				yield return t.MoveToGravity(new Vector3(4f, 5f, 0f), Vector3.zero, 1f);
			}
			Engine.Run(0.5f);
			Assert.InRange(obj.transform.position.x, 0.1f, 3.9f);
		}

		[Fact]
		public void EndThreadStopsAThreadThatNewThreadStarted()
		{
			BuildMenu3DBoard board = new GameObject("board").AddComponent<BuildMenu3DBoard>();
			board.ReturnToAngle(90f);
			Engine.Run(0.1f);
			// CancelRotate must end the thread that ReturnToAngle started. If it kept running, it
			// would keep turning the board towards 90 degrees against NowToAngle.
			board.CancelRotate();
			board.NowToAngle(0f);
			Engine.Run(1f);
			Assert.Equal(Vector3.forward, board.transform.forward);
		}

		static TPObject Child(TPObject parent, string name)
		{
			TPObject child = NewObject();
			child.name = name;
			child.transform.parent = parent.transform;
			return child;
		}

		[Fact]
		public void DyingHandlesEveryChild()
		{
			// children that do not share its life are detached and survive
			TPObject parent = NewObject();
			TPObject[] children = { Child(parent, "a"), Child(parent, "b"), Child(parent, "c") };
			parent.Die();
			// Destruction takes effect at the end of a frame. After that, Unity's overloaded ==
			// reports the object as null.
			Engine.Frame();
			Assert.True(parent == null);
			foreach (TPObject child in children) Assert.False(child == null, child.name);

			// DieAll spares a child holding the excepted type, and still ends the others and itself
			parent = NewObject();
			TPObject first = Child(parent, "a");
			var spared = new GameObject("b");
			spared.AddComponent<Animation>();
			spared.transform.parent = parent.transform;
			children = new[] { first, (TPObject)spared.AddComponent(typeof(TPObject)), Child(parent, "c"), Child(parent, "d") };
			// Only children carrying an Animation are spared. The rest die with the parent.
			parent.DieAll(typeof(Animation));
			Engine.Frame();
			Assert.True(parent == null);
			Assert.False(children[1] == null);
			Assert.True(children[0] == null && children[2] == null && children[3] == null);

			// the same for plain objects
			var root = new GameObject("root");
			GameObject[] plain = { new GameObject("a"), new GameObject("b"), new GameObject("c") };
			foreach (GameObject g in plain) g.transform.parent = root.transform;
			plain[1].AddComponent<Animation>();
			TPUnity.DieAll(root, typeof(Animation));
			Engine.Frame();
			Assert.True(root == null && plain[0] == null && plain[2] == null);
			Assert.False(plain[1] == null);
		}

		[Fact]
		public void PausedTimeHoldsAThread()
		{
			TPObject obj = NewObject();
			bool done = false;
			obj.NewThread(t => Run(t));
			IEnumerator Run(TPCode t)
			{
				yield return t.Idle(0.2f);
				done = true;
			}
			// At time scale 0 a full second passes without the idle ending.
			Time.timeScale = 0f;
			Engine.Run(1f);
			Assert.False(done);
			Time.timeScale = 1f;
			// 0.3 seconds at normal speed covers the 0.2 second idle.
			Engine.Run(0.3f);
			Assert.True(done);
		}

		[Fact]
		public void LinkListAddsSortsSearchesAndRemoves()
		{
			var list = new TPLinkList();
			// The list sorts ascending by NodeId, so the order of adding does not matter.
			list.Comparer = (a, b) => (int)a.NodeId - (int)b.NodeId;
			TPNode five = new TPNode(5), one = new TPNode(1), three = new TPNode(3);
			list.AddNodeSort(five);
			list.AddNodeSort(one);
			list.AddNodeSort(three);
			Assert.Equal(3, list.GetTotal());
			Assert.Same(one, list.NodeFirst);
			Assert.Same(three, one.NodeNext);
			Assert.Same(five, list.NodeLast);
			Assert.Same(three, list.SearchNodeByVal(3));

			list.RemoveNode(three);
			Assert.Equal(2, list.GetTotal());
			Assert.Same(five, one.NodeNext);
			Assert.Null(list.SearchNodeByVal(3));

			var other = new TPLinkList();
			// MoveNode takes the node out of one list and puts it into the other.
			list.MoveNode(other, five);
			Assert.Equal(1, list.GetTotal());
			Assert.Same(five, other.NodeFirst);
		}

		[Fact]
		public void DataStringsRoundTrip()
		{
			int[] ints = { 3, -7, 0, 27 };
			Assert.Equal(ints, TPData.StringToIntArray(TPData.IntArrayToString(ints)));
			bool[] bools = { true, false, true };
			Assert.Equal(bools, TPData.StringToBoolArray(TPData.BoolArrayToString(bools)));
			string[] strings = { "Mad Marcy", "Sandra Snob" };
			// Names with spaces must survive the separator.
			Assert.Equal(strings, TPData.StringToStringArray(TPData.StringArrayToString(strings)));
			Vector3 v = new Vector3(1.5f, -2f, 3.25f);
			Assert.Equal(v, TPData.StringToVec3(TPData.Vec3ToString(v)));
			Vector2[] v2 = { new Vector2(1f, 2f), new Vector2(-3.5f, 4f) };
			Vector2[] back = TPData.StringToVec2Array(TPData.Vec2ArrayToString(v2));
			Assert.Equal(v2[1].x, back[1].x);
			Assert.Equal(v2[1].y, back[1].y);
		}

		[Fact]
		public void MathAnglesRandomRangesAndAcceleration()
		{
			Assert.Equal(0f, TPMath.GetAngle2D(1f, 0f), 3);
			Assert.Equal(90f, TPMath.GetAngle2D(0f, 1f), 3);
			Assert.Equal(180f, TPMath.GetAngle2D(-1f, 0f), 3);
			Assert.Equal(-1, TPMath.Sign0(-0.5f));
			Assert.Equal(0, TPMath.Sign0(0f));
			for (int i = 0; i < 50; i++)
			{
				// The upper bound of RandomInt is exclusive. RandomFloat stays within both bounds.
				Assert.InRange(TPMath.RandomInt(3, 6), 3, 5);
				Assert.InRange(TPMath.RandomFloat(-1f, 1f), -1f, 1f);
			}
			// a distance covered from rest in t seconds with the acceleration that covers it
			float acc = TPMath.AccRevertAccAcc(10f, 2f);
			Assert.Equal(10f, TPMath.AccAccLenSec(acc, 2f), 3);
			Quaternion q = new Quaternion(0f, 0f, 2f, 0f);
			TPMath.QuatNormalize(ref q);
			Assert.Equal(1f, q.z, 5);
		}
	}
}
