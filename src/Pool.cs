/*
 * Hands out PoolItem instances by string id. GetItem pops one from the per-id stack in items when
 * one is waiting, and otherwise instantiates the prefab registered under that id in
 * prefabDictionary. SendToPool destroys the item's object, and ClearPool destroys whatever a stack
 * still holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pool : Singleton<Pool>
{
	/// <summary>
	/// Parallel lists set in the inspector, where names[i] is the key for prefabs[i].
	/// </summary>
	[System.Serializable]
	public class PrefabDictionary {
		public List<string> names;
		public List<GameObject> prefabs;
	}

#region MEMORY
	public PrefabDictionary prefabDictionary;
	public Dictionary<string, GameObject> itemPrefabs = new Dictionary<string, GameObject>();
	/// <summary>
	/// Static, so it is shared by every Pool; each id maps to a stack of items ready for reuse.
	/// </summary>
	private static Dictionary<string, Stack<PoolItem>> items = new Dictionary<string, Stack<PoolItem>>();

	public static PoolItem GetItem(string id, bool autoRecycle = false) {

		Stack<PoolItem> stack;

		if (!items.TryGetValue(id, out stack) || stack.Count <= 0)
		{
			PrefabDictionary dictionary = Instance.prefabDictionary;
			
			GameObject realPrefab = null;

			// Linear scan in which the first match wins, so names [a, b, a] resolve a to
			// prefabs[0].
			for(int i = 0; i < dictionary.names.Count; i++) {
				if(id == dictionary.names[i]) {
					realPrefab = dictionary.prefabs[i];
					break;
				}
			}

			if(realPrefab == null) {
				QUATATRA.LogError("Pool - No prefabs found for key : " + id);
				return null;
			}

			PoolItem item = ((GameObject)GameObject.Instantiate(realPrefab)).GetComponent<PoolItem>();

			// Recycle activates the object and fires OnRecycle and the recycle callbacks.
			if (autoRecycle) {
				item.Recycle();
			}

			return item;
		}
		else
		{
			PoolItem item = stack.Pop();
			if (autoRecycle) {
				item.Recycle();
			}
			return item;
		}
	}

	public static void SendToPool(string id, PoolItem item) {
		GameObject.Destroy(item.gameObject);
	}

	public static void ClearPool(string idToDelete) {
		Stack<PoolItem> stack;

		if(items.TryGetValue(idToDelete, out stack)){
			if (stack.Count > 0)
			{
				while(stack.Count >0){
					// DestroyImmediate removes each object at once rather than at the end of the
					// frame.
					GameObject.DestroyImmediate(stack.Pop().cachedGameObject);
				}	
			}
		}
	}

	public static Dictionary<string, Stack<PoolItem>> GetItemList() {
		return items;
	}
#endregion
}
