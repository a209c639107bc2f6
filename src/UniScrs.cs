using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Static helpers shared by every script: object creation, tag searches, random picks, angles,
/// the byte helpers of the network packages, int arrays in PlayerPrefs and the Spine wrappers.
/// </summary>
public static class UniScrs {

	// Squared 2D distance (z ignored), so callers compare it with squared limits like 50*50.
	public static float SqrtDistance2(Vector3 a, Vector3 b) {
		float dx = a.x - b.x;
		float dy = a.y - b.y;
		return dx * dx + dy * dy;
	}

	// Instantiates the prefab at position, turned by angle on z, mirrored when flipX is set
	// (Spine skeleton flip, or the SpriteRenderer flip for plain sprites).
	public static GameObject CreateObject(GameObject prefab, Vector3 position, float angle, bool flipX) {
		GameObject _obj = UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(0, 0, angle));
		if(flipX) {
			if(_obj.GetComponent<SkeletonAnimation>() != null) {
				SetAnimFlipX(_obj, true);
			}
			else if(_obj.GetComponent<SpriteRenderer>() != null) {
				_obj.GetComponent<SpriteRenderer>().flipX = true;
			}
		}
		return _obj;
	}

	// Instantiates a UI prefab under the object named "Canvas": position becomes its local
	// position and AnchoredPos its anchored position (both zero for the windows).
	public static GameObject CreateUIObject(GameObject prefab, Vector3 position, float angle, Vector3 AnchoredPos) {
		GameObject _obj = UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(0, 0, angle));
		GameObject _Canvas = GameObject.Find("Canvas");
		if(_Canvas != null) {
			_obj.transform.SetParent(_Canvas.transform, false);
			_obj.transform.localPosition = position;
			RectTransform _rect = _obj.GetComponent<RectTransform>();
			if(_rect != null) {
				_rect.anchoredPosition = new Vector2(AnchoredPos.x, AnchoredPos.y);
			}
		}
		return _obj;
	}

	// Finds a descendant of parent by name, inactive ones too (depth first, in child order).
	public static GameObject FindObject(GameObject parent, string name) {
		if(parent == null) {
			return null;
		}
		Transform _parent = parent.transform;
		for(int i = 0; i < _parent.childCount; i++) {
			Transform _child = _parent.GetChild(i);
			if(_child.gameObject.name == name) {
				return _child.gameObject;
			}
			GameObject _found = FindObject(_child.gameObject, name);
			if(_found != null) {
				return _found;
			}
		}
		return null;
	}

	// Transforms of the active objects with that tag.
	public static Transform[] FindTransformsWithTag(string tag) {
		GameObject[] _objs = GameObject.FindGameObjectsWithTag(tag);
		Transform[] _transforms = new Transform[_objs.Length];
		for(int i = 0; i < _objs.Length; i++) {
			_transforms[i] = _objs[i].transform;
		}
		return _transforms;
	}

	public static int CountObjectsWithTag(string tag) {
		return GameObject.FindGameObjectsWithTag(tag).Length;
	}

	public static void DestroyObjectWithTag(string tag) {
		GameObject[] _objs = GameObject.FindGameObjectsWithTag(tag);
		for(int i = 0; i < _objs.Length; i++) {
			UnityEngine.Object.Destroy(_objs[i]);
		}
	}

	// Random offset in x and y from -power to power; z stays 0 (the camera shake adds it).
	public static Vector3 RandomVector3(float power) {
		return new Vector3(UnityEngine.Random.Range(-power, power), UnityEngine.Random.Range(-power, power), 0);
	}

	// Index picked with probability weight / sum of weights; all zero weights pick uniformly.
	public static int RandomWeightedChoose(float[] weights) {
		float _sum = 0;
		for(int i = 0; i < weights.Length; i++) {
			_sum += Mathf.Max(weights[i], 0);
		}
		if(_sum <= 0) {
			return UnityEngine.Random.Range(0, weights.Length);
		}
		float _rand = UnityEngine.Random.Range(0f, _sum);
		for(int i = 0; i < weights.Length; i++) {
			_rand -= Mathf.Max(weights[i], 0);
			if(_rand < 0) {
				return i;
			}
		}
		// Rounding left over: the last entry with a weight.
		for(int i = weights.Length - 1; i >= 0; i--) {
			if(weights[i] > 0) {
				return i;
			}
		}
		return 0;
	}

	// True with the given chance in percent, e.g. RandomChance(15) is true 15 times in 100.
	public static bool RandomChance(float percent) {
		return UnityEngine.Random.Range(0f, 100f) < percent;
	}

	// Unit direction of the rotation's z angle: 0 is right, 90 is up.
	public static Vector3 QuaternToVector3(Quaternion rotation) {
		return AngleToVector3(rotation.eulerAngles.z);
	}

	// Rotation of angle on z, mirrored left-right when flip is set: 10 becomes 170.
	public static Quaternion AngleFlipX(float angle, bool flip) {
		if(flip) {
			return Quaternion.Euler(0, 0, 180f - angle);
		}
		return Quaternion.Euler(0, 0, angle);
	}

	// Unit vector of an angle in degrees.
	public static Vector3 AngleToVector3(float angle) {
		float _rad = angle * Mathf.Deg2Rad;
		return new Vector3(Mathf.Cos(_rad), Mathf.Sin(_rad), 0);
	}

	// Angle of a direction in degrees, from -180 to 180, 0 being right.
	public static float FindDegree(Vector3 direction) {
		return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
	}

	// Damage sprite for value out of max: sprites[0] at full value, the last one near 0.
	public static Sprite GetSpriteByValue(Sprite[] sprites, float value, float max) {
		if(sprites == null || sprites.Length == 0) {
			return null;
		}
		if(max <= 0) {
			return sprites[sprites.Length - 1];
		}
		int _index = (int)((1f - value / max) * sprites.Length);
		_index = Mathf.Clamp(_index, 0, sprites.Length - 1);
		return sprites[_index];
	}

	// Raises value until neither of its two bytes equals conflict (255 marks a package's end).
	public static ushort UShortIncreaseConflict(ushort value, byte conflict) {
		while((value & 0xFF) == conflict || (value >> 8) == conflict) {
			value = (ushort)(value + 1);
		}
		return value;
	}

	// Packs the first 8 bits into one byte, bit 0 lowest, as new BitArray(new byte[]{b}) reads it.
	public static byte ConvertToByte(BitArray bits) {
		byte _byte = 0;
		for(int i = 0; i < bits.Length && i < 8; i++) {
			if(bits[i]) {
				_byte |= (byte)(1 << i);
			}
		}
		return _byte;
	}

	// Int arrays are kept in PlayerPrefs as one string "0,1,0,...".
	// Init makes sure the key holds at least length entries, filling new ones with 0.
	public static void PlayerPrefsIntArrayInit(string key, int length) {
		int[] _old = PlayerPrefs.HasKey(key) ? PlayerPrefsIntArrayGet(key) : new int[0];
		if(_old.Length >= length) {
			return;
		}
		int[] _new = new int[length];
		for(int i = 0; i < _old.Length; i++) {
			_new[i] = _old[i];
		}
		PlayerPrefsIntArraySet(key, _new);
	}

	public static int[] PlayerPrefsIntArrayGet(string key) {
		string _str = PlayerPrefs.GetString(key, string.Empty);
		if(string.IsNullOrEmpty(_str)) {
			return new int[0];
		}
		string[] _parts = _str.Split(',');
		int[] _array = new int[_parts.Length];
		for(int i = 0; i < _parts.Length; i++) {
			int.TryParse(_parts[i], out _array[i]);
		}
		return _array;
	}

	public static void PlayerPrefsIntArraySet(string key, int[] array) {
		string[] _parts = new string[array.Length];
		for(int i = 0; i < array.Length; i++) {
			_parts[i] = array[i].ToString();
		}
		PlayerPrefs.SetString(key, string.Join(",", _parts));
	}

	// Spine wrappers: all act on the object's SkeletonAnimation, track 0.
	static SkeletonAnimation Skel(GameObject obj) {
		return obj.GetComponent<SkeletonAnimation>();
	}

	// Starts the animation on track 0 and sets the playback speed.
	public static void SetAnim(GameObject obj, string name, bool loop, float timeScale) {
		SkeletonAnimation _skel = Skel(obj);
		_skel.timeScale = timeScale;
		_skel.AnimationState.SetAnimation(0, name, loop);
	}

	// Name of the animation on track 0, empty when none plays.
	public static string GetAnimName(GameObject obj) {
		Spine.TrackEntry _entry = Skel(obj).AnimationState.GetCurrent(0);
		if(_entry == null || _entry.Animation == null) {
			return string.Empty;
		}
		return _entry.Animation.Name;
	}

	public static bool isAnimName(GameObject obj, string name) {
		return GetAnimName(obj) == name;
	}

	// True when nothing plays on track 0 or a non-looping animation has played to its end.
	public static bool isAnimComplete(GameObject obj) {
		Spine.TrackEntry _entry = Skel(obj).AnimationState.GetCurrent(0);
		if(_entry == null) {
			return true;
		}
		return !_entry.Loop && _entry.IsComplete;
	}

	public static void SetAnimTimeScale(GameObject obj, float timeScale) {
		Skel(obj).timeScale = timeScale;
	}

	public static void SetAnimFlipX(GameObject obj, bool flip) {
		Skel(obj).Skeleton.FlipX = flip;
	}

	public static bool GetAnimFlipX(GameObject obj) {
		return Skel(obj).Skeleton.FlipX;
	}

	public static void SetAnimColor(GameObject obj, float r, float g, float b, float a) {
		Spine.Skeleton _skeleton = Skel(obj).Skeleton;
		_skeleton.R = r;
		_skeleton.G = g;
		_skeleton.B = b;
		_skeleton.A = a;
	}

	// The draw order of a Spine object is its MeshRenderer's sortingOrder.
	public static void SetAnimOrder(GameObject obj, int order) {
		obj.GetComponent<MeshRenderer>().sortingOrder = order;
	}

	public static int GetAnimOrder(GameObject obj) {
		return obj.GetComponent<MeshRenderer>().sortingOrder;
	}

	public static void SetSkin(GameObject obj, string skinName) {
		Spine.Skeleton _skeleton = Skel(obj).Skeleton;
		_skeleton.SetSkin(skinName);
		_skeleton.SetSlotsToSetupPose();
	}

	public static string GetSkin(GameObject obj) {
		Spine.Skeleton _skeleton = Skel(obj).Skeleton;
		if(_skeleton.Skin == null) {
			return string.Empty;
		}
		return _skeleton.Skin.Name;
	}

	// Swaps the skeleton data (another look of the same character) and rebuilds the skeleton.
	public static void AnimAssetInit(GameObject obj, SkeletonDataAsset asset) {
		SkeletonAnimation _skel = Skel(obj);
		_skel.skeletonDataAsset = asset;
		_skel.Initialize(true);
	}
}
