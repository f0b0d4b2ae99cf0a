/*
 * Holds emitter prefab references and registers itself as CashCrazy.SpriteEmitter in Awake,
 * destroying any component registered before it, then deactivates its own GameObject.
 */
using UnityEngine;

public class SpriteEmitterPrefabs : MonoBehaviour
{
    public GameObject HairExplodeEmitter;
    public GameObject BuildSmokeEmitter;
    public GameObject BuildExplodeEmitter;
    public GameObject BuildLightRingEmitter;
    public GameObject RewardEmitter;
    public GameObject InterfaceRewardEmitter;

    void Awake()
    {
        if (CashCrazy.SpriteEmitter != null)
            Destroy(CashCrazy.SpriteEmitter);

        CashCrazy.SpriteEmitter = this;
        gameObject.active = false;
    }
}
