/*
 * Shows the weather entries that carry a non-empty ParamEffectJson as rows in an NGUI grid. Exists
 * and Draw apply the same filter, so Exists tells whether Draw would create any row. Draw hides
 * the grid's children and clones the first child as a template for each filtered weather. It fills
 * each clone with an icon and a localized name and description, then repositions the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WeatherView
{
	private List<cWeatherData> WeatherList;

	public WeatherView(List<cWeatherData> weathers)
	{
		WeatherList = weathers;
	}

	public bool Exists()
	{
		List<cWeatherData> weathers = WeatherList.Where(v => !string.IsNullOrEmpty(v.ParamEffectJson)).Select(v => v).ToList();
		return weathers != null && weathers.Count > 0;
	}

	public void Draw(GameObject weatherRootObj)
	{
		UIGrid grid = weatherRootObj.GetComponentInChildren<UIGrid>();
		// Hiding every existing child, template included, together with hideInactive below, leaves
		// only the new clones for Reposition to lay out.
		TransformUtl.SetActiveChildren(grid.transform, false);

		List<cWeatherData> weathers = WeatherList.Where(v => !string.IsNullOrEmpty(v.ParamEffectJson)).Select(v => v).ToList();

		// The grid's first child serves as the row template, so the grid must have at least one
		// child.
		GameObject src = grid.transform.GetChild(0).gameObject;
		weathers.ForEach(v =>
		{
			GameObject obj = UnityEngine.Object.Instantiate(src, Vector3.zero, Quaternion.identity) as GameObject;
			obj.SetActive(true);
			SetWeather(obj, v);
			TransformUtl.Reset(obj.transform, grid.transform);
		});

		grid.hideInactive = true;
		grid.Reposition();
	}

	private void SetWeather(GameObject obj, cWeatherData weather)
	{
		GameObject icon = cGameObjectUtl.FindInChildren(obj, "Sprite(cmn_ico_property)");
		// Icon is padded to two digits: Icon 3 gives cmn_ico_property03.
		cSpriteUtl.SetSprite(icon, string.Format("cmn_ico_property{0:00}", weather.Icon));
		GameObject title = cGameObjectUtl.FindInChildren(obj, "cmn_font(weather)");
		string titleText = cText.get(string.Format("weather.Name{0}", weather.WeatherType));
		cNguiUtl.SetLabel(title, titleText);
		GameObject desc = cGameObjectUtl.FindInChildren(obj, "cmn_font(weather_text)");
		string descText = cText.get(string.Format("weather.Description{0}", weather.WeatherType));
		cNguiUtl.SetLabel(desc, descText);
		// The up/down effect is hidden on each row if the template contains one.
		GameObject updown = cGameObjectUtl.FindInChildren(obj, "UpDownUIEff_Mini");
		if (updown != null)
		{
			updown.SetActive(false);
		}
	}

}
