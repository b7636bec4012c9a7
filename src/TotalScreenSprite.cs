/*
 * Scales and places this sprite to fill the main camera's orthographic view, in edit mode too, and
 * redoes this when the sprite's name changes.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteRenderer))]
public class TotalScreenSprite : MonoBehaviour {
	SpriteRenderer sr;
	string spriteName;
	// Use this for initialization
	void Start () {
		sr = GetComponent<SpriteRenderer> ();
		if (sr.sprite) {
			spriteName = sr.sprite.name;
		} else {
			spriteName = string.Empty;
		}
		Handle ();
	}
	
	// Update is called once per frame
	void Update () {
		if (sr.sprite && sr.sprite.name != spriteName) {
			spriteName = sr.sprite.name;
			Handle ();
		}
	}

	void Handle() {
		if (!sr.sprite) {
            return;
        }
		Vector2 size = Vector2.zero;
		size.y = Camera.main.orthographicSize * 2;
		size.x = Screen.width * size.y / Screen.height;

		// With orthographicSize 5 on a 1920x1080 screen the view is 17.78 x 10, so a 4 x 2 sprite
		// is scaled by about 4.44 and 5.
		transform.localScale = new Vector3 (size.x / sr.sprite.bounds.size.x, size.y / sr.sprite.bounds.size.y, 1);
		Vector3 position = Camera.main.transform.position;
		position.z = 0;
		transform.position = position;

	}
}
