/*
 * Stores a decorative sprite's local position, local scale and rotation in ObjectProperty and
 * restores them, together with its renderer's sprite, flips, color and sorting order.
 */
using UnityEngine;


public class VisualObjectController : ObjectController
{
    public SpriteRenderer Renderer;


    /// <summary>
    /// Every field is copied unconditionally, so a property with no Sprite clears the renderer's
    /// sprite.
    /// </summary>
    public override void SetProperty(ObjectProperty property)
    {
        transform.localPosition = property.Position;
        transform.localScale = property.Scale;
        transform.rotation = property.Rotation;
        Renderer.sprite = property.Sprite;
        Renderer.flipX = property.XFlip;
        Renderer.flipY = property.YFlip;
        Renderer.color = property.Color;
        Renderer.sortingOrder = property.Order;
    }

    public override ObjectProperty GetProperty()
    {
        return new ObjectProperty()
        {
            Tag = this.tag,
            Position = transform.localPosition,
            Scale = transform.localScale,
            Rotation = transform.rotation,

            Sprite = Renderer.sprite,
            XFlip = Renderer.flipX,
            YFlip = Renderer.flipY,
            Color = Renderer.color,
            Order = Renderer.sortingOrder
        };
    }
}
