/*
 * Finds a language-specific title child under the assigned _GoBI root once in Awake, and turns it
 * on only when ShowBI is called. If _GoBI is unset, no title is found and ShowBI does nothing.
 */
using UnityEngine;

public class BIControl : MonoBehaviour {

    public GameObject _GoBI = null;

    private GameObject _goTitle = null;

    private void Awake()
    {
        if (_GoBI == null)
            return;

        string pathTitle = GetTitlePath();
        _goTitle = util.Find(_GoBI, pathTitle);
    }

    private string GetTitlePath()
    {
        // Maps the current language to a child path. LT_BEGIN gets the plain name, and every
        // unlisted language falls back to the _EN variant.
        switch(ResourceManager.LangType)
        {
            case ResourceManager.LANGUAGE_TYPE.LT_BEGIN:
                return "LOGIN_TITLE";
            case ResourceManager.LANGUAGE_TYPE.LT_JAPANESE:
                return "LOGIN_TITLE_JP";
            case ResourceManager.LANGUAGE_TYPE.LT_CHINESE:
                return "LOGIN_TITLE_CS";
            case ResourceManager.LANGUAGE_TYPE.LT_TAIWAN:
                return "LOGIN_TITLE_CT";
            default:
                return "LOGIN_TITLE_EN";
        }
    }

    public void ShowBI()
    {
        if (_goTitle != null)
            _goTitle.SetActive(true);
    }
}
