using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class RepeatSpriteBoundary : MonoBehaviour {
    SpriteRenderer sprite;

    void Awake () {
        // Grabbing the spriterender and its size -- to measure against later
        sprite = GetComponent<SpriteRenderer>();

        // Because it is bounds we are getting a float for the new tile sizes
        Vector2 tileSize = new Vector2(sprite.bounds.size.x * 0.99f / transform.localScale.x,
        sprite.bounds.size.y / transform.localScale.y);

        // Cloning the tile and making it a gameobject instead of just a spriterender tile
        GameObject clone = new GameObject();
        SpriteRenderer cloneSR = clone.AddComponent<SpriteRenderer>();
        clone.transform.position = transform.position;
        cloneSR.sprite = sprite.sprite;

        // For loop for vertical tiling
        GameObject tempClone;
        // The tile count is the rounded bounds size; i starts at 1 because the template clone
        // covers the origin, and tiles extend downward.
        for (int i = 1; i < Mathf.Round(sprite.bounds.size.y); i++)
        {
            // Here we are instantating new bounds based on location of the old boundary
            tempClone = Instantiate(clone);
            tempClone.transform.position = transform.position - new Vector3(0, tileSize.y, 0) * i;
            // Positioned before parenting; setting parent keeps the world position.
            tempClone.transform.parent = transform;
        }


        // For loop for horizontal tiling
        for (int i = 1; i < Mathf.Round(sprite.bounds.size.x); i++)
        {
            // Here we are instantating new bounds based on location of the old boundary
            tempClone = Instantiate(clone);
            // Horizontal tiles extend leftward from the origin.
            tempClone.transform.position = transform.position - new Vector3(tileSize.x, 0, 0) * i;
            tempClone.transform.parent = transform;
        }    
        clone.transform.parent = transform;
        // The original renderer is hidden so only the tiles draw.
        sprite.enabled = false;
    }
}
