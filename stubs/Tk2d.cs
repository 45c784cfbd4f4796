// Stand-in for 2D Toolkit (tk2d), a sprite renderer: the sprites only hold what the game sets on them.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public bool FlipX;
	public int spriteId;
	public string spriteName;
	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
	public void SetSprite(string newSpriteName) { spriteName = newSpriteName; }
	public void Build() { }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(50, 50);
}

public class tk2dTiledSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(50, 50);
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
}

public class tk2dUIMask : MonoBehaviour
{
	public Vector2 size = new Vector2(1, 1);
	public void Build() { }
}
