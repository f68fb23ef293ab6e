/// <summary>
/// 슬링샷(주사위 굴리기 버튼) 상태 (UISlingShotButton)
/// </summary>
public enum SLINGSHOT_STATE
{
	SLINGSHOT_INIT,
	SLINGSHOT_FREE,
	SLINGSHOT_PULL_LEVEL1,
	SLINGSHOT_PULL_LEVEL2,
	SLINGSHOT_FIRE,
}
