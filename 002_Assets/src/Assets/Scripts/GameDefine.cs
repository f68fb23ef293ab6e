/// <summary>
/// 게임 상수 (IngameLoading, GUI3DDice).
/// </summary>
public class GameDefine
{
	/// 지난주 랭커 표시 수 (IngameLoading 의 mvp/1 ~ 3)
	public const int LAST_WEEK_RNAK_NUM = 3;

	/// 주사위 이펙트 배열(ITEM_DICE_EFFECT.tailEffectName 등, 6칸)의 칸
	public enum DICE_LENGTH
	{
		LENGTH_6 = 5,
	}
}
