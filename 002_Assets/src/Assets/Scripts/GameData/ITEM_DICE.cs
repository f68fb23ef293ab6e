using System;

/// <summary>
/// Dice definition row; the index fields point into the separate ability, reward and effect tables
/// named in their comments.
/// </summary>
public class ITEM_DICE
{
    public int itemInfoID;          //[ 0] - 주사위의 인포 아이디
    public int displayOrder;        //[ 1] - 보여지는 주사위의 순서
    public int abilityIndex;        //[ 2] - 해당 주사위의 어빌리티를 담고 있는 인덱스 ability_dice_info
    public int rewardIndex;         //[ 3] - 해당 주사위의 리워드 아이템을 담고 있는 인덱스 reward_dice_info
    public int rewardUnlockGrade;   //[ 4] - 리워드 아이템이 해금되는 VIP 레벨
    public int rewardChargeTime;    //[ 5] - 리워드 아이템이 재충전되는 시간( 단위는 '턴' )
    public int effectIndex;         //[ 6] - 해당 주사위의 이펙트를 담고 있는 인덱스 object_dice_magic_info
    public int effectIndex_enchant; //[ 7] - 해당 주사위 강화에 따른 이펙트를 담고 있는 인덱스 object_dice_enchant_magic_info
    public string nameIndex;        //[ 8] - 해당 주사위 이름
    public string explainIndex;     //[ 9] - 해당 주사위 설명
    public string prefabName;       //[10] - 해당 프리팹 명
    public string swingSoundName;   //[11] - 주사위 셔플시 날아가며 나는 소리의 명칭
    public string equipEffect;      //[12] - 주사위 장착시 착용되는 효과값(주사위별 효과에 따라 다름)
    public bool isVisible;          //[13] - 뽑기 가능 여부

    public ITEM_DICE()
	{
        itemInfoID      = 0;
        displayOrder    = 0;
        abilityIndex    = 0;
        rewardIndex     = 0;
        rewardUnlockGrade = 0;
        rewardChargeTime= 0;
        effectIndex     = 0;
        effectIndex_enchant = 0;
        nameIndex       = String.Empty;
        explainIndex    = String.Empty;
        prefabName      = String.Empty;
        swingSoundName  = String.Empty;
        equipEffect     = String.Empty;
        // Defaults to true, so a dice can be drawn unless its data turns this off.
        isVisible       = true;
	}
};

public class DICE_ABILITY_INFO
{
    public DICE_ABILITY[] abilityInfo;

    public DICE_ABILITY_INFO()
    {
        // Only the four-slot array is created; each DICE_ABILITY entry stays null until assigned.
        abilityInfo = new DICE_ABILITY[ 4 ];   
    }
};

public class DICE_REWARD_INFO
{
    public int rate;                        //[0] - 획득 확률
    public REWARD_ITEM_INFO rewardItemInfo;//[1] - 보상 아이템 정보(인포 아이디, 아이템 개수)
    public string displayResource;          //[2] - 표시 이미지 경로(sprite)

    public DICE_REWARD_INFO()
    {
        // Only rewardItemInfo is created; rate stays 0 and displayResource null until set.
        rewardItemInfo = new REWARD_ITEM_INFO();
    }
};

public class DICE_ABILITY
{
    public int abilityType;                 //[ 0] - 어빌리티 타입(주사위별 값에 따라 다름)
    public int[] abilityValue = new int[ 10 ];  //[ 1] - 어빌리티 값(주사위별 값에 따라 다름)

    public DICE_ABILITY()
	{
        abilityType     = 0;
        // The bound 10 must stay equal to the abilityValue array size.
        for( int i = 0; i < 10; ++i )
        {
            abilityValue[i] = 0;
        }
	}
};

public class DICE_ENCHANT_INFO
{
    public int itemInfoID;
    public int enchantValueMin;            
    public int enchantValueMax;            

    public DICE_ENCHANT_INFO()
	{
        itemInfoID      = 0;
        enchantValueMin = 0;
        enchantValueMax = 0;
	}
};

public class DICE_ENCHANT_GOLD
{
	public int itemInfoID;
    /// <summary>
    /// Ten prices per item, all 0 until filled, since the constructor sets nothing.
    /// </summary>
    public long[] sell_value = new long[ 10 ];

	public DICE_ENCHANT_GOLD()
	{
	}
};

public class DICE_ENCHANT_DICE_DUST
{
	public int itemInfoID;
	public int itemInfoID_Dust;
	/// <summary>
	/// Same ten-entry layout as DICE_ENCHANT_GOLD, with the dust item named separately.
	/// </summary>
	public long[] sell_value = new long[ 10 ];

	public DICE_ENCHANT_DICE_DUST()
	{
	}
};
