/*
 * Puts the emitter on its inspector-set layer; on the 3D interface layer it also enlarges the
 * particle emitter: sizes times 3, random velocity times 3 on x and y, times 5 on z.
 */
using UnityEngine;

public class HairExplodeEmitter : TPObject
{
    public int layer;
    public HairExplodeEmitter() : base() { }

    void Start()
    {
        DieOutCamera(true);
        Layer(layer);

        if (layer == CashCrazy.LAYER.INTERFACE3D)
        {
            ParticleEmitter pe = particleEmitter;

            if (pe != null)
            {
                pe.minSize = pe.minSize * 3;
                pe.maxSize = pe.maxSize * 3;

                Vector3 v = pe.rndVelocity;
                v.x *= 3;
                v.y *= 3;
                v.z *= 5;
                pe.rndVelocity = v;
            }
        }
    }
}
