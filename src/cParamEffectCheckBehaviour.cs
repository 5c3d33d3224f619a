/// <summary>
/// ドール側から使うミッションシーン
/// ドールが持つパラメータ毎のカットインやタンジブルエフェクト
/// </summary>
public class cParamEffectCheckBehaviour : UnityEngine.MonoBehaviour
{
}
