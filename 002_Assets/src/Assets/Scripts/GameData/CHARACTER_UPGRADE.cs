/*
 * Holds one upgrade step: a grade, an asset type and a long price, all set to 0 by the
 * constructor.
 */
using UnityEngine;

public class CHARACTER_UPGRADE
{
	public int grade            ;   
	public int assetType        ;   
	public long assetPrice        ;   	

	public CHARACTER_UPGRADE()
	{
		grade               = 0                  ;   
		assetType           = 0           ;   
		assetPrice          = 0           ;   		
	}
}
