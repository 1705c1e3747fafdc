/*
 * Moves objects into and out of the player's hand through three states. HoldObject disables an
 * object's physics and parents it to handTransform, where it eases into the hand's pose. While
 * holding, a click with nothing interactive highlighted throws the object from the head camera.
 * DropObject instead unparents the object and eases it onto a given transform, restoring physics
 * once it is within 0.05 units. Both exits re-enable the object's interactables, clear heldObject
 * and return to empty hands; the static accessors read the instance set in Awake.
 */
using UnityEngine;
using System.Collections;
using RenreVel;


public class PlayerHands : FSM
{
    const float GRAB_SNAPPINESS = 10;
    const float DROP_SPEED      = 5;
    [Header("Scene References")]
    public Transform    handTransform;

    GameObject  heldObject;
    Transform   dropTransform;  //Where we're moving heldObject to when it's no longer being held - a child of its old position so it doesn't bang into walls while dropping

    static PlayerHands instance;


    public void HoldObject(GameObject objectToHold)
    {
        heldObject = objectToHold;
        // SendMessage with default options expects an OnGrabbed receiver on the object.
        heldObject.SendMessage("OnGrabbed");
        Go(HoldingStart, HoldingUpdate);
    }
    public void DropObject(Transform transform)
    {
        dropTransform = transform;
        Go(PlaceObjectStart, PlaceObjectUpdate);
    }
    public static bool  IsHoldingObject()
    {
        // False during placement even though heldObject is still set, so an object being put down
        // no longer counts as held.
        return instance.heldObject != null && instance.GetStateStart() != instance.PlaceObjectStart;
    }
    public static GameObject    GetHeldObject()
    {
        return instance.heldObject;
    }


    void    Awake()
    {
        instance = this;
    }
    protected override IEnumerator InitStart()
    {
        Go(EmptyHandsStart, EmptyHandsUpdate);
        yield break;
    }
    protected override void InitUpdate()
    {

    }

    IEnumerator EmptyHandsStart()
    {
        
        yield break;
    }
    void        EmptyHandsUpdate()
    {
        
    }


    IEnumerator HoldingStart()
    {
        Rigidbody   body = heldObject.GetComponent<Rigidbody>();
        Collider    col = heldObject.GetComponent<Collider>();

        if (body != null)
        {
            // Physics and collisions are turned off so they don't pull against the parenting to
            // the hand.
            body.isKinematic = true;
        }
        if (col != null)
        {
            col.enabled = false;
        }

        // Passing true keeps the world pose, so HoldingUpdate eases the local pose from there
        // toward zero.
        heldObject.transform.SetParent(handTransform, true);

        yield break;
    }
    void HoldingUpdate()
    {
        // A factor of GRAB_SNAPPINESS * deltaTime, for example 10 * 0.016 = 0.16, closes about 16%
        // of the remaining gap each frame.
        heldObject.transform.localPosition = Vector3.Lerp(heldObject.transform.localPosition, Vector3.zero, GRAB_SNAPPINESS * Time.deltaTime);
        heldObject.transform.localRotation = Quaternion.Lerp(heldObject.transform.localRotation, Quaternion.identity, GRAB_SNAPPINESS * Time.deltaTime);
        if (Input.GetKeyDown(KeyCode.Mouse0) && !InteractableManager.IsInteractHighlighted())
        {
            Rigidbody   body = heldObject.GetComponent<Rigidbody>();
            Collider    col = heldObject.GetComponent<Collider>();

            if (body != null)
            {
                Transform   camTransform = Player.Get().headCamera.transform;
                body.isKinematic = false;
                // The throw sends the object 4 units/s along the camera's forward, 2 along its up,
                // plus half the player's velocity.
                body.velocity = camTransform.forward * 4.0f + camTransform.up * 2.0f + Player.Get().velocity * 0.5f;
            }
            if (col != null)
            {
                col.enabled = true;
            }

            heldObject.transform.SetParent(null, true);
            Interactable.EnableInteractables(heldObject);
            heldObject = null;
            Go(EmptyHandsStart, EmptyHandsUpdate);
        }
    }


    IEnumerator PlaceObjectStart()
    {
        heldObject.transform.SetParent(null, true);
        yield break;
    }
    void        PlaceObjectUpdate()
    {
        heldObject.transform.position = Vector3.Lerp(heldObject.transform.position, dropTransform.position, GRAB_SNAPPINESS * Time.deltaTime);
        heldObject.transform.rotation = Quaternion.Lerp(heldObject.transform.rotation, dropTransform.rotation, GRAB_SNAPPINESS * Time.deltaTime);

        // Placement ends on position alone, within 0.05 units; rotation is not checked.
        if (Vector3.Distance(heldObject.transform.position, dropTransform.position) < 0.05f)
        {
            Rigidbody   body = heldObject.GetComponent<Rigidbody>();
            Collider    col = heldObject.GetComponent<Collider>();

            if (body != null)
            {
                body.isKinematic = false;
            }
            if (col != null)
            {
                col.enabled = true;
            }
            Interactable.EnableInteractables(heldObject);
            heldObject = null;
            Go(EmptyHandsStart, EmptyHandsUpdate);
        }
    }
}
