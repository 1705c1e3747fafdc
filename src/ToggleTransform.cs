/*
 * Moves, rotates and scales its object between a start pose and an end pose. Start places the
 * object at the start pose. Each Toggle flips the target, plays the matching sound if one is
 * assigned, and restarts the blend from the current pose. Update advances t toward 1 over moveTime
 * seconds, blending toward the target through HotFuncs.SmoothLerpScale.
 */
using UnityEngine;
using RenreVel;

public class ToggleTransform : MonoBehaviour
{
    [HideInInspector]
    public Quaternion   startRotation;
    [HideInInspector]
    public Quaternion   endRotation;
    [HideInInspector]
    public Vector3      startPosition;
    [HideInInspector]
    public Vector3      endPosition;
    [HideInInspector]
    public Vector3      startScale = Vector3.one;
    [HideInInspector]
    public Vector3      endScale = Vector3.one;
    [HideInInspector]
    public bool         initialized;
    [SerializeField]
    AudioClip           openSound;
    [SerializeField]
    AudioClip           closeSound;

    public float    moveTime = 1;

    /// <summary>
    /// Blend progress, reset to 0 by Toggle and clamped at 1.
    /// </summary>
    float           t;
    Quaternion      lerpStartRotation;
    Vector3         lerpStartPosition;
    Vector3         lerpStartScale;
    /// <summary>
    /// True targets the start pose and false targets the end pose; the first Toggle heads for the
    /// end pose.
    /// </summary>
    bool            startDesired = true;

    
    public void Toggle()
    {
        startDesired = !startDesired;

        if (startDesired && closeSound != null)
        {
            SoundManager.PlayOneShot(closeSound, 1, 1);
        }
        else if (!startDesired && openSound != null)
        {
            SoundManager.PlayOneShot(openSound, 1, 1);
        }

        t = 0;
        // Blending from the current pose lets a toggle mid-move reverse without snapping back to
        // either end pose.
        lerpStartPosition = transform.position;
        lerpStartRotation = transform.rotation;
        lerpStartScale = transform.localScale;
    }
    void    Start()
    {
        transform.position = lerpStartPosition = startPosition;
        transform.rotation = lerpStartRotation = startRotation;
        transform.localScale = lerpStartScale = startScale;
    }

    void    Update()
    {
        // With moveTime 1 at 60 frames per second, t grows by about 0.0167 per frame and reaches 1
        // after one second.
        t = Mathf.Clamp01(t + Time.deltaTime / moveTime);
        transform.position = HotFuncs.SmoothLerpScale(0, 1, lerpStartPosition, startDesired ? startPosition : endPosition, t);
        transform.rotation = HotFuncs.SmoothLerpScale(0, 1, lerpStartRotation, startDesired ? startRotation : endRotation, t);
        transform.localScale = HotFuncs.SmoothLerpScale(0, 1, lerpStartScale, startDesired ? startScale : endScale, t);
    }
}
