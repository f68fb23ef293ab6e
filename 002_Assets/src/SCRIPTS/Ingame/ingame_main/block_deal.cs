using UnityEngine;

/// <summary>
/// Holds only public data fields; Start and Update are empty.
/// </summary>
public class block_deal : MonoBehaviour
{

    public int _group;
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
