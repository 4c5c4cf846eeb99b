using UnityEngine;

/// <summary>
/// The owner of a coreListExpander: it draws one pooled row for a data index (-1 for a row past the
/// end; b true when the data may have changed) and wires the navigation of the rows after a draw.
/// </summary>
public interface ICoreListExpander
{
	void OnSetDrawData(GameObject g, int n, bool b);
	void OnSetNavigation(GameObject[] g);
}
