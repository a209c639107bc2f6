/*
 * Holds one texture with the position to draw it at and a flag marking it for removal before
 * drawing; SetDelete changes only that flag.
 */
using System;
using UnityEngine;

[Serializable]
public struct DrawnObject
{
    public Texture TextureToDraw;
    public Vector3 PositionToDraw;
    public bool isDelete;//Удалить ли обьект перед отрисовкой


    public DrawnObject(Texture TextureToDraw, Vector3 PositionToDraw, bool isDelete = false)
    {
        this.TextureToDraw = TextureToDraw;
        this.PositionToDraw = PositionToDraw;
        this.isDelete = isDelete;
    }
    public void SetDelete(bool isdel)
    {
        isDelete = isdel;
    }
}
