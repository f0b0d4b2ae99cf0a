/*
 * Waits until every child has left this transform, checking once per resume, then calls Die; Start
 * sets DieOutCamera(true) before starting that wait.
 */
using UnityEngine;
using System.Collections;

public class BuildExplodeEmitter : TPObject
{
    public BuildExplodeEmitter() : base() { }

    IEnumerator Thread_Sprite(TPCode t)
    {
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
