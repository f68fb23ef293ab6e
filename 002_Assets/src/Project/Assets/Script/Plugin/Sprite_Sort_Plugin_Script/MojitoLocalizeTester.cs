/*
 * Declares two public enums: language types and a display mode.
 */
using UnityEngine;

public class MojitoLocalizeTester : MonoBehaviour 
{
	public enum LANG_TYPE { STRING_KEY=0, LT_KOREAN, LT_ENGLISH, LT_JAPANESE, LT_CHINESE, LT_TAIWAN };
	public enum MODE { ALL=0, LABEL_ONLY };
}
