using UnityEngine;
using Kayac.Lobi.SDK;

namespace Kayac.Lobi.SDK
{
	/// <summary>
	/// LobiRec APIブリッジ
	/// </summary>
	/// <remarks>
	/// LobiRec API関連の呼び出しを行う
	/// </remarks>
	public class LobiRecAPIBridge
	{


	}
	

}
