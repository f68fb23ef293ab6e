public class VIP_INFO
{
	/// <summary>
	/// The first three default to -1, so an unfilled row differs from grade 0.
	/// </summary>
	public int     grade                   = -1   ;  //[0]   등급
	public long    limitVipExp             = -1   ;  //[1]   최소 포인트
	public int     freeChargeCount		   = -1   ;  //[2]   일일 무료 충전 횟수
	public int     goldQuntity			   = 0	  ;  //[3]   구출시 7배의 골드
	public int     skillcardMileageQuntity = 0    ;  //[4]   스킬카드 구매시 7배의 스킬마일리지
	public int	   skillcardDeckCount	   = 0	  ;  //[5]   스킬카드 덱 개수
	public int	   freeSkillticketCount	   = 0	  ;  //[6]   일일 무료 값싼 뽑기 권 개수
}
