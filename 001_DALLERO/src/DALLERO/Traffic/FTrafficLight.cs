using System.Collections;
using UnityEngine;

namespace DALLERO.Traffic
{
	public enum TrafficState
	{
		Green,
		Yellow,
		Red
	}

	/// <summary>
	/// One stage of a light: its colour, how many seconds it lasts, and the lamps it lights.
	/// </summary>
	[System.Serializable]
	public class FTrafficStage
	{
		public TrafficState state;
		public int seconds;
		[System.NonSerialized]
		public GameObject[] lamps;
		[System.NonSerialized]
		public int currentTime;
	}

	/// <summary>
	/// Runs its stages in a cycle. Each second the active stage's lamps are shown, the others
	/// hidden, and TickGraph draws them; currentTime counts down from the stage's seconds to 1.
	/// </summary>
	public class FTrafficLight : MonoBehaviour
	{
		public GameObject[] m_redLamps = new GameObject[0];
		public GameObject[] m_yellowLamps = new GameObject[0];
		public GameObject[] m_greenLamps = new GameObject[0];
		public FTrafficStage[] m_stages = new FTrafficStage[0];

		public FTrafficStage activeStage;

		IEnumerator Start()
		{
			foreach (FTrafficStage stage in m_stages)
			{
				stage.lamps = stage.state == TrafficState.Green ? m_greenLamps : (stage.state == TrafficState.Red ? m_redLamps : m_yellowLamps);
			}

			for (int i = 0; m_stages.Length > 0; i = (i + 1) % m_stages.Length)
			{
				activeStage = m_stages[i];
				for (activeStage.currentTime = activeStage.seconds; activeStage.currentTime >= 1; activeStage.currentTime--)
				{
					Show(m_redLamps);
					Show(m_yellowLamps);
					Show(m_greenLamps);
					TickGraph();
					yield return new WaitForSeconds(1);
				}
			}
		}

		void Show(GameObject[] lamps)
		{
			foreach (GameObject go in lamps)
				go.SetActive(lamps == activeStage.lamps);
		}

		public virtual void TickGraph()
		{
		}
	}
}
