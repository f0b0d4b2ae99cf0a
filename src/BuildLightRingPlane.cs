/*
 * A light-ring plane pooled in one static vault shared by every instance. On reuse it re-parents
 * under the emitter passed as data, moves to zero, takes scale 80 and its initial colour, and
 * starts three threads together for movement, colour and scale; the scale thread hands the plane
 * back to the vault.
 */
using UnityEngine;
using System.Collections;

public class BuildLightRingPlane : TPPlane
{
    public BuildLightRingPlane() : base() { }
    //Static
    static TPObjectVault Vault = new TPObjectVault();
    public static new BuildLightRingPlane Reuse(TPObjectVault.NewTPObject NewObject, System.Object Emitter)
    {
        return (BuildLightRingPlane)Vault.Reuse(NewObject, Emitter);
    }

    public override void Recycle()
    {
        Vault.Recycle(this);
    }
    public override void ReuseReset(System.Object data)
    {
        BuildLightRingEmitter caller = (BuildLightRingEmitter)data;
        caller.ResetSprite(this);
        MoveTo(Vector3.zero);
        Scale(new Vector3(80f, 80f, 80f));
        SetColor(initColor);
        StartSetting();
    }

    void StartSetting()
    {
        NewThread(Thread_Move);
        NewThread(Thread_Color);
        NewThread(Thread_Scale);
    }

    IEnumerator Thread_Move(TPCode t)
    {
        yield return t.MoveDec(new Vector3(0f, 45f), 1.1f);
    }
    IEnumerator Thread_Color(TPCode t)
    {
        // Red stays 1 and alpha 0.8, green is random between 0.4 and 1.
        yield return t.SetColor(new Color(1, TPMath.RandomFloat(0.4f, 1), TPMath.RandomFloat(0.8f), 0.8f), 0.3f);
        yield return t.SetAlpha(0.5f, 0.5f);
        yield return t.SetAlpha(0, 0.3f);
    }
    IEnumerator Thread_Scale(TPCode t)
    {
        // The shrink runs from 0.4 to 1.1, ending with the 1.1 move, and only then is the plane
        // recycled.
        yield return t.Idle(0.4f);
        yield return t.Scale(new Vector3(0, 0, 0), 0.7f);
        Vault.Recycle(this);
    }
    void Start()
    {
        RecycleOutCamera(true);
        StartSetting();

    }
}
