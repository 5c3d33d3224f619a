/*
 * Decides and holds the win or loss of one round. Tutorial races force a fixed outcome. Otherwise
 * the first decided result is cached and reused, and that result comes from comparing the mileage
 * of player sides 0 and 1.
 */
using UnityEngine;

public class cRoundAchievement
{
    // 達成結果
    public enum	Result
    {
        None = -1,
        Lose,
        Win,
    };

    // 達成結果
    private Result	mResult = Result.None;

    // コンストラクタ.
    public cRoundAchievement()
    {
    }

    // 条件をチェックする.
    // 戻り値：条件をクリアしたかどうか.
    public bool CheckCondition(	int side, float length )
    {
        cRaceDoll player = cPlayerManager.GetManager().GetPlayer(side);
        // Reaching exactly length counts as cleared, so a mileage of 500 against a length of 500
        // returns true.
        if (player.GetMileage() < length) {
            return false;
        }

        return true;
    }

    public Result	Decide()
    {
        if (SingletonBehaviour<cTutorial>.Instance.IsFirstRace())
        {
            mResult = Result.Lose;
            return Result.Lose;
        }

        if (SingletonBehaviour<cTutorial>.Instance.IsSecondRace())
        {
            mResult = Result.Win;
            return Result.Win;
        }

        if (SingletonBehaviour<cTutorial>.Instance.IsSecondRace() ||
            SingletonBehaviour<cTutorial>.Instance.IsThirdRace())
        {
            mResult = Result.Win;
            return Result.Win;
        }

        // Once decided, the result stays until Set changes it, so later mileage changes do not
        // flip it.
        if ( mResult != Result.None ) {
            return mResult;
        }

        cRaceDoll myPlayer = cPlayerManager.GetManager().GetPlayer(0);
        cRaceDoll enemyPlayer = cPlayerManager.GetManager().GetPlayer(1);
        // Ties go to side 0, so equal mileages give Win.
        if (myPlayer.GetMileage() >= enemyPlayer.GetMileage()) {
            mResult = Result.Win;
        }
        else {
            mResult = Result.Lose;
        }
        
        return mResult;
    }

    public Result	Get()
    {
        return mResult;
    }

    public void		Set( Result result )
    {
        mResult = result;
    }
}
