/*
 * Decodes a player game record of 73 bytes, read in declaration order, and can hand out a copy of
 * it. No padding sits between fields, so the single bool byte leaves every later field at an odd
 * distance from startOffset.
 */
using System;

public class USER_GAME_RECORD
{
    public long maxRankPoint;
    public long totalWin;
    public long totalLose;
    public int lastType;
    public int lastWin;
    public long lastJoyValue;
    public bool lastChallengeWinningStreak;
    public long winningStreaksDailyTime;
    public int winningStreaksDailyCount;
    public int winningStreaksDailyLosingCount;
    public long winningStreaksWeeklyTime;
    public int winningStreaksWeeklyBestCount;
    public int winningStreaksBestCount;

    /// <summary>
    /// Returns startOffset plus 73; a shorter buffer throws partway through, and the fields read
    /// before that point are already overwritten.
    /// </summary>
    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;

        maxRankPoint = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        totalWin = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        totalLose = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        lastType = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        lastWin = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        lastJoyValue = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        // One byte: any nonzero value reads as true, and the offset moves by sizeof(bool), which
        // is 1.
        lastChallengeWinningStreak = BitConverter.ToBoolean(buffer, offset);
        offset += sizeof(bool);

        winningStreaksDailyTime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        winningStreaksDailyCount = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        winningStreaksDailyLosingCount = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        winningStreaksWeeklyTime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        winningStreaksWeeklyBestCount = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        winningStreaksBestCount = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        return offset;
    }

    /// <summary>
    /// MemberwiseClone copies every field, and all fields here are value types, so the copy shares
    /// no state with the original.
    /// </summary>
    public USER_GAME_RECORD ShallowCopy()
    {
        return (USER_GAME_RECORD)this.MemberwiseClone();
    }
}
