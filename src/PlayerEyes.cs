/*
 * Exposes this object's Camera through the static cam field, set in Awake.
 */
using UnityEngine;


public class PlayerEyes : MonoBehaviour
{
    public static Camera cam;


    void Awake()
    {
        cam = GetComponent<Camera>();
    }
}
