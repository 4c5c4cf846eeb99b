using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem
{
	/// <summary>
	/// The battle's command panel (the object "UiPanel"). A command button writes its command into
	/// commandMode, which BattleControl's main loop reads while it waits for input (-1 is no
	/// command). target is the enemy row the player picked (-1 none); status holds the units'
	/// status panels, named "status{slot:00}" with slot = side * 6 + row.
	/// </summary>
	public class BattleUiHandler : MonoBehaviour
	{
		[HideInInspector] public int commandMode = -1;
		[HideInInspector] public int target = -1;
		[HideInInspector] public List<GameObject> status = new List<GameObject>();

		/// <summary>Command buttons; each one's click calls OnCommand with its command.</summary>
		public List<Button> commandButtons;

		/// <summary>
		/// What a command button's click does: hands its command (HDDataSetDef.ENUMRESULT0) to the
		/// main loop.
		/// </summary>
		public void OnCommand(int mode)
		{
			commandMode = mode;
		}

		/// <summary>
		/// Turns the command buttons and the status panels' buttons on or off.
		/// </summary>
		public void ButtonInteractive(bool sw)
		{
			foreach (Button b in commandButtons)
			{
				b.interactable = sw;
			}
			foreach (GameObject s in status)
			{
				s.GetComponent<StatusControl>().ButtonInteractive(sw);
			}
		}

		private static string Slot(int side, int row)
		{
			return string.Format("status{0:00}", side * 6 + row);
		}

		/// <summary>
		/// Marks the enemy row the player attacks and the player row the enemy attacks.
		/// </summary>
		public void ViewTarget(int player2Enemy, int enemy2Player)
		{
			foreach (GameObject s in status)
			{
				if (s.name == Slot(1, player2Enemy) || s.name == Slot(0, enemy2Player))
				{
					s.GetComponent<StatusControl>().OnTarget();
				}
				else
				{
					s.GetComponent<StatusControl>().OffTarget();
				}
			}
		}

		/// <summary>
		/// Moves the mark on the enemy side to the row the player picked in target.
		/// </summary>
		public void SetTarget()
		{
			for (int i = 0; i < 6; i++)
			{
				GameObject s = status.Find(a => a.name == Slot(1, i));
				if (s == null) continue;
				if (i == target)
				{
					s.GetComponent<StatusControl>().OnTarget();
				}
				else
				{
					s.GetComponent<StatusControl>().OffTarget();
				}
			}
		}

		/// <summary>
		/// A battle without command input (encount, result screens): the command buttons go away.
		/// </summary>
		public void Encount()
		{
			ButtonInteractive(false);
			foreach (Button b in commandButtons)
			{
				b.gameObject.SetActive(false);
			}
		}
	}
}
