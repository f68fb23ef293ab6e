/*
 * Copies the public FillAmount into the sibling UISprite's fill every frame, and does nothing when
 * there is no UISprite.
 */
using UnityEngine;

public class spriteFillAmountControl : MonoBehaviour
{
    UISprite uiSprite;
    public float FillAmount = 1.0f;
    
    void Awake()
    {
        uiSprite = GetComponent<UISprite>();
    }

    // Update is called once per frame
    void Update()
    {
        if (uiSprite == null)
            return;

        uiSprite.fillAmount = FillAmount;
    }
}
