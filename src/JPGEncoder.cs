/*
 * Encodes a texture as JPG. doEncoding does the work; isDone then reports it finished and
 * GetBytes gives the file's bytes.
 */
using UnityEngine;

public class JPGEncoder
{
    public bool isDone;
    private Texture2D image;
    private float quality;
    private byte[] bytes;

    /// <summary>
    /// quality：JPG 质量，1～100
    /// </summary>
    public JPGEncoder(Texture2D texture, float quality)
    {
        image = texture;
        this.quality = quality;
    }

    public void doEncoding()
    {
        isDone = false;
        bytes = image.EncodeToJPG(Mathf.Clamp((int)quality, 1, 100));
        isDone = true;
    }

    public byte[] GetBytes()
    {
        return bytes;
    }
}
