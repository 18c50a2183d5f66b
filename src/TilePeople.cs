/*
 * Puts textures onto the first four materials of this object's MeshRenderer, either one texture on
 * all four slots or two textures arranged by a numeric type.
 */
using UnityEngine;
public class TilePeople : MonoBehaviour
{
    //贴图材质数组
    public Material[] materials;
    void Awake()
    {
        // Copies the renderer's materials into the array; the methods below write to indexes 0 to
        // 3, so the mesh needs at least four materials.
        materials = gameObject.GetComponent<MeshRenderer>().materials;
    }
    public void DefaultShape(Texture2D tex)
    {
        // One texture goes on every slot, so all four parts show the same image.
        materials[0].mainTexture = tex;
        materials[1].mainTexture = tex;
        materials[2].mainTexture = tex;
        materials[3].mainTexture = tex;
    }
    //按型展示模型
    public void SetShape(Texture2D[] texs, int type)
    {
        // Type 0 alternates texs[0], texs[1], texs[0], texs[1]; type 1 puts texs[0] on slots 0 and
        // 3 and texs[1] on 1 and 2; any other value puts texs[0] only on slot 0. At least two
        // textures are required.
        if (type == 0)
        {
            materials[0].mainTexture = texs[0];
            materials[1].mainTexture = texs[1];
            materials[2].mainTexture = texs[0];
            materials[3].mainTexture = texs[1];
        }
        else if (type == 1)
        {
            materials[0].mainTexture = texs[0];
            materials[3].mainTexture = texs[0];
            materials[1].mainTexture = texs[1];
            materials[2].mainTexture = texs[1];
        }
        else
        {
            materials[0].mainTexture = texs[0];
            materials[1].mainTexture = texs[1];
            materials[2].mainTexture = texs[1];
            materials[3].mainTexture = texs[1];
        }
    }
}
