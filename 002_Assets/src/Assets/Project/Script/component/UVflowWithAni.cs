/*
 * Holds UV speed, delta and a target object as inspector fields; Start only hands two private
 * fields to util.Unused.
 */
using UnityEngine;

public class UVflowWithAni : MonoBehaviour
{
    public float uvSpeed = -1.0f;
    public float delta = 0;
    public GameObject UVflowObj= null; 
    private bool reset = true;
    private float tempUV = 0;

    // Use this for initialization
    void Start()
    {
        util.Unused(tempUV);
        util.Unused(reset);
    }

}
