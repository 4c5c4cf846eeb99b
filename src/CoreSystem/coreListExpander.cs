using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CoreSystem
{
	/// <summary>
	/// A list drawn on a fixed pool of rows (buff): the rows under _content, plus clones of _prefab
	/// up to _count. Row i shows data index top + i, or -1 past the end; the owner
	/// (ICoreListExpander) draws each row and then wires the rows' navigation. The list scrolls by
	/// one line (_columns rows): Down on the bottom line while data lies below, Up on the top line
	/// while data lies above; those edge links are cleared after each draw so the selection stays
	/// on the row, which then shows the next data. The selected row is reported through the select
	/// event of coreSelectedEventExpander.
	/// </summary>
	[AddComponentMenu("Core/Expander/coreListExpander")]
	public class coreListExpander : coreSelectedEventExpander
	{
		[SerializeField]
		private Transform _content;
		[SerializeField]
		private GameObject _prefab;
		[SerializeField]
		private int _count;
		[SerializeField]
		private int _columns = 1;

		[NonSerialized]
		public GameObject[] buff;

		private ICoreListExpander m_handler;
		private int m_dataCount;
		private int m_top;
		private GameObject m_lastSelected;

		public void SetInit(ICoreListExpander handler)
		{
			m_handler = handler;
			CreateBuff();
		}

		void CreateBuff()
		{
			if (buff != null && buff.Length > 0) return;
			Transform parent = (_content != null) ? _content : transform;
			List<GameObject> rows = new List<GameObject>();
			for (int i = 0; i < parent.childCount; i++)
			{
				rows.Add(parent.GetChild(i).gameObject);
			}
			while (_prefab != null && rows.Count < _count)
			{
				GameObject g = Instantiate(_prefab, parent);
				g.name = _prefab.name + rows.Count;
				rows.Add(g);
			}
			buff = rows.ToArray();
		}

		int Columns { get { return Mathf.Max(1, _columns); } }

		int MaxTop
		{
			get
			{
				int lines = (m_dataCount + Columns - 1) / Columns;
				int shown = (buff.Length + Columns - 1) / Columns;
				return Mathf.Max(0, lines - shown) * Columns;
			}
		}

		/// <summary>
		/// New data count: every row is drawn again (b true: the data may have changed).
		/// </summary>
		public void SetDataCount(int n)
		{
			m_dataCount = n;
			CreateBuff();
			m_top = Mathf.Clamp(m_top, 0, MaxTop);
			Draw(true);
		}

		/// <summary>
		/// Back to the first data on the next draw, with the first row as the selection.
		/// </summary>
		public void ResetListPosition()
		{
			m_top = 0;
			CreateBuff();
			SelectSelectable = (buff.Length > 0) ? buff[0].GetComponent<Selectable>() : null;
		}

		void Scroll(int lines)
		{
			int top = Mathf.Clamp(m_top + lines * Columns, 0, MaxTop);
			if (top == m_top) return;
			m_top = top;
			Draw(false);
		}

		void Draw(bool b)
		{
			if (m_handler == null) return;
			for (int i = 0; i < buff.Length; i++)
			{
				int n = m_top + i;
				m_handler.OnSetDrawData(buff[i], (n < m_dataCount) ? n : -1, b);
			}
			m_handler.OnSetNavigation(buff);

			for (int i = 0; i < buff.Length; i++)
			{
				Selectable s = buff[i].GetComponent<Selectable>();
				if (s == null) continue;
				Navigation x = s.navigation;
				if (i < Columns && m_top > 0) x.selectOnUp = null;
				if (i + Columns >= buff.Length && m_top + buff.Length < m_dataCount) x.selectOnDown = null;
				s.navigation = x;
			}
		}

		/// <summary>
		/// Up/Down on the row that was selected before this frame's move scrolls at the edges.
		/// </summary>
		void Update()
		{
			EventSystem es = EventSystem.current;
			if (m_handler == null || buff == null || es == null || !es.sendNavigationEvents) return;
			int i = Array.IndexOf(buff, m_lastSelected);
			if (i < 0) return;
			float v = Input.GetAxisRaw("Vertical");
			if (v < 0 && i + Columns >= buff.Length && m_top + buff.Length < m_dataCount)
			{
				Scroll(1);
			}
			else if (v > 0 && i < Columns && m_top > 0)
			{
				Scroll(-1);
			}
		}

		/// <summary>
		/// A row the user selected becomes the list's selection.
		/// </summary>
		void LateUpdate()
		{
			EventSystem es = EventSystem.current;
			if (buff == null || es == null) return;
			m_lastSelected = es.currentSelectedGameObject;
			if (m_lastSelected == null || Array.IndexOf(buff, m_lastSelected) < 0) return;
			Selectable s = m_lastSelected.GetComponent<Selectable>();
			if (s != null && s != SelectSelectable)
			{
				SetSelect(s);
			}
		}
	}

	/// <summary>
	/// Older name of coreListExpander.
	/// </summary>
	public class coreListHandler : coreListExpander
	{
	}
}
