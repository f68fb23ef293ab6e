/// <summary>
/// Holds one row of class settings, with the bracketed number on each field marking its index;
/// bettingPrice takes indices 14 and 15. The constructor sets most fields to zero or false. It does
/// not set free and buyoutBonusOrderNum, so they keep the language defaults of false and 0.
/// </summary>
public class CLASS_GRADE_INFO
{
    public int     maxUserCount             ; //[0]  최대수
    public int     grade                    ; //[1]  등급
    public int     group                    ; //[2]  탭 번호
    public bool    team                     ; //[3]  팀전
    public bool    single                   ; //[4]  단판
    public bool    fake                     ; //[5]  치터모드
    public bool    free                     ; //[6]  무료
    public int     multipleValue            ; //[7]  배수값
    public int     buyoutBonusOrderNum      ; //[8]  구출한계
    /// <summary>
    /// An unfilled row has both entry bounds, limitJoyMin and limitJoyMax, at 0.
    /// </summary>
    public long    limitJoyMin              ; //[9]  입장최소 보유 조이
    public long    limitJoyMax              ; //[10]  입장최대 보유 조이
    public long    startJoy                 ; //[11]  게임 시작시 보유 조이

    public long    gainJoyMax               ; //[12]  최대 이득
    public long    lossJoyMax               ; //[13]  최대 손해
    /// <summary>
    /// The array has a fixed length of 2, and the constructor loop writes only indices 0 and 1.
    /// </summary>
    public int[]   bettingPrice = new int[2]; //[14~15]  베팅 가격
    public int     joyShield                ; //[16]  보유 조이 쉴드

    public CLASS_GRADE_INFO()
    {
        maxUserCount        = 0 ;   
        grade               = 0 ;   
        group               = 0 ;   
        team                = false ;   
        single              = false;   
        fake                = false ;   
        multipleValue       = 0 ;   
        limitJoyMin         = 0 ;   
        limitJoyMax         = 0 ;   
        startJoy            = 0 ;   
        gainJoyMax          = 0 ;   
        lossJoyMax          = 0 ;   
        for( int i = 0; i < 2; ++i )
        {
            bettingPrice[i] = 0;
        }
        joyShield           = 0 ;      
    }
}
