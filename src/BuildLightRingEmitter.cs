/*
 * Spawns a burst of light-ring planes from their shared vault, each parented under this emitter,
 * then waits until no child remains and calls Die.
 */
using UnityEngine;
using System.Collections;

public class BuildLightRingEmitter : TPObject
{
    public GameObject SpritePrefab;
    public BuildLightRingEmitter() : base() { SpritePrefab = null; }

    TPObjectSuper GetNewSprite(System.Object data)
    {
        BuildLightRingPlane pl = (BuildLightRingPlane)New(SpritePrefab, typeof(BuildLightRingPlane));
        ResetSprite(pl);
        return pl;
    }

    /// <summary>
    /// Parenting under the emitter matters: the final loop in Thread_Sprite waits on this
    /// transform's childCount.
    /// </summary>
    public void ResetSprite(BuildLightRingPlane sp)
    {
        sp.transform.parent = thisTransform;
    }

    IEnumerator Thread_Sprite(TPCode t)
    {
        // Two rings on a slow machine, otherwise seven, with Idle(0.2f) between spawns.
        int mount = CashCrazy.bSlowMachine == true ? 2 : 7;
        for (int i = 0; i < mount; ++i)
        {
            BuildLightRingPlane.Reuse(GetNewSprite, this);
            yield return t.Idle(0.2f);
        }

        while (thisTransform.childCount > 0)
        {
            yield return null;
        }
        Die();
    }

    void Start()
    {
        DieOutCamera(true);
        NewThread(Thread_Sprite);
    }
}
