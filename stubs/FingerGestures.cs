// Stand-in for FingerGestures: the two static touch events, raised by the host's input.
using UnityEngine;

public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);

public static class FingerGestures
{
    public static event FingerDownEventHandler OnFingerDown;
    public static event DragMoveEventHandler OnDragMove;

    static FingerGestures()
    {
        // Every Engine reset clears both events; only the Raise methods fire them.
        Engine.Resetting += () => { OnFingerDown = null; OnDragMove = null; };
    }

    public static void RaiseFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        OnFingerDown?.Invoke(fingerIndex, fingerPos);
    }

    public static void RaiseDragMove(Vector2 fingerPos, Vector2 delta)
    {
        OnDragMove?.Invoke(fingerPos, delta);
    }
}
