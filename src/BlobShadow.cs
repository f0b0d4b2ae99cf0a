/*
 * A TPPlane subclass that adds nothing but a base-calling constructor.
 */
using UnityEngine;

public class BlobShadow : TPPlane
{
    public BlobShadow():base(){}
}
