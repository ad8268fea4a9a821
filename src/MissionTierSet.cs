/*
 * Holds three score thresholds and maps a value to tier 0 through 3.
 */
using Extensions.System.Numeric;

public class MissionTierSet
{
  private int firstTier;

  private int secondTier;

  private int thirdTier;

  public MissionTierSet()
  {
    this.firstTier = 0;
    this.secondTier = 0;
    this.thirdTier = 0;
  }

  /// <summary>
  /// Extra elements are ignored, and a null array or missing elements leave zeros. These
  /// assignments skip the 0..5000 clamp that the setters apply.
  /// </summary>
  public MissionTierSet(params int[] tierList)
  {
    if (tierList != null)
    {
      if (tierList.Length >= 1)
      {
        this.firstTier = tierList[0];
      }

      if (tierList.Length >= 2)
      {
        this.secondTier = tierList[1];
      }

      if (tierList.Length >= 3)
      {
        this.thirdTier = tierList[2];
      }
    }
  }

  public int FirstTier
  {
    get { return this.firstTier; }
    set { this.firstTier = value.ClampTo(0, 5000); }
  }

  public int SecondTier
  {
    get { return this.secondTier; }
    set { this.secondTier = value.ClampTo(0, 5000); }
  }

  public int ThirdTier
  {
    get { return this.thirdTier; }
    set { this.thirdTier = value.ClampTo(0, 5000); }
  }

  public int GetTierForValue(int value)
  {
    // Tiers are checked from the highest down, so the thresholds must ascend. With tiers 100, 200
    // and 300, a value of 250 gives 2; with the all-zero defaults, any non-negative value gives 3.
    if (value >= this.thirdTier)
    {
      return 3;
    }

    if (value >= this.secondTier)
    {
      return 2;
    }

    if (value >= this.firstTier)
    {
      return 1;
    }

    return 0;
  }
}
