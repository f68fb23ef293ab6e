/*
 * Drives the on-screen debug console. Awake binds the text list and the input field and keeps the
 * object across scene loads. On platforms other than Android and iPhone, enabling the console
 * selects the input field at the end of the frame. Submitted commands go to the DebugConsole that
 * was set earlier.
 */
using UnityEngine;
using System.Collections;

public class DebugConsoleMono : MonoBehaviour {

	public GameObject _goInput;

	UITextList _contents = null;
	DebugConsole _debugConsole;

	GUIUpdateResolution _guiUpdateResolution;
	public GUIUpdateResolution GUIUpdateResolution{
		get{return _guiUpdateResolution;}
	}

	void Awake()
	{
		_guiUpdateResolution = GetComponent<GUIUpdateResolution>();
		_contents = UnityUtil.Find(transform, "AnchorCenter/ConsoleWindow/ContentsField/lblContents").GetComponent<UITextList>();
		_goInput = UnityUtil.Find(transform, "AnchorCenter/ConsoleWindow/InputField").gameObject;

		DontDestroyOnLoad(this);
	}

	public void OnEnable()
	{
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;     //키보드가 나오지 않도록 한다.
        }

		StartCoroutine(SetInput());
	}

    IEnumerator SetInput()
    {
        yield return new WaitForEndOfFrame();
        //입력 미리 연결해 주는 작업
        UICamera.selectedObject = _goInput;
    }

	public void SetDebugConsole(DebugConsole dc)
	{
		_debugConsole = dc;
	}

    public void OnDestroy()
    {
        _contents = null;                                       //NGUI 삭제 시 에러방지
        _debugConsole = null;
    }

	public void Print(string msg)
	{
        // Print and ClearContents do nothing once OnDestroy has cleared _contents.
        if (null == _contents)
        {
            return;
        }

		_contents.Add(msg);
	}

	public void ClearContents()
	{
        if (null == _contents)
        {
            return;
        }
		_contents.Clear();
	}

	public void OnSubmit(string cmd)
	{
		// SetDebugConsole must have been called before any submit arrives here.
		_debugConsole.OnCommand(cmd);
	}
}
