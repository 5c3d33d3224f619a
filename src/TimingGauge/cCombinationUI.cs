/*
 * Shows the player's combo count and speed bonus level on screen. Update polls the first player's
 * cTimingController every frame. Only when the count changes does it either show the display with
 * fresh labels and restarted animations (count of 2 or more) or play the hide tween, group 101.
 * Start hooks ChangeView onto the finish of every tween under the parent, so the children are
 * hidden once that hide tween ends. Visibility is set by activating or deactivating the direct
 * children.
 */
using UnityEngine;

namespace TimingGauge
{
    public class cCombinationUI : MonoBehaviour
    {
        private const int VisibleComboMin = 2;
        /// <summary>
        /// Last polled count; UpdateComboUI compares against it to detect a change.
        /// </summary>
        private int Combination = 0;

        private void Start()
        {
            Combination = 0;

            // Searching from the parent also hooks tweens on sibling objects, such as the slide
            // tween driven by cTweenUtl.
            Transform combo = transform.parent;
            UITweener[] tweens = combo.GetComponentsInChildren<UITweener>();
            if (tweens == null)
            {
                return;
            }
            foreach (var tween in tweens)
            {
                // The callback is bound by the method name string, so renaming ChangeView silently
                // breaks the hook.
                EventDelegate onFinished = new EventDelegate(this, "ChangeView");
                EventDelegate.Add(tween.onFinished, onFinished);// 終了時に呼び出されるメソッドを設定
            }
        }

        private void Update()
        {
            // 現在は表示処理の更新をしていないので
            // 表示、非表示をControllerから直接制御している
            UpdateComboUI();
        }

        /// <summary>
        /// コンボ数表示を更新
        /// </summary>
        private void UpdateComboUI()
        {
            if (cPlayerManager.GetManager() == null)
            {
                return;
            }
            cRaceDoll user = cPlayerManager.GetManager().GetPlayer(0);
            if (user == null)
            {
                return;
            }
            cTimingController controller = user.GetComponentInChildren<cTimingController>();
            if (controller == null)
            {
                return;
            }

            // Taken before the new count is read, so the comparison below sees the old and new
            // values.
            int prevCombination = Combination;
            cCombination combo = controller.Combination;
            if (combo == null)
            {
                return;
            }
            Combination = combo.Count;

            // コンボ数更新
            if (prevCombination != Combination)
            {
                // For example, going from 1 to 2 shows the display, and going from 2 to 0 hides
                // it. Any other change at or above 2, such as 3 to 4, shows it again and restarts
                // the animations.
                if (Combination >= VisibleComboMin)
                {
                    cCombinationInfo currentComboInfo = controller.GetCombinationInfo(Combination);
                    StartCombination(Combination, currentComboInfo.Level);
                }
                else
                {
                    EndCombination();
                }
            }
        }

        public void StartCombination(int combination, int speedBonusLevel)
        {
            // True only at a count of 2 or less, so the slide-in tween (group 100) plays only when
            // the combo first becomes visible. Higher counts just restart the animations and
            // update the labels.
            bool first = combination <= VisibleComboMin;
            View(true);
            if (first)
            {
                cTweenUtl.PlayTween("Anchor(TopLeft)/left_slide", 100);
            }
            StartAnimation();
            UpdateLabel("LabelA", combination);
            UpdateLabel("LabelB", speedBonusLevel);
        }

        private void UpdateLabel(string objectName, int data)
        {
            // A missing child object is skipped without error.
            Transform anchor = transform.FindChild(objectName);
            if (anchor == null)
            {
                return;
            }
            UILabel[] labels = anchor.GetComponentsInChildren<UILabel>();
            if (labels == null)
            {
                return;
            }
            foreach (var label in labels)
            {
                label.text = data.ToString();
            }
        }

        private void StartAnimation()
        {
            UnityEngine.Animation[] animations = gameObject.GetComponentsInChildren<UnityEngine.Animation>();
            if (animations != null)
            {
                foreach (var animation in animations)
                {
                    // Stopping first makes every animation replay from the start on each count
                    // change.
                    animation.Stop();
                    animation.wrapMode = WrapMode.Once;
                    animation.Play();
                }
            }
        }

        public void EndCombination()
        {
            // アニメを再生させることでTweenのコールバックを介して表示処理を行う
            cTweenUtl.PlayTween("Anchor(TopLeft)/left_slide", 101 /* Hideアニメ */);
        }

        /// <summary>
        /// 表示状態切り替え
        /// </summary>
        private void ChangeView()
        {
            // Finishing tweens of any other group, including the slide-in group 100, return here
            // without changing visibility.
            if (UITweener.current.tweenGroup != 101)
            {
                return;
            }
            View(UITweener.current.tweenGroup == 100);// 初回のアニメ終了なら表示、それ以外は非表示
        }

        /// <summary>
        /// Only direct children are toggled, so this object stays active and its Update keeps
        /// polling while hidden.
        /// </summary>
        public void View(bool visible)
        {
            int num = gameObject.transform.childCount;

            for (int i = 0; i < num; ++i)
            {
                gameObject.transform.GetChild(i).gameObject.SetActive(visible);
            }
        }
    }
}
