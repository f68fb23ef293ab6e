using System;

public class ITEM_SKILLCARD_TICKET
{
    public int itemInfoID;          //[ 0] - 아이템의 인포 ID
    public int grade;               //[ 1] - 등급
    public int probability_Grade;   //[ 2] - 뽑힐 확률
    public int useType;             //[ 3] - 아이템 사용 타입( 0 : 하루 무료 뽑기 가능(10고정되어있음), 1 : 하루 1회 최고 등급 뽑기 가능, 10 : 그 외)
    public string mail_DisplayResource; //[ 4] - 우편함 표시에 사용되는 아이콘 리소스
    public string mail_NameStringIndex; //[ 5] - 우편함에 표시된 아이템 명사
    public string nameStringIndex;  //[ 6] - 스트링 테이블의 인덱스
    public string gachabox_displayResource; //[ 7] - 뽑기 상자 연출에서 사용

    public ITEM_SKILLCARD_TICKET()
	{
        itemInfoID      = 0;
        grade           = 0;
        probability_Grade = 0;
        // Starting at 0 means the daily free draw type in the field comment.
        useType         = 0;
        mail_DisplayResource = String.Empty;
        mail_NameStringIndex = String.Empty;
        nameStringIndex = String.Empty;
        gachabox_displayResource = String.Empty;
	}
};
