/*
 * Health bar for a unit. UpdateHp sets the hp and shield sliders as fractions of hpmax, UPdataTile
 * draws tick tiles along the bar, and ChangeColor tints the fill green for Carp 1 and red
 * otherwise. The public fields must be set before these calls, since Start only draws the tiles.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class HpBarItem : BaseUIItem
    {
		public int Id;
		public int hp;
		public int shield;
		public int hpmax;

		public Slider HpBarSlider;
		public Slider ShieldBarSlider;

		public Transform TilePanle;
		public Transform TilePrefab;

		void Start()
		{
			UPdataTile();
		}
		public void UpdateHp()
		{
			HpBarSlider.gameObject.SetActive(true);
			TilePanle.gameObject.SetActive(true);

			// For example, hp 300 of hpmax 400 fills 0.75. The shield is also measured against
			// hpmax rather than added to hp.
			HpBarSlider.value = hp / (float)hpmax;

			if (shield > 0)
			{
				ShieldBarSlider.gameObject.SetActive(true);
				ShieldBarSlider.value = shield / (float)hpmax;
			}
			else
			{
				ShieldBarSlider.gameObject.SetActive(false);
			}
		}
		public void UPdataTile()//画格子
		{
			if (hpmax > 100000)
			{
				return;
			}
			// Destroy is deferred to the end of the frame, so childCount does not shrink during
			// this loop.
			for (int j = 0; j < TilePanle.transform.childCount; j++)
			{
				Destroy(TilePanle.transform.GetChild(j).gameObject);
			}
			// Draws one tile per 100 hp, or per 1000 hp when hpmax is above 1000. For example,
			// hpmax 450 gives 4 tiles at x = i*100/450*90-45, that is -25 to 35. hpmax 2500 gives
			// 2 white tiles at -9 and 27.
			int cout = hpmax / 100;
			if (hpmax > 1000)
			{
				cout = hpmax / 1000;
			}
			if (cout >= 1)
			{
				for (int i = 1; i <= cout; i++)
				{
					var Tile = Instantiate(TilePrefab);
					Tile.SetParent(TilePanle);
					Tile.localScale = Vector3.one;
					Tile.eulerAngles = new Vector3(45, 0, 0);
					Tile.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((float)(i * 100) / hpmax * 90 - 45, 1.5f, 0);

					if (hpmax > 1000)
					{
						Tile.GetComponent<Image>().color = Color.white;
						Tile.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((float)(i * 1000) / hpmax * 90 - 45, 1.5f, 0);
					}
					else
					{
						Tile.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((float)(i * 100) / hpmax * 90 - 45, 1.5f, 0);
					}
				}
			}
		}

		public void ChangeColor(int Carp, bool Angles = false)
		{
			if (Angles)
			{
				this.transform.eulerAngles += new Vector3(0, -180, 0);
			}

			if (Carp == 1)
			{
				UnityHelps.FindTheChild(gameObject, "Fill Area").GetComponent<Image>().color = Color.green;
			}
			else
			{
				UnityHelps.FindTheChild(gameObject, "Fill Area").GetComponent<Image>().color = Color.red;
			}
		}
			
    }
}
