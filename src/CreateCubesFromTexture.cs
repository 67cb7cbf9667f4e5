/*
 * Awake copies the sprite's rectangle out of its texture into a standalone Texture2D. Start then
 * walks that copy pixel by pixel and places one cube for each pixel that is opaque enough,
 * stepping along the object's right and up axes. Materials are shared per colour through palette.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateCubesFromTexture : MonoBehaviour
{
    public Renderer cube;

    public Texture2D texture;

    public Sprite sprite;

    public float alphaThreshold = 50f;

    public Dictionary<Color32, Material> palette = new Dictionary<Color32, Material>();

    private void Awake()
    {
        Texture2D texture2D = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
        // Only textureRect is read, so the copy holds just this sprite even when the sprite sits
        // in a larger texture.
        Color[] pixels = sprite.texture.GetPixels((int)sprite.textureRect.x, (int)sprite.textureRect.y, (int)sprite.textureRect.width, (int)sprite.textureRect.height);
        texture2D.SetPixels(pixels);
        texture2D.Apply();
        texture = texture2D;
    }

    private void Start()
    {
        int column = 0;
        int row = 0;
        Color32[] pixels32 = texture.GetPixels32();
        foreach (Color32 pixel in pixels32)
        {
            // The wrap check runs before placement. With a width of 4, the fifth pixel (index 4)
            // lands at row 1, column 0.
            if (column >= texture.width)
            {
                row++;
                column = 0;
            }
            if (pixel.a > alphaThreshold)
            {
                Renderer cubeRenderer = Object.Instantiate<Renderer>(cube, transform.position + transform.right * column + transform.up * row, Quaternion.identity);
                if (!palette.ContainsKey(pixel))
                {
                    // Reading material gives this renderer its own material copy, and that copy is
                    // stored so later cubes of this colour reuse it through sharedMaterial.
                    cubeRenderer.material.color = pixel;
                    palette.Add(pixel, cubeRenderer.sharedMaterial);
                }
                else
                {
                    cubeRenderer.sharedMaterial = palette[pixel];
                }
                if (pixel == Color.black)
                {
                    Object.DestroyImmediate(cubeRenderer.gameObject);
                }
                if (pixel == new Color(80f / 255f, 80f / 255f, 80f / 255f, 1f))
                {
                    // This edits the shared palette material, so every cube of this grey turns
                    // green.
                    cubeRenderer.sharedMaterial.color = Color.green;
                    cubeRenderer.GetComponent<BoxCollider>().center = new Vector3(0f, 0f, -1f);
                }
            }
            column++;
        }
    }
}
