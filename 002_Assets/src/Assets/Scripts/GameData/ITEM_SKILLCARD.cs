using System.Collections.Generic;
using System;

public class ITEM_SKILLCARD
{
	public int     id ;			// 아이디
	public int     type ;	// 타입 
	public int     level ;		// 등급
    public int     isUnique;     // 파티에서 1개 이상 장착이 불가능하면 1. 가능하면 0
    public int equip_flag;
	public string  nameStrID;		//이름
	public string  descStrID;		//설명
	public string  spriteName;		//카드 이미지 이름
    public string customFrame;    // 카드 프레임 이미지
    public long        eventEndTime;     // 스킬카드 이벤트 종료 시간
    public string  eventStrID;       // 스킬카드 이벤트 스트링
    public string  eventSticker;     // 스킬카드 뽑기, 확인창에서의 이벤트 스티커 문구

	/// <summary>
	/// Lists are created with the object, so they are empty, not null, before data fills them.
	/// </summary>
	public List<SKILL_SCRIPT> scriptList = new List<SKILL_SCRIPT>();	//스킬 스크립트
	public List<SKILL_USE_RESTRICTION> useRestrictionList = new List<SKILL_USE_RESTRICTION>();	//스킬 사용 제한
	public List<SKILL_SCRIPT> eventScriptList = new List<SKILL_SCRIPT>();	//스킬 스크립트
	public List<SKILL_SCRIPT> eventBuffList = new List<SKILL_SCRIPT>();	//스킬 버프
	public string   mail_NameStringIndex;	//우편함에 표시된 아이템 명사

	public int display_grade;		// 표시용 등급
	public string  mail_DisplayResource;	//우편함 표시에 사용되는 아이콘 리소스
	public string  gachabox_displayResource;	//	뽑기 상자 연출에서 사용.

	/// <summary>
	/// isUnique, eventEndTime and display_grade stay 0; customFrame, the event strings and the mail
	/// and gacha strings stay null.
	/// </summary>
	public ITEM_SKILLCARD()
	{
		id 				= 0 ;					
		type 			= 0 ;					
		level 			= 0 ;	
        // Defaults to 1, unlike the other numeric fields.
        equip_flag      = 1 ;
        nameStrID       = String.Empty;      
        descStrID       = String.Empty;      
        spriteName      = String.Empty;      
	}
};

public class SKILL_SCRIPT 
{							
	public string name; // 스크립트 명						
	/// <summary>
	/// Has no initializer, so it stays null until set.
	/// </summary>
	public string[] args;  // 스크립트 인수				
}

public class SKILL_USE_RESTRICTION 
{							
	public SKILL_USE_RESTRICTIONS_TYPE type; // 제한조건 스크립트 타입						
	public int value;  // 제한조건 value				
}
