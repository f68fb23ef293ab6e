/*
 * Scene message for character creation: on Awake it runs the base setup, which also removes the
 * base HUD for this scene type, hooks ReceiverObj to the network and starts the opening sound as
 * fading background music.
 */
using UnityEngine;

public class CreateSceneMessage : SceneMessageEx {

	public bool _Received_GC_LOGIN_USER_INFO = false; // GS에 GC_LOGIN_USER_INFO 받았는지 여부


	void Awake()
	{
		GodLib.MLog.LogWarning("CharCreate Scene Loaded");

		Initialize();
		
		NetworkProcess.Instance().SetDelegateUpdateScene(ReceiverObj);
		SoundManager.instance.Play(new SoundInfo()
							{
								isBGM = true,
								isFadeOut = true,
								soundName = "Sound/SFX_Opening",
							});
	}
    
    public override void Release()
    {
        base.Release();
    }
	
	public void ReceiverObj( int packetType, object packetObj )
	{
		switch((Packet_GC.PACKET_GC)packetType)
		{
		case Packet_GC.PACKET_GC.GC_UPDATE_USER_NATIONAL_FLAG: 
			// A -1 default means the key built with 2 was never written, so keys 2 and 4 are both
			// seeded at 0 just once; the in-game tutorial then starts either way.
			if(PlayerPrefs.GetInt(PlayerPrefsKey.TOTAL_PLAY_COUNT_EVENT(2), -1) == -1)
			{
				PlayerPrefs.SetInt(PlayerPrefsKey.TOTAL_PLAY_COUNT_EVENT(2), 0);
				PlayerPrefs.SetInt(PlayerPrefsKey.TOTAL_PLAY_COUNT_EVENT(4), 0);
			}
			GameGlobal.Instance().PlayTutorialInGame(-1);
			break;
		}
	}

	
	public override GameGlobal.SCENE _SceneType 
	{
		get { return GameGlobal.SCENE.SCENE_CHARCREATE; }
	}
	
	public override string _ComponentName 
	{
		get { return "GUIcharcreate"; }
	}
	
	public override string _PrefabName 
	{
		get { return "UI/Prefab/OutGame/CharCreate_UI_Root"; }
	}
	
}
