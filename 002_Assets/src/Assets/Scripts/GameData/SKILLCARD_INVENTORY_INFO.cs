/// <summary>
/// One row per inventory level, giving the slot count and purchase price for that level.
/// </summary>
public class SKILLCARD_INVENTORY_INFO
{
    public int level;           //[0] - skillcardInventory레벨    
    public int inventorySize;   //[1] - 레벨에 따른 인벤토리 크기
    public int buyItemType;     //[2] - Sell Mileage타입
    public int buyiteminfoID;   //[3] - ITEM_SKILLCARD의 ID
    public long buyiteminfoValue;//[4] - 구매가격(판매가격)

    public SKILLCARD_INVENTORY_INFO()
    {
        level           = 0;
        inventorySize   = 0;
        buyItemType     = 0;
        buyiteminfoID   = 0;
        buyiteminfoValue= 0;
    }
};
