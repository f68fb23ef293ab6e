/// <summary>
/// Holds four long game result totals and has no byte encoding.
/// </summary>
public class GAME_RESULT
{
    public long win;
    public long lose;
    public long rankPoint;
    public long gameMoney;
}
