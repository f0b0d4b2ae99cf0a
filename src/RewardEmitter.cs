/*
 * Emits for Idle(2), stops new emission, waits Idle(1) while the last particles play out, then
 * calls Die.
 */
using UnityEngine;
using System.Collections;

public class RewardEmitter : TPObject
{
    public RewardEmitter() : base() { }

    IEnumerator Thread_Time(TPCode t)
    {
        yield return t.Idle(2);
        particleEmitter.emit = false;
        yield return t.Idle(1);
        Die();
    }

    void Start()
    {
        DieOutCamera(true);
        NewThread(Thread_Time);
    }
}
