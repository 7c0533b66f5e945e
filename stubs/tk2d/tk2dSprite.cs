// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite): keeps the sprite's collection,
// id, colour, scale and flips; nothing is drawn. Flipping negates the scale's x or y, as in 2D
// Toolkit. A sprite with no collection is missing art: its CurrentSprite is a blank definition.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    private static readonly tk2dSpriteDefinition _blank = new tk2dSpriteDefinition();

    private tk2dSpriteCollectionData _collection;
    private int _spriteId;
    private Color _color = Color.white;
    private Vector3 _scale = Vector3.one;

    public tk2dSpriteCollectionData Collection
    {
        get
        {
            return _collection;
        }
    }

    public Color color
    {
        get
        {
            return _color;
        }
        set
        {
            _color = value;
        }
    }

    public Vector3 scale
    {
        get
        {
            return _scale;
        }
        set
        {
            _scale = value;
        }
    }

    public bool FlipX
    {
        get
        {
            return _scale.x < 0f;
        }
        set
        {
            _scale.x = value ? -Mathf.Abs(_scale.x) : Mathf.Abs(_scale.x);
        }
    }

    public bool FlipY
    {
        get
        {
            return _scale.y < 0f;
        }
        set
        {
            _scale.y = value ? -Mathf.Abs(_scale.y) : Mathf.Abs(_scale.y);
        }
    }

    public int spriteId
    {
        get
        {
            return _spriteId;
        }
        set
        {
            _spriteId = value;
        }
    }

    /// <summary>The definition shown; a blank one (no name) when the sprite has no collection.</summary>
    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            if (_collection == null)
            {
                return _blank;
            }
            return _collection.spriteDefinitions[_spriteId];
        }
    }

    /// <summary>The definition shown, or null when the sprite has no collection.</summary>
    public tk2dSpriteDefinition GetCurrentSpriteDef()
    {
        if (_collection == null)
        {
            return null;
        }
        return _collection.spriteDefinitions[_spriteId];
    }

    public void SetSprite(int newSpriteId)
    {
        _spriteId = newSpriteId;
    }

    /// <summary>Shows the collection's sprite of that name. With no collection (missing art) nothing
    /// changes; an unknown name logs an error and changes nothing.</summary>
    public void SetSprite(string spriteName)
    {
        if (_collection == null)
        {
            return;
        }
        int id = _collection.GetSpriteIdByName(spriteName);
        if (id < 0)
        {
            Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
            return;
        }
        _spriteId = id;
    }

    /// <summary>Shows a sprite of another collection (used by the animator, and by the host to give a sprite its art).</summary>
    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        _collection = newCollection;
        _spriteId = newSpriteId;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}
