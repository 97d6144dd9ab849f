/*
 * Plays a sprite-sheet animation by moving and scaling the main texture's UV window to one cell
 * per frame, based on time.
 */
using UnityEngine;

[System.Serializable]
public class SpriteAnimation : MonoBehaviour
{
	public int uvAnimationTileX;
	public int uvAnimationTileY;
	public float framesPerSecond;

	public SpriteAnimation ()
	{
		this.uvAnimationTileX = 24;
		this.uvAnimationTileY = 1;
		this.framesPerSecond = 10f;
	}

	public virtual void Update ()
	{
		int index = (int)(UnityEngine.Time.time * this.framesPerSecond);
		// With the 24×1, 10 fps defaults, at 3.05 s the index is 30, which wraps to cell 6 and
		// gives a u offset of 6/24 = 0.25.
		index = index % (this.uvAnimationTileX * this.uvAnimationTileY);

		Vector2 size = new Vector2 (1f / this.uvAnimationTileX, 1f / this.uvAnimationTileY);

		int uIndex = index % this.uvAnimationTileX;
		int vIndex = index / this.uvAnimationTileX;

		// v is flipped so that row 0 is the top row of the sheet.
		Vector2 offset = new Vector2 (uIndex * size.x, (1.0f - size.y) - vIndex * size.y);

		this.renderer.material.SetTextureOffset ("_MainTex", offset);
		this.renderer.material.SetTextureScale ("_MainTex", size);
	}
}
