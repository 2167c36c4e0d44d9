/*
 * Turns an enemy's remaining life into the fill of a UI image. TotalLife is set first, then each
 * UpdateBar fills the image with life divided by that total.
 */
using UnityEngine;
using UnityEngine.UI;

using ObdaRex;

namespace DimensionDrive.Enemies.SFX
{
	public class EnemyHealhBarController : TAGameObject
	{
		#region Variables

		[SerializeField]
		private Image _lifeBar;
		
		private float _totalLife;

		#endregion

		#region Setters

		public float TotalLife
		{
			private get { return _totalLife; }
			set { _totalLife = value; }
		}

		#endregion

		public void UpdateBar(float life)
		{
			_lifeBar.fillAmount =  life /_totalLife;
		}
	}
}
