/*
 * Handles shop-scene packets and shows purchase receipts. OnEnable registers ReceiverObj and then
 * initialises the scene. ReceiverObj acts only while GameGlobal reports the shop scene. It
 * refreshes IAP data, or for a wallet purchase it looks up the product's display name and calls
 * DirectReceipt. DirectReceipt shows an OK popup. When a GUIshop is open, it hides that popup
 * while the golden-egg effect plays, then closes it and shows the same message again.
 */
using UnityEngine;


using LitJson;
using GodLib;

public class ShopSceneMessage : SceneMessageEx
{
    public override GameGlobal.SCENE _SceneType
    {
        get { return GameGlobal.SCENE.SCENE_SHOP; }
    }

    public override string _ComponentName
    {
        get { return "GUIshop"; }
    }

    public override string _PrefabName
    {
        get
        {
            return "UI/Prefab/OutGame/Shop_UI_Root";
        }
    }

    private void OnEnable()
    {
        NetworkProcess.Instance().SetDelegateUpdateScene(ReceiverObj);
        Initialize();
    }

    public void ReceiverObj(int packetType, object packetObj)
    {
        if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_SHOP)
            return;
        switch ((Packet_GC.PACKET_GC)packetType)
        {
            case Packet_GC.PACKET_GC.GC_UPDATE_IAP_INFO:
                {
                    GUIshop guiShop = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIshop>();
                    if (guiShop != null)
                    {
                        guiShop.RefreshIAP();
                    }
                }
                break;
            case Packet_GC.PACKET_GC.GC_BUY_ITEM_WALLET:
                {
                    P_GC_BUY_ITEM_WALLET gc_iap_wallet = packetObj as P_GC_BUY_ITEM_WALLET;
                    string productName = StringManager.Instance().GetProductName(gc_iap_wallet.productID);
                    DirectReceipt(gc_iap_wallet.productID, productName);
                }
                break;
            // Package and joy-mall purchases are received but need no work in this handler.
            case Packet_GC.PACKET_GC.GC_BUY_ITEM_PACKAGE:
                break;
            case Packet_GC.PACKET_GC.GC_BUY_JOY_MALL:
                break;

        }
    }

    public void DirectReceipt(int productID, string name)
    {
        string s1174 = StringManager.Instance().GetString("s1174");
        // The message has the product name on the first line and the localized s1174 text on the
        // second.
        string msg = string.Format("{0}\n{1}", name, s1174);
        PopupManager.ShowPopupEx(new PopupInfo()
        {
            popupType = PopupManager.POPUPTYPE.OK,
            message = msg
        });

        // Looks up the popup just opened; if none is found, the first popup stays visible as it
        // is.
        Resize_Ok_Popup popup = GUIManager.Instance.GetPopupRoot<Resize_Ok_Popup>();
        if (popup != null)
        {
            popup.gameObject.SetActive(false);
            GUIshop guiShop = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIshop>();
            if (guiShop != null)
            {
                // The callback runs when the effect ends, so the receipt appears only afterwards:
                // the hidden popup is closed and a new one with the same text is shown.
                guiShop.ShowGoldenEggEffect(productID, delegate ()
                {
                    PopupManager.ClosePopupEx(popup._PopupInfo, popup.gameObject, true);
                    PopupManager.ShowPopupEx(new PopupInfo()
                    {
                        popupType = PopupManager.POPUPTYPE.OK,
                        message = msg
                    });
                });
            }
        }
    }
}
