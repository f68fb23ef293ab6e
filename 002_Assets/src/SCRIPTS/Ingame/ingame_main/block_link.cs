/*
 * Holds one board block's links to its previous, next, side and teleport blocks, its per-block
 * flags, and an ID that can be assigned only once.
 */
using UnityEngine;
using GodLib;

public class block_link : MonoBehaviour
{
    public ingame_main.Block.Type blockType = ingame_main.Block.Type.BT_DEAL;
    public string blockName;
    public GameObject prevBlock;
    public GameObject nextBlock;
    public GameObject byBlock;
    public GameObject teleportBlock;
    public bool isDecoration;
    public bool noRandomMove;
    public bool noUseSkillCard;

    int _blockID = -1;
    public int _blockPositionID = -1;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public GameObject Next()
    {
        return nextBlock;
    }
    public GameObject Prev()
    {
        return prevBlock;
    }
    public GameObject By()
    {
        return byBlock;
    }
    public GameObject Teleport()
    {
        return teleportBlock;
    }

    /// <summary>
    /// The ID can be written only once: later calls are ignored and return the existing ID. Because
    /// -1 marks an unassigned ID, passing -1 leaves it settable.
    /// </summary>
    public int SetBlockID(int id)
    {
        if (_blockID != -1)
            return _blockID;

        _blockID = id;
        return _blockID;
    }
    public int GetBlockID()
    {
        return _blockID;
    }
    public int GetBlockPositionID()
    {
        return _blockPositionID;
    }
}
