/*
 * Builds localized voice asset names from the game language and the sound manager's voice setting.
 * PlayGameBasicSoundEvent decides whether generic sound applies, and CharacterSoundBundle uses
 * that result to choose between a country-specific and a generic character bundle name.
 * CountryScenarioTalk builds scenario or tutorial talk names, plays them on the given source, and
 * lowers background volume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CountryVoiceManager
{
	private static Dictionary<string, int> ato;

	public CountryVoiceManager()
	{
	}

	private static string StrVoice = "voice";

	/// <summary>
	/// Returns false only when the language is "kr" or "jp", strEvent contains "voice" and IsVoice
	/// is true. For example, "jp" with IsVoice true and the default argument gives false.
	/// </summary>
	public static bool PlayGameBasicSoundEvent(string strEvent = "voice")
	{
		bool result = true;
		switch (SingleInstance<GameManager>.Instance.GameLanguage)
		{
		default:
			return result;
		case "kr":
		case "jp":
		{
			if (strEvent.Contains(CountryVoiceManager.StrVoice))
			{
				result = false;
			}
			bool isVoice = SingleInstance<SoundManager>.Instance.IsVoice;
			if (!isVoice)
			{
				result = true;
			}
			return result;
		}
		}
	}

	public static string CharacterSoundBundle(Ability targetAbility)
	{
		if (!CountryVoiceManager.PlayGameBasicSoundEvent("voice"))
		{
			// A rarity below 6 selects "Basic", so "kr", CharNo 12 and rarity 6 give
			// "Sound_GamePlay_CharacterCountry_kr_12_Special".
			return CommonNew.StrBuilder2.AppendFormat("Sound_GamePlay_CharacterCountry_{0}_{1}_{2}", SingleInstance<GameManager>.Instance.GameLanguage, targetAbility.mInfo.CharNo, (targetAbility.CharRarity < 6) ? "Basic" : "Special").ToString();
		}
		return CommonNew.StrBuilder.AppendFormat("Sound_GamePlay_Character_{0}", targetAbility.mInfo.CharNo).ToString();
	}

	public static void CountryScenarioTalk(AudioSource audioSource, ScenarioMakerInfo makerInfo)
	{
		if (audioSource == null)
		{
			return;
		}
		string text = string.Empty;
		string text2 = string.Empty;
		// A zero tutorialtalkNo selects the scenario names, and any other value selects tutorial
		// names that include it. The clip index is scenarioTalkCount minus one, so a count of 3
		// gives 2.
		if (makerInfo.tutorialtalkNo == 0)
		{
			text = CommonNew.StrBuilder.AppendFormat("Sound_Scenario_CountrySound_Talk_{0}_{1}_{2}", SingleInstance<GameManager>.Instance.GameLanguage, makerInfo.scenarioNo, makerInfo.scenarioStep).ToString();
			text2 = CommonNew.StrBuilder.AppendFormat("Scenario_{0}_{1}_{2}", makerInfo.scenarioNo, makerInfo.scenarioStep, makerInfo.scenarioTalkCount - 1).ToString();
		}
		else
		{
			text = CommonNew.StrBuilder.AppendFormat("Sound_Tutorial_CountrySound_Talk_{0}_{1}_{2}", SingleInstance<GameManager>.Instance.GameLanguage, makerInfo.scenarioNo, makerInfo.scenarioStep).ToString();
			text2 = CommonNew.StrBuilder.AppendFormat("Tutorial_{0}_{1}_{2}_{3}", new object[]
			{
				makerInfo.scenarioNo,
				makerInfo.scenarioStep,
				makerInfo.tutorialtalkNo,
				makerInfo.scenarioTalkCount - 1
			}).ToString();
		}
		if (audioSource.isPlaying)
		{
			audioSource.Stop();
		}
		SingleInstance<SoundManager>.Instance.playEffect(audioSource, text, text2, true, 1f);
		SingleInstance<SoundManager>.Instance.SetBgVolumeControl(0.4f);
	}
}
