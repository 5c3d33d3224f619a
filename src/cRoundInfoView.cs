/*
 * Fills an NGUI round panel from a cRoundPanelInfo. Round number, cost and course name go to
 * labels found by path under a fixed anchor child, and mystery-box icons are shown in numbered
 * slots. Every setter silently skips when its path or UILabel is missing. The box list first hides
 * all slots and then shows the listed ones.
 */
using UnityEngine;
//
// 出走するコース情報を表示する
//
public class cRoundInfoView : MonoBehaviour
{
    /// <summary>
    /// Every lookup path is this anchor plus "/" plus one of the names below. These constants are
    /// private, so subclasses keep using them through the inherited setters.
    /// </summary>
    private const string anchorObject = "Sprite (cmn_textbutton05)";
    private const string mRoundNoObjectName = "Game_Object01/cmn_font(round)";
    private const string mRoundCostObjectName = "Game_Object02/cmn_font(hp)";
    private const string mCourseNameObjectName = "Game_Object03/cmn_font(course)";
    private const string mMisteryBoxRootObjectName = "mbox";
    
    public void SetRoundPanelInfo(cRoundPanelInfo info)
    {
        // A null info leaves the panel as it was.
        if (info == null)
        {
            return;
        }
        SetRoundNo(info.RoundNo);
        SetRoundCost(info.Cost);
        SetCourseName(info.CourseName);
        SetMisteryBoxList(info.BoxList);
    }

    protected void SetRoundNo(int roundNo)
    {
        // Transform.Find matches a path relative to this object.
        Transform target = transform.Find(anchorObject + "/" + mRoundNoObjectName);
        if (target == null)
        {
            return;
        }

        UILabel label = target.GetComponent<UILabel>();
        if (null == label)
        {
            return;
        }
        label.text = roundNo.ToString();
        
    }

    protected void SetRoundCost(int cost)
    {
        Transform target = transform.Find(anchorObject + "/" + mRoundCostObjectName);
        if (target == null)
        {
            return;
        }

        UILabel label = target.GetComponent<UILabel>();
        if (null == label)
        {
            return;
        }
        label.text = cost.ToString();

    }

    protected void SetCourseName(string courseName)
    {
        Transform target = transform.Find(anchorObject + "/" + mCourseNameObjectName);
        if (target == null)
        {
            return;
        }

        UILabel label = target.GetComponent<UILabel>();
        if (null == label)
        {
            return;
        }
        label.text = courseName;

    }
    
    protected void SetMisteryBoxList(cMisteryBoxInfo[] boxList)
    {
        // Hiding first means slots absent from boxList stay hidden, even when the list is null or
        // empty.
        InvisibleMisteryBoxList();

        if (boxList == null || boxList.Length <= 0)
        {
            return;
        }

        Transform misteryBoxRootObject = transform.Find(anchorObject + "/" + mMisteryBoxRootObjectName);
        if (misteryBoxRootObject == null)
        {
            return;
        }

        // 全スロット数
        int slotNum = misteryBoxRootObject.childCount;

        for (int i = 0; i < boxList.Length; ++i)
        {
            cMisteryBoxInfo box = boxList[i];
            if (box == null)
            {
                continue;
            }
            
            // SlotNo is 1-based and must lie in 1..childCount. With 3 slot children, SlotNo 3 uses
            // child index 2, while 0 or 4 is skipped.
            int slotNo = box.SlotNo;

            // DBで指定されたスロットに、ミステリーボックスを取得しました。
            if (0 >= slotNo || slotNo > slotNum)
            {
                continue;
            }

            Transform target = misteryBoxRootObject.GetChild(slotNo - 1);
            if ( target == null) {
                continue;
            }
            bool isEmpty = (box == null);
            TransformUtl.SetActive(target, !isEmpty );

            if (box == null)
            {
                continue;
            }

            
            // The box sets up its own icon on the slot object.
            box.SetMisteryBoxIcon(target.gameObject);
        }
    }

    //ミステリーボックスを全部一回見えなくする
    private void InvisibleMisteryBoxList()
    {
        Transform misteryBoxRootObject = transform.Find(anchorObject + "/" + mMisteryBoxRootObjectName);
        if (misteryBoxRootObject == null)
        {
            return;
        }

        // 全スロット数
        int slotNum = misteryBoxRootObject.childCount;

        // Every child of the box root is treated as a slot and deactivated.
        for (int i = 0; i < slotNum; ++i)
        {
           

            Transform target = misteryBoxRootObject.GetChild(i);
            if (target == null)
            {
                continue;
            }
            target.gameObject.SetActive(false);

        }
       
        
    }
   
}
