/// <summary>
/// Holds one toll-increase setting by index: a start turn, a start value and an added value, all
/// set to 0 by the constructor.
/// </summary>
public class TOLL_INCREASE_CLASS_VALUE
{
    public int index;
    public int tollIncreaseStartTurn;
    public int tollIncreaseStartValue;
    public int tollIncreaseAddValue;

    public TOLL_INCREASE_CLASS_VALUE()
	{
        index                   = 0;
        tollIncreaseStartTurn   = 0;
        tollIncreaseStartValue  = 0;
        tollIncreaseAddValue    = 0;
	}
};
