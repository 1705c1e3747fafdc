/*
 * Drives a first-person body as a state machine with an active mode and a scripted mode. Active
 * mode reads keyboard and mouse each step, raycasts below the feet, sets the rigidbody velocity,
 * and turns the body and head camera. Scripted mode zeroes all motion and eases the camera toward
 * level. Awake stores a static instance, so the static mode switches and queries work only after
 * Awake has run. InitStart resets motion and height, then enters active mode.
 */
using UnityEngine;
using System.Collections;
using RenreVel;

public class Player : FSM 
{
    public PlayerInfo   info;

    [Header("Scene References")]
    public Camera   headCamera;
    public Rigidbody body;
    public Transform feetPos;

    [HideInInspector]
    public Vector3      velocity;
    /// <summary>
    /// Feet height above the ground hit, negative when the feet sit below it; set to
    /// footRaycastDist when no ground is in reach.
    /// </summary>
    float  heightAboveGround;
    /// <summary>
    /// Head camera pitch in degrees, kept within info.minPitch to info.maxPitch while active.
    /// </summary>
    float  pitch;

    static  Player instance;

    protected void Awake()
    {
        instance = this;
    }
    public static void SetScriptMode()
    {
        instance.Go(instance.ScriptedStart, instance.ScriptedUpdate);
    }
    public static void SetPlayerMode()
    {
        instance.Go(instance.ActiveStart, instance.ActiveUpdate);
    }
    public static bool IsPlayerControlled()
    {
        // True only while the running state's start routine is ActiveStart, so it is false in
        // scripted mode.
        return instance.GetStateStart() == instance.ActiveStart;
    }
    public static Player    Get()
    {
        return instance;
    }


    protected override IEnumerator InitStart () 
    {
        velocity = Vector3.zero;
        heightAboveGround = 0;
        Go(ActiveStart, ActiveUpdate);
        yield break;
    }
    protected override void InitUpdate () 
    {
	}

    //Bare bones setup for letting the Player walk around - no picking anything up, no interacting, just rigidbody movement
    IEnumerator ActiveStart()
    {
        GetComponent<Collider>().enabled = true;
        // Goes on from the camera's pitch, which scripted mode eases toward level.
        pitch = Mathf.DeltaAngle(0, headCamera.transform.localEulerAngles.x);
        updateType = UpdateType.FixedUpdate;
        Cursor.lockState = CursorLockMode.Locked;

        yield break;
    }
    void    ActiveUpdate()
    {
        Vector2 inputMoveDir = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        // The vertical look axis is negated unless info.inverted, then each axis is clamped to
        // maxLookSpeed * deltaTime; for example, maxLookSpeed 180 at a 0.02 s step allows 3.6
        // degrees per step.
        Vector2 inputLookChange = new Vector2(Input.GetAxis("Mouse X") * info.horizontalSensitivity, Input.GetAxis("Mouse Y") * info.verticalSensitivity * (info.inverted ? 1 : -1));
        inputLookChange.y = Mathf.Clamp(inputLookChange.y, -info.maxLookSpeed * Time.deltaTime, info.maxLookSpeed * Time.deltaTime);
        inputLookChange.x = Mathf.Clamp(inputLookChange.x, -info.maxLookSpeed * Time.deltaTime, info.maxLookSpeed * Time.deltaTime);

        if (Cursor.lockState != CursorLockMode.Locked)
        {
            // While the cursor is unlocked, the view does not turn.
            inputLookChange = Vector3.zero;
        }
        if (PauseScreen.IsActive())
        {
            inputLookChange = Vector3.zero;
            inputMoveDir = Vector3.zero;
        }

        RaycastHit  hit = new RaycastHit();
        // The ray starts footRaycastDist above the feet and reaches as far below them, so a hit at
        // distance 0.5 with footRaycastDist 0.3 gives a height of 0.2.
        bool        foundGround = Physics.Raycast(new Ray(feetPos.position + Vector3.up * info.footRaycastDist, Vector3.down), out hit, info.footRaycastDist * 2);

        if (foundGround)
        {
            heightAboveGround = (hit.distance - info.footRaycastDist);
        }
        else
        {
            // With no ground in reach, height counts as the full reach, which is above the
            // half-reach gravity threshold.
            heightAboveGround = info.footRaycastDist;
        }

        //Set velocity based on movement keys
        {
            Vector3 desiredMotion = transform.TransformVector(new Vector3(inputMoveDir.x, 0, inputMoveDir.y)) * info.movementSpeed;
            // Horizontal speed changes by at most maxSpeedChange per step, giving gradual
            // acceleration and braking.
            velocity.x = Mathf.MoveTowards(velocity.x, desiredMotion.x, info.maxSpeedChange);
            velocity.z = Mathf.MoveTowards(velocity.z, desiredMotion.z, info.maxSpeedChange);
        }

        //Apply gravity
        if (heightAboveGround > info.footRaycastDist * 0.5f)
        {
            velocity.y -= info.gravity * Time.fixedDeltaTime;
        }
        else
        {
            // Near the ground, vertical speed eases toward -height * groundSnappiness, which pulls
            // the feet down onto the surface, or lifts them out of it when height is negative.
            velocity.y = Mathf.Lerp(velocity.y, -heightAboveGround * info.groundSnappiness, Time.fixedDeltaTime * info.groundSnappiness);
        }

        body.velocity = velocity;

        //Look around
        transform.LookAt(transform.position + transform.forward.FlattenedXZ(), Vector3.up);
        // The body is first pointed along its forward direction through FlattenedXZ with world up
        // and then yawed by the mouse, so pitch lives only on the head camera.
        transform.Rotate(new Vector3(0, inputLookChange.x, 0), Space.Self);
        pitch = Mathf.Clamp(pitch + inputLookChange.y, info.minPitch, info.maxPitch);
        headCamera.transform.localRotation = Quaternion.Euler(pitch, 0, 0);

        //Reclaim mouse cursor
        if (Input.GetKeyDown(KeyCode.Mouse0) && !PauseScreen.IsActive())
        {
            Cursor.lockState = CursorLockMode.Locked;
        }
	}

    //Bare bones setup for Player being in a cutscene where they can't control + being moved around
    IEnumerator ScriptedStart()
    {
        // With the collider off, scripted moves do not collide with anything.
        GetComponent<Collider>().enabled = false;
        yield break;
    }
    void    ScriptedUpdate()
    {
        velocity = Vector3.zero;
        body.velocity = Vector3.zero;
        // A factor of deltaTime closes a small share of the gap to level each frame, and
        // ActiveStart later resumes from whatever pitch has been reached.
        headCamera.transform.localRotation = Quaternion.Lerp(headCamera.transform.localRotation, Quaternion.identity, Time.deltaTime);
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            Cursor.lockState = CursorLockMode.Locked;
        }
    }
}
