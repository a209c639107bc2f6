using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lives on "SpineOptimizerObj". Each frame it drops destroyed Spine objects and hides the
/// MeshRenderer of those outside the main camera's view, showing them again once back in view.
/// </summary>
public class SpineOptimize : MonoBehaviour {

	// Extra room around the view, so a skeleton whose root is just outside still draws its body.
	public float Margin = 300f;

	List<GameObject> SpineObjects = new List<GameObject>();

	public void AddSpineObject(GameObject obj) {
		SpineObjects.Add(obj);
	}

	void LateUpdate () {
		for(int i = SpineObjects.Count - 1; i >= 0; i--) {
			if(SpineObjects[i] == null) {
				SpineObjects.RemoveAt(i);
			}
		}

		Camera _camera = Camera.main;
		// Half the view: height from orthographicSize, width from the aspect.
		float _halfH = _camera.orthographicSize;
		float _halfW = _halfH * _camera.aspect;
		Vector3 _center = _camera.transform.position;

		for(int i = 0; i < SpineObjects.Count; i++) {
			Vector3 _pos = SpineObjects[i].transform.position;
			SpineObjects[i].GetComponent<MeshRenderer>().enabled = Mathf.Abs(_pos.x - _center.x) <= _halfW + Margin && Mathf.Abs(_pos.y - _center.y) <= _halfH + Margin;
		}
	}
}
