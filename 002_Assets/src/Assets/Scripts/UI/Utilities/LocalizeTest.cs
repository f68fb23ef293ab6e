/*
 * Test behaviour that, in Awake, loads a StringManager string table chosen by the inspector's
 * language value. LT_ENGLISH loads "en", while LT_BEGIN, LT_JAPANESE and LT_CHINESE each load
 * "kr"; any other value loads no table.
 */
using UnityEngine;
using GodLib.CommonData;

public class LocalizeTest : MonoBehaviour {

    #region enum

    #endregion

    #region Inspector

    public ResourceManager.LANGUAGE_TYPE _languageType;

    #endregion

    #region Mono

    void Awake()
    {
        switch (_languageType)
        {
            case ResourceManager.LANGUAGE_TYPE.LT_BEGIN:
                StringManager.Instance().LoadData("kr");
                break;
            case ResourceManager.LANGUAGE_TYPE.LT_ENGLISH:
                StringManager.Instance().LoadData("en");
                break;
            case ResourceManager.LANGUAGE_TYPE.LT_JAPANESE:
				StringManager.Instance().LoadData("kr");
                break;
            case ResourceManager.LANGUAGE_TYPE.LT_CHINESE:
				StringManager.Instance().LoadData("kr");
                break;
	    }
    }

    // Use this for initialization
	void Start () 
    {
        
    }
    
    // Update is called once per frame
	void Update () 
    {
        
	}

    #endregion
}
