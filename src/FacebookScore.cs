/*
 * A leaderboard score kept in 64 bits. SetBytes/GetBytes write and read a field of bitCount bits
 * starting at firstBit (sceneManager packs matches, goals and points this way), while ScoreValue
 * is the low 32 bits, the value the social service stores.
 */
using System;

public class FacebookScore
{
    private ulong value;

    public FacebookScore()
    {
    }

    public FacebookScore(uint scoreValue)
    {
        value = scoreValue;
    }

    public uint ScoreValue
    {
        get
        {
            return (uint)(value & 0xFFFFFFFFUL);
        }
        set
        {
            this.value = (this.value & 0xFFFFFFFF00000000UL) | value;
        }
    }

    public void SetBytes(int firstBit, int bitCount, int bits)
    {
        ulong mask = Mask(firstBit, bitCount);
        value = (value & ~(mask << firstBit)) | (((ulong)(long)bits & mask) << firstBit);
    }

    public uint GetBytes(int firstBit, int bitCount)
    {
        return (uint)((value >> firstBit) & Mask(firstBit, bitCount));
    }

    private static ulong Mask(int firstBit, int bitCount)
    {
        if (firstBit < 0 || bitCount < 0 || firstBit + bitCount > 64)
        {
            throw new ArgumentOutOfRangeException("bitCount", "The bits must lie within 0 to 63");
        }
        return bitCount == 64 ? ulong.MaxValue : (1UL << bitCount) - 1;
    }
}
