public class SHOP_INFO
{
	public int productID;           //[ 0] - 판매 상품 인포 아이디
	public int saleType;            //[ 1] - 판매 타입( 0 == 인게임(그냥 사라는 겁니다.), 1 == 스토어에서 연결될 아이디, 2 == 광고 아이템, 3 == 이벤트 상태 아이템, 4 == 하루 한번 구입 가능한 아이템, 5 == 조각팩, 6 == 주사위 패키지, 7 == 합성 점수 패키지)
	public Define.RIBBON_TYPE ribbonType;   //[ 2] - 삽입될 리본 에셋 타입( 0 == None, 1 == New, 2 == Hot, 3 == Sale )
	public int canPresent;          //[ 3] - 선물을 할 수 있는지 없는지( 0 : 일반 아이템 / 1 : 이벤트 아이템 )
    public int limitLevel;          //[ 4] - 구입 레벨 제한
    public int limitVIPGrade;       //[ 5] - 구입 VIP 레벨 제한
	public int sell_ItemType;       //[ 6] - 아이템 인포 타입
	public long sell_value;         //[ 7] - 판매 가격
	public int sell_ItemType2;       //[ 8] - 보조 아이템 인포
	public long sell_value2;         //[ 9] - 보조 판매 가격
    public long mileage_value;       //[10] - 마일리지 판매 가격
    /// <summary>
    /// Column numbers in these comments continue at 16, not 11.
    /// </summary>
    public REWARD_ITEM_INFO rewardItemInfo;   //[16] - 패키지일 경우 한묶음으로 들어있을 아이템 정보
    public REWARD_ITEM_INFO bonusItemInfo;     //[17] - 추가 보너스 아이템 정보
    public int displayOrder;        //[18] - 표시 순서
    public int displayBonus;        //[19] - 추가 보너스 표시 bool
    public string nameIndex;        //[20] - 상품 이름 인덱스
    public string itemDescIndex;    //[21] - 상품 설명 인덱스
    public string displayResource;  //[22] - 표시 이미지 경로(sprite)
    public int gradualGroupNo;      //[23] - 누적 구입 Group번호
    public Define.CLASS_TYPE limitClass;    //[24] - 특정 클래스에서만 판매하는 상품인지 ( -1: 제약 없음 )

	/// <summary>
	/// ribbonType and limitVIPGrade are not set here; they keep the enum's zero value and 0.
	/// </summary>
	public SHOP_INFO()
	{
		productID           = 0 ;		
		saleType            = 0 ;          
        canPresent          = 0 ;
        limitLevel          = 0 ;
		sell_ItemType       = 0 ;		
		sell_value          = 0 ;         
		sell_ItemType2      = 0 ;		
		sell_value2         = 0 ;
        mileage_value       = 0 ;
        // Both reward infos are created so neither is null right after construction.
        rewardItemInfo      = new REWARD_ITEM_INFO();		
        bonusItemInfo       = new REWARD_ITEM_INFO();		
        displayOrder        = 0 ;
        displayBonus   		= 0 ;	
        nameIndex           = string.Empty;
        itemDescIndex       = string.Empty;
        displayResource     = string.Empty;
        gradualGroupNo      = 0;
        // The field comment uses -1 for no restriction; whether START matches that is set in
        // Define.
        limitClass          = Define.CLASS_TYPE.START;
	}
};
