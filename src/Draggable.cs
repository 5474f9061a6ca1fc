/*
 * Lets a UI element follow the pointer and, when dropped on an object tagged ColourStarsTile,
 * places the board's next tile at that tile's coordinates, then snaps back to where it started.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Draggable : MonoBehaviour, IEndDragHandler, IBeginDragHandler, IDragHandler
{
	RectTransform _rectTransform;
	[SerializeField] ModelHolder _model;
	Vector3 _startPosition;
	private Image[] _images;
	// Start is called before the first frame update
	void Start()
	{
		_rectTransform = (RectTransform) this.transform;
		_startPosition = _rectTransform.anchoredPosition;
		_images = GetComponentsInChildren<Image>();
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Position comes from the mouse and the main camera, not from eventData.
		var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		transform.position = new Vector2(mousePos.x, mousePos.y);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		foreach (var image in _images)
		{
			// Turning raycasting off while dragging lets the drop raycast hit the tile underneath
			// instead of these images.
			image.raycastTarget = false;
		}
	}
	public void OnEndDrag(PointerEventData eventData)
	{
		if (eventData.pointerCurrentRaycast.gameObject != null)
		{
			if (eventData.pointerCurrentRaycast.gameObject.CompareTag("ColourStarsTile"))
			{
				var tile = eventData.pointerCurrentRaycast.gameObject.GetComponent<TileController>();
				_model.Board.PlaceNextTile(tile.TileX, tile.TileY);
			}
		}
		// The element returns to its start whether or not a tile was placed.
		_rectTransform.anchoredPosition = _startPosition;
		foreach (var image in _images)
		{
			image.raycastTarget = true;
		}
	}
}
