/*
 * A UI raycast filter that accepts a pointer only where the Image's sprite pixel underneath has
 * alpha above zero. IsRaycastLocationValid turns the screen point into rect-local space and moves
 * its origin to the rect's bottom-left corner. It then maps the point to a texel inside the
 * sprite's texture rect and reads that pixel. The texture must be readable; otherwise the read
 * throws, the error is logged and the component destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class RaycastMask : MonoBehaviour, ICanvasRaycastFilter
{

	private Image _image;

	private Sprite _sprite;


	void Start()
	{
		_image = GetComponent<Image>();
	}

	public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
	{
		// The sprite is read on every call, so a sprite swapped on the Image is picked up
		// immediately.
		_sprite = _image.sprite;

		var rectTransform = (RectTransform)transform;
		Vector2 coord;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, screenPoint, eventCamera, out coord);

		// Local coordinates are relative to the pivot. Adding pivot times size moves them to the
		// corner, e.g. pivot 0.5, width 200, local x -100 becomes 0.
		coord = new Vector2(
			coord.x + rectTransform.pivot.x * rectTransform.rect.width,
			coord.y + rectTransform.pivot.y * rectTransform.rect.height
			);

		var rect = _sprite.textureRect;
		var bounds = rectTransform.rect;
		int x = 0;
		int y = 0;

		
		
		switch (_image.type)
		{

			// In sliced mode the borders map one-to-one in pixels from their own edge, and only
			// the middle band is scaled between the borders.
			case Image.Type.Sliced:
				var border = _sprite.border;
				if (coord.x < border.x)
				{
					x = Mathf.FloorToInt(rect.x + coord.x);
				}
				else if (coord.x > bounds.width - border.z)
				{
					x = Mathf.FloorToInt(rect.x + rect.width - (bounds.width - coord.x));
				}
				else
				{
					x = Mathf.FloorToInt(rect.x + border.x + ((coord.x - border.x) / (bounds.width - border.x - border.z) * (rect.width - border.x - border.z)));
				}

				if (coord.y < border.y)
				{
					y = Mathf.FloorToInt(rect.y + coord.y);
				}
				else if (coord.y > bounds.height - border.w)
				{
					y = Mathf.FloorToInt(rect.y + rect.height - (bounds.height - coord.y));
				}
				else
				{
					y = Mathf.FloorToInt(rect.y + border.y + ((coord.y - border.y) / (bounds.height - border.y - border.w) * (rect.height - border.y - border.w)));
				}

				break;
			default:
				// Simple proportional mapping, e.g. texture rect width 64, rect width 128, coord.x
				// 64 gives rect.x + 32.
				x = Mathf.FloorToInt(rect.x + rect.width * coord.x / bounds.width);
				y = Mathf.FloorToInt(rect.y + rect.height * coord.y / bounds.height);
				
				break;
		}
		
		
		try
		{
			var color = _sprite.texture.GetPixel(x, y);
			return color.a > 0;
		}
		catch (UnityException)
		{
			Debug.Log(_sprite.name);
			Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");

			// Removing the filter means later raycasts on this Image are no longer masked by
			// alpha.
			Destroy(this);
			return false;
		}
	

		
	}
}
