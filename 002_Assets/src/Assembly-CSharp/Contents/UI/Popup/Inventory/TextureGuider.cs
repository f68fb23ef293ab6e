/*
 * Maps names to textures set up on the component. GetTexture scans arrTexture in order and returns
 * the texture of the first exact name match, or null if there is none.
 */
using UnityEngine;

public class TextureGuider : MonoBehaviour
{
    public AidTextureGuider[] arrTexture;


    public Texture GetTexture(string name)
    {
        Texture tex = null;

        int nLength = arrTexture.Length;
        for (int i = 0; i < nLength; i++)
        {
            if (arrTexture[i].name.Equals(name))
            {
                tex = arrTexture[i].texture;
                break;
            }
        }
        return tex;
    }
}

[System.Serializable]
public class AidTextureGuider
{
    public string name;
    public Texture texture;
}
