using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A side of a control or of a block of controls (the same four as ComponentsBase.SelectPos).
/// </summary>
public enum PositionSide
{
	Up, Down, Left, Right
}

/// <summary>
/// Wires keyboard/gamepad navigation between Selectables: rows, columns and grids, and the outer
/// edges of a block to the controls around it. Replaces ComponentsBase's SelectbleEvent*Setter.
/// Navigation is a struct, so each change is made on a copy and assigned back.
/// </summary>
public static class NavigationSetters
{
	public static Selectable[] ConvertArray(GameObject[] g)
	{
		Selectable[] s = new Selectable[g.Length];
		for (int i = 0; i < g.Length; i++)
		{
			s[i] = (g[i] != null) ? g[i].GetComponent<Selectable>() : null;
		}
		return s;
	}

	/// <summary>
	/// The T component of each X, e.g. the Selectable on each row handler.
	/// </summary>
	public static T[] ConvertArray<T, X>(X[] g) where T : Component where X : Component
	{
		T[] s = new T[g.Length];
		for (int i = 0; i < g.Length; i++)
		{
			s[i] = (g[i] != null) ? g[i].GetComponent<T>() : null;
		}
		return s;
	}

	/// <summary>
	/// Clears all four links of the object's Selectable.
	/// </summary>
	public static void ResetNavigation(GameObject g)
	{
		Selectable s = g.GetComponent<Selectable>();
		if (s == null) return;
		Navigation x = s.navigation;
		x.selectOnUp = null;
		x.selectOnDown = null;
		x.selectOnLeft = null;
		x.selectOnRight = null;
		s.navigation = x;
	}

	/// <summary>
	/// A row: left/right link neighbours; left of the first goes to l, right of the last to r
	/// (null: no link). Null entries are skipped and keep their links.
	/// </summary>
	public static void HorizontalSetter(Selectable[] sel, Selectable l, Selectable r)
	{
		LineSetter(sel, l, r, true);
	}

	/// <summary>
	/// A row that wraps around: left of the first is the last, right of the last is the first.
	/// </summary>
	public static void HorizontalSetter(GameObject[] g)
	{
		Selectable[] s = ConvertArray(g);
		if (s.Length == 0) return;
		HorizontalSetter(s, s[s.Length - 1], s[0]);
	}

	public static void HorizontalSetter(List<GameObject> g)
	{
		HorizontalSetter(g.ToArray());
	}

	/// <summary>
	/// A column: up/down link neighbours; up of the first goes to u, down of the last to d.
	/// </summary>
	public static void VerticalSetter(Selectable[] sel, Selectable u, Selectable d)
	{
		LineSetter(sel, u, d, false);
	}

	/// <summary>
	/// A column that wraps around from the last to the first and back.
	/// </summary>
	public static void VerticalSetter(GameObject[] g)
	{
		Selectable[] s = ConvertArray(g);
		if (s.Length == 0) return;
		VerticalSetter(s, s[s.Length - 1], s[0]);
	}

	public static void VerticalSetter(GameObject[] g, GameObject u, GameObject d)
	{
		VerticalSetter(ConvertArray(g),
			(u != null) ? u.GetComponent<Selectable>() : null,
			(d != null) ? d.GetComponent<Selectable>() : null);
	}

	static void LineSetter(Selectable[] sel, Selectable first, Selectable last, bool horizontal)
	{
		for (int i = 0; i < sel.Length; i++)
		{
			if (sel[i] == null) continue;
			Selectable prev = (i == 0) ? first : sel[i - 1];
			Selectable next = (i == sel.Length - 1) ? last : sel[i + 1];
			Navigation x = sel[i].navigation;
			if (horizontal)
			{
				x.selectOnLeft = prev;
				x.selectOnRight = next;
			}
			else
			{
				x.selectOnUp = prev;
				x.selectOnDown = next;
			}
			sel[i].navigation = x;
		}
	}

	/// <summary>
	/// A grid xx wide, filled row by row (the last row may be short). Each item links to its
	/// neighbours; the outer edges get no link (SideSetterSelectable fills them).
	/// </summary>
	public static void SetterSelectable(Selectable[] sel, int xx)
	{
		int n = sel.Length;
		for (int i = 0; i < n; i++)
		{
			if (sel[i] == null) continue;
			int col = i % xx;
			Navigation x = sel[i].navigation;
			x.selectOnLeft = (col > 0) ? sel[i - 1] : null;
			x.selectOnRight = (col < xx - 1 && i + 1 < n) ? sel[i + 1] : null;
			x.selectOnUp = (i - xx >= 0) ? sel[i - xx] : null;
			x.selectOnDown = (i + xx < n) ? sel[i + xx] : null;
			sel[i].navigation = x;
		}
	}

	/// <summary>
	/// Every link of the block that leads nowhere takes the matching link of nav, e.g. the bottom
	/// row's down goes to nav.selectOnDown. With b, nav's links replace the block's own as well.
	/// </summary>
	public static void SideSetterSelectable(Selectable[] sel, Navigation nav, bool b = false)
	{
		foreach (Selectable s in sel)
		{
			if (s == null) continue;
			Navigation x = s.navigation;
			if (b || x.selectOnUp == null) x.selectOnUp = nav.selectOnUp;
			if (b || x.selectOnDown == null) x.selectOnDown = nav.selectOnDown;
			if (b || x.selectOnLeft == null) x.selectOnLeft = nav.selectOnLeft;
			if (b || x.selectOnRight == null) x.selectOnRight = nav.selectOnRight;
			s.navigation = x;
		}
	}

	/// <summary>
	/// In a grid xx wide, the items on side p (top row, bottom of each column, left or right
	/// column) link that way to target.
	/// </summary>
	public static void SideSetterSelectable(Selectable[] sel, Selectable target, PositionSide p, int xx)
	{
		int n = sel.Length;
		for (int i = 0; i < n; i++)
		{
			if (sel[i] == null) continue;
			Navigation x = sel[i].navigation;
			switch (p)
			{
				case PositionSide.Up: if (i < xx) x.selectOnUp = target; break;
				case PositionSide.Down: if (i + xx >= n) x.selectOnDown = target; break;
				case PositionSide.Left: if (i % xx == 0) x.selectOnLeft = target; break;
				case PositionSide.Right: if (i % xx == xx - 1 || i == n - 1) x.selectOnRight = target; break;
			}
			sel[i].navigation = x;
		}
	}

	public static void SideSetter(List<GameObject> g, GameObject target, PositionSide p, int xx)
	{
		SideSetterSelectable(ConvertArray(g.ToArray()), (target != null) ? target.GetComponent<Selectable>() : null, p, xx);
	}
}
