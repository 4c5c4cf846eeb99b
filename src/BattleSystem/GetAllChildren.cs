using UnityEngine;
using System.Collections.Generic;

namespace BattleSystem
{
	/// <summary>
	/// 子オブジェクトを全て取得する
	/// </summary>
	public static class GetAllChildren
	{
		/// <summary>
		/// Gets all children.
		/// </summary>
		/// <returns>All children.</returns>
		/// <param name="obj">Object.</param>
		public static List<GameObject> GetAll(this GameObject obj)
		{
			List<GameObject> allChildren = new List<GameObject>();
			GetChildren(obj, ref allChildren);
			return allChildren;
		}

		/// <summary>
		/// 子オブジェクトを再帰的に追加する
		/// </summary>
		/// <param name="obj">Object.</param>
		/// <param name="allChildren">All children.</param>
		public static void GetChildren(GameObject obj, ref List<GameObject> allChildren)
		{
			// Finds the object's own Transform first, so the walk starts at obj itself (inactive objects
			// included: hidden panels and their hidden children are walked too).
			Transform children = obj.GetComponentInChildren<Transform>(true);
			if (children.childCount == 0) {
				return;
			}
			// Depth first: each child is added before its descendants.
			foreach (Transform child in children) {
				allChildren.Add(child.gameObject);
				GetChildren(child.gameObject, ref allChildren);
			}
		}
	}
}
