using UnityEngine;
using DG.Tweening;

public class ColorDoor : MonoBehaviour {

    Material mat;

	void Start () {
        mat = GetComponent<Renderer>().material;

        // Loops red, green, yellow at half intensity, 0.3 s each, until the door is destroyed.
        // Reading .material gives this renderer its own material copy, destroyed with the door.
        Sequence seq = DOTween.Sequence();
        seq.Append(mat.DOColor(Color.red * 0.5f, 0.3f));
        seq.Append(mat.DOColor(Color.green * 0.5f, 0.3f));
        seq.Append(mat.DOColor(Color.yellow * 0.5f, 0.3f));
        seq.SetLoops(-1).SetEase(Ease.Linear).SetLink(gameObject);
	}

	void OnDestroy () {
        Destroy(mat);
	}
}
