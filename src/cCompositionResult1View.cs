using UnityEngine;

/*
 * 合成結果の一つ一つの表示の親クラス
 */
public class cCompositionResult1View : MonoBehaviour
{
}
