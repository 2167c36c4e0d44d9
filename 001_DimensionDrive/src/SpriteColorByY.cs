/*
 * Editor-only tool that colors sprites by world height, by a single color, or after collecting
 * them from the children. Inspector flags trigger each action, and the component removes itself in
 * play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteColorByY : MonoBehaviour
{
	public SpriteRenderer[] sprites;
	public int color1Pos;
	public Color color1 = new Color(0f, 0f, 0f, 1);
	public int color2Pos;
	public Color color2 = new Color(0f, 0f, 0f, 1);

	public bool apply;
	public bool permaApply;
	public bool setColorPos;

	public bool applyOneColor;

	public bool permaUseChildren;
	public bool useChildrenOnce;
	int childCount;




	// Use this for initialization
	void Start()
	{
		if (Application.isPlaying)
		{
			Destroy(this); 
		}
	}

	// Update is called once per frame
	void Update()
	{
		if(sprites == null)
		{
			return;
		}
		if (apply || permaApply)
		{
			ApplyColorsToSprites();
		}
		if (setColorPos)
		{
			FindColorPos();
		}
		// This runs after the gradient, so the single color wins when both are on. Its flag is
		// never cleared, so it repaints on every frame.
		if (applyOneColor)
		{
			ApplyOneColor();
		}
		if (permaUseChildren || useChildrenOnce)
		{
			CheckAllChildren();
		}
	}
	/// <summary>
	/// Rescans when the direct child count differs from the stored count, which holds the number of
	/// sprite renderers found. When the counts match, it returns early and useChildrenOnce stays
	/// set.
	/// </summary>
	void CheckAllChildren()
	{
		int newChilds = transform.childCount;
		if (newChilds == childCount)
		{
			return;
		}
		else
		{
			SpriteRenderer[] newChildSprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
			childCount = newChildSprites.Length;
			sprites = newChildSprites;
		}
		useChildrenOnce = false;
	}

	void ApplyOneColor()
	{

		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i] == null)
				continue;

			sprites[i].color = color1;
		}
	}

	void FindColorPos()
	{
		int min = 999999;
		int max = -999999;

		for (int i = 0; i < sprites.Length; i++)
		{
			// Heights are cut to whole units before they become the ends of the gradient.
			int y = (int)sprites[i].gameObject.transform.position.y;
			if (y < min)
			{
				min = y;
			}
			if(y > max)
			{
				max = y;
			}
		}

		color1Pos = min;
		color2Pos = max;
		setColorPos = false;
	}

	void ApplyColorsToSprites()
	{
		

		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i] == null)
				continue;


			float yPos = sprites[i].gameObject.transform.position.y;
			Color spriteColor;

			// Below color1Pos gives color1 and above color2Pos gives color2; in between is a
			// linear blend. With ends 0 and 10, a sprite at y 2.5 gets t = 0.25. The float
			// numerator keeps the division from being integer division.
			if (yPos < color1Pos)
			{
				spriteColor = color1;
			}
			else if (yPos > color2Pos)
			{
				spriteColor = color2;
			}
			else
			{
				spriteColor = Color.Lerp(color1, color2, (yPos - color1Pos) / (color2Pos - color1Pos));
			}
				sprites[i].color = spriteColor;
		}
		apply = false;
	}
}
