/*
 * Fills a scroll view with mystery box item panels and plays their reveal as a chain: each box
 * drops in one after another, then each box opens one after another. Callbacks drive the chain.
 * Every panel's end-of-drop and end-of-open callbacks point back here, advance the shared index
 * mOpeningBoxIdx and start the next panel. EnabledSkipMisteryBoxAnimation is true while a sequence
 * runs, and IsEndAnimation returns its negation. SkipMisteryBoxAnimation stops the pending
 * coroutines and sets bSkipMisteryBoxAnimation so later open callbacks no longer advance the
 * chain, then opens every panel at once on the next frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cMisteryBoxScrollView : cScrollInfoView
{
    /// <summary>
    /// Set true when playback starts; set false when there is no first panel, when the last open
    /// ends, or when a skip finishes.
    /// </summary>
    private bool EnabledSkipMisteryBoxAnimation = false;
    private bool bSkipMisteryBoxAnimation = false;

    public void SetMisteryBoxItemList(cMisteryBoxList boxList, eRoundDropType dropType = eRoundDropType.RoundDrop)
    {
        cInfoViewPanelCreator creator = cInfoViewPanelCreator.GetCreator();

        List<cMisteryBoxInfo> boxlist = boxList.GetBoxList(dropType);
        // A null or empty list leaves the view as it is and skips InitScrollViewPosion.
        if (boxlist == null ||boxlist.Count <= 0)
        {
            return;
        }

        foreach (cMisteryBoxInfo boxInfo in boxlist)
        {
            // Boxes without ItemInfo get no panel, so a scroll index need not match the box list
            // index.
            if (boxInfo.ItemInfo == null)
            {
                continue;
            }

            GameObject panelObj = creator.CreateItemPanel(boxInfo.ItemInfo);
            if (panelObj != null)
            {
                cItemInfoView infoView = panelObj.GetComponent<cItemInfoView>();
                if (infoView != null)
                {
                    infoView.EndDropAnimationCallback = EndMisteryBoxDropAnimation;
                    infoView.EndOpenAnimationCallback = EndMisteryBoxOpenAnimation;
                    infoView.BoxType = boxInfo.GetBoxType();
                    infoView.View(false);
                }

                Transform miteryIconTransform = panelObj.transform.FindChild("Sprite(cmn_ico30)");
                if (miteryIconTransform != null)
                {
                    boxInfo.SetMisteryBoxIcon(miteryIconTransform.gameObject);
                }
                // Panels are added in list order, and that order is the drop and open order.
                this.AddScrollObject(panelObj, true);
            }
        }

        InitScrollViewPosion();
    }

    /// <summary>
    /// Stays -1 until playback starts. It then holds the scroll index of the panel being animated
    /// and is shared by the drop, open and skip paths.
    /// </summary>
    private int mOpeningBoxIdx = -1;
    public void PlayMisteryBoxDropAnimation()
    {
        Debug.Log("PlayMisteryBoxDropAnimation");

        mOpeningBoxIdx = 0;
        EnabledSkipMisteryBoxAnimation = true;
        // The coroutine is started by name so that SkipMisteryBoxAnimation can stop it by the same
        // name; the delay here is 0.5 seconds.
        StartCoroutine("co_PlayMisteryBoxDropAnimation", 0.5f);
    }

    public void PlayMisteryBoxDropAnimation(float delay)
    {
        Debug.Log("PlayMisteryBoxDropAnimation");

        mOpeningBoxIdx = 0;
        EnabledSkipMisteryBoxAnimation = true;
        StartCoroutine("co_PlayMisteryBoxDropAnimation", delay);
    }

    private IEnumerator co_PlayMisteryBoxDropAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);

        // A false result means there is no first box or view, so the chain stops and
        // IsEndAnimation becomes true.
        if (!PlayMisteryBoxDropAnimation(mOpeningBoxIdx))
        {
            // 演出不要。
            EnabledSkipMisteryBoxAnimation = false;
        }
    }

    private bool PlayMisteryBoxDropAnimation(int idx)
    {
        Debug.Log("PlayMisteryBoxDropAnimation[{0}]", idx);

        GameObject panelObj = GetScrollObject(idx);
        if (panelObj == null)
        {
            return false;
        }

        // The panel is activated before its animation starts.
        panelObj.SetActive(true);

        cItemInfoView infoView = panelObj.GetComponent<cItemInfoView>();
        if (infoView == null)
        {
            return false;
        }

        // Completion returns through EndDropAnimationCallback to EndMisteryBoxDropAnimation, which
        // moves to the next panel.
        infoView.StartDropAnimation();

        return true;
    }

    private void EndMisteryBoxDropAnimation()
    {
        Debug.Log("EndMisteryBoxDropAnimation");

        int number = this.GetScrollObjectCount();
        // The pre-increment moves to the next panel. With 3 panels, the end of drop 0 gives 1 < 3
        // and plays panel 1; the end of drop 2 gives 3, which is not less than 3, so the open
        // phase begins.
        if (++mOpeningBoxIdx < number)
        {
            PlayMisteryBoxDropAnimation(mOpeningBoxIdx);
        }
        else
        {
            PlayMisteryBoxOpenAnimation();
        }
    }

    private void PlayMisteryBoxOpenAnimation()
    {
        Debug.Log("PlayMisteryBoxOpenAnimation");

        // The index is reset so the open phase starts from the first panel again.
        mOpeningBoxIdx = 0;
        StartCoroutine("co_PlayMisteryBoxOpenAnimation", 0.0f);
    }

    private IEnumerator co_PlayMisteryBoxOpenAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);

        if( ! PlayMisteryBoxOpenAnimation(mOpeningBoxIdx)){
            // 演出不要。
        }
    }

    private bool PlayMisteryBoxOpenAnimation(int idx)
    {
        Debug.Log("PlayMisteryBoxOpenAnimation[{0}]", idx);

        GameObject panelObj = GetScrollObject(idx);
        if (panelObj == null)
        {
            return false;
        }

        panelObj.SetActive(true);

        cItemInfoView infoView = panelObj.GetComponent<cItemInfoView>();
        if (infoView == null)
        {
            return false;
        }

        infoView.StartOpenAnimation(true);

        return true;
    }

    private void EndMisteryBoxOpenAnimation()
    {
        UIScrollView scroll = this.gameObject.GetComponent<UIScrollView>();
        if (scroll != null)
        {
            // Scrollbars are refreshed after every open, including during a skip, before the skip
            // check.
            scroll.UpdateScrollbars(true);
        }
        if (bSkipMisteryBoxAnimation)
        {
            // After a skip, _skip has already opened every panel, so open callbacks stop advancing
            // the chain here.
            return;
        }
        Debug.Log("EndMisteryBoxOpenAnimation");

        int number = this.GetScrollObjectCount();
        if (++mOpeningBoxIdx < number)
        {
            PlayMisteryBoxOpenAnimation(mOpeningBoxIdx);
        }
        else
        {
            // The last panel has opened, so the sequence counts as finished.
            EnabledSkipMisteryBoxAnimation = false;
        }
    }

    public void SkipMisteryBoxAnimation()
    {
        bSkipMisteryBoxAnimation = true;
        // These names must match the strings used in StartCoroutine for the stop to take effect.
        StopCoroutine("co_PlayMisteryBoxDropAnimation");
        StopCoroutine("co_PlayMisteryBoxOpenAnimation");
        
        StartCoroutine(_skip());
    }

    private IEnumerator _skip()
    {
        // Waits one frame, then opens all panels in order.
        yield return null;
        mOpeningBoxIdx = 0;
        int boxNum = GetScrollObjectCount();
        while (mOpeningBoxIdx < boxNum)
        {
            GameObject panelObj = GetScrollObject(mOpeningBoxIdx);
            if (panelObj != null)
            {
                panelObj.SetActive(true);

                cItemInfoView view = panelObj.GetComponent<cItemInfoView>();
                if (view != null)
                {
                    // Every panel is activated and opened whatever its earlier state, with false
                    // passed where the chained path passes true.
                    view.StartOpenAnimation(false);
                }
            }

            mOpeningBoxIdx++;
        }
        EnabledSkipMisteryBoxAnimation = false;
    }

    public bool IsEndAnimation()
    {
        return !EnabledSkipMisteryBoxAnimation;
    }
}
