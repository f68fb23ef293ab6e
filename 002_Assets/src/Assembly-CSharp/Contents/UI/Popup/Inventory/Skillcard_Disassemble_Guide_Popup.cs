/*
 * Shows a guide popup for the player's current class. On initialization it finds its sprites by
 * path and sets the class-name and card-pack sprites for that class. It hides the bonus object and
 * sends both the close button and the back button to closing the popup.
 */
using UnityEngine;
using Packet = ObveVik.Packet;
public class Skillcard_Disassemble_Guide_Popup : POPUP_Base
{
    private UISprite spClassName;
    private UISprite spCardPack;
    private GameObject goBonus;
    protected override void Awake()
    {
        // Cleared before base.Awake, so the components are found by path in InitComponent instead.
        _BindComponent = false;
        base.Awake();
    }
    public override void OnInitialized()
    {
        base.OnInitialized();
        InitComponent();
        var curClassType = GameGlobal.Instance().GetCurClassType();
        var curClassTexture = GameGlobal.Instance().GetSpritePlayType(curClassType);
        spClassName.spriteName = curClassTexture;
        spClassName.MakePixelPerfect();
        var cardPackTexture = GameGlobal.Instance().GetSpriteSkillCardPack(curClassType);
        spCardPack.spriteName = cardPackTexture;
        spCardPack.MakePixelPerfect();
    }
    private void InitComponent()
    {
        spClassName = util.GetComponent<UISprite>(gameObject, "Anchor/Item/sprite_name");
        spCardPack = util.GetComponent<UISprite>(gameObject, "Anchor/Item/bg");
        var disabledBonus = util.Find(gameObject, "Anchor/bonus");
        disabledBonus.SetActive(false);
        UIEventListener.Get(util.Find(gameObject, "Anchor/btn_close")).onClick = OnButton_btn_close;
        // Registered by method name, so renaming OnButton_btn_close would cut the back button off
        // from closing.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }
    void OnButton_btn_close(GameObject goBtn)
    {
        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }
}
