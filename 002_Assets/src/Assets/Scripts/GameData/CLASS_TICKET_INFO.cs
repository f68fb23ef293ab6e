using System.Collections.Generic;

public class CLASS_TICKET_INFO
{
	public int gem1_product_ID;			//[0]   클래스 해금을 위한 ID(1젬)
	public int gem5_product_ID;			//[1]   클래스 해금을 위한 ID(5젬)
	public int gold1_product_ID;			//[2]   클래스 해금을 위한 ID(1골드)
	public int gold5_product_ID;			//[3]   클래스 해금을 위한 ID(5골드)
	public int piece1_product_ID;			//[4]   클래스 해금을 위한 ID(1조각)
	public int piece2_product_ID;			//[5]   클래스 해금을 위한 ID(2조각)
	public int piece3_product_ID;			//[6]   클래스 해금을 위한 ID(3조각)
	public int piece4_product_ID;			//[7]   클래스 해금을 위한 ID(4조각)
	public int piece5_product_ID;			//[8]   클래스 해금을 위한 ID(5조각)
    public int mileage_product_ID;          //[9]   클래스 해금을 위한 ID(마일리지)
	public int highest_package_class;		//[10]  해금 가능한 제일 높은 클래스(-1: 검색 필요) 
	public List<int> skillcard_id_List;		//[11]  해당 클래스에 부여되는 스킬카드      

	public CLASS_TICKET_INFO()
	{
		gem1_product_ID 		= 0 ;
		gem5_product_ID 		= 0 ;		
		gold1_product_ID		= 0 ;		
		gold5_product_ID 		= 0 ;		
		piece1_product_ID 		= 0 ;		
		piece2_product_ID 		= 0 ;		
		piece3_product_ID 		= 0 ;		
		piece4_product_ID 		= 0 ;		
		piece5_product_ID 		= 0 ;		
        mileage_product_ID      = 0 ;
		// Starts at -1, not 0, so an unset row reads as still needing a lookup.
		highest_package_class 	= -1 ;		
        // Created empty so the list is never null right after construction.
        skillcard_id_List       = new List<int>();
	}
};
