using System;

/// <summary>
/// Strings start as String.Empty rather than null after construction.
/// </summary>
public class ITEM_DICE_DUST
{
    public int itemInfoID;          //[ 0] - 먼지 주사위의 인포 아이디
    public int resell_ItemType;     //[ 1] - 판매 시 증정될 리소스의 타입
    public long resell_value;       //[ 2] - 판매 시 증정될 리소스의 양
    public string nameIndex;        //[ 3] - 아이템 이름 인덱스 값  
    public string descIndex;        //[ 4] - 아이템 설명 인덱스 값      
    public string prefabName;       //[ 5] - 해당 프리팹 명     
    public int displayOrder;        //[ 6] - 표시 순서
    public string mail_DisplayResource; //[ 7] - 우편함 표시에 사용되는 아이콘 리소스
    public string mail_NameStringIndex; //[ 8] - 우편함에 표시된 아이템 명사
    public string nameStringIndex;  //[ 9] - 스트링테이블의 명사
    public bool isVisible;          //[10] - 뽑기 가능 여부

    public ITEM_DICE_DUST()
	{
        itemInfoID      = 0;
        resell_ItemType = 0;
        resell_value    = 0;
        nameIndex       = String.Empty;
        descIndex       = String.Empty;
        prefabName      = String.Empty;
        displayOrder    = 0;
        mail_DisplayResource = String.Empty;
        mail_NameStringIndex = String.Empty;
        nameStringIndex = String.Empty;
        // Defaults to true, so dust can be drawn unless its data turns this off.
        isVisible       = true;
	}
};

public class ITEM_DICE_DUST_TICKET
{
    public int itemInfoID;          //[ 0] - 아이템의 인포 ID
    public int grade;               //[ 1] - 등급
    /// <summary>
    /// Two separate chances: one for which dust appears, one for its value.
    /// </summary>
    public int probability_dust;    //[ 2] - 뽑기 시 나타나는 먼지 주사위의 등장 확률
    public int probability_value;   //[ 3] - 뽑기 시 나타나는 먼지 주사위의 수치 결정 확률 값
    public string mail_DisplayResource; //[ 4] - 우편함 표시에 사용되는 아이콘 리소스
    public string mail_NameStringIndex; //[ 5] - 우편함에 표시된 아이템 명사
    public string nameStringIndex;  //[ 6] - 스트링 테이블의 인덱스

    public ITEM_DICE_DUST_TICKET()
	{
        itemInfoID      = 0;
        grade           = 0;
        probability_dust= 0;
        probability_value= 0;
        mail_DisplayResource = String.Empty;
        mail_NameStringIndex = String.Empty;
        nameStringIndex = String.Empty;
	}
};

public class DICE_DUST_VALUE_PROBABILITY
{
    public int value;               //[ 0] - 수치
    public int rate;                //[ 1] - 확률

    public DICE_DUST_VALUE_PROBABILITY()
	{
        value           = 0;
        rate            = 0;        
	}
};
