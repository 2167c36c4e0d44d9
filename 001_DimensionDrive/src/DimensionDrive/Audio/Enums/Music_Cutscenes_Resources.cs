/*
 * Cutscene music tracks, numbered in declaration order from DD_Cutscene_1_1 (0) to DD_Intro (14).
 */
using UnityEngine;

namespace DimensionDrive.Audio.Enums
{
	public enum Music_Cutscenes_Resources
	{
		DD_Cutscene_1_1,
		DD_Cutscene_1_2,
		DD_Cutscene_1_3,
		DD_Cutscene_1_4,
		DD_Cutscene_2_1,
		DD_Cutscene_2_2,
		DD_Cutscene_2_3,
		DD_Cutscene_2_4,
		DD_Cutscene_3_1,
		DD_Cutscene_3_2,
		DD_Cutscene_3_3,
		DD_Cutscene_3_4,
		DD_Cutscene_3_5,
		DD_Ending,
		DD_Intro
	}
}
