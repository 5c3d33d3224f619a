/*
 * Groups the rewards of one round into experience, crystal, game-point and rating-point parts, all
 * created by the constructor. cExpBonus offers calculators whose results the caller stores in its
 * properties. The GetTotalBonus methods sum the stored values and log them.
 */
using UnityEngine;

public class cRoundBonus
{
    public cExpBonus mExpBonus;
    public cCrystalBonus mCrystalBonus;
    public cGamePoint mGamePoint;
    public cRatingPoint mRatingPoint;

    public cRoundBonus()
    {
        mExpBonus = new cExpBonus();
        mCrystalBonus = new cCrystalBonus();
        mGamePoint = new cGamePoint();
        mRatingPoint = new cRatingPoint();
    }

    public class cExpBonus
    {
        public cExpBonus() {}

        public int RoundBonus { get; set; }
        public int LeadBonus { get; set; }
        //ダッシュボーナス
        public int StartBonus { get; set; }
        public int TotalBonus { get; set; }

        /// <summary>
        /// A win gives the full base and anything else gives 5 percent, rounded by
        /// Mathf.RoundToInt, which takes the even integer on halves. A base of 100 gives 100 on a
        /// win or 5 otherwise; a base of 50 on a loss gives 2.5, rounded to 2.
        /// </summary>
        public int CalcRoundBonus(cRoundAchievement.Result result, int roundBaseExp)
        {
            float bonus = 0;
            if (result.Equals(cRoundAchievement.Result.Win))
            {
                bonus = roundBaseExp;
            }
            else
            {
                bonus = roundBaseExp * 0.05f;
            }
            return Mathf.RoundToInt(bonus);
        }

        public int CalcLeadBonus(cRoundAchievement.Result result, float myLength, float oppLength)
        {
            float bonus = 0;
            if (result.Equals(cRoundAchievement.Result.Win))
            {
                // Only a win pays, at 20 per unit of lead: 150.3 against 120 gives 30.3 times 20,
                // which is 606. A smaller own length would give a negative value.
                bonus = (myLength - oppLength) * 20;
            }
            return Mathf.RoundToInt(bonus);
        }

        public int	CalcStartBonus(cRoundAchievement.Result result, int roundBaseExp, int timing)
        {
            float[]	TimingStart = {
                0.00f,	//0, MISS
                0.01f,	//1, F
                0.02f,	//2, S
                0.03f,	//3, P
            };

            float bonus = 0;
            if (result.Equals(cRoundAchievement.Result.Win))
            {
                // Out-of-range timing is clamped, so 7 uses index 3; with a base of 200 that gives
                // 200 times 0.03, which is 6.
                timing = Mathf.Clamp(timing, 0, TimingStart.Length - 1);
                bonus = (roundBaseExp * TimingStart[timing]);
            }
            return Mathf.RoundToInt(bonus);

        }

        public int GetTotalBonus()
        {
            Debug.Log("RoundBonus:" + RoundBonus);
            Debug.Log("LeadBonus:" + LeadBonus);
            Debug.Log("StartBonus:" + StartBonus);
            // The TotalBonus property is not written here; the sum is only returned.
            int bonus = RoundBonus + LeadBonus + StartBonus;
            Debug.Log("TotalBonus:" + bonus);
            return bonus;
        }

    }

    public class cCrystalBonus
    {
        public cCrystalBonus() { }

        public int RoundBonus { get; set; }
        public int CuteBonus { get; set; }

        public int GetTotalBonus()
        {
            Debug.Log("RoundBonus:" + RoundBonus);
            Debug.Log("CuteBonus:" + CuteBonus);
            // Only RoundBonus goes into the total; CuteBonus is logged but not added.
            int bonus = RoundBonus;
            Debug.Log("TotalBonus:" + bonus);
            return bonus;
        }
    }

    public class cGamePoint
    {
        public cGamePoint() {}
        public int GamePoint { get; set; }
    }

    public class cRatingPoint
    {
        public cRatingPoint() {}
        public int RatingPoint { get; set; }
    }
}
