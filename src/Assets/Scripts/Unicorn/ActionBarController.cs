/*
 * Switches between UI panels so that only the one at the chosen index is active, starting with the
 * configured index.
 */
using UnityEngine;

namespace Assets.Scripts.Unicorn
{
	public class ActionBarController : MonoBehaviour
	{
		[SerializeField]
		private GameObject[] Panels;
		[SerializeField]
		private int StartIndex;

		void Start()
		{
			ShowPanel(StartIndex);
		}

		public void Quit()
		{
			Application.Quit();
		}

		public void ShowPanel(int panelIndex)
		{
			// An index outside the array leaves every panel hidden.
			var i = 0;

			foreach (var panel in Panels)
			{
				if(i == panelIndex)
                {
					panel.SetActive(true);
				}
				else
                {
					panel.SetActive(false);
				}
				i++;
			}
				
		}
	}
}
