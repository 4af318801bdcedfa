/*
 * Wraps optional mouse-event callbacks on a component that requires a Layer; outside code calls
 * the event methods, and each forwards to its delegate only while the listener is enabled.
 * mouseDown starts a drag by recording positions, mouseMove then updates them, and disable/enable
 * suspend forwarding while saving and restoring blocked.
 */
using UnityEngine;

[RequireComponent(typeof(Layer))]
public class MouseListener  : MonoBehaviour {

    public delegate void basicMouseFunc();
    /// <summary>
    /// Any delegate may be null; its event method then only does its position bookkeeping.
    /// </summary>
    public basicMouseFunc mouseDownFunc;
    public basicMouseFunc mouseInFunc;
    public basicMouseFunc mouseOutFunc;
    public basicMouseFunc mouseUpFunc;
    public basicMouseFunc mouseClickFunc;
    public basicMouseFunc mouseMoveFunc;
    public basicMouseFunc mouseCancelFunc;

    public Vector3 startPos;
    public Vector3 currentPos;
    public Vector3 diffPos;

    public bool blocked = true;

    bool selfEnabled = true;
    /// <summary>
    /// Snapshot of blocked taken by disable(), so a change made to blocked while disabled is
    /// overwritten by enable().
    /// </summary>
    bool tmpBlocked = false;
    public void enable(){
        // Puts back the blocking state that disable() saved; a listener that was not disabled
        // keeps its own.
        if(!selfEnabled) blocked = tmpBlocked;
        selfEnabled = true;
    }
    /// <summary>
    /// Leaves blocked as it is; it only saves it and stops every event method from forwarding.
    /// </summary>
    public void disable(){
        tmpBlocked = blocked;
        selfEnabled = false;
    }
    public void setEnable(bool status){
        if(status) enable(); else disable();
    }

    public override string ToString() {
        return string.Format("selfEnabled {0}", selfEnabled);
    }
    /// <param name="pos3D">スクリーン座標</param>
    public void mouseDown(Vector3 pos3D){
        // Positions are not recorded while disabled, so a later mouseMove measures from the last
        // position seen while enabled.
        if(!selfEnabled) return;
        startPos = pos3D;
        diffPos.Set (0f, 0f, 0f);
        currentPos = startPos;
        // Runs after the positions are set so the callback reads the new press point.
        if(mouseDownFunc!=null) mouseDownFunc.Invoke();
    }
    public void mouseIn(){
        if(!selfEnabled) return;
        if(mouseInFunc!=null) mouseInFunc.Invoke();
    }
    public void mouseOut(){
        if(!selfEnabled) return;
        if(mouseOutFunc!=null) mouseOutFunc.Invoke();
    }
    public void mouseUp(){
        if(!selfEnabled) return;
        if(mouseUpFunc!=null) mouseUpFunc.Invoke();
    }
    public void mouseClick (){
        if(!selfEnabled) return;
        if(mouseClickFunc!=null) mouseClickFunc.Invoke();
    }
    public void mouseMove(Vector3 pos3D){
        if(!selfEnabled) return;
        // Delta since the previous press or move: currentPos (10,5,0) moving to (13,9,0) gives
        // diffPos (3,4,0).
        diffPos = pos3D - currentPos;
        currentPos = pos3D;
        if(mouseMoveFunc!=null) mouseMoveFunc.Invoke();
    }
    public void cancel(){
        if(!selfEnabled) return;
        if(mouseCancelFunc!=null) mouseCancelFunc.Invoke();
    }

}
