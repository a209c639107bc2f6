using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls UpdateMe, FixedUpdateMe and LateUpdateMe of every registered OverridableMonoBehaviour
/// from one Update, FixedUpdate and LateUpdate. Only objects that are active and enabled are
/// called; destroyed ones are dropped. AddItem creates the manager when none exists yet.
/// </summary>
public class UpdateManager : MonoBehaviour {

	static UpdateManager Instance;
	static List<OverridableMonoBehaviour> Items = new List<OverridableMonoBehaviour>();
	// Frame each item was added in, same index as Items.
	static List<int> AddedFrames = new List<int>();

	void Awake () {
		if(Instance == null) {
			Instance = this;
		}
	}

	public static void AddItem(OverridableMonoBehaviour item) {
		if(Instance == null) {
			GameObject _obj = new GameObject("UpdateManager");
			Instance = _obj.AddComponent<UpdateManager>();
			DontDestroyOnLoad(_obj);
		}
		if(!Items.Contains(item)) {
			Items.Add(item);
			AddedFrames.Add(Time.frameCount);
		}
	}

	// An item added this frame waits for the next one, so its Start runs before its first UpdateMe.
	bool IsLive(int i) {
		OverridableMonoBehaviour _item = Items[i];
		return _item != null && AddedFrames[i] != Time.frameCount && _item.enabled && _item.gameObject.activeInHierarchy;
	}

	void DropDestroyed() {
		for(int i = Items.Count - 1; i >= 0; i--) {
			if(Items[i] == null) {
				Items.RemoveAt(i);
				AddedFrames.RemoveAt(i);
			}
		}
	}

	// Calls one of the Me methods of every live item; only the first manager does it.
	void CallAll(System.Action<OverridableMonoBehaviour> call) {
		if(Instance != this) {
			return;
		}
		DropDestroyed();
		for(int i = 0; i < Items.Count; i++) {
			if(IsLive(i)) {
				call(Items[i]);
			}
		}
	}

	void Update () {
		CallAll(_item => _item.UpdateMe());
	}

	void FixedUpdate () {
		CallAll(_item => _item.FixedUpdateMe());
	}

	void LateUpdate () {
		CallAll(_item => _item.LateUpdateMe());
	}
}
