using UnityEngine;

#if !UNITY_EDITOR && UNITY_ANDROID
using System.Xml.Serialization;
#endif

using EvviNix.Game.Const;


public enum eMapTipShape
{
	Straight	= 1,
	Curve		= 2,
}
