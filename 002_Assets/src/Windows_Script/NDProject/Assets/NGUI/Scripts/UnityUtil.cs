/*
 * Finds a Transform by name or path: with no target it searches the scene through GameObject.Find;
 * otherwise it searches under the target, then falls back to FindChild and logs the name when
 * nothing is found.
 */
using UnityEngine;

public static class UnityUtil
{
    public static Transform Find(Transform target, string FindName )
    {
        Transform retValue = null;

		if(null == target)
		{
			GameObject found = GameObject.Find(FindName);
			if (null == found)
			{
				return null;
			}
			retValue = found.transform;
		}
		else
		{
			retValue = target.Find(FindName);
		}

        if (retValue != null)
        {
            return retValue;
        }

        retValue = (Transform)target.FindChild(FindName);
        
        //target.Find() 함수가 에러 표시(Assert 표시) 하는것을 방지하기 위해 검색결과 없을 시 여기서 처리
        if (retValue == null)
        {
            Debug.LogError("Find None '" + FindName + "' in : " + target.name);
        }
        return retValue;
    }
}
