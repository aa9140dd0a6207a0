/*
 * Reads and writes a tiled SpriteRenderer's size through the x and y of the Parseable info vector.
 * The z value is ignored on set and returned as 0.
 */
using UnityEngine;

public class TiledSprite : Parseable
{
    SpriteRenderer _renderer;

    void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

    public override void SetInfoVector(Vector3 infoVector)
    {
        if (_renderer == null)
        {
            _renderer = GetComponent<SpriteRenderer>();
        }

        // A zero dimension becomes 1, so (0, 3, 0) gives a size of 1 by 3.
        if (infoVector.x == 0)
            infoVector.x = 1;

        if (infoVector.y == 0)
            infoVector.y = 1;

        _renderer.size = new Vector2(infoVector.x, infoVector.y);
    }

    public override Vector3 GetInfoVector()
    {
        if (_renderer == null)
        {
            _renderer = GetComponent<SpriteRenderer>();
        }

        Vector2 info = _renderer.size;

        return new Vector3(info.x, info.y, 0);
    }
}
