/// <summary>
/// 보드 칸 (이 클라이언트는 칸 효과 구분만 쓴다: 이동 패킷의 causeType)
/// </summary>
public partial class Tile
{
	public enum TileEffect
	{
		TRIP_WORD,
		ON_VIOLENCE,
		ON_VISIT_KONG_ISLAND,
		ON_VISIT_TRAVEL,
	}
}
