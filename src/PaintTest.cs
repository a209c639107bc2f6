/*
 * Splits this object's RectTransform area into a grid of blank textures, each shown by a child
 * sprite, and stamps decal textures into them over time. DrawDecal queues decals that overlap the
 * area. Update handles one column per frame: it copies that column's tile into a temporary render
 * texture, draws the marked decals in pixel space, and reads the result back into the tile.
 * DrawsList and DrawsListIndex carry this state between frames. Start must run before DrawDecal,
 * because Start creates DrawsList.
 */
using System.Collections.Generic;
using UnityEngine;

public class PaintTest : MonoBehaviour
{
    public int TileX = 1;
    public int TileY = 1;
    public Sprite SprToDraw;
    int ObjectWidth;
    int ObjectHeight;
    Texture2D[,] TileMap; //Текстура

    Transform[,] TileMapObjects;//Спрайты объектов для этого текстура
    int TileWidth;
    int TileHeight;
    GameObject TileObject;
    public Material material;
    int StartX;
    int StartY;
    List<Vector2> TilesToRefresh;

    List<DrawnObject> DrawsList;
    int DrawsListIndex;
    int DrawsInTile;
    // Start is called before the first frame update
    void Start()
    {
        ObjectWidth = (int)GetComponent<RectTransform>().rect.width;
        ObjectHeight = (int)GetComponent<RectTransform>().rect.height;
        // World position of the area's lower-left corner, found as the centre minus half the size.
        // For example, x 0 and width 1000 give StartX -500.
        StartX = (int)transform.position.x-(ObjectWidth/2);
        StartY = (int)transform.position.y - (ObjectHeight / 2);
        TileMap = new Texture2D[TileX, TileY];
        // This is integer division, so any remainder is left uncovered: width 1000 with TileX 3
        // gives tiles 333 wide and leaves 1 pixel.
        TileWidth = ObjectWidth / TileX;
        TileHeight = ObjectHeight / TileY;
        TileMapObjects = new Transform[TileX, TileY];
        TilesToRefresh = new List<Vector2>();

        // All tiles are the same size, so one buffer of transparent pixels clears every texture.
        Color[] ClearPixels = new Color[TileWidth * TileHeight];
        for (int i = 0; i < ClearPixels.Length; i++)
        {
            ClearPixels[i] = Color.clear;
        }
        
        for (int i = 0; i < TileX; i++)
        {
            for (int j = 0; j < TileY; j++)
            {
                TileMap[i, j] =new Texture2D(TileWidth,TileHeight,TextureFormat.ARGB32,false);
                TileMap[i, j].SetPixels(ClearPixels);

                
                TileObject = new GameObject("TileObj(" + i.ToString() + "," + j.ToString() +")");
                // Each tile sits at the lower-left corner plus its own column and row offset.
                TileObject.transform.position = transform.position- (new Vector3(ObjectWidth, ObjectHeight)*0.5f)+new Vector3(i*TileWidth, j*TileHeight,0);
                TileObject.AddComponent<SpriteRenderer>();
                TileObject.transform.SetParent(transform);
                // A zero pivot and 1 pixel per unit make one texture pixel match one world unit.
                // This is what lets Update turn world coordinates minus StartX and StartY straight
                // into pixel positions.
                TileObject.GetComponent<SpriteRenderer>().sprite = Sprite.Create(TileMap[i,j], new Rect(0,0, TileWidth,TileHeight),Vector2.zero, 1f);
                TileMapObjects[i, j] = TileObject.transform;
                // Sends the cleared pixels to the GPU so the tile starts fully transparent.
                TileMap[i, j].Apply();
                
                
            }
        }
        DrawsList = new List<DrawnObject>();
    }

    // Update is called once per frame
    void Update()
    {

        DrawsInTile = 0;
        // One column is processed per frame; once every column has had its turn, decals marked as
        // drawn are removed and the sweep starts again. Decals queued during the last sweep are
        // marked here, so each is drawn over one whole sweep, into every column it covers.
        if (DrawsListIndex >= TileMap.GetLength(0))
        {
            DrawsListIndex = 0;
            for (int i = DrawsList.Count - 1; i > -1; i--)
            {
                if (DrawsList[i].isDelete)
                {
                    DrawsList.RemoveAt(i);
                }
                else
                {
                    DrawsList[i] = new DrawnObject(DrawsList[i].TextureToDraw, DrawsList[i].PositionToDraw, true);
                }
            }
        }
        if (DrawsList.Count > 0)
        {
            
            GL.PushMatrix();
            // Top is 0 and bottom is TileHeight, so y grows downward. That is why the rectangle's
            // y below counts down from the area's top edge.
            GL.LoadPixelMatrix(0, TileWidth, TileHeight, 0);
            var rt = RenderTexture.GetTemporary(TileWidth, TileHeight, 0, RenderTextureFormat.ARGB32);
            // Copies what the tile already holds, so new decals are layered over earlier ones and
            // do not replace them.
            Graphics.Blit(TileMap[DrawsListIndex, 0], rt);
            RenderTexture.active = rt;
            

            for (int i = 0; i < DrawsList.Count; i++)
            {
                // Counts a marked decal for this column when it overlaps it: its left edge lies
                // before the column's end and its right edge after the column's start.
                if (DrawsList[i].isDelete
                    && DrawsList[i].PositionToDraw.x - (DrawsList[i].TextureToDraw.width / 2) <= StartX + ((DrawsListIndex + 1) * TileWidth)
                    && DrawsList[i].PositionToDraw.x + (DrawsList[i].TextureToDraw.width / 2) > StartX + (DrawsListIndex * TileWidth))
                {
                    DrawsInTile++;
                    // The decal's centre is moved into column space and then shifted by half its
                    // size. Example: StartX -500, TileWidth 250, column 1 starts at -250; a decal
                    // at x -200 with width 40 lands at 50 - 20 = 30. With StartY -200,
                    // ObjectHeight 400, y 100 and height 20, its top is at 200 - 100 - 10 = 90.
                    Graphics.DrawTexture(
                                new Rect(DrawsList[i].PositionToDraw.x - (StartX + (DrawsListIndex * TileWidth)) - (DrawsList[i].TextureToDraw.width / 2),
                                (StartY+ObjectHeight)- DrawsList[i].PositionToDraw.y - (DrawsList[i].TextureToDraw.height / 2),
                                DrawsList[i].TextureToDraw.width,
                                DrawsList[i].TextureToDraw.height),
                                DrawsList[i].TextureToDraw);
                }
            }
            // The pixel readback runs only when something was drawn, so columns with no
            // overlapping decal skip it.
            if (DrawsInTile > 0)
            {
                // ReadPixels reads from the active render texture, which is rt here.
                TileMap[DrawsListIndex, 0].ReadPixels( new Rect(0, 0, TileWidth, TileHeight),0,0,true);
                TileMap[DrawsListIndex, 0].Apply();
            }
            GL.PopMatrix();
            // The active target is cleared before rt goes back to the pool, so nothing keeps
            // rendering into a released texture.
            RenderTexture.active = null;
            RenderTexture.ReleaseTemporary(rt);
            
        }
        // Advances even when the list is empty, so the sweep keeps cycling.
        DrawsListIndex ++; 
    }
    public void DrawDecal(Vector3 Position,Texture2D tex)
    {
        
        // Accepts a decal only if its box, centred on Position with the texture's size, overlaps
        // the area's rectangle. Any other decal is dropped.
        if(Position.x + (tex.width / 2) > StartX
            && Position.x - (tex.width / 2) < StartX + ObjectWidth
            && Position.y - (tex.height / 2) < StartY + ObjectHeight
            && Position.y + (tex.height / 2) > StartY)
        {
            // Queued unmarked. It is drawn only after the next wrap of DrawsListIndex marks it.
            DrawsList.Add(new DrawnObject(
                        tex,
                        Position,
                        false));
        }
        
        
        
        
    }
    

    static Color _AlphaBlend(Color src, Color dest)
    {

        return Color.Lerp(src, dest, 1 - src.a);
    }
}
