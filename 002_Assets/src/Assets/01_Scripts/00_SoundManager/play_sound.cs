/*
 * Plays a one-shot sound effect by name through SoundManager. A name listed in randomPlayList
 * plays a randomly numbered variant, and any other name plays its plain Sound/ path.
 */
using UnityEngine;

public class play_sound : MonoBehaviour 
{
	public RandomPlayInfo[] randomPlayList;

	void Play( string name )
	{
		int randomSoundID = CheckRandomList( name );

		if( randomSoundID == 0 )
		{
			SoundManager.instance.Play
				( new SoundInfo() { soundName = string.Format("Sound/{0}", name), isBGM = false });
		}
		else
		{
			SoundManager.instance.Play
				( new SoundInfo() { soundName = string.Format("Sound/{0}_{1:00}", name, randomSoundID), isBGM = false });
		}
	}

	/// <summary>
	/// Returns 0 when the name is not listed. If several entries match, the last one wins, and
	/// numRandom 3 yields 1 to 3 because the integer upper bound of Random.Range is exclusive.
	/// </summary>
	int CheckRandomList( string name )
	{
		int rv = 0;
		for( int i =0; i< randomPlayList.Length ; i++ )
		{
			if( randomPlayList[i].soundName == name )
			{
				rv = Random.Range(1, randomPlayList[i].numRandom + 1);
			}
		}
		return rv;
	}
}
