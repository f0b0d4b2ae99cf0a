/*
 * Drives an object's position, rotation, facing direction, scale and colour over time through
 * Unity coroutines, and also offers instant versions of the same changes. Each timed public method
 * starts an iterator on the owner object. Every step of that iterator calls _UpdateTime, which
 * adds the frame's clamped tick to the elapsed time, sets bTimeRemain once the duration is used
 * up, and keeps the overflow for the next segment. The iterators read and write the accessor's
 * OldVar, CurVar and TgtVar, and most of them call the matching _Update method each step and an
 * _UpdateVariable method after the loop. The timing fields and _bExec belong to the instance, so
 * all segments run on one TPCode share a clock and can be halted together by clearing bExecute.
 */
using System.Collections;
using UnityEngine;

public class TPCode {

    /// <summary>
    /// Tick for the current frame, shared by every instance: Time.deltaTime clamped so that more
    /// than 2 s counts as 0 and more than 1 s counts as 1 (3.0 gives 0, 1.5 gives 1).
    /// </summary>
    private static float                fTickTime;
    /// <summary>
    /// Frame in which fTickTime was last read, so only the first refresh in a frame, from any
    /// instance, reads Time.deltaTime.
    /// </summary>
    private static int                  iFrameCount;

    public object                       DataObject;


    /// <summary>
    /// Host of every coroutine started here. It is null when a constructor got no owner, and then
    /// any timed call throws at StartCoroutine.
    /// </summary>
    private TPObjectSuper               monoObj;
    /// <summary>
    /// Source of the OldVar, CurVar and TgtVar values that all the motion and colour methods read
    /// and write, and of the _Update calls that apply them.
    /// </summary>
    private TPObjectAccessory           Accessor;

    /// <summary>
    /// Time elapsed inside the current segment. After a segment ends it holds the overflow past
    /// that segment's duration, and the next segment starts from it. With a non-negative duration
    /// it never drops below 0, because the duration is subtracted only once fCodeTime has reached
    /// it.
    /// </summary>
    private float                       fCodeTime;
    /// <summary>
    /// Length of the latest step: the frame tick while a segment runs, or the carried overflow on
    /// the first step after a finished segment.
    /// </summary>
    private float                       fTime;
    /// <summary>
    /// True once the current segment's duration is used up. fCodeTime then holds the leftover, and
    /// the next _UpdateTime call takes that leftover as its step instead of a new tick.
    /// </summary>
    private bool                        bTimeRemain;

    /// <summary>
    /// Loop condition of every iterator. Clearing it through bExecute ends each running loop at its
    /// next step, and most iterators still run their after-loop commit.
    /// </summary>
    private bool                        _bExec;

    /// <summary>
    /// The frame in which GetTimePass last took the tick.
    /// </summary>
    private int                         iTimePassFrame = -1;



//////////////////////////////////////////////////////////////////////////////////////////


    public TPCode( TPObjectSuper o, TPObjectAccessory oa ) {
        // Binds to an explicit owner. With a null o there is no coroutine host and bExecute stays
        // false.
        Accessor = oa;
        if( o != null ) {
            _bExec = true;
            monoObj = o;
        }
    }

    public TPCode( TPObjectAccessory oa ) {
        // Takes the owner from the accessor and registers this instance as the accessor's
        // ownerCode. A null accessor leaves bExecute false and no host.
        Accessor = oa;
        if( oa != null ) {
            _bExec = true;
            monoObj = oa.GetOwner();
            oa.ownerCode = this;
        }
    }

    public TPCode( TPCode code ) {
        // Shares the owner and accessor of another instance but not its timing, so elapsed time
        // and carry start at zero. Execution is enabled even when code is null.
        _bExec = true;
        if( code != null ) {
            monoObj = code.monoObj;
            Accessor = code.Accessor;
        }
    }

    public bool bExecute {
        get { return _bExec; }
        set { _bExec = value; }
    }



//////////////////////////////////////////////////////////////////////////////////////////
///////// IEnumerator_Color_l ////////////////////




    IEnumerator inIdle( float time ) {

        // Waits until the duration is consumed. A zero duration ends on its first step in the same
        // frame, and so does any segment whose carried overflow already covers time.
        while( _bExec ) {

            _UpdateTime( time );
            if( bTimeRemain ) break;

            yield return null;
        }
    }

    IEnumerator inColorLerp( Color[] target,Color from, Color to, float time ) {

        // Element 0 of target is where the result goes, because an iterator cannot take ref
        // parameters. The caller reads the array to follow progress.
        while( _bExec ) {

            _UpdateTime( time );
            if( bTimeRemain ) {
                target[0] = to;
                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                // fCodeTime is below time in this branch, so t stays in [0,1). With time 1 and 0.4
                // s frames, t runs 0.4 then 0.8, and the third step takes the finishing branch and
                // writes to exactly.
                t = fCodeTime / time;
            }

            target[0] = Color.Lerp(from,to,t );
            yield return null;
        }

    }

    IEnumerator inFloatLerp( float[] target,float from, float to, float time ) {

        while( _bExec ) {

            _UpdateTime( time );
            if( bTimeRemain ) {
                // The finishing step writes the exact end value, so rounding in the lerp never
                // leaves the float short of to.
                target[0] = to;
                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

            target[0] = Mathf.Lerp(from,to,t);
            yield return null;
        }

    }

    IEnumerator inVector3Lerp( Vector3[] target,Vector3 from, Vector3 to, float time ) {

        while( _bExec ) {

            _UpdateTime( time );
            if( bTimeRemain ) {
                // As in the float and colour forms, the last write is the exact end vector, not a
                // lerp at t near 1.
                target[0] = to;
                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

            target[0] = Vector3.Lerp(from,to,t);
            yield return null;
        }

    }

    IEnumerator inSetColor( Color newColor, float time ) {

        // Snapshots the current colour as the start, so the lerp runs from where the colour is
        // now.
        Accessor.OldVar.Color = Accessor.CurVar.Color;

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {

                // The finishing step sets the exact colour and leaves the loop; the _UpdateColor
                // after the loop shows it.
                Accessor.CurVar.Color = newColor;

                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

            // Each step lerps from the fixed snapshot with the cumulative share, so a slow frame
            // only moves t further and never compounds.
            Accessor.CurVar.Color = Color.Lerp(Accessor.OldVar.Color,newColor,t );
            Accessor._UpdateColor();
            yield return null;
        }

        // Copying the reached colour back to OldVar makes it the base of the next change. This
        // also runs when bExecute stopped the loop part-way.
        Accessor.OldVar.Color = Accessor.CurVar.Color;
        Accessor._UpdateColor();
    }

    IEnumerator inSetColorNoAlpha( Color newColor, float time ) {

        // Follows the same start, finish and after-loop order as inSetColor, with every colour
        // write going through CopyColorNoAlpha.
        Accessor.OldVar.CopyColorNoAlpha( Accessor.CurVar.Color );

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {

                Accessor.CurVar.CopyColorNoAlpha( newColor );

                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

            Accessor.CurVar.CopyColorNoAlpha( Color.Lerp(Accessor.OldVar.Color,newColor,t ) );
            Accessor._UpdateColor();
            yield return null;
        }
        Accessor.OldVar.CopyColorNoAlpha( Accessor.CurVar.Color );
        Accessor._UpdateColor();

    }

    IEnumerator inSetAlpha( float newAlpha, float time ) {

        // Only the alpha of OldVar is refreshed as the start; the other channels of OldVar.Color
        // are left as they were.
        Accessor.OldVar.Color.a = Accessor.CurVar.Color.a;

        while( _bExec ) {
            _UpdateTime( time );

            if( bTimeRemain ) {

                Accessor.CurVar.Color.a = newAlpha;

                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

            Accessor.CurVar.Color.a = Mathf.Lerp( Accessor.OldVar.Color.a, newAlpha, t );
            Accessor._UpdateColor();
            yield return null;
        }

        Accessor.OldVar.Color.a = Accessor.CurVar.Color.a;
        Accessor._UpdateColor();
    }

    IEnumerator inSetAlpha32( byte Alpha, float time ) {

        // Maps the byte to 0..1: 255 gives 1, 128 gives about 0.502, and 0 gives 0.
        float fnewAlpha = Alpha / 255f;
        Accessor.OldVar.Color.a = Accessor.CurVar.Color.a;

        while( _bExec ) {
            _UpdateTime( time );

            if( bTimeRemain ) {

                Accessor.CurVar.Color.a = fnewAlpha;

                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

            Accessor.CurVar.Color.a = Mathf.Lerp( Accessor.OldVar.Color.a, fnewAlpha, t );
            Accessor._UpdateColor();
            yield return null;
        }

        Accessor.OldVar.Color.a = Accessor.CurVar.Color.a;
        Accessor._UpdateColor();
    }


    IEnumerator inScale( Vector3 scale, float time ) {

        // The start is OldVar.Scale as it stands when each step runs. Nothing copies CurVar.Scale
        // into it first, unlike the colour methods.
        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {
                Accessor.CurVar.Scale = scale;

                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

            // No _UpdateVariableScale runs inside the loop, so nothing in this method changes the
            // lerp's start between steps.
            Accessor.CurVar.Scale = Vector3.Lerp(Accessor.OldVar.Scale,scale,t );
            Accessor._UpdateScale();
            yield return null;
        }

        Accessor._UpdateVariableScale();
        Accessor._UpdateScale();

    }

    IEnumerator inScaleAcc( Vector3 scale, float time ) {

        // s is the straight-line distance between the target and start scale vectors, used as the
        // length of the eased path. acc is derived once from s and time.
        Accessor.TgtVar.Scale = scale;

        float s = Vector3.Distance(Accessor.TgtVar.Scale,Accessor.OldVar.Scale );
        float acc = TPMath.AccRevertAccAcc( s, time );
        // With a zero distance the division by s is never reached, and the change only waits out
        // its time.
        bool bSZero = TPMath.FloatIsZero(s);

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {

                // With no distance the finishing step exits by yield break, which also skips the
                // commit calls after the loop.
                if( bSZero ) yield break;

                Accessor.CurVar.Scale = Accessor.TgtVar.Scale;

                break;
            }

            if( !bSZero ) {
                // Cumulative share: the length AccAccLenSec gives for the elapsed segment time,
                // divided by s, applied from OldVar.Scale every step.
                float t = TPMath.AccAccLenSec( acc, fCodeTime ) / s;
                Accessor.CurVar.Scale = Vector3.Lerp(Accessor.OldVar.Scale,Accessor.TgtVar.Scale,t );
                Accessor._UpdateScale();
            }

            yield return null;
        }

        Accessor._UpdateVariableScale();
        Accessor._UpdateScale();
    }






    void RefreshTimeTick() {
        // Only the first call in a new frame, from any instance, reads Time.deltaTime; later calls
        // in that frame reuse fTickTime.
        if( iFrameCount != Time.frameCount ) {
            iFrameCount = Time.frameCount;
            fTickTime = Time.deltaTime;
            if( fTickTime > 2f ) {
                fTickTime = 0f;
            }else if( fTickTime > 1f ) {
                fTickTime = 1f;
            }
        }

        // While a segment has just finished, the tick is added to the stored step, which is the
        // carried sum GetTimePass reports. Otherwise the step is just this frame's tick.
        if( bTimeRemain ) {
            fTime += fTickTime;
        }else{
            fTime = fTickTime;
        }
    }

    /// <summary>
    /// Advances the segment clock by one step and decides whether a segment of length newInterval
    /// is done. With 0.4 s frames and newInterval 1, fCodeTime runs 0.4, 0.8 and then 1.2, which
    /// finishes the segment and leaves fCodeTime at 0.2 with bTimeRemain true.
    /// </summary>
    void _UpdateTime( float newInterval ) {
        RefreshTimeTick();

        // After a finished segment, the overflow in fCodeTime becomes this step's length and is
        // not added again. Any tick RefreshTimeTick just added is replaced here. Continuing the
        // example, a following segment of 0.5 starts with fTime 0.2 and fCodeTime 0.2.
        if( bTimeRemain ) {
            fTime = fCodeTime;
        }else{
            fCodeTime += fTime;
        }

        if( fCodeTime < newInterval ) {

            bTimeRemain = false;

        }else{

            // Subtracting rather than zeroing keeps the overflow for the next segment. If the
            // overflow already covers the next duration, that segment also ends on its first step.
            fCodeTime -= newInterval;
            bTimeRemain = true;

        }
    }

    public TPObjectSuper GetOwnerObject() {
        return monoObj;
    }



///////////////////////////////////////////////////////////////////////////////////////////
///////// Basic Update /////////////////

    public void ResetIsolate() {
        // Drops any carried overflow so the next segment starts from zero, and re-enables the
        // loops. ResetTime does the same without touching bExecute.
        _bExec = true;
        bTimeRemain = false;
        fCodeTime = fTime = 0f;
    }

    public void ResetTime() {
        bTimeRemain = false;
        fCodeTime = fTime = 0f;
    }

    public object Idle( float time ) {
        // Returns the Coroutine as an object, so a caller can yield on it to wait until the idle
        // time has passed.
        return monoObj.StartCoroutine( inIdle(time) );
    }

    /// <summary>
    /// Returns the time of the latest step. After a finished segment it returns the carried sum,
    /// since the overflow is not yet replaced; each frame's tick is added once, however often it
    /// is asked.
    /// </summary>
    public float GetTimePass() {
        // iTimePassFrame is kept per instance, separate from the static iFrameCount. So this guard
        // limits refreshes for this instance, while the tick itself is still read once per frame
        // for all instances.
        if( iTimePassFrame != Time.frameCount ) {
            iTimePassFrame = Time.frameCount;
            RefreshTimeTick();
        }
        return fTime;
    }

    public delegate void ColorCallback( TPCode _Code, Color _Color );
    public object ColorLerp( Color[] target,Color from, Color to, float time ) {
        return monoObj.StartCoroutine( inColorLerp(target,from,to,time) );
    }

    public delegate void PosCallback( TPCode _Code, Vector3 _Pos );
    public object FloatLerp( float[] target,float from, float to, float time ) {
        return monoObj.StartCoroutine( inFloatLerp(target,from,to,time) );
    }

    public delegate void RotateCallback( TPCode _Code, Quaternion _Quat );
    public object Vector3Lerp( Vector3[] target,Vector3 from, Vector3 to, float time ) {
        return monoObj.StartCoroutine( inVector3Lerp(target,from,to,time) );
    }

    public Coroutine SetColor( Color c, float time ) {
        // Every timed wrapper starts its iterator on monoObj at once, and the iterator runs its
        // first step before returning. Yielding on the returned handle chains segments, which then
        // share this instance's clock and carry.
        return monoObj.StartCoroutine( inSetColor(c,time) );
    }

    public Coroutine SetColorNoAlpha( Color c, float time ) {
        return monoObj.StartCoroutine( inSetColorNoAlpha(c,time) );
    }

    public Coroutine SetAlpha( float a, float time ) {
        return monoObj.StartCoroutine( inSetAlpha(a,time) );
    }

    public Coroutine SetAlpha32( byte a, float time ) {
        return monoObj.StartCoroutine( inSetAlpha32(a,time) );
    }

    public Coroutine Scale( Vector3 scale, float time ) {
        return monoObj.StartCoroutine( inScale(scale,time) );
    }

    public Coroutine ScaleAcc( Vector3 scale, float time ) {
        return monoObj.StartCoroutine( inScaleAcc(scale,time) );
    }


    public delegate void ScaleCallback( TPCode _Code, Vector3 _Scale );


    /// <summary>
    /// Switching the flag off copies DirQuat into SelfQuat in both OldVar and CurVar, so the self
    /// rotation carries on from the last facing direction. Turning it on, or setting off when
    /// already off, changes only the flag before the rotation refresh.
    /// </summary>
    public virtual void FaceToDir( bool b ) {
        if( b ) {
            Accessor.bFaceToDir = true;
        }else{
            if( Accessor.bFaceToDir ) { // from true to false
                Accessor.OldVar.SelfQuat = Accessor.OldVar.DirQuat;
                Accessor.CurVar.SelfQuat = Accessor.CurVar.DirQuat;
            }
            Accessor.bFaceToDir = false;
        }
        Accessor._UpdateRotation();
    }

    public void DieOutCamera( bool b ) {
        Accessor.bDieOutCamera = b;
    }

    public void RecycleOutCamera( bool b ) {
        Accessor.bRecycleOutCamera = b;
    }



    /// <summary>
    /// Each instant change sets the value through the accessor and then calls the matching
    /// _UpdateVariable and _Update methods, in that order. This is the same pair the timed
    /// iterators call after their loops.
    /// </summary>
    public void MoveTo( Vector3 pos ) {

        Accessor._MoveTo( pos );

        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();
    }

    public void Move( Vector3 vec ) {

        Accessor._Move( vec );

        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();
    }

    public void Scale( Vector3 scale ) {

        Accessor._UpdateVariableScaleFrom( scale );

        Accessor._UpdateScale();
    }

    public void Scale( float scale ) {

        // Uniform scale: 2 becomes (2,2,2) before the same commit as the vector form.
        Accessor._UpdateVariableScaleFrom( new Vector3(scale,scale,scale) );

        Accessor._UpdateScale();
    }

    public void Go( float dist ) {

        Accessor._Go( dist );

        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();
    }

    /// <summary>
    /// Relative rotation: it compounds with CurVar's rotation through RotateQuat, whereas RotateTo
    /// replaces the rotation through SetRotateQuat.
    /// </summary>
    public void Rotate( Vector3 axis, float angle ) {

        Quaternion q = Quaternion.AngleAxis( angle, axis );
        TPMath.QuatNormalize( ref q );

        TPMath.RotateQuat( q, ref Accessor.CurVar );

        Accessor._UpdateVariableSelfQuat();
        Accessor._UpdateRotation();

    }

    public void Rotate( Quaternion q ) {

        TPMath.QuatNormalize( ref q );

        TPMath.RotateQuat( q, ref Accessor.CurVar );

        Accessor._UpdateVariableSelfQuat();
        Accessor._UpdateRotation();

    }

    public void RotateTo( Vector3 axis, float toAngle ) {

        Quaternion q = Quaternion.AngleAxis( toAngle, axis );

        TPMath.SetRotateQuat( q, ref Accessor.CurVar );

        Accessor._UpdateVariableSelfQuat();
        Accessor._UpdateRotation();

    }

    public void RotateTo( Quaternion toQuat ) {

        // Absolute form: the quaternion is handed to SetRotateQuat as given, without the
        // normalising the relative forms apply.
        TPMath.SetRotateQuat( toQuat, ref Accessor.CurVar );

        Accessor._UpdateVariableSelfQuat();
        Accessor._UpdateRotation();

    }


    public void SprRotate( float angle ) {

        // Rotating about Vector3.forward, the z axis, keeps the turn in the XY plane.
        Quaternion q = Quaternion.AngleAxis( angle, Vector3.forward );

        TPMath.QuatNormalize( ref q );

        TPMath.RotateQuat( q, ref Accessor.CurVar );

        Accessor._UpdateVariableSelfQuat();
        Accessor._UpdateRotation();
    }

    public void SprRotateTo( float toAngle ) {

        Quaternion q = Quaternion.AngleAxis( toAngle, Vector3.forward );

        TPMath.SetRotateQuat( q, ref Accessor.CurVar );

        Accessor._UpdateVariableSelfQuat();
        Accessor._UpdateRotation();

    }

    public Quaternion GetRotateQuat() {
        // Returns the self rotation, not DirQuat.
        return Accessor.CurVar.SelfQuat;
    }



    public void DirRotate( Vector3 axis, float angle ) {

        Quaternion q = Quaternion.AngleAxis( angle, axis );
        TPMath.QuatNormalize( ref q );

        TPMath.DirRotateQuat( q, ref Accessor.CurVar );

        Accessor._UpdateVariableDirQuat();
        Accessor._UpdateRotation();

    }

    public void Dir( Vector3 axis  ) {

        // Sets the facing from a direction vector. DirQuat is committed either way, but the shown
        // rotation is refreshed only when bFaceToDir is on.
        Accessor.CurVar.DirQuat = Quaternion.LookRotation( axis );
 
         Accessor._UpdateVariableDirQuat();
         if( Accessor.bFaceToDir ) {Accessor._UpdateRotation();}
   
    }

    public void DirRnd( Vector3 axis, float angleRange ) {

        // The random quaternion comes from TPMath using axis and angleRange, and a new one is
        // drawn on every call.
        Accessor.CurVar.DirQuat = TPMath.RandomDirQuat( axis, angleRange );

        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }

    }

    public void DirRndRange( Vector3 axis, float angleMin, float angleMax ) {

        Accessor.CurVar.DirQuat = TPMath.RandomDirRangeQuat( axis, angleMin, angleMax );

        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }

    }

    public void DirPos( Vector3 pos ) {

        // The direction runs from the object's real position toward pos, read once at call time.
        Accessor.CurVar.DirQuat = Quaternion.LookRotation( pos - Accessor._GetRealPos() );

        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }

    }

    public void Dir( Quaternion q ) {

        Accessor.CurVar.DirQuat = q;

        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
    }



    public Vector3 GetPos() {
        return Accessor.CurVar.Pos;
    }

    public Vector3 GetScale() {
        return Accessor.CurVar.Scale;
    }


    public void SetAlpha( float a ) {

        Accessor._UpdateVariableAlphaFrom ( a );

        Accessor._UpdateColor();
    }

    public void SetAlpha32( byte a ) {

        Accessor._UpdateVariableAlphaFrom ( a/255f );

        Accessor._UpdateColor();
    }

    public void SetColor( Color c ) {

        Accessor._UpdateVariableColorFrom ( c );

        Accessor._UpdateColor();
    }

    public void SetColorNoAlpha( Color c ) {

        Accessor._ColorNoAlpha ( c );

        Accessor._UpdateVariableColor();
        Accessor._UpdateColor();
    }

    // get variable //
    public Color GetColor() {
        return Accessor.CurVar.Color;
    }


    public float GetAlpha() {
        return Accessor.CurVar.Color.a;
    }



    public void SetRigidbody( Rigidbody body ) {
        Accessor._SetRigidbody( body );
    }

    public Rigidbody GetRigidbody() {
        return Accessor._GetRigidbody();
    }




    public Vector3 SyncToRealPos() {
        return Accessor._SyncPosition();
    }

    public Vector3 SyncToRealScale() {
        return Accessor._SyncScale();
    }

    public Quaternion SyncToRealRotate() {
        return Accessor._SyncRotation();
    }

    public Color SyncToRealColor() {
        return Accessor._SyncColor();
    }

    /// <summary>
    /// Each SyncToReal call returns whatever the accessor's _Sync method returns. SyncAll discards
    /// those results and runs position, scale, rotation and colour in that order.
    /// </summary>
    public void SyncAll() {
        SyncToRealPos();
        SyncToRealScale();
        SyncToRealRotate();
        SyncToRealColor();
    }



/////////////////////////////////////////////////////////////////////////////////////////
///////// IEnumerator_Path_l ////////////////////




    IEnumerator inGo( float dist, float time ) {

        // Incremental: each step moves only its own share of dist, fTime / time, through _Go, and
        // the pieces add up to the full distance. With dist 10, time 1 and 0.4 s frames it moves
        // 4, then 4, and then on the finishing step (fTime 0.4, overflow 0.2) 0.2 of 10, which is
        // 2, for 10 in all.
        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {
                float t;
                if( time == 0f ) {
                    t = 0f;
                }else{
                    // fTime minus the overflow is the part of this last step that fell inside the
                    // segment.
                    t = (fTime-fCodeTime) / time;
                }
                float f = Mathf.Lerp(0,dist,t );
                Accessor._Go( f );

                break;
            }

            float t1;
            if( time == 0f ) {
                t1 = 0f;
            }else{
                t1 = fTime / time;
            }

            float f1 = Mathf.Lerp(0,dist,t1 );
            Accessor._Go( f1 );
            Accessor._UpdatePosition();
            yield return null;

        }
        
        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();

    }

    IEnumerator inGoAcc( float dist, float time ) {

        float acc = TPMath.AccRevertAccAcc( dist, time );

        while( _bExec ) {
            _UpdateTime( time );

            if( bTimeRemain ) {

                // With a zero distance the loop only waits out the time, and the finishing step
                // then exits by yield break, skipping the commit after the loop.
                if( TPMath.FloatIsZero(dist) ) yield break;

                // time - fTime + fCodeTime is the elapsed time before this final step. With time 1
                // and a 0.4 s step that overflows by 0.2 it is 0.8, so the last move is whatever
                // share the curve had not covered by 0.8.
                float t = 1f - TPMath.AccAccLenSec(acc,time-fTime+fCodeTime) / dist;
                float f = Mathf.Lerp(0,dist,t );
                Accessor._Go( f );
                break;
            }

            if( TPMath.FloatIsZero(dist) ) { yield return null; continue; }

            // The curve is sampled at segment times: this step moves the length between the time
            // before the step (fCodeTime - fTime) and the time after it (fCodeTime), divided by
            // dist.
            float t1 = (TPMath.AccAccLenSec(acc,fCodeTime) - TPMath.AccAccLenSec(acc,fCodeTime-fTime)) / dist;
            float f1 = Mathf.Lerp(0,dist,t1 );
            Accessor._Go( f1 );
            Accessor._UpdatePosition();
            yield return null;
        }
        
        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();

    }

    IEnumerator inGoDec( float dist, float time ) {

        float acc = TPMath.AccRevertAccAcc( dist, time );

        while( _bExec ) {
            _UpdateTime( time );

            if( bTimeRemain ) {

                if( TPMath.FloatIsZero(dist) ) yield break;

                // This reduces to AccAccLenSec(acc, fTime - fCodeTime) / dist, the curve's length
                // for the in-segment part of the last step, measured from the end.
                float t = 1f - (dist-TPMath.AccAccLenSec(acc,fTime-fCodeTime)) / dist;
                float f = Mathf.Lerp(0,dist,t );
                Accessor._Go( f );
                break;
            }
            
            if( TPMath.FloatIsZero(dist) ) { yield return null; continue; }

            // Time mirror of inGoAcc: the curve is read at the time left in the segment, time -
            // fCodeTime after the step and time - fCodeTime + fTime before it. A step over elapsed
            // [a,b] here moves what inGoAcc moves over [time-b, time-a].
            float t1 = (TPMath.AccAccLenSec(acc,time-fCodeTime+fTime) - TPMath.AccAccLenSec(acc,time-fCodeTime)) / dist;
            float f1 = Mathf.Lerp(0,dist,t1 );
            Accessor._Go( f1 );
            Accessor._UpdatePosition();
            yield return null;
        }
        
        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();

    }



    IEnumerator inMoveTo( Vector3 pos, float time ) {

        // TgtVar.Pos is set once. Every step lerps from OldVar.Pos with the cumulative share
        // fCodeTime / time, so a carried overflow of 0.2 into a 1 s move starts it 0.2 of the way
        // along.
        Accessor.TgtVar.Pos = pos;

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {

                // The finishing step snaps exactly to the target; the _UpdatePosition after the
                // loop shows it.
                Accessor.CurVar.Pos = Accessor.TgtVar.Pos;

                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

            Accessor.CurVar.Pos = Vector3.Lerp(Accessor.OldVar.Pos,Accessor.TgtVar.Pos,t );
            Accessor._UpdatePosition();
            yield return null;
        }

        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();

    }

    IEnumerator inMoveTo( TPObjectSuper obj, float time ) {

        // The target is read again every step, so the move follows obj while the share grows from
        // OldVar.Pos. A null obj ends the loop wherever the last step left the object, and the
        // commit still runs.
        while( obj != null && _bExec ) {

            _UpdateTime( time );

            Accessor.TgtVar.Pos = obj.GetRealPos();

            if( bTimeRemain ) {

                Accessor.CurVar.Pos = Accessor.TgtVar.Pos;

                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

            // OldVar.Pos stays the start, so as t nears 1 the position closes on obj wherever obj
            // now is.
            Accessor.CurVar.Pos = Vector3.Lerp(Accessor.OldVar.Pos,Accessor.TgtVar.Pos,t );
            Accessor._UpdatePosition();
            yield return null;
        }

        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();
    }

    IEnumerator inMoveTo( TPObjectSuper obj, Vector3 offpos, float time ) {

        // Seeds TgtVar.Pos with the current real position, which it keeps if obj is null from the
        // start.
        Accessor.TgtVar.Pos = Accessor._GetRealPos();

        while( obj != null && _bExec ) {

            _UpdateTime( time );

            // offpos is added to obj's position every step, so the target keeps the same offset
            // while obj moves.
            Accessor.TgtVar.Pos = obj.GetRealPos() + offpos;

            if( bTimeRemain ) {

                Accessor.CurVar.Pos = Accessor.TgtVar.Pos;

                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

            Accessor.CurVar.Pos = Vector3.Lerp(Accessor.OldVar.Pos,Accessor.TgtVar.Pos,t );
            Accessor._UpdatePosition();
            yield return null;
        }

        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();
    }



    IEnumerator inMove( Vector3 vec, float time ) {

        while( _bExec ) {
            _UpdateTime( time );

            if( bTimeRemain ) {

                float t;
                if( time == 0f ) {
                    t = 0f;
                }else{
                    t = (fTime-fCodeTime) / time;
                }

                Accessor.CurVar.Pos = Vector3.Lerp(Vector3.zero,vec,t );
                Accessor.CurVar.Pos += Accessor.OldVar.Pos;

                break;
            }

            float t1;
            if( time == 0f ) {
                t1 = 0f;
            }else{
                t1 = fTime / time;
            }

            // Only this step's share of vec, with t1 = fTime / time, is added to OldVar.Pos, and
            // _UpdateVariablePos follows in every step. inMoveTo instead lerps from a fixed start
            // with the cumulative share.
            Accessor.CurVar.Pos = Vector3.Lerp(Vector3.zero,vec,t1 );
            Accessor.CurVar.Pos += Accessor.OldVar.Pos;

            Accessor._UpdateVariablePos();
            Accessor._UpdatePosition();
            yield return null;
        }
        
        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();


    }

    IEnumerator inMoveAcc( Vector3 vec, float time ) {

        // Eases along vec using the step-share formulas of inGoAcc, with vec's length as the
        // distance. A zero vector only waits, then leaves by yield break and skips the final
        // commit.
        float s = vec.magnitude;
        float acc = TPMath.AccRevertAccAcc( s, time );
        bool bSZero = TPMath.FloatIsZero(s);

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {

                if( bSZero ) yield break;

                float t = 1f - TPMath.AccAccLenSec(acc,time-fTime+fCodeTime) / s;

                Accessor.CurVar.Pos = Vector3.Lerp(Vector3.zero,vec,t );
                Accessor.CurVar.Pos += Accessor.OldVar.Pos;

                break;
            }
            
            if( !bSZero ) {


                float t1 = (TPMath.AccAccLenSec(acc,fCodeTime) - TPMath.AccAccLenSec(acc,fCodeTime-fTime)) / s;

                Accessor.CurVar.Pos = Vector3.Lerp(Vector3.zero,vec,t1 );
                Accessor.CurVar.Pos += Accessor.OldVar.Pos;

                Accessor._UpdateVariablePos();
                Accessor._UpdatePosition();

            }
            yield return null;
        }
        
        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();


    }

    IEnumerator inMoveDec( Vector3 vec, float time ) {

        float s = vec.magnitude;
        float acc = TPMath.AccRevertAccAcc( s, time );
        bool bSZero = TPMath.FloatIsZero(s);
        
        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {

                if( bSZero ) yield break;

                float t = 1f - (s-TPMath.AccAccLenSec(acc,fTime-fCodeTime)) / s;

                Accessor.CurVar.Pos = Vector3.Lerp(Vector3.zero,vec,t );
                Accessor.CurVar.Pos += Accessor.OldVar.Pos;

                break;
            }

            if( !bSZero ) {

                // Time-mirrored step share as in inGoDec, applied along vec.
                float t1 = (TPMath.AccAccLenSec(acc,time-fCodeTime+fTime) - TPMath.AccAccLenSec(acc,time-fCodeTime)) / s;
    
                Accessor.CurVar.Pos = Vector3.Lerp(Vector3.zero,vec,t1 );
                Accessor.CurVar.Pos += Accessor.OldVar.Pos;

                Accessor._UpdateVariablePos();
                Accessor._UpdatePosition();

            }

            yield return null;
        }
        
        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();

    }


    IEnumerator inMoveGravity( Vector3 vec, Vector3 graVec, float time ) {

        // Combines a linear move along vec with an offset along graVec. In the first half each
        // step adds a share of graVec, and in the second half a share of -graVec, so the offset
        // goes out and comes back. htime is half the duration, so with time 2 the turn comes at
        // fCodeTime 1.
        float htime = time * 0.5f;
        float s = graVec.magnitude;
        float acc = TPMath.AccRevertAccAcc( s, htime );
        Vector3 mgraVec = -graVec;
        // With a zero graVec only the linear part runs.
        bool bSZero = TPMath.FloatIsZero(s);

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {

                float t;
                if( time == 0f ) {
                    t = 0f;
                }else{
                    t = (fTime-fCodeTime) / time;
                }

                // The finishing step applies only the linear share of the last step; no graVec
                // offset is added for it.
                Accessor.CurVar.Pos = Vector3.Lerp(Vector3.zero,vec,t );
                Accessor.CurVar.Pos += Accessor.OldVar.Pos;

                break;
            }
                
            float t1;
            if( time == 0f ) {
                t1 = 0f;
            }else{
                t1 = fTime / time;
            }

            Accessor.CurVar.Pos = Vector3.Lerp(Vector3.zero,vec,t1 );

            if( !bSZero ) {

                if( fCodeTime >= htime ) {

                    // Second half: the share of -graVec is the curve length between the time since
                    // the midpoint before and after this step.
                    t1 = (TPMath.AccAccLenSec(acc,fCodeTime-htime) - TPMath.AccAccLenSec(acc,fCodeTime-htime-fTime)) / s;
                    Accessor.CurVar.Pos += Vector3.Lerp(Vector3.zero,mgraVec,t1 );

                }else {

                    // First half: the share of graVec is read from the time left to the midpoint
                    // before and after this step, mirroring the second half.
                    t1 = (TPMath.AccAccLenSec(acc,htime-fCodeTime+fTime) - TPMath.AccAccLenSec(acc,htime-fCodeTime)) / s;
                    Accessor.CurVar.Pos += Vector3.Lerp(Vector3.zero,graVec,t1 );

                }
            }

            // The linear step along vec is committed with or without a gravity offset.
            Accessor.CurVar.Pos += Accessor.OldVar.Pos;

            Accessor._UpdateVariablePos();
            Accessor._UpdatePosition();
            yield return null;
        }
        
        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();

    }


    IEnumerator inMoveToAcc( Vector3 pos, float time ) {

        Accessor.TgtVar.Pos = pos;

        float s = Vector3.Distance(Accessor.TgtVar.Pos,Accessor.OldVar.Pos );
        float acc = TPMath.AccRevertAccAcc( s, time );
        bool bSZero = TPMath.FloatIsZero(s);

        while( _bExec ) {
        

            _UpdateTime( time );

            if( bTimeRemain ) {

                // A zero distance leaves by yield break without snapping or committing.
                if( bSZero ) yield break;

                Accessor.CurVar.Pos = Accessor.TgtVar.Pos;
                break;
            }

            if( !bSZero ) {

                // Cumulative eased share from OldVar.Pos to the target. Unlike inMoveAcc, nothing
                // is committed until the loop ends.
                float t = TPMath.AccAccLenSec(acc,fCodeTime) / s;

                Accessor.CurVar.Pos = Vector3.Lerp(Accessor.OldVar.Pos,Accessor.TgtVar.Pos,t );
                Accessor._UpdatePosition();
            }

            yield return null;
        }

        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();

    }

    IEnumerator inMoveToDec( Vector3 pos, float time ) {

        Accessor.TgtVar.Pos = pos;

        float s = Vector3.Distance(Accessor.TgtVar.Pos,Accessor.OldVar.Pos );
        float acc = TPMath.AccRevertAccAcc( s, time );
        bool bSZero = TPMath.FloatIsZero(s);
        
        while( _bExec ) {


            _UpdateTime( time );

            if( bTimeRemain ) {

                if( bSZero ) yield break;

                Accessor.CurVar.Pos = Accessor.TgtVar.Pos;
                break;
            }

            if( !bSZero ) {

                // The share is s minus the curve length for the time still left, divided by s, so
                // it rises toward 1 as the time left shrinks.
                float t = (s-TPMath.AccAccLenSec(acc,time-fCodeTime)) / s;

                Accessor.CurVar.Pos = Vector3.Lerp(Accessor.OldVar.Pos,Accessor.TgtVar.Pos,t );
                Accessor._UpdatePosition();
            }

            yield return null;
        }

        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();

    }


    IEnumerator inMoveToGravity( Vector3 pos, Vector3 graVec, float time ) {

        Accessor.TgtVar.Pos = pos;
        float htime = time * 0.5f;

        float s = graVec.magnitude;
        float acc = TPMath.AccRevertAccAcc( s, htime );
        Vector3 mgraVec = -graVec;

        // graFix is the running total of the per-step shares of graVec and -graVec, so the offset
        // added to the straight lerp is the sum so far, not one step's piece.
        Vector3 graFix = Vector3.zero;

        bool bSZero = TPMath.FloatIsZero(s);

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {

                // The finishing step snaps to the target and drops whatever graFix had reached.
                // There is no zero-distance exit here, so the snap and commit run even with a zero
                // graVec.
                Accessor.CurVar.Pos = Accessor.TgtVar.Pos;

                break;
            }


            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }


            Accessor.CurVar.Pos = Vector3.Lerp(Accessor.OldVar.Pos,Accessor.TgtVar.Pos,t );

            if( !bSZero ) {


                if( fCodeTime >= htime ) {

                    t = (TPMath.AccAccLenSec(acc,fCodeTime-htime) - TPMath.AccAccLenSec(acc,fCodeTime-htime-fTime)) / s;
                    graFix += Vector3.Lerp(Vector3.zero,mgraVec,t );

                }else{

                    t = (TPMath.AccAccLenSec(acc,htime-fCodeTime+fTime) - TPMath.AccAccLenSec(acc,htime-fCodeTime)) / s;
                    graFix += Vector3.Lerp(Vector3.zero,graVec,t );

                }

                Accessor.CurVar.Pos += graFix;
            }

            // The straight line is shown with or without a gravity offset.
            Accessor._UpdatePosition();
            yield return null;
        }

        Accessor._UpdateVariablePos();
        Accessor._UpdatePosition();

    }


    IEnumerator inMoveToGravity( Vector3[] target, int targetIdx, Vector3 pos, Vector3 graVec, float time ) {

        
        float htime = time * 0.5f;

        float s = graVec.magnitude;
        float acc = TPMath.AccRevertAccAcc( s, htime );
        Vector3 mgraVec = -graVec;
        Vector3 graFix = Vector3.zero;

        // Same path as the accessor form but on target[targetIdx]. The start is read from the
        // array when the coroutine starts, and nothing goes to the accessor or is committed
        // afterwards.
        Vector3 oldPos = target[targetIdx];
        
        bool bSZero = TPMath.FloatIsZero(s);

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {

                target[targetIdx] = pos;
                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }


            target[targetIdx] = Vector3.Lerp( oldPos, pos, t );


            if( !bSZero  ) {

                if( fCodeTime >= htime ) {

                    t = (TPMath.AccAccLenSec(acc,fCodeTime-htime) - TPMath.AccAccLenSec(acc,fCodeTime-htime-fTime)) / s;
                    graFix += Vector3.Lerp(Vector3.zero,mgraVec,t );

                }else{

                    t = (TPMath.AccAccLenSec(acc,htime-fCodeTime+fTime) - TPMath.AccAccLenSec(acc,htime-fCodeTime)) / s;
                    graFix += Vector3.Lerp(Vector3.zero,graVec,t );

                }
                target[targetIdx] += graFix;
            }

            yield return null;
        }
    }


    public Coroutine Go( float dist, float time ) {
        return monoObj.StartCoroutine( inGo(dist,time) );
    }

    public Coroutine GoAcc( float dist, float time ) {
        return monoObj.StartCoroutine( inGoAcc(dist,time) );
    }

    public Coroutine GoDec( float dist, float time ) {
        return monoObj.StartCoroutine( inGoDec(dist,time) );
    }

    public Coroutine MoveTo( Vector3 pos, float time ) {
        return monoObj.StartCoroutine( inMoveTo(pos,time) );
    }

    public Coroutine MoveTo( TPObjectSuper obj, float time ) {
        return monoObj.StartCoroutine( inMoveTo(obj,time) );
    }

    public Coroutine MoveTo( TPObjectSuper obj, Vector3 offpos, float time ) {
        return monoObj.StartCoroutine( inMoveTo(obj,offpos,time) );
    }

    public Coroutine MoveToAcc( Vector3 pos, float time ) {
        return monoObj.StartCoroutine( inMoveToAcc(pos,time) );
    }

    public Coroutine MoveToDec( Vector3 pos, float time ) {
        return monoObj.StartCoroutine( inMoveToDec(pos,time) );
    }

    public Coroutine Move( Vector3 vec, float time ) {
        return monoObj.StartCoroutine( inMove(vec,time) );
    }


    public Coroutine MoveAcc( Vector3 vec, float time ) {
        return monoObj.StartCoroutine( inMoveAcc(vec,time) );
    }

    public Coroutine MoveDec( Vector3 vec, float time ) {
        return monoObj.StartCoroutine( inMoveDec(vec,time) );
    }

    public Coroutine MoveGravity( Vector3 vec, Vector3 graVec, float time ) {
        return monoObj.StartCoroutine( inMoveGravity(vec,graVec,time) );
    }

    public Coroutine MoveToGravity( Vector3 pos, Vector3 graVec, float time ) {
        return monoObj.StartCoroutine( inMoveToGravity(pos,graVec,time) );
    }

    public Coroutine MoveToGravity( Vector3[] target, int targetIdx, Vector3 pos, Vector3 graVec, float time ) {
        return monoObj.StartCoroutine( inMoveToGravity(target,targetIdx,pos,graVec,time) );
    }



//////////////////////////////////////////////////////////////////////////////////////////
///////// IEnumerator_Rotate_s ////////////////////




    protected void _inAimQuat( Vector3 Tgt, float AngleLimit , ref Quaternion quat ) {
        // Turns quat toward the direction from the real position to Tgt by at most AngleLimit
        // degrees. With 90° to go and a limit of 30, a is 30 and the Slerp share is 30/90, a third
        // of the way. When the limit covers the whole gap the share is 1 and quat lands on the
        // target.
        if( AngleLimit <= 0f ) return;

        Vector3 v = Tgt - Accessor._GetRealPos();
        // A target at the object's own position gives no direction, so quat is left as it is.
        if( TPMath.Vec3IsZero(v) ) return;


        float a;
        float ia;
        Quaternion q = Quaternion.LookRotation( v );

        ia = a = Quaternion.Angle( q, quat );
        if( a > AngleLimit ) a = AngleLimit;


        // Already facing the target gives a zero angle, and returning here keeps a/ia from being
        // 0/0.
        if( TPMath.FloatIsZero(a) ) return;

        quat = ( Quaternion.Slerp( quat, q, a/ia ) );

    }

    protected void _inYBaseAimQuat( Vector3 Tgt, float AngleLimit, ref Quaternion quat ) {
        if( AngleLimit <= 0f ) return;

        Vector3 v = Tgt - Accessor._GetRealPos();
        // Dropping the height difference limits the aim to a turn in the horizontal plane.
        v.y = 0;
        if( TPMath.Vec3IsZero(v) ) return;


        float a;
        float ia;
        Quaternion q = Quaternion.LookRotation( v );

        ia = a = Quaternion.Angle( q, quat );
        if( a > AngleLimit ) a = AngleLimit;


        if( TPMath.FloatIsZero(a) ) return;

        quat = ( Quaternion.Slerp( quat, q, a/ia ) );

    }

    protected void _inYBaseAimQuat( Vector3 Tgt, float AngleLimit, float AngleDelta, ref Quaternion quat ) {
        if( AngleLimit <= 0f ) return;

        Vector3 v = Tgt - Accessor._GetRealPos();
        v.y = 0;
        if( TPMath.Vec3IsZero(v) ) return;


        float a;
        float ia;
        // Right-multiplying adds AngleDelta degrees about the look rotation's own up axis, so the
        // aim sits that many degrees to the side of the target.
        Quaternion q = Quaternion.LookRotation( v ) * Quaternion.AngleAxis(AngleDelta,Vector3.up);

        ia = a = Quaternion.Angle( q, quat );
        if( a > AngleLimit ) a = AngleLimit;


        if( TPMath.FloatIsZero(a) ) return;

        quat = ( Quaternion.Slerp( quat, q, a/ia ) );

    }







    IEnumerator inRotate( Vector3 axis, float angle, float time ) {

        Quaternion q = Quaternion.AngleAxis( angle, axis );
        TPMath.QuatNormalize( ref q );

        while( _bExec ) {

            _UpdateTime( time );
            // Resetting to OldVar.SelfQuat each step makes the rotation cumulative from a fixed
            // start. The Slerp share of q for the elapsed time is applied once, not stacked on the
            // previous step's result.
            Accessor.CurVar.SelfQuat = Accessor.OldVar.SelfQuat;

            if( bTimeRemain ) {


                TPMath.RotateQuat( q, ref Accessor.CurVar );

                break;
            }



            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

        
            // At t 0.5 with an angle of 60, the start is turned by 30 degrees about axis this
            // step.
            TPMath.RotateQuat( ( Quaternion.Slerp( Quaternion.identity, q, t ) ), ref Accessor.CurVar );

            Accessor._UpdateRotation();
            yield return null;
        }

        Accessor._UpdateVariableSelfQuat();
        Accessor._UpdateRotation();


    }

    IEnumerator inRotate( Quaternion[] tgt, Vector3 axis, float angle, float time ) {

        Quaternion q = Quaternion.AngleAxis( angle, axis );
        Quaternion oldq = tgt[0];
        TPMath.QuatNormalize( ref q );

        while( _bExec ) {

            _UpdateTime( time );

            // Element 0 is restored to oldq before every step for the same reason as in inRotate.
            // Left-multiplying then applies the share of q on top of that start, and the accessor
            // is never touched.
            tgt[0] = oldq;

            if( bTimeRemain ) {

                tgt[0] = q * tgt[0];

                break;
            }



            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

        
            tgt[0] = ( Quaternion.Slerp( Quaternion.identity, q, t ) ) * tgt[0];

            yield return null;
        }

    }


    IEnumerator inRotateTo( Vector3 axis, float toAngle, float time ) {

        Quaternion q = Quaternion.AngleAxis( toAngle, axis );

        while( _bExec ) {





            _UpdateTime( time );

            if( bTimeRemain ) {

                // The finish sets SelfQuat to q directly rather than through SetRotateQuat.
                Accessor.CurVar.SelfQuat = q;

                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

        
            // Slerps from OldVar.SelfQuat to the absolute target with the cumulative share.
            TPMath.SetRotateQuat( ( Quaternion.Slerp( Accessor.OldVar.SelfQuat, q, t ) ), ref Accessor.CurVar );

            Accessor._UpdateRotation();
            yield return null;
        }

        Accessor._UpdateVariableSelfQuat();
        Accessor._UpdateRotation();


    }



    IEnumerator inRotateTo( Quaternion toQuat, float time ) {

        while( _bExec ) {





            _UpdateTime( time );

            if( bTimeRemain ) {

                Accessor.CurVar.SelfQuat = toQuat;

                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

        
            TPMath.SetRotateQuat( ( Quaternion.Slerp( Accessor.OldVar.SelfQuat, toQuat, t ) ), ref Accessor.CurVar );

            Accessor._UpdateRotation();
            yield return null;
        }

        Accessor._UpdateVariableSelfQuat();
        Accessor._UpdateRotation();


    }



    IEnumerator inDirRotate( Vector3 axis, float angle, float time ) {
        Quaternion q = Quaternion.AngleAxis( angle, axis );
        TPMath.QuatNormalize(ref q);

        while( _bExec ) {
            _UpdateTime( time );
            // Uses the same fixed-start scheme as inRotate, applied to DirQuat; the shown rotation
            // follows only when bFaceToDir is on.
            Accessor.CurVar.DirQuat = Accessor.OldVar.DirQuat;

            if( bTimeRemain ) {
 
                TPMath.DirRotateQuat( q, ref Accessor.CurVar );
                break;
            }



            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }

        
            TPMath.DirRotateQuat( ( Quaternion.Slerp( Quaternion.identity, q, t ) ), ref Accessor.CurVar );

            if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
            yield return null;
        }

        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }


    }

    IEnumerator inDir( Vector3 axis, float time ) {

        // The direction vector becomes a look rotation once, before the loop. DirPos passes pos
        // minus the real position at call time, so later moves of either are not followed.
        Quaternion q = Quaternion.LookRotation( axis );

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {

                Accessor.CurVar.DirQuat = q;
                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }
        
            // Cumulative slerp from OldVar.DirQuat; DirQuat is committed only after the loop.
            Accessor.CurVar.DirQuat = ( Quaternion.Slerp( Accessor.OldVar.DirQuat, q, t ) );
            if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
            yield return null;
        }
        
        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }


    }

    IEnumerator inDirRnd( Vector3 axis, float angleRange, float time ) {


        // The random target is drawn once before the loop, so every step slerps toward the same
        // direction.
        Quaternion q = TPMath.RandomDirQuat( axis, angleRange );

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {

                Accessor.CurVar.DirQuat = q;
                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }
        
            Accessor.CurVar.DirQuat = ( Quaternion.Slerp( Accessor.OldVar.DirQuat, q, t ) );
            if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
            yield return null;
        }
        
        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }


    }

    IEnumerator inDirRndRange( Vector3 axis, float angleMin, float angleMax, float time ) {


        Quaternion q = TPMath.RandomDirRangeQuat( axis, angleMin, angleMax );

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {

                Accessor.CurVar.DirQuat = q;
                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }
        
            Accessor.CurVar.DirQuat = ( Quaternion.Slerp( Accessor.OldVar.DirQuat, q, t ) );
            if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
            yield return null;
        }
        
        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }


    }

    IEnumerator inDir( Quaternion q, float time ) {

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {

                Accessor.CurVar.DirQuat = q;
                break;
            }

            float t;
            if( time == 0f ) {
                t = 1f;
            }else{
                t = fCodeTime / time;
            }
        
            Accessor.CurVar.DirQuat = ( Quaternion.Slerp( Accessor.OldVar.DirQuat, q, t ) );
            if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
            yield return null;
        }
        
        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }


    }


    IEnumerator inAim( TPObjectSuper tgtNPC, float angleLimit, float time ) {

        while( _bExec ) {

            _UpdateTime( time );

            // With no target, time still runs, one step a frame, and the loop ends when the
            // duration is used up.
            if( tgtNPC == null ) {	
                if( bTimeRemain ) break;
            }else {

                if( bTimeRemain ) {
                    float t;
                    if( time == 0f ) {
                        t = 0f;
                    }else{
                        // Only the in-segment part of the last step, fTime minus the overflow,
                        // adds to the turn budget.
                        t = (fTime-fCodeTime) / time;
                    }
                    float anglim = Mathf.Lerp(0f,angleLimit,t );
                    _inAimQuat( tgtNPC.thisTransform.position, anglim, ref Accessor.CurVar.DirQuat );
                    break;
                }

                float t1;
                if( time == 0f ) {
                    t1 = 0f;
                }else{
                    t1 = fTime / time;
                }
                // The per-step turn limit is angleLimit scaled by this step's share of the time:
                // angleLimit 90 over time 1 allows 36° on a 0.4 s step. Over the whole duration
                // the limits add up to angleLimit.
                float anglim1 = Mathf.Lerp(0f,angleLimit,t1 );
                // The target's transform position is read every step, so a moving target is
                // tracked.
                _inAimQuat( tgtNPC.thisTransform.position, anglim1, ref Accessor.CurVar.DirQuat );

                if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
            }
            yield return null;
        }

        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
    }

    IEnumerator inAim( Vector3 tgtPos, float angleLimit, float time ) {

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {
                float t;
                if( time == 0f ) {
                    t = 0f;
                }else{
                    t = (fTime-fCodeTime) / time;
                }
                float anglim = Mathf.Lerp(0f,angleLimit,t );
                _inAimQuat( tgtPos, anglim, ref Accessor.CurVar.DirQuat );
                break;
            }

            float t1;
            if( time == 0f ) {
                t1 = 0f;
            }else{
                t1 = fTime / time;
            }
            float anglim1 = Mathf.Lerp(0f,angleLimit,t1 );
            // The same per-step budget aims at a fixed point.
            _inAimQuat( tgtPos, anglim1, ref Accessor.CurVar.DirQuat );

            if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
            yield return null;
        }

        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
    }


    IEnumerator inYBaseAim( TPObjectSuper tgtNPC, float angleLimit, float time ) {

        while( _bExec ) {

            _UpdateTime( time );

            if( tgtNPC == null ) {	
                if( bTimeRemain ) break;
            }else {

                if( bTimeRemain ) {
                    float t;
                    if( time == 0f ) {
                        t = 0f;
                    }else{
                        t = (fTime-fCodeTime) / time;
                    }
                    float anglim = Mathf.Lerp(0f,angleLimit,t );
                    _inYBaseAimQuat( tgtNPC.thisTransform.position, anglim, ref Accessor.CurVar.DirQuat );
                    break;
                }

                float t1;
                if( time == 0f ) {
                    t1 = 0f;
                }else{
                    t1 = fTime / time;
                }
                float anglim1 = Mathf.Lerp(0f,angleLimit,t1 );
                // Uses the same budget as inAim, with the turn kept horizontal by _inYBaseAimQuat.
                _inYBaseAimQuat( tgtNPC.thisTransform.position, anglim1, ref Accessor.CurVar.DirQuat );

                if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
            }
            yield return null;
        }

        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
    }

    IEnumerator inYBaseAim( Vector3 tgtPos, float angleLimit, float time ) {

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {
                float t;
                if( time == 0f ) {
                    t = 0f;
                }else{
                    t = (fTime-fCodeTime) / time;
                }
                float anglim = Mathf.Lerp(0f,angleLimit,t );
                _inYBaseAimQuat( tgtPos, anglim, ref Accessor.CurVar.DirQuat );
                break;
            }

            float t1;
            if( time == 0f ) {
                t1 = 0f;
            }else{
                t1 = fTime / time;
            }
            float anglim1 = Mathf.Lerp(0f,angleLimit,t1 );
            _inYBaseAimQuat( tgtPos, anglim1, ref Accessor.CurVar.DirQuat );

            if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
            yield return null;
        }

        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
    }



    IEnumerator inYBaseAim( TPObjectSuper tgtNPC, float angleLimit, float time, float angleDelta ) {

        while( _bExec ) {

            _UpdateTime( time );

            if( tgtNPC == null ) {	
                if( bTimeRemain ) break;
            }else {

                if( bTimeRemain ) {
                    float t;
                    if( time == 0f ) {
                        t = 0f;
                    }else{
                        t = (fTime-fCodeTime) / time;
                    }
                    float anglim = Mathf.Lerp(0f,angleLimit,t );
                    _inYBaseAimQuat( tgtNPC.thisTransform.position, anglim, angleDelta, ref Accessor.CurVar.DirQuat );
                    break;
                }

                float t1;
                if( time == 0f ) {
                    t1 = 0f;
                }else{
                    t1 = fTime / time;
                }
                float anglim1 = Mathf.Lerp(0f,angleLimit,t1 );
                // angleDelta is passed unchanged every step, so the aim keeps the same sideways
                // offset as the target moves.
                _inYBaseAimQuat( tgtNPC.thisTransform.position, anglim1, angleDelta, ref Accessor.CurVar.DirQuat );

                if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
            }
            yield return null;
        }

        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
    }

    IEnumerator inYBaseAim( Vector3 tgtPos, float angleLimit, float time, float angleDelta ) {

        while( _bExec ) {

            _UpdateTime( time );

            if( bTimeRemain ) {
                float t;
                if( time == 0f ) {
                    t = 0f;
                }else{
                    t = (fTime-fCodeTime) / time;
                }
                float anglim = Mathf.Lerp(0f,angleLimit,t );
                _inYBaseAimQuat( tgtPos, anglim, angleDelta, ref Accessor.CurVar.DirQuat );
                break;
            }

            float t1;
            if( time == 0f ) {
                t1 = 0f;
            }else{
                t1 = fTime / time;
            }
            float anglim1 = Mathf.Lerp(0f,angleLimit,t1 );
            _inYBaseAimQuat( tgtPos, anglim1, angleDelta, ref Accessor.CurVar.DirQuat );

            if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
            yield return null;
        }

        Accessor._UpdateVariableDirQuat();
        if( Accessor.bFaceToDir ) { Accessor._UpdateRotation(); }
    }





    public Coroutine Rotate( Vector3 axis, float angle, float time ) {
        return monoObj.StartCoroutine( inRotate(axis,angle,time) );
    }

    public Coroutine Rotate( Quaternion[] tgt, Vector3 axis, float angle, float time ) {
        return monoObj.StartCoroutine( inRotate(tgt,axis,angle,time) );
    }

    public Coroutine RotateTo( Vector3 axis, float toAngle, float time ) {
        return monoObj.StartCoroutine( inRotateTo(axis,toAngle,time) );
    }

    public Coroutine SprRotate( float angle, float time ) {
        // The timed sprite forms reuse inRotate and inRotateTo about Vector3.forward.
        return monoObj.StartCoroutine( inRotate(Vector3.forward,angle,time) );
    }

    public Coroutine SprRotateTo( float toAngle, float time ) {
        return monoObj.StartCoroutine( inRotateTo(Vector3.forward,toAngle,time) );
    }

    public Coroutine RotateTo( Quaternion toQuat, float time ) {
        return monoObj.StartCoroutine( inRotateTo(toQuat,time) );
    }




    public Coroutine DirRotate( Vector3 axis, float angle, float time ) {
        return monoObj.StartCoroutine( inDirRotate(axis,angle,time) );
    }

    public Coroutine Dir( Vector3 axis, float time ) {
        return monoObj.StartCoroutine( inDir(axis,time) );
    }

    public Coroutine DirRnd( Vector3 axis, float angleRange, float time ) {
        return monoObj.StartCoroutine( inDirRnd(axis,angleRange,time) );
    }

    public Coroutine DirRndRange( Vector3 axis, float angleMin, float angleMax, float time ) {
        return monoObj.StartCoroutine( inDirRndRange(axis,angleMin,angleMax,time) );
    }

    public Coroutine DirPos( Vector3 pos, float time ) {
        return monoObj.StartCoroutine( inDir(pos-Accessor._GetRealPos(),time) );
    }

    public Coroutine DirQuat( Quaternion q, float time ) {
        return monoObj.StartCoroutine( inDir(q,time) );
    }

    public Coroutine Aim( TPObjectSuper tgtObj, float angleLimit, float time ) {
        return monoObj.StartCoroutine( inAim(tgtObj,angleLimit,time) );
    }

    public Coroutine YBaseAim( TPObjectSuper tgtObj, float angleLimit, float time ) {
        return monoObj.StartCoroutine( inYBaseAim(tgtObj,angleLimit,time) );
    }

    public Coroutine YBaseAim( TPObjectSuper tgtObj, float angleLimit, float angleDelta, float time ) {
        // The public order puts angleDelta before time, while the iterator takes them the other
        // way round; the Vector3 overload below swaps them the same way.
        return monoObj.StartCoroutine( inYBaseAim(tgtObj,angleLimit,time,angleDelta) );
    }

    public Coroutine Aim( Vector3 tgt, float angleLimit, float time ) {
        return monoObj.StartCoroutine( inAim(tgt,angleLimit,time) );
    }

    public Coroutine YBaseAim( Vector3 tgt, float angleLimit, float time ) {
        return monoObj.StartCoroutine( inYBaseAim(tgt,angleLimit,time) );
    }

    public Coroutine YBaseAim( Vector3 tgt, float angleLimit, float angleDelta, float time ) {
        return monoObj.StartCoroutine( inYBaseAim(tgt,angleLimit,time,angleDelta) );
    }


}
