/*
 * Pauses and resumes a GameObject's dominant legacy Animation state by setting its speed to 0 or
 * 1. AnimationNameIsPlaying picks, among enabled states whose name contains "mot", the one with
 * the highest blend weight. Pause and Resume act only on that state and do nothing if the object,
 * its Animation or such a state is missing.
 */
using UnityEngine;

public class cAnimationUtl {

    public cAnimationUtl()
    {
    }

    public static string AnimationNameIsPlaying( GameObject animObj)
    {
        // オブジェクトなし
        if (animObj == null)
        {
            return null;
        }

        // アニメーションなし
        if (animObj.animation == null)
        {
            return null;
        }

            // ブレンドウェイトが最大の名前を返却する
            float max = -1.0f;
            string maxName = null;
            foreach (AnimationState animState in animObj.animation)
            {
                // The strict comparison keeps the first state found when weights tie.
                if (animState.enabled  &&  animState.weight > max  && animState.name.IndexOf("mot") != -1 )
                {
                    maxName = animState.name;
                    max  = animState.weight;
                }
            }
            return maxName;
    }

    public static   void Pause(GameObject target)
    {
        if ( target == null)
        {
            return ;
        }
        if ( target.animation == null )
        {
            return ;
        }

        string name = AnimationNameIsPlaying ( target ) ;
        if (name == null)
        {
            return ;
        }
        target.animation[ name ].speed = 0 ;

    }

    public static   void Resume(GameObject target)
    {
        if ( target == null)
        {
            return ;
        }
        if ( target.animation == null )
        {
            return ;
        }

        string name = AnimationNameIsPlaying ( target ) ;
        if (name == null)
        {
            return ;
        }
        // Resume sets normal speed rather than whatever speed the state had before Pause.
        target.animation[ name ].speed = 1.0f ;

    }

}
