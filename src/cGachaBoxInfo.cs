/*
 * Public fields describing a gacha box. The constructor sets nothing, so the strings stay null
 * until Init. Init fills the string and flag fields with defaults but leaves startDate and endDate
 * untouched.
 */
using UnityEngine;
using System;

public class cGachaBoxInfo
{
	public string			texId;
	public string			boxType;
	public string			actType;
	public string			atlasNum;
	public string			tabType;
	public bool				isDetail;
	public bool				isBalloon;
	
	public nLibAccess.DateTime startDate;
	public nLibAccess.DateTime endDate;

	public cGachaBoxInfo(){}

	public void Init(){
		texId					= "F00001";
		boxType				= "F";
		actType				= "1";
		atlasNum				= "1";
		tabType				= "F";
		isDetail				= false;
		isBalloon				= false;
	}
}
