/*
 * Builds a cursor texture sized to one twentieth of the screen width and installs it as a software
 * cursor with a centred hotspot. The result is kept in the static CursorImage. When AwakeBool is
 * set, Start skips the sizing and installs the stored texture, provided CursorSet is still false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SetCursor : MonoBehaviour
{
    public static bool AwakeBool = false;
    public static bool CursorSet = false;
    public static Texture2D CursorImage;
    [SerializeField]
    Texture2D cursorImage;
    [SerializeField]
    Texture2D originCursorImage;
    int resizeScale;
    float screenWidth;
    Vector2 hotSpot;
    private List<Color> texColor;

    // Start is called before the first frame update
    void Start()
    {
        if(AwakeBool==false)
        {
            screenWidth = Screen.width;
            // Integer truncation, e.g. a 1920-pixel-wide screen gives 96 and 1366 gives 68; the
            // cursor is sized as a resizeScale square.
            resizeScale = (int)(screenWidth / 20f);

            if(cursorImage.height!=resizeScale)
            {
                if(cursorImage.height>resizeScale)
                {
                    TextureScale.Bilinear(cursorImage,resizeScale,resizeScale);
                    CursorImage = cursorImage;
                }
                else if(cursorImage.height<resizeScale)
                {
                    // A texture smaller than the target is rebuilt from originCursorImage: its
                    // pixels are copied row by row into a new ARGB32 texture, indexed x + width *
                    // y, and that copy is scaled instead of the source.
                    cursorImage = originCursorImage;
                    var tex = new Texture2D(originCursorImage.width,originCursorImage.height, TextureFormat.ARGB32, false);
                    texColor = new List<Color>();

                    for(int y = 0; y < originCursorImage.height; y++)
                    {
                        for(int x = 0; x < originCursorImage.width; x++)
                        {
                            texColor.Add(originCursorImage.GetPixel(x,y));
                         }
                    }

                    for(int y = 0; y < originCursorImage.height; y++)
                    {
                        for(int x = 0; x < originCursorImage.width; x++)
                        {
                            tex.SetPixel(x,y,texColor[x+originCursorImage.width*y]);
                        }
                    }
                    // Apply uploads the SetPixel changes before the texture is scaled and used.
                    tex.Apply();

                    TextureScale.Bilinear(tex,resizeScale,resizeScale);
                    CursorImage = tex;
                    Debug.Log("CursorImageCreate");
                }
            }
            else
            {
                CursorImage = cursorImage;
                Debug.Log("CursorImage");
            }
            
            Debug.Log("CursorSet");
        }
        

        if(CursorImage!=null && CursorSet==false)   
        {
            // Both coordinates use the height with integer division, so a 96-pixel cursor gets its
            // hotspot at (48, 48).
            hotSpot = new Vector2(CursorImage.height/2,CursorImage.height/2);

            Cursor.SetCursor(CursorImage,hotSpot,CursorMode.ForceSoftware);
            Debug.Log("Cursor Set.");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }   
}
