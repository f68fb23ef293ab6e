using UnityEngine;

/// <summary>
/// Holds only a public data field; Start and Update are empty.
/// </summary>
public class block_resort : MonoBehaviour
{
    public int _tollID;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
