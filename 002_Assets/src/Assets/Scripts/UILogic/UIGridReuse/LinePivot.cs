/// <summary>
/// 줄 이동 기준 (UISkillGridReuse.MoveToLine: 그 줄을 위 / 아래에 맞춘다)
/// </summary>
public enum LINE_PIVOT
{
	TOP,
	BOTTOM,
}
